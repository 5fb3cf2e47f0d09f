using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Global.GlobalSettings;
using NLog;

namespace DiagnosticTools
{
    public static class Utilities
    {
        private static NLog.Logger _log = LogManager.GetCurrentClassLogger();
        private const string PM_PROCESS_NAME = "ProjectMakerZD";
        private const string ZP_PROCESS_NAME = "ZenvalorDroid";
        private const string ARCHIVE_FOLDER_NAME = "ArchiveSession";


        /// <summary>
        /// Archives the Logs folder contents at startup into ArchiveSession-1, shifting older
        /// archives up by one number.
        /// </summary>
        public static void InitLog()
        {
            try
            {
                //1. Обозначаем путь куда будем перемещать лог файлы и при наличии Пустых запоминаем его и выходим.
                var logsPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs");

                if (!Directory.Exists(logsPath))
                {
                    //Если нет папки с логами то выходим! Смысла что-либо делать нет.
                    return;
                }

                // The own id is excluded so this process does not count itself if it has one of
                // those names.
                var procId = Process.GetCurrentProcess().Id;

                //1. Если в процессе выполняется PM или ZP тогда задачу нет смысла продолжать. Так как велика вероятность
                //   что перемещать папки, удалять нужно перед запуском PM или ZP.

                //Просматриваем процессы PM.
                if (Process.GetProcessesByName(PM_PROCESS_NAME).Any(p => p.Id != procId))
                {
                    return;
                }

                //Просматриваем процессы ZP.
                if (Process.GetProcessesByName(ZP_PROCESS_NAME).Any(p => p.Id != procId))
                {
                    return;
                }

                //2. Получаем список папок и логов в папке Logs если она пустая выходим тоже!
                var sessFolders =
                    Directory.GetDirectories(logsPath, "*", SearchOption.TopDirectoryOnly).Where(p =>
                        !p.Contains(ARCHIVE_FOLDER_NAME)).ToArray();

                var logFiles = Directory.GetFiles(logsPath, "*", SearchOption.TopDirectoryOnly);

                if (sessFolders.Length == 0 && logFiles.Length == 0)
                {
                    return;
                }

                //3. Узнаём максимальное кол-во ArchiveFolder.
                var maxCountArchF = Settings.ReadSetting<int>(ZP_PROCESS_NAME, "Log", "MaxCountOfSessionArchive", 5);

                //3.0 Перемещаем ArchiveFolder по номеру - Name и удаляем последние согласно Max.

                string path;
                // Works from the highest number down so each move lands on a number already freed;
                // e.g. with max 5, folder 5 is deleted, then 4 becomes 5, down to 1 becoming 2.
                for (int i = maxCountArchF; i > 0; i--)
                {
                    path = GetPath(i);

                    if (!Directory.Exists(path))
                    {
                        continue;
                    }

                    if (i == maxCountArchF)
                    {
                        Directory.Delete(path, true);
                        continue;
                    }

                    // With a max of 0 or less the loop does not run, and an existing
                    // ArchiveSession-1 is reused and receives the new files.
                    Directory.Move(path, GetPath(i + 1));
                }


                //3.1 Если папки ArchiveFolder-1 нет создаём ее.
                var dirWith1 = GetPath(1);

                if (!Directory.Exists(dirWith1))
                {
                    Directory.CreateDirectory(dirWith1);
                }

                //3.2 Перемещаем сессионные папки ses-*.
                string sessFolderPath;
                foreach (var sessFolder in sessFolders)
                {
                    sessFolderPath = Path.Combine(dirWith1, Path.GetFileName(sessFolder));

                    // Move throws if a folder with the same name already exists in
                    // ArchiveSession-1; the catch then logs and stops the rest.
                    Directory.Move(sessFolder, sessFolderPath);
                }

                //3.2 Перемещаем log файлы.
                string logPath;
                foreach (var logFile in logFiles)
                {
                    logPath = Path.Combine(dirWith1, Path.GetFileName(logFile));

                    File.Move(logFile, logPath);
                }

                // Archive folders are named ArchiveSession-N, with N starting at 1 for the newest.
                string GetPath(int num)
                {
                    return Path.Combine(logsPath, $"{ARCHIVE_FOLDER_NAME}-{num}");
                }
            }
            catch (Exception e)
            {
                _log.Fatal(e, "InitLog fatal error");
            }
        }
    }
}
