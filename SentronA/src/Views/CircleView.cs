/*
 * Draws a ring gauge: a gray base ring, a thin outer ring and an arc that starts at the top and
 * sweeps Angle degrees, with an optional centered text label. GetNewAngle turns a value into an
 * angle and records whether it is an overload, and Calculate rebuilds the paints and rectangles
 * from the current size and that flag. Calculate runs in each constructor and in OnMeasure, so a
 * new overload state shows in the colors only after the next measure. CircleAngleAnimation
 * requests such a measure on every frame.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Siemens.Automation.PMC.Core;

namespace SentronA.Views
{
    public class CircleView : View
    {
        /// <summary>
        /// Drawing angles start at -90 degrees, which is the top of the circle on Android's canvas.
        /// </summary>
        private const int _startAnglePoint = -90;
        /// <summary>
        /// Starting size used for wrap_content. OnMeasure overwrites both fields, so later
        /// wrap_content measures keep the last measured size.
        /// </summary>
        private int _width = 72;
        private int _height = 72;
        private RectF _rectBaseRing;
        private RectF _rectOuterRing;
        private RectF _rectArc;
        private Paint _paintBaseRing;
        private Paint _paintOuterRing;
        private Paint _paintArc;
        private bool _isOverload;

        public float Angle { get; set; }
        public string ValueLabel { get; set; }

        public CircleView(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference,
            transfer)
        {
            Calculate();
        }

        public CircleView(Context context) : base(context)
        {
            Calculate();
        }

        public CircleView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Calculate();
        }

        public CircleView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Calculate();
        }

        public CircleView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Calculate();
        }

        /// <summary>
        /// Values up to maxValue map linearly onto 0 to 360, values above it wrap into a second
        /// turn marked as overload, and values beyond twice maxValue are capped at 360. With
        /// maxValue 100: 50 gives 180, 150 gives 180 in overload, and 250 gives 360 in overload.
        /// </summary>
        public int GetNewAngle(float maxValue, float newValue)
        {
            _isOverload = false;
            var angle = 0;

            if (newValue > maxValue * 2)
            {
                _isOverload = true;
                return 360;
            }

            if (newValue > maxValue)
            {
                _isOverload = true;
                angle = (int)((newValue - maxValue) / maxValue * 360);
                return angle;
            }

            _isOverload = false;
            // A zero or negative maxValue or newValue leaves the angle at 0 here. A maxValue of 0
            // with a positive newValue has already returned 360 above.
            if (maxValue > 0 && newValue > 0)
            {
                angle = (int)(newValue / maxValue * 360);
            }

            return angle;
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);

            canvas.DrawArc(_rectBaseRing, _startAnglePoint, 360, false, _paintBaseRing);
            canvas.DrawArc(_rectOuterRing, _startAnglePoint, 360, false, _paintOuterRing);
            // The arc uses the base ring's rectangle and stroke width, so it lies exactly over
            // that ring.
            canvas.DrawArc(_rectArc, _startAnglePoint, Angle, false, _paintArc);

            if (ValueLabel.IsNotNullOrEmpty())
            {
                var label = new Paint(PaintFlags.AntiAlias)
                {
                    TextSize = TypedValue.ApplyDimension(ComplexUnitType.Dip, 12, Resources.DisplayMetrics),
                    Color = Resources.GetColor(Resource.Color.sentron_text, Context.Theme)
                };
                canvas.DrawTextCentered(ValueLabel, _rectArc.CenterX(), _rectArc.CenterY(), label);
            }
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);

            int newWidth;

            // LayoutParameters values are in pixels. wrap_content keeps the stored size,
            // match_parent takes the size offered by the parent spec, and any other value is used
            // as given.
            if (LayoutParameters.Width == ViewGroup.LayoutParams.WrapContent)
            {
                newWidth = _width;
            }
            else if (LayoutParameters.Width == ViewGroup.LayoutParams.MatchParent ||
                     LayoutParameters.Width == ViewGroup.LayoutParams.FillParent)
            {
                newWidth = MeasureSpec.GetSize(widthMeasureSpec);
            }
            else
            {
                newWidth = LayoutParameters.Width;
            }

            int newHeight;

            if (LayoutParameters.Height == ViewGroup.LayoutParams.WrapContent)
            {
                newHeight = _height;
            }
            else if (LayoutParameters.Height == ViewGroup.LayoutParams.MatchParent ||
                     LayoutParameters.Height == ViewGroup.LayoutParams.FillParent)
            {
                newHeight = MeasureSpec.GetSize(heightMeasureSpec);
            }
            else
            {
                newHeight = LayoutParameters.Height;
            }

            _height = newHeight;
            _width = newWidth;

            Calculate();
            SetMeasuredDimension(MeasureSpec.MakeMeasureSpec(newWidth, MeasureSpecMode.Exactly),
                MeasureSpec.MakeMeasureSpec(newHeight, MeasureSpecMode.Exactly));
        }

        private void Calculate()
        {
            // The stroke is 12% of the larger side, rounded to even: at 72 px that is 8.64, so 9.
            int stroke = (int)Math.Round(Math.Max(_height, _width) * 0.12, MidpointRounding.ToEven);
            var width = 6;
            var outerColor = Resources.GetColor(Resource.Color.sentron_text, Context.Theme);
            var baseColor = Resources.GetColor(Resource.Color.progress_stroke_gray, Context.Theme);
            var arcColor = Resources.GetColor(Resource.Color.sentron_text, Context.Theme);

            if (_isOverload)
            {
                outerColor = Resources.GetColor(Resource.Color.sentron_text, Context.Theme);
                baseColor = Resources.GetColor(Resource.Color.sentron_text, Context.Theme);
                arcColor = Resources.GetColor(Resource.Color.sentron_orange, Context.Theme);
            }

            _paintOuterRing = new Paint
            {
                AntiAlias = true,
                StrokeWidth = width,
                Color = outerColor
            };
            _paintOuterRing.SetStyle(Paint.Style.Stroke);
            int outerMargin = stroke;
            _rectOuterRing = new RectF(outerMargin, outerMargin, _width - outerMargin, _height - outerMargin);

            _paintBaseRing = new Paint
            {
                AntiAlias = true,
                StrokeWidth = stroke,
                Color = baseColor
            };
            _paintBaseRing.SetStyle(Paint.Style.Stroke);

            // Places the base ring inside the outer ring. With stroke 9 and width 6 this is 9 + 3
            // + 4 - 1 = 15, so at 72 px the base ring spans 15 to 57 and the outer ring 9 to 63.
            int baseMargin = outerMargin + (width / 2) + (stroke / 2) - 1;
            _rectBaseRing = new RectF(baseMargin, baseMargin, _width - baseMargin, _height - baseMargin);

            _paintArc = new Paint
            {
                AntiAlias = true,
                StrokeWidth = stroke,
                Color = arcColor
            };
            _paintArc.SetStyle(Paint.Style.Stroke);

            _rectArc = _rectBaseRing;
        }
    }
}
