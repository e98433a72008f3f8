/*
 * A thin bar showing how much of a phone store is used: SetValues takes the total and the used
 * size (bytes or any unit) and fills that share of the bar in blue over a light ground. A total of
 * 0 or less shows an empty bar.
 */
using System.Drawing;

namespace PelveRex.userControl.ProgressBar
{
    public class ProgressBarStatic : ProgressBarEx
    {
        public ProgressBarStatic(long sum, long used)
        {
            GradientBackgroundPainter ground = new GradientBackgroundPainter();
            ground.TopColor = Color.FromArgb(253, 253, 253);
            ground.BottomColor = Color.FromArgb(211, 220, 226);
            BackgroundPainter = ground;

            PlainBorderPainter border = new PlainBorderPainter();
            border.Color = Color.FromArgb(90, 143, 174);
            BorderPainter = border;

            ProgressPainter = new PlainProgressPainter(Color.FromArgb(90, 143, 174));
            Minimum = 0;
            Maximum = 1000;
            SetValues(sum, used);
        }

        /// <summary>
        /// Shows used out of sum, in thousandths: SetValues(8, 2) fills a quarter of the bar.
        /// </summary>
        public void SetValues(long sum, long used)
        {
            Value = sum > 0 ? (int)(used * 1000 / sum) : 0;
        }
    }
}
