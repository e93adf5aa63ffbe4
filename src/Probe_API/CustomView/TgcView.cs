using System;
using System.Drawing;
using System.Windows.Forms;

namespace Probe_API.CustomView
{
    /// <summary>
    /// The TGC (time gain compensation) sliders: one gain per depth zone, top to bottom, sent to
    /// the probe with LibManager.libSetTgcArray whenever one moves. The TGC tab on the left
    /// (pictureBox_tgc) opens and closes the view; MainActivity2 slides it in and out on
    /// eventTgcButtonClick and shows pictureBox_refresh, the reset button, while it is open.
    /// </summary>
    public class TgcView : UserControl
    {
        public delegate void TgcButtonClickedHandler(object sender, EventArgs e);
        public delegate void RefreshTgcButtonClickedHandler(object sender, EventArgs e);

        public event TgcButtonClickedHandler eventTgcButtonClick;
        public event RefreshTgcButtonClickedHandler eventRefreshTgcButtonClick;

        public PictureBox pictureBox_tgc;
        public PictureBox pictureBox_refresh;

        /// <summary>
        /// Twelve zones, each 0 to 100 with 50 as the neutral gain, as the presets' TGC tables.
        /// </summary>
        private const int ZoneCount = 12;
        private const int TgcMax = 100;
        private const int TgcDefault = 50;

        private TrackBar[] trackBar_zones = new TrackBar[ZoneCount];
        private bool isSettingValues;

        public TgcView()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = "TgcView";
            this.BackColor = Color.FromArgb(40, 40, 40);
            // The font is in pixels; MainActivity2's ResizeControl scales it with the form.
            this.Font = new Font(this.Font.FontFamily, 18f, GraphicsUnit.Pixel);

            pictureBox_tgc = new PictureBox();
            pictureBox_tgc.Name = "TgcView_pictureBox_tgc";
            pictureBox_tgc.BackColor = Color.FromArgb(70, 70, 70);
            pictureBox_tgc.Cursor = Cursors.Hand;
            // The letters keep to the tab's left edge: that part stays in sight while the view is
            // slid out to the form's right edge.
            pictureBox_tgc.Paint += (s, e) => DrawText(e.Graphics, pictureBox_tgc, "T\nG\nC", StringAlignment.Near);
            pictureBox_tgc.Click += (s, e) => eventTgcButtonClick?.Invoke(this, e);

            pictureBox_refresh = new PictureBox();
            pictureBox_refresh.Name = "TgcView_pictureBox_refresh";
            pictureBox_refresh.BackColor = Color.FromArgb(70, 70, 70);
            pictureBox_refresh.Cursor = Cursors.Hand;
            pictureBox_refresh.Paint += (s, e) => DrawText(e.Graphics, pictureBox_refresh, "Reset", StringAlignment.Center);
            pictureBox_refresh.Click += (s, e) => eventRefreshTgcButtonClick?.Invoke(this, e);

            this.Controls.Add(pictureBox_tgc);
            this.Controls.Add(pictureBox_refresh);
            for (int i = 0; i < ZoneCount; i++)
            {
                TrackBar zone = new TrackBar();
                zone.Name = "TgcView_trackBar_zone";
                zone.AutoSize = false;
                zone.TickStyle = TickStyle.None;
                zone.Minimum = 0;
                zone.Maximum = TgcMax;
                zone.Value = TgcDefault;
                zone.ValueChanged += (s, e) =>
                {
                    if (!isSettingValues)
                    {
                        SendTgc();
                    }
                };
                trackBar_zones[i] = zone;
                this.Controls.Add(zone);
            }
            InitialLayout(1600, 900);
            this.ResumeLayout(false);
        }

        private void DrawText(Graphics g, Control control, string text, StringAlignment alignment)
        {
            using (StringFormat format = new StringFormat())
            {
                format.Alignment = alignment;
                format.LineAlignment = StringAlignment.Center;
                g.DrawString(text, control.Font, Brushes.White, control.ClientRectangle, format);
            }
        }

        /// <summary>
        /// Sizes the view from the form's width and the right panel's height: the tab takes a
        /// fortieth of the width, the sliders an eighth, and the view half the panel's height.
        /// </summary>
        public void InitialLayout(int width, int height)
        {
            int tabWidth = Math.Max(width / 40, 20);
            int sliderWidth = width / 8;
            int zoneHeight = Math.Max(height / 2 / (ZoneCount + 1), 16);
            this.Size = new Size(tabWidth + sliderWidth, zoneHeight * (ZoneCount + 1));

            pictureBox_tgc.Location = new Point(0, 0);
            pictureBox_tgc.Size = new Size(tabWidth, this.Height);
            for (int i = 0; i < ZoneCount; i++)
            {
                trackBar_zones[i].Location = new Point(tabWidth, i * zoneHeight);
                trackBar_zones[i].Size = new Size(sliderWidth, zoneHeight);
            }
            pictureBox_refresh.Location = new Point(tabWidth, ZoneCount * zoneHeight);
            pictureBox_refresh.Size = new Size(sliderWidth, zoneHeight);
        }

        /// <summary>
        /// Sends the sliders' gains to the probe again, e.g. after a preset has been applied.
        /// </summary>
        public void updateTgcArray()
        {
            SendTgc();
        }

        /// <summary>
        /// Puts every zone back to the neutral gain and sends that to the probe.
        /// </summary>
        public void resetBtnClick()
        {
            isSettingValues = true;
            foreach (TrackBar zone in trackBar_zones)
            {
                zone.Value = TgcDefault;
            }
            isSettingValues = false;
            SendTgc();
        }

        private void SendTgc()
        {
            float[] data = new float[ZoneCount];
            for (int i = 0; i < ZoneCount; i++)
            {
                data[i] = trackBar_zones[i].Value;
            }
            LibManager.libSetTgcArray(data, data.Length);
        }
    }
}
