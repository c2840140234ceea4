// Stand-in for the phone's platform: the one entry point that sets up Xamarin.Forms' platform on this machine and records what the phone would show.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Zalvaren.Dratalio.Mobile.App.Helper;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;

namespace Platform
{
    /// <summary>
    /// The phone: call <see cref="Init"/> before <c>new App()</c> (on the thread that will pump), then drive the pages
    /// and call <see cref="RunUntilIdle"/> after each step. Alerts, toasts and opened addresses are printed to
    /// <see cref="Out"/>.
    /// Pages become platform-enabled (needed for DisplayAlert to complete) without help from the caller: Application's
    /// constructor asks for the system resources right after it became Application.Current, and there the platform hooks
    /// the application (MainPage changes, DescendantAdded, ModalPushing); whenever the loop runs dry it also enables the
    /// MainPage tree, the modal stack and the popup stack (<see cref="EnablePages"/>).
    /// Alerts are answered by queued answers (<see cref="AnswerNext"/>), else <see cref="DefaultAnswer"/> (yes).
    /// </summary>
    public static class PhonePlatform
    {
        static readonly object Gate = new object();
        static readonly Queue<bool> Answers = new Queue<bool>();
        static readonly PhoneHttpWatch HttpWatch = new PhoneHttpWatch();
        static bool _initialized;
        static Application _attached;
        static TextWriter _out;

        /// <summary>The main thread's loop (installed as SynchronizationContext by Init / RunUntilIdle).</summary>
        public static PhoneSyncContext Context { get; } = new PhoneSyncContext();

        /// <summary>Where "alert: ...", "toast: ...", "open: ..." and "error: ..." lines go (Console.Out by default).</summary>
        public static TextWriter Out
        {
            get => _out ?? Console.Out;
            set => _out = value;
        }

        public static double ScreenWidth { get; set; } = 360;
        public static double ScreenHeight { get; set; } = 800;

        /// <summary>Answer used for a yes/no alert when no answer is queued by <see cref="AnswerNext"/>.</summary>
        public static bool DefaultAnswer { get; set; } = true;

        /// <summary>Folder of the application's file store (image cache).</summary>
        public static string StoreFolder { get; set; } = Path.Combine(Path.GetTempPath(), "phone-platform-store");

        /// <summary>Times the app asked to close (ICloseAppHelper.Exit, Application quit).</summary>
        public static int ExitRequests { get; private set; }

        /// <summary>
        /// Sets up the platform once per process (later calls only install the main loop on the calling thread).
        /// </summary>
        public static void Init()
        {
            lock (Gate)
            {
                if (!_initialized)
                {
                    _initialized = true;
                    Device.PlatformServices = new PhonePlatformServices(Context);
                    Device.Info = new PhoneDeviceInfo();
                    Device.SetIdiom(TargetIdiom.Phone);
                    Device.SetFlowDirection(FlowDirection.LeftToRight);

                    DependencyService.RegisterSingleton<ISystemResourcesProvider>(new PhoneSystemResources());
                    DependencyService.RegisterSingleton<IToastMessage>(new PhoneToast());
                    DependencyService.RegisterSingleton<IDeviceHelper>(new PhoneDeviceHelper());
                    DependencyService.RegisterSingleton<ICloseAppHelper>(new PhoneCloseAppHelper());
                    DependencyService.RegisterSingleton<IDeviceLocationSettings>(new PhoneDeviceLocationSettings());
                    DependencyService.RegisterSingleton<IOneSignalCode>(new PhoneOneSignalCode());

                    PhoneDialogs.Attach();

                    HttpWatch.Changed += Context.Touch;
                    Context.IsBusy = () => HttpWatch.InFlight > 0;
                    Context.Idling += EnablePages;
                    Context.UnhandledException += RecordError;
                }
            }
            Context.Attach();
        }

        /// <summary>Runs the app's queued work on this thread until it is idle (see PhoneSyncContext.RunUntilIdle).</summary>
        public static bool RunUntilIdle(int timeoutMs = 15000)
        {
            var idle = Context.RunUntilIdle(timeoutMs);
            if (!idle)
                Print($"busy: the app did not become idle within {timeoutMs} ms");
            return idle;
        }

        /// <summary>Queues the answers (true = yes/accept) for the next yes/no alerts.</summary>
        public static void AnswerNext(params bool[] answers)
        {
            lock (Gate)
                foreach (var a in answers)
                    Answers.Enqueue(a);
        }

