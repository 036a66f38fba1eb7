using System;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using System.ComponentModel;

namespace AQD2017Updater
{
    class Program
    {
        static void Main(string[] args)
        {
            // Ticks in the name give each run its own temp file, so a leftover patch from an
            // earlier run is not overwritten.
            var myPath = Path.Combine(Path.GetTempPath(), string.Format("aqd17{0}.msp", DateTime.Now.Ticks));
            var resourceName = "AQD17Updater.AQD17.msp";
            try
            {
                var asm = Assembly.GetExecutingAssembly();
                using (var msp = asm.GetManifestResourceStream(resourceName))
                {
                    var size = (int)msp.Length;
                    var bytes = new byte[size];
                    msp.Read(bytes, 0, size);
                    File.WriteAllBytes(myPath, bytes);
                }
            }
            catch (Exception )
            {
                // An empty path marks failure for the check below; any exception while reading or
                // writing the resource ends up here.
                myPath = string.Empty;
            }
            if (myPath.Length > 0)
            {
                Console.WriteLine("Updating AQ Designer 2017 with " + resourceName);

                // UseShellExecute defaults to true on .NET Framework, so the .msp opens through
                // its file association.
                var si = new ProcessStartInfo(myPath);
                si.Arguments = "/qb";
                si.ErrorDialog = true;

                using (var process = Process.Start(si))
                {
                    int waitCount = 0;
                    while (!process.HasExited)
                    {
                        waitCount++;
                        // With the 250 ms wait below, a line break comes after 61 dots, about
                        // every 15 seconds.
                        if (waitCount > 60)
                        {
                            waitCount = 0;
                            Console.WriteLine(".");
                        }
                        else
                        {
                            Console.Write(".");
                        }
                        process.WaitForExit(250);
                    }
                    Console.WriteLine();
                    // Windows Installer gives 0, or 1641 or 3010 when a restart is needed; any other
                    // code means the patch failed or was cancelled.
                    if (process.ExitCode != 0 && process.ExitCode != 1641 && process.ExitCode != 3010)
                    {
                        Console.WriteLine("Error updating AQ Designer!");
                        Environment.Exit(process.ExitCode);
                    }
                    Console.WriteLine("Finished!");
                }

                var target = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "FenviVia", "AQ Designer 2017", "aqd17.exe");
                if (File.Exists(target))
                {
                    try
                    {
                        Process.Start(new ProcessStartInfo(target));
                        System.Threading.Thread.Sleep(1000);
                    }
                    catch { }
                }
            }
            else
            {
                Console.WriteLine("Error updating AQ Designer!");
                Console.WriteLine("Press any key to exit.");
                // Exit code is -1 when the key gives no character, otherwise -2.
                Environment.Exit(Console.ReadKey().KeyChar == 0 ? -1 : -2);
            }
        }
    }
}
