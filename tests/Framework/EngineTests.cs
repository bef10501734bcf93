/*
 * Checks the engine's game-thread queue, its update signal and Signal dispatch. Work queued from a
 * pool thread waits for the next step and runs before update handlers. Handlers run by descending
 * priority, and a once-handler is dropped after one emit. The engine object is recreated on demand
 * after being destroyed.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DraneTro.Signals;
using DraneTro.Unity;
using UnityEngine;
using Xunit;

namespace Tests.Framework {
    public class EngineTests : TestBase {
        [Fact]
        public void ActionsQueuedFromAnotherThreadRunAtTheNextUpdateBeforeTheUpdateSignal() {
            var order = new List<string>();
            SignalHandler onUpdate = args => order.Add("update");
            Engine.update.Connect(onUpdate);
            try {
                // Wait only ensures the queueing call has returned; nothing has run yet, as the
                // empty list then shows.
                Task.Run(() => Engine.RunOnGameThread(() => order.Add("queued"))).Wait();
                Assert.Empty(order);
                Host.Step(0.1f);
                Assert.Equal(new[] { "queued", "update" }, order);
                Host.Step(0.1f);
                Assert.Equal(new[] { "queued", "update", "update" }, order);
            } finally {
                Engine.update.Disconnect(onUpdate);
            }
        }

        [Fact]
        public void SignalsCallHandlersByPriorityAndOnceHandlersOnce() {
            var order = new List<string>();
            var signal = new Signal();
            signal.Connect(args => order.Add("low"), -1);
            signal.Connect(args => order.Add("high:" + args[0]), 5);
            signal.ConnectOnce(args => order.Add("once"));
            signal.Emit(1);
            signal.Emit(2);
            // Priority 5 runs first, then the ConnectOnce handler, then -1; on the second emit the
            // once-handler is gone.
            Assert.Equal(new[] { "high:1", "once", "low", "high:2", "low" }, order);
        }

        [Fact]
        public void EngineComesBackAfterItsObjectIsDestroyed() {
            int updates = 0;
            SignalHandler onUpdate = args => ++updates;
            Engine.update.Connect(onUpdate);
            try {
                Host.Step(0.1f);
                // With the engine component destroyed, the next step sends no update, so the count
                // stays at 1.
                Object.Destroy(Object.FindObjectOfType<Engine>());
                Host.Step(0.1f);
                Assert.Equal(1, updates);
                // Queueing an action is what brings the engine back, and the step after it counts
                // updates again.
                Engine.RunOnGameThread(() => { });
                Assert.NotNull(Object.FindObjectOfType<Engine>());
                Host.Step(0.1f);
                Assert.Equal(2, updates);
            } finally {
                Engine.update.Disconnect(onUpdate);
            }
        }
    }
}
