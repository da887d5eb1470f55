/*
 * Login page that checks that both fields are filled, then runs an online or offline login
 * depending on App.isNetworkConnted and reads the outcome from App.UserEmployee. On success it
 * replaces the app's main page with the menu. The progress indicator is driven by swapping
 * BindingContext for an object holding isViable.
 */
using VelvoLio.Helpers.MultiLanguage;
using VelvoLio.ViewModels;
using VelvoLio.Views.System;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace VelvoLio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Login : ContentPage
    {
        /// <summary>
        /// Created anew on each login attempt, so it stays null until the first click gets past
        /// validation.
        /// </summary>
        public UserPageViewModel ViewModel { get; set; }
        public Login()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            checkProgressBar(false);
            loginbutton.Clicked += Loginbutton_Clicked;
        }
        public async void HrContactInfo(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new HrContactPage());
        }
        private async void Loginbutton_Clicked(object sender, EventArgs e)
        {
            // The indicator is shown first, so every early return below must hide it again.
            checkProgressBar(true);
            ErrorMsg.Text = "";
            if (String.IsNullOrEmpty(user.Text))
            {
                ErrorMsg.Text = VelvoLio.Helpers.MultiLanguage.Languages.UserError;
                checkProgressBar(false);
                return;
            }
            if (String.IsNullOrEmpty(pass.Text))
            {
                ErrorMsg.Text = VelvoLio.Helpers.MultiLanguage.Languages.PasswordError;
                checkProgressBar(false);
                return;
            }
            ViewModel = new UserPageViewModel();
            // Any later checkProgressBar call replaces this context, so the view model stays bound
            // only while the login call runs.
            BindingContext = ViewModel;
            if (App.isNetworkConnted)
            {
                // The password is trimmed and uppercased, and the offline branch applies the same
                // change, so both paths compare the same form.
                await ViewModel.Login(user.Text.Trim(), pass.Text.Trim().ToUpper());
            }
            else
            {
                await ViewModel.LoginOffline(user.Text.Trim(), pass.Text.Trim().ToUpper());
            }
            // The result is read from the static App.UserEmployee rather than from the awaited
            // call; null is treated as an unknown user.
            if (App.UserEmployee == null)
            {
                ErrorMsg.Text = VelvoLio.Helpers.MultiLanguage.Languages.UserNotFound;
                checkProgressBar(false);
                return;
            }
            // A non-null employee whose message contains "incorrecto" is treated as a wrong
            // password.
            if (App.UserEmployee.employees.msg.Contains("incorrecto"))
            {
                ErrorMsg.Text = VelvoLio.Helpers.MultiLanguage.Languages.PasswordError;
                checkProgressBar(false);
                return;
            }
            decideNextPage();
            return;
        }
        public void decideNextPage()
        {
                // Setting MainPage discards the current navigation stack, this page included.
                Application.Current.MainPage = new Menu.MenuItemPage();
                checkProgressBar(false);
        }
        public void checkProgressBar(bool state)
        {
            // Replaces any previous context, so afterwards bindings see only isViable.
            BindingContext = new { isViable = state };
        }
        public async void spainLanguage(object sender, EventArgs e)
        {
            // Each language handler stores a code and pushes a fresh Login, so a new page is built
            // under the new setting.
            App.defaulLanguage = "es";
            await Navigation.PushAsync(new Login());
        }
        public async void EULanguage(object sender, EventArgs e)
        {
            App.defaulLanguage = "en";
            await Navigation.PushAsync(new Login());
        }
        public async void chinoLanguage(object sender, EventArgs e)
        {
            App.defaulLanguage = "zh";
            await Navigation.PushAsync(new Login());
        }
        public async void setLanguage(String languageseleted)
        {
        }
        public async void OnPreviousPageButtonClicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }
    }
}
