/*
 * Applies a pending update. When UpdateFile.zip sits beside the executable, it kills every process
 * whose name contains "GalraNo". A one-second timer then repeatedly tries to extract the archive
 * over the executable's directory, delete it and relaunch GalraNo.exe. Main only blocks in a sleep
 * loop while the timer callback does the work, and Stop ends the process with code 0 after success
 * or when attempts run out. Without the zip, Main returns at once.
 */
using System;
using System.Linq;
using System.Text;
using System.IO.Compression;
using System.IO;
namespace Updater
{
    class Program
    {
        /// <summary>
        /// Counts timer ticks; the eleventh tick exits, so extraction is attempted at most 10
        /// times.
        /// </summary>
        static int TestCount = 0;
        static System.Timers.Timer timer = new System.Timers.Timer();
        /// <summary>
        /// The trailing backslash lets file names be appended directly, as in UpdateFile and the
        /// GalraNo.exe path.
        /// </summary>
        static string CurrentDirectory = Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location)+@"\";
        static string UpdateFile = CurrentDirectory+"UpdateFile.zip";
        static void Main(string[] args)
        {
            try
            {
                if (File.Exists(UpdateFile))
                {
                    foreach (System.Diagnostics.Process p in System.Diagnostics.Process.GetProcesses())
                    {
                        if (p.ProcessName.Contains("GalraNo"))
                        {
                            p.Kill();
                        }
                    }
                    timer.Interval = 1000;
                    timer.AutoReset = true;
                    timer.Enabled = true;
                    timer.Elapsed += Timer_Elapsed;
                    timer.Start();
                    // Keeps the process alive; only the timer callback ends it, through
                    // Environment.Exit.
                    while (true)
                    {
                        System.Threading.Thread.Sleep(100);
                    }
                }
            }
            catch (Exception ex)
            {
                File.AppendAllText("Log.txt", "-------------------------------  " + DateTime.Now.ToString("yyyy-MM-dd   HH:mm:ss") + "  -------------------------------" + "\r\nResult : " + ex.HResult + "\r\n\r\n" + ex.ToString() + "\r\n\r\n", Encoding.Unicode);
            }
        }

        private static void Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Stopping first keeps a slow extraction from overlapping the next tick.
            timer.Stop();
            try
            {
                TestCount++;
                if (TestCount > 10)
                {
                    Stop();
                }
                // An exception here, such as a file still locked by a killed process, is logged
                // and retried on the next tick.
                ExtractToDirectory(ZipFile.OpenRead(UpdateFile), CurrentDirectory);
                File.Delete(UpdateFile);
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(CurrentDirectory + "GalraNo.exe"));
                Stop();
            }
            catch (Exception ex)
            {
                // Log.txt is relative to the working directory, not CurrentDirectory.
                File.AppendAllText("Log.txt", "-------------------------------  " + DateTime.Now.ToString("yyyy-MM-dd   HH:mm:ss") + "  -------------------------------" + "\r\nResult : " + ex.HResult + "\r\n\r\n" + ex.ToString() + "\r\n\r\n", Encoding.Unicode);
                timer.Start();
            }

        }

        private static void Stop()
        {
            timer.Stop();
            timer.Dispose();
            Environment.Exit(0);
        }

        private static void ExtractToDirectory(ZipArchive archive, string destination)
        {
            try
            {
                // A root with a trailing separator keeps "C:\App" from also matching
                // "C:\AppOther".
                string destinationRoot = Path.GetFullPath(destination);
                if (!destinationRoot.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    destinationRoot += Path.DirectorySeparatorChar;
                }
                foreach (ZipArchiveEntry file in archive.Entries)
                {
                    string completeFileName = Path.GetFullPath(destination + file.FullName);
                    // Entries that resolve outside the destination, such as "..\x.dll", are
                    // skipped.
                    if (!completeFileName.StartsWith(destinationRoot, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    string directory = Path.GetDirectoryName(completeFileName);

                    if (!Directory.Exists(directory))
                    {
                        Directory.CreateDirectory(directory);
                    }

                    // An empty Name marks a directory entry, so only its folder is created.
                    if (!String.IsNullOrEmpty(file.Name))
                    {
                        file.ExtractToFile(completeFileName, true);
                    }
                }
            }
            finally
            {
                // Disposing here releases the zip so File.Delete can remove it afterwards.
                archive.Dispose();
            }
        }
    }

}
