// Stand-in for the phone's screen and touch: a text screen that shows the current page and
// takes typed taps and text. See the README for its commands.
using System;
using System.Collections.Generic;
using System.Text;
using Xamarin.Forms;

namespace PhoneHost
{
    public static class Program
    {
        public static void Main()
        {
            Console.OutputEncoding = Encoding.UTF8;
            var app = Phone.Start();
            var navigation = (NavigationPage)app.MainPage;
            while (true)
            {
                Phone.MainThread.Run();
                var targets = Show(navigation.CurrentPage);
                Console.Write("> ");
                var line = Console.ReadLine()?.Trim();
                if (line == null || line == "quit")
                    break;
                if (line == "back")
                    navigation.PopAsync();
                else if (!Tap(line, targets))
                    Console.WriteLine("Not understood: " + line);
            }

            // Going to sleep, as a phone does when the app is left.
            app.SavePropertiesAsync().Wait();
        }

        private static List<object> Show(Page page)
        {
            var targets = new List<object>();
            Console.WriteLine();
            Console.WriteLine("== " + page.Title + " ==");
            foreach (var item in page.ToolbarItems)
                Console.WriteLine(Number(item, item.IsEnabled, targets) + " (" + item.Text + ")");
            foreach (var line in Lines(((ContentPage)page).Content, targets))
                Console.WriteLine(line);
            return targets;
        }

        /// <summary>
        /// Numbers what can be tapped; a disabled view is shown as [-] and gets no number.
        /// </summary>
        private static string Number(object target, bool enabled, List<object> targets)
        {
            if (!enabled)
                return "[-]";
            targets.Add(target);
            return "[" + targets.Count + "]";
        }

        private static List<string> Lines(View view, List<object> targets)
        {
            var lines = new List<string>();
            if (view == null || !view.IsVisible)
                return lines;

            switch (view)
            {
                case Label label when !string.IsNullOrEmpty(label.Text):
                    lines.Add(label.Text);
                    break;
                case Entry entry:
                    lines.Add(Number(entry, entry.IsEnabled, targets) + " " + entry.Text);
                    break;
                case Button button:
                    lines.Add(Number(button, button.IsEnabled, targets) + " (" + button.Text + ")");
                    break;
                case Switch toggle:
                    lines.Add(Number(toggle, toggle.IsEnabled, targets) + (toggle.IsToggled ? " [x]" : " [ ]"));
                    break;
                case Image image:
                    lines.Add("[image " + (image.Source as FileImageSource)?.File + "]");
                    break;
                case ListView list:
                    var cells = list.TemplatedItems;
                    for (var row = 0; row < cells.Count; row++)
                        lines.Add(Number((list, row), list.IsEnabled, targets) + " " +
                                  string.Join("  ", Lines(((ViewCell)cells[row]).View, targets)));
                    break;
                case ScrollView scroll:
                    lines.AddRange(Lines(scroll.Content, targets));
                    break;
                case ContentView content:
                    lines.AddRange(Lines(content.Content, targets));
                    break;
                case Layout<View> layout:
                    foreach (var child in layout.Children)
                        lines.AddRange(Lines(child, targets));
                    break;
            }

            return lines;
        }

        /// <summary>
        /// "N text" types into entry N ("N" alone empties it); "N" taps button, toolbar item,
        /// switch or list row N.
        /// </summary>
        private static bool Tap(string line, List<object> targets)
        {
            var parts = line.Split(' ', 2);
            if (!int.TryParse(parts[0], out var number) || number < 1 || number > targets.Count)
                return false;
            var text = parts.Length > 1 ? parts[1] : null;

            switch (targets[number - 1])
            {
                case Entry entry:
                    entry.Text = text ?? "";
                    return true;
                case Button button when text == null:
                    button.SendClicked();
                    return true;
                case ToolbarItem item when text == null:
                    ((IMenuItemController)item).Activate();
                    return true;
                case Switch toggle when text == null:
                    toggle.IsToggled = !toggle.IsToggled;
                    return true;
                case ValueTuple<ListView, int> row when text == null:
                    row.Item1.NotifyRowTapped(row.Item2, null);
                    return true;
                default:
                    return false;
            }
        }
    }
}
