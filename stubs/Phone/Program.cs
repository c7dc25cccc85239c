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
            if (Array.Exists(args, a => a == "-h" || a == "--help"))
            {
                Console.WriteLine("usage: Phone [DATA_FOLDER]   (default: $" + PhoneHost.DataFolderVariable + ", else ./" + PhoneHost.DefaultDataFolderName + ")");
                Console.WriteLine(Commands.Help);
                return 0;
            }

            var dataFolder = PhoneHost.ResolveDataFolder(args);
            PhoneHost.Init(dataFolder);
            bool echo = Console.IsInputRedirected;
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
            var reader = new Thread(() =>
            {
                try
                {
                    string line;
                    while ((line = Console.ReadLine()) != null) lines.Add(line);
                }
                catch (Exception) { }
                finally { lines.CompleteAdding(); }
            }) { IsBackground = true, Name = "stdin" };
            reader.Start();

            while (!PhoneHost.QuitRequested)
            {
                if (lines.TryTake(out var command))
                {
                    if (echo) PhoneHost.WriteLine("> " + command);
                    if (!Commands.Execute(command)) break;
                    continue;
                }
                if (lines.IsCompleted)
                {
                    // End of the input: the user leaves the app.
                    PhoneHost.Stop();
                    break;
                }
                // Idle: answers, timers and animations still run, and the screen follows them.
                if (PhoneHost.MainThread.WaitAndRun(TimeSpan.FromMilliseconds(50)) > 0)
                {
                    PhoneHost.Settle();
                    Screen.PrintIfChanged();
                }
            }
            if (PhoneHost.App != null) PhoneHost.Stop();
            PhoneHost.WriteLine("phone: bye");
            return PhoneHost.Errors.Count == 0 ? 0 : 2;
        }
    }
}
