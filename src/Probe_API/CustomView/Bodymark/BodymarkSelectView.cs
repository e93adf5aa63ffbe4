/*
 * Offers body-mark pictures for the current preset and reports which one the user picked.
 * InitialLayout picks a list of body-part names by the preset title, falling back to one chosen by
 * the probe's kind, then rebuilds the picture buttons from scratch, disposing the previous buttons
 * and their images. Each button loads Resource/Bodymark/<part>.png and, when clicked, passes that
 * path on; the view does not draw the mark itself. Clear is the only control here that hides the
 * view.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Probe_API.CustomView.Bodymark
{
    /// <summary>
    /// The body-mark pictures for the current preset, each with its name. A click on one raises
    /// eventBodymarkSelectViewMouseClickHandler with the picture's path; Clear raises
    /// eventBodymarkClearViewMouseClickHandler and closes the view.
    /// </summary>
    public class BodymarkSelectView : UserControl
    {
        public delegate void BodymarkSelectViewMouseClickHandler(string bodymarkImagePath);
        public delegate void BodymarkClearViewMouseClickHandler();

        public event BodymarkSelectViewMouseClickHandler eventBodymarkSelectViewMouseClickHandler;
        public event BodymarkClearViewMouseClickHandler eventBodymarkClearViewMouseClickHandler;

        /// <summary>
        /// A relative folder, so Image.FromFile resolves it against the process's current
        /// directory.
        /// </summary>
        private const string PictureFolder = "Resource/Bodymark/";

        /// <summary>
        /// Body parts offered for each preset title the program's presets use.
        /// </summary>
        private static readonly Dictionary<string, string[]> PartsByPreset = new Dictionary<string, string[]>
        {
            { "Abodomen", new[] { "abdomen", "kidney", "bladder" } },
            { "OB", new[] { "pelvis", "abdomen" } },
            { "Kidney", new[] { "kidney", "abdomen" } },
            { "Bladder Meas.", new[] { "bladder", "pelvis" } },
            { "Pelvis", new[] { "pelvis", "bladder" } },
            { "Carotid", new[] { "neck" } },
            { "MSK", new[] { "arm", "leg" } },
            { "Small Parts", new[] { "neck", "arm" } },
            { "Vascular", new[] { "arm", "leg", "neck" } },
            { "Cardiac", new[] { "heart" } },
            { "Large Canine", new[] { "canine" } },
            { "VetMiddle", new[] { "canine" } },
            { "Small Canine", new[] { "canine" } },
        };

        private Label label_title;
        private FlowLayoutPanel flowLayoutPanel_pictures;
        private Button button_clear;

        public BodymarkSelectView()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = "BodymarkSelectView";
            this.BackColor = Color.FromArgb(40, 40, 40);
            // The font is in pixels; MainActivity2's ResizeControl scales it with the form.
            this.Font = new Font(this.Font.FontFamily, 18f, GraphicsUnit.Pixel);
            this.Size = new Size(600, 400);

            flowLayoutPanel_pictures = new FlowLayoutPanel();
            flowLayoutPanel_pictures.Name = "BodymarkSelectView_flowLayoutPanel_pictures";
            flowLayoutPanel_pictures.Dock = DockStyle.Fill;
            flowLayoutPanel_pictures.AutoScroll = true;

            label_title = new Label();
            label_title.Name = "BodymarkSelectView_label_title";
            label_title.ForeColor = Color.White;
            label_title.TextAlign = ContentAlignment.MiddleCenter;
            label_title.Dock = DockStyle.Top;
            label_title.Height = 40;

            button_clear = new Button();
            button_clear.Name = "BodymarkSelectView_button_clear";
            button_clear.Text = "Clear";
            button_clear.ForeColor = Color.White;
            button_clear.FlatStyle = FlatStyle.Flat;
            button_clear.Dock = DockStyle.Bottom;
            button_clear.Height = 45;
            button_clear.Click += (s, e) =>
            {
                eventBodymarkClearViewMouseClickHandler?.Invoke();
                Hide();
            };

            this.Controls.Add(flowLayoutPanel_pictures);
            this.Controls.Add(label_title);
            this.Controls.Add(button_clear);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Shows the pictures for the preset titled <paramref name="text"/>. A preset of another
        /// title (one the user saved) gets the parts of the probe's kind. The ids are not needed:
        /// the title names the preset.
        /// </summary>
        public void InitialLayout(UIFeature uiFeature, int settingId, int presetId, string text)
        {
            string[] parts;
            // An exact, case-sensitive match on the title; keys must be spelled exactly as the
            // preset titles are.
            if (!PartsByPreset.TryGetValue(text, out parts))
            {
                // Checked in this order, so a probe that reports more than one kind gets the list
                // of the first check that passes.
                if (uiFeature.isLinear())
                {
                    parts = new[] { "neck", "arm", "leg" };
                }
                else if (uiFeature.isPhaseArray())
                {
                    parts = new[] { "heart" };
                }
                else if (uiFeature.isEndo())
                {
                    parts = new[] { "pelvis", "bladder" };
                }
                else
                {
                    parts = new[] { "abdomen", "kidney", "bladder", "pelvis" };
                }
            }

            label_title.Text = "Body mark - " + text;
            // The old buttons are copied out before Clear because Clear only removes controls
            // without disposing them; the cast holds because this method adds only buttons.
            Button[] previous = new Button[flowLayoutPanel_pictures.Controls.Count];
            flowLayoutPanel_pictures.Controls.CopyTo(previous, 0);
            flowLayoutPanel_pictures.Controls.Clear();
            foreach (Button old in previous)
            {
                // Image.FromFile keeps the file open until the image is disposed, so each old
                // picture is released explicitly.
                old.BackgroundImage.Dispose();
                old.Dispose();
            }

            // Tiles of a third of the height, so two rows fit.
            int side = Math.Max((flowLayoutPanel_pictures.ClientSize.Height - 20) / 3, 48);
            // For the default 600x400 view the panel is 400-40-45 = 315 high, giving tiles of
            // (315-20)/3 = 98 pixels; the 48-pixel floor applies only to a short view.
            foreach (string part in parts)
            {
                string path = PictureFolder + part + ".png";

                Button picture = new Button();
                picture.Name = "BodymarkSelectView_button_picture";
                picture.BackgroundImage = Image.FromFile(path);
                picture.BackgroundImageLayout = ImageLayout.Zoom;
                picture.BackColor = Color.FromArgb(70, 70, 70);
                picture.FlatStyle = FlatStyle.Flat;
                // The part name is drawn at the bottom of the tile, over the picture.
                picture.Text = part;
                picture.TextAlign = ContentAlignment.BottomCenter;
                picture.ForeColor = Color.White;
                picture.Size = new Size(side, side);
                picture.Margin = new Padding(10, 10, 10, 0);
                // path is declared inside the loop, so each lambda captures its own button's path
                // rather than the last one.
                picture.Click += (s, e) => eventBodymarkSelectViewMouseClickHandler?.Invoke(path);

                flowLayoutPanel_pictures.Controls.Add(picture);
            }
        }
    }
}
