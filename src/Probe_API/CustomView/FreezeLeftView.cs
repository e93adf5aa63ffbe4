/*
 * Builds six clickable items in one column of a top-down flow panel that fills the view, and turns
 * each click into an event whose sender is the view, not the icon or label clicked. Only the AI
 * item's controls are kept in public fields, through AddItem's out parameters, so the caller can
 * show them; the other items' controls are discarded after being added.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Probe_API.CustomView
{
    /// <summary>
    /// Panel shown on the left while the image is frozen: Measure, Save image, Annotation,
    /// Body mark, Make video and AI measure, each an icon over a label. A click on either part of
    /// an item raises that item's event.
    /// </summary>
    public class FreezeLeftView : UserControl
    {
        public delegate void FreezeLeftViewMeasureClickHandler(object sender, EventArgs e);
        public delegate void FreezeLeftViewSaveImageClickHandler(object sender, EventArgs e);
        public delegate void FreezeLeftViewAnnotClickHandler(object sender, EventArgs e);
        public delegate void FreezeLeftViewBodyMarkClickHandler(object sender, EventArgs e);
        public delegate void FreezeLeftViewMakeVideoClickHandler(object sender, EventArgs e);
        public delegate void FreezeLeftViewAiMeasureClickHandler(object sender, EventArgs e);

        public event FreezeLeftViewMeasureClickHandler eventFreezeLeftViewMeasureClickHandler;
        public event FreezeLeftViewSaveImageClickHandler eventFreezeLeftViewSaveImageClickHandler;
        public event FreezeLeftViewAnnotClickHandler eventFreezeLeftViewAnnotClickHandler;
        public event FreezeLeftViewBodyMarkClickHandler eventFreezeLeftViewBodyMarkClickHandler;
        public event FreezeLeftViewMakeVideoClickHandler eventFreezeLeftViewMakeVideoClickHandler;
        public event FreezeLeftViewAiMeasureClickHandler eventFreezeLeftViewAiMeasureClickHandler;

        /// <summary>
        /// Icon and label of the AI measure item. Both start hidden: MainActivity2 shows them only
        /// for a licensed preset (UIShowForAI).
        /// </summary>
        public PictureBox pictureBox_ai_measure;
        public Label label_ai_measure;

        private FlowLayoutPanel flowLayoutPanel_items;

        /// <summary>
        /// Each item takes 48 + 24 + 12 = 84 pixels, so the six fill the 504-pixel height set in
        /// InitializeComponent; while the AI item is hidden the flow panel skips it, leaving 84
        /// pixels empty at the bottom at that height.
        /// </summary>
        private const int IconHeight = 48;
        private const int LabelHeight = 24;
        private const int ItemGap = 12;

        public FreezeLeftView()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.BackColor = Color.Black;
            this.Size = new Size(120, 6 * (IconHeight + LabelHeight + ItemGap));

            flowLayoutPanel_items = new FlowLayoutPanel();
            flowLayoutPanel_items.Name = "flowLayoutPanel_freeze_items";
            flowLayoutPanel_items.Dock = DockStyle.Fill;
            flowLayoutPanel_items.FlowDirection = FlowDirection.TopDown;
            flowLayoutPanel_items.WrapContents = false;
            flowLayoutPanel_items.BackColor = Color.Black;

            AddItem("Resource/Freeze/ic_measure.png", "Measure",
                (s, e) => eventFreezeLeftViewMeasureClickHandler?.Invoke(this, e), out _, out _);
            AddItem("Resource/Freeze/ic_save_image.png", "Save image",
                (s, e) => eventFreezeLeftViewSaveImageClickHandler?.Invoke(this, e), out _, out _);
            AddItem("Resource/Freeze/ic_annotation.png", "Annotation",
                (s, e) => eventFreezeLeftViewAnnotClickHandler?.Invoke(this, e), out _, out _);
            AddItem("Resource/Freeze/ic_bodymark.png", "Body mark",
                (s, e) => eventFreezeLeftViewBodyMarkClickHandler?.Invoke(this, e), out _, out _);
            AddItem("Resource/Freeze/ic_make_video.png", "Make video",
                (s, e) => eventFreezeLeftViewMakeVideoClickHandler?.Invoke(this, e), out _, out _);
            AddItem("Resource/AI/ic_AIMeasure_off.png", "AI Measure (OFF)",
                (s, e) => eventFreezeLeftViewAiMeasureClickHandler?.Invoke(this, e), out pictureBox_ai_measure, out label_ai_measure);
            pictureBox_ai_measure.Visible = false;
            label_ai_measure.Visible = false;

            this.Controls.Add(flowLayoutPanel_items);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Adds one item as an icon followed by its label, both raising <paramref name="click"/>.
        /// </summary>
        private void AddItem(string iconPath, string text, EventHandler click, out PictureBox icon, out Label label)
        {
            // Sized from this.Width, which is already 120 because InitializeComponent sets the
            // view's size first; OnResize later changes only the width.
            icon = new PictureBox();
            icon.Name = "pictureBox_freeze_" + text;
            // The path is relative to the working directory, and Image.FromFile throws if the file
            // is missing or not an image, which aborts the constructor.
            icon.BackgroundImage = Image.FromFile(iconPath);
            icon.BackgroundImageLayout = ImageLayout.Zoom;
            icon.Size = new Size(this.Width, IconHeight);
            // The gap is the icon's top margin and the label has none, so each label sits directly
            // under its icon and items are 12 pixels apart.
            icon.Margin = new Padding(0, ItemGap, 0, 0);
            icon.Cursor = Cursors.Hand;
            icon.Click += click;

            label = new Label();
            label.Name = "label_freeze_" + text;
            label.Font = new Font(FontFamily.GenericSansSerif, 14f, GraphicsUnit.Pixel);
            label.Text = text;
            label.ForeColor = Color.White;
            label.TextAlign = ContentAlignment.MiddleCenter;
            label.Size = new Size(this.Width, LabelHeight);
            label.Margin = new Padding(0);
            label.Cursor = Cursors.Hand;
            label.Click += click;

            flowLayoutPanel_items.Controls.Add(icon);
            flowLayoutPanel_items.Controls.Add(label);
        }

        /// <summary>
        /// Keeps every icon and label as wide as the panel, so they stay centred when the caller
        /// resizes the view.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Setting the size in InitializeComponent raises a resize before the flow panel
            // exists, and this check lets that first call pass.
            if (flowLayoutPanel_items == null)
            {
                return;
            }
            int width = flowLayoutPanel_items.ClientSize.Width;
            foreach (Control c in flowLayoutPanel_items.Controls)
            {
                c.Width = width;
            }
        }
    }
}
