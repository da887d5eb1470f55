/*
 * An empty view model deriving from BaseViewModel, with no state or behavior of its own.
 */
using Xamarin.Forms;

namespace VelvoLio.ViewModels.System
{
   public class ProfileViewModel:BaseViewModel
    {
        public ProfileViewModel()
        {

        }
    }
}
