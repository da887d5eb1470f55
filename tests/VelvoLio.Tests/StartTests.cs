/*
 * Tests app start, login, language switching, menu navigation, logout and a few standalone pages
 * on a simulated phone, using helpers inherited from PhoneTest. Each test starts the app, types or
 * taps on the shown page, and waits for the expected page. It then checks App.UserEmployee and the
 * local database rows read through Stored<T>. The offline tests need an online login first, so
 * that an employee row exists before Phone.Online is switched off.
 */
using System.Linq;
using VelvoLio.Helpers.MultiLanguage;
using VelvoLio.Models.LocalDB;
using VelvoLio.Views;
using VelvoLio.Views.Menu;
using VelvoLio.Views.System;
using Xamarin.Forms;
using Xunit;

namespace VelvoLio.Tests
{
    public class StartTests : PhoneTest
    {
        [Fact]
        public void Start_ShowsLoginOnAnEmptyDatabaseAndTheMenuOnceAnEmployeeIsStored()
        {
            // An empty database leads to Login. After a login, Restart must land straight on the
            // menu because the employee is now stored.
            Start();
            WaitShown<Login>();

            LogIn("1001", "velvo1");
            WaitShown<MenuItemPage>();
            Restart();

            var menu = WaitShown<MenuItemPage>();
            // The employee rebuilt after the restart must carry the values from the online login:
            // id 1001, department D01.
            Assert.Equal(("1001", "D01"), Phone.Run(() => (App.UserEmployee.employees.id, App.UserEmployee.employees.department_1)));
            // The menu's detail page opens on the announcements submenu.
            Assert.IsType<AnunciosSubMenuPage>(Phone.Run(() => ((NavigationPage)menu.Detail).RootPage));
        }

        [Fact]
        public void Login_Online_StoresTheEmployeeAndShowsTheMenu()
        {
            StartLoggedIn();

            // Assert.Single fails on zero or duplicate rows, so one online login must store
            // exactly one employee, one contact and one bus status, plus three symptom rows.
            var stored = Assert.Single(Stored<Employee_tbl>());
            Assert.Equal(("1001", "Ana López", "CC-1001", "ok"), (stored.id, stored.name, stored.cost_center, stored.msg));
            Assert.Equal("Luis López", Assert.Single(Stored<Contact_tbl>()).PRETTYNAME);
            Assert.Equal("warning", Assert.Single(Stored<BusStatus_tbl>()).code);
            Assert.Equal(3, Stored<Symptoms_tbl>().Count);
        }

        /// <summary>
        /// Each case pairs input with the name of the Languages property that holds the expected
        /// message. An empty user gives UserError, an empty or wrong password gives PasswordError,
        /// and the unknown number 4040 gives UserNotFound.
        /// </summary>
        [Theory]
        [InlineData("", "velvo1", nameof(Languages.UserError))]
        [InlineData("1001", "", nameof(Languages.PasswordError))]
        [InlineData("1001", "wrong", nameof(Languages.PasswordError))]
        [InlineData("4040", "velvo1", nameof(Languages.UserNotFound))]
        public void Login_Refused_ShowsItsMessage(string user, string password, string message)
        {
            Start();
            LogIn(user, password);

            var login = WaitShown<Login>();
            // The message is read by property name through reflection, so the expected text
            // matches whatever language Languages currently returns.
            var expected = (string)typeof(Languages).GetProperty(message).GetValue(null);
            WaitFor(() => Text(login, "ErrorMsg") == expected, $"'{expected}' under the login");
            // A refused login must leave the employee table empty.
            Assert.Empty(Stored<Employee_tbl>());
        }

        // Logged in once online, then offline on a new login page.
        void StartOfflineOnLogin()
        {
            StartLoggedIn();
            // The order matters: the online login stores the employee, then the phone goes offline
            // and resumes. A fresh Login is then set as the main page, because the logged-in app
            // would otherwise show the menu.
            Phone.Online = false;
            Phone.Resume();
            Phone.Run(() => Application.Current.MainPage = new NavigationPage(new Login()));
        }

        [Fact]
        public void Login_Offline_FromTheStoredEmployee_ReachesTheMenuWithTheSameEmployee()
        {
            StartOfflineOnLogin();
            // Serializing the whole employee compares every field, so offline login must rebuild
            // exactly the employee the online login produced.
            var online = Phone.Run(() => Newtonsoft.Json.JsonConvert.SerializeObject(App.UserEmployee.employees));

            LogIn("1001", "velvo1");

            WaitShown<MenuItemPage>();
            Assert.Equal(online, Phone.Run(() => Newtonsoft.Json.JsonConvert.SerializeObject(App.UserEmployee.employees)));
        }

