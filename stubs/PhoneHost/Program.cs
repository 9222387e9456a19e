// The start: stands in for the phone that starts the app. It sets up the stand-in phone, creates the
// real App, raises Launching, navigates to the manifest's first page, then reads lines from standard input
// and does what a finger or a key would:
//   show | tap NAME | doubletap NAME | text NAME VALUE | key NAME KEY | select NAME INDEX | slide NAME VALUE | swipe NAME left|right | drag NAME FROM TO | scroll NAME end|top
//   back | deactivate | activate [tombstoned] | agent | wait SECONDS (time passes: timers tick) | quit
// Each command runs on the UI thread; the dispatcher is then pumped until idle and the page is printed.
// What a launcher, a message box or a toast shows is printed as it appears.
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using CydaLin.Cherry.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;

namespace PhoneHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.OutputEncoding = Encoding.UTF8;
            MessageBox.Shown += (text, caption) => Console.WriteLine("[message] " + caption + " " + text);
            TaskLog.Shown += line => Console.WriteLine("[task] " + line);
            FlurryWP8SDK.Api.Logged += line => { if (line != "LogPageView") Console.WriteLine("[analytics] " + line); };
            ToastPrompt.Shown += (sender, e) => Console.WriteLine("[toast] " + ((ToastPrompt)sender).Message);
            var phone = Phone.Start(false);
            Console.Write(phone.Show());

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] w = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 0) continue;
                try
                {
                    switch (w[0])
                    {
                        case "show": phone.Run(() => { }); break;
                        case "tap": phone.Tap(line.Trim().Substring(4).Trim()); break;
                        case "doubletap": phone.DoubleTap(w[1]); break;
                        case "text": phone.Text(w[1], w.Length > 2 ? w[2] : ""); break;
                        case "key": phone.Key(w[1], (Key)Enum.Parse(typeof(Key), w[2], true)); break;
                        case "select": phone.Select(w[1], int.Parse(w[2])); break;
                        case "slide": phone.Slide(w[1], double.Parse(w[2], System.Globalization.CultureInfo.InvariantCulture)); break;
                        case "drag": phone.Drag(w[1], int.Parse(w[2].Split(' ')[0]), int.Parse(w[2].Split(' ')[1])); break;
                        case "swipe": phone.Swipe(w[1], w[2] == "left"); break;
                        case "scroll": phone.Scroll(w[1], w[2] != "top"); break;
                        case "wait": phone.WaitFor(() => false, int.Parse(w[1])); break;
                        case "deactivate": phone.Deactivate(); Console.WriteLine("[deactivated]"); continue;
                        case "activate": phone.Activate(w.Length > 1 && w[1] == "tombstoned"); break;
                        case "agent": Console.WriteLine("[agent] " + phone.RunAgent()); break;
                        case "back":
                            if (phone.Back()) break;
                            phone.Quit();
                            Console.WriteLine("[closed]");
                            return 0;
                        case "quit":
                            phone.Quit();
                            Console.WriteLine("[closed]");
                            return 0;
                        default: Console.WriteLine("[error] unknown command " + w[0]); continue;
                    }
                    Console.Write(phone.Show());
                }
                catch (Exception ex)
                {
                    Console.WriteLine("[error] " + ex.GetBaseException().Message);
                }
            }
            phone.Quit();
            return 0;
        }
    }
}
