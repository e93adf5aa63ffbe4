using System;
using System.Drawing;
using System.Windows.Forms;

namespace Probe_API.CustomView.AI_Measure
{
    /// <summary>
    /// AI measure menu with the fat, IMT and bladder items. A click toggles the item's measure,
    /// turns the other measures off, and raises eventAIMeasureViewClickedHandler with the item's
    /// Tag (its Listner.AIModeTag name) and its new state. MainActivity2 opens the menu only from
    /// the AI item of FreezeLeftView, which it shows for a licensed preset only.
    /// </summary>
    public class AIMeasureView : UserControl
    {
        public delegate void AIMeasureViewClickedHandler(string tag, bool isAIMeasureON);

        public event AIMeasureViewClickedHandler eventAIMeasureViewClickedHandler;

        public FlowLayoutPanel flowLayoutPanel_ai_measure;
        public AIMeasureViewItem aiMeasureViewItem_fat_measure;
        public AIMeasureViewItem aiMeasureViewItem_imt_measure;
        public AIMeasureViewItem aiMeasureViewItem_bladder_measure;

        public AIMeasureView()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();

            flowLayoutPanel_ai_measure = new FlowLayoutPanel();
            flowLayoutPanel_ai_measure.Name = "flowLayoutPanel_ai_measure";
            flowLayoutPanel_ai_measure.Dock = DockStyle.Fill;
            flowLayoutPanel_ai_measure.FlowDirection = FlowDirection.LeftToRight;
            flowLayoutPanel_ai_measure.BackColor = Color.FromArgb(40, 40, 40);

            aiMeasureViewItem_fat_measure = AddItem(new AIMeasureViewItem(
                Listner.AIModeTag.aiMeasureViewItem_fat_measure, "Fat",
                "Resource/AI/Fat Measure/ic_icon_fat_measure.png"));
            aiMeasureViewItem_imt_measure = AddItem(new AIMeasureViewItem(
                Listner.AIModeTag.aiMeasureViewItem_imt_measure, "IMT",
                "Resource/AI/IMT Measure/icon - IMT Measure.png"));
            aiMeasureViewItem_bladder_measure = AddItem(new AIMeasureViewItem(
                Listner.AIModeTag.aiMeasureViewItem_bladder_measure, "Bladder",
                "Resource/AI/Bladder Measure/ic_bladderMeasure_off_0.png"));

            this.Controls.Add(flowLayoutPanel_ai_measure);
            this.BackColor = Color.FromArgb(40, 40, 40);
            this.Size = new Size(600, 120);
            this.ResumeLayout(false);
        }

        private AIMeasureViewItem AddItem(AIMeasureViewItem item)
        {
            item.Margin = new Padding(6);
            item.Click += AIMeasureViewItem_Click;
            flowLayoutPanel_ai_measure.Controls.Add(item);
            return item;
        }

        private AIMeasureViewItem GetItem(Listner.AIModeTag tag)
        {
            switch (tag)
            {
                case Listner.AIModeTag.aiMeasureViewItem_fat_measure:
                    return aiMeasureViewItem_fat_measure;
                case Listner.AIModeTag.aiMeasureViewItem_imt_measure:
                    return aiMeasureViewItem_imt_measure;
                case Listner.AIModeTag.aiMeasureViewItem_bladder_measure:
                    return aiMeasureViewItem_bladder_measure;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Shows or hides the item of <paramref name="tag"/>; the flow panel closes the gap of a
        /// hidden item.
        /// </summary>
        public void SetAIMeasureVisibility(Listner.AIModeTag tag, bool visible)
        {
            AIMeasureViewItem item = GetItem(tag);
            if (item != null)
            {
                item.Visible = visible;
            }
        }

        /// <summary>
        /// Turns off every AI measure except the one of <paramref name="tag"/> and shows their off
        /// icons. aiMeasureViewItem_none_measure turns them all off.
        /// </summary>
        public void ClearAIMeasure(Listner.AIModeTag tag)
        {
            foreach (AIMeasureViewItem item in new AIMeasureViewItem[] {
                aiMeasureViewItem_fat_measure, aiMeasureViewItem_imt_measure, aiMeasureViewItem_bladder_measure })
            {
                if (item.ModeTag != tag)
                {
                    item.SetOff();
                }
            }
        }

        private void AIMeasureViewItem_Click(object sender, EventArgs e)
        {
            AIMeasureViewItem item = (AIMeasureViewItem)sender;
            bool isAIMeasureON = !item.IsMeasureON;
            // Only one AI measure runs at a time.
            ClearAIMeasure(item.ModeTag);
            item.IsMeasureON = isAIMeasureON;
            eventAIMeasureViewClickedHandler?.Invoke((string)item.Tag, isAIMeasureON);
        }
    }
}
