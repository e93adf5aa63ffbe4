/*
 * Opens the patient editor and the review screen from the scan screen's menu and ends an exam,
 * checking what each leaves stored and that the scan screen goes live again afterwards.
 * OpenFromMenu clicks the menu icon and then a button chosen by its text. AssertScanningAgain
 * checks that the scan screen is visible, unfrozen and receiving new frames. Patient records are
 * read back through PatientInfo by the id held in DeviceConnActivity.curPM.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Probe_API.Model;
using Xunit;

namespace Probe_API.Tests
{
    /// <summary>
    /// The forms the scan screen hands over to: patient information and review from its menu, and
    /// the device connection screen at End Exam.
    /// </summary>
    public class ScreensTests
    {
        /// <summary>
        /// The menu icon, then the menu's button with the given text; returns the form it opened.
        /// </summary>
        static T OpenFromMenu<T>(MainActivity2 scan, string text) where T : Form
        {
            ProgramDriver.Click(scan, "pictureBox_icon_menu");
            Control menu = ProgramDriver.Field<Control>(scan, "MenuView");
            // Single fails the test when the menu has no button with that text or more than one;
            // the same holds for the open form of type T.
            menu.Controls.OfType<Button>().Single(b => b.Text == text).PerformClick();
            return Application.OpenForms.OfType<T>().Single();
        }

        static void AssertScanningAgain(MainActivity2 scan)
        {
            Assert.True(scan.Visible);
            // The live state is checked by the freeze button's text, a hidden loading image and a
            // new frame arriving.
            Assert.Equal("Freeze", ProgramDriver.Field<Button>(scan, "button_Freeze").Text);
            Assert.False(ProgramDriver.Field<PictureBox>(scan, "pictureBox_loading").Visible);
            Bitmap shown = ProgramDriver.ShownImage(scan, 0);
            Assert.True(ProgramDriver.PumpUntil(() => ProgramDriver.ShownImage(scan, 0) != shown), "the image stays frozen");
        }

        [Fact]
        public void EditPatientInfoSavesTheRecordAndBackReturnsToScanning()
        {
            ProgramDriver.OnUiThread(() =>
            {
                MainActivity2 scan = ProgramDriver.StartExam(new DeviceConnActivity());
                PatientActivity patient = OpenFromMenu<PatientActivity>(scan, "Edit patient info");
                TextBox mrn = ProgramDriver.Field<TextBox>(patient, "textBox_MRN");
                // The editor opens filled with the current patient's MRN.
                Assert.Equal(DeviceConnActivity.curPM.get_MRN(), mrn.Text);

                mrn.Text = "J23";
                ProgramDriver.Field<TextBox>(patient, "textBox_FirstName").Text = "Ana";
                ProgramDriver.Click(patient, "button_Save");
                // The record is read back from storage by the current patient's id, so Save must
                // have written it, and the scan screen's title must follow the new MRN.
                PatientModel stored = new PatientInfo().getPatientInfo(DeviceConnActivity.curPM.get_patientId());
                Assert.Equal("J23", stored.get_MRN());
                Assert.Equal("Ana", stored.get_firstName());
                Assert.Equal("J23", scan.label_MRN_Top_Title.Text);

                // Back at once, before the scan screen's delayed hide would have run.
                ProgramDriver.Click(patient, "button_Back");
                // Pumping 600 ms lets any pending timers of the scan screen run before its state
                // is checked.
                ProgramDriver.Pump(600);
                AssertScanningAgain(scan);
                ProgramDriver.Close(scan);
            });
        }

        [Fact]
        public void ReviewShowsTheSavedImagesAndBackRestoresTheScreenMode()
        {
            ProgramDriver.OnUiThread(() =>
            {
                MainActivity2 scan = ProgramDriver.StartExam(new DeviceConnActivity());
                int savedAt = DateTime.Now.Second;
                ProgramDriver.Click(scan, "pictureBox_screenShot");
                // The image path is a comma-separated list with the newest file last.
                string first = DeviceConnActivity.curPM.get_imagePath().Split(',').Last();
                // One image a second is saved.
                ProgramDriver.PumpUntil(() => DateTime.Now.Second != savedAt);
                ProgramDriver.Click(scan, "pictureBox_screenShot");
                string second = DeviceConnActivity.curPM.get_imagePath().Split(',').Last();
                // Split screen sets the dual mode that Back from review must restore.
                ProgramDriver.Click(scan, "pictureBox_split_screen");

                SavedExamDetailActivity review = OpenFromMenu<SavedExamDetailActivity>(scan, "Review");
                ListBox list = ProgramDriver.Field<ListBox>(review, "listBox_Images");
                PictureBox picture = ProgramDriver.Field<PictureBox>(review, "pictureBox_Image");
                Assert.Contains(first, list.Items.Cast<string>());
                // Review opens on the newest image; choosing the first one loads a different Image
                // object into the picture box.
                Assert.Equal(second, list.SelectedItem);
                Image newest = picture.Image;
                Assert.NotNull(newest);
                list.SelectedItem = first;
                Assert.NotNull(picture.Image);
                Assert.NotSame(newest, picture.Image);

                // The scan screen hides while review is open.
                Assert.True(ProgramDriver.PumpUntil(() => !scan.Visible));
                ProgramDriver.Click(review, "button_Back");
                Assert.Equal(UIFeature.ScreenMode.MODE_DUAL, ProgramDriver.Field<UIFeature>(scan, "mUIFeature").GetScreenMode());
                AssertScanningAgain(scan);
                ProgramDriver.Close(scan);
            });
        }

        [Fact]
        public void EndExamSavesTheDurationAndTheNextExamIsANewPatient()
        {
            ProgramDriver.OnUiThread(() =>
            {
                DeviceConnActivity connection = new DeviceConnActivity();
                MainActivity2 scan = ProgramDriver.StartExam(connection);
                long id = DeviceConnActivity.curPM.get_patientId();
                DateTime scanning = DateTime.Now;
                ProgramDriver.Pump(200);

                // Elapsed time since the exam started is a lower bound for the saved duration; the
                // upper bound is now minus the stored start time.
                long least = (long)(DateTime.Now - scanning).TotalMilliseconds;
                ProgramDriver.Click(scan, "label_end_exam");
                // The connection screen is already visible right after the click, before the scan
                // screen is disposed.
                Assert.True(connection.Visible);
                Assert.True(ProgramDriver.PumpUntil(() => scan.IsDisposed));
                PatientModel finished = new PatientInfo().getPatientInfo(id);
                Assert.InRange(finished.get_duration(), least, Tools.AndroidSystem.currentTimeMillis() - finished.get_startTime());

                MainActivity2 next = ProgramDriver.StartExam(connection);
                // The next exam creates a patient whose id is one higher, with the MRN padded to
                // seven digits; for example, id 41 gives 0000042.
                Assert.Equal(string.Format("{0:0000000}", id + 1), next.label_MRN_Top_Title.Text);
                ProgramDriver.Close(next);
            });
        }
    }
}
