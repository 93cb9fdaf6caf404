// Stand-in for the Android platform API: Android.Graphics and Android.Graphics.Drawables. Nothing is
// drawn. Written from the app's callers.
using Stubs.Platform;

namespace Android.Graphics
{
    public readonly struct Color(int argb)
    {
        public int ToArgb() => argb;
        public static Color ParseColor(string colorString) => ResourceFiles.ParseColor(colorString);
        public static Color Green => new(unchecked((int)0xff00ff00));
        public static Color Gray => new(unchecked((int)0xff888888));
        public static Color White => new(unchecked((int)0xffffffff));
        public override string ToString() => "#" + argb.ToString("x8");
    }

    public class Canvas : Java.Lang.Object
    {
        internal Canvas() { }
        public void DrawArc(RectF oval, float startAngle, float sweepAngle, bool useCenter, Paint paint) { }
        public void DrawText(string text, float x, float y, Paint paint) { }
    }

    [System.Flags] public enum PaintFlags { AntiAlias = 1 }

    public class Paint : Java.Lang.Object
    {
        public Paint() { }
        public Paint(PaintFlags flags) => AntiAlias = (flags & PaintFlags.AntiAlias) != 0;
        public bool AntiAlias { get; set; }
        public Color Color { get; set; }
        public float StrokeWidth { get; set; }
        public float TextSize { get; set; } = 12;
        public float Ascent() => -0.8f * TextSize;
        public float Descent() => 0.2f * TextSize;
        public float MeasureText(string text) => (text?.Length ?? 0) * 0.5f * TextSize;
        public void SetStyle(Style style) { }

        public sealed class Style : Java.Lang.Object
        {
            Style() { }
            public static Style Stroke { get; } = new();
        }
    }

    public static class PorterDuff
    {
        public sealed class Mode : Java.Lang.Object
        {
            Mode() { }
            public static Mode Multiply { get; } = new();
            public static Mode SrcAtop { get; } = new();
        }
    }

    public class RectF(float left, float top, float right, float bottom) : Java.Lang.Object
    {
        public float CenterX() => (left + right) / 2;
        public float CenterY() => (top + bottom) / 2;
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        /// <summary>An animation-list resource gives an AnimationDrawable.</summary>
        internal static Drawable For(int id) => ResourceFiles.IsAnimationDrawable(id) ? new AnimationDrawable() : new Drawable();
        public Drawable Mutate() => this;
        public void SetAlpha(int alpha) { }
        public void SetTint(int tintColor) { }
        public void SetColorFilter(Color color, PorterDuff.Mode mode) { }
    }

    public class AnimationDrawable : Drawable
    {
        public void Start() { }
        public void Stop() { }
    }
}
