// The phone's part, used by the console example and the tests: starts the replacement server and the app, shows the screen as text and drives it by taps, typing, picks, back and scans.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using dotMorten.Xamarin.Forms;
using Platform;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Zalvaren.Dratalio.Mobile.App;
using ZXing;
using ZXing.Net.Mobile.Forms;

namespace Example
{
    public sealed class Phone : IDisposable
    {
        readonly Recorder _news = new Recorder();
        IDisposable _server;
        Page _shown;

        public App App { get; private set; }
        /// <summary>Address of the replacement server, e.g. http://127.0.0.1:40123.</summary>
        public string ServerUrl { get; private set; }

        /// <summary>
        /// Starts the replacement server on a free port of 127.0.0.1, points HttpClient at it, sets up the platform, creates
        /// the app, sends Start and runs until idle. Call on the thread that drives the phone afterwards.
        /// </summary>
        public static Phone Start()
        {
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DRATALIO_SETTINGS")))
                Environment.SetEnvironmentVariable("DRATALIO_SETTINGS", Path.Combine(Path.GetTempPath(), "dratalio-" + Guid.NewGuid().ToString("N") + ".json"));
            var phone = new Phone();
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            phone.ServerUrl = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            phone._server = StartServer(phone.ServerUrl);
            HttpClient.DefaultProxy = new WebProxy(phone.ServerUrl);
            Zalvaren.Dratalio.Mobile.App.Helper.Settings.IsBeta = true;
            PhonePlatform.Out = phone._news;
            PhonePlatform.Init();
            phone.App = new App();
            phone.App.SendStart();
            phone.Pump();
            return phone;
        }

        /// <summary>Starts the replacement server in this process (stubs/Server, branch server).</summary>
        static IDisposable StartServer(string url) => Dratalio.Server.ServerHost.StartAsync(url).GetAwaiter().GetResult();

        public void Dispose() => _server?.Dispose();

        /// <summary>The replacement server's state (users, the "SMS" it sent).</summary>
        public Dratalio.Server.Store Store => (Dratalio.Server.Store)((Microsoft.Extensions.Hosting.IHost)_server).Services.GetService(typeof(Dratalio.Server.Store));

        /// <summary>Lines the platform printed since the last call: alerts, toasts, opened addresses, errors.</summary>
        public string News() => _news.Take();

        /// <summary>The page on top and the popup on top as text: visible labels, entries, buttons, pickers, list rows.</summary>
        public string Screen()
        {
            var text = new StringBuilder();
            foreach (var page in new[] { CurrentPage(), TopPopup() })
            {
                if (page == null)
                    continue;
                text.AppendLine((page is Rg.Plugins.Popup.Pages.PopupPage ? "== popup " : "== ") + page.GetType().Name);
                foreach (var e in Visible(page, false))
                {
                    var line = Describe(e);
                    if (line != null)
                        text.Append(' ', 2).AppendLine(line);
                    if (e is ListView list)
                        foreach (var (index, cell) in Rows(list))
                            text.Append(' ', 4).AppendLine(index + ": " + RowText(cell));
                    if (e is ItemsView items)
                        foreach (var (view, index) in Items(items).Select((v, i) => (v, i)))
                            text.Append(' ', 4).AppendLine(index + ": " + RowText(view));
                }
            }
            return text.ToString();
        }

        static Page CurrentPage()
        {
            var page = Application.Current?.MainPage;
            if (page == null)
                return null;
            var modals = page.Navigation.ModalStack;
            return modals.Count > 0 ? modals[modals.Count - 1] : page;
        }

        static Page TopPopup() => PopupNavigation.Instance.PopupStack.LastOrDefault();

        /// <summary>The page the user touches: the popup on top, else the current page.</summary>
        static Page Touchable() => TopPopup() ?? CurrentPage();

        /// <summary>Visible elements under <paramref name="root"/> in the logical tree; list cells only when <paramref name="cells"/>.</summary>
        static IEnumerable<Element> Visible(Element root, bool cells)
        {
            if (root is VisualElement v && !v.IsVisible)
                yield break;
            yield return root;
            IEnumerable<Element> children = ((IElementController)root).LogicalChildren;
            if (root is ListView list)
                children = cells ? Rows(list).Select(r => (Element)r.cell) : Enumerable.Empty<Element>();
            else if (root is ItemsView items)
                children = cells ? Items(items) : Enumerable.Empty<Element>();
            else if (root is ViewCell viewCell)
                children = new[] { viewCell.View };
            foreach (var child in children.Where(c => c != null).ToList())
                foreach (var e in Visible(child, cells))
                    yield return e;
        }

        /// <summary>The list's rows, realized from its ItemTemplate with the item as BindingContext.</summary>
        static IEnumerable<(int index, Cell cell)> Rows(ListView list)
        {
            var rows = list.TemplatedItems;
            for (int i = 0; i < rows.Count; i++)
                yield return (i, rows[i]);
        }

