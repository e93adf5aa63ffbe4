/*
 * Drives the scan screen's image panes the way a user would and checks the panes, the imaging
 * library and the rendered frames after each step. Each test runs its steps on the UI thread
 * through ProgramDriver, starts an exam, acts, then closes the scan screen. User input is
 * simulated by calling the controls' non-public mouse and scroll handlers through reflection, and
 * private fields are read by name. Because the library and the screen update asynchronously, each
 * check that depends on them pumps messages until its condition holds rather than asserting at
 * once.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using static Probe_API.Listner;

namespace Probe_API.Tests
{
    /// <summary>
    /// The image panes of the scan screen: modes, depth, zoom and pan, split screen.
    /// </summary>
    public class ImagePaneTests
    {
        /// <summary>
        /// Looks up the handler by the runtime type of the event args, so a MouseEventArgs selects
        /// the overload that takes MouseEventArgs; if no such non-public instance method exists,
        /// GetMethod returns null and the Invoke call throws.
        /// </summary>
        static void Raise(Control control, string method, EventArgs e)
        {
            control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null).Invoke(control, new object[] { e });
        }

        /// <summary>
        /// Builds a single left-button click with no wheel delta, at (x, y) in the control's own
        /// client pixels.
        /// </summary>
        static void Mouse(Control control, string method, int x, int y)
        {
            Raise(control, method, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        }

        /// <summary>
        /// Returns only once the library reports the requested mode and the loading indicator is
        /// off, then pumps 300 more before the caller's next step; the same helper in
        /// MeasureJobTests skips this extra pump.
        /// </summary>
        static void SwitchMode(MainActivity2 scan, string button, EnumMode mode)
        {
            ProgramDriver.Click(scan, button);
            Assert.True(ProgramDriver.PumpUntil(() => LibManager.libGetMode() == mode && !scan.isShowLoading));
            ProgramDriver.Pump(300);
        }

        /// <summary>
        /// Mean x of the colour the probe paints into the frame (inside its colour box), -1 with
        /// none.
        /// </summary>
        static int ColourCentre(Bitmap frame)
        {
            // Samples every second pixel in both directions, a quarter of the frame. A pixel
            // counts as colour when red and blue differ by more than 60, which no grey pixel
            // (equal channels) can do. For example, coloured samples at x = 10 and x = 30 give sum
            // 40 and count 2, so the result is 20; the division truncates.
            long sum = 0, count = 0;
            for (int x = 0; x < frame.Width; x += 2)
            {
                for (int y = 0; y < frame.Height; y += 2)
                {
                    Color c = frame.GetPixel(x, y);
                    if (Math.Abs(c.R - c.B) > 60)
                    {
                        sum += x;
                        count++;
                    }
                }
            }
            return count == 0 ? -1 : (int)(sum / count);
        }

        /// <summary>
        /// Types <paramref name="path"/> into the next file dialog once it is open and presses
        /// its Open button.
        /// </summary>
        static void ChooseFile(string path)
        {
            // Must be called before the click that opens the dialog, because the modal dialog
            // blocks the caller; the WinForms timer still ticks inside the dialog's own message
            // loop and finds it there.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Polls every 50 ms until a form of that type name is open; until then nothing is
                // done and the timer keeps running.
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "DialogForm");
                if (box != null)
                {
                    // The timer is disposed on the first tick that finds the dialog, so the path
                    // is typed and Open pressed only once.
                    timer.Dispose();
                    FileDialog dialog = ProgramDriver.Field<FileDialog>(box, "owner");
                    BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
                    ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", flags).GetValue(dialog)).Text = path;
                    typeof(FileDialog).GetMethod("OnClickOpenSaveButton", flags).Invoke(dialog, new object[] { null, EventArgs.Empty });
                }
            };
            timer.Start();
        }

        [Fact]
        public void EachModeShowsItsOverlayAndStrip()
        {
            ProgramDriver.OnUiThread(() =>
            {
                // Pane 0 is the main image pane; its surface is the control that receives the
                // simulated mouse events.
                MainActivity2 scan = ProgramDriver.StartExam(new DeviceConnActivity());
                UsImageView main = ProgramDriver.View(scan, 0);
                Control surface = main.GetUsImage();

                Control buttonM = ProgramDriver.Field<Control>(scan, "button_M");
                Control buttonCF = ProgramDriver.Field<Control>(scan, "button_CF");
                // In colour mode the ROI box is on, the CF button is bold and M cannot be entered
                // directly.
                SwitchMode(scan, "button_CF", EnumMode.MODE_C);
                Assert.True(ProgramDriver.Field<bool>(main, "isRoiOn"));
                Assert.True(buttonCF.Font.Bold);
                Assert.False(buttonM.Enabled);
                // At least one coloured sample must exist, otherwise the later shift of the colour
                // centre could not be measured.
                int colourCentre = ColourCentre(ProgramDriver.ShownImage(scan, 0));
                Assert.True(colourCentre >= 0);
                // Dragging the box by its centre moves the colour the probe paints.
                float[] matrix = { surface.Width / (float)LibManager.libGetImageWidthPx(), 0, 0, 0, surface.Height / (float)LibManager.libGetImageHeightPx(), 0, 0, 0, 1 };
                int x = (int)(main.roiView.GetRoiCenterX() * matrix[0]);
                int y = (int)(main.roiView.GetRoiCenterY() * matrix[4]);
                // Drags the ROI 60 surface pixels to the right, then waits until the colour's mean
                // x has moved by more than 10 pixels.
                Mouse(surface, "OnMouseDown", x, y);
                Mouse(surface, "OnMouseMove", x + 60, y);
                Mouse(surface, "OnMouseUp", x + 60, y);
                Assert.True(ProgramDriver.PumpUntil(() => Math.Abs(ColourCentre(ProgramDriver.ShownImage(scan, 0)) - colourCentre) > 10));

                // In M mode the ROI is off, the line view is in M, pane 4 receives its image and
                // CF is disabled.
                SwitchMode(scan, "button_M", EnumMode.MODE_M);
                Assert.False(ProgramDriver.Field<bool>(main, "isRoiOn"));
                Assert.Equal(EnumMode.MODE_M, main.usLineView.mode);
                Assert.True(ProgramDriver.PumpUntil(() => ProgramDriver.ShownImage(scan, 4) != null));
                Assert.False(buttonCF.Enabled);

                // PW is first only previewed from colour mode: the gate line is shown and the line
                // view is set to PW while the library stays in MODE_C until PW_Enter.
                SwitchMode(scan, "button_CF", EnumMode.MODE_C);
                ProgramDriver.Click(scan, "button_PW");
                Assert.True(ProgramDriver.Field<bool>(main, "isUsLineOn"));
                Assert.Equal(EnumMode.MODE_PW, main.usLineView.mode);
                // Dragged past the fan's side and let go, the gate keeps the last line inside it.
                float radius = (LibManager.libGetRPx() + LibManager.libGetImageHeightPx() - LibManager.libGetOriginYPx()) / 2;
                Func<double, Point> fan = theta => new Point((int)((LibManager.libGetOriginXPx() + radius * Math.Sin(theta)) * matrix[0]), (int)((LibManager.libGetOriginYPx() + radius * Math.Cos(theta)) * matrix[4]));
                Point inside = fan(LibManager.libGetTheta() / 2), outside = fan(LibManager.libGetTheta() * 1.5);
                Mouse(surface, "OnMouseDown", inside.X, inside.Y);
                Mouse(surface, "OnMouseUp", inside.X, inside.Y);
                ProgramDriver.Pump(300);
                // A press and release inside the fan sets the gate; its scan line must then lie
                // strictly between 0.5 and 1.
                float scanLine = LibManager.libGetScanlinePWmode();
                Assert.True(scanLine > 0.5 && scanLine < 1);
                Mouse(surface, "OnMouseDown", inside.X, inside.Y);
                Mouse(surface, "OnMouseMove", outside.X, outside.Y);
                Mouse(surface, "OnMouseUp", outside.X, outside.Y);
                ProgramDriver.Pump(300);
                // Compared to 3 decimal places: the drag to the outside point must leave the scan
                // line where the inside click put it.
                Assert.Equal(scanLine, LibManager.libGetScanlinePWmode(), 3);
                // Entering PW shows the spectrum in pane 5, laid out directly under the main pane.
                SwitchMode(scan, "button_PW_Enter", EnumMode.MODE_PW);
                Assert.True(ProgramDriver.PumpUntil(() => ProgramDriver.ShownImage(scan, 5) != null));
                Assert.Equal(ProgramDriver.View(scan, 0).Bottom, ProgramDriver.View(scan, 5).Top);

                // PD is reached from B through colour mode.
                SwitchMode(scan, "button_B", EnumMode.MODE_B);
                SwitchMode(scan, "button_PD", EnumMode.MODE_PD);
                Assert.True(ProgramDriver.Field<bool>(main, "isRoiOn"));
                ProgramDriver.Close(scan);
            });
        }

        /// <summary>
        /// Setting the combo's Text is enough to drive the change; the view, the library parameter
        /// and the readout label are then checked after pumping.
        /// </summary>
        [Fact]
        public void ChoosingADepthSetsTheProbeTheReadoutAndTheRuler()
        {
            ProgramDriver.OnUiThread(() =>
            {
                MainActivity2 scan = ProgramDriver.StartExam(new DeviceConnActivity());
                ComboBox depth = ProgramDriver.Field<ComboBox>(scan, "comboBox_depth");
                // The combo must be visible and lie wholly inside the scan screen's client area.
                Assert.True(depth.Visible && scan.ClientRectangle.Contains(depth.Bounds), "the depth combo is not on screen");
                depth.Text = "20";
                Assert.True(ProgramDriver.PumpUntil(() => ProgramDriver.Field<float>(ProgramDriver.View(scan, 0), "mDepth") == 20f));
                // Parameter (0, 3) of the library is expected to hold the chosen depth.
                Assert.Equal(20f, LibManager.libLelGetParam(0, 3));
                Assert.Equal("20 cm", ProgramDriver.Field<Label>(scan, "label_RP_Depth").Text);
                ProgramDriver.Close(scan);
            });
        }

        [Fact]
        public void TheZoomBarEnlargesTheImageAndTheMouseMovesIt()
        {
            ProgramDriver.OnUiThread(() =>
            {
                MainActivity2 scan = ProgramDriver.StartExam(new DeviceConnActivity());
                UsImageView main = ProgramDriver.View(scan, 0);
                Control surface = main.GetUsImage();
                Size fitted = surface.Size;
                TrackBar zoom = ProgramDriver.Field<TrackBar>(scan, "trackBar_zoom");

                // Setting the value and scrolling without a held mouse button leaves the surface
                // at its fitted size.
                zoom.Value = 100;
                Raise(zoom, "OnScroll", EventArgs.Empty);
                Assert.Equal(fitted, surface.Size);
                // Only a scroll between mouse down and mouse up on the bar resizes the surface; at
                // value 100 the result must be exactly twice the fitted width and height.
                Mouse(zoom, "OnMouseDown", 0, 0);
                Raise(zoom, "OnScroll", EventArgs.Empty);
                Mouse(zoom, "OnMouseUp", 0, 0);
                Assert.Equal(new Size(fitted.Width * 2, fitted.Height * 2), surface.Size);
                // The enlarged image still covers the pane.
                Assert.True(surface.Left <= 0 && surface.Right >= main.Width);

                // Both the screen cursor and the event coordinates move by (40, 30) between press
                // and move.
                Point start = surface.Location;
                Cursor.Position = new Point(500, 400);
                Mouse(surface, "OnMouseDown", 10, 10);
                Cursor.Position = new Point(540, 430);
                Mouse(surface, "OnMouseMove", 50, 40);
                Mouse(surface, "OnMouseUp", 50, 40);
                // The surface follows the drag but its left and top never go above 0. For example,
                // a start of (-300, -200) ends at (-260, -170), while (-20, -10) ends at (0, 0).
                Assert.Equal(new Point(Math.Min(0, start.X + 40), Math.Min(0, start.Y + 30)), surface.Location);
                ProgramDriver.Close(scan);
            });
        }

        [Fact]
        public void SplitScreenCopiesTheLiveImageToTheSecondScreenAndSavesBoth()
        {
            ProgramDriver.OnUiThread(() =>
            {
                // Pane 1 is the second screen, which the split icon lays out at the main pane's
                // width, directly to its left.
                MainActivity2 scan = ProgramDriver.StartExam(new DeviceConnActivity());
                UsImageView second = ProgramDriver.View(scan, 1);
                ProgramDriver.Click(scan, "pictureBox_split_screen");
                ProgramDriver.Pump(300);
                Assert.Equal(ProgramDriver.View(scan, 0).Width, second.Width);
                Assert.Equal(ProgramDriver.View(scan, 0).Left, second.Right);

                // The copied frame must still be the same Bitmap instance after pumping, so live
                // frames do not replace it on the second screen.
                ProgramDriver.Click(second, "button_Copy");
                Bitmap copy = ProgramDriver.ShownImage(scan, 1);
                Assert.NotNull(copy);
                Assert.True(UsImageView.isCopiedToSplit2Screen);
                ProgramDriver.Pump(300);
                Assert.Same(copy, ProgramDriver.ShownImage(scan, 1));

                // Upload must change the image path list. Its last comma-separated entry names a
                // file that must exist exactly once anywhere under DBDestDir.
                string saved = DeviceConnActivity.curPM.get_imagePath();
                ProgramDriver.Click(second, "button_Upload");
                string listed = DeviceConnActivity.curPM.get_imagePath();
                Assert.NotEqual(saved, listed);
                string file = listed.Substring(listed.LastIndexOf(',') + 1);
                Assert.True(System.IO.Directory.GetFiles(DeviceConnActivity.DBDestDir, file, System.IO.SearchOption.AllDirectories).Length == 1);

                // An imported image with no raw counterpart is shown on the second screen once
                // confirmed.
                string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "import", "DualScreenImportImage");
                // Writes a 64 x 48 PNG into a temporary import folder to serve as the imported
                // picture.
                System.IO.Directory.CreateDirectory(folder);
                string picked = System.IO.Path.Combine(folder, "picked.png");
                using (Bitmap image = new Bitmap(64, 48))
                {
                    image.Save(picked, System.Drawing.Imaging.ImageFormat.Png);
                }
                // The file choice is armed before the Import click because the click opens a
                // blocking file dialog.
                ChooseFile(picked);
                ProgramDriver.Click(second, "button_Import");
                Assert.True(UsImageView.isLoadedToSplit2Screen);
                // Clicking the confirm icon shows the imported picture at its own 64 x 48 size on
                // the second screen.
                Mouse(ProgramDriver.Field<Control>(scan, "pictureBox_dual_screen_import_smallImage_confirm"), "OnMouseClick", 5, 5);
                Assert.Equal(new Size(64, 48), ProgramDriver.ShownImage(scan, 1).Size);
                // The flag is static, so it is cleared here before the following steps.
                UsImageView.isLoadedToSplit2Screen = false;

                ProgramDriver.Click(second, "button_Unfold");
                ProgramDriver.Pump(300);
                Assert.True(UsImageView.isDualScrUnfolded);
                // Unfolded, the main image covers the second screen: Fold is on top of it and
                // brings the dual layout back.
                UsImageView main = ProgramDriver.View(scan, 0);
                UIFeature feature = ProgramDriver.Field<UIFeature>(scan, "mUIFeature");
                // Exactly one button_Fold must exist among the main pane's controls, and it must
                // be the topmost control at its own centre, not hidden under the second screen.
                Control fold = main.Controls.Find("button_Fold", true).Single();
                Assert.Same(fold, ProgramDriver.TopmostAt(scan, fold.PointToScreen(new Point(fold.Width / 2, fold.Height / 2))));
                ProgramDriver.Click(main, "button_Fold");
                Assert.Equal(UIFeature.ScreenMode.MODE_DUAL, feature.GetScreenMode());
                // Left unfolded through the split icon, the next dual layout unfolds on the first press.
                ProgramDriver.Click(second, "button_Unfold");
                ProgramDriver.Click(scan, "pictureBox_split_screen");
                ProgramDriver.Click(scan, "pictureBox_split_screen");
                ProgramDriver.Click(second, "button_Unfold");
                Assert.Equal(UIFeature.ScreenMode.MODE_DUAL_UNFOLD, feature.GetScreenMode());
                // A last press on the split icon toggles the layout once more before the screen is
                // closed.
                ProgramDriver.Click(scan, "pictureBox_split_screen");
                ProgramDriver.Close(scan);
            });
        }
    }
}
