// Stand-in for the Android phone the app runs on: starts the app as Android does (the
// [Application] class and its OnCreate, then the MainLauncher [Activity] with an empty intent and
// OnCreate(null)) on one main thread, shows the screen as text and takes the user's commands
// (tap, type, pick, toggle, back, wait, notify, open-notification). The settings (data folder,
// network, notifications) are those of StandIn.DeviceState when Start is called.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Runtime;
using StandIn;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Application = Android.App.Application;

namespace GarsaLix.Device
{
    public sealed class PhoneDevice
    {
        /// <summary>How long the main thread must have been idle before the screen is printed.</summary>
        public static readonly TimeSpan Quiet = TimeSpan.FromMilliseconds(300);

        /// <summary>How long `wait` waits for its text.</summary>
        public static readonly TimeSpan WaitLimit = TimeSpan.FromSeconds(30);

        static PhoneDevice current;

        readonly MainLooper looper;
        readonly List<string> shown = new List<string>();
        Activity activity;

        PhoneDevice(MainLooper looper) => this.looper = looper;

        /// <summary>Starts the app (a running one in this process is stopped first) and waits until it is idle.</summary>
        public static PhoneDevice Start()
        {
            current?.Quit();
            DeviceState.TakeShown();
            var device = new PhoneDevice(MainLooper.Start());
            current = device;

            var assembly = Assembly.Load("GarsaLix.Droid");
            var applicationType = assembly.GetTypes().First(t => t.GetCustomAttribute<ApplicationAttribute>() != null);
            var activityType = assembly.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            device.looper.Invoke(() =>
            {
                var application = (Application)Activator.CreateInstance(applicationType, IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
                application.OnCreate();
                device.activity = (Activity)Activator.CreateInstance(activityType);
                device.activity.Intent = new Intent();
                device.activity.PerformCreate(null);
            });
            device.WaitIdle();
            return device;
        }

        /// <summary>Runs one command line and returns the screen after it; a command that could not be done starts with "FAILED: command".</summary>
        public string Run(string command)
        {
            command = command.Trim();
            int space = command.IndexOf(' ');
            string verb = space < 0 ? command : command.Substring(0, space);
            string rest = space < 0 ? "" : command.Substring(space + 1).Trim();

            string failure = null;
            switch (verb)
            {
                case "":
                    break;
                case "tap":
                    failure = Do(screen => Tap(screen, rest));
                    break;
                case "type":
                    failure = Do(screen => Type(screen, rest));
                    break;
                case "pick":
                    failure = Do(screen => Pick(screen, rest));
                    break;
                case "toggle":
                    failure = Do(screen => Toggle(screen, rest));
                    break;
                case "back":
                    failure = Do(Back);
                    break;
                case "wait":
                    failure = Wait(rest) ? null : "";
                    break;
                case "notify":
                    var data = Pairs(rest);
                    looper.Post(() => Plugin.PushNotification.PushNotificationManager.DeliverNotification(data));
                    break;
                case "open-notification":
                    var intent = new Intent();
                    foreach (var pair in Pairs(rest))
                        intent.PutExtra(pair.Key, (string)pair.Value);
                    looper.Post(() => activity.PerformNewIntent(intent));
                    break;
                case "quit":
                    Quit();
                    return "";
                default:
                    failure = "unknown command";
                    break;
            }

            WaitIdle();
            var text = Screen();
            if (failure == null)
                return text;
            return $"FAILED: {command}{(failure.Length > 0 ? " (" + failure + ")" : "")}\n{text}";
        }

        /// <summary>The screen as it is now, with what was shown under it (toasts, URLs, prints) since the last call.</summary>
        public string Screen()
        {
            return looper.Invoke(() =>
            {
                shown.AddRange(DeviceState.TakeShown());
                var text = GarsaLix.Device.Screen.Read().Text(shown);
                shown.Clear();
                return text;
            });
        }

        /// <summary>Stops the app's main thread.</summary>
        public void Quit()
        {
            looper.Quit();
            if (current == this)
                current = null;
        }

        void WaitIdle() => looper.WaitIdle(Quiet, WaitLimit);

        bool Wait(string text)
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (true)
            {
                var screen = looper.Invoke(() =>
                {
                    shown.AddRange(DeviceState.TakeShown());
                    return GarsaLix.Device.Screen.Read().Text(shown);
                });
                if (screen.Contains(text))
                    return true;
                if (watch.Elapsed > WaitLimit)
                    return false;
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Reads the screen on the main thread and finds what the command acts on; the action then
        /// runs as the next message on the main thread, as a touch event would.
        /// </summary>
        string Do(Func<Screen, (Action action, string failure)> find)
        {
            var (action, failure) = looper.Invoke(() => find(GarsaLix.Device.Screen.Read()));
            if (action != null)
                looper.Post(action);
            return failure;
        }

        static (Action, string) Tap(Screen screen, string text)
        {
            if (screen.Dialog != null)
            {
                var dialog = screen.Dialog;
                var button = dialog.Buttons.FirstOrDefault(b => string.Equals(b, text, StringComparison.OrdinalIgnoreCase))
                    ?? dialog.Buttons.FirstOrDefault(b => b.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0);
                return button == null ? ((Action)null, "no such button on the alert") : (() => dialog.Choose(button), null);
            }

            // "text #N": the Nth tappable text that contains it (say, the second "View" of a grid row).
            int nth = 1;
            var numbered = System.Text.RegularExpressions.Regex.Match(text, @"^(.*\S)\s+#(\d+)$");
            if (numbered.Success)
                (text, nth) = (numbered.Groups[1].Value, int.Parse(numbered.Groups[2].Value));
            var tappable = screen.Items.Where(i => i.Tap != null).ToList();
            var matches = tappable.Where(i => i.Text.Contains(text, StringComparison.Ordinal)).ToList();
            if (matches.Count == 0)
                matches = tappable.Where(i => i.Text.Contains(text, StringComparison.OrdinalIgnoreCase)).ToList();
            var item = matches.ElementAtOrDefault(nth - 1);
            if (item != null)
                return (item.Tap, null);

            var order = screen.Items.Select((it, index) => (it, index)).ToDictionary(p => p.it, p => p.index);
            var area = screen.Areas.Where(a => a.Items.Count > 0 && a.Text.Contains(text, StringComparison.OrdinalIgnoreCase))
                .OrderBy(a => order.TryGetValue(a.Items[0], out var index) ? index : int.MaxValue).ThenBy(a => a.Text.Length).FirstOrDefault();
            return area == null ? ((Action)null, "not on screen") : (area.Tap, null);
        }

        static (Action, string) Type(Screen screen, string rest)
        {
            var fields = screen.Items.Where(i => i.Element is InputView).ToList();
            var (field, value) = Named(fields, rest, i => i.Element is Entry entry ? entry.Placeholder : ((Editor)i.Element).Placeholder);
            if (field == null)
                return (null, "no such field");
            var input = (InputView)field.Element;
            return (() => input.Text = value, null);
        }

        static (Action, string) Pick(Screen screen, string rest)
        {
            var pickers = screen.Items.Where(i => i.Element is Picker).ToList();
            var (found, value) = Named(pickers, rest, i => GarsaLix.Device.Screen.PickerTitle((Picker)i.Element));
            if (found == null)
                return (null, "no such picker");
            var picker = (Picker)found.Element;
            int index = picker.Items.IndexOf(value);
            if (index < 0)
                index = picker.Items.ToList().FindIndex(i => i != null && i.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0);
            if (index < 0)
                return (null, "no such item");
            return (() => picker.SelectedIndex = index, null);
        }

        static (Action, string) Toggle(Screen screen, string label)
        {
            var items = screen.Items.ToList();
            bool IsToggle(Item i) => i.Element is Switch || i.Element is CheckBox;
            var target = items.FirstOrDefault(i => IsToggle(i) && i.Text.Contains(label, StringComparison.OrdinalIgnoreCase));
            if (target == null)
            {
                int at = items.FindIndex(i => !IsToggle(i) && i.Text.Contains(label, StringComparison.OrdinalIgnoreCase));
                if (at >= 0)
                    target = items.Skip(at + 1).FirstOrDefault(IsToggle);
            }
            switch (target?.Element)
            {
                case Switch toggle:
                    return (() => toggle.IsToggled = !toggle.IsToggled, null);
                case CheckBox check:
                    return (() => check.IsChecked = !check.IsChecked, null);
                default:
                    return (null, "no such switch");
            }
        }

        static (Action, string) Back(Screen screen)
        {
            if (screen.Dialog != null)
                return (screen.Dialog.Cancel, null);
            var main = FormsPlatform.Application?.MainPage;
            // Unhandled, Android would close the activity; the device stays on the page.
            return (() => main?.SendBackButtonPressed(), null);
        }

        /// <summary>
        /// Splits "name text" where name is one of the items' names (the longest that the line starts
        /// with; else the first word, matched by containment).
        /// </summary>
        static (Item, string) Named(List<Item> items, string rest, Func<Item, string> nameOf)
        {
            var best = items.Select(i => (item: i, name: nameOf(i) ?? ""))
                .Where(p => p.name.Length > 0 && rest.StartsWith(p.name, StringComparison.OrdinalIgnoreCase)
                    && (rest.Length == p.name.Length || rest[p.name.Length] == ' '))
                .OrderByDescending(p => p.name.Length).FirstOrDefault();
            if (best.item != null)
                return (best.item, rest.Substring(best.name.Length).Trim());

            int space = rest.IndexOf(' ');
            var word = space < 0 ? rest : rest.Substring(0, space);
            var value = space < 0 ? "" : rest.Substring(space + 1);
            var match = items.FirstOrDefault(i => (nameOf(i) ?? "").IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0);
            return (match, value);
        }

        /// <summary>"k=v k2=v two" → k: v, k2: "v two".</summary>
        static Dictionary<string, object> Pairs(string text)
        {
            var pairs = new Dictionary<string, object>();
            string key = null;
            foreach (var word in text.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = word.IndexOf('=');
                if (eq > 0)
                {
                    key = word.Substring(0, eq);
                    pairs[key] = word.Substring(eq + 1);
                }
                else if (key != null)
                    pairs[key] = pairs[key] + " " + word;
            }
            return pairs;
        }
    }
}
