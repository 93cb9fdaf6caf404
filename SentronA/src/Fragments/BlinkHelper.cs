/*
 * Shows a device type's blink animation together with a long snackbar, then puts the type's static
 * image back once the given time has passed.
 */
using System;
using Android.Graphics.Drawables;
using Android.Widget;
using Google.Android.Material.Snackbar;
using Siemens.Automation.PMC.Core.Project;

namespace SentronA.Fragments
{
    static class BlinkHelper
    {
        internal static void Blink(TypeId typeId, ImageView deviceTypeImageView, TimeSpan blinkingTime, string message)
        {
            // A default TypeId does nothing at all: no animation and no snackbar.
            if (typeId != default(TypeId))
            {
                deviceTypeImageView.SetImageResource(typeId.GetBlinkAnimationId());
                Snackbar.Make(deviceTypeImageView, message, Snackbar.LengthLong).Show();
                AnimationDrawable frameAnimation = (AnimationDrawable)deviceTypeImageView.Drawable;
                // The cast needs the blink resource to produce an AnimationDrawable. Stopping
                // first makes a running animation restart from its first frame.
                frameAnimation.Stop();
                frameAnimation.Start();
                // The static image comes back once blinkingTime has passed, on the UI thread.
                deviceTypeImageView.PostDelayed(() =>
                {
                    frameAnimation.Stop();
                    deviceTypeImageView.SetImageResource(typeId.GetImageId());
                }, (long)blinkingTime.TotalMilliseconds);
            }
        }
    }
}
