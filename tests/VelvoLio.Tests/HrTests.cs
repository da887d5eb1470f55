/*
 * Checks the human-resources pages reached through the HR submenu: vacations online and from the
 * local cache, attendance for recent days and for a chosen range, letter requests, the payroll
 * link, and the attendance view model on its own. Tests seed or empty Portal.Data under its lock
 * to steer what the app loads. They then read list contents through each page's ItemsSource, and
 * text through labels and alerts.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text.Json.Nodes;
using VelvoLio.Helpers.MultiLanguage;
using VelvoLio.Models.HR;
using VelvoLio.Models.LocalDB;
using VelvoLio.ViewModels.HR;
using VelvoLio.Views.HR;
using VelvoLio.Views.Menu;
using VelvoLio.Views.System;
using Xamarin.Forms;
using Xunit;

namespace VelvoLio.Tests
{
    public class HrTests : PhoneTest
    {
        T OpenHr<T>(MenuItemPage menu, string text) where T : Page
        {
            TapText(Open<RHSubMenuPage>(menu, Languages.HumanResource), text);
            return WaitShown<T>();
        }

        /// <summary>
        /// Gives the list's ItemsSource, or null while the page has not set it; the waits below
        /// test for that with ?..
        /// </summary>
        IList Items(Page page, string list) => Phone.Run(() => page.FindByName<ItemsView<Cell>>(list).ItemsSource as IList);

        /// <summary>
        /// Finds the one button showing this text; Single throws when there is none or more than
        /// one.
        /// </summary>
        void ClickText(Page page, string text) => Phone.Run(() => Descendants(page).OfType<Button>().Single(b => b.Text == text).SendClicked());

        [Fact]
        public void Vacations_ShowTheListAndTheDaysAvailable_OnlineAndFromTheCache()
        {
            var menu = StartLoggedIn();
            var page = OpenHr<VacationPage>(menu, Languages.Vacations);
            WaitFor(() => Text(page, "totaldeDias") == "4", "the days available");
            // Online, both rows are listed and kept in Vacation_tbl, and the total comes to 4.
            Assert.Equal(new[] { "7", "4" }, Items(page, "WeatherForecastList").Cast<Vacations>().Select(v => v.Temp));
            Assert.Equal(2, Stored<Vacation_tbl>().Count);

            Phone.Online = false;
            Phone.Resume();
            // Emptying the portal's vacations after going offline shows that the reopened page's
            // rows and total come from the local table.
            lock (Portal.Data)
                Portal.Data["vacations"] = new JsonArray();
            page = OpenHr<VacationPage>(menu, Languages.Vacations);

            WaitFor(() => Text(page, "totaldeDias") == "4", "the days available from the cache");
            Assert.Equal(new[] { "5", "3" }, Items(page, "WeatherForecastList").Cast<Vacations>().Select(v => v.Number));
        }

        [Fact]
        public void Vacations_NoRows_ShowNoDays()
        {
            // This second user has no vacation rows: the total shows 0, the list is empty, and no
            // alert appears.
            var page = OpenHr<VacationPage>(StartLoggedIn("1002", "velvo+2"), Languages.Vacations);

            WaitFor(() => Text(page, "totaldeDias") == "0", "no days");
            Assert.Empty(Items(page, "WeatherForecastList"));
            Assert.Empty(Phone.Alerts);
        }

        [Fact]
        public void Attendance_ShowsTheLastFiveDaysThenSearchesBetweenTwoDates()
        {
            var menu = StartLoggedIn();
            // Adds rows for 2 and 10 days before today, in the MM-dd-yyyy form the page lists. The
            // first view keeps only the row inside the last five days.
            lock (Portal.Data)
                foreach (var days in new[] { 2, 10 })
                    Portal.Data["attendance"].AsArray().Add(new JsonObject
                    {
                        ["employee"] = "1001", ["currentdate"] = DateTime.Today.AddDays(-days).ToString("MM-dd-yyyy"), ["hoursNormal"] = "8",
                    });

            var page = OpenHr<AttendacePage>(menu, Languages.Attendance);
            WaitFor(() => Items(page, "LetterListView")?.Count == 1, "the last five days");
            Assert.Equal(DateTime.Today.AddDays(-2).ToString("MM-dd-yyyy"), Items(page, "LetterListView").Cast<Attendaceitemlist>().Single().currentdate);

            // The range from 12 to 8 days back takes in only the row from 10 days ago.
            Phone.Run(() => page.FindByName<DatePicker>("from").Date = DateTime.Today.AddDays(-12));
            Phone.Run(() => page.FindByName<DatePicker>("to").Date = DateTime.Today.AddDays(-8));
            ClickText(page, Languages.BtnSearch);

            WaitFor(() => Items(page, "LetterListView")?.Cast<Attendaceitemlist>().SingleOrDefault()?.currentdate == DateTime.Today.AddDays(-10).ToString("MM-dd-yyyy"), "the searched day");
        }

        [Fact]
        public void Requests_SendsALetterWithDetailsAndListsIt()
        {
            var page = OpenHr<RequestsPage>(StartLoggedIn(), Languages.Requests);
            WaitFor(() => Phone.Run(() => page.FindByName<Picker>("requestList").Items.Count) == 2, "the letter types");
            WaitFor(() => Items(page, "RequestListItem")?.Count == 1, "the employee's letters");

            Phone.Run(() => page.FindByName<Picker>("requestList").SelectedIndex = 0);
            // The trailing space is dropped: the listed letter's DETAILS reads "For the bank".
            Type(page, "Details", "For the bank ");
            Click(page, "btnRequest");

            WaitFor(() => Phone.Shown is PopupDataSaved, "the saved popup");
            WaitFor(() => Items(page, "RequestListItem")?.Count == 2, "the new letter listed");
            var letter = Items(page, "RequestListItem").Cast<Letter>().Last();
            Assert.Equal((1001, "Ana López", "Carta laboral / Employment letter", "For the bank"), (letter.CB_CODIGO, letter.PRETTYNAME, letter.SERVI, letter.DETAILS));
        }

        [Fact]
        public void Requests_NoLetterTypeChosen_IsRefused()
        {
            var page = OpenHr<RequestsPage>(StartLoggedIn(), Languages.Requests);

            Click(page, "btnRequest");

            WaitFor(() => Phone.Alerts.Contains(new Phone.Alert(Languages.Warning, Languages.SelectLeter)), "the refusal");
            // The portal still holds only the one letter it started with, so nothing was posted.
            Assert.Single(Received("letters"));
        }

        [Fact]
        public void Payroll_VisitOpensTheHrPortalPage()
        {
            var page = OpenHr<PayrollPage>(StartLoggedIn(), Languages.Payroll);

            // The button text comes from the resources through Translate, as the XAML shows it.
            ClickText(page, Translate("Visit"));

            Assert.Equal(new Uri("https://hr-portal.example/mobile/pwa.php?"), Assert.Single(Phone.Launched));
        }

        [Fact]
        public void AttendaceViewModel_LoadsItsWeekIntoDataAndShowsATappedItem()
        {
            StartLoggedIn();

            // Built on the phone's thread, the model loads its week by itself; Data fills in
            // later, hence the wait.
            var model = Phone.Run(() => new AttendaceViewModel());

            WaitFor(() => model.Data.Count == 2, "the week's attendance");
            Assert.Equal(new[] { "06-18-2020", "06-19-2020" }, Phone.Run(() => model.Data.Select(d => d.currentdate).ToArray()));
            // Running the tap command with the second item shows an alert naming that item's date.
            Phone.Run(() => model.OnItemTappedCommand.Execute(model.Data[1]));
            WaitFor(() => Phone.Alerts.Contains(new Phone.Alert("Selected User", "You have selected 06-19-2020")), "the tapped item");
        }
    }
}
