/*
 * Code-behind for a Xamarin.Forms page whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace VelvoLio.Views.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CafeteriaSubMenuPage : ContentPage
	{
		public CafeteriaSubMenuPage()
		{
			InitializeComponent();
		}
	}
}
