using System;
using System.Drawing;
using System.Windows.Forms;

namespace Probe_API.CustomView.AI_Measure
{
    /// <summary>
    /// One item of the AI measure menu: an icon over a label. The on/off state of each AI measure
    /// is kept in the static flags, which MainActivity2 reads into its AI mode. A click on the icon
    /// or the label is raised as this control's Click.
    /// </summary>
    public class AIMeasureViewItem : UserControl
    {
        public static bool isFatMeasureON;
        public static bool isImtMeasureON;
        public static bool isBladderMeasureON;

        public PictureBox pictureBox_ai_item;
        private Label label_ai_item;

        private readonly Listner.AIModeTag modeTag;
        private readonly string offIconPath;

        /// <param name="modeTag">AI measure of this item; its name is the item's Tag.</param>
        /// <param name="text">Label under the icon.</param>
        /// <param name="offIconPath">Icon shown while the measure is off.</param>
        public AIMeasureViewItem(Listner.AIModeTag modeTag, string text, string offIconPath)
        {
            this.modeTag = modeTag;
            this.offIconPath = offIconPath;
            InitializeComponent(text);
        }

        private void InitializeComponent(string text)
        {
            this.SuspendLayout();

            pictureBox_ai_item = new PictureBox();
            pictureBox_ai_item.Name = "pictureBox_ai_item_" + modeTag;
            pictureBox_ai_item.BackgroundImage = Image.FromFile(offIconPath);
            pictureBox_ai_item.BackgroundImageLayout = ImageLayout.Zoom;
            pictureBox_ai_item.Dock = DockStyle.Fill;
            pictureBox_ai_item.Cursor = Cursors.Hand;
            pictureBox_ai_item.Click += (s, e) => OnClick(e);

            label_ai_item = new Label();
            label_ai_item.Name = "label_ai_item_" + modeTag;
            label_ai_item.Font = new Font(FontFamily.GenericSansSerif, 14f, GraphicsUnit.Pixel);
            label_ai_item.Text = text;
            label_ai_item.ForeColor = Color.White;
            label_ai_item.TextAlign = ContentAlignment.MiddleCenter;
            label_ai_item.Dock = DockStyle.Bottom;
            label_ai_item.Height = 24;
            label_ai_item.Cursor = Cursors.Hand;
            label_ai_item.Click += (s, e) => OnClick(e);

            this.Controls.Add(pictureBox_ai_item);
            this.Controls.Add(label_ai_item);
            this.Name = modeTag.ToString();
            this.Tag = modeTag.ToString();
            this.BackColor = Color.Black;
            this.Size = new Size(110, 100);
            this.ResumeLayout(false);
        }

        internal Listner.AIModeTag ModeTag
        {
            get { return modeTag; }
        }

        /// <summary>
        /// State of this item's AI measure, stored in the static flag of its kind.
        /// </summary>
        internal bool IsMeasureON
        {
            get
            {
                switch (modeTag)
                {
                    case Listner.AIModeTag.aiMeasureViewItem_fat_measure:
                        return isFatMeasureON;
                    case Listner.AIModeTag.aiMeasureViewItem_imt_measure:
                        return isImtMeasureON;
                    case Listner.AIModeTag.aiMeasureViewItem_bladder_measure:
                        return isBladderMeasureON;
                    default:
                        return false;
                }
            }
            set
            {
                switch (modeTag)
                {
                    case Listner.AIModeTag.aiMeasureViewItem_fat_measure:
                        isFatMeasureON = value;
                        break;
                    case Listner.AIModeTag.aiMeasureViewItem_imt_measure:
                        isImtMeasureON = value;
                        break;
                    case Listner.AIModeTag.aiMeasureViewItem_bladder_measure:
                        isBladderMeasureON = value;
                        break;
                }
            }
        }

        /// <summary>
        /// Turns this item's measure off and shows its off icon.
        /// </summary>
        internal void SetOff()
        {
            IsMeasureON = false;
            pictureBox_ai_item.BackgroundImage = Image.FromFile(offIconPath);
        }
    }
}
