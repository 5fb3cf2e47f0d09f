/*
 * Times named operations and counts calls, writing results at Debug level to the NLog logger named
 * BenchmarkLogger, and does nothing at all unless Variables.IsBenchmark is true. Start and Stop
 * key each stopwatch by the name plus the calling thread's managed id, so a pair must run on one
 * thread. The MultiThread pair uses the bare name, so it can span threads. InitSum, StartSum,
 * PauseSum and StopSum add up ticks over repeated intervals, and Increment with ResetIncrement
 * counts calls. BenchmarkRegion brackets a using block with Start and Stop, and all members share
 * the same dictionaries and lock.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Global;

namespace DiagnosticTools
{
    /// <summary>
    /// Disposable scope that starts a per-thread timer when constructed and stops it on Dispose.
    /// Because Stop appends the current thread id, it must be disposed on the thread that created
    /// it, or no matching timer is found and nothing is logged.
    /// </summary>
    public class BenchmarkRegion : IDisposable
    {
        private string _operationName;
        /// <summary>
        /// Keeps a second Dispose from calling Benchmark.Stop again.
        /// </summary>
        private bool _disposedValue = false;

        public BenchmarkRegion(string operationName)
        {
            _operationName = operationName;
            Benchmark.Start(operationName);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                // Stop runs only on the explicit Dispose path; with disposing false the flag is
                // just set.
                if (disposing)
                {
                    Benchmark.Stop(_operationName);
                }

                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Shared static timers keyed by operation name; every access to the dictionaries holds _lock,
    /// so callers on different threads may use them concurrently.
    /// </summary>
    public static class Benchmark
    {
        private static readonly NLog.Logger _log = LogManager.GetLogger("BenchmarkLogger");

        /// <summary>
        /// Holds the stopwatch for each key. Start/Stop keys carry a ThreadId suffix and
        /// MultiThread and Sum keys do not, so a Sum name equal to a MultiThread name would share
        /// one entry.
        /// </summary>
        private static readonly Dictionary<string, Stopwatch> _watches = new Dictionary<string, Stopwatch>();
        /// <summary>
        /// Accumulated ticks per Sum name, present only between InitSum and StopSum.
        /// </summary>
        private static readonly Dictionary<string, long> _spent = new Dictionary<string, long>();
        /// <summary>
        /// Call counts per name; ResetIncrement zeroes an entry but never removes it.
        /// </summary>
        private static readonly Dictionary<string, long> _count = new Dictionary<string, long>();
        private static readonly object _lock = new object();

        public static BenchmarkRegion BenchRegion(string operationName)
        {
            return new BenchmarkRegion(operationName);
        }

        public static void Start(string operationName)
        {
            if (Variables.IsBenchmark)
            {
                // For example, "Load" called on managed thread 7 becomes "Load ThreadId: 7", so
                // Stop must run on thread 7 to find it.
                operationName = $"{operationName} ThreadId: {Thread.CurrentThread.ManagedThreadId}";
                lock (_lock)
                {
                    // Restarting an existing key replaces its stopwatch and discards any time it
                    // held.
                    if (_watches.ContainsKey(operationName))
                    {
                        _watches[operationName] = Stopwatch.StartNew();
                    }
                    else
                    {
                        _watches.Add(operationName, Stopwatch.StartNew());
                    }
                }
            }
        }

        public static void Stop(string operationName)
        {
            if (Variables.IsBenchmark)
            {
                operationName = $"{operationName} ThreadId: {Thread.CurrentThread.ManagedThreadId}";
                lock (_lock)
                {
                    if (_watches.ContainsKey(operationName))
                    {
                        var stopWatch = _watches[operationName];
                        // Only a running watch is logged, so a second Stop for the same key writes
                        // nothing.
                        if (stopWatch.IsRunning)
                        {
                            stopWatch.Stop();
                            WriteLine($"{operationName} spent: {stopWatch.ElapsedMilliseconds} ms");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works like Start but is keyed by the bare name, so StopMultiThread may be called from
        /// another thread.
        /// </summary>
        public static void StartMultiThread(string operationName)
        {
            if (Variables.IsBenchmark)
            {
                lock (_lock)
                {
                    if (_watches.ContainsKey(operationName))
                    {
                        _watches[operationName] = Stopwatch.StartNew();
                    }
                    else
                    {
                        _watches.Add(operationName, Stopwatch.StartNew());
                    }
                }
            }
        }

        public static void StopMultiThread(string operationName)
        {
            if (Variables.IsBenchmark)
            {
                lock (_lock)
                {
                    if (_watches.ContainsKey(operationName))
                    {
                        var stopWatch = _watches[operationName];
                        if (stopWatch.IsRunning)
                        {
                            stopWatch.Stop();
                            WriteLine($"{operationName} spent: {stopWatch.ElapsedMilliseconds} ms");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Must come before StartSum, which ignores unknown names, and before StopSum, which
        /// reports only names present in _spent. A new name gets a null watch until StartSum
        /// creates one; a known name gets a fresh running watch and its total reset to zero.
        /// </summary>
        public static void InitSum(string operationName)
        {
            if (Variables.IsBenchmark)
            {
                lock (_lock)
                {
                    if (_watches.ContainsKey(operationName))
                    {
                        _watches[operationName] = Stopwatch.StartNew();
                        _spent[operationName] = 0;
                    }
                    else
                    {
                        _watches.Add(operationName, null);
                        _spent.Add(operationName, 0);
                    }
                }
            }
        }

        public static void StartSum(string operationName)
        {
            if (Variables.IsBenchmark)
            {
                lock (_lock)
                {
                    if (_watches.ContainsKey(operationName))
                    {
                        // Each interval gets a new stopwatch, so PauseSum adds only that
                        // interval's ticks.
                        _watches[operationName] = Stopwatch.StartNew();
                    }
                }
            }
        }

        public static void PauseSum(string operationName)
        {
            if (Variables.IsBenchmark)
            {
                lock (_lock)
                {
                    if (_watches.ContainsKey(operationName))
                    {
                        var stopWatch = _watches[operationName];
                        if (stopWatch.IsRunning)
                        {
                            stopWatch.Stop();
                            // Summing ticks keeps short intervals that would be lost if each were
                            // first rounded down to whole milliseconds.
                            _spent[operationName] += stopWatch.Elapsed.Ticks;
                        }
                    }
                }
            }
        }

        public static void StopSum(string operationName)
        {
            if (Variables.IsBenchmark)
            {
                lock (_lock)
                {
                    if (_spent.ContainsKey(operationName))
                    {
                        // Integer division truncates: 25,000,000 ticks / 10,000 ticks per ms
                        // prints 2500 ms, and 9,999 ticks prints 0 ms.
                        WriteLine($"{operationName} spent: {_spent[operationName] / TimeSpan.TicksPerMillisecond} ms ");
                        _spent[operationName] = 0;
                        // With both entries removed, the name needs InitSum again before it can be
                        // summed.
                        _spent.Remove(operationName);
                        _watches.Remove(operationName);
                    }
                }
            }
        }

        public static void Increment(string operationName)
        {
            if (Variables.IsBenchmark)
            {
                lock (_lock)
                {
                    if (_count.ContainsKey(operationName))
                    {
                        _count[operationName] += 1;
                    }
                    else
                    {
                        _count.Add(operationName, 1);
                    }
                }
            }
        }

        public static void ResetIncrement(string operationName)
        {
            if (Variables.IsBenchmark)
            {
                lock (_lock)
                {
                    if (_count.ContainsKey(operationName))
                    {
                        // Logs only names already counted; an unknown name writes nothing.
                        WriteLine($"{operationName} called: {_count[operationName]} times ");
                        _count[operationName] = 0;
                    }
                }
            }
        }

        private static void WriteLine(string str)
        {
            _log.Debug(str);
        }
    }
}
