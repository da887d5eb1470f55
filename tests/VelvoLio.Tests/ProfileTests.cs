/*
 * Covers the employee profile with its emergency contact, the phone-number mask, and the
 * announcements page shown after login. Profile tests compare the page with the portal's first
 * employee and save or refuse a new contact, online and offline. They check both the portal's
 * copy, read through Contact, and the single Contact_tbl row. Announcement tests check the
 * carousel's images, the no-internet popup, and that the carousel turns only while its page is on
 * top.
 */
using System.Linq;
using VelvoLio.Helpers.MultiLanguage;
using VelvoLio.Models.LocalDB;
using VelvoLio.Views.Covid;
using VelvoLio.Views.Menu;
using VelvoLio.Views.System;
using Xamarin.Forms;
using Xunit;

namespace VelvoLio.Tests
{
    public class ProfileTests : PhoneTest
    {
        EmployeeProfilePage OpenProfile(MenuItemPage menu)
        {
            var page = Open<EmployeeProfilePage>(menu, Languages.Profile);
            // The page fills in after loading, so the wait ends once the name label is no longer
            // empty.
            WaitFor(() => Text(page, "EmployeeName") != "", "the employee's data");
            return page;
        }

        string Contact(string field)
        {
            // Portal.Data is shared with the running portal, so it is read under its lock.
            lock (Portal.Data)
                return (string)Portal.Data["employees"][0]["contact"][field];
        }

