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
        [Fact]
        public void StartingAnExamShowsAMovingImageWithItsReadouts()
        {
            ProgramDriver.OnUiThread(() =>
            {
                MainActivity2 scan = ProgramDriver.StartExam(new DeviceConnActivity());
                Bitmap first = ProgramDriver.ShownImage(scan, 0);
                Assert.Equal(LibManager.libGetImageHeightPx(), first.Height);
                Color firstCentre = first.GetPixel(first.Width / 2, first.Height / 2);

                Assert.True(ProgramDriver.PumpUntil(() => ProgramDriver.ShownImage(scan, 0) != first));
                Bitmap next = ProgramDriver.ShownImage(scan, 0);
                Assert.NotEqual(firstCentre, next.GetPixel(next.Width / 2, next.Height / 2));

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
                ProgramDriver.Pump(300);

                UsImageView view = ProgramDriver.View(scan, 0);
                Control modes = ProgramDriver.Field<Control>(scan, "panel_Modes");
                Control rightPanel = ProgramDriver.Field<Control>(scan, "flowLayoutPanel_Right_Panel");
                Assert.Equal(scan.Width - modes.Width - rightPanel.Width, view.Width);
                Assert.Equal(modes.Width, view.Left);

                ProgramDriver.Click(scan, "label_end_exam");
                Assert.True(ProgramDriver.PumpUntil(() => scan.IsDisposed));
                MainActivity2 next = ProgramDriver.StartExam(connection);
                Assert.Equal(new Rectangle(40, 30, 1100, 700), next.Bounds);
                ProgramDriver.Close(next);
            });
        }
    }
}
