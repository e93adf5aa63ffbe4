/*
 * Opens the scan screen through ProgramDriver on an STA thread and checks the live image, layout,
 * freeze, cine loop and top-bar readouts. Private fields are read and protected handlers invoked
 * through reflection. Each test starts its own exam and ends with ProgramDriver.Close, so the
 * process keeps running for the next test.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace Probe_API.Tests
{
    /// <summary>
    /// The scan screen as the program opens it from the device connection screen.
    /// </summary>
    public class ScanScreenTests
    {
        static void Raise(Form form, string method)
        {
            // Calls a protected Form handler such as OnResizeBegin with empty event args, as the
            // window would when its border is dragged.
            typeof(Form).GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(form, new object[] { System.EventArgs.Empty });
        }

        [Fact]
        public void StartingAnExamShowsAMovingImageWithItsReadouts()
        {
            ProgramDriver.OnUiThread(() =>
            {
                MainActivity2 scan = ProgramDriver.StartExam(new DeviceConnActivity());
                Bitmap shown = ProgramDriver.ShownImage(scan, 0);
                // A copy, so the first frame's pixels stay available for comparison after the view
                // moves on to another bitmap.
                Bitmap first = new Bitmap(shown);
                Assert.Equal(LibManager.libGetImageHeightPx(), first.Height);

                // Each new frame arrives as a new Bitmap object; Differ then checks that the
                // pixels changed too, not only the reference.
                Assert.True(ProgramDriver.PumpUntil(() => ProgramDriver.ShownImage(scan, 0) != shown));
                Assert.True(ProgramDriver.Differ(first, ProgramDriver.ShownImage(scan, 0)));

                Assert.Equal(DeviceConnActivity.curPM.get_MRN(), scan.label_MRN_Top_Title.Text);
                Assert.Equal("Abodomen", ProgramDriver.Field<Label>(scan, "label_RP_Curr_Preset").Text);
                ProgramDriver.Close(scan);
            });
        }

        [Fact]
        public void TheScanScreenFitsItsWindowAndTheNextExamOpensAtItsSize()
        {
            ProgramDriver.OnUiThread(() =>
            {
                DeviceConnActivity connection = new DeviceConnActivity();
                MainActivity2 scan = ProgramDriver.StartExam(connection);
                scan.WindowState = FormWindowState.Normal;
                scan.Bounds = new Rectangle(40, 30, 1100, 700);
                // Lets the resize and its layout pass finish before the widths are read.
                ProgramDriver.Pump(300);

                UsImageView view = ProgramDriver.View(scan, 0);
                Control modes = ProgramDriver.Field<Control>(scan, "panel_Modes");
                Control rightPanel = ProgramDriver.Field<Control>(scan, "flowLayoutPanel_Right_Panel");
                Assert.Equal(scan.Width - modes.Width - rightPanel.Width, view.Width);
                Assert.Equal(modes.Width, view.Left);

                // After a resize, and after a drag of the window's border, the form still lays
                // out its controls.
                int layouts = 0;
                scan.Layout += (s, e) => layouts++;
                // PerformLayout raises Layout once while layout is not suspended, so the same
                // count after OnResizeBegin and OnResizeEnd shows the pair leaves layout running.
                scan.PerformLayout();
                Assert.Equal(1, layouts);
                Raise(scan, "OnResizeBegin");
                Raise(scan, "OnResizeEnd");
                layouts = 0;
                scan.PerformLayout();
                Assert.Equal(1, layouts);

                ProgramDriver.Click(scan, "label_end_exam");
                // End Exam may dispose the scan screen only after messages are pumped, so wait for
                // that before starting the next exam on the same connection screen.
                Assert.True(ProgramDriver.PumpUntil(() => scan.IsDisposed));
                MainActivity2 next = ProgramDriver.StartExam(connection);
                // The next exam reopens at the bounds the previous scan screen was given.
                Assert.Equal(new Rectangle(40, 30, 1100, 700), next.Bounds);
                ProgramDriver.Close(next);
            });
        }

        [Fact]
        public void FreezeStopsTheImageAndShowsTheFreezePanelUntilLive()
        {
            ProgramDriver.OnUiThread(() =>
            {
                MainActivity2 scan = ProgramDriver.StartExam(new DeviceConnActivity());
                ProgramDriver.Click(scan, "button_Freeze");
                Bitmap frozen = ProgramDriver.ShownImage(scan, 0);
                // Half a second of pumping with no new frame object shows the image is held.
                ProgramDriver.Pump(500);
                Control freezePanel = ProgramDriver.Field<Control>(scan, "mFreezeLeftView");
                Assert.Same(frozen, ProgramDriver.ShownImage(scan, 0));
                Assert.True(freezePanel.Visible);
                Assert.True(ProgramDriver.View(scan, 0).mUsImageFull.panel_cine.Visible);

                ProgramDriver.Click(scan, "button_Freeze");
                // A second click goes live again: a new frame replaces the frozen one and the
                // freeze panel hides.
                Assert.True(ProgramDriver.PumpUntil(() => ProgramDriver.ShownImage(scan, 0) != frozen));
                Assert.False(freezePanel.Visible);
                ProgramDriver.Close(scan);
            });
        }

        [Fact]
        public void TheCineBarShowsEarlierFramesOfTheFrozenLoop()
        {
            ProgramDriver.OnUiThread(() =>
            {
                MainActivity2 scan = ProgramDriver.StartExam(new DeviceConnActivity());
                // A second of live frames fills the cine loop with more than five frames.
                ProgramDriver.Pump(1000);
                ProgramDriver.Click(scan, "button_Freeze");
                UsImageFull full = ProgramDriver.View(scan, 0).mUsImageFull;
                Assert.True(full.tracker_bar_Maximum > 5);
                // After freezing, the slider sits on the newest frame, Maximum - 1.
                Assert.Equal(full.tracker_bar_Maximum - 1, full.trackBar_cine.Value);
                Bitmap last = new Bitmap(ProgramDriver.ShownImage(scan, 0));

                full.trackBar_cine.Value = 2;
                // Setting Value in code does not raise Scroll, so OnScroll is invoked to make the
                // view load frame 2, as a user's drag would.
                typeof(TrackBar).GetMethod("OnScroll", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(full.trackBar_cine, new object[] { System.EventArgs.Empty });
                Bitmap earlier = ProgramDriver.ShownImage(scan, 0);
                Assert.Equal(2, ProgramDriver.View(scan, 0).GetCurrCinbufferIndex());
                Assert.True(ProgramDriver.Differ(last, earlier));

                ProgramDriver.Click(full, "button_cine_left");
                // The left button steps one frame back, to 1, and shows another bitmap.
                Assert.Equal(1, full.trackBar_cine.Value);
                Assert.NotSame(earlier, ProgramDriver.ShownImage(scan, 0));
                ProgramDriver.Close(scan);
            });
        }

        [Fact]
        public void TheTopBarFollowsTheProbesBatteryAndTemperatureAndToastsFadeOut()
        {
            ProgramDriver.OnUiThread(() =>
            {
                MainActivity2 scan = ProgramDriver.StartExam(new DeviceConnActivity());
                Control battery = ProgramDriver.Field<Control>(scan, "pictureBox_Battery");
                Control temperature = ProgramDriver.Field<Control>(scan, "pictureBox_Temperature");
                // Clearing both icons makes the next status refresh observable; the test waits up
                // to 3 s for both to be set again.
                battery.BackgroundImage = null;
                temperature.BackgroundImage = null;
                Assert.True(ProgramDriver.PumpUntil(() => battery.BackgroundImage != null && temperature.BackgroundImage != null, 3000));

                scan.AddToastLabel("Hello");
                Label toast = ProgramDriver.Field<Label>(scan, "toastLabel");
                Assert.True(toast.Visible);
                Assert.Equal("Hello", toast.Text);
                // The battery runs down while scanning.
                int level = (int)LibManager.libGetBatteryLevel();
                // The battery level has to drop within 5 s, and the toast must hide within 10 s.
                Assert.True(ProgramDriver.PumpUntil(() => (int)LibManager.libGetBatteryLevel() < level, 5000));
                Assert.True(ProgramDriver.PumpUntil(() => !toast.Visible, 10000));
                ProgramDriver.Close(scan);
            });
        }
    }
}
