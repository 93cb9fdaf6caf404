/*
 * Centers text on (x, y) by subtracting half the measured width from x and the mean of ascent and
 * descent from y.
 */
using Android.Graphics;

namespace SentronA
{
    public static class CanvasExtensions
    {
        public static void DrawTextCentered(this Canvas canvas, string text, float x, float y, Paint paint)
        {
            int iX = (int)(x - paint.MeasureText(text) / 2.0f);
            int iY = (int)(y - (paint.Descent() + paint.Ascent()) / 2);
            canvas.DrawText(text, iX, iY, paint);
        }
    }
}
