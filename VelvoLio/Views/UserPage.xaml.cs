/*
 * Binds a Xamarin.Forms page to a new UserPageViewModel each time the page appears, so view-model
 * state from an earlier visit is not kept.
 */
using VelvoLio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoLio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserPage : ContentPage
    {
        public UserPageViewModel ViewModel { get; set; }

        public UserPage()
        {
            // No binding context is set here, so bindings stay empty until OnAppearing runs.
            InitializeComponent();

            
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            //Instantiating the view model
            ViewModel = new UserPageViewModel();

            //Setting binding context
            BindingContext = ViewModel;
        }


        
    }
}
