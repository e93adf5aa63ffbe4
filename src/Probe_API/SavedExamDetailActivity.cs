using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Probe_API.Model;
using Probe_API.Utils;

namespace Probe_API
{
    /// <summary>
    /// Reviews the current exam: lists the images saved in the patient's folder under
    /// DeviceConnActivity.DBDestDir and shows the selected one. Back (or closing the window)
    /// returns to the scan screen in the screen mode it left.
    /// </summary>
    public class SavedExamDetailActivity : Form
    {
        private readonly MainActivity2 caller;

        private Label label_Folder;
        private ListBox listBox_Images;
        private PictureBox pictureBox_Image;
        private Button button_Back;

        /// <summary>Full paths of the listed images, in the list's order.</summary>
        private readonly List<string> imagePaths = new List<string>();

        public SavedExamDetailActivity(MainActivity2 caller)
        {
            this.caller = caller;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            Name = "SavedExamDetailActivity";
            Text = "Review";
            BackColor = Color.Black;
            ForeColor = Color.White;
            Font = new Font(FontFamily.GenericSansSerif, 10f);
            ClientSize = new Size(1000, 640);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;

            label_Folder = new Label();
            label_Folder.Name = "label_Folder";
            label_Folder.AutoSize = false;
            label_Folder.TextAlign = ContentAlignment.MiddleLeft;
            label_Folder.SetBounds(20, 10, 960, 30);
            Controls.Add(label_Folder);

            listBox_Images = new ListBox();
            listBox_Images.Name = "listBox_Images";
            listBox_Images.BackColor = Color.FromArgb(40, 40, 40);
            listBox_Images.ForeColor = Color.White;
            listBox_Images.BorderStyle = BorderStyle.FixedSingle;
            listBox_Images.IntegralHeight = false;
            listBox_Images.SetBounds(20, 50, 300, 510);
            listBox_Images.SelectedIndexChanged += listBox_Images_SelectedIndexChanged;
            Controls.Add(listBox_Images);

            pictureBox_Image = new PictureBox();
            pictureBox_Image.Name = "pictureBox_Image";
            pictureBox_Image.BackColor = Color.Black;
            pictureBox_Image.BorderStyle = BorderStyle.FixedSingle;
            pictureBox_Image.SizeMode = PictureBoxSizeMode.Zoom;
            pictureBox_Image.SetBounds(340, 50, 640, 510);
            Controls.Add(pictureBox_Image);

            button_Back = new Button();
            button_Back.Name = "button_Back";
            button_Back.Text = "Back";
            button_Back.FlatStyle = FlatStyle.Flat;
            button_Back.SetBounds(830, 575, 150, 45);
            button_Back.Click += button_Back_Click;
            Controls.Add(button_Back);

            FormClosed += SavedExamDetailActivity_FormClosed;
        }

        /// <summary>
        /// Lists the images (bmp, jpg, png, the formats the scan screen saves) in the current
        /// patient's folder, oldest first: the file names end in the save date and time, so name
        /// order is time order. selectedImageName is the file to show first; when it is empty or
        /// not listed, the newest image is shown.
        /// </summary>
        public void FormInitialize(string selectedImageName)
        {
            PatientModel pm = DeviceConnActivity.curPM;
            // The same folder the scan screen saves into: MRN_last_first_middle under DBDestDir.
            string folderName = pm.get_MRN() + "_" + pm.get_lastName() + "_" + pm.get_firstName() + "_" + pm.get_middleName();
            string folderPath = DeviceConnActivity.DBDestDir + "/" + folderName;

            imagePaths.Clear();
            listBox_Images.Items.Clear();
            SetShownImage(null);

            if (Directory.Exists(folderPath))
            {
                List<string> files = new List<string>(Directory.GetFiles(folderPath));
                files.Sort(StringComparer.Ordinal);
                foreach (string file in files)
                {
                    string extension = Path.GetExtension(file).ToLowerInvariant();
                    if (extension == ".bmp" || extension == ".jpg" || extension == ".png")
                    {
                        imagePaths.Add(file);
                        listBox_Images.Items.Add(Path.GetFileName(file));
                    }
                }
            }

            label_Folder.Text = folderName + ": " + imagePaths.Count + " saved image(s)";

            if (listBox_Images.Items.Count > 0)
            {
                int index = listBox_Images.Items.IndexOf(selectedImageName ?? "");
                listBox_Images.SelectedIndex = index >= 0 ? index : listBox_Images.Items.Count - 1;
            }
        }

        private void listBox_Images_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = listBox_Images.SelectedIndex;
            if (index < 0)
            {
                SetShownImage(null);
                return;
            }

            // The image is copied out of the stream, so the file is not left open or locked.
            try
            {
                using (FileStream stream = new FileStream(imagePaths[index], FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (Image fileImage = Image.FromStream(stream))
                {
                    SetShownImage(new Bitmap(fileImage));
                }
            }
            catch (Exception ex)
            {
                // A file that is missing or not a readable image shows nothing.
                Console.WriteLine("Cannot show " + imagePaths[index] + ": " + ex.Message);
                SetShownImage(null);
            }
        }

        /// <summary>
        /// Replaces the shown image and releases the previous one.
        /// </summary>
        private void SetShownImage(Image image)
        {
            Image previous = pictureBox_Image.Image;
            pictureBox_Image.Image = image;
            if (previous != null)
            {
                previous.Dispose();
            }
        }

        private void button_Back_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Back and the window's close button both return to scanning: the scan screen was only
        /// hidden and frozen, so it is initialized again with this form's name, which keeps its
        /// UIFeature and restores the screen mode, set live, and shown without the loading
        /// indicator, which no probe event would close. A close made while
        /// ActivityMonitorControl closes all forms does not bring it back.
        /// </summary>
        private void SavedExamDetailActivity_FormClosed(object sender, FormClosedEventArgs e)
        {
            SetShownImage(null);
            ActivityMonitorControl.RemoveActivity(this);
            if (!ActivityMonitorControl.isRemoveAllActivity)
            {
                caller.FormInitialize(Name);
                caller.button_Freeze_Param_Set_Click(this, EventArgs.Empty, true, false);
                caller.CloseLoading();
                caller.Show();
            }
        }
    }
}
