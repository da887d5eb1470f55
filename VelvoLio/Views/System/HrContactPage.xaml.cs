/*
 * Code-behind for a Xamarin.Forms page whose constructor only builds its XAML layout.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoLio.Views.System
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class HrContactPage : ContentPage
    {
       
        public HrContactPage()
        {
            // Named XAML elements exist only after this call.
            InitializeComponent();
        }
    }
}
