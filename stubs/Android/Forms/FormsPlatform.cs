// Stand-in for the renderer side of Xamarin.Forms.Platform.Android (Platform, the Shell and page
// renderers, the alert and action-sheet popups), headless: after each message on the main thread
// it shows the page the app presents (creating a Shell content's page, marking pages
// platform-enabled, sending Appearing/Disappearing as the renderers do), and keeps the alerts and
// action sheets the app opens until the user answers one on the device.
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public static class FormsPlatform
    {
        static readonly object subscriber = new object();
        static readonly List<PlatformDialog> dialogs = new List<PlatformDialog>();
        static bool started;
        static Page shownPage;

        public static Application Application { get; private set; }

        public static FormsAppCompatActivity Activity { get; private set; }

        /// <summary>The dialog on top (the last one opened and not answered), or null.</summary>
        public static PlatformDialog Dialog => dialogs.LastOrDefault();

        /// <summary>The page on screen.</summary>
        public static Page CurrentPage => shownPage;

        internal static void Load(FormsAppCompatActivity activity, Application application)
        {
            Reset();
            Activity = activity;
            Application = application;
            application.PageAppearing += (s, page) => page.IsPlatformEnabled = true;

            MessagingCenter.Subscribe<Page, AlertArguments>(subscriber, "Xamarin.SendAlert", (page, args) =>
            {
                var buttons = new List<string>();
                if (args.Cancel != null)
                    buttons.Add(args.Cancel);
                if (args.Accept != null)
                    buttons.Add(args.Accept);
                Open(new PlatformDialog(args.Title, args.Message, buttons,
                    button => args.SetResult(args.Accept != null && button == args.Accept),
                    () => args.SetResult(false)));
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(subscriber, "Xamarin.ShowActionSheet", (page, args) =>
            {
                var buttons = new List<string>();
                if (args.Destruction != null)
                    buttons.Add(args.Destruction);
                buttons.AddRange(args.Buttons ?? Enumerable.Empty<string>());
                if (args.Cancel != null)
                    buttons.Add(args.Cancel);
                Open(new PlatformDialog(args.Title, null, buttons, args.SetResult, () => args.SetResult(args.Cancel)));
            });

            MainLooper.Current.AfterMessage += ShowPresentedPage;
        }

        internal static void Start()
        {
            started = true;
            Application.SendStart();
            ShowPresentedPage();
        }

        /// <summary>Forgets the previous app of this process (the device restarts the app in place).</summary>
        static void Reset()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(subscriber, "Xamarin.SendAlert");
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(subscriber, "Xamarin.ShowActionSheet");
            dialogs.Clear();
            started = false;
            shownPage = null;
        }

        static void Open(PlatformDialog dialog)
        {
            dialog.Closed += () => dialogs.Remove(dialog);
            dialogs.Add(dialog);
        }

        /// <summary>The layout pass: brings the page the app presents on screen.</summary>
        static void ShowPresentedPage()
        {
            if (!started || Application?.MainPage == null)
                return;
            // Showing a page runs its OnAppearing, which may navigate again.
            for (int i = 0; i < 10; i++)
            {
                var main = Application.MainPage;
                main.IsPlatformEnabled = true;
                var page = Presented(main);
                if (page == shownPage)
                    return;
                var previous = shownPage;
                shownPage = page;
                if (previous != null && previous != main)
                    ((IPageController)previous).SendDisappearing();
                page.IsPlatformEnabled = true;
                ((IPageController)page).SendAppearing();
            }
        }

        static Page Presented(Page page)
        {
            var modal = page.Navigation.ModalStack;
            if (!(page is Shell) && modal.Count > 0)
                return Presented(modal[modal.Count - 1]);

            switch (page)
            {
                case Shell shell:
                    var section = shell.CurrentItem?.CurrentItem;
                    if (section == null)
                        return shell;
                    var controller = (IShellSectionController)section;
                    if (controller.PresentedPage == null && section.CurrentItem != null)
                        ((IShellContentController)section.CurrentItem).GetOrCreateContent();
                    return controller.PresentedPage == null ? shell : Presented(controller.PresentedPage);
                case NavigationPage navigation:
                    return navigation.CurrentPage == null ? page : Presented(navigation.CurrentPage);
                case FlyoutPage flyout:
                    return flyout.Detail == null ? page : Presented(flyout.Detail);
                case MultiPage<Page> multi:
                    return multi.CurrentPage == null ? page : Presented(multi.CurrentPage);
                default:
                    return page;
            }
        }
    }

    /// <summary>An alert or action sheet on screen, waiting for the user's button.</summary>
    public sealed class PlatformDialog
    {
        readonly Action<string> choose;
        readonly Action cancel;

        internal PlatformDialog(string title, string message, IReadOnlyList<string> buttons, Action<string> choose, Action cancel)
        {
            Title = title;
            Message = message;
            Buttons = buttons;
            this.choose = choose;
            this.cancel = cancel;
        }

        internal event Action Closed;

        public string Title { get; }

        public string Message { get; }

        public IReadOnlyList<string> Buttons { get; }

        /// <summary>The user taps one of the buttons (on the main thread).</summary>
        public void Choose(string button)
        {
            Closed?.Invoke();
            choose(button);
        }

        /// <summary>The user dismisses the dialog with Back (on the main thread).</summary>
        public void Cancel()
        {
            Closed?.Invoke();
            cancel();
        }
    }
}
