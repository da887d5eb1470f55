// Stand-in for the Expander of Xamarin.Forms 4.x, gone from Forms 5.0, the only version served
// here: a layout whose Header stands first among its children. It joins the Forms XAML namespace
// as the original did.
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://xamarin.com/schemas/2014/forms", "Xamarin.Forms")]

namespace Xamarin.Forms
{
    public class Expander : StackLayout
    {
        View header;

        public View Header
        {
            get { return header; }
            set
            {
                if (header != null)
                    Children.Remove(header);
                header = value;
                if (header != null)
                    Children.Insert(0, header);
            }
        }
    }
}
