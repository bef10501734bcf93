/*
 * Tests the async helpers: futures chained with Then, Catch and WhenComplete, Future.ForEach and
 * Future.DoWhile, atoms that cache derived values, reactions and timers. Frames(n) from TestBase
 * steps the simulated frame loop that drives reactions, timers and DoWhile. Future chains run
 * synchronously when a completer completes, as the assertions right after each Complete show.
 */
using System;
using System.Collections.Generic;
using DraneTro.Async;
using Xunit;

namespace Tests.Framework {
    public class AsyncTests : TestBase {
        [Fact]
        public void AFutureChainSkipsThenOnFailureAndCatchTakesOnlyItsType() {
            var log = new List<string>();
            var completer = new Completer<int>();
            completer.future
                .Then(value => log.Add("then " + value))
                .Then(() => Future.Run(() => throw new InvalidOperationException("no ad")))
                .Then(() => log.Add("skipped"))
                .Catch<OperationCanceledException>(e => log.Add("cancel"))
                .WhenComplete(() => log.Add("complete"))
                .Catch<InvalidOperationException>(e => log.Add("caught " + e.Message))
                .Then(() => log.Add("after"));
            Assert.Empty(log);
            completer.Complete(7);
            // A second Complete is ignored: the log keeps only then 7.
            completer.Complete(8);
            Assert.Equal(new[] { "then 7", "complete", "caught no ad", "after" }, log);
        }

        [Fact]
        public void ThenWaitsForAReturnedFutureAndPassesItsValueOn() {
            var inner = new Completer<string>();
            string got = null;
            // Then with a function returning a future waits for that future and passes its value
            // to the next step.
            Future.Value().Then(() => inner.future).Then(value => got = value);
            Assert.Null(got);
            inner.Complete("x");
            Assert.Equal("x", got);

            var order = new List<int>();
            var steps = new[] { new Completer(), new Completer() };
            // ForEach starts step i + 1 only after the future of step i completes.
            Future.ForEach(new[] { 0, 1 }, i => {
                order.Add(i);
                return steps[i].future;
            });
            Assert.Equal(new[] { 0 }, order);
            steps[0].Complete();
            Assert.Equal(new[] { 0, 1 }, order);
        }

        [Fact]
        public void AComputedAtomRecomputesOnlyAfterItsDependencyChanged() {
            var source = Atom.Value(2);
            int runs = 0;
            var doubled = Atom.Func(() => {
                ++runs;
                return source.value * 2;
            });
            var text = Atom.Func(() => "n=" + doubled.value);
            Assert.Equal("n=4", text.value);
            Assert.Equal("n=4", text.value);
            Assert.Equal(1, runs);
            // Setting the source recomputes nothing by itself; the work waits for the next read.
            source.value = 2;
            Assert.Equal(1, runs);
            source.value = 5;
            // This read recomputes doubled once for both writes: runs goes from 1 to 2 and text
            // shows 10 = 5 × 2.
            Assert.Equal("n=10", text.value);
            Assert.Equal(2, runs);
        }

        [Fact]
        public void PullAtomsFallBackUntilWrittenAndStoreWhatPullReturns() {
            var name = Atom.Value("guest");
            // The pull function gets the written value, if any: unwritten it falls back to name,
            // written it stores the trimmed text.
            var input = Atom.New<string>(next => next.hasValue ? next.value.Trim() : name.value);
            var shown = Atom.Func(() => input.value);
            Assert.Equal("guest", shown.value);
            name.value = "ann";
            Assert.Equal("ann", shown.value);
            input.value = "  bob ";
            Assert.Equal("bob", shown.value);
            // Once written, input keeps its own value and no longer follows name.
            name.value = "eve";
            Assert.Equal("bob", input.value);
        }

        [Fact]
        public void AReactionRunsAgainOnceAtTheEndOfTheFrameOfAChange() {
            var a = Atom.Value(1);
            var b = Atom.Value(1);
            var seen = new List<int>();
            var reaction = new AtomReaction(() => seen.Add(a.value + b.value));
            reaction.Run();
            // Both writes happen in the same frame, and the reaction does not rerun at once.
            a.value = 2;
            b.value = 3;
            Assert.Equal(new[] { 2 }, seen);
            // At the frame's end it reruns once with both changes, seeing 2 + 3 = 5.
            Frames(1);
            Assert.Equal(new[] { 2, 5 }, seen);
            // Frames without changes do not rerun it.
            Frames(2);
            Assert.Equal(2, seen.Count);
            // After Dispose, changes no longer rerun it.
            reaction.Dispose();
            a.value = 10;
            Frames(1);
            Assert.Equal(2, seen.Count);
        }

        [Fact]
        public void TimersFireAfterTheirDelayRepeatAndNeverAfterDispose() {
            int delayed = 0, periodic = 0, disposed = 0;
            Timer.Delayed(0.25f, () => ++delayed);
            var repeating = Timer.RunPeriodic(0.2f, () => ++periodic);
            // Disposed before its delay passes, so this callback never runs.
            var cancelled = Timer.Delayed(0.1f, () => ++disposed);
            cancelled.Dispose();
            Frames(2);
            Assert.Equal(0, delayed);
            Frames(1);
            Assert.Equal(1, delayed);
            // These counts fit a frame step of 0.1 s: 0.25 s is passed on the third frame, and the
            // 0.2 s period fires on frames 2, 4 and 6.
            Frames(3);
            Assert.Equal(1, delayed);
            Assert.Equal(3, periodic);
            repeating.Dispose();
            Frames(4);
            Assert.Equal(3, periodic);
            Assert.Equal(0, disposed);
        }

        [Fact]
        public void DoWhileStepsOncePerFrameUntilFalse() {
            int steps = 0;
            // The body runs once per stepped frame, none before the first; it returns false on its
            // third call, which completes the future.
            var done = Future.DoWhile(() => ++steps < 3);
            Assert.Equal(0, steps);
            Frames(2);
            Assert.False(done.isCompleted);
            Frames(3);
            Assert.Equal(3, steps);
            Assert.True(done.isCompleted);
        }
    }
}
