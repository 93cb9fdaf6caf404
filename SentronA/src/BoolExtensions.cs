/*
 * Maps true to Visible and false to Gone, so a hidden view frees its layout space.
 */
using Android.Views;

namespace SentronA
{
    public static class BoolExtensions
    {
        public static ViewStates ToViewState(this bool value)
        {
            return value ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
