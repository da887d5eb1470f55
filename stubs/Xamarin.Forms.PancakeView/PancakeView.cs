// Stand-in for the Xamarin.Forms.PancakeView package, which no registry here serves: a ContentView
// with rounded corners and a gradient background, which the platform would paint.
using System.Collections.Generic;

namespace Xamarin.Forms.PancakeView
{
    public class PancakeView : ContentView
    {
        public CornerRadius CornerRadius { get; set; }
        public GradientStopCollection BackgroundGradientStops { get; set; } = new GradientStopCollection();
    }

    public class GradientStopCollection : List<GradientStop>
    {
    }

    public class GradientStop
    {
        public Color Color { get; set; }
        public float Offset { get; set; }
    }
}
