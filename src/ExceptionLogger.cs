/*
 * Writes the debug trace to Updater_log.txt in the working directory, but only when Program.Debug
 * is set, replacing any earlier log.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
namespace Updater
{
    public static class ExceptionLogger
    {
        public static void Log(string data)
        {
            if(!Program.Debug){
                return;
            }
            try
            {
                // Deleting first leaves only the latest run's trace, and the empty catch keeps a
                // logging error from reaching the caller.
                if (File.Exists("Updater_log.txt"))
                {
                    File.Delete("Updater_log.txt");
                }
                using (FileStream fileStream = File.Create("Updater_log.txt"))
                {
                    byte[] bytes = new UTF8Encoding(true).GetBytes(data);
                    fileStream.Write(bytes, 0, bytes.Length);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
