/*
 * Dumps the managed call stacks of every thread in another process to a text file. SaveStackTrace
 * runs the work on a thread-pool thread and pumps Windows Forms messages until it finishes.
 * StackTraces attaches the MDbg debugger, lets DrainAttach settle the attach, reads each thread's
 * frames and detaches. Failures are written through Logger instead of thrown.
 */
using Microsoft.Samples.Debugging.CorDebug;
using Microsoft.Samples.Debugging.CorMetadata;
using Microsoft.Samples.Debugging.MdbgEngine;
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace DiagnosticTools
{
    public class StackTracer
    {
        public static void SaveStackTrace(int pid, string path)
        {
            // Set in finally, so the waiting loop below ends even when the work throws.
            var performed = new ManualResetEventSlim();
            ThreadPool.QueueUserWorkItem(o =>
            {
                try
                {
                    var st = StackTraces(pid);

                    var fi = new FileInfo(path);

                    if (!string.IsNullOrWhiteSpace(fi.DirectoryName))
                    {
                        if (!Directory.Exists(fi.DirectoryName))
                        {
                            Directory.CreateDirectory(fi.DirectoryName);
                        }
                    }

                    // If StackTraces failed, it logs the error and returns what it collected,
                    // possibly an empty string, which is still written.
                    File.WriteAllText(path, st);
                }
                catch (Exception ex)
                {
                    Logger.Instance.WriteRecord($"Error of collect stack traces pid = {pid} path = {path}:\\r\\n {ex}");
                }
                finally
                {
                    performed.Set();
                }
            });


            // Pumping messages every 30 ms keeps the calling UI thread responsive, while the
            // method still returns only after the file is written or the error logged.
            while (!performed.IsSet)
            {
                Application.DoEvents();
                Thread.Sleep(30);
            }
        }


        private static string StackTraces(int pid)
        {
            MDbgEngine debugger = new MDbgEngine();

            MDbgProcess proc = null;

            StringBuilder st = new StringBuilder();

            try
            {
                var procToAttach = Process.GetProcessById(pid);

                // The debugger version is read from the target's main executable file before
                // attaching.
                string debuggerVersion = CorDebugger.GetDebuggerVersionFromFile(procToAttach.MainModule.FileName);

                proc = debugger.Attach(pid, debuggerVersion);

                DrainAttach(debugger, proc);

                foreach (MDbgThread thrd in proc.Threads)
                {
                    try
                    {
                        st.AppendLine($"Callstack for Thread {thrd.Id}");

                        foreach (MDbgFrame frame in thrd.Frames)
                        {
                            st.AppendLine(string.Format("\t{0}", frame));
                        }
                    }
                    catch (Exception threadEx)
                    {
                        // A failure on one thread is written into the dump, and the loop goes on
                        // to the remaining threads.
                        st.AppendLine($"ERROR: {threadEx}");
                    }

                    st.AppendLine();
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteRecord($"Error of collect stack traces for pid {pid} :\\r\\n {ex}");
            }
            finally
            {
                // proc stays null when the attach itself failed; otherwise the wait lets the
                // detach finish before the method returns.
                proc?.Detach().WaitOne();
            }

            return st.ToString();
        }

        private static void DrainAttach(MDbgEngine debugger, MDbgProcess proc)
        {
            // Resumes once with new-thread stops off, then with them on keeps resuming while
            // callbacks are still queued, and finally restores the caller's StopOnNewThread
            // setting.
            bool fOld = debugger.Options.StopOnNewThread;
            debugger.Options.StopOnNewThread = false;
            proc.Go().WaitOne();
            debugger.Options.StopOnNewThread = true;
            while (proc.CorProcess.HasQueuedCallbacks(null))
            {
                proc.Go().WaitOne();
            }

            debugger.Options.StopOnNewThread = fOld;
        }
    }
}
