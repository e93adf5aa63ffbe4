using System.Drawing;
using System.Windows.Forms;

namespace Probe_API.CustomView
{
    /// <summary>
    /// Imaging mode button (B, M, CF, PD, PW). Besides being enabled or not, it shows its state by
    /// the font style, a border and the text colour: the current mode is bold with a green border
    /// and text, the others have a border in the background colour.
    /// </summary>
    public class ModeButton : Button
    {
        private Color borderColor = Color.Empty;

        /// <summary>
        /// Sets whether <paramref name="button"/> can be clicked and how it looks: its font takes
        /// <paramref name="fontStyle"/>, its border <paramref name="borderColor"/> and its text
        /// <paramref name="foreColor"/>.
        /// </summary>
        public void SetModeControlEnabled(ModeButton button, bool enabled, FontStyle fontStyle, Color borderColor, Color foreColor)
        {
            button.Enabled = enabled;
            button.Font = new Font(button.Font, fontStyle);
            button.ForeColor = foreColor;
            button.borderColor = borderColor;
            button.Invalidate();
        }

        /// <summary>
        /// Draws the border over the button's own painting, FlatAppearance.BorderSize pixels wide.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int width = FlatAppearance.BorderSize;
            if (borderColor == Color.Empty || width <= 0)
            {
                return;
            }
            using (Pen pen = new Pen(borderColor, width))
            {
                pen.Alignment = System.Drawing.Drawing2D.PenAlignment.Inset;
                e.Graphics.DrawRectangle(pen, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
            }
        }
    }
}