        /// <summary>A CollectionView's items, each realized from its ItemTemplate with the item as BindingContext.</summary>
        static IEnumerable<View> Items(ItemsView items)
        {
            if (items.ItemsSource == null || items.ItemTemplate == null)
                yield break;
            foreach (var item in items.ItemsSource)
            {
                if (items.ItemTemplate.CreateContent() is View view)
                {
                    view.BindingContext = item;
                    view.Parent = items;
                    yield return view;
                }
            }
        }

        static string RowText(Element cell) => string.Join(" | ", Visible(cell, true).Select(TextOf).Where(s => !string.IsNullOrEmpty(s)));

        static string TextOf(Element e) => e switch
        {
            Label l => l.Text ?? l.FormattedText?.ToString(),
            Button b => b.Text,
            _ => null
        };

        static string Named(Element e, string kind) => kind + (string.IsNullOrEmpty(e.StyleId) ? "" : " " + e.StyleId);

        static string Describe(Element e)
        {
            switch (e)
            {
                case Label l: return Named(l, "Label") + ": " + TextOf(l);
                case Button b: return Named(b, "Button") + ": [" + b.Text + "]" + (b.IsEnabled ? "" : " (disabled)");
                case InputView x: return Named(x, x.GetType().Name) + ": " + Input(x.Text, x.Placeholder) + (x is Entry { IsPassword: true } ? " (password)" : "");
                case AutoSuggestBox x:
                    return Named(x, "AutoSuggestBox") + ": " + Input(x.Text, null)
                        + (x.ItemsSource == null ? "" : " suggestions: " + string.Join(" | ", x.ItemsSource.Cast<object>()));
                case Picker p:
                    return Named(p, "Picker") + ": " + p.Title + " = " + (p.SelectedIndex >= 0 && p.SelectedIndex < p.Items.Count ? p.Items[p.SelectedIndex] : "-")
                        + " (" + p.Items.Count + " items)";
                case Switch s: return Named(s, "Switch") + ": " + (s.IsToggled ? "on" : "off");
                case ImageButton ib: return "[tap: " + Key(ib) + "]";
                case Image i when Recognizers(i).Any(): return "[tap: " + Key(i) + "]";
                case ListView list: return Named(list, "List") + " (" + list.TemplatedItems.Count + " rows)";
                case ItemsView items: return Named(items, "List") + " (" + (items.ItemsSource?.Cast<object>().Count() ?? 0) + " rows)";
                case Map m: return Named(m, "Map") + ": pins " + string.Join(" | ", m.Pins.Select(p => p.Label));
                case ZXingScannerView z: return Named(z, "Camera") + (z.IsScanning ? ": scanning" : ": off");
                default: return null;
            }
        }

        static string Input(string text, string placeholder) => string.IsNullOrEmpty(text) ? "(" + placeholder + ")" : "\"" + text + "\"";

        /// <summary>How an image is called on screen: its x:Name, else its file.</summary>
        static string Key(Element e) => !string.IsNullOrEmpty(e.StyleId) ? e.StyleId
            : ((e as Image)?.Source ?? (e as ImageButton)?.Source) is FileImageSource f ? f.File : e.GetType().Name;

        static IEnumerable<TapGestureRecognizer> Recognizers(View v) => v.GestureRecognizers.OfType<TapGestureRecognizer>();

        /// <summary>Taps the map pin labelled <paramref name="target"/>, else the first visible element named it or showing it as text, else the list row containing it.</summary>
        public void Tap(string target)
        {
            var root = Touchable();
            var all = root == null ? new List<Element>() : Visible(root, true).ToList();
            var map = all.OfType<Map>().FirstOrDefault(m => m.Pins.Any(p => p.Label == target));
            if (map != null)
            {
                Run(() => map.SendPinClicked(map.Pins.First(p => p.Label == target)));
                return;
            }
            var hit = all.FirstOrDefault(e => e.StyleId == target || TextOf(e) == target || (e is Image || e is ImageButton) && Key(e) == target)
                ?? all.FirstOrDefault(c => (c is Cell || c.Parent is ItemsView) && RowText(c).Contains(target));
            if (hit == null)
                throw new PhoneException("nothing to tap: " + target);
            Run(() => Press(hit));
        }

        static void Press(Element hit)
        {
            if (hit is VisualElement ve && !ve.IsEnabled)
                throw new PhoneException("disabled: " + Key(hit));
            if (hit is Button b) { b.SendClicked(); return; }
            if (hit is ImageButton ib) { ib.SendClicked(); return; }
            if (hit is Switch sw) { sw.IsToggled = !sw.IsToggled; return; }
            for (var e = hit; e != null && !(e is Page); e = e.Parent)
            {
                if (e is View v && Recognizers(v).Any())
                {
                    foreach (var r in Recognizers(v).Where(r => r.NumberOfTapsRequired <= 1).ToList())
                        r.SendTapped(v);
                    return;
                }
                if (e is Cell cell && cell.Parent is ListView list)
                {
                    list.NotifyRowTapped(list.TemplatedItems.IndexOf(cell), cell);
                    return;
                }
            }
            throw new PhoneException("not tappable: " + Key(hit));
        }

