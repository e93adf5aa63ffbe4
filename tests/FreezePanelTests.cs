/*
 * Freezes the scan screen and works the panels that act on a frozen image, checking what they
 * save, show and start. Saved images are found through the current patient: the last entry of the
 * patient's comma-separated image list names a BMP file in a folder built from the MRN and names,
 * and the stored record must list that file too. FreezeBothBladderViews walks the bladder preset
 * through its single, dual and frozen screen modes; the bladder and AI tests need this first. Each
 * test runs on the UI thread and closes its scan form.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Probe_API.CustomView;
using Probe_API.CustomView.AI_Measure;
using Probe_API.Model;
using Xunit;
using static Probe_API.Listner;

namespace Probe_API.Tests
{
    /// <summary>
    /// The panels of the frozen image (freeze panel, measure and bladder menus, AI menu) and the
    /// images saved into the patient's folder.
    /// </summary>
    public class FreezePanelTests
    {
        /// <summary>
        /// The folder saveImage writes the current patient's images to.
        /// </summary>
        static string PatientFolder()
        {
            // The folder name joins the MRN, last, first and middle name with underscores. MRN A1,
            // last name L, first name F and an empty middle name give A1_L_F_ under DBDestDir.
            PatientModel pm = DeviceConnActivity.curPM;
            return Path.Combine(DeviceConnActivity.DBDestDir,
                pm.get_MRN() + "_" + pm.get_lastName() + "_" + pm.get_firstName() + "_" + pm.get_middleName());
        }

        /// <summary>
        /// Asserts that the patient's last listed image is a BMP in the patient's folder, also
        /// listed by the stored record, and returns it.
        /// </summary>
        static Bitmap LastSavedImage()
        {
            // The image list is comma separated, with the newest name last.
            string name = DeviceConnActivity.curPM.get_imagePath().Split(',').Last();
            string file = Path.Combine(PatientFolder(), name);
            Assert.True(File.Exists(file), file);
            // The record is read again by patient id, so the check covers what was stored and not
            // only the in-memory model.
            PatientModel stored = new PatientInfo().getPatientInfo(DeviceConnActivity.curPM.get_patientId());
            Assert.Contains(name, stored.get_imagePath().Split(','));
            // A Bitmap opened from a file keeps the file locked until it is disposed, so callers
            // must dispose the result.
            Bitmap saved = new Bitmap(file);
            // RawFormat reports the encoding read from the file, so the file's content, not its
            // name, must be BMP.
            Assert.Equal(ImageFormat.Bmp, saved.RawFormat);
            return saved;
        }

        /// <summary>
        /// Names of the items of a menu that are shown.
        /// </summary>
        static string[] ShownItems(Control menu)
        {
            // The menu's items sit inside its first child control. Hidden items are dropped, and
            // the rest keep their order in that child's Controls collection, which the expected
            // arrays follow.
            return menu.Controls[0].Controls.Cast<Control>().Where(c => c.Visible).Select(c => c.Name).ToArray();
        }

        static void SwitchMode(MainActivity2 scan, string button, EnumMode mode)
        {
            ProgramDriver.Click(scan, button);
            // Waits for the probe to report the new mode and for the loading mark to go, so the
            // next click acts on a settled screen.
            Assert.True(ProgramDriver.PumpUntil(() => LibManager.libGetMode() == mode && !scan.isShowLoading));
        }

        static string Toast(MainActivity2 scan)
        {
            return ProgramDriver.Field<Label>(scan, "toastLabel").Text;
        }

        /// <summary>
        /// Chooses the bladder preset and captures both bladder views with the bladder button,
        /// which freezes them side by side. Freeze between the two captures only asks for the
        /// second one.
        /// </summary>
        static void FreezeBothBladderViews(MainActivity2 scan)
        {
            ProgramDriver.Click(ProgramDriver.View(scan, 0).mUsImageFull, "pictureBox_BP");
            Control presets = ProgramDriver.Field<Control>(scan, "mPanelPreset");
            Control bladder = presets.Controls.Find("PanelPreset_button_preset", true).Single(c => c.Text == "Bladder Meas.");
            // GetMethod by name alone finds the non-public OnClick, which runs the preset button's
            // click handling directly.
            bladder.GetType().GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(bladder, new object[] { System.EventArgs.Empty });
            UIFeature feature = ProgramDriver.Field<UIFeature>(scan, "mUIFeature");
            // Choosing the bladder preset switches the screen to the single bladder view.
            Assert.True(ProgramDriver.PumpUntil(() => feature.GetScreenMode() == UIFeature.ScreenMode.MODE_BLADDER_SINGLE && !scan.isShowLoading));
            // Pumping for 300 ms before each capture lets pending UI work from the mode change run
            // first.
            ProgramDriver.Pump(300);

            ProgramDriver.Click(scan, "pictureBox_bladder_meas");
            // The bladder button splits the screen into two views, which is checked at once
            // without pumping.
            Assert.Equal(UIFeature.ScreenMode.MODE_BLADDER_DUAL, feature.GetScreenMode());
            ProgramDriver.Pump(300);
            // Freeze at this point only asks for the second image: the prompt shows and the freeze
            // panel stays hidden.
            ProgramDriver.Click(scan, "button_Freeze");
            Control prompt = ProgramDriver.Field<Control>(scan, "mBladderMeasSave2ndImage");
            Assert.True(prompt.Visible);
            Assert.False(ProgramDriver.Field<Control>(scan, "mFreezeLeftView").Visible);
            // The prompt's label confirms the prompt and hides it, leaving the second view to be
            // captured.
            ProgramDriver.Click(prompt, "label_bladder_2nd_image");
            Assert.False(prompt.Visible);

            ProgramDriver.Click(scan, "pictureBox_bladder_meas");
            // The second capture freezes both views and brings up the freeze panel.
            Assert.Equal(UIFeature.ScreenMode.MODE_BLADDER_FREEZE, feature.GetScreenMode());
            Assert.True(ProgramDriver.Field<Control>(scan, "mFreezeLeftView").Visible);
        }

        [Fact]
        public void SaveImageWritesTheFrozenImageIntoThePatientsFolderAndTheRecordListsIt()
        {
            ProgramDriver.OnUiThread(() =>
            {
                MainActivity2 scan = ProgramDriver.StartExam(new DeviceConnActivity());
                ProgramDriver.Click(scan, "button_Freeze");
                string listed = DeviceConnActivity.curPM.get_imagePath();
                ProgramDriver.Click(scan, "pictureBox_freeze_Save image");

                // Saving adds the new image name to the list, so the list differs from before.
                Assert.NotEqual(listed, DeviceConnActivity.curPM.get_imagePath());
                Control rightPanel = ProgramDriver.Field<Control>(scan, "flowLayoutPanel_Right_Panel");
                using (Bitmap saved = LastSavedImage())
                {
                    // The saved image is as wide as the first pane plus the right panel, so it
                    // includes the readouts beside the image.
                    Assert.Equal(ProgramDriver.View(scan, 0).Width + rightPanel.Width, saved.Width);
                }
                ProgramDriver.Close(scan);
            });
        }

        [Fact]
        public void AScreenshotWritesTheLiveScreenIntoThePatientsFolder()
        {
            ProgramDriver.OnUiThread(() =>
            {
                MainActivity2 scan = ProgramDriver.StartExam(new DeviceConnActivity());
                string listed = DeviceConnActivity.curPM.get_imagePath();
                ProgramDriver.Click(scan, "pictureBox_screenShot");

                Assert.NotEqual(listed, DeviceConnActivity.curPM.get_imagePath());
                // LastSavedImage asserts the file, its format and the stored list; the bitmap is
                // disposed at once to release the file.
                LastSavedImage().Dispose();
                // Taking the screenshot does not hide its own button.
                Assert.True(ProgramDriver.Field<Control>(scan, "pictureBox_screenShot").Visible);
                ProgramDriver.Close(scan);
            });
        }

        [Fact]
        public void MakeVideoAnswersUnderConstruction()
        {
            ProgramDriver.OnUiThread(() =>
            {
                MainActivity2 scan = ProgramDriver.StartExam(new DeviceConnActivity());
                ProgramDriver.Click(scan, "button_Freeze");
                ProgramDriver.Click(scan, "pictureBox_freeze_Make video");
                Assert.Equal("Under construction", Toast(scan));
                Label toast = ProgramDriver.Field<Label>(scan, "toastLabel");
                Assert.True(toast.Visible);
                // The words are drawn: light text on the toast's grey.
                Bitmap drawn = new Bitmap(toast.Width, toast.Height);
                toast.DrawToBitmap(drawn, new Rectangle(Point.Empty, toast.Size));
                // Any pixel with red above 150 counts as the light text; the toast's grey
                // background is expected to fall below that.
                Assert.Contains(Enumerable.Range(0, drawn.Width * drawn.Height), i => drawn.GetPixel(i % drawn.Width, i / drawn.Width).R > 150);
                ProgramDriver.Close(scan);
            });
        }

        [Fact]
        public void TheMeasureMenuOffersTheToolsOfTheModeAndStartsTheChosenOne()
        {
            ProgramDriver.OnUiThread(() =>
            {
                MainActivity2 scan = ProgramDriver.StartExam(new DeviceConnActivity());
                Control menu = ProgramDriver.Field<Control>(scan, "mMeasureWindowView");
                SwitchMode(scan, "button_M", EnumMode.MODE_M);
                ProgramDriver.Click(scan, "button_Freeze");
                ProgramDriver.Click(scan, "pictureBox_freeze_Measure");
                Assert.True(menu.Visible);
                // M mode offers five tools in this order, including the M-mode and ventricle
                // measures.
                Assert.Equal(new[] { "measureViewItem_clear", "measureViewItem_ellipse", "measureViewItem_distance",
                    "measureViewItem_mMeasure", "measureViewItem_ventricleMeasure" }, ShownItems(menu));
                // Clicking Measure again closes the menu.
                ProgramDriver.Click(scan, "pictureBox_freeze_Measure");
                Assert.False(menu.Visible);
                ProgramDriver.Click(scan, "button_Freeze");

                SwitchMode(scan, "button_B", EnumMode.MODE_B);
                ProgramDriver.Click(scan, "button_Freeze");
                ProgramDriver.Click(scan, "pictureBox_freeze_Measure");
                // B mode shows seven tools: the two M-mode measures are hidden, and arrow, mark,
                // angle and polygon appear.
                Assert.Equal(new[] { "measureViewItem_clear", "measureViewItem_ellipse", "measureViewItem_distance", "measureViewItem_arrow",
                    "measureViewItem_mark", "measureViewItem_angle", "measureViewItem_polygon" }, ShownItems(menu));
                ProgramDriver.Click(menu, "measureViewItem_distance");
                Assert.False(menu.Visible);
                // Choosing distance closes the menu and starts distance measure 0 on the first
                // pane.
                Assert.Equal(0, ProgramDriver.View(scan, 0).GetDistanceIndex());
                ProgramDriver.Close(scan);
            });
        }

        [Fact]
        public void TheFrozenBladderViewsOpenTheBladderMenuWhoseChoiceStartsAMark()
        {
            ProgramDriver.OnUiThread(() =>
            {
                MainActivity2 scan = ProgramDriver.StartExam(new DeviceConnActivity());
                FreezeBothBladderViews(scan);
                Control menu = ProgramDriver.Field<Control>(scan, "mBladderMeasView");
                // With both bladder views frozen, Measure opens the bladder menu instead of the
                // general measure menu.
                ProgramDriver.Click(scan, "pictureBox_freeze_Measure");
                Assert.True(menu.Visible);
                Assert.False(ProgramDriver.Field<Control>(scan, "mMeasureWindowView").Visible);
                ProgramDriver.Click(menu, "bladderMeasViewItem_R");
                Assert.False(menu.Visible);
                // The R item starts the first right-volume mark on the first pane.
                Assert.Equal(0, ProgramDriver.View(scan, 0).GetVolumeRightIndex());
                ProgramDriver.Close(scan);
            });
        }

        [Fact]
        public void WithTheLicenceRefusedTheAIButtonStaysHiddenAndAnAICallReportsNoLicense()
        {
            ProgramDriver.OnUiThread(() =>
            {
                MainActivity2 scan = ProgramDriver.StartExam(new DeviceConnActivity());
                FreezeBothBladderViews(scan);
                FreezeLeftView freezePanel = ProgramDriver.Field<FreezeLeftView>(scan, "mFreezeLeftView");
                // Without the licence, the AI button stays hidden even with both bladder views
                // frozen.
                Assert.False(freezePanel.pictureBox_ai_measure.Visible);

                // Nothing opens the AI menu without the licence: its events are raised here.
                ProgramDriver.Click(freezePanel, freezePanel.pictureBox_ai_measure.Name);
                AIMeasureView menu = ProgramDriver.Field<AIMeasureView>(scan, "mAIMeasureView");
                ProgramDriver.Click(menu, "pictureBox_ai_item_aiMeasureViewItem_bladder_measure");
                // The bladder AI item starts an inference run, and the test waits until its timer
                // stops.
                Assert.True(ProgramDriver.PumpUntil(() => !ProgramDriver.Field<Timer>(scan, "timer_inference").Enabled));
                // The toast text and the loading mark are read now but asserted only after Close,
                // so a failing check still leaves no scan form open.
                string toast = Toast(scan);
                bool loading = ProgramDriver.Field<Control>(scan, "pictureBox_loading").Visible;
                // Live again, which turns the AI measure off for the next exam.
                ProgramDriver.Click(scan, "button_Freeze");
                ProgramDriver.Close(scan);
                Assert.Equal("AI: No license", toast);
                Assert.False(loading);
            });
        }
    }
}
