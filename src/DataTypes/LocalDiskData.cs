/*
 * Holds one local disk's name, file system, size and free space.
 */
using System;

namespace DiagnosticTools.DataTypes
{
    public class LocalDiskData
    {
        public string Name { get; set; }
        public string FileSystem { get; set; }
        public long Size { get; set; }
        public long FreeSize { get; set; }

        public LocalDiskData(string name, string fileSystem, long size, long freeSize)
        {
            // The name is cut at the first colon or backslash, so "C:\" becomes "C"; null or blank
            // input gives an empty name.
            this.Name = !string.IsNullOrWhiteSpace(name) ? name.Split(new[] {":", @"\"}, StringSplitOptions.RemoveEmptyEntries)[0].Trim() : string.Empty;
            this.FileSystem = fileSystem;
            this.Size = size;
            this.FreeSize = freeSize;
        }
    }
}
