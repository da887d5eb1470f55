/*
 * Shows announcement images in a carousel that advances on its own every ten seconds while the
 * page is visible, and opens the location scan page on request. The constructor starts loading
 * without waiting for it, fills the image list from the view model when the device is online, and
 * binds that list to the carousel. Both the finished load and each appearance of the page call
 * startClock, which starts a timer only once images exist. The position-changed handler records
 * the shown item, so each tick moves on from wherever the carousel currently is, including after a
 * manual swipe.
 */
using VelvoLio.Helpers;
using VelvoLio.Models.Announcement;
using VelvoLio.Services;
using VelvoLio.ViewModels.Announcement;
using VelvoLio.Views.Covid;
using VelvoLio.Views.System;
using Rg.Plugins.Popup.Extensions;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;
using System.Threading.Tasks;
using MultiLanguage = VelvoLio.Helpers.MultiLanguage;

namespace VelvoLio.Views.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnunciosSubMenuPage : ContentPage
    {
        public AnnouncementsViewModel ViewModel { get; set; }
        /// <summary>
        /// Updated from the carousel's PositionChanged event; the timer reads currentItemPosition
        /// to choose the next item.
        /// </summary>
        int previousItemPosition, currentItemPosition;
        public List<Announcements> announcementsList { get; set; }
        List<string> images;
        public AnunciosSubMenuPage()
        {
            InitializeComponent();
            ViewModel = new AnnouncementsViewModel();
            loadImgList();
            announcementsCarousel.PositionChanged += AnnouncementsCarousel_PositionChanged;
             
        }

        private void AnnouncementsCarousel_PositionChanged(object sender, PositionChangedEventArgs e)
        {
            previousItemPosition = e.PreviousPosition;
            currentItemPosition = e.CurrentPosition;
        }

        // The carousel turns only while the page is shown: its timer ends when it is not, and
        // starts again when it comes back.
        bool shown, ticking;

        protected override void OnAppearing()
        {
            base.OnAppearing();
            shown = true;
            startClock();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            shown = false;
        }

        /// <summary>
        /// The ticking flag keeps OnAppearing and the end of loading from starting two timers; with
        /// no images nothing starts, and a later OnAppearing tries again.
        /// </summary>
        private void startClock()
        {
            if (images != null && images.Count > 0 && !ticking)
            {
                try
                {
                    ticking = true;
                    Device.StartTimer(new TimeSpan(0, 0, 10), () =>
                    {
                        // Returning false ends this timer, and clearing ticking lets the next
                        // OnAppearing start a new one.
                        if (!shown)
                            return ticking = false;
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // Wraps to the first item: with 3 images at position 2, the position
                            // becomes -1 and the carousel moves to 0.
                            if (images.Count - 1 == currentItemPosition)
                            {
                                currentItemPosition = -1;
                            }
                            announcementsCarousel.Position = currentItemPosition + 1;

                        });
                        return true;
                    });
                }
                catch
                {
                }
            }
        }

        private async void loadImgList()
        {
            // The loading indicator stays on until the end of this method, whether the load
            // succeeds or throws.
            isVisibleItem(true);
            try
            {
                if (App.isNetworkConnted) //si tiene internet
                {
                    announcementsList = await ViewModel.GetAnnouncements_List();
                    if (announcementsList != null)
                    {
                        images = new List<string>();
                        // Image URLs keep the order of announcementsList, so carousel index i
                        // shows announcement i.
                        for (int i = 0; i < announcementsList.Count; i++)
                        {
                            images.Add("http://203.0.113.10:8443/hrimg/" + announcementsList[i].Path);
                        }
                    }
                }
                else
                { //si NO tiene internet
                    // When offline, images stays null, so the carousel receives no items and
                    // startClock does not start a timer.
                    await Navigation.PushPopupAsync(new PopupDataSaved(MultiLanguage.Languages.ConnectionInternet, "noInternet.json"));
                    await Task.Delay(3000);
                    await Navigation.PopAllPopupAsync();
                }
                announcementsCarousel.ItemsSource = images;
                announcementsCarousel.ItemsLayout.ItemSpacing = 10;
                
                startClock();

            }
            catch (Exception)
            {

            }
            isVisibleItem(false);
        }

        public void isVisibleItem(bool flag)
        {
            // Replaces the page's whole BindingContext with an object that has one isVisibleImg
            // property, which the XAML can bind to.
            this.BindingContext = new { isVisibleImg = flag };
        }

        async void scannLocationView(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ScanLocationPage());
        }
    }
}
