using Xamarin.Forms;

namespace VelvoLio.Helpers
{
    // A ViewCell whose selected row takes SelectedItemBackgroundColor; the platform renderer paints it.
    public class CustomViewCell : ViewCell
    {
        public static readonly BindableProperty SelectedItemBackgroundColorProperty =
            BindableProperty.Create(nameof(SelectedItemBackgroundColor), typeof(Color), typeof(CustomViewCell), Color.Default);

        public Color SelectedItemBackgroundColor
        {
            get { return (Color)GetValue(SelectedItemBackgroundColorProperty); }
            set { SetValue(SelectedItemBackgroundColorProperty, value); }
        }
    }
}
