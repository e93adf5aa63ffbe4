/*
 * Builds the About panel in code: a title, eight title/value label rows, a hidden battery row, a
 * hidden read-only acknowledgement text box and two buttons whose clicks are re-raised as this
 * view's events. The constructor only creates the controls, with empty values; resetAbout fills
 * the values from LibManager each time it is called. LayoutRows places every control from the
 * client size, once at the end of construction and again on each resize, so the layout follows the
 * size MainActivity2 gives the panel.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Probe_API.CustomView
{
    /// <summary>
    /// The About panel: the program's version and the versions and ids the probe reports, the
    /// battery health row (shown by MainActivity2 in engineering mode only), and the
    /// acknowledgement text, which the Acknowledgement button lets MainActivity2 show.
    /// </summary>
    public class AboutView : UserControl
    {
        /// <summary>
        /// Both handlers receive this view as sender, not the button that was clicked.
        /// </summary>
        public delegate void ConfirmButtonClickedHandler(object sender, EventArgs e);
        public delegate void AcknowledgementButtonClickedHandler(object sender, EventArgs e);

        public event ConfirmButtonClickedHandler eventConfirmButtonClick;
        public event AcknowledgementButtonClickedHandler eventAcknowledgementButtonClick;

        public Label label_BatteryTitle;
        public Label label_Battery;
        public TextBox textBox_Acknowledgement;

        private const string AcknowledgementText =
            "This program uses only the class libraries of the .NET Framework (Windows Forms, " +
            "System.Drawing), or those of Mono where it runs on Linux. It includes no other " +
            "open-source components.";

        private Label label_title;
        /// <summary>
        /// Parallel arrays indexed like RowTitles; resetAbout writes label_values by fixed index,
        /// so index 0 is the software version and index 7 the probe unique ID.
        /// </summary>
        private Label[] label_titles;
        private Label[] label_values;
        private Button button_acknowledgement;
        private Button button_confirm;

        /// <summary>
        /// The order here must match the indices used in resetAbout, or values appear beside the
        /// wrong titles.
        /// </summary>
        private static readonly string[] RowTitles =
        {
            "Software version", "Probe API version", "Wi-Fi version", "Vendor ID", "Product ID",
            "FPGA ID", "FPGA revision", "Probe unique ID"
        };

        public AboutView()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = "AboutView";
            this.BackColor = Color.FromArgb(40, 40, 40);
            this.Size = new Size(600, 500);
            // The font is in pixels; MainActivity2's ResizeControl scales it with the form.
            this.Font = new Font(this.Font.FontFamily, 18f, GraphicsUnit.Pixel);

            label_title = CreateLabel("About");
            label_title.TextAlign = ContentAlignment.MiddleCenter;
            this.Controls.Add(label_title);

            label_titles = new Label[RowTitles.Length];
            label_values = new Label[RowTitles.Length];
            for (int i = 0; i < RowTitles.Length; i++)
            {
                label_titles[i] = CreateLabel(RowTitles[i]);
                label_values[i] = CreateLabel("");
                this.Controls.Add(label_titles[i]);
                this.Controls.Add(label_values[i]);
            }

            label_BatteryTitle = CreateLabel("Battery health");
            label_Battery = CreateLabel("");
            label_BatteryTitle.Visible = false;
            label_Battery.Visible = false;
            this.Controls.Add(label_BatteryTitle);
            this.Controls.Add(label_Battery);

            textBox_Acknowledgement = new TextBox();
            textBox_Acknowledgement.Name = "AboutView_textBox_Acknowledgement";
            textBox_Acknowledgement.Multiline = true;
            textBox_Acknowledgement.ReadOnly = true;
            textBox_Acknowledgement.ScrollBars = ScrollBars.Vertical;
            textBox_Acknowledgement.BackColor = Color.FromArgb(40, 40, 40);
            textBox_Acknowledgement.ForeColor = Color.White;
            textBox_Acknowledgement.Text = AcknowledgementText;
            textBox_Acknowledgement.Visible = false;
            this.Controls.Add(textBox_Acknowledgement);

            button_acknowledgement = CreateButton("Acknowledgement");
            button_acknowledgement.Click += (s, e) => eventAcknowledgementButtonClick?.Invoke(this, e);
            button_confirm = CreateButton("Confirm");
            button_confirm.Click += (s, e) => eventConfirmButtonClick?.Invoke(this, e);
            this.Controls.Add(button_acknowledgement);
            this.Controls.Add(button_confirm);

            // The text box lies over the rows while it is shown.
            textBox_Acknowledgement.BringToFront();
            this.ResumeLayout(false);
            LayoutRows();
        }

        private Label CreateLabel(string text)
        {
            Label label = new Label();
            label.Name = "AboutView_label";
            label.Text = text;
            label.ForeColor = Color.White;
            label.TextAlign = ContentAlignment.MiddleLeft;
            return label;
        }

        private Button CreateButton(string text)
        {
            Button button = new Button();
            button.Name = "AboutView_button";
            button.Text = text;
            button.ForeColor = Color.White;
            button.FlatStyle = FlatStyle.Flat;
            return button;
        }

        /// <summary>
        /// Reads the versions and ids again (the probe may have changed), shows the battery health
        /// and hides the acknowledgement text.
        /// </summary>
        public unsafe void resetAbout()
        {
            // Taken from this assembly's version metadata, not from the probe.
            label_values[0].Text = typeof(AboutView).Assembly.GetName().Version.ToString();
            // The library returns a pointer to a null-terminated ANSI string, which
            // PtrToStringAnsi copies into a .NET string; this is why the method is unsafe.
            label_values[1].Text = Marshal.PtrToStringAnsi((IntPtr)LibManager.libGetProbeAPIVersion());
            label_values[2].Text = LibManager.libGetWiFiVersion().ToString();
            // "X4" pads to at least four upper-case hex digits, so 0x1A is shown as "0x001A".
            label_values[3].Text = "0x" + LibManager.libGetVendorID().ToString("X4");
            label_values[4].Text = "0x" + LibManager.libGetProductID().ToString("X4");
            // Plain "X" has no padding, so the FPGA id and revision show only as many digits as
            // they need.
            label_values[5].Text = "0x" + LibManager.libGetFPGAID().ToString("X");
            label_values[6].Text = "0x" + LibManager.libGetFpgaRev().ToString("X");
            label_values[7].Text = Marshal.PtrToStringAnsi((IntPtr)LibManager.libGetProbeUniqueID());
            // The text is refreshed even while the battery row is hidden.
            label_Battery.Text = LibManager.libGetGaugeSOH().ToString() + " %";
            textBox_Acknowledgement.Visible = false;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Setting Size in InitializeComponent raises a resize before label_title exists, so
            // layout is skipped until the controls are built.
            if (label_title != null)
            {
                LayoutRows();
            }
        }

        /// <summary>
        /// Title on top, then one row per value (titles in the left 45 %), the buttons at the
        /// bottom; the acknowledgement text covers the rows.
        /// </summary>
        private void LayoutRows()
        {
            int margin = 10;
            int width = ClientSize.Width - 2 * margin;
            // The title, eight value rows, the battery row, a gap and the buttons.
            int rowHeight = (ClientSize.Height - 2 * margin) / 12;
            // Multiplying before dividing keeps integer precision. For a 600x500 client: width is
            // 580, rowHeight (500-20)/12 = 40, titleWidth 580*9/20 = 261.
            int titleWidth = width * 9 / 20;

            label_title.Location = new Point(margin, margin);
            label_title.Size = new Size(width, rowHeight);

            // Rows start one row below the title; with the numbers above, the value rows span 50
            // to 370, the battery row 370 to 410, and buttonTop is 450, leaving one empty row.
            int y = margin + rowHeight;
            for (int i = 0; i < label_titles.Length; i++)
            {
                label_titles[i].SetBounds(margin, y, titleWidth, rowHeight);
                label_values[i].SetBounds(margin + titleWidth, y, width - titleWidth, rowHeight);
                y += rowHeight;
            }
            label_BatteryTitle.SetBounds(margin, y, titleWidth, rowHeight);
            label_Battery.SetBounds(margin + titleWidth, y, width - titleWidth, rowHeight);

            int buttonTop = ClientSize.Height - margin - rowHeight;
            // The text box starts under the title and stops a margin above the buttons: height
            // 450-20-40 = 390, ending at 440.
            textBox_Acknowledgement.SetBounds(margin, margin + rowHeight, width, buttonTop - 2 * margin - rowHeight);
            // Each button is (580-10)/2 = 285 wide; the second starts at 10+590/2 = 305 and ends
            // at 590, the right margin.
            button_acknowledgement.SetBounds(margin, buttonTop, (width - margin) / 2, rowHeight);
            button_confirm.SetBounds(margin + (width + margin) / 2, buttonTop, (width - margin) / 2, rowHeight);
        }
    }
}
