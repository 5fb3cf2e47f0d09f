/*
 * Builds a Logs folder with three archives and loose session items, runs InitLog, and checks the
 * rotation it performs.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace DiagnosticTools.Tests
{
    public class UtilitiesTests
    {
        [Fact]
        public void InitLogShiftsArchivesAndMovesLogsIntoTheFirst()
        {
            var baseDir = AppDomain.CurrentDomain.BaseDirectory;
            var logs = Path.Combine(baseDir, "Logs");
            var ini = Path.Combine(baseDir, "ZenvalorDroid.ini");
            try
            {
                // Only the [Log] section counts, so the limit read is 3, not the 9 under [Other].
                File.WriteAllText(ini, "[Other]\nMaxCountOfSessionArchive=9\n[Log]\nMaxCountOfSessionArchive=3\n");
                for (int i = 1; i <= 3; i++)
                {
                    Directory.CreateDirectory(Path.Combine(logs, $"ArchiveSession-{i}"));
                    File.WriteAllText(Path.Combine(logs, $"ArchiveSession-{i}", "old.log"), $"{i}");
                }
                Directory.CreateDirectory(Path.Combine(logs, "ses-1"));
                File.WriteAllText(Path.Combine(logs, "app.log"), "new");

                // With a limit of 3, archive 1 should become 2, archive 2 should become 3, the old
                // archive 3 should be dropped, and app.log and ses-1 should move into a new
                // archive 1.
                Utilities.InitLog();

                Assert.Equal(new[] { "ArchiveSession-1", "ArchiveSession-2", "ArchiveSession-3" },
                    Directory.GetDirectories(logs).Select(Path.GetFileName).OrderBy(name => name));
                // No loose file may remain at the top of Logs.
                Assert.Empty(Directory.GetFiles(logs));
                Assert.Equal("1", File.ReadAllText(Path.Combine(logs, "ArchiveSession-2", "old.log")));
                Assert.Equal("2", File.ReadAllText(Path.Combine(logs, "ArchiveSession-3", "old.log")));
                Assert.Equal("new", File.ReadAllText(Path.Combine(logs, "ArchiveSession-1", "app.log")));
                Assert.True(Directory.Exists(Path.Combine(logs, "ArchiveSession-1", "ses-1")));
            }
            finally
            {
                // The INI file and the Logs folder sit in the shared base directory, so they are
                // removed even when an assertion fails.
                File.Delete(ini);
                Directory.Delete(logs, true);
            }
        }
    }
}
