// Stand-in for the CLR debugger engine's MdbgEngine layer, which no registry serves and whose CLR
// debugging API does not exist under Mono. It lists the target's real threads from /proc but
// walks no managed stack, so every thread has no frames. It holds only what StackTracer calls.
using Microsoft.Samples.Debugging.CorDebug;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace Microsoft.Samples.Debugging.MdbgEngine
{
    public class MDbgEngine
    {
        public MDbgOptions Options { get; } = new MDbgOptions();

        public MDbgProcess Attach(int processId, string version)
        {
            return new MDbgProcess(processId);
        }
    }

    public class MDbgOptions
    {
        public bool StopOnNewThread { get; set; }
    }

    public class MDbgProcess
    {
        private readonly int _processId;

        public MDbgProcess(int processId)
        {
            _processId = processId;
        }

        public CorProcess CorProcess { get; } = new CorProcess();

        /// <summary>
        /// One thread per entry of /proc/&lt;pid&gt;/task, read when asked.
        /// </summary>
        public IEnumerable<MDbgThread> Threads
        {
            get
            {
                return Directory.GetDirectories($"/proc/{_processId}/task")
                    .Select(dir => new MDbgThread(int.Parse(Path.GetFileName(dir))));
            }
        }

        /// <summary>
        /// The stand-in holds the target at no point, so resuming is done at once.
        /// </summary>
        public WaitHandle Go()
        {
            return new ManualResetEvent(true);
        }

        public WaitHandle Detach()
        {
            return new ManualResetEvent(true);
        }
    }

    public class MDbgThread
    {
        public MDbgThread(int id)
        {
            Id = id;
        }

        public int Id { get; }

        public IEnumerable<MDbgFrame> Frames { get; } = Enumerable.Empty<MDbgFrame>();
    }

    public class MDbgFrame
    {
    }
}
