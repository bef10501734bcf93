/*
 * Checks that the Unity logger factory's logType works as a live threshold for loggers already
 * handed out. Messages that pass it reach Application.logMessageReceived, recorded with Unity's
 * log type prefixed.
 */
using System.Collections.Generic;
using DraneTro.Logging;
using DraneTro.Logging.Unity;
using UnityEngine;
using Xunit;

namespace Tests.Framework {
    public class LoggingTests : TestBase {
        [Fact]
        public void TheFactoryThresholdFiltersLevelsAndMessagesReachUnity() {
            var received = new List<string>();
            Application.LogCallback callback = (condition, stackTrace, type) => received.Add(type + ":" + condition);
            Application.logMessageReceived += callback;
            var factory = new UnityLoggerFactory { logType = UnityLoggerFactory.LogType.Warn };
            LogManager.factory = factory;
            try {
                var log = LogManager.GetLogger<LoggingTests>();
                // Under a Warn threshold debug is off, so the "hidden" debug line never reaches
                // the callback.
                Assert.False(log.isDebugEnabled);
                log.Debug("hidden");
                log.WarnFormat("w{0}", 1);
                // The threshold is read at each call, not when the logger is made: None silences
                // even errors, and Debug then lets debug lines through.
                factory.logType = UnityLoggerFactory.LogType.None;
                log.Error("hidden");
                factory.logType = UnityLoggerFactory.LogType.Debug;
                log.Debug("shown");
                Assert.Equal(2, received.Count);
                Assert.StartsWith("Warning:", received[0]);
                Assert.Contains("w1", received[0]);
                Assert.StartsWith("Log:", received[1]);
                Assert.Contains("shown", received[1]);
            } finally {
                Application.logMessageReceived -= callback;
                LogManager.factory = null;
            }
            // With the factory reset to null, a new logger reports errors as disabled.
            Assert.False(LogManager.GetLogger("x").isErrorEnabled);
        }
    }
}
