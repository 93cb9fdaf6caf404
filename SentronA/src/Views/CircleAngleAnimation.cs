/*
 * Animates a CircleView's Angle over 300 ms, from the value it had at construction to a new angle.
 */
using Android.Views.Animations;

namespace SentronA.Views
{
    public class CircleAngleAnimation : Animation
    {
        private readonly CircleView _circle;
        private readonly float _oldAngle;
        private readonly float _newAngle;

        public CircleAngleAnimation(CircleView circle, int newAngle)
        {
            _oldAngle = circle.Angle;
            _newAngle = newAngle;
            _circle = circle;
            Duration = 300;
        }

        protected override void ApplyTransformation(float interpolatedTime, Transformation transformation)
        {
            // At interpolated time 0.5, going from 90 to 270 gives 180. RequestLayout then
            // triggers a new measure, which rebuilds the view's paints.
            var angle = _oldAngle + ((_newAngle - _oldAngle) * interpolatedTime);
            _circle.Angle = angle;
            _circle.RequestLayout();
        }
    }
}
