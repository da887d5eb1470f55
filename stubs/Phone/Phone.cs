// The phone stand-in: the Android device and Xamarin.Forms' platform renderer, headless. It hosts
// the real App: runs it on a main thread, plays the renderer's part in the page lifecycle, answers
// alerts, registers what the Android head registers through DependencyService, and holds the
// device's state (network, QR camera, launcher, vibration). Its network is a proxy setting: every
// request goes to the HR-portal stand-in, whatever host it names.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using Rg.Plugins.Popup.Services;
using VelvoLio;
using VelvoLio.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ZXing;
using ZXing.Net.Mobile.Forms;

namespace Phone
{
    public record Alert(string Title, string Message);

    public sealed class Phone : ILocalize, IMessageAlert, IDisposable
    {
        readonly MainThread main;
        readonly PlatformServices platform;
        readonly CultureInfo deviceCulture;
        readonly HashSet<Page> watched = new();
        Page shownPage;

        public Phone(Uri server, CultureInfo culture = null)
        {
            deviceCulture = culture ?? CultureInfo.CurrentCulture;
            main = new MainThread(deviceCulture);
            main.Crashed += e => { Crashes.Add(e); Log?.Invoke("crash: " + e); };
            platform = new PlatformServices(main);
            HttpClient.DefaultProxy = new WebProxy(server);

            Device.PlatformServices = platform;
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResources());
            DependencyService.RegisterSingleton<ILocalize>(this);
            DependencyService.RegisterSingleton<IMessageAlert>(this);
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, OnAlert);
            DeviceDisplay.MainDisplayInfo = new DisplayInfo(1080, 2340);
            Connectivity.SetNetworkAccess(NetworkAccess.Internet);
            Launcher.Opened += OnLaunched;
            Vibration.Vibrated += OnVibrated;
        }

        public Action<string> Log { get; set; } = Console.WriteLine;
        public App App { get; private set; }
        public List<Alert> Alerts { get; } = new();
        public List<string> Toasts { get; } = new();
        public List<Uri> Launched { get; } = new();
        public List<Exception> Crashes { get; } = new();
        public int Vibrations { get; private set; }

        // As the Android head does: the app on its database, then its start.
        public void Load(string databasePath)
        {
            Run(() =>
            {
                App = new App(databasePath);
                App.PageAppearing += (s, page) => Log?.Invoke("shown: " + page.GetType().Name);
                App.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == nameof(Application.MainPage))
                        Refresh();
                };
                Refresh();
                App.SendStart();
            });
        }

        public void Run(Action action) => main.Send(_ => action(), null);

        public T Run<T>(Func<T> func)
        {
            T result = default;
            main.Send(_ => result = func(), null);
            return result;
        }

        // The page on top of the screen: the last popup, else the page the navigation shows.
        public Page Shown => Run(() => (Page)PopupNavigation.Instance.PopupStack.LastOrDefault() ?? shownPage);

        public bool Online
        {
            get => Connectivity.NetworkAccess == NetworkAccess.Internet;
            set => Run(() => Connectivity.SetNetworkAccess(value ? NetworkAccess.Internet : NetworkAccess.None));
        }

        // The camera reads a code while the scanner page is shown.
        public void Scan(string code) => Run(() =>
        {
            if (shownPage is not ZXingScannerPage scanner)
                throw new InvalidOperationException("the camera is not open: " + shownPage?.GetType().Name);
            scanner.RaiseScanResult(new Result(code, null, null, BarcodeFormat.QR_CODE));
        });

        public void Sleep() => Run(() => App.SendSleep());

        public void Resume() => Run(() => App.SendResume());

        public CultureInfo GetCurrentCultureInfo(string selectedLanguaje) =>
            string.IsNullOrEmpty(selectedLanguaje) ? deviceCulture : new CultureInfo(selectedLanguaje);

        public void SetLocale(CultureInfo ci)
        {
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;
        }

        public void LongAlert(string message) => Toast(message);

        public void ShortAlert(string message) => Toast(message);

        void Toast(string message)
        {
            Toasts.Add(message);
            Log?.Invoke("toast: " + message);
        }

        void OnAlert(Page page, AlertArguments alert)
        {
            Alerts.Add(new Alert(alert.Title, alert.Message));
            Log?.Invoke($"alert: {alert.Title}: {alert.Message}");
            alert.SetResult(alert.Accept != null);
        }

        void OnLaunched(Uri uri)
        {
            Launched.Add(uri);
            Log?.Invoke("launched: " + uri);
        }

        void OnVibrated() => Vibrations++;

        // The renderer's part: the page that comes to be shown appears, the one it covers disappears.
        void Refresh()
        {
            var page = Leaf(App.MainPage);
            if (page == shownPage)
                return;
            var covered = shownPage;
            shownPage = page;
            covered?.SendDisappearing();
            page?.SendAppearing();
        }

        Page Leaf(Page page)
        {
            if (page == null)
                return null;
            page.IsPlatformEnabled = true; // as a renderer does: the page's alerts now go out
            bool first = watched.Add(page);
            switch (page)
            {
                case NavigationPage navigation:
                    if (first)
                    {
                        navigation.Pushed += (s, e) => Refresh();
                        navigation.Popped += (s, e) => Refresh();
                        navigation.PoppedToRoot += (s, e) => Refresh();
                    }
                    return Leaf(navigation.CurrentPage);
                case MasterDetailPage menu:
                    if (first)
                        menu.PropertyChanged += (s, e) =>
                        {
                            if (e.PropertyName == nameof(MasterDetailPage.Detail))
                                Refresh();
                        };
                    return Leaf(menu.Detail);
                default:
                    return page;
            }
        }

        // The app is closed: its pages go, its timers stop.
        public void Dispose()
        {
            platform.StopTimers();
            Run(() =>
            {
                PopupNavigation.Instance.PopAllAsync();
                shownPage?.SendDisappearing();
            });
            main.Stop();
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            Launcher.Opened -= OnLaunched;
            Vibration.Vibrated -= OnVibrated;
        }
    }
}