        /// <summary>Forgets queued answers and exit requests.</summary>
        public static void Clear()
        {
            lock (Gate)
            {
                Answers.Clear();
                ExitRequests = 0;
            }
        }

        /// <summary>
        /// Marks a page as shown by the platform (a renderer exists). Xamarin.Forms holds back DisplayAlert of a page
        /// until then; pending ones are sent now.
        /// </summary>
        public static void Enable(Page page)
        {
            if (page != null && !page.IsPlatformEnabled)
                page.IsPlatformEnabled = true;
        }

        /// <summary>
        /// Marks every page on screen as shown: the current application's MainPage with the pages inside it (navigation
        /// stack, tabs, flyout), its modal stack and the popup stack. Run automatically whenever the loop runs dry.
        /// </summary>
        public static void EnablePages()
        {
            var app = Application.Current;
            if (app == null)
                return;
            AttachApplication(app);
            EnableTree(app.MainPage);
            if (app.MainPage != null)
                foreach (var modal in app.MainPage.Navigation.ModalStack)
                    EnableTree(modal);
            foreach (var popup in PopupStack())
                EnableTree(popup);
        }

        static void EnableTree(Page page)
        {
            if (page == null)
                return;
            Enable(page);
            foreach (var child in ((IElementController)page).LogicalChildren)
                if (child is Page p)
                    EnableTree(p);
        }

        /// <summary>Whether the page is on screen: in the MainPage tree, its modal stack or the popup stack (as EnablePages walks them).</summary>
        internal static bool IsShown(Page page)
        {
            var main = Application.Current?.MainPage;
            var roots = main == null ? PopupStack() : new[] { main }.Concat(main.Navigation.ModalStack).Concat(PopupStack());
            return roots.Any(root => InTree(root, page));
        }

        static bool InTree(Page root, Page page) => root == page || ((IElementController)root).LogicalChildren.OfType<Page>().Any(p => InTree(p, page));

        static Func<IEnumerable> _popupStack;

        /// <summary>The popup stack of the Rg.Plugins.Popup replacement, found by name (the platform does not reference it).</summary>
        static IEnumerable<Page> PopupStack()
        {
            if (_popupStack == null)
            {
                var navigation = Type.GetType("Rg.Plugins.Popup.Services.PopupNavigation, Rg.Plugins.Popup", false);
                var instanceProperty = navigation?.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static);
                _popupStack = () =>
                {
                    var instance = instanceProperty?.GetValue(null);
                    if (instance == null)
                        return null;
                    var stackProperty = instanceProperty.PropertyType.GetProperty("PopupStack") ?? instance.GetType().GetProperty("PopupStack");
                    return stackProperty?.GetValue(instance) as IEnumerable;
                };
            }
            var stack = _popupStack();
            if (stack == null)
                yield break;
            foreach (var item in stack)
                if (item is Page page)
                    yield return page;
        }

        /// <summary>Hooks an application so that every page it shows (MainPage, pushed, modal) becomes platform-enabled.</summary>
        internal static void AttachApplication(Application app)
        {
            lock (Gate)
            {
                if (app == null || ReferenceEquals(app, _attached))
                    return;
                _attached = app;
            }
            app.DescendantAdded += (s, e) => { if (e.Element is Page p) Enable(p); };
            app.ModalPushing += (s, e) => Enable(e.Modal);
            app.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName != nameof(Application.MainPage))
                    return;
                // As on the phone, a new MainPage starts a fresh screen: the modal pages shown over the old one go.
                var main = ((Application)s).MainPage;
                while (main != null && main.Navigation.ModalStack.Count > 0)
                    main.Navigation.PopModalAsync(false);
                EnableTree(main);
            };
        }

        internal static bool TakeAnswer()
        {
            lock (Gate)
                return Answers.Count > 0 ? Answers.Dequeue() : DefaultAnswer;
        }

        internal static void RecordToast(string message) => Print($"toast: {message}");

        internal static void RecordOpenUri(Uri uri) => Print($"open: {uri}");

        internal static void RecordExit(string what)
        {
            lock (Gate) ExitRequests++;
            Print($"{what}: the app asked to close");
        }

        internal static void RecordAppSettings() => Print("settings: the app's system settings were opened");

        static void RecordError(Exception e) => Print($"error: {e.GetType().Name}: {e.Message}");

        internal static void Print(string line)
        {
            lock (Gate)
            {
                Out.WriteLine(line);
                Out.Flush();
            }
        }
    }
}
