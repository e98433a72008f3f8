/*
 * Four shades around one base colour for bevelled drawing: Light and Lighter mix in white, Dark
 * and Darker mix in black. Morph mixes two colours: Morph(0.2f, a, b) is 80% a and 20% b.
 */
using System.Drawing;

namespace PelveRex.userControl.ProgressBar
{
    public class ColorRange
    {
        private Color baseColor;

        public ColorRange(Color color)
        {
            baseColor = color;
        }

        public Color BaseColor { get { return baseColor; } }
        public Color Light { get { return Morph(0.3f, baseColor, Color.White); } }
        public Color Lighter { get { return Morph(0.6f, baseColor, Color.White); } }
        public Color Dark { get { return Morph(0.3f, baseColor, Color.Black); } }
        public Color Darker { get { return Morph(0.6f, baseColor, Color.Black); } }

        public static Color Morph(float amount, Color from, Color to)
        {
            return Color.FromArgb(
                (int)(from.A + (to.A - from.A) * amount),
                (int)(from.R + (to.R - from.R) * amount),
                (int)(from.G + (to.G - from.G) * amount),
                (int)(from.B + (to.B - from.B) * amount));
        }
    }
}
