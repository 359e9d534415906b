// Stand-in for the Android renderer: a plain text screen on the console. It shows the visible page
// and delivers the user's input to it, nothing more. Buttons, entries, editors, date pickers and
// list rows carry numbers for the commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public sealed class Screen
    {
        const string Help = "commands: tap N, type N TEXT, date N YYYY-MM-DD, select N, menu, back, quit";
        static readonly object AlertSubscriber = new object();

        readonly Application application;
        readonly MainLoop loop;
        readonly List<object> numbered = new List<object>();

        public Screen(Application application, MainLoop loop)
        {
            this.application = application;
            this.loop = loop;
            MessagingCenter.Unsubscribe<Page, AlertArguments>(AlertSubscriber, Page.AlertSignalName);
            // Alerts don't wait for a tap here: the message is printed and answered at once, true
            // whenever there is an accept button. Android instead shows a dialog and completes
            // DisplayAlert only when the user taps a button.
            MessagingCenter.Subscribe<Page, AlertArguments>(AlertSubscriber, Page.AlertSignalName, (page, alert) =>
            {
                Console.WriteLine("[alert] " + alert.Title + ": " + alert.Message + " [" + (alert.Accept ?? alert.Cancel) + "]");
                alert.SetResult(alert.Accept != null);
            });
        }

        public void Run(TextReader input)
        {
            Console.WriteLine(Help);
            string line;
            while ((line = input.ReadLine()) != null && line.Trim() != "quit")
                Console.WriteLine(Do(line));
        }

        // Carries out one command, waits until the page has stopped changing and returns the screen.
        public string Do(string command)
        {
            var words = command.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            var target = words.Length > 1 && int.TryParse(words[1], out var n) && n >= 1 && n <= numbered.Count ? numbered[n - 1] : null;
            var flyout = Flyout;
            switch (words.FirstOrDefault())
            {
                case "tap" when target is Button button:
                    ((IButtonController)button).SendClicked();
                    break;
                case "type" when target is InputView input:
                    input.Text = words.Length > 2 ? words[2] : "";
                    break;
                case "date" when target is DatePicker picker && words.Length > 2 && DateTime.TryParse(words[2], out var date):
                    picker.Date = date;
                    break;
                case "select" when target is ListRow row:
                    row.List.SelectedItem = row.Item;
                    break;
                case "menu" when flyout != null:
                    flyout.IsPresented = !flyout.IsPresented;
                    break;
                case "back":
                    Back(flyout);
                    break;
                default:
                    return Help + "\n" + Render();
            }
            loop.RunUntilIdle(() => VisiblePage.IsPlatformEnabled = true);
            return Render();
        }

        void Back(FlyoutPage flyout)
        {
            var page = Top;
            if (flyout != null && flyout.IsPresented)
                flyout.IsPresented = false;
            else if (Navigation(page) is NavigationPage navigation && navigation.Navigation.NavigationStack.Count > 1)
                navigation.PopAsync();
            else if (application.MainPage.Navigation.ModalStack.Count > 0)
                application.MainPage.Navigation.PopModalAsync();
        }

        Page Top => application.MainPage.Navigation.ModalStack.LastOrDefault() ?? application.MainPage;

        FlyoutPage Flyout => Top as FlyoutPage;

        static NavigationPage Navigation(Page page) => (page is FlyoutPage flyout ? flyout.Detail : page) as NavigationPage;

        // The page on view: the top of the modal stack, else the main page; a flyout page's detail, or
        // its menu while that is open; a navigation page's current page.
        Page VisiblePage
        {
            get
            {
                var page = Top;
                while (true)
                {
                    if (page is FlyoutPage flyout)
                        page = flyout.IsPresented ? flyout.Flyout : flyout.Detail;
                    else if (page is NavigationPage navigation)
                        page = navigation.CurrentPage;
                    else
                        return page;
                }
            }
        }

        public string Render()
        {
            numbered.Clear();
            var page = VisiblePage;
            page.IsPlatformEnabled = true;
            var text = new StringBuilder("== " + page.Title + " ==\n");
            if (page is ContentPage content)
                Show(content.Content, text);
            return text.ToString();
        }

        void Show(Element element, StringBuilder text)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            switch (element)
            {
                case Label label when !string.IsNullOrEmpty(label.Text):
                    text.AppendLine(Readable(label.Text));
                    break;
                case Image image when image.Source is UriImageSource source:
                    text.AppendLine("[image " + source.Uri + "]");
                    break;
                case Button button:
                    text.AppendLine(Number(button) + Readable(button.Text));
                    break;
                case Entry entry:
                    text.AppendLine(Number(entry) + entry.Placeholder + ": " + (entry.IsPassword ? new string('*', (entry.Text ?? "").Length) : entry.Text));
                    break;
                case Editor editor:
                    text.AppendLine(Number(editor) + editor.Placeholder + ": " + editor.Text);
                    break;
                case DatePicker picker:
                    text.AppendLine(Number(picker) + picker.Date.ToString(picker.Format));
                    break;
                case WebView web when web.Source is HtmlWebViewSource html:
                    text.Append(HtmlText(html.Html));
                    break;
                case ListView list when list.ItemsSource != null:
                    foreach (var item in list.ItemsSource.Cast<object>().Where(item => item != null))
                    {
                        var cell = (ViewCell)list.ItemTemplate.CreateContent();
                        cell.BindingContext = item;
                        var row = new StringBuilder();
                        Show(cell.View, row);
                        text.AppendLine(Number(new ListRow(list, item)) + string.Join("  ", Lines(row.ToString())));
                    }
                    break;
                case Grid grid:
                    foreach (var row in grid.Children.GroupBy(Grid.GetRow).OrderBy(row => row.Key))
                    {
                        var cells = new StringBuilder();
                        foreach (var child in row.OrderBy(Grid.GetColumn))
                            Show(child, cells);
                        text.AppendLine(string.Join("   ", Lines(cells.ToString())));
                    }
                    break;
                case Layout<View> layout:
                    foreach (var child in layout.Children)
                        Show(child, text);
                    break;
                case ScrollView scroll:
                    Show(scroll.Content, text);
                    break;
                case ContentView view:
                    Show(view.Content, text);
                    break;
            }
        }

        string Number(object control)
        {
            numbered.Add(control);
            return "[" + numbered.Count + "] ";
        }

        // Icon-font glyphs have no letters to show on a console.
        static string Readable(string text) => Regex.Replace(text ?? "", "[\uE000-\uF8FF]", "").Trim();

        static IEnumerable<string> Lines(string text) => text.Split('\n').Select(line => line.Trim()).Where(line => line.Length > 0);

        // A web view's page as text: a line for each row, block or break, " | " between cells.
        static string HtmlText(string html)
        {
            html = Regex.Replace(html, "<img[^>]*src='([^']*)'[^>]*>", match => "[image " + match.Groups[1].Value + "]");
            html = Regex.Replace(html, "</td>", " | ");
            html = Regex.Replace(html, "</tr>|</div>|<br/>", "\n");
            html = WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]*>", ""));
            return string.Concat(Lines(html).Select(line => line.TrimEnd(' ', '|') + "\n"));
        }

        sealed class ListRow
        {
            public ListRow(ListView list, object item)
            {
                List = list;
                Item = item;
            }

            public ListView List { get; }

            public object Item { get; }
        }
    }
}
