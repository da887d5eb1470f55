/*
 * Code-behind for a content page whose constructor only loads its build-time compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoLio.Views.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SportsSubMenuPage : ContentPage
    {
        public SportsSubMenuPage()
        {
            InitializeComponent();
        }
    }
}
