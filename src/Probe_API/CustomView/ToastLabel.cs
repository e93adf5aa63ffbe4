/*
 * Shows a short message on a dark label with rounded corners that fades and then hides itself.
 * ShowToast resets the fade, fits the height to the text and starts a 100 ms timer. Each tick
 * repaints at the current alpha and lowers it; once alpha drops below 200, the tick hides the
 * label and stops the timer.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Probe_API.CustomView
{
    public class ToastLabel : Label
    {
        public int CornerRadius
        {
            get
            {
                return cornerRadius;
            }
            set
            {
                cornerRadius = value;
                // Repainting makes OnPaint rebuild the clipping region with the new radius.
                Invalidate();
            }
        }

        private int cornerRadius = 15;

        private int alpha = 255;

        /**
         * Toast효과 표현을 위한 Timer
         */
        private Timer timer = new Timer();

        public ToastLabel()
        {
            timer.Interval = 100;
            timer.Tick += new EventHandler(timer_toast_Tick);
        }

        public void ShowToast(string message)
        {
            alpha = 255;
            Text = message;
            // Height follows the wrapped text at the current Width, and Width stays as it is.
            Height = this.GetPreferredSize(new Size(Width, 0)).Height;
            this.ForeColor = Color.White;
            this.Visible = true;
            timer.Start();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            GraphicsPath path = new GraphicsPath();
            path.AddArc(0, 0, cornerRadius * 2, cornerRadius * 2, 180, 90);
            path.AddArc(this.Width - cornerRadius * 2, 0, cornerRadius * 2, cornerRadius * 2, 270, 90);
            path.AddArc(this.Width - cornerRadius * 2, this.Height - cornerRadius * 2, cornerRadius * 2, cornerRadius * 2, 0, 90);
            path.AddArc(0, this.Height - cornerRadius * 2, cornerRadius * 2, cornerRadius * 2, 90, 90);
            path.CloseFigure();
            // The region is rebuilt from the four corner arcs on every paint, so a change of size
            // or radius shows on the next paint.
            this.Region = new Region(path);
            path.Dispose();
            base.OnPaint(e);
        }

        /**
         * 작은 Toast 표시
         */
        private void timer_toast_Tick(object sender, EventArgs e)
        {
            this.BackColor = Color.FromArgb(alpha, Color.FromArgb(90, 90, 90));
            this.ForeColor = Color.FromArgb(alpha, alpha, alpha);
            this.BringToFront();
            // Alpha falls from 255 to 220 in steps of 5, then to 215, 200 and 185. The eleventh
            // tick, about 1.1 s in, paints at 185 and hides the label.
            if (alpha >= 200)
            {
                if (alpha >= 220)
                {
                    alpha -= 5;

                }
                else
                {
                    alpha -= 15;
                }
                if (alpha < 0)
                    alpha = 0;

            }
            else
            {
                this.Visible = false;
                timer.Stop();
            }
        }



    }
}
