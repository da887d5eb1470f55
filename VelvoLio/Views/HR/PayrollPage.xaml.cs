/*
 * Sizes an animation view to the device display, capped at 500 per side, and toggles an image's
 * visibility around web navigation by replacing the page's binding context; a button opens an
 * external page in the system browser.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoLio.Views.HR
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PayrollPage : ContentPage
    {

        public PayrollPage()
        {
            InitializeComponent();

            var height = DeviceDisplay.MainDisplayInfo.Height;
            var witdh = DeviceDisplay.MainDisplayInfo.Width;

            // Each side is capped on its own, so a 1080 by 2340 display gives a 500 by 500
            // request.
            var heightRequest = Math.Min(height, 500);
            var witdhRequest = Math.Min(witdh, 500);

            AnimatioTogeterview.HeightRequest = heightRequest;
            AnimatioTogeterview.WidthRequest = witdhRequest;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
        }
        /// <summary>
        /// The image shows while a page loads and hides once navigation finishes.
        /// </summary>
        protected void OnNavigating(object sender, WebNavigatingEventArgs e)
        {
            isVisibleItem(true);
        }

        protected void OnNavigated(object sender, WebNavigatedEventArgs e)
        {
            isVisibleItem(false);
        }
        public void isVisibleItem(bool flag)
        {
            // A new anonymous object replaces any earlier binding context, so only bindings to
            // isVisibleImg keep a value.
            BindingContext = new { isVisibleImg = flag };
        }

        public async void checkConection()
        {
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            // OpenAsync is not awaited, so the handler returns right away.
            Xamarin.Essentials.Launcher.OpenAsync(new Uri("https://hr-portal.example/mobile/pwa.php?"));
        }

    }
}
