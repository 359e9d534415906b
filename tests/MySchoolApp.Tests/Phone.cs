using System;
using System.IO;
using System.Text.RegularExpressions;
using Xamarin.Forms.Platform.Android;

namespace MySchoolApp.Tests
{
    // The app as its user has it: launched as Android launches it, driven through the text screen.
    sealed class Phone
    {
        readonly Screen screen = Launcher.Launch();

        public Phone()
        {
            Shown = screen.Render();
        }

        public string Shown { get; private set; }

        // Carries out the commands and returns what the console showed for the last one: the
        // screen, after any alert or opened address.
        public string Do(params string[] commands)
        {
            var console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                foreach (var command in commands)
                {
                    output.GetStringBuilder().Clear();
                    Shown = screen.Do(command);
                }
            }
            finally
            {
                Console.SetOut(console);
            }
            return output + Shown;
        }

        public string LogIn(string user, string password) => Do("type 1 " + user, "type 2 " + password, "tap 3");

        // Taps the button, or types into the entry, that the screen shows under that label.
        public string Tap(string label) => Do("tap " + Number(label));

        public string Type(string label, string text) => Do("type " + Number(label) + " " + text);

        public string Open(string menuItem)
        {
            Do("menu");
            return Tap(menuItem);
        }

        string Number(string label)
        {
            var match = Regex.Match(Shown, @"\[(\d+)\] " + Regex.Escape(label) + "(?=:|\n)");
            Assert.True(match.Success, "no " + label + " on the screen:\n" + Shown);
            return match.Groups[1].Value;
        }
    }
}
