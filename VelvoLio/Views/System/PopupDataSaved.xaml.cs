/*
 * Shows a popup page that displays a caller-supplied message and animation name through data
 * binding.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoLio.Views.System
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupDataSaved : PopupPage
    {
        
        public PopupDataSaved(string msj, string animationname)
        {
            InitializeComponent();
            // Bindings must refer to the anonymous object's properties, animationName and
            // titlePopUp, by these exact names.
            this.BindingContext = new { animationName = animationname, titlePopUp = msj };
        }
    }
}
