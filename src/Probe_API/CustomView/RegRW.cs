/*
 * Builds its controls in code and runs each button through a hex check before calling the probe
 * library. Read and Write both parse the address box with TryParseHex, stop with a message in
 * label_status on bad input, and otherwise report the outcome there. Read writes the register's
 * value back into the value box, so a read followed by Write sends the same value again.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Probe_API.CustomView
{
    /// <summary>
    /// Engineering view to read and write one probe register: the address and the value are
    /// typed in hexadecimal, Read fills the value from the probe (LibManager.libGetRegData) and
    /// Write sends it (LibManager.libSetRegData). Exit raises eventRegRWExitClick.
    /// </summary>
    public class RegRW : UserControl
    {
        public delegate void RegRWExitClickedHandler(object sender, EventArgs e);

        public event RegRWExitClickedHandler eventRegRWExitClick;

        /// <summary>
        /// A register is 32 bits: 4 bytes are read or written at the address.
        /// </summary>
        private const int RegLength = 4;

        private TextBox textBox_address;
        private TextBox textBox_value;
        private Label label_status;

        public RegRW()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = "RegRW";
            this.BackColor = Color.FromArgb(40, 40, 40);
            // The font is in pixels; MainActivity2's ResizeControl scales it with the form.
            this.Font = new Font(this.Font.FontFamily, 16f, GraphicsUnit.Pixel);
            this.Size = new Size(340, 170);

            this.Controls.Add(CreateLabel("Address (hex)", new Point(10, 10)));
            textBox_address = new TextBox();
            textBox_address.Name = "RegRW_textBox";
            textBox_address.Location = new Point(165, 10);
            textBox_address.Size = new Size(165, 25);

            this.Controls.Add(CreateLabel("Value (hex)", new Point(10, 45)));
            textBox_value = new TextBox();
            textBox_value.Name = "RegRW_textBox";
            textBox_value.Location = new Point(165, 45);
            textBox_value.Size = new Size(165, 25);

            Button button_read = CreateButton("Read", new Point(10, 85));
            button_read.Click += button_read_Click;
            Button button_write = CreateButton("Write", new Point(120, 85));
            button_write.Click += button_write_Click;
            Button button_exit = CreateButton("Exit", new Point(230, 85));
            button_exit.Click += (s, e) => eventRegRWExitClick?.Invoke(this, e);

            label_status = CreateLabel("", new Point(10, 130));
            label_status.Size = new Size(320, 25);

            this.Controls.Add(textBox_address);
            this.Controls.Add(textBox_value);
            this.Controls.Add(button_read);
            this.Controls.Add(button_write);
            this.Controls.Add(button_exit);
            this.Controls.Add(label_status);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// CreateLabel and CreateButton only build the control; the caller adds it to Controls.
        /// </summary>
        private Label CreateLabel(string text, Point location)
        {
            Label label = new Label();
            label.Name = "RegRW_label";
            label.Text = text;
            label.ForeColor = Color.White;
            label.Location = location;
            label.Size = new Size(150, 25);
            return label;
        }

        private Button CreateButton(string text, Point location)
        {
            Button button = new Button();
            button.Name = "RegRW_button";
            button.Text = text;
            button.ForeColor = Color.White;
            button.FlatStyle = FlatStyle.Flat;
            button.Location = location;
            button.Size = new Size(100, 35);
            return button;
        }

        /// <summary>
        /// Trims and drops an optional 0x or 0X, then parses up to eight hex digits. Eight digits
        /// with the top bit set come out negative, e.g. "FFFFFFFF" gives -1. Nine digits or an
        /// empty box fail.
        /// </summary>
        private static bool TryParseHex(string text, out int number)
        {
            text = text.Trim();
            if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                text = text.Substring(2);
            }
            return int.TryParse(text, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out number);
        }

        private void button_read_Click(object sender, EventArgs e)
        {
            int address;
            if (!TryParseHex(textBox_address.Text, out address))
            {
                label_status.Text = "Address is not a hex number";
                return;
            }
            int value = LibManager.libGetRegData(address, RegLength);
            // X8 pads to eight digits, so 0x1A shows as 0000001A and -1 shows as FFFFFFFF, which
            // TryParseHex reads back to the same int.
            textBox_value.Text = value.ToString("X8");
            label_status.Text = "Read 0x" + address.ToString("X");
        }

        private void button_write_Click(object sender, EventArgs e)
        {
            int address, value;
            if (!TryParseHex(textBox_address.Text, out address))
            {
                label_status.Text = "Address is not a hex number";
                return;
            }
            // The value is checked only after the address, so with both boxes wrong the address
            // message is shown.
            if (!TryParseHex(textBox_value.Text, out value))
            {
                label_status.Text = "Value is not a hex number";
                return;
            }
            bool done = LibManager.libSetRegData(address, RegLength, value);
            label_status.Text = (done ? "Wrote 0x" : "Write failed at 0x") + address.ToString("X");
        }
    }
}
