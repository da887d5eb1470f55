// Stand-in for the Xamanimation package, which no registry here serves: a behaviour that fades
// its element in over Duration milliseconds once it is attached.
using Xamarin.Forms;

namespace Xamanimation
{
    public class EntranceTransition : Behavior<VisualElement>
    {
        public uint Duration { get; set; } = 250;

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.Opacity = 0;
            bindable.FadeTo(1, Duration);
        }
    }
}
