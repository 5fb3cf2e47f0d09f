using NLog;
using NLog.Config;
using NLog.Targets;

namespace DiagnosticTools.Example
{
    /// <summary>
    /// Uses the library as a host program does: saves the stack traces of the process whose id is
    /// the first argument to the file given as the second, timing it.
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            var config = new LoggingConfiguration();
            config.AddRuleForAllLevels(new ConsoleTarget());
            LogManager.Configuration = config;

            Utilities.InitLog();
            Global.Variables.IsBenchmark = true;

            int pid = int.Parse(args[0]);
            string path = args[1];
            using (Benchmark.BenchRegion("SaveStackTrace"))
            {
                StackTracer.SaveStackTrace(pid, path);
            }

            Logger.Instance.WriteRecord($"Saved the stack traces of process {pid} to {path}");
        }
    }
}