        [Fact]
        public void Profile_ShowsTheEmployeeAndTheEmergencyContact()
        {
            var page = OpenProfile(StartLoggedIn());

            // Labels hold the employee's data and entries hold the contact; the employee's phone
            // already shows in the mask's form.
            Assert.Equal(new[] { "Ana López", "1001", "Operadora", "1", "Producción", "B2", "Carlos Ruiz" },
                new[] { "EmployeeName", "idEmployee", "postion", "shiftxt", "depart", "buildingPce", "supervisorName" }.Select(l => Text(page, l)));
            Assert.Equal(new[] { "Luis López", "(555) 300-4000", "Hermano", "(555) 100-2000" },
                new[] { "contactName", "PhoneContact", "contactParent", "EmployeePhone" }.Select(e => Phone.Run(() => page.FindByName<Entry>(e).Text)));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Profile_SavesTheContactOnlineOrOffline(bool online)
        {
            var menu = StartLoggedIn();
            if (!online)
            {
                Phone.Online = false;
                Phone.Resume();
            }
            var page = OpenProfile(menu);

            Type(page, "contactName", "María Pérez");
            // Typed as bare digits, the phone is saved as "(555) 777-8888", the mask's form.
            Type(page, "PhoneContact", "5557778888");
            Type(page, "contactParent", "Madre");
            Click(page, "saveButton");

            WaitFor(() => Phone.Toasts.Contains("Contacto Guardado correctamente"), "the contact saved");
            var stored = Assert.Single(Stored<Contact_tbl>());
            Assert.Equal(("María Pérez", "(555) 777-8888", "Madre"), (stored.PRETTYNAME, stored.CON_PHONE, stored.RELATIONSHIP));
            // Only online does the portal receive the new contact; offline it keeps the old one.
            // In both cases the local row already holds the new contact, which the reopened page
            // shows.
            Assert.Equal(online ? "María Pérez" : "Luis López", Contact("PRETTYNAME"));
            Assert.Equal(online ? "(555) 777-8888" : "(555) 300-4000", Contact("CON_PHONE"));

            page = OpenProfile(menu);
            Assert.Equal("María Pérez", Phone.Run(() => page.FindByName<Entry>("contactName").Text));
        }

        [Theory]
        [InlineData("", "5557778888", "Madre", "contactName", "Nombre de contacto vacio")]
        [InlineData("María", "55577", "Madre", "PhoneContact", "Error: Telefono de contacto")]
        [InlineData("María", "5557778888", "", "contactParent", "Parentesco vacio")]
        public void Profile_InvalidContact_IsRefused(string name, string phone, string relationship, string field, string message)
        {
            var page = OpenProfile(StartLoggedIn());

            Type(page, "contactName", name);
            Type(page, "PhoneContact", phone);
            Type(page, "contactParent", relationship);
            Click(page, "saveButton");

            // Each case breaks one field: an empty name, a five-digit phone, or an empty
            // relationship. Exactly one toast names the fault and that entry turns red, while
            // neither the portal nor the single local row changes.
            Assert.Equal(new[] { message }, Phone.Toasts);
            Assert.Equal(Color.Red, Phone.Run(() => page.FindByName<Entry>(field).BackgroundColor));
            Assert.Equal("Luis López", Contact("PRETTYNAME"));
            Assert.Equal("Luis López", Assert.Single(Stored<Contact_tbl>()).PRETTYNAME);
        }

        [Theory]
        [InlineData("5", "(5")]
        [InlineData("55512", "(555) 12")]
        [InlineData("(555) 123-4567 89", "(555) 123-4567")]
        public void PhoneEntries_FormatWhatIsTypedIntoTheMask(string typed, string shown)
        {
            var page = OpenProfile(StartLoggedIn());

            // The mask places digits one by one: "5" gives "(5", "55512" gives "(555) 12", and
            // digits past the tenth are dropped, so "(555) 123-4567 89" stays "(555) 123-4567".
            Type(page, "EmployeePhone", typed);

            Assert.Equal(shown, Phone.Run(() => page.FindByName<Entry>("EmployeePhone").Text));
        }

        [Fact]
        public void Announcements_ShowTheServersImagesInTheCarousel()
        {
            StartLoggedIn();
            // The announcements page is the one shown right after login.
            var page = WaitShown<AnunciosSubMenuPage>();

            var images = WaitFor(() => page.FindByName<CarouselView>("announcementsCarousel").ItemsSource as System.Collections.IEnumerable, "the images");
            Assert.Equal(new[] { "http://203.0.113.10:8443/hrimg/welcome.png", "http://203.0.113.10:8443/hrimg/safety.png" }, images.Cast<string>());
        }

        [Fact]
        public void Announcements_Offline_ShowTheNoInternetPopup()
        {
            var menu = StartLoggedIn();
            Phone.Online = false;
            Phone.Resume();

            // Offline, choosing announcements shows the saved-data popup with the no-connection
            // text. The popup then closes by itself, leaving the announcements page.
            TapText(Phone.Run(() => menu.Master), Languages.Announcement);

            var popup = WaitFor(() => Phone.Shown as PopupDataSaved, "the no-internet popup");
            Assert.Contains(Languages.ConnectionInternet, Phone.Run(() => Descendants(popup).OfType<Label>().Select(l => l.Text).ToList()));
            WaitFor(() => Phone.Shown is AnunciosSubMenuPage, "the popup gone");
        }

        [Fact]
        public void Announcements_CarouselTurnsOnlyWhileShown()
        {
            StartLoggedIn();
            var page = WaitShown<AnunciosSubMenuPage>();
            var carousel = Find<CarouselView>(page, "announcementsCarousel");
            WaitFor(() => carousel.ItemsSource != null, "the images");

            // The image whose file source is "QR" opens the scan page.
            Tap(Phone.Run(() => Descendants(page).OfType<Image>().Single(i => (i.Source as FileImageSource)?.File == "QR")));
            var scan = WaitShown<ScanLocationPage>();
            // Eleven seconds with the scan page on top leave the carousel at position 0. After
            // popping back, it must reach position 1 within twelve seconds.
            System.Threading.Thread.Sleep(11000);
            Assert.Equal(0, Phone.Run(() => carousel.Position));

            Phone.Run(() => scan.Navigation.PopAsync());
            WaitFor(() => carousel.Position == 1, "the carousel turning again", 12);
        }

        [Fact]
        public void Announcements_QrButton_OpensTheScanPage()
        {
            StartLoggedIn();
            var page = WaitShown<AnunciosSubMenuPage>();

            Tap(Phone.Run(() => Descendants(page).OfType<Image>().Single(i => (i.Source as FileImageSource)?.File == "QR")));

            WaitShown<ScanLocationPage>();
        }
    }
}
