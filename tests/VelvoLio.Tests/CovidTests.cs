/*
 * Drives the COVID section as a user would: registering a temperature with symptoms and a
 * location, scanning a location's QR code, showing the access badge, and sending what was queued
 * offline. Each test starts the app logged in and reaches its page through the COVID submenu. It
 * then checks what the portal received under "reports" or "scans", what the local database queued,
 * and the alerts, toasts and colours on screen. Offline cases turn Phone.Online off, usually with
 * Phone.Resume, before opening a page. The sync tests queue a report and a scan first, then watch
 * both leave the local tables once the portal can be reached.
 */
using System;
using System.Globalization;
using System.Linq;
using VelvoLio.Helpers.MultiLanguage;
using VelvoLio.Models.LocalDB;
using VelvoLio.Views.Covid;
using VelvoLio.Views.Menu;
using Xamarin.Forms;
using Xunit;
using ZXing.Net.Mobile.Forms;

namespace VelvoLio.Tests
{
    public class CovidTests : PhoneTest
    {
        /// <summary>
        /// A QR payload the app accepts. Its location parameter, Cafeteria, is what the portal
        /// receives as the scan's location. Offline, the app queues this whole text with id, ty and
        /// ti appended.
        /// </summary>
        const string Cafeteria = "http://portal.example/andon/v2/?c=Attendance&m=scan&location=Cafeteria";
        /// <summary>
        /// Same yyyy-MM-dd form as the report_date the app posts and as the date part of a scan's
        /// ti.
        /// </summary>
        static string Today => DateTime.Today.ToString("yyyy-MM-dd");

        CovidSubMenuPage Covid(MenuItemPage menu) => Open<CovidSubMenuPage>(menu, Languages.Covid);

        RegisterTempPage OpenRegister(MenuItemPage menu)
        {
            TapText(Covid(menu), Languages.Temperature);
            var page = WaitShown<RegisterTempPage>();
            // ItemsSource is null until the symptoms arrive, so the comparison stays false until
            // the list holds its three entries. Symptom needs those cells to exist.
            WaitFor(() => (page.FindByName<ListView>("navigationDrawerList").ItemsSource as System.Collections.IList)?.Count == 3, "the symptoms list");
            return page;
        }

        /// <summary>
        /// Returns the one symptom label with this text among the list's cells, and Single throws
        /// if the name is missing or appears twice. Tapping the label fires its own tap
        /// recognisers, which select or unselect the symptom.
        /// </summary>
        Label Symptom(RegisterTempPage page, string name) => Phone.Run(() =>
            page.FindByName<ListView>("navigationDrawerList").TemplatedItems.Cast<ViewCell>()
                .Select(cell => cell.View.FindByName<Label>("lblSymtomp")).Single(label => label.Text == name));

        ScanLocationPage OpenScanner(MenuItemPage menu)
        {
            TapText(Covid(menu), Languages.Locations);
            var page = WaitShown<ScanLocationPage>();
            Click(page, "btnScann");
            // The scanner page must be shown before a test calls Phone.Scan, since it passes codes
            // on only while IsScanning is on, which its OnAppearing sets.
            WaitShown<ZXingScannerPage>();
            return page;
        }

        [Fact]
        public void RegisterTemperature_Online_SendsTheReport()
        {
            var page = OpenRegister(StartLoggedIn());

            Click(page, "onSite");
            Tap(Symptom(page, "Cough / Tos"));
            Phone.Run(() => page.FindByName<Slider>("temperature").Value = 37.5);
            Click(page, "saveTemp");

            // The saved alert has an empty title, unlike the refusals, which use
            // Languages.Warning.
            WaitFor(() => Phone.Alerts.Contains(new Phone.Alert("", Languages.DataSaved)), "the saved alert");
            var report = Assert.Single(Received("reports"));
            // The notes are the chosen symptoms, each followed by a comma, so one symptom gives
            // "Cough / Tos,". The temperature goes as the slider's value in text, and
            // no_thermometer as "0".
            Assert.Equal(("1001", "On-site", "Cough / Tos,", "37.5", "0", Today),
                ((string)report["employees_id"], (string)report["location"], (string)report["notes"], (string)report["temperature"], (string)report["no_thermometer"], (string)report["report_date"]));
            Assert.Contains(Languages.DataSaved, Phone.Toasts);

            // A second report without moving the slider takes the temperature it shows.
            Click(page, "onSite");
            Tap(Symptom(page, "Cough / Tos"));
            Click(page, "saveTemp");
            // Each post is appended to the portal's reports, so the second one sits at index 1.
            WaitFor(() => Received("reports").Count == 2, "the second report");
            Assert.Equal("37.5", (string)Received("reports")[1]["temperature"]);
        }