        [Theory]
        [InlineData("1002", "velvo1")]
        [InlineData("1001", "wrong")]
        public void Login_Offline_OtherNumberOrWrongPassword_IsRefused(string user, string password)
        {
            StartOfflineOnLogin();

            LogIn(user, password);

            var login = WaitShown<Login>();
            // Offline, both a different number and a wrong password give UserNotFound, and no user
            // is set.
            WaitFor(() => Text(login, "ErrorMsg") == Languages.UserNotFound, "the refusal");
            Assert.Null(Phone.Run(() => App.UserEmployee));
        }

        [Fact]
        public void Login_Online_PasswordWithAPlusSign_LogsIn()
        {
            // This test has no asserts of its own. It passes when StartLoggedIn completes with a
            // password containing a plus sign.
            StartLoggedIn("1002", "velvo+2");
        }

        [Theory]
        [InlineData("mexico", "es")]
        [InlineData("EU", "en")]
        [InlineData("chino", "zh")]
        public void Language_FlagOnLogin_BringsTheLoginBackInThatLanguage(string flag, string language)
        {
            Start();
            var login = WaitShown<Login>();

            // The flag is found by its image file name. Single throws if no image or several
            // images match.
            Tap(Phone.Run(() => Descendants(login).OfType<Image>().Single(i => (i.Source as FileImageSource)?.File == flag)));

            // A different Login instance is awaited, since choosing a language brings up a new
            // login page.
            var again = WaitFor(() => Phone.Shown is Login shown && shown != login ? shown : null, "a new login");
            Assert.Equal(Translate("EmployeerIdPlaceholder", language), Phone.Run(() => again.FindByName<Entry>("user").Placeholder));
            Assert.Equal(Translate("Login", language), Phone.Run(() => again.FindByName<Button>("loginbutton").Text));
        }

        [Fact]
        public void ForgotPassword_OpensTheHrContactPage()
        {
            Start();
            var login = WaitShown<Login>();

            Tap(Find<Label>(login, "changePass"));

            WaitShown<HrContactPage>();
        }

        [Fact]
        public void Menu_OpensEachSectionAndLogsOut()
        {
            var menu = StartLoggedIn();

            Open<CovidSubMenuPage>(menu, Languages.Covid);
            Open<RHSubMenuPage>(menu, Languages.HumanResource);
            Open<EmployeeProfilePage>(menu, Languages.Profile);
            Open<AnunciosSubMenuPage>(menu, Languages.Announcement);
            // Logout sits on the menu's Master page. After it, the stored employee must be deleted
            // and App.UserEmployee cleared.
            Click(Phone.Run(() => menu.Master), "logout");

            WaitShown<Login>();
            Assert.Empty(Stored<Employee_tbl>());
            Assert.Null(Phone.Run(() => App.UserEmployee));
        }

        [Theory]
        [InlineData(typeof(CafeteriaSubMenuPage), "Cafeteria")]
        [InlineData(typeof(SportsSubMenuPage), "Deportes")]
        [InlineData(typeof(TransportSubMenuPage), "Transporte")]
        [InlineData(typeof(MainPage), "Welcome Jordan to Xamarin.Forms!")]
        public void OtherScreens_OpenWithTheirContent(System.Type type, string text)
        {
            Start();
            // These pages are built directly rather than navigated to. Start runs first so the app
            // exists when they are created.
            var page = Phone.Run(() => (ContentPage)System.Activator.CreateInstance(type));

            Assert.Contains(text, Phone.Run(() => Descendants(page).OfType<Label>().Select(l => l.Text).ToList()));
        }

        [Fact]
        public void UserPage_OpensWithItsTitleAndBindsTheUserViewModel()
        {
            Start();
            var login = WaitShown<Login>();
            // UserPage is pushed onto the login page's navigation stack so that WaitShown can find
            // it.
            Phone.Run(() => login.Navigation.PushAsync(new UserPage()));

            var page = WaitShown<UserPage>();
            Assert.Equal("Mis Datos Personales", Phone.Run(() => page.Title));
            Assert.IsType<VelvoLio.ViewModels.UserPageViewModel>(Phone.Run(() => page.BindingContext));
        }
    }
}
