/*
 * Builds fourteen framed label items, in display order, into a left-to-right flow panel that fills
 * the view and scrolls when they overflow, and routes every click through one shared handler. The
 * handler raises the event with only the clicked item's Tag, so subscribers get the field name
 * string and not the control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Probe_API.CustomView.Measure_Window
{
    /// <summary>
    /// Measure menu of the frozen image. Each item is a label whose Tag is its field name; a click
    /// raises eventMeasureWindowViewClickedHandler with that Tag. MainActivity2 picks the visible
    /// items (StartMeasureWindowView), and the flow panel lays out only those.
    /// </summary>
    public class MeasureWindowView : UserControl
    {
        /// <summary>
        /// Carries the Tag string alone; a subscriber that needs the Label itself must look it up,
        /// and the item's Name equals that same string.
        /// </summary>
        public delegate void MeasureWindowViewClickedHandler(string tag);

        public event MeasureWindowViewClickedHandler eventMeasureWindowViewClickedHandler;

        public Label measureViewItem_clear;
        public Label measureViewItem_ellipse;
        public Label measureViewItem_distance;
        public Label measureViewItem_arrow;
        public Label measureViewItem_mark;
        public Label measureViewItem_angle;
        public Label measureViewItem_polygon;
        public Label measureViewItem_mMeasure;
        public Label measureViewItem_ventricleMeasure;
        public Label measureViewItem_pwMeasureSTHR;
        public Label measureViewItem_pwMeasureRPE;
        public Label measureViewItem_pwMeasurePI;
        public Label measureViewItem_pwMeasureVTI;
        public Label measureViewItem_pwMeasureEARatio;

        /// <summary>
        /// Each item with its margin takes 112 by 72 pixels, so a row of the 800-pixel view holds
        /// at most seven (7 × 112 = 784), and further visible items wrap to a row reached by
        /// scrolling.
        /// </summary>
        private FlowLayoutPanel flowLayoutPanel_measure;

        public MeasureWindowView()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();

            flowLayoutPanel_measure = new FlowLayoutPanel();
            flowLayoutPanel_measure.Name = "flowLayoutPanel_measure";
            flowLayoutPanel_measure.Dock = DockStyle.Fill;
            flowLayoutPanel_measure.FlowDirection = FlowDirection.LeftToRight;
            flowLayoutPanel_measure.AutoScroll = true;
            flowLayoutPanel_measure.BackColor = Color.FromArgb(40, 40, 40);

            measureViewItem_clear = AddItem("measureViewItem_clear", "Clear all");
            measureViewItem_ellipse = AddItem("measureViewItem_ellipse", "Ellipse");
            measureViewItem_distance = AddItem("measureViewItem_distance", "Distance");
            measureViewItem_arrow = AddItem("measureViewItem_arrow", "Arrow");
            measureViewItem_mark = AddItem("measureViewItem_mark", "Mark");
            measureViewItem_angle = AddItem("measureViewItem_angle", "Angle");
            measureViewItem_polygon = AddItem("measureViewItem_polygon", "Polygon");
            measureViewItem_mMeasure = AddItem("measureViewItem_mMeasure", "M measure");
            measureViewItem_ventricleMeasure = AddItem("measureViewItem_ventricleMeasure", "Ventricle");
            measureViewItem_pwMeasureSTHR = AddItem("measureViewItem_pwMeasureSTHR", "Time / HR");
            measureViewItem_pwMeasureRPE = AddItem("measureViewItem_pwMeasureRPE", "RI");
            measureViewItem_pwMeasurePI = AddItem("measureViewItem_pwMeasurePI", "PI");
            measureViewItem_pwMeasureVTI = AddItem("measureViewItem_pwMeasureVTI", "VTI");
            measureViewItem_pwMeasureEARatio = AddItem("measureViewItem_pwMeasureEARatio", "E/A ratio");

            this.Controls.Add(flowLayoutPanel_measure);
            this.BackColor = Color.FromArgb(40, 40, 40);
            this.Size = new Size(800, 120);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Adds one menu item whose Name and Tag are <paramref name="tag"/>.
        /// </summary>
        private Label AddItem(string tag, string text)
        {
            Label item = NewItem(tag, text, MeasureViewItem_Click);
            flowLayoutPanel_measure.Controls.Add(item);
            return item;
        }

        /// <summary>
        /// A framed menu item whose Name and Tag are <paramref name="tag"/>; the bladder menu's
        /// items are made the same way.
        /// </summary>
        internal static Label NewItem(string tag, string text, EventHandler click)
        {
            Label item = new Label();
            item.Name = tag;
            item.Font = new Font(FontFamily.GenericSansSerif, 16f, GraphicsUnit.Pixel);
            item.Tag = tag;
            item.Text = text;
            item.ForeColor = Color.White;
            item.BackColor = Color.Black;
            item.BorderStyle = BorderStyle.FixedSingle;
            item.TextAlign = ContentAlignment.MiddleCenter;
            item.Size = new Size(100, 60);
            item.Margin = new Padding(6);
            item.Cursor = Cursors.Hand;
            item.Click += click;
            return item;
        }

        private void MeasureViewItem_Click(object sender, EventArgs e)
        {
            // The cast assumes the sender's Tag is a string, which NewItem sets for every item
            // made with this handler.
            eventMeasureWindowViewClickedHandler?.Invoke((string)((Control)sender).Tag);
        }
    }
}
