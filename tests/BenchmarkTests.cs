/*
 * Checks, through an NLog memory target, the records Benchmark writes for timed regions,
 * cross-thread regions, summed pauses and call counts. Each test reads only the messages routed
 * into its own target, so its assertions see only what that test logged.
 */
using DiagnosticTools;
using Global;
using NLog;
using NLog.Config;
using NLog.Targets;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DiagnosticTools.Tests
{
    public class BenchmarkTests
    {
        private readonly MemoryTarget _memory = new MemoryTarget { Layout = "${message}" };

        /// <summary>
        /// xUnit builds a new instance for each test, so each test starts with an empty target and
        /// with benchmarking on again, even after the first test turns it off.
        /// </summary>
        public BenchmarkTests()
        {
            var config = new LoggingConfiguration();
            // Only records from the logger named BenchmarkLogger reach the target, and the layout
            // keeps just the message text.
            config.AddRuleForAllLevels(_memory, "BenchmarkLogger");
            LogManager.Configuration = config;
            Variables.IsBenchmark = true;
        }

        [Fact]
        public void BenchRegionLogsItsTimeOnlyWhenBenchmarkIsOn()
        {
            using (Benchmark.BenchRegion("region"))
            {
            }

            Assert.Matches($@"^region ThreadId: {Thread.CurrentThread.ManagedThreadId} spent: \d+ ms$", Assert.Single(_memory.Logs));

            // With the switch off, the second region must add no record, so the count stays at
            // one.
            Variables.IsBenchmark = false;
            using (Benchmark.BenchRegion("region"))
            {
            }

            Assert.Single(_memory.Logs);
        }

        [Fact]
        public void MultiThreadRegionStopsOnAnotherThread()
        {
            Benchmark.StartMultiThread("multi");
            var other = new Thread(() => Benchmark.StopMultiThread("multi"));
            other.Start();
            other.Join();

            // Unlike BenchRegion, this record names no thread.
            Assert.Matches(@"^multi spent: \d+ ms$", Assert.Single(_memory.Logs));
        }

        [Fact]
        public void RegionsTimedOnManyThreadsAtOnceAreAllLogged()
        {
            Parallel.For(0, 8, new ParallelOptions { MaxDegreeOfParallelism = 8 }, t =>
            {
                for (int i = 0; i < 5000; i++)
                {
                    Benchmark.StartMultiThread($"parallel {t} {i}");
                    Benchmark.StopMultiThread($"parallel {t} {i}");
                }
            });

            // 8 workers times 5000 distinct names gives 40000 records, and none may be lost to
            // concurrent calls.
            Assert.Equal(40000, _memory.Logs.Count);
        }

        [Fact]
        public void SumAddsEveryStartPausePair()
        {
            Benchmark.InitSum("sum");
            for (int i = 0; i < 2; i++)
            {
                Benchmark.StartSum("sum");
                Thread.Sleep(50);
                Benchmark.PauseSum("sum");
            }
            Benchmark.StopSum("sum");

            // The third space-separated word of the record is the total; two 50 ms sleeps make it
            // at least 100, with slack up to 1000.
            var total = int.Parse(Assert.Single(_memory.Logs).Split(' ')[2]);
            Assert.InRange(total, 100, 1000);
        }

        [Fact]
        public void IncrementCountsEveryCallSinceTheLastReset()
        {
            for (int i = 0; i < 3; i++)
            {
                Benchmark.Increment("calls");
            }
            Benchmark.ResetIncrement("calls");
            Benchmark.Increment("calls");
            Benchmark.ResetIncrement("calls");

            // Each reset logs the count, with a trailing space, and restarts it, so the second
            // record reads 1.
            Assert.Equal(new[] { "calls called: 3 times ", "calls called: 1 times " }, _memory.Logs);
        }
    }
}
