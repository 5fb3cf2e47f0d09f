/*
 * Describes an installed program as seen by a given user, including its install folder and the
 * outcome of checking its file hashes, with lists of changed and absent files.
 */
using System.Collections.Generic;

namespace DiagnosticTools.DataTypes
{
    public class ProgramData
    {
        public string User { get; set; }

        public string Name { get; set; }

        public string Version { get; set; }

        public string Locale { get; set; }

        public string InstallDir { get; set; }

        public HashesChecking HashesChecking { get; set; }

        public List<string> HashesChanged { get; set; }

        public List<string> FileAreAbsent { get; set; }

        public bool IsOldLocation { get; set; }

        /// <summary>
        /// These defaults leave no string or list null, and HashesChecking starts as Cancel;
        /// IsOldLocation keeps its default of false.
        /// </summary>
        public ProgramData()
        {
            this.User = string.Empty;
            this.Name = string.Empty;
            this.Version = string.Empty;
            this.Locale = string.Empty;
            this.InstallDir = string.Empty;
            this.HashesChecking = HashesChecking.Cancel;
            this.HashesChanged = new List<string>();
            this.FileAreAbsent = new List<string>();
        }

        /// <summary>
        /// Values are stored as given with no null checks. Both lists are kept by reference, so
        /// later changes the caller makes to them show here.
        /// </summary>
        public ProgramData(
            string user,
            string name,
            string version,
            string locale,
            string installDir,
            HashesChecking checking,
            List<string> hashesChanged,
            List<string> fileAreAbsent,
            bool isOld)
        {
            this.User = user;
            this.Name = name;
            this.Version = version;
            this.Locale = locale;
            this.InstallDir = installDir;
            this.HashesChecking = checking;
            this.HashesChanged = hashesChanged;
            this.FileAreAbsent = fileAreAbsent;
            this.IsOldLocation = isOld;
        }
    }
}
