using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Probe_API.Model;
using Probe_API.Tools;

namespace Probe_API.CustomView
{
    /// <summary>
    /// The preset list of the connected probe, one button per preset, the current one in green.
    /// Choosing a preset raises eventPanelPresetSetProbeByPresetIDHandler, which applies it at
    /// once. Presets are B-mode settings, so in any other mode the choice is raised as
    /// eventPanelPresetSetProbeByPresetIDAfterBmodeHandler instead and the probe is switched to
    /// B mode, after which MainActivity2 applies it.
    /// </summary>
    public class PanelPreset : UserControl
    {
        public delegate bool PanelPresetSetProbeByPresetIDHandler(int setId, int partId, string presetNameTitle);
        public delegate bool PanelPresetSetProbeByPresetIDAfterBmodeHandler(int setId, int partId, string presetNameTitle);

        public event PanelPresetSetProbeByPresetIDHandler eventPanelPresetSetProbeByPresetIDHandler;
        public event PanelPresetSetProbeByPresetIDAfterBmodeHandler eventPanelPresetSetProbeByPresetIDAfterBmodeHandler;

        private static readonly Color CurrentColor = Color.FromArgb(92, 172, 0);

        private Label label_title;
        private FlowLayoutPanel flowLayoutPanel_presets;
        private PreSettings preSettings = new PreSettings();
        private string currentTitle = "";

        public PanelPreset()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = "PanelPreset";
            this.BackColor = Color.FromArgb(40, 40, 40);
            // The font is in pixels; MainActivity2's ResizeControl scales it with the form.
            this.Font = new Font(this.Font.FontFamily, 20f, GraphicsUnit.Pixel);
            this.Size = new Size(400, 400);

            flowLayoutPanel_presets = new FlowLayoutPanel();
            flowLayoutPanel_presets.Name = "PanelPreset_flowLayoutPanel_presets";
            flowLayoutPanel_presets.Dock = DockStyle.Fill;
            flowLayoutPanel_presets.FlowDirection = FlowDirection.TopDown;
            flowLayoutPanel_presets.WrapContents = false;
            flowLayoutPanel_presets.AutoScroll = true;
            flowLayoutPanel_presets.Resize += (s, e) => LayoutButtons();

            label_title = new Label();
            label_title.Name = "PanelPreset_label_title";
            label_title.Text = "Preset";
            label_title.ForeColor = Color.White;
            label_title.TextAlign = ContentAlignment.MiddleCenter;
            label_title.Dock = DockStyle.Top;
            label_title.Height = 40;

            this.Controls.Add(flowLayoutPanel_presets);
            this.Controls.Add(label_title);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Fills the list with the presets of the probe <paramref name="probeRealId"/>, from the
        /// library's preset table: rows x cols strings, five columns per row (partId, probeId,
        /// settingId, title, icon file; no icons are used), which the library keeps.
        /// </summary>
        public unsafe void InitPresetInfo(int probeRealId)
        {
            int rows = 0, cols = 0;
            char** table = LibManager.libGetPresetOptions(ref rows, ref cols);
            string[] data = new string[rows * cols];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = Marshal.PtrToStringAnsi((IntPtr)table[i]);
            }
            preSettings.Init(probeRealId, data, SharedPreferences.prefs);
            Control[] previous = new Control[flowLayoutPanel_presets.Controls.Count];
            flowLayoutPanel_presets.Controls.CopyTo(previous, 0);
            flowLayoutPanel_presets.Controls.Clear();
            foreach (Control old in previous)
            {
                old.Dispose();
            }
            for (int i = 0; i < preSettings.getInfoCount(); i++)
            {
                SetInfo info = preSettings.getSetInfo(i);
                Button button = new Button();
                button.Name = "PanelPreset_button_preset";
                button.Text = info.Name_title;
                button.Tag = info;
                button.FlatStyle = FlatStyle.Flat;
                button.FlatAppearance.BorderColor = Color.FromArgb(90, 90, 90);
                button.Height = 50;
                button.Click += button_preset_Click;
                flowLayoutPanel_presets.Controls.Add(button);
            }
            LayoutButtons();
            ShowCurrent();
        }

        /// <summary>
        /// Marks the preset titled <paramref name="text"/> as the current one; MainActivity2 has
        /// applied it already.
        /// </summary>
        public void applyLelDefaultSetting(string text)
        {
            currentTitle = text;
            ShowCurrent();
        }

        /// <summary>
        /// Refreshes the list before it is shown. The list already holds this probe's presets
        /// (InitPresetInfo), so only the current preset's mark needs redrawing.
        /// </summary>
        public void updatePreSettingUI(UIFeature uiFeature)
        {
            ShowCurrent();
        }

        private void ShowCurrent()
        {
            foreach (Control button in flowLayoutPanel_presets.Controls)
            {
                bool isCurrent = button.Text == currentTitle;
                button.ForeColor = isCurrent ? CurrentColor : Color.White;
                button.Font = new Font(button.Font, isCurrent ? FontStyle.Bold : FontStyle.Regular);
            }
        }

        private void button_preset_Click(object sender, EventArgs e)
        {
            SetInfo info = (SetInfo)((Control)sender).Tag;
            currentTitle = info.Name_title;
            ShowCurrent();
            Hide();
            if (LibManager.libGetMode() == Listner.EnumMode.MODE_B)
            {
                eventPanelPresetSetProbeByPresetIDHandler?.Invoke(info.settingId, info.partId, info.Name_title);
            }
            else
            {
                eventPanelPresetSetProbeByPresetIDAfterBmodeHandler?.Invoke(info.settingId, info.partId, info.Name_title);
                LibManager.libSwitchToBMode();
            }
        }

        /// <summary>
        /// Keeps every button as wide as the list, less room for its scroll bar.
        /// </summary>
        private void LayoutButtons()
        {
            int width = flowLayoutPanel_presets.ClientSize.Width - SystemInformation.VerticalScrollBarWidth - 6;
            foreach (Control button in flowLayoutPanel_presets.Controls)
            {
                button.Width = width;
            }
        }
    }
}
