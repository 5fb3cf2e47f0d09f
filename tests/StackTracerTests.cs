/*
 * Runs StackTracer against a live child process and against a process id that does not exist, then
 * checks the saved file and the diagnostic log.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace DiagnosticTools.Tests
{
    public class StackTracerTests
    {
        [Fact]
        public void SavesOneCallstackPerThreadOfARunningProcess()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "stacks.txt");
            using (var child = Process.Start(new ProcessStartInfo("sleep", "30") { UseShellExecute = false }))
            {
                try
                {
                    StackTracer.SaveStackTrace(child.Id, path);
                }
                finally
                {
                    child.Kill();
                }

                // sleep runs one thread, whose /proc task id equals its pid, and no frames are
                // walked, so the file holds only that thread's header and a blank line.
                Assert.Equal(new[] { $"Callstack for Thread {child.Id}", "" }, File.ReadAllLines(path));
            }
        }

        [Fact]
        public void AMissingProcessGivesNoStacksAndRecordsTheError()
        {
            var path = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid()}.txt");

            // No process has id int.MaxValue, so the save must give an empty file and an error
            // record instead of throwing.
            StackTracer.SaveStackTrace(int.MaxValue, path);

            Assert.Equal("", File.ReadAllText(path));
            Assert.Contains($"Error of collect stack traces for pid {int.MaxValue}",
                File.ReadAllText(Path.Combine(Application.StartupPath, "Diagnostic", "diagLog.txt")));
        }
    }
}
