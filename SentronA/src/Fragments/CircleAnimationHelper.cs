/*
 * Turns a set of changed breaker values into an angle animation for the circle gauge, and keeps
 * the display texts that go with it. Each call to GetCircleViewAnimation replaces all three
 * properties, so they hold the values from the latest call and are null before the first one.
 */
using Android.Widget;
using Java.Lang;
using SentronA.Activities;
using SentronA.Views;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Device.Breaker;

namespace SentronA.Fragments
{
    internal class CircleAnimationHelper
    {
        private readonly IBreakerCurrentDisplay _breakerCurrentDisplay;
        private readonly CircleView _circleView;
        public ICharSequence MaxCurrentPhaseIr { get; private set; }
        public string MaxCurrentPhaseName { get; private set; }
        public string MaxCurrentValue { get; private set; }

        public CircleAnimationHelper(CircleView circleView, IBreakerCurrentDisplay breakerCurrentDisplay)
        {
            _breakerCurrentDisplay = breakerCurrentDisplay;
            _circleView = circleView;
        }

        internal CircleAngleAnimation GetCircleViewAnimation(ChangedValues values)
        {
            // This update must come first, because every value read below comes from the shared
            // display object after it has taken these changes.
            _breakerCurrentDisplay.UpdateChangedValues(values);
            int newAngle = _circleView.GetNewAngle(_breakerCurrentDisplay.Current.Item1, _breakerCurrentDisplay.Current.Item2);
            var circleAngleAnimation = new CircleAngleAnimation(_circleView, newAngle);
            _circleView.ValueLabel =  _breakerCurrentDisplay.ActualCurrent;
            // The markup makes r a small subscript. It goes through ToHtmlCharSequence so the
            // label can show it.
            MaxCurrentPhaseIr = ("I<sub><small>r</small></sub> = " + _breakerCurrentDisplay.CurrentThreshold).ToHtmlCharSequence();
            MaxCurrentPhaseName = _breakerCurrentDisplay.PhaseOfMaximalCurrent;
            MaxCurrentValue = _breakerCurrentDisplay.ActualCurrent;
            return circleAngleAnimation;
        }
    }
}
