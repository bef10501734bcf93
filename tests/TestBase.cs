/*
 * Gives each test a new temporary data folder, exposed through the GAME_DATA_PATH environment
 * variable, and resets Host and PlayerPrefs both before and after the test. Parallel test runs are
 * turned off because this state is process-wide, and Frames advances the engine by a fixed time
 * step.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests {
    /// <summary>
    /// Each test starts on an empty engine and its own data folder.
    /// </summary>
    public abstract class TestBase : IDisposable {
        /// <summary>
        /// A new GUID per instance keeps the folders of successive tests apart.
        /// </summary>
        protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

        protected TestBase() {
            Directory.CreateDirectory(dataPath);
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
            Host.Reset();
            PlayerPrefs.DeleteAll();
        }

        protected static void Frames(int count, float seconds = 0.1f) {
            for(int i = 0; i < count; ++i)
                Host.Step(seconds);
        }

        public virtual void Dispose() {
            Host.Reset();
            PlayerPrefs.DeleteAll();
            try {
                // An IOException while deleting is swallowed so that cleanup does not fail the
                // test.
                Directory.Delete(dataPath, true);
            } catch(IOException) {
            }
        }
    }
}
