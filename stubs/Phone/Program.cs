// Stand-in for the phone platform (stubs/Phone): the console program. It starts the app as a phone
// would, prints each screen, and reads one command a line from standard input (typed or piped)
// until `quit` or the end of the input. Usage: Phone [DATA_FOLDER]  (else $BENDCALC_PHONE_DATA, else ./phone-data)
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace SELROZA.BendCalc.Phone
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            using var mainThread = PhoneHost.MainThread.Enter();
            PhoneHost.Init(PhoneHost.ResolveDataFolder(args));
            PhoneHost.WriteLine("phone: data folder " + PhoneHost.DataFolder + " (type help for the commands)");
            try
            {
                PhoneHost.Start();
            }
            catch (Exception ex)
            {
                PhoneHost.Error("starting the app", ex);
                return 1;
            }
            Screen.Print();

            // Standard input is read on its own thread; its lines wait here for the main thread.
            var lines = new BlockingCollection<string>();
            new Thread(() =>
            {
                for (string line; (line = Console.ReadLine()) != null;) lines.Add(line);
                lines.CompleteAdding();
            }) { IsBackground = true }.Start();

            while (!PhoneHost.QuitRequested)
            {
                if (lines.TryTake(out var command))
                {
                    if (Console.IsInputRedirected) PhoneHost.WriteLine("> " + command);
                    if (!Commands.Execute(command)) break;
                }
                else if (lines.IsCompleted)
                {
                    // End of the input: the user leaves the app.
                    PhoneHost.Stop();
                    break;
                }
                // Idle: answers, timers and animations still run, and the screen follows them.
                else if (PhoneHost.MainThread.WaitAndRun(TimeSpan.FromMilliseconds(50)) > 0)
                {
                    PhoneHost.Settle();
                    Screen.Print(onlyIfChanged: true);
                }
            }
            if (PhoneHost.App != null) PhoneHost.Stop();
            PhoneHost.WriteLine("phone: bye");
            return PhoneHost.Errors.Count == 0 ? 0 : 2;
        }
    }
}
