/*
 * Notes the managed heap size and the process working set when an instance is made; Log then
 * reports the current values, their change since then, and the peak working set, all in KB.
 */
using System;
using System.Diagnostics;
using System.Reflection;

namespace CalnoVia.Utility
{
    /// <summary>
    /// Notes the memory in use when made, and logs how it changed since.
    /// </summary>
    public class MemoryUsage
    {
        private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());

        /// <summary>
        /// Passing false reads the heap size without forcing a collection.
        /// </summary>
        private readonly long _startManaged = GC.GetTotalMemory(false);
        private readonly long _startWorkingSet = Process.GetCurrentProcess().WorkingSet64;

        public void Log()
        {
            long managed = GC.GetTotalMemory(false);
            long workingSet = Process.GetCurrentProcess().WorkingSet64;
            // The change format gives a sign to nonzero values, as +2,048 or -512, and a bare 0
            // when nothing changed.
            log.Info("Memory: managed {0:N0} KB ({1:+#,0;-#,0;0} KB), working set {2:N0} KB ({3:+#,0;-#,0;0} KB), peak {4:N0} KB",
                managed / 1024, (managed - _startManaged) / 1024,
                workingSet / 1024, (workingSet - _startWorkingSet) / 1024,
                Process.GetCurrentProcess().PeakWorkingSet64 / 1024);
        }
    }
}
