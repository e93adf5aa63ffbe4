/*
 * Builds one image pane in code: a black surface for the image, with the preset button, small body
 * mark and cine bar layered over it, all three hidden at first. The fields are public or internal
 * so the image view can size and place the surface, show the overlays and drive the cine bar
 * through UpdateTrackerBar.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Probe_API.CustomView.Bodymark;

namespace Probe_API
{
    /// <summary>
    /// What one image pane holds: the surface the image is painted on (us_image_full, which the
    /// pane's Zoom sizes and places), the preset button (pictureBox_BP), the small body mark and
    /// the cine bar shown while frozen.
    /// </summary>
    public class UsImageFull : UserControl
    {
        public PictureBox us_image_full;
        public PictureBox pictureBox_BP;
        public BodymarkView mBodymarkView;
        /// <summary>
        /// A frame position and a frame count; they reach the track bar only when UpdateTrackerBar
        /// runs.
        /// </summary>
        public int tracker_bar_Value;
        public int tracker_bar_Maximum;

        internal Panel panel_cine;
        internal TrackBar trackBar_cine;
        internal Button button_cine_left;
        internal Button button_cine_right;

        public UsImageFull()
        {
            Name = "mUsImageFull";
            BackColor = Color.Black;
            Dock = DockStyle.Fill;

            // No size or dock is set: the surface's bounds come from the pane's zoom, and its Left
            // and Top go negative when the image is zoomed past the pane.
            us_image_full = new PictureBox();
            us_image_full.Name = "us_image_full";
            us_image_full.BackColor = Color.Black;
            Controls.Add(us_image_full);

            pictureBox_BP = new PictureBox();
            pictureBox_BP.Name = "pictureBox_BP";
            pictureBox_BP.Size = new Size(48, 48);
            pictureBox_BP.Location = new Point(8, 8);
            // The path is relative to the working directory, which Main sets to the exe's folder.
            pictureBox_BP.BackgroundImage = Image.FromFile("Resource/icon_preset.png");
            pictureBox_BP.BackgroundImageLayout = ImageLayout.Zoom;
            pictureBox_BP.BackColor = Color.FromArgb(60, 60, 60);
            pictureBox_BP.Cursor = Cursors.Hand;
            pictureBox_BP.Visible = false;
            Controls.Add(pictureBox_BP);
            // Each control added later goes behind the earlier ones, so the overlays are lifted
            // above the surface.
            pictureBox_BP.BringToFront();

            mBodymarkView = new BodymarkView();
            mBodymarkView.InitialLayout(BodymarkView.BODYMARK_SMALL_VIEW);
            mBodymarkView.Location = new Point(8, 64);
            mBodymarkView.Visible = false;
            Controls.Add(mBodymarkView);
            mBodymarkView.BringToFront();

            panel_cine = new Panel();
            panel_cine.Name = "panel_cine";
            panel_cine.Dock = DockStyle.Top;
            panel_cine.Height = 40;
            panel_cine.BackColor = Color.FromArgb(40, 40, 40);
            button_cine_left = new Button();
            button_cine_left.Name = "button_cine_left";
            button_cine_left.Text = "<";
            button_cine_left.ForeColor = Color.White;
            button_cine_left.FlatStyle = FlatStyle.Flat;
            button_cine_left.Dock = DockStyle.Left;
            button_cine_left.Width = 40;
            button_cine_right = new Button();
            button_cine_right.Name = "button_cine_right";
            button_cine_right.Text = ">";
            button_cine_right.ForeColor = Color.White;
            button_cine_right.FlatStyle = FlatStyle.Flat;
            button_cine_right.Dock = DockStyle.Right;
            button_cine_right.Width = 40;
            trackBar_cine = new TrackBar();
            trackBar_cine.Name = "trackBar_cine";
            trackBar_cine.Dock = DockStyle.Fill;
            trackBar_cine.TickStyle = TickStyle.None;
            trackBar_cine.Minimum = 0;
            // Docking is laid out from the back of the z-order, so the two buttons added after the
            // filling track bar take the edges first and the track bar fills the middle.
            panel_cine.Controls.Add(trackBar_cine);
            panel_cine.Controls.Add(button_cine_left);
            panel_cine.Controls.Add(button_cine_right);
            panel_cine.Visible = false;
            Controls.Add(panel_cine);
            panel_cine.BringToFront();
        }

        /// <summary>
        /// Puts the cine bar on frame tracker_bar_Value of tracker_bar_Maximum frames.
        /// </summary>
        internal void UpdateTrackerBar()
        {
            // A count of N frames gives positions 0 to N-1, and the value is clamped because
            // TrackBar rejects one outside its range; e.g. count 50 and value 60 put the bar on
            // 49.
            trackBar_cine.Maximum = Math.Max(0, tracker_bar_Maximum - 1);
            trackBar_cine.Value = Math.Max(0, Math.Min(tracker_bar_Value, trackBar_cine.Maximum));
        }
    }
}
