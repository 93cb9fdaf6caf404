/*
 * Spins a view in place by rotating it a full turn every 2000 ms around its own center, at
 * constant speed, repeating without end until its animation is cleared.
 */
using Android.Animation;
using Android.Views;
using Android.Views.Animations;

namespace SentronA
{
    internal static class ProgressHelper
    {
        internal static void StartProgress(View view)
        {
            var animation = new RotateAnimation(0.0f, 360.0f, Dimension.RelativeToSelf, 0.5f, Dimension.RelativeToSelf,
                0.5f)
            {
                Interpolator = new LinearInterpolator(),
                RepeatCount = ObjectAnimator.Infinite,
                Duration = 2000
            };
            view.StartAnimation(animation);
        }
    }
}
