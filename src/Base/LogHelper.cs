using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace IXDEMEX.Base
{
    /// <summary>
    /// Appends timestamped lines to a log file in the temp folder. A failure to write is dropped,
    /// so logging never stops the program.
    /// </summary>
    public static class LogHelper
    {
        private static readonly string LogFile = Path.Combine(Path.GetTempPath(), "IXDEMEX.log");
        private static readonly object SyncRoot = new object();

        /// <summary>
        /// Logs the type and method that called it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WriteWithMethod()
        {
            MethodBase method = new StackFrame(1).GetMethod();
            Write(method == null ? "?" : method.DeclaringType + "." + method.Name);
        }

        public static void WriteObject(object obj)
        {
            Write(obj == null ? "null" : obj.ToString());
        }

        public static void WriteException(Exception ex)
        {
            Write(ex.ToString());
        }

        public static void WriteException(Exception ex, string message)
        {
            Write(message + " " + ex);
        }

        private static void Write(string text)
        {
            try
            {
                lock (SyncRoot)
                {
                    File.AppendAllText(LogFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + text + Environment.NewLine);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
