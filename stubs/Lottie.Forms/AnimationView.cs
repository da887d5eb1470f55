// Stand-in for the Lottie.Forms package, which no registry here serves: the view that plays a
// Lottie animation. Nothing is drawn here; it keeps what the XAML sets and raises OnClick when the
// platform reports a tap.
using System;
using Xamarin.Forms;

namespace Lottie.Forms
{
    public class AnimationView : View
    {
        public static readonly BindableProperty AnimationProperty =
            BindableProperty.Create(nameof(Animation), typeof(string), typeof(AnimationView));

        public string Animation
        {
            get { return (string)GetValue(AnimationProperty); }
            set { SetValue(AnimationProperty, value); }
        }

        public bool IsPlaying { get; set; }
        public bool Loop { get; set; }
        public bool AutoPlay { get; set; }

        public event EventHandler OnClick;

        // The platform's tap on the animation.
        public void Click()
        {
            OnClick?.Invoke(this, EventArgs.Empty);
        }
    }
}
