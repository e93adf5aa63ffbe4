using System;
using System.Drawing;
using System.Windows.Forms;

namespace Probe_API.CustomView.BladderMeas
{
    /// <summary>
    /// Prompt MainActivity2 shows when Freeze is pressed in the live dual bladder layout: the 2nd
    /// (longitudinal) image must be captured with the bladder button first. A click closes it.
    /// </summary>
    public class BladderMeasSave2ndImage : UserControl
    {
        private Label label_message;

        public BladderMeasSave2ndImage()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();

            label_message = new Label();
            label_message.Name = "label_bladder_2nd_image";
            label_message.Font = new Font(FontFamily.GenericSansSerif, 16f, GraphicsUnit.Pixel);
            label_message.Dock = DockStyle.Fill;
            label_message.Text = "Capture the 2nd image (Longitudinal view) with the bladder button before freezing."
                + Environment.NewLine + Environment.NewLine + "Click to close";
            label_message.ForeColor = Color.White;
            label_message.TextAlign = ContentAlignment.MiddleCenter;
            label_message.Click += (s, e) => Hide();

            this.Controls.Add(label_message);
            this.BackColor = Color.FromArgb(40, 40, 40);
            this.BorderStyle = BorderStyle.FixedSingle;
            this.Size = new Size(500, 160);
            this.ResumeLayout(false);
        }
    }
}