        [Fact]
        public void RegisterTemperature_Offline_UsesTheCachedSymptomsAndQueuesTheReport()
        {
            var menu = StartLoggedIn();
            // The network goes before Resume and before the page opens, so the symptoms come from
            // the local copy and the list still reaches three entries.
            Phone.Online = false;
            Phone.Resume();
            var page = OpenRegister(menu);

            Click(page, "remote");
            Tap(Symptom(page, "No symptoms / Sin Síntomas"));
            // Marking the thermometer as unavailable sends temperature "0" with no_thermometer
            // "1".
            Phone.Run(() => page.FindByName<CheckBox>("cbTemperaturaNoDisponible").IsChecked = true);
            Click(page, "saveTemp");

            WaitFor(() => Phone.Alerts.Count == 1, "the saved alert");
            // Offline, the report becomes one AttendanceSymptoms_tbl row and nothing reaches the
            // portal.
            var queued = Assert.Single(Stored<AttendanceSymptoms_tbl>());
            Assert.Equal(("Remote", "No symptoms / Sin Síntomas,", "0", "1"), (queued.location, queued.notes, queued.temperature, queued.no_thermometer));
            Assert.Empty(Received("reports"));
        }

        [Theory]
        [InlineData(false, nameof(Languages.InvalidLocation))]
        [InlineData(true, nameof(Languages.InvalidSymptoms))]
        public void RegisterTemperature_MissingLocationOrSymptoms_IsRefused(bool location, string message)
        {
            var page = OpenRegister(StartLoggedIn());
            if (location)
                Click(page, "onSite");

            Click(page, "saveTemp");

            // Attribute arguments must be constants, so the data carries the property's name and
            // the text is read from Languages here. The false case fails on the location; the true
            // case, with a location but no symptom, fails on the symptoms.
            var expected = (string)typeof(Languages).GetProperty(message).GetValue(null);
            WaitFor(() => Phone.Alerts.Contains(new Phone.Alert(Languages.Warning, expected)), expected);
            Assert.Empty(Received("reports"));
            Assert.Empty(Stored<AttendanceSymptoms_tbl>());
        }

        [Fact]
        public void RegisterTemperature_NoSymptoms_ExcludesTheOthers()
        {
            var page = OpenRegister(StartLoggedIn());
            var cough = Symptom(page, "Cough / Tos");
            var none = Symptom(page, "No symptoms / Sin Síntomas");

            Tap(cough);
            Tap(Symptom(page, "Fever / Fiebre"));
            Tap(none);
            // Choosing no symptoms drops the two already chosen and clears cough's highlight;
            // choosing cough afterwards drops no symptoms, so the selection never mixes the two
            // kinds.
            Assert.Equal("No symptoms / Sin Síntomas,", Phone.Run(() => page.symtompsListSelect));
            Assert.Equal(Color.Transparent, Phone.Run(() => cough.BackgroundColor));

            Tap(cough);
            Assert.Equal("Cough / Tos,", Phone.Run(() => page.symtompsListSelect));
            Assert.Equal(Color.Transparent, Phone.Run(() => none.BackgroundColor));
        }

        [Theory]
        [InlineData(false, 37.9, "34°", false)]
        [InlineData(false, 38.0, "34°", true)]
        [InlineData(true, 100.3, "93.2°", false)]
        [InlineData(true, 100.4, "93.2°", true)]
        public void RegisterTemperature_ShowsAFeverInRedInCelsiusOrFahrenheit(bool fahrenheit, double value, string minimum, bool fever)
        {
            var page = OpenRegister(StartLoggedIn());

            // The switch picks the scale before the slider moves. The fever line is 38.0 °C or
            // 100.4 °F, the same heat, so 37.9 and 100.3 stay green. The minimum shown is 34° in
            // Celsius, or 34 × 9/5 + 32 = 93.2° in Fahrenheit.
            Phone.Run(() => page.FindByName<Switch>("ShitchToggle").IsToggled = fahrenheit);
            Phone.Run(() => page.FindByName<Slider>("temperature").Value = value);

            Assert.Equal(minimum, Text(page, "lblMinimum"));
            // The label shows the value with one decimal in invariant form plus a degree sign, so
            // 100.3 reads "100.3°".
            Assert.Equal(value.ToString("0.0", CultureInfo.InvariantCulture) + "°", Text(page, "lblTemperature"));
            Assert.Equal(fever ? Color.Red : Color.Green, Phone.Run(() => page.FindByName<Label>("lblTemperature").TextColor));
        }

