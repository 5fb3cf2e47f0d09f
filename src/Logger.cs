/*
 * Appends text lines to Diagnostic\diagLog.txt under the application startup folder through one
 * lazily created shared instance, and silently drops any record whose write fails.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace DiagnosticTools
{
    public class Logger
    {
        private readonly string _path;
        private readonly string _parentDir;
        private bool _existDir;
        
        private static readonly Lazy<Logger> _inst = new Lazy<Logger>(() =>
        {
            return new Logger();
        });

        public static Logger Instance { get { return _inst.Value; } }

        private Logger()
        {
            _path = $"{Application.StartupPath}\\Diagnostic\\diagLog.txt";
            _parentDir = $"{Application.StartupPath}\\Diagnostic";
        }


        public void WriteRecord(string record)
        {
            try
            {
                // _existDir is set only after this instance creates the folder, so when the folder
                // already existed Directory.Exists is checked on every call.
                if (!_existDir && !Directory.Exists(_parentDir))
                {
                    Directory.CreateDirectory(_parentDir);
                    _existDir = true;
                }

                // Append mode is opened per record, so the file is closed again after each line.
                using (StreamWriter sw = new StreamWriter(_path, true))
                {
                    sw.WriteLine(record);
                }
            }
            catch
            {
            }
        }
    }
}
