// Stands in for what Xamarin.Forms' Android platform sets up in Forms.Init and does with its
// renderers: the platform services (UI thread, timers, animation ticker, named sizes, storage), the
// system resources, the Application.Properties store (a file under the app's data folder), the
// alerts, action sheets and prompts (answered by the host), the picker dialogs a focused picker
// opens, and the pages on screen (enabled, and told when they appear and disappear).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Headless
{
    public static class HeadlessPlatform
    {
        static readonly object subscriber = new object();
        static List<Page> shown = new List<Page>();
        static readonly ConditionalWeakTable<Element, Element> watchedPickers = new ConditionalWeakTable<Element, Element>();
        static int httpInFlight;

        public static MainLoop Loop { get; private set; }

        // How long Settle waits for more work after the last, and at most.
        public static TimeSpan Quiet { get; set; } = TimeSpan.FromMilliseconds(300);
        public static TimeSpan MaxSettle { get; set; } = TimeSpan.FromSeconds(10);

        // Open alerts, action sheets and prompts, newest last; answers given ahead are used first.
        public static readonly List<Dialog> Dialogs = new List<Dialog>();
        public static readonly Queue<string> Answers = new Queue<string>();
        public static event Action<Dialog> DialogOpened;

        // Pages shown over the page stack by a popup library, topmost last.
        public static Func<IEnumerable<Page>> Overlays { get; set; }

        static HeadlessPlatform() => DiagnosticListener.AllListeners.Subscribe(new Observer<DiagnosticListener>(listener =>
        {
            if (listener.Name == "HttpHandlerDiagnosticListener")
                listener.Subscribe(new Observer<KeyValuePair<string, object>>(e =>
                {
                    if (e.Key == "System.Net.Http.HttpRequestOut.Start")
                        Interlocked.Increment(ref httpInFlight);
                    else if (e.Key == "System.Net.Http.HttpRequestOut.Stop")
                        Interlocked.Decrement(ref httpInFlight);
                }));
        }));

        public static void Init(IReadOnlyList<string> flags)
        {
            Loop = new MainLoop { Idle = Sync };
            SynchronizationContext.SetSynchronizationContext(Loop);
            Ticker.SetDefault(null);
            Device.PlatformServices = new Services(Loop);
            Device.Info = new Info();
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlags(flags);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            DependencyService.Register<IDeserializer, PropertyStore>();

            MessagingCenter.Unsubscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(subscriber, Page.ActionSheetSignalName);
            MessagingCenter.Unsubscribe<Page, PromptArguments>(subscriber, Page.PromptSignalName);
            MessagingCenter.Subscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName, (page, a) => Open(new Dialog("Alert", a.Title, a.Message,
                new[] { a.Accept, a.Cancel }, text => a.SetResult(Same(text, a.Accept)), () => a.SetResult(false))));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(subscriber, Page.ActionSheetSignalName, (page, a) => Open(new Dialog("Action sheet", a.Title, null,
                a.Buttons.Concat(new[] { a.Destruction, a.Cancel }), text => a.SetResult(text), () => a.SetResult(a.Cancel))));
            MessagingCenter.Subscribe<Page, PromptArguments>(subscriber, Page.PromptSignalName, (page, a) => Open(new Dialog("Prompt", a.Title, a.Message,
                new[] { a.Accept, a.Cancel }, text => a.SetResult(Same(text, a.Cancel) ? null : text), () => a.SetResult(null), free: true)));

            shown = new List<Page>();
            Dialogs.Clear();
        }

        internal static bool Same(string a, string b) => string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);

        static void Open(Dialog dialog)
        {
            if (Answers.Count > 0)
            {
                dialog.Answer(Answers.Dequeue());
                return;
            }
            Dialogs.Add(dialog);
            DialogOpened?.Invoke(dialog);
        }

        // Runs the UI thread until the app has nothing more to do for now (no queued work for a
        // while and no web request under way).
        public static void Settle() => Loop?.RunUntilQuiet(Quiet, MaxSettle, () => Volatile.Read(ref httpInFlight) > 0);

        // What is on screen: the top modal page (or the main page) down to the page shown in it,
        // then any overlays.
        public static List<Page> VisiblePages()
        {
            var pages = new List<Page>();
            var main = Application.Current?.MainPage;
            if (main == null)
                return pages;
            for (var page = main.Navigation.ModalStack.LastOrDefault() ?? main; page != null; page = Inner(page))
                pages.Add(page);
            pages.AddRange(Overlays?.Invoke() ?? Enumerable.Empty<Page>());
            return pages;
        }

        public static Page Inner(Page page) => page switch
        {
            FlyoutPage flyout => flyout.Detail,
            IPageContainer<Page> container => container.CurrentPage,
            _ => null,
        };

        static IEnumerable<Page> Tree(Page page)
        {
            if (page == null)
                yield break;
            yield return page;
            var children = page switch
            {
                NavigationPage nav => nav.Navigation.NavigationStack,
                FlyoutPage flyout => new[] { flyout.Flyout, flyout.Detail },
                MultiPage<Page> multi => multi.Children,
                _ => (IEnumerable<Page>)Array.Empty<Page>(),
            };
            foreach (var child in children.ToList())
                foreach (var p in Tree(child))
                    yield return p;
        }

        // What the renderers do: every page in the app is platform-enabled (so its alerts reach the
        // host), pages that left the screen disappear, pages that came on it appear.
        static bool Sync()
        {
            var main = Application.Current?.MainPage;
            if (main == null)
                return false;
            var all = Tree(main).Concat(main.Navigation.ModalStack.SelectMany(Tree)).Concat(Overlays?.Invoke() ?? Enumerable.Empty<Page>());
            foreach (var page in all.ToList())
            {
                if (!page.IsPlatformEnabled)
                {
                    page.DescendantAdded += (sender, e) => WatchPickers(e.Element);
                    WatchPickers(page);
                }
                page.IsPlatformEnabled = true;
            }
            var now = VisiblePages();
            var changed = false;
            for (var i = shown.Count - 1; i >= 0; i--)
            {
                if (!now.Contains(shown[i]))
                {
                    shown[i].SendDisappearing();
                    changed = true;
                }
            }
            foreach (var page in now.Where(p => !shown.Contains(p)).ToList())
            {
                page.SendAppearing();
                changed = true;
            }
            shown = now;
            return changed;
        }

        // What a picker's renderer does when the app focuses it (a page's own date button focusing
        // a hidden DatePicker, say): the phone's picker dialog opens, answered with a date, a time
        // or an item; the picker takes it and loses focus again (its Unfocused handlers run).
        static void WatchPickers(Element element)
        {
            if ((element is DatePicker || element is TimePicker || element is Picker) && !watchedPickers.TryGetValue(element, out _))
            {
                watchedPickers.Add(element, element);
                ((VisualElement)element).FocusChangeRequested += (sender, e) =>
                {
                    if (!e.Focus)
                        return;
                    e.Result = true;
                    OpenPicker((VisualElement)sender);
                };
            }
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                WatchPickers(child);
        }

        static void OpenPicker(VisualElement view)
        {
            void Focus(bool focused) => view.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, focused);
            void Done() => Loop.Post(() => Focus(false));
            // A wrong answer closes the dialog, as a cancel does, and is told.
            Exception Wrong(string text, string what)
            {
                Done();
                return new ArgumentException($"\"{text}\" is not a {what}");
            }
            Focus(true);
            switch (view)
            {
                case DatePicker date:
                    Open(new Dialog("Date picker", date.Date.ToString("yyyy-MM-dd"), $"{date.MinimumDate:yyyy-MM-dd} to {date.MaximumDate:yyyy-MM-dd}", new string[0],
                        text => { date.Date = DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : throw Wrong(text, "date"); Done(); }, Done, free: true));
                    break;
                case TimePicker time:
                    Open(new Dialog("Time picker", DateTime.Today.Add(time.Time).ToString("HH:mm"), null, new string[0],
                        text => { time.Time = TimeSpan.TryParse(text, CultureInfo.InvariantCulture, out var t) ? t : throw Wrong(text, "time"); Done(); }, Done, free: true));
                    break;
                case Picker picker:
                    Open(new Dialog("Picker", picker.Title, null, picker.Items,
                        text => { picker.SelectedIndex = picker.Items.ToList().FindIndex(i => Same(i, text)); Done(); }, Done));
                    break;
            }
        }

        // Android's back button as Forms gets it: an open dialog is cancelled, then the top modal
        // page may handle it or is closed, then the main page may handle it (a navigation page
        // pops). Overlays (popups) get it only through their library, where the activity hands it on.
        public static bool SendBackButtonPressed()
        {
            if (Dialogs.Count > 0)
            {
                Dialogs[Dialogs.Count - 1].Cancel();
                return true;
            }
            var main = Application.Current?.MainPage;
            if (main == null)
                return false;
            var modal = main.Navigation.ModalStack.LastOrDefault();
            if (modal != null)
            {
                if (!modal.SendBackButtonPressed())
                    _ = main.Navigation.PopModalAsync();
                return true;
            }
            return main.SendBackButtonPressed();
        }

        sealed class Observer<T> : IObserver<T>
        {
            readonly Action<T> next;
            public Observer(Action<T> next) => this.next = next;
            public void OnNext(T value) => next(value);
            public void OnError(Exception error) { }
            public void OnCompleted() { }
        }

        sealed class Services : IPlatformServices
        {
            static readonly HashSet<Timer> timers = new HashSet<Timer>();
            static readonly HttpClient http = new HttpClient();
            readonly MainLoop loop;

            public Services(MainLoop loop) => this.loop = loop;

            public bool IsInvokeRequired => !loop.IsOnLoopThread;
            /// <summary>
            /// Always Light in this stub; Forms on Android reports Dark when the phone is in night
            /// mode.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;
            public string RuntimePlatform => Device.Android;

            public void BeginInvokeOnMainThread(Action action) => loop.Post(action);
            public Ticker CreateTicker() => new HeadlessTicker(loop);
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public string GetHash(string input) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(input)));
            public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
            public Color GetNamedColor(string name) => Color.Default;
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => http.GetStreamAsync(uri, cancellationToken);
            public IIsolatedStorageFile GetUserStoreForApplication() => new Storage(Path.Combine(Host.DataFolder, "isolated"));
            public void OpenUriAction(Uri uri) => Host.StartActivity(new Android.Content.Intent(Android.Content.Intent.ActionView, Android.Net.Uri.Parse(uri.ToString())));
            public void QuitApplication() => Host.Activity?.Finish();
            /// <summary>
            /// Every view measures zero by zero here, where Android measures the native view, so
            /// elements sized to their content get no room from this measurement.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));

            // Android's text sizes in sp.
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
            {
                NamedSize.Micro => 10,
                NamedSize.Small => 14,
                NamedSize.Medium => 17,
                NamedSize.Large => 22,
                NamedSize.Body => 16,
                NamedSize.Caption => 12,
                NamedSize.Header => 96,
                NamedSize.Title => 24,
                NamedSize.Subtitle => 16,
                _ => 14,
            };

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => loop.Post(() =>
                {
                    if (callback())
                    {
                        timer.Change(interval, Timeout.InfiniteTimeSpan);
                        return;
                    }
                    lock (timers)
                        timers.Remove(timer);
                    timer.Dispose();
                }));
                lock (timers)
                    timers.Add(timer);
                timer.Change(interval, Timeout.InfiniteTimeSpan);
            }
        }

        // Animation frames every 16 ms on the UI thread while animations run.
        sealed class HeadlessTicker : Ticker
        {
            readonly MainLoop loop;
            Timer timer;
            int pending;

            public HeadlessTicker(MainLoop loop) => this.loop = loop;

            protected override void EnableTimer() => timer = new Timer(_ =>
            {
                // A thread-pool timer stands in for Android's frame callbacks; pending lets at
                // most one frame wait on the loop, so a busy loop skips frames instead of queueing
                // them.
                if (Interlocked.Exchange(ref pending, 1) == 0)
                    loop.Post(() => { pending = 0; SendSignals(-1); });
            }, null, 16, 16);

            protected override void DisableTimer()
            {
                timer?.Dispose();
                timer = null;
            }
        }

        sealed class Storage : IIsolatedStorageFile
        {
            readonly string root;

            public Storage(string root) => this.root = Directory.CreateDirectory(root).FullName;

            string P(string path) => Path.Combine(root, path);

            public Task CreateDirectoryAsync(string path) { Directory.CreateDirectory(P(path)); return Task.CompletedTask; }
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(P(path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(P(path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(P(path))));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(new FileStream(P(path), mode, access));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(P(path), mode, access, share));
        }

        // Application.Properties, kept as Android keeps them: a DataContractSerializer dictionary in
        // PropertyStore.forms.
        public sealed class PropertyStore : IDeserializer
        {
            static string FilePath => Path.Combine(Host.DataFolder, "PropertyStore.forms");

            public Task<IDictionary<string, object>> DeserializePropertiesAsync()
            {
                IDictionary<string, object> properties = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                {
                    try
                    {
                        using var stream = File.OpenRead(FilePath);
                        properties = (IDictionary<string, object>)new DataContractSerializer(typeof(Dictionary<string, object>)).ReadObject(stream);
                    }
                    catch (Exception e)
                    {
                        Debug.WriteLine("Could not deserialize properties: " + e.Message);
                    }
                }
                return Task.FromResult(properties);
            }

            public Task SerializePropertiesAsync(IDictionary<string, object> properties)
            {
                Directory.CreateDirectory(Host.DataFolder);
                using var stream = File.Create(FilePath);
                new DataContractSerializer(typeof(Dictionary<string, object>)).WriteObject(stream, new Dictionary<string, object>(properties));
                return Task.CompletedTask;
            }
        }

        sealed class SystemResources : ISystemResourcesProvider
        {
            /// <summary>
            /// An empty dictionary in this stub, so the Device.Styles keys such as the body and
            /// title styles resolve to nothing; Forms on Android fills them with styles.
            /// </summary>
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        // A phone of 360 x 640 dp at three pixels per dp.
        sealed class Info : DeviceInfo
        {
            /// <summary>
            /// A fixed screen, whatever the host runs on; on a phone these come from its display
            /// metrics and change when it rotates.
            /// </summary>
            public override Size PixelScreenSize => new Size(1080, 1920);
            public override Size ScaledScreenSize => new Size(360, 640);
            public override double ScalingFactor => 3;
        }
    }

    // An open alert, action sheet or prompt; Answer gives the button pressed (or, for a prompt,
    // the text typed).
    public sealed class Dialog
    {
        readonly Action<string> answer;
        readonly Action cancel;
        readonly bool free;

        internal Dialog(string kind, string title, string message, IEnumerable<string> choices, Action<string> answer, Action cancel, bool free = false)
        {
            Kind = kind;
            Title = title;
            Message = message;
            Choices = choices.Where(c => c != null).ToList();
            this.answer = answer;
            this.cancel = cancel;
            this.free = free;
        }

        public string Kind { get; }
        public string Title { get; }
        public string Message { get; }
        public IReadOnlyList<string> Choices { get; }

        public void Answer(string text)
        {
            var choice = Choices.FirstOrDefault(c => HeadlessPlatform.Same(c, text));
            if (choice == null && !free)
                throw new ArgumentException($"\"{text}\" is not one of: {string.Join(" | ", Choices)}");
            HeadlessPlatform.Dialogs.Remove(this);
            answer(choice ?? text);
        }

        internal void Cancel()
        {
            HeadlessPlatform.Dialogs.Remove(this);
            cancel();
        }

        public override string ToString() =>
            $"{Kind} \"{Title}\"{(string.IsNullOrEmpty(Message) ? "" : ": " + Message)}  [{string.Join(" | ", Choices)}]{(free ? " (or type an answer)" : "")}";
    }
}
