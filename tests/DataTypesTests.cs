/*
 * Checks that a disk name loses its colon and backslash, that a blank name becomes empty, and that
 * process arguments are joined by one space, giving an empty string when none are set.
 */
using DiagnosticTools.DataTypes;
using Xunit;

namespace DiagnosticTools.Tests
{
    public class DataTypesTests
    {
        [Fact]
        public void DiskNameAndProcessArgumentsAreShortenedForTheReport()
        {
            Assert.Equal("C", new LocalDiskData(@"C:\", "NTFS", 10, 5).Name);
            Assert.Equal(string.Empty, new LocalDiskData(" ", "NTFS", 10, 5).Name);

            var process = new ProcessData(1, "app", 0, 0);
            Assert.Equal(string.Empty, process.ArgsToString());
            process.Args = new[] { "-a", "b" };
            Assert.Equal("-a b", process.ArgsToString());
        }
    }
}
