/*
 * Registers a Feature under the name "CloudFeatureToggle" and gives haptic feedback when it is
 * switched: the setter vibrates for 300 ms, but only when the value actually changes and the
 * device has a vibrator.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Siemens.Automation.PMC.Core;

namespace SentronA.Models
{
    public class CloudFeatureToggle : Feature
    {
        public override bool IsActive
        {
            get { return base.IsActive; }
            set
            {
                if (IsActive != value)
                {
                    base.IsActive = value;
                    var vibrator = (Vibrator)Application.Context.GetSystemService(Context.VibratorService);
                    if (vibrator.HasVibrator)
                    {
                        vibrator.Vibrate(300);
                    }
                }
            }
        }
        public CloudFeatureToggle(bool isActive) : base("CloudFeatureToggle", isActive, null, null)
        {
        }
    }
}