        [Fact]
        public void ScanLocation_Online_SendsTheLocationWithTheEmployeeTypeAndTime()
        {
            var page = OpenScanner(StartLoggedIn());

            Phone.Scan(Cafeteria);

            // Once the code is read, the scanner gives way to ScanLocationPage again.
            WaitShown<ScanLocationPage>();
            var scan = WaitFor(() => Received("scans").SingleOrDefault(), "the scan at the portal");
            Assert.Equal(("Cafeteria", "1001", "4"), ((string)scan["location"], (string)scan["id"], (string)scan["ty"]));
            // ti holds the scan's local date and time; only the date and the space after it are
            // checked.
            Assert.StartsWith(Today + " ", (string)scan["ti"]);
            Assert.Equal("Cafeteria", Text(page, "lblLocationScan"));
            // A read code vibrates the phone once.
            Assert.Equal(1, Phone.Vibrations);
        }

        [Fact]
        public void ScanLocation_Offline_IsQueuedAndSentWhenTheNetworkIsBack()
        {
            var page = OpenScanner(StartLoggedIn());
            Phone.Online = false;

            Phone.Scan(Cafeteria);

            var queued = WaitFor(() => Stored<ScanLocation_tbl>().SingleOrDefault(), "the queued scan");
            // The queued text is the scanned URL with the employee's id, type and time appended as
            // query parameters.
            Assert.StartsWith(Cafeteria + "&id=1001&ty=4&ti=", queued.Location);
            Assert.Empty(Received("scans"));

            // No Resume follows, so the send comes from the app reacting to the network change
            // itself.
            Phone.Online = true;

            // The queued row is removed once the portal has the scan.
            WaitFor(() => Received("scans").Count > 0 && Stored<ScanLocation_tbl>().Count == 0, "the scan sent");
            Assert.Equal("Cafeteria", (string)Received("scans")[0]["location"]);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ScanLocation_InvalidCode_IsRefused(bool online)
        {
            OpenScanner(StartLoggedIn());
            Phone.Online = online;

            Phone.Scan("hello");

            // A code that is not a location URL gets the same warning online and offline, and is
            // neither posted nor queued.
            WaitFor(() => Phone.Alerts.Contains(new Phone.Alert(Languages.Warning, "Escane un codigo QR valido / Scann a valid QR")), "the invalid QR alert");
            Assert.Empty(Received("scans"));
            Assert.Empty(Stored<ScanLocation_tbl>());
        }

        [Theory]
        [InlineData(null, "warning", "Sin registro / No report")]
        [InlineData("No symptoms / Sin Síntomas,", "success", "Acceso permitido / Access granted")]
        [InlineData("Cough / Tos,", "danger", "Acceso denegado / Access denied")]
        public void Badge_ShowsTheStatusTheServerGivesInItsColours(string notes, string code, string title)
        {
            var menu = StartLoggedIn();
            // With no notes, the portal holds no report for today and answers warning. Seeding one
            // for 1001 dated today makes the answer follow its notes: no symptoms gives success, a
            // symptom gives danger. Portal.Data is locked because the portal reads it while
            // serving.
            if (notes != null)
                lock (Portal.Data)
                    Portal.Data["reports"] = new System.Text.Json.Nodes.JsonArray(new System.Text.Json.Nodes.JsonObject
                    {
                        ["employees_id"] = "1001", ["report_date"] = Today, ["notes"] = notes, ["temperature"] = "36.5", ["no_thermometer"] = "0",
                    });

            TapText(Covid(menu), Languages.BadgeAccess);

            var page = WaitShown<ShowBagidPage>();
            WaitFor(() => Text(page, "badgId") == "1001", "the badge number");
            // Maps the server's code to the frame colour: warning to yellow, success to green,
            // danger to red.
            var colour = new[] { ("warning", Color.Yellow), ("success", Color.Green), ("danger", Color.Red) }.Single(c => c.Item1 == code).Item2;
            Assert.Equal(title, Text(page, "accesoColor"));
            Assert.Equal(colour, Phone.Run(() => page.FindByName<Frame>("accesoColorFrame").BackgroundColor));
            // The status is also kept in BusStatus_tbl, as a single row holding the code.
            Assert.Equal(code, Assert.Single(Stored<BusStatus_tbl>()).code);
            WaitFor(() => !string.IsNullOrEmpty(Text(page, "lastConnet")), "the last connection");
        }

        [Fact]
        public void Badge_LastConnectionOlderThanThreeDays_SaysToSynchronise()
        {
            var menu = StartLoggedIn();
            // The login's synchronisation writes the one LastConnect_tbl row; the update below
            // must come after it.
            WaitFor(() => Stored<LastConnect_tbl>().Count == 1, "the last connection");
            // Offline from here on, so no synchronisation writes a fresh time over the backdated
            // one.
            Phone.Online = false;
            Phone.Resume();
            // Backdates the last connection by four days, written in the en-US short date and time
            // form "g".
            using (var db = new SQLite.SQLiteConnection(DatabasePath))
                db.Execute("UPDATE LastConnect_tbl SET lastConnet_dt = ?", DateTime.Now.AddDays(-4).ToString("g", new CultureInfo("en-US")));

            TapText(Covid(menu), Languages.BadgeAccess);

            var page = WaitShown<ShowBagidPage>();
            // More than three days without a connection makes the badge show Error on a red label,
            // with the synchronise message instead of a status.
            WaitFor(() => Text(page, "accesoColor") == Languages.Error, "the badge's error");
            Assert.Equal(Languages.SynchronizeInternet, Text(page, "msg"));
            Assert.Equal(Color.Red, Phone.Run(() => page.FindByName<Label>("accesoColor").BackgroundColor));
        }

        // Offline, a report and a scan are queued.
        void QueueReportAndScan()
        {
            var menu = StartLoggedIn();
            // Going offline before Resume means both the report and the scan are queued rather
            // than sent.
            Phone.Online = false;
            Phone.Resume();
            var register = OpenRegister(menu);
            Click(register, "onSite");
            Tap(Symptom(register, "Fever / Fiebre"));
            Click(register, "saveTemp");
            WaitFor(() => Stored<AttendanceSymptoms_tbl>().Count == 1, "the queued report");
            // Popping back each time leaves the COVID submenu shown, where both sync tests go on.
            Phone.Run(() => register.Navigation.PopAsync());
            var scanner = OpenScanner(menu);
            Phone.Scan(Cafeteria);
            WaitFor(() => Stored<ScanLocation_tbl>().Count == 1, "the queued scan");
            Phone.Run(() => scanner.Navigation.PopAsync());
            WaitShown<CovidSubMenuPage>();
        }

        [Fact]
        public void Sync_WhileRunning_SendsTheQueuedReportAndScanWhenTheNetworkIsBack()
        {
            QueueReportAndScan();
            // The app's own flag still says offline after the queuing.
            Assert.False(Phone.Run(() => App.isNetworkConnted));

            Phone.Online = true;

            // No Resume here: the queue goes out on the app's timer, so the wait allows up to
            // twelve seconds.
            WaitFor(() => Received("reports").Count == 1 && Received("scans").Count == 1, "the queue sent by the app's timer", 12);
            Assert.True(Phone.Run(() => App.isNetworkConnted));
            WaitFor(() => Stored<AttendanceSymptoms_tbl>().Count == 0 && Stored<ScanLocation_tbl>().Count == 0, "the queue emptied");
            Assert.Equal("Fever / Fiebre,", (string)Received("reports")[0]["notes"]);
        }

        [Fact]
        public void Sync_PortalUnreachable_KeepsTheQueueUntilItIsSent()
        {
            QueueReportAndScan();
            // Port 0 lets the system pick a free loopback port. Stopping the listener leaves that
            // port closed, so requests sent through the default proxy fail to connect.
            var closed = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            closed.Start();
            // HttpClient.DefaultProxy applies to the whole process; the tests in this assembly do
            // not run in parallel.
            System.Net.Http.HttpClient.DefaultProxy = new System.Net.WebProxy("http://" + closed.LocalEndpoint);
            closed.Stop();
            // With LastConnect_tbl emptied, a new row shows that a synchronisation has run.
            using (var db = new SQLite.SQLiteConnection(DatabasePath))
                db.DeleteAll<LastConnect_tbl>();

            Phone.Online = true;
            Phone.Resume();

            // The synchronisation ran but could not send, so both queued rows stay.
            WaitFor(() => Stored<LastConnect_tbl>().Count == 1, "a synchronisation");
            Assert.Single(Stored<AttendanceSymptoms_tbl>());
            Assert.Single(Stored<ScanLocation_tbl>());

            // Pointing the proxy at the portal's address lets the next Resume's synchronisation
            // reach it and empty the queue.
            System.Net.Http.HttpClient.DefaultProxy = new System.Net.WebProxy(Portal.Address);
            Phone.Resume();
            WaitFor(() => Stored<AttendanceSymptoms_tbl>().Count == 0 && Stored<ScanLocation_tbl>().Count == 0, "the queue sent");
            Assert.NotEmpty(Received("reports"));
            Assert.NotEmpty(Received("scans"));
        }
    }
}
