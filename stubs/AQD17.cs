// Stand-in for Windows Installer applying the real patch, which can't be had here. Built as
// AQD17.msp and embedded in the updater; Mono starts it as "mono <file> /qb".
using System;
using System.Reflection;
using System.Threading;

class AQD17
{
    static void Main(string[] args)
    {
        Console.WriteLine("Patch stand-in started from " + Assembly.GetExecutingAssembly().Location + " with " + string.Join(" ", args));
        Thread.Sleep(1500);
        // A test sets AQD17_PATCH_EXIT to the code that Windows Installer gives when the patch fails.
        Environment.ExitCode = int.Parse(Environment.GetEnvironmentVariable("AQD17_PATCH_EXIT") ?? "0");
    }
}
