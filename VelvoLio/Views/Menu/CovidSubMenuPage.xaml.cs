/*
 * Code-behind for a menu page whose three handlers each push a new Covid page onto the navigation
 * stack, leaving this menu beneath it.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoLio.Views.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CovidSubMenuPage : ContentPage
    {
        public CovidSubMenuPage()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The async void signature matches the event handler delegate, and each call creates a new
        /// page instance rather than reusing one.
        /// </summary>
        private async void ScannerLocation(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Covid.ScanLocationPage());
        }
        private async void RegisterTemperature(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Covid.RegisterTempPage());
        }
        private async void Showbagid(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Covid.ShowBagidPage());
        }
    }
}