        /// <summary>Types <paramref name="text"/> into an Entry, Editor, SearchBar (then its search key) or AutoSuggestBox (then its enter key).</summary>
        public void Type(string name, string text)
        {
            var e = Find(name);
            Run(() =>
            {
                switch (e)
                {
                    case SearchBar search: search.Text = text; search.OnSearchButtonPressed(); break;
                    case InputView input: input.Text = text; break;
                    case AutoSuggestBox box: box.Text = text; box.SubmitQuery(); break;
                    default: throw new PhoneException("cannot type into " + Key(e));
                }
            });
        }

        /// <summary>Chooses an item (index or text) of a Picker, or a suggestion of an AutoSuggestBox.</summary>
        public void Pick(string name, string indexOrText)
        {
            var e = Find(name);
            var items = e is Picker p ? p.Items.Cast<object>().ToList() : e is AutoSuggestBox a ? a.ItemsSource?.Cast<object>().ToList() : null;
            if (items == null)
                throw new PhoneException("nothing to pick in " + Key(e));
            int index = int.TryParse(indexOrText, out var i) ? i : items.FindIndex(x => x?.ToString() == indexOrText);
            if (index < 0 || index >= items.Count)
                throw new PhoneException("no such item: " + indexOrText);
            Run(() =>
            {
                if (e is Picker picker) picker.SelectedIndex = index;
                else ((AutoSuggestBox)e).ChooseSuggestion(items[index]);
            });
        }

        /// <summary>
        /// The hardware back key: the top popup or page handles it (OnBackButtonPressed); an unhandled back closes the popup,
        /// else pops the modal page on top.
        /// </summary>
        public void Back()
        {
            Run(() =>
            {
                var popup = TopPopup();
                if (popup != null)
                {
                    // Page's own OnBackButtonPressed would pop the modal stack, not the popup: ask only a popup that overrides it.
                    var own = popup.GetType().GetMethod("OnBackButtonPressed", BindingFlags.Instance | BindingFlags.NonPublic).DeclaringType != typeof(Page);
                    if (!(own && popup.SendBackButtonPressed()))
                        PopupNavigation.Instance.PopAsync();
                    return;
                }
                var main = Application.Current.MainPage;
                var modals = main.Navigation.ModalStack;
                var top = modals.Count > 0 ? modals[modals.Count - 1] : main;
                if (top.SendBackButtonPressed())
                    return;
                if (modals.Count > 0)
                    main.Navigation.PopModalAsync();
                else
                    _news.WriteLine("back: nothing to go back to (the phone would leave the app)");
            });
        }

        /// <summary>The camera reads a QR code with <paramref name="text"/>: delivered to the visible scanner view.</summary>
        public void Scan(string text)
        {
            var root = Touchable();
            var camera = root == null ? null : Visible(root, false).OfType<ZXingScannerView>().FirstOrDefault();
            if (camera == null)
                throw new PhoneException("no camera on screen");
            Run(() =>
            {
                if (!camera.RaiseScanResult(new Result(text, null, null, BarcodeFormat.QR_CODE)))
                    _news.WriteLine("scan: not read (the camera is not scanning)");
            });
        }

        /// <summary>How the next yes/no alert is answered.</summary>
        public void Answer(bool yes) => PhonePlatform.AnswerNext(yes);

        /// <summary>The first visible element of the page the user touches named <paramref name="name"/> (or showing it as placeholder).</summary>
        static Element Find(string name)
        {
            var root = Touchable();
            return (root == null ? null : Visible(root, true).FirstOrDefault(e => e.StyleId == name
                    || (e as InputView)?.Placeholder == name || (e as Picker)?.Title == name))
                ?? throw new PhoneException("not on screen: " + name);
        }

        /// <summary>Runs a user action on the main loop's thread, then lets the app work until it is idle.</summary>
        void Run(Action action)
        {
            try { action(); }
            finally { Pump(); }
        }

        /// <summary>
        /// Runs the app until idle. The page now on top gets Appearing and the one it replaced Disappearing, as the
        /// phone's renderer would send them (Page ignores repeats).
        /// </summary>
        void Pump()
        {
            PhonePlatform.RunUntilIdle();
            for (var page = CurrentPage(); page != _shown; page = CurrentPage())
            {
                _shown?.SendDisappearing();
                _shown = page;
                page?.SendAppearing();
                PhonePlatform.RunUntilIdle();
            }
        }

        /// <summary>A command that cannot be carried out on the screen as it is (nothing by that name, disabled ...).</summary>
        public sealed class PhoneException : Exception { public PhoneException(string message) : base(message) { } }

        /// <summary>A text writer that can be written from any thread and read out.</summary>
        sealed class Recorder : StringWriter
        {
            public override void Write(char value) { lock (this) base.Write(value); }
            public override void Write(string value) { lock (this) base.Write(value); }
            public override void WriteLine(string value) { lock (this) base.WriteLine(value); }

            public string Take()
            {
                lock (this)
                {
                    var s = ToString();
                    GetStringBuilder().Clear();
                    return s;
                }
            }
        }
    }
}
