/*
 * Lets a user pick a letter type from a catalog, add details, submit it through LetterViewModel,
 * and see the pending letters list. The constructor starts the catalog and pending-list loads only
 * when App.isNetworkConnted is true; otherwise it shows a timed no-internet popup. The picker
 * selection fills letterselected, and btnSend needs it before posting. Visibility flags come from
 * replacing the page's BindingContext with an anonymous object, so each hideElements or
 * isVisibleItem call discards the flags set by the other.
 */
using System;
using System.Collections.Generic;
using VelvoLio.Helpers.MultiLanguage;
using VelvoLio.ViewModels.HR;
using VelvoLio.Models.HR;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.NetworkInformation;
using VelvoLio.Views.System;
using System.Threading.Tasks;

namespace VelvoLio.Views.HR
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequestsPage : ContentPage
    {
        public LetterViewModel ViewModel { get; set; }
        public List<Letter> returnLetterList { get; set; }
        public List<Catalog> returnCatalog { get; set; }
        /// <summary>
        /// Holds the text of the picked catalog item; while it is empty, btnSend refuses to post.
        /// </summary>
        public string letterselected = string.Empty;
        public string optionSelected = string.Empty;

        public RequestsPage()
        {
            InitializeComponent();
            ViewModel = new LetterViewModel();
            try
            {
                if (App.isNetworkConnted)
                {
                    // loadPicker and loadpendingRequest are async void and are not awaited, so the
                    // constructor continues at once and this try/catch cannot observe their
                    // failures.
                    loadPicker();
                    loadpendingRequest();
                }
                else{networkconnectAlert();}
                
            }
            catch 
            { }
            // Runs before the loads finish, so their later isVisibleItem calls replace this
            // BindingContext.
            hideElements(true, false);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
        }

        private async void loadpendingRequest()
        {
            returnLetterList = await ViewModel.GetLetter_List();
            RequestListItem.ItemsSource = returnLetterList;
            isVisibleItem(false, false);
        }
        public async void btnSend(object sender, EventArgs e)
        {
            try 
            {
                
                if (string.IsNullOrEmpty(letterselected))
                {
                    await DisplayAlert(Languages.Warning, Languages.SelectLeter, Languages.Ok);
                    return;
                }
                // Turns null text into empty so the Trim below does not throw.
                if (String.IsNullOrEmpty(Details.Text)) {Details.Text = string.Empty;}
                isVisibleItem(false, true);
                var result = await ViewModel.PostLetter(letterselected, Details.Text.Trim());
                // Only status 200 counts as saved; any other code shows the error alert.
                if (result == 200)
                {
                    await Navigation.PushPopupAsync(new PopupDataSaved(Languages.DataSaved, "23206-ok.json"));
                    // Keeps the success popup up for 3000 ms, then closes every popup and reloads
                    // the pending list.
                    await Task.Delay(3000);
                    await Navigation.PopAllPopupAsync();
                    loadpendingRequest();
                }
                else
                { await DisplayAlert(Languages.Error, Languages.ErrorSaved, Languages.Ok); }
            }
            catch (Exception ex) { }
            // Runs after success, failure or a caught exception, but not after the early return
            // for a missing selection.
            isVisibleItem(false, false);

        }
        public async void loadPicker()
        {
            returnCatalog = await ViewModel.getCatalog();
            requestList.ItemsSource = returnCatalog;
            isVisibleItem(false, true);
        }
        private void OnPickerSelectedIndexChanged(object sender, EventArgs e)
        {
            Details.Text = string.Empty;
            letterselected = string.Empty;
            // A SelectedIndex of -1, a cleared picker, leaves letterselected empty.
            if(((Picker)sender).SelectedIndex != -1)
            {
                letterselected = requestList.Items[requestList.SelectedIndex];
            }
            // Any choice except the badge-change option, including no choice, clears
            // optionSelected and shows details with the option hidden.
            if(letterselected.ToLower() != "cambio de gafette / change badge id")
            {
                optionSelected = string.Empty;
                hideElements(true, false);
            }
            isVisibleItem(false, false);
        }


        /// <summary>
        /// Each call builds a new anonymous context, so the isVisibleImg and isVisibleImgList
        /// bindings lose their values.
        /// </summary>
        public void hideElements(bool detailflag, bool optionflag)
        {
            BindingContext = new
            {
                isVisibleDetails = detailflag,
                isVisibleOption = optionflag,
            };
        }
        /// <summary>
        /// Control Appearing Elements
        /// </summary>
        /// <param name="flag"></param>
        /// <param name="flagList"></param>
        public void isVisibleItem(bool flag, bool flagList)
        {
            BindingContext = new
            {
                isVisibleImg = flag,
                isVisibleImgList = flagList
            };
        }


        public async void networkconnectAlert()
        {
           
            // Shows the no-internet popup for 3000 ms, then closes all popups.
            await Navigation.PushPopupAsync(new PopupDataSaved(Languages.ConnectionInternet, "noInternet.json"));
            await Task.Delay(3000);
            await Navigation.PopAllPopupAsync();
            isVisibleItem(false, false);
        }
    }
}
