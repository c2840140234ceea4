// The start of the app on this machine: the phone's part on a console, reading commands from stdin and printing the screen.
using System;

namespace Example
{
    static class Program
    {
        /// <summary>
        /// Printed for an unknown command word, or when a command's arguments fail its when-guard.
        /// </summary>
        const string Usage = "commands: show | tap <name|text> | type <name> <text> | pick <name> <index|text> | back | scan <text> | answer yes|no | quit";

        static int Main()
        {
            // The using declaration disposes the phone, which stops the replacement server, on
            // every return from Main.
            using var phone = Phone.Start();
            Show(phone);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // Splits only once, so "type Email a b" gives "type" and "Email a b", and args
                // then gives "Email" and "a b", keeping spaces in typed text.
                var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
                // Blank lines are skipped without redrawing the screen.
                if (words.Length == 0)
                    continue;
                var rest = words.Length > 1 ? words[1].Trim() : "";
                var args = rest.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
                try
                {
                    switch (words[0])
                    {
                        case "quit": return 0;
                        case "show": break;
                        case "tap" when rest != "": phone.Tap(rest); break;
                        case "type" when args.Length > 0: phone.Type(args[0], args.Length > 1 ? args[1] : ""); break;
                        // Needs exactly two parts; "pick Country New York" still gives two, so
                        // item text may contain spaces.
                        case "pick" when args.Length == 2: phone.Pick(args[0], args[1]); break;
                        case "back" when rest == "": phone.Back(); break;
                        case "scan" when rest != "": phone.Scan(rest); break;
                        case "answer" when rest == "yes" || rest == "no": phone.Answer(rest == "yes"); break;
                        // Continue skips Show, so a bad command prints only the usage.
                        default: Console.WriteLine(Usage); continue;
                    }
                }
                catch (Exception e)
                {
                    // A PhoneException prints its message alone, while any other exception also
                    // shows its type name; the loop goes on either way.
                    Console.WriteLine(e is Phone.PhoneException ? e.Message : "error: " + e.GetType().Name + ": " + e.Message);
                }
                Show(phone);
                if (Platform.PhonePlatform.ExitRequests > 0)
                    return 0;
            }
            return 0;
        }

        static void Show(Phone phone)
        {
            // News takes and clears what was recorded, so each alert or toast is printed once.
            Console.Write(phone.Screen());
            Console.Write(phone.News());
            Console.Out.Flush();
        }
    }
}
