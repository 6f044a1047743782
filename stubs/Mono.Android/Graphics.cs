// Stand-in for Mono.Android's Android.Graphics: colours are real, drawing is a no-op (nothing is shown here).
using System;

namespace Android.Graphics
{
    public struct Color
    {
        readonly int _argb;

        Color(int argb) { _argb = argb; }

        public static Color Transparent => default;
        public static Color Argb(int alpha, int red, int green, int blue) => new Color((alpha & 255) << 24 | (red & 255) << 16 | (green & 255) << 8 | (blue & 255));
        public static int GetAlphaComponent(int color) => (color >> 24) & 255;
        public int ToArgb() => _argb;

        public static explicit operator int(Color color) => color._argb;
        public static bool operator ==(Color left, Color right) => left._argb == right._argb;
        public static bool operator !=(Color left, Color right) => left._argb != right._argb;
        public override bool Equals(object obj) => obj is Color color && color == this;
        public override int GetHashCode() => _argb;
    }

    public class Canvas
    {
        public void DrawRect(RectF rect, Paint paint) { }
        public void DrawRoundRect(RectF rect, float rx, float ry, Paint paint) { }
    }

    public class Bitmap { }

    public class Paint
    {
        public Color Color { get; set; }
        public float StrokeWidth { get; set; }
        public bool AntiAlias { get; set; }
        /// <summary>
        /// This stub ignores the style, unlike Android, where it decides whether the paint fills,
        /// strokes or does both.
        /// </summary>
        public void SetStyle(Style style) { }
        public Shader SetShader(Shader shader) => shader;

        public sealed class Style { public static readonly Style Stroke = new Style(); }
    }

    public class Shader : IDisposable
    {
        public void Dispose() { }

        public sealed class TileMode { public static readonly TileMode Clamp = new TileMode(); }
    }

    public class LinearGradient : Shader
    {
        public LinearGradient(float x0, float y0, float x1, float y1, int[] colors, float[] positions, TileMode tile) { }
    }

    public class RectF
    {
        public float Left { get; set; }
        public float Top { get; set; }
        public float Right { get; set; }
        public float Bottom { get; set; }
        public float Width() => Right - Left;
        public bool Contains(float x, float y) => Left < Right && Top < Bottom && x >= Left && x < Right && y >= Top && y < Bottom;
    }

    public class Point
    {
        public Point() { }
        public Point(int x, int y) { X = x; Y = y; }
        public int X { get; set; }
        public int Y { get; set; }
    }

    public class PorterDuff
    {
        public sealed class Mode { public static readonly Mode Src = new Mode(); }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable { }

    public class GradientDrawable : Drawable
    {
        /// <summary>
        /// This stub drops the colours, while Android uses them as the drawable's gradient.
        /// </summary>
        public void SetColors(int[] colors) { }
    }
}
