// Stand-in for the CLR debugger engine's CorDebug layer, which no registry serves and whose CLR
// debugging API does not exist under Mono. It holds only what StackTracer calls.
using System.IO;
using System.Runtime.InteropServices;

namespace Microsoft.Samples.Debugging.CorDebug
{
    public static class CorDebugger
    {
        /// <summary>
        /// The stand-in drives no runtime but the one it runs on, so that is the version it gives
        /// for any file that exists.
        /// </summary>
        public static string GetDebuggerVersionFromFile(string path)
        {
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("No such file", path);
            }

            return RuntimeEnvironment.GetSystemVersion();
        }
    }

    public class CorProcess
    {
        /// <summary>
        /// The stand-in receives no debugger callbacks, so none is ever queued.
        /// </summary>
        public bool HasQueuedCallbacks(object thread)
        {
            return false;
        }
    }
}
