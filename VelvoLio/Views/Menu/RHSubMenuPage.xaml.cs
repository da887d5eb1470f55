/*
 * Shows a human-resources submenu whose four event handlers each push a newly created page
 * (vacations, attendance, requests, payroll) onto this page's navigation stack.
 */
using System;
using VelvoLio.Views.HR;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoLio.Views.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RHSubMenuPage : ContentPage
    {
        public RHSubMenuPage()
        {
            // Builds the controls declared in the page's XAML; it must run before any of them are
            // used.
            InitializeComponent();

        }
        /// <summary>
        /// Each handler creates a fresh page on every call, so nothing from an earlier visit is
        /// kept.
        /// </summary>
        private async void vacationsPage(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new VacationPage());
        }
        private async void AttendacePage(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new AttendacePage());
        }
        private async void RequestPage(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new RequestsPage());
        }
        private async void PayrollPage(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new PayrollPage());
        }
    }
}
