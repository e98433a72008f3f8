/*
 * A run of count shades of one colour for painting a bar row by row. The first shade is the colour
 * mixed with 60% white, and each next one keeps factor of the white of the one before, so with
 * factor 0.95 the run darkens slowly towards the colour. fromPale false turns the run around.
 */
using System;
using System.Drawing;

namespace PelveRex.userControl.ProgressBar
{
    public class ColorSet
    {
        private Color[] colors;

        public ColorSet(bool fromPale, Color color, float factor, int count)
        {
            colors = new Color[Math.Max(count, 1)];
            float white = 0.6f;
            for (int i = 0; i < colors.Length; i++)
            {
                colors[fromPale ? i : colors.Length - 1 - i] = ColorRange.Morph(white, color, Color.White);
                white *= factor;
            }
        }

        public Color[] Colors { get { return colors; } }
    }
}
