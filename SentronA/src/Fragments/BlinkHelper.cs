using System;
using Android.Graphics.Drawables;
using Android.Widget;
using Google.Android.Material.Snackbar;
using Siemens.Automation.PMC.Core.Project;

namespace SentronA.Fragments
{
    /// <summary>
    /// Temporarily swaps a device icon for its blink animation, then restores the static image.
    /// </summary>
    static class BlinkHelper
    {
        private static readonly System.Collections.Generic.HashSet<System.Threading.Timer> ActiveTimers =
            new System.Collections.Generic.HashSet<System.Threading.Timer>();
        internal static void Blink(TypeId typeId, ImageView deviceTypeImageView, TimeSpan blinkingTime, string message)
        {
            // A default TypeId has no animation or image to show, so nothing happens at all.
            if (typeId != default(TypeId))
            {
                deviceTypeImageView.SetImageResource(typeId.GetBlinkAnimationId());
                Snackbar.Make(deviceTypeImageView, message, Snackbar.LengthLong).Show();
                AnimationDrawable frameAnimation = (AnimationDrawable)deviceTypeImageView.Drawable;
                // Stop before Start restarts the frame animation from the beginning if it was
                // already running.
                frameAnimation.Stop();
                frameAnimation.Start();
                // One-shot timer: period TimeSpan.Zero fires once after blinkingTime; the callback
                // runs on a pool thread, so the view work is posted to the application's
                // main-thread context.
                System.Threading.Timer timer = null;
                timer = new System.Threading.Timer(_ =>
                {
                    lock (ActiveTimers)
                    {
                        ActiveTimers.Remove(timer);
                    }
                    timer.Dispose();
                    Android.App.Application.SynchronizationContext.Post(delegate
                    {
                        frameAnimation.Stop();
                        deviceTypeImageView.SetImageResource(typeId.GetImageId());
                    }, null);
                }, null, System.Threading.Timeout.InfiniteTimeSpan, System.Threading.Timeout.InfiniteTimeSpan);
                lock (ActiveTimers)
                {
                    ActiveTimers.Add(timer);
                }
                timer.Change(blinkingTime, TimeSpan.Zero);
                Console.WriteLine(timer + " - Blink tiggered");
            }
        }
    }
}
