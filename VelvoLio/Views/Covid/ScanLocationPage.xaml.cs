/*
 * Scans a QR code, turns its text into a location request and either posts it at once or, without
 * internet, stores it in the local database. Scanner pushes a ZXing page whose result handler pops
 * it and passes the text to Post. build_url extends the scanned text with the employee id, a type
 * and the local time, and shows one of its values on the label. While this page is visible,
 * regaining internet makes Send_Scan_LocalDB send the stored requests through Send_Scan, deleting
 * each one that posts.
 */
using ZXing.Net.Mobile.Forms;
using VelvoLio.Helpers;
using VelvoLio.Models.LocalDB;
using VelvoLio.Helpers.MultiLanguage;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;

using System;
using Xamarin.Essentials;
using System.Net.Http;
using System.Threading.Tasks;
using ZXing;
using VelvoLio.Models.Covid;

namespace VelvoLio.Views.Covid
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScanLocationPage : ContentPage
    {
        public ScanLocationPage()
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The handler is removed in OnDisappearing, so the static event stops reaching this
            // page while it is off screen, including while the scanner page is on top.
            Xamarin.Essentials.Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            Xamarin.Essentials.Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
        }

        private void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            var current = e.NetworkAccess;
            if (current == NetworkAccess.Internet)
            {
                Send_Scan_LocalDB();
            }
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            Scanner();
        }

        private async void Scanner()
        {
            var scannerPage = new ZXingScannerPage();
            scannerPage.Title = "Lector de codigo";
            // Scanning is switched off first so repeated detections of the same code don't pop and
            // post more than once. The rest is marshalled to the main thread because it navigates
            // and updates the label.
            scannerPage.OnScanResult += (result) =>
            {
                // Parar análise de codigo QR
                scannerPage.IsScanning = false;
                Device.BeginInvokeOnMainThread(() =>
                {
                    Navigation.PopAsync();
                    Vibration.Vibrate();
                    Post(result.Text);
                });
            };

            await Navigation.PushAsync(scannerPage);
        }

        private async void Post(string url)
        {

            // When offline the request is still built now, so its time records the scan and not
            // the later send.
            if (Xamarin.Essentials.Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                Save_LocalDB(url);
            }
            else
            {
                string location = await build_url(url);
                if (location != "")
                    await Send_Scan(location);
            }
        }

        private async void Save_LocalDB(string url)
        {
            ScanLocation_tbl model = new ScanLocation_tbl()
            {
                Location = await build_url(url),
            };
            // An empty string is build_url's failure result; the alert has already been shown, so
            // nothing is stored.
            if (model.Location == "")
                return;

            LocalDBHelpers<ScanLocation_tbl> localDB = new LocalDBHelpers<ScanLocation_tbl>();
            await localDB.Save(model);
        }

        public async Task<bool> Send_Scan(string location)
        {
            HttpHelper<ScanLocation> http = new HttpHelper<ScanLocation>();
            // Success means only a non-null response, and Send_Scan_LocalDB uses this to decide
            // whether to delete a row.
            return await http.PostLocation(location) != null;
        }

        // Set while the queued scans are being sent, so that a second connectivity event sends none twice.
        bool sendingQueue;

        private async void Send_Scan_LocalDB()
        {
            if (sendingQueue)
                return;
            sendingQueue = true;
            LocalDBHelpers<ScanLocation_tbl> localDB = new LocalDBHelpers<ScanLocation_tbl>();
            // Rows that fail to post stay stored and are tried again on the next connectivity
            // event with internet.
            foreach (var item in await localDB.Read())
            {
                if (await Send_Scan(item.Location))
                    await localDB.Delete(item);
            }
            sendingQueue = false;
        }

        async Task<string> build_url(string url)
        {
            try
            {
                // For "a?x=1&b=2&lo=Hall" the third piece "lo=Hall" gives "Hall" for the label.
                // Fewer than three pieces, a missing '=' or any other exception ends in the catch
                // below.
                string[] anyUrl = url.Split('&');
                string[] getLocation = anyUrl[2].Split('=');

                string id = "&id=" + App.UserEmployee.employees.id;
                string type = "&ty=4";
                // The local time is written as year-month-day with zero-padded month and day, then
                // 24-hour hours, minutes and seconds.
                string time = "&ti=" + DateTime.Now.Year.ToString() + "-" + DateTime.Now.Month.ToString().PadLeft(2, '0') + "-" + DateTime.Now.Day.ToString().PadLeft(2, '0') + " " + DateTime.Now.ToString("HH:mm:ss");
                string _data = "&_data=json";
                string new_url = url + id + type + time + _data;


                lblLocationScan.Text = getLocation[1];
                lblLocationScan.FontSize = 30;
                return new_url;
            }
            catch
            {
                await DisplayAlert(Languages.Warning, "Escane un codigo QR valido / Scann a valid QR", Languages.Ok);
                return "";
            }

        }

    }
}
