// The start: plays the phone the app runs on. It starts the Backend on loopback, points the app
// at it, launches MainActivity with the Intent extras given on the command line
// (`dotnet run --project stubs/Phone -- [--data=FOLDER] [name=value ...]`), prints the screen and
// takes the user's commands from standard input, one a line (see README), printing the screen
// after each. What the app hands to other apps (URLs, e-mails, calls, SMS, shares) is printed.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using Headless;
using Xamarin.Essentials;

namespace Phone
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var data = args.FirstOrDefault(a => a.StartsWith("--data="))?.Substring("--data=".Length);
            Console.WriteLine("Backend on " + Handset.StartBackend());
            PhoneRequests.Requested += (sender, request) => Console.WriteLine(">> " + request);
            Host.ActivityStarted += intent => Console.WriteLine(">> [open] " + (intent.DataString ?? intent.ToString()));
            if (!Run(() => Handset.Launch(data, args.Where(a => !a.StartsWith("--data=")))))
                return;
            Console.Write(Screen.Print());

            var input = new BlockingCollection<string>();
            new Thread(() =>
            {
                for (string line; (line = Console.ReadLine()) != null;)
                    input.Add(line);
                input.CompleteAdding();
            }) { IsBackground = true }.Start();
            while (true)
            {
                // The UI thread keeps running (timers, animations, replies) while the user thinks.
                string line;
                while (!input.TryTake(out line, 50))
                {
                    if (input.IsCompleted || !Run(() => HeadlessPlatform.Loop.RunUntilIdle()))
                        return;
                }
                if (line.Trim() == "quit")
                    return;
                Console.WriteLine("> " + line);
                if (line.Trim().Length > 0 && Run(() =>
                {
                    if (!Handset.Execute(line))
                        Console.WriteLine("?? commands: tap N, type N text, pick N item, back, tab N, answer text, intent name=value ..., " +
                            "permission granted|denied, location LAT LON, lowmemory, sleep, resume, wait S, quit");
                }))
                    Console.Write(Screen.Print());
                if (Host.Activity.IsFinishing)
                {
                    Console.WriteLine(">> The app has closed.");
                    return;
                }
            }
        }

        // A wrong command is told and the phone goes on; an app that crashed ends the run.
        static bool Run(Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception e) when ((e is ArgumentException || e is InvalidOperationException) && (e.Source == "Android" || e.Source == "Phone"))
            {
                Console.WriteLine("?? " + e.Message.Split('\n')[0]);
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine("!! The app crashed: " + e);
                return false;
            }
        }
    }
}
