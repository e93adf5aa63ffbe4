using System;
using System.Drawing;
using System.Windows.Forms;
using Probe_API.CustomView.Measure_Window;

namespace Probe_API.CustomView.BladderMeas
{
    /// <summary>
    /// Bladder measure menu: add a mark on the L or R view, or clear. A click raises
    /// eventBladderMeasClickedHandler with the item's Tag.
    /// </summary>
    public class BladderMeasView : UserControl
    {
        public delegate void BladderMeasClickedHandler(string tag);

        public event BladderMeasClickedHandler eventBladderMeasClickedHandler;

        private FlowLayoutPanel flowLayoutPanel_bladder_meas;

        public BladderMeasView()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();

            flowLayoutPanel_bladder_meas = new FlowLayoutPanel();
            flowLayoutPanel_bladder_meas.Name = "flowLayoutPanel_bladder_meas";
            flowLayoutPanel_bladder_meas.Dock = DockStyle.Fill;
            flowLayoutPanel_bladder_meas.FlowDirection = FlowDirection.LeftToRight;
            flowLayoutPanel_bladder_meas.BackColor = Color.FromArgb(40, 40, 40);

            AddItem("bladderMeasViewItem_clear", "Clear all");
            AddItem("bladderMeasViewItem_L", "L");
            AddItem("bladderMeasViewItem_R", "R");

            this.Controls.Add(flowLayoutPanel_bladder_meas);
            this.BackColor = Color.FromArgb(40, 40, 40);
            this.Size = new Size(340, 120);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Adds one menu item whose Name and Tag are <paramref name="tag"/>.
        /// </summary>
        private void AddItem(string tag, string text)
        {
            flowLayoutPanel_bladder_meas.Controls.Add(MeasureWindowView.NewItem(tag, text, BladderMeasViewItem_Click));
        }

        private void BladderMeasViewItem_Click(object sender, EventArgs e)
        {
            eventBladderMeasClickedHandler?.Invoke((string)((Control)sender).Tag);
        }
    }
}
