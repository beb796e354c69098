/*
 * Draws a bar that fills from left to right in proportion to Value within Minimum..Maximum. Each
 * property setter stores its value and calls Invalidate, so the next OnPaint redraws the fill, the
 * border and the optional percentage from the current fields.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CustomProgressBar
{
    /// <summary>
    /// A flat progress bar: the filled share of its width in ProgressBarColor inside a
    /// ProgressBarBorderColor border, with the percentage in ProgressFont when PercentageVisible.
    /// </summary>
    public class CustomProgressBar : Control
    {
        int minimum = 0;
        int maximum = 100;
        int value = 0;
        bool percentageVisible = true;
        Color progressBarColor = Color.Green;
        Color progressBarBorderColor = Color.Black;
        Font progressFont = new Font("Arial", 10F);

        public CustomProgressBar()
        {
            // UserPaint gives all drawing to OnPaint. ResizeRedraw repaints the whole control
            // after a resize, so the fill width follows Width. SupportsTransparentBackColor allows
            // a transparent BackColor.
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        }

        public int Minimum
        {
            get { return minimum; }
            // Setting Minimum or Maximum does not re-check Value against the new range; OnPaint
            // handles a range of zero or less by drawing no fill and no text.
            set { minimum = value; Invalidate(); }
        }

        public int Maximum
        {
            get { return maximum; }
            set { maximum = value; Invalidate(); }
        }

        /// <summary>
        /// Like ProgressBar.Value, a value outside Minimum..Maximum throws.
        /// </summary>
        public int Value
        {
            get { return value; }
            set
            {
                if (value < minimum || value > maximum)
                    throw new ArgumentOutOfRangeException("Value", value, "Value must lie between Minimum and Maximum.");
                this.value = value;
                Invalidate();
            }
        }

        public bool PercentageVisible
        {
            get { return percentageVisible; }
            set { percentageVisible = value; Invalidate(); }
        }

        public Color ProgressBarColor
        {
            get { return progressBarColor; }
            set { progressBarColor = value; Invalidate(); }
        }

        public Color ProgressBarBorderColor
        {
            get { return progressBarBorderColor; }
            set { progressBarBorderColor = value; Invalidate(); }
        }

        public Font ProgressFont
        {
            get { return progressFont; }
            set { progressFont = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int range = maximum - minimum;
            // The fill sits inside the one-pixel border, so it spans Width - 2, and the long cast
            // keeps the product within range. Example: Width 202, range 0..100 and Value 25 give
            // 200 * 25 / 100 = 50 pixels, starting at x = 1.
            int filled = range > 0 ? (int)((long)(Width - 2) * (value - minimum) / range) : 0;
            using (SolidBrush brush = new SolidBrush(progressBarColor))
            {
                e.Graphics.FillRectangle(brush, 1, 1, filled, Height - 2);
            }
            using (Pen pen = new Pen(progressBarBorderColor))
            {
                // Drawn after the fill so the border lies on top of it.
                e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
            }
            if (percentageVisible && range > 0)
            {
                // Integer division truncates, so Value 2 in a range of 0..3 shows 66%. The text
                // uses ForeColor, not ProgressBarColor.
                TextRenderer.DrawText(e.Graphics, (100 * (value - minimum) / range) + "%", progressFont,
                                      ClientRectangle, ForeColor,
                                      TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }
    }
}
