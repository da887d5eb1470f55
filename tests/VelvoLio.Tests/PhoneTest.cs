using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Server;
using VelvoLio;
using VelvoLio.Helpers;
using VelvoLio.Views;
using VelvoLio.Views.Menu;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VelvoLio.Tests
{
    // Hosts the real App on the phone stand-in, on a fresh database, with the portal stand-in on
    // 127.0.0.1 serving portal.json; the tests act on the pages as the user would.
    public abstract class PhoneTest : IAsyncLifetime
    {
        readonly string database = Path.Combine(Path.GetTempPath(), $"velvolio-{Guid.NewGuid():N}.db3");
        protected string DatabasePath => database;
        protected Portal Portal { get; private set; }
        protected Phone.Phone Phone { get; private set; }

        public async Task InitializeAsync()
        {
            Portal = await Portal.StartAsync(Path.Combine(AppContext.BaseDirectory, "portal.json"), "http://127.0.0.1:0",
                "--Logging:LogLevel:Default=Warning");
            Phone = NewPhone();
            App.defaulLanguage = string.Empty;
            App.UserEmployee = null;
        }

        public async Task DisposeAsync()
        {
            Phone.Dispose();
            await Portal.DisposeAsync();
            File.Delete(database);
            Assert.Empty(Phone.Crashes);
        }

        Phone.Phone NewPhone() => new Phone.Phone(Portal.Address, new CultureInfo("en-US")) { Log = null };

        protected void Start(bool online = true)
        {
            Phone.Online = online;
            Phone.Load(database);
        }

        // The app stopped and started again on the same database.
        protected void Restart(bool online = true)
        {
            Phone.Dispose();
            Phone = NewPhone();
            Start(online);
        }

        protected MenuItemPage StartLoggedIn(string user = "1001", string password = "velvo1")
        {
            Start();
            LogIn(user, password);
            return WaitShown<MenuItemPage>();
        }

        protected void LogIn(string user, string password)
        {
            var login = WaitShown<Login>();
            Type(login, "user", user);
            Type(login, "pass", password);
            Click(login, "loginbutton");
        }

        // The page shown, or the menu or navigation that holds it.
        protected T WaitShown<T>() where T : Page => WaitFor(() =>
        {
            Element shown = Phone.Shown;
            while (shown != null && shown is not T)
                shown = shown.Parent;
            return (T)shown;
        }, "the " + typeof(T).Name);

        protected T WaitFor<T>(Func<T> probe, string what, int seconds = 15)
        {
            var until = DateTime.UtcNow.AddSeconds(seconds);
            while (true)
            {
                var value = Phone.Run(probe);
                if (value is bool found ? found : value != null)
                    return value;
                if (DateTime.UtcNow > until)
                    Assert.Fail($"Waited for {what}; {Showing()}");
                Thread.Sleep(50);
            }
        }

        protected string Showing() => $"the phone shows {Phone.Shown?.GetType().Name}; alerts [{string.Join("; ", Phone.Alerts)}]; " +
            $"toasts [{string.Join("; ", Phone.Toasts)}]; crashes [{string.Join("; ", Phone.Crashes)}]";

        static readonly System.Resources.ResourceManager Resources = new("VelvoLio.Resources.Resource", typeof(App).Assembly);

        // The text that the XAML's Translate extension shows for this key.
        protected static string Translate(string key, string language = "en-US") => Resources.GetString(key, new CultureInfo(language));

        protected T Find<T>(Element page, string name) where T : Element => Phone.Run(() => page.FindByName<T>(name));

        protected string Text(Element page, string label) => Phone.Run(() => page.FindByName<Label>(label).Text);

        protected void Type(Element page, string entry, string text) => Phone.Run(() => page.FindByName<InputView>(entry).Text = text);

        protected void Click(Element page, string button) => Phone.Run(() => page.FindByName<Button>(button).SendClicked());

        protected void Tap(View view) => Phone.Run(() =>
        {
            foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>())
                tap.SendTapped(view);
        });

        // Taps what holds the label with this text, as a finger on it would.
        protected void TapText(Element page, string text) => Phone.Run(() =>
        {
            Element element = Descendants(page).OfType<Label>().FirstOrDefault(l => l.Text == text)
                ?? throw new InvalidOperationException($"no '{text}' on {page.GetType().Name}");
            while (element is not View view || !view.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                element = element.Parent;
            Tap((View)element);
        });

        protected static IEnumerable<Element> Descendants(Element element) =>
            ((IElementController)element).LogicalChildren.SelectMany(child => Enumerable.Prepend(Descendants(child), child));

        // What the app keeps in its local database.
        protected List<T> Stored<T>() where T : new()
        {
            using var db = new SQLite.SQLiteConnection(database);
            return db.Table<T>().ToList();
        }

        // What the portal stand-in holds under this name, the app's posts among it.
        protected List<System.Text.Json.Nodes.JsonNode> Received(string rows)
        {
            lock (Portal.Data)
                return Portal.Data[rows]?.AsArray().ToList() ?? new();
        }

        // The page on top of the detail navigation of the menu, once it is the one shown.
        protected T Open<T>(MenuItemPage menu, string menuText) where T : Page
        {
            TapText(Phone.Run(() => menu.Master), menuText);
            return WaitShown<T>();
        }
    }
}
