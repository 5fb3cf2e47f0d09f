/*
 * Writes two records through the Logger singleton and checks that they are the last two lines of
 * Diagnostic/diagLog.txt under the startup folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DiagnosticTools.Tests
{
    public class LoggerTests
    {
        [Fact]
        public void WriteRecordAppendsALineToDiagLog()
        {
            // The Guid makes the record unique, so earlier contents of the shared log cannot match
            // it.
            var record = $"record {Guid.NewGuid()}";

            Logger.Instance.WriteRecord(record);
            Logger.Instance.WriteRecord(record + " again");

            var lines = File.ReadAllLines(Path.Combine(Application.StartupPath, "Diagnostic", "diagLog.txt"));
            Assert.Equal(new[] { record, record + " again" }, lines.Skip(lines.Length - 2));
        }
    }
}
