using System;
using System.Drawing;
using System.Windows.Forms;

namespace Probe_API.CustomView
{
    /// <summary>
    /// The value bar of the control panel. SetParam fills it with a title, the values the bar
    /// offers and the current value; moving the thumb raises
    /// eventControlSeekBarSetClickedHandlerClick with the value chosen, which MainActivity2 sends
    /// to the probe by the title in label_name.
    /// </summary>
    public class ControlSeekBar : UserControl
    {
        public delegate void ControlSeekBarCloseClickedHandler(object sender, EventArgs e);
        public delegate void ControlSeekBarSetClickedHandler(object sender, EventArgs e, float data);

        public event ControlSeekBarCloseClickedHandler eventControlSeekBarCloseClickedHandlerClick;
        public event ControlSeekBarSetClickedHandler eventControlSeekBarSetClickedHandlerClick;

        /// <summary>
        /// Title and current value with its unit, e.g. "Gain : 50" or "Freq : 5 MHz". The handler
        /// of the value event tells the parameters apart by this text and may rewrite it.
        /// </summary>
        public Label label_name;

        /// <summary>
        /// Set by the bar while the thumb is being dragged: the value event is then only for the
        /// label, and the value is sent once more with the flag cleared when the mouse is released.
        /// Handlers of costly parameters clear it themselves after updating the label.
        /// </summary>
        public bool isOnlyMoveToChangeLabel;

        /// <summary>
        /// False while the caller is setting the bar up: SetParam then only places the thumb. When
        /// true, SetParam also raises the value event, so a bar that is already live (the caller
        /// sets this after its first SetParam) sends the value it is moved back to.
        /// </summary>
        public bool isInitial;

        private Button button_close;
        private TrackBar trackBar_value;

        private string title = "";
        private string unit = "";
        private float[] values = new float[0];
        private bool isDragging;
        private bool isMovedWhileDragging;

        public ControlSeekBar()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // MainActivity2 keeps the bar open only while the active control has this name.
            this.Name = "ControlSeekBar";
            // The font is in pixels; MainActivity2's ResizeControl scales it with the form.
            this.Font = new Font(this.Font.FontFamily, 20f, GraphicsUnit.Pixel);
            this.BackColor = Color.FromArgb(40, 40, 40);
            this.Size = new Size(600, 90);

            label_name = new Label();
            label_name.Name = "ControlSeekBar_label_name";
            label_name.ForeColor = Color.White;
            label_name.TextAlign = ContentAlignment.MiddleLeft;
            label_name.Location = new Point(10, 5);
            label_name.Size = new Size(530, 30);
            label_name.Anchor = AnchorStyles.Top | AnchorStyles.Left;

            button_close = new Button();
            button_close.Name = "ControlSeekBar_button_close";
            button_close.Text = "X";
            // A smaller font than the bar's: a button draws no text that does not fit inside it.
            button_close.Font = new Font(this.Font.FontFamily, 14f, FontStyle.Bold, GraphicsUnit.Pixel);
            button_close.ForeColor = Color.White;
            button_close.FlatStyle = FlatStyle.Flat;
            button_close.FlatAppearance.BorderSize = 0;
            button_close.Location = new Point(550, 3);
            button_close.Size = new Size(40, 34);
            button_close.Click += (s, e) => eventControlSeekBarCloseClickedHandlerClick?.Invoke(this, e);

            trackBar_value = new TrackBar();
            // Named like the bar, so the bar stays open whichever of the two counts as active.
            trackBar_value.Name = "ControlSeekBar";
            trackBar_value.AutoSize = false;
            trackBar_value.TickStyle = TickStyle.None;
            // A click beside the thumb moves it one value, as the arrow keys do.
            trackBar_value.LargeChange = 1;
            trackBar_value.Location = new Point(10, 40);
            trackBar_value.Size = new Size(580, 40);
            trackBar_value.Scroll += trackBar_value_Scroll;
            trackBar_value.MouseDown += trackBar_value_MouseDown;
            trackBar_value.MouseUp += trackBar_value_MouseUp;

            this.Controls.Add(label_name);
            this.Controls.Add(button_close);
            this.Controls.Add(trackBar_value);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Shows <paramref name="title"/> with <paramref name="current"/> and
        /// <paramref name="unit"/>, and places the thumb at <paramref name="value"/> among
        /// <paramref name="valueArray"/> (at the nearest entry when it is not one of them).
        /// </summary>
        /// <param name="flag">Every caller passes false; the bar has no other behaviour for true.</param>
        /// <param name="current">The value shown, which may differ from the thumb's value (a
        /// 1-based position, a length in mm).</param>
        /// <param name="rangeRatio">Share of valueArray, from its start, that the bar offers: 1 all
        /// of it; the multi focus depth passes 0.8, so the focal zone below the chosen depth stays
        /// inside the image.</param>
        public void SetParam(string title, float value, float[] valueArray, bool flag, string unit, float current, double rangeRatio = 1)
        {
            this.title = title;
            this.unit = unit;
            int count = (int)Math.Round(valueArray.Length * rangeRatio);
            count = Math.Max(Math.Min(count, valueArray.Length), Math.Min(1, valueArray.Length));
            values = new float[count];
            Array.Copy(valueArray, values, count);

            label_name.Text = LabelText(current);
            trackBar_value.Enabled = count > 0;
            if (count == 0)
            {
                trackBar_value.Maximum = 0;
                return;
            }

            int index = 0;
            for (int i = 1; i < count; i++)
            {
                if (Math.Abs(values[i] - value) < Math.Abs(values[index] - value))
                {
                    index = i;
                }
            }
            trackBar_value.Minimum = 0;
            trackBar_value.Maximum = count - 1;
            trackBar_value.Value = index;

            if (isInitial)
            {
                isOnlyMoveToChangeLabel = false;
                eventControlSeekBarSetClickedHandlerClick?.Invoke(this, EventArgs.Empty, values[index]);
            }
        }

        private string LabelText(float shown)
        {
            return title + shown.ToString() + (unit == "" ? "" : " " + unit);
        }

        /// <summary>
        /// A move by the user (mouse or keys): the label follows the thumb and the value is raised,
        /// as label-only while the mouse still holds the thumb.
        /// </summary>
        private void trackBar_value_Scroll(object sender, EventArgs e)
        {
            if (values.Length == 0)
            {
                return;
            }
            float data = values[trackBar_value.Value];
            label_name.Text = LabelText(data);
            isMovedWhileDragging = isDragging;
            isOnlyMoveToChangeLabel = isDragging;
            eventControlSeekBarSetClickedHandlerClick?.Invoke(this, e, data);
        }

        private void trackBar_value_MouseDown(object sender, MouseEventArgs e)
        {
            isDragging = true;
            isMovedWhileDragging = false;
        }

        /// <summary>
        /// On release after a drag the value reached is raised once more to be applied.
        /// </summary>
        private void trackBar_value_MouseUp(object sender, MouseEventArgs e)
        {
            isDragging = false;
            if (!isMovedWhileDragging || values.Length == 0)
            {
                return;
            }
            isMovedWhileDragging = false;
            isOnlyMoveToChangeLabel = false;
            eventControlSeekBarSetClickedHandlerClick?.Invoke(this, e, values[trackBar_value.Value]);
        }
    }
}
