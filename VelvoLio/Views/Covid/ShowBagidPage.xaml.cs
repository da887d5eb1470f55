/*
 * Shows the signed-in employee's access badge. Each time the page appears, it refreshes the login
 * when the network is up, asks the access view model for a verdict, and shows the returned title
 * and message in colours picked from the response's colour key. It then shows the employee id and
 * the last connection time stored in the local database. The busy indicator is turned on at the
 * start and turned off on both the success and the failure path. Any exception inside the try
 * block ends in a warning alert asking the user to synchronize over the internet.
 */
using VelvoLio.Models.LocalDB;
using VelvoLio.ViewModels.Covid;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VelvoLio.Helpers;
using VelvoLio.ViewModels;
using MultiLanguage = VelvoLio.Helpers.MultiLanguage;

namespace VelvoLio.Views.Covid
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShowBagidPage : ContentPage
    {
        public AccessBadgeViewModel ViewModel { get; set; }
        public UserPageViewModel ViewModelUser { get; set; }
        public ShowBagidPage()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Runs on every appearance, so the view model is rebuilt and the access check repeated
        /// each time the page comes back into view.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                Indicator.IsVisible = true;
                Indicator.IsRunning = true;
                Indicator.IsEnabled = true;
                ViewModel = new AccessBadgeViewModel();
                // The login refresh is skipped when offline, but CanAccess is still called either
                // way.
                if (App.isNetworkConnted)
                {
                    ViewModelUser = new UserPageViewModel();
                    await ViewModelUser.Login(App.UserEmployee.employees.id, string.Empty);
                }
                AccessBadge response = await ViewModel.CanAccess();
                this.accesoColor.Text = response.title;
                this.msg.Text = response.msg;
                this.msg.FontSize = 16;
                this.msg.TextColor = Color.FromHex("#0584CA");
                this.accesoColor.FontSize = 35;
                // A colour key matching none of these cases leaves the label and frame colours as
                // they were.
                switch (response.color)
                {
                    case "danger":
                        this.accesoColor.TextColor = Color.White;
                        this.accesoColor.BackgroundColor = Color.Red;
                        this.accesoColorFrame.BackgroundColor = Color.Red;
                        break;
                    case "warning":
                        this.accesoColor.TextColor = Color.Black;
                        this.accesoColor.BackgroundColor = Color.Yellow;
                        this.accesoColorFrame.BackgroundColor = Color.Yellow;
                        break;
                    case "success":
                        this.accesoColor.TextColor = Color.White;
                        this.accesoColor.BackgroundColor = Color.Green;
                        this.accesoColorFrame.BackgroundColor = Color.Green;
                        break;
                    case "info":
                        this.accesoColor.TextColor = Color.Black;
                        this.accesoColor.BackgroundColor = Color.Cyan;
                        this.accesoColorFrame.BackgroundColor = Color.Cyan;
                        break;
                    case "default":
                        this.accesoColor.TextColor = Color.Black;
                        this.accesoColor.BackgroundColor = Color.Gray;
                        this.accesoColorFrame.BackgroundColor = Color.Gray;
                        break;
                    case "primary":
                        this.accesoColor.TextColor = Color.White;
                        this.accesoColor.BackgroundColor = Color.DarkBlue;
                        this.accesoColorFrame.BackgroundColor = Color.DarkBlue;
                        break;
                }
                // Not awaited, so the rest of this method goes on at once and the last-connection
                // label fills in whenever the local read completes.
                GetLastConnetDT();
                badgId.Text = App.UserEmployee.employees.id;
                badgId.FontSize = 40;
                this.Indicator.IsRunning = false;
                this.Indicator.IsVisible = false;
                this.Indicator.IsEnabled = false;
            }
            catch
            {
                this.Indicator.IsRunning = false;
                this.Indicator.IsVisible = false;
                this.Indicator.IsEnabled = false;
                await DisplayAlert(MultiLanguage.Languages.Warning
                    , MultiLanguage.Languages.SynchronizeInternet, MultiLanguage.Languages.Ok);
            }
            
        }
        /// <summary>
        /// Reads every stored row and keeps only the value from the last one in the returned order.
        /// For example, rows A, B and C show C's time. An empty table leaves the label as an empty
        /// string.
        /// </summary>
        private async void GetLastConnetDT()
        {
            string lastConnetDT = string.Empty;
            LocalDBHelpers<LastConnect_tbl> localDBHelpers = new LocalDBHelpers<LastConnect_tbl>();
            List<LastConnect_tbl> response = await localDBHelpers.ReadLastConnet();
            foreach (LastConnect_tbl item in response)
            {
                lastConnetDT = item.lastConnet_dt;
            }
            lastConnet.Text = lastConnetDT;
            lastConnet.FontSize = 30;
        }
    }
}
