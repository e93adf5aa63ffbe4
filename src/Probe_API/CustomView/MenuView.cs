/*
 * Stacks three flat buttons that fill the view and forwards each button's click as its own event,
 * with the view as sender. The buttons get no font of their own, so they inherit the view's pixel
 * font.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Probe_API.CustomView
{
    /// <summary>
    /// The menu opened from the menu icon: About, Edit patient info and Review, one button under
    /// the other, each raising its event.
    /// </summary>
    public class MenuView : UserControl
    {
        public delegate void AboutButtonClickedHandler(object sender, EventArgs e);
        public delegate void EditPatientInfoButtonClickedHandler(object sender, EventArgs e);
        public delegate void MenuViewReviewClickHandler(object sender, EventArgs e);

        public event AboutButtonClickedHandler eventAboutButtonClick;
        public event EditPatientInfoButtonClickedHandler eventEditPatientInfoButtonClick;
        public event MenuViewReviewClickHandler eventMenuViewReviewClickHandler;

        private Button button_about;
        private Button button_edit_patient_info;
        private Button button_review;

        public MenuView()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = "MenuView";
            this.BackColor = Color.FromArgb(40, 40, 40);
            // The font is in pixels; MainActivity2's ResizeControl scales it with the form.
            this.Font = new Font(this.Font.FontFamily, 20f, GraphicsUnit.Pixel);
            this.Size = new Size(240, 180);

            button_about = CreateButton("About", (s, e) => eventAboutButtonClick?.Invoke(this, e));
            button_edit_patient_info = CreateButton("Edit patient info", (s, e) => eventEditPatientInfoButtonClick?.Invoke(this, e));
            button_review = CreateButton("Review", (s, e) => eventMenuViewReviewClickHandler?.Invoke(this, e));

            this.Controls.Add(button_about);
            this.Controls.Add(button_edit_patient_info);
            this.Controls.Add(button_review);
            InitialLayout();
            this.ResumeLayout(false);
        }

        private Button CreateButton(string text, EventHandler click)
        {
            Button button = new Button();
            // All three buttons share this Name, so it cannot tell them apart.
            button.Name = "MenuView_button";
            button.Text = text;
            button.ForeColor = Color.White;
            button.BackColor = Color.FromArgb(40, 40, 40);
            button.FlatStyle = FlatStyle.Flat;
            button.FlatAppearance.BorderColor = Color.FromArgb(90, 90, 90);
            button.TextAlign = ContentAlignment.MiddleLeft;
            button.Click += click;
            return button;
        }

        /// <summary>
        /// Splits the view's current height among the three buttons, each as wide as the view.
        /// </summary>
        public void InitialLayout()
        {
            // Nothing in the view calls this on resize, so a caller that changes the view's size
            // must call it again.
            Button[] buttons = { button_about, button_edit_patient_info, button_review };
            // Integer division: at the 180-pixel height set in InitializeComponent each button is
            // 60 high, at y 0, 60 and 120; at 200 each is 66 and the bottom 2 pixels stay
            // uncovered.
            int height = ClientSize.Height / buttons.Length;
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Location = new Point(0, i * height);
                buttons[i].Size = new Size(ClientSize.Width, height);
            }
        }
    }
}
