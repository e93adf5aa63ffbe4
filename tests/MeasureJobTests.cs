/*
 * Checks the measurement tools on a frozen image by placing them through the freeze menu, dragging
 * their ends with simulated mouse events, and comparing the readouts the tools report with values
 * recomputed from their points. The helpers form one conversion chain: image pixels are scaled to
 * surface pixels by the current surface size, and surface pixels are turned into centimetres by
 * the depth over the surface height. Visible clips this to the part of the surface that is
 * actually in view under zoom. Expected readouts are formatted the way the tool shows them, and
 * the test pumps until the shown text matches, since the tools update asynchronously.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Probe_API.CustomView;
using Xunit;
using static Probe_API.Listner;

namespace Probe_API.Tests
{
    /// <summary>
    /// The tools on a frozen image (J13), the M and PW measures (J14), the bladder volume (J15)
    /// and the annotation (J17), as the scan screen offers them.
    /// </summary>
    public class MeasureJobTests
    {
        /// <summary>
        /// The PointF is cast to int, truncating toward zero, so 12.9 becomes 12.
        /// </summary>
        static void Mouse(Control surface, string method, PointF at)
        {
            surface.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(MouseEventArgs) }, null)
                .Invoke(surface, new object[] { new MouseEventArgs(MouseButtons.Left, 1, (int)at.X, (int)at.Y, 0) });
        }

        /// <summary>
        /// One down, one move and one up, with no intermediate moves: the tool sees a jump straight
        /// to the target.
        /// </summary>
        static void Drag(Control surface, PointF from, PointF to)
        {
            Mouse(surface, "OnMouseDown", from);
            Mouse(surface, "OnMouseMove", to);
            Mouse(surface, "OnMouseUp", to);
        }

        /// <summary>
        /// Where an image pixel of pane view shows on its surface.
        /// </summary>
        static PointF OnSurface(UsImageView view, PointF imagePoint)
        {
            // The result depends on the current surface size, so under zoom it gives zoomed
            // surface coordinates. For example, with a 512 x 512 image on a 1024 x 768 surface,
            // image point (100, 200) maps to (200, 300).
            Control surface = view.GetUsImage();
            return new PointF(imagePoint.X * surface.Width / LibManager.libGetImageWidthPx(), imagePoint.Y * surface.Height / LibManager.libGetImageHeightPx());
        }

        /// <summary>
        /// A line's length in cm: its surface pixels times the depth over the surface height.
        /// </summary>
        static double Cm(UsImageView view, Point p1, Point p2)
        {
            // Both axes use the same centimetres per pixel, taken from the height. For example,
            // depth 20 over a surface height of 800 gives 0.025 cm per pixel, so a 40 pixel line
            // is 1 cm.
            PointF a = OnSurface(view, p1);
            PointF b = OnSurface(view, p2);
            return Math.Sqrt(Math.Pow(a.X - b.X, 2) + Math.Pow(a.Y - b.Y, 2)) * LibManager.libGetDepth() / view.GetUsImage().Height;
        }

        /// <summary>
        /// The part of the surface that the pane shows below the cine bar, in surface pixels.
        /// </summary>
        static Rectangle Visible(UsImageView view)
        {
            // In surface coordinates the pane's top left corner sits at (-surface.Left,
            // -surface.Top). A visible cine bar moves the top down to its bottom, and the result
            // is clipped to the surface. For example, with the surface at (-200, -100), the cine
            // bar's bottom at 50 and a 600 x 400 pane, this gives (200, 150, 600, 350) before
            // clipping.
            Control surface = view.GetUsImage();
            Control cine = view.mUsImageFull.Controls["panel_cine"];
            int top = cine.Visible ? cine.Bottom : 0;
            return Rectangle.Intersect(new Rectangle(-surface.Left, top - surface.Top, view.Width, view.Height - top), new Rectangle(Point.Empty, surface.Size));
        }

        /// <summary>
        /// Starts an exam with the screen's pointer off the scan screen, so that only the mouse
        /// events the test sends reach the image.
        /// </summary>
        static MainActivity2 StartExam()
        {
            // Moves the real screen pointer to the screen's top left corner before the exam
            // starts.
            Cursor.Position = Point.Empty;
            return ProgramDriver.StartExam(new DeviceConnActivity());
        }

        /// <summary>
        /// Every tool, and the clear command, is reached through the freeze screen's measure menu:
        /// first the menu label, then the item.
        /// </summary>
        static void Menu(MainActivity2 scan, string item)
        {
            ProgramDriver.Click(scan, "label_freeze_Measure");
            ProgramDriver.Click(scan, item);
        }

        /// <summary>
        /// Unlike the ImagePaneTests helper, this one returns as soon as the mode and loading state
        /// match, without extra pumping.
        /// </summary>
        static void SwitchMode(MainActivity2 scan, string button, EnumMode mode)
        {
            ProgramDriver.Click(scan, button);
            Assert.True(ProgramDriver.PumpUntil(() => LibManager.libGetMode() == mode && !scan.isShowLoading));
        }

        /// <summary>
        /// What the surface shows.
        /// </summary>
        static Bitmap Shown(Control surface)
        {
            // The caller owns the returned bitmap; it is a snapshot of the surface at the time of
            // the call.
            Bitmap shown = new Bitmap(surface.Width, surface.Height);
            surface.DrawToBitmap(shown, new Rectangle(Point.Empty, surface.Size));
            return shown;
        }

        [Fact]
        public void ADistanceOnTheFrozenImageFollowsTheDragAndClearAllRemovesIt()
        {
            ProgramDriver.OnUiThread(() =>
            {
                MainActivity2 scan = StartExam();
                ProgramDriver.Click(scan, "button_Freeze");
                Menu(scan, "measureViewItem_distance");
                UsImageView main = ProgramDriver.View(scan, 0);
                // Single asserts that the menu created exactly one distance tool.
                DistanceView distance = ProgramDriver.Field<List<DistanceView>>(main, "distances").Single();

                Point start = distance.GetDistancePoint2();
                PointF end = OnSurface(main, start);
                // Drags the second end by (80, 120) surface pixels from where that end is shown.
                Drag(main.GetUsImage(), end, new PointF(end.X + 80, end.Y + 120));
                Assert.NotEqual(start, distance.GetDistancePoint2());
                // The expected reading is the new line's length in cm, formatted to three decimals
                // in the invariant culture.
                string shown = Cm(main, distance.GetDistancePoint1(), distance.GetDistancePoint2()).ToString("0.000", CultureInfo.InvariantCulture);
                Assert.True(ProgramDriver.PumpUntil(() => distance.GetReportDistance() == shown), distance.GetReportDistance() + " for " + shown);

                Menu(scan, "measureViewItem_clear");
                Assert.Empty(ProgramDriver.Field<List<DistanceView>>(main, "distances"));
                ProgramDriver.Close(scan);
            });
        }
        [Fact]
        public void TypedTextIsPlacedOnTheFrozenImage()
        {
            ProgramDriver.OnUiThread(() =>
            {
                MainActivity2 scan = StartExam();
                ProgramDriver.Click(scan, "button_Freeze");
                ProgramDriver.Click(scan, "label_freeze_Annotation");
                UsImageView main = ProgramDriver.View(scan, 0);
                Assert.True(main.textBox_annotation.Visible);
                Rectangle box = main.textBox_annotation.Bounds;
                // Shifts the text box's bounds by minus the surface's location, so the box is
                // given in surface pixels. For example, a surface at (-100, -50) moves a box at
                // (30, 20) to (130, 70).
                box.Offset(-main.GetUsImage().Left, -main.GetUsImage().Top);
                Bitmap before = Shown(main.GetUsImage());

                main.textBox_annotation.Text = "Liver";
                ProgramDriver.Click(main.mUsImageFull, "button_OK");
                Assert.False(main.textBox_annotation.Visible);
                Bitmap after = Shown(main.GetUsImage());
                // Index i walks the box row by row, with x = i % width and y = i / width; at least
                // one pixel inside the box must differ after OK.
                Assert.Contains(Enumerable.Range(0, box.Width * box.Height), i => before.GetPixel(box.X + i % box.Width, box.Y + i / box.Width) != after.GetPixel(box.X + i % box.Width, box.Y + i / box.Width));
                ProgramDriver.Close(scan);
            });
        }
        [Fact]
        public void TheBladderLinesOfBothViewsGiveTheVolume()
        {
            ProgramDriver.OnUiThread(() =>
            {
                MainActivity2 scan = StartExam();
                UsImageView main = ProgramDriver.View(scan, 0);
                UsImageView second = ProgramDriver.View(scan, 1);
                // Straight from a running PW spectrum to B: the spectrum's pane goes behind.
                SwitchMode(scan, "button_CF", EnumMode.MODE_C);
                ProgramDriver.Click(scan, "button_PW");
                SwitchMode(scan, "button_PW_Enter", EnumMode.MODE_PW);
                Assert.True(ProgramDriver.PumpUntil(() => ProgramDriver.ShownImage(scan, 5) != null));
                SwitchMode(scan, "button_B", EnumMode.MODE_B);
                // The bladder preset is opened from the presets picture box; its button is found
                // by its text and clicked by invoking OnClick directly.
                ProgramDriver.Click(main.mUsImageFull, "pictureBox_BP");
                Control bladder = scan.Controls.Find("PanelPreset_button_preset", true).Single(b => b.Text == "Bladder Meas.");
                bladder.GetType().GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(bladder, new object[] { EventArgs.Empty });
                UIFeature feature = ProgramDriver.Field<UIFeature>(scan, "mUIFeature");
                Assert.True(ProgramDriver.PumpUntil(() => feature.GetScreenMode() == UIFeature.ScreenMode.MODE_BLADDER_SINGLE && !scan.isShowLoading));
                // The transverse view, then the longitudinal one, which freezes both.
                ProgramDriver.Click(scan, "pictureBox_bladder_meas");
                ProgramDriver.Click(scan, "pictureBox_bladder_meas");
                Assert.Equal(UIFeature.ScreenMode.MODE_BLADDER_FREEZE, feature.GetScreenMode());
                // After the second press the second screen is in front at a point three quarters
                // of the way down its centre line.
                Assert.True(second.Contains(ProgramDriver.TopmostAt(scan, second.PointToScreen(new Point(second.Width / 2, second.Height * 3 / 4)))));

                Menu(scan, "bladderMeasViewItem_L");
                Menu(scan, "bladderMeasViewItem_L");
                Menu(scan, "bladderMeasViewItem_R");
                // The second screen's L lines come first, then the main pane's R line, so after
                // two L and one R the R line is lines[2].
                List<VolumeLeftView> lines = ProgramDriver.Field<List<VolumeLeftView>>(second, "volumeLefts").Concat(ProgramDriver.Field<List<VolumeLeftView>>(main, "volumeRights")).ToList();
                Assert.Equal(3, lines.Count);
                // The R line made longer than the L lines.
                // The bladder freeze zooms the panes; the line starts a third into what the pane shows.
                Control surface = main.GetUsImage();
                Rectangle visible = Visible(main);
                // The drag starts 100 pixels to the right of a point a third of the way into the
                // visible rectangle.
                PointF end = new PointF(visible.X + visible.Width / 3 + 100, visible.Y + visible.Height / 3);
                Drag(surface, end, new PointF(end.X + 60, end.Y + 80));
                // The volume is 0.52 times the product of the three reported lengths, to three
                // decimals. For example, lengths 4, 5 and 6 give 0.52 × 120 = 62.400.
                Func<string> volume = () => (lines.Aggregate(0.52, (product, line) => product * double.Parse(line.GetReportDistance(), CultureInfo.InvariantCulture))).ToString("0.000", CultureInfo.InvariantCulture);
                Assert.True(ProgramDriver.PumpUntil(() => lines[2].GetReportDistance() != lines[0].GetReportDistance() && ProgramDriver.Field<string>(second, "bladderVolText") == volume()));
                ProgramDriver.Close(scan);
            });
        }
        [Fact]
        public void OnAZoomedImageANewDistanceAndItsValueAreInThePaneAndItsLengthIsTrue()
        {
            ProgramDriver.OnUiThread(() =>
            {
                MainActivity2 scan = StartExam();
                UsImageView main = ProgramDriver.View(scan, 0);
                Control surface = main.GetUsImage();
                SizeF fitted = surface.Size;
                TrackBar zoom = ProgramDriver.Field<TrackBar>(scan, "trackBar_zoom");
                // As in the pane tests, the bar's scroll resizes only between mouse down and up;
                // at 40 the surface is enlarged and shifted up and left.
                zoom.Value = 40;
                Mouse(zoom, "OnMouseDown", PointF.Empty);
                zoom.GetType().GetMethod("OnScroll", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(zoom, new object[] { EventArgs.Empty });
                Mouse(zoom, "OnMouseUp", PointF.Empty);
                Assert.True(surface.Left < 0 && surface.Top < 0);
                ProgramDriver.Click(scan, "button_Freeze");
                Menu(scan, "measureViewItem_distance");
                DistanceView distance = ProgramDriver.Field<List<DistanceView>>(main, "distances").Single();

                Point p1 = distance.GetDistancePoint1();
                Point p2 = distance.GetDistancePoint2();
                // Both ends of the new distance must fall inside the part of the surface in view,
                // not at image positions outside it.
                Assert.True(Visible(main).Contains(Point.Round(OnSurface(main, p1))) && Visible(main).Contains(Point.Round(OnSurface(main, p2))));
                // Its value is written at the top left of what the pane shows, in the slot's yellow.
                Bitmap pane = new Bitmap(main.Width, main.Height);
                main.DrawToBitmap(pane, new Rectangle(Point.Empty, main.Size));
                // Visible's location plus the surface's location turns the visible top left corner
                // into pane coordinates.
                Point corner = Visible(main).Location + (Size)surface.Location;
                // Searches a 200 x 40 area offset by (60, 25) from that corner for an exactly
                // yellow pixel; colours are compared through ToArgb, since Color equality also
                // compares how the colour was named.
                Assert.Contains(Enumerable.Range(0, 200 * 40), i => pane.GetPixel(corner.X + 60 + i % 200, corner.Y + 25 + i / 200).ToArgb() == Color.Yellow.ToArgb());
                // The same two image points on the fitted image.
                double dx = (p1.X - p2.X) * fitted.Width / LibManager.libGetImageWidthPx();
                double dy = (p1.Y - p2.Y) * fitted.Height / LibManager.libGetImageHeightPx();
                Assert.True(ProgramDriver.PumpUntil(() => distance.GetReportDistance() != null));
                Assert.Equal(Math.Sqrt(dx * dx + dy * dy) * LibManager.libGetDepth() / fitted.Height, double.Parse(distance.GetReportDistance(), CultureInfo.InvariantCulture), 2);
                ProgramDriver.Close(scan);
            });
        }

        [Fact]
        public void TheVesselDiameterDrivesTheAutoMeasureReadoutAndThePIMeasure()
        {
            ProgramDriver.OnUiThread(() =>
            {
                MainActivity2 scan = StartExam();
                SwitchMode(scan, "button_CF", EnumMode.MODE_C);
                ProgramDriver.Click(scan, "button_PW");
                SwitchMode(scan, "button_PW_Enter", EnumMode.MODE_PW);
                // Auto measure puts a diameter line on the main pane, and freezing keeps it there
                // for dragging.
                ProgramDriver.Click(scan, "button_PW_Auto_Measure");
                ProgramDriver.Click(scan, "button_Freeze");
                UsImageView main = ProgramDriver.View(scan, 0);
                Label diameter = ProgramDriver.Field<Label>(scan, "label_RP_Diam");
                Assert.True(diameter.Visible);

                // The auto measure line across the vessel, dragged longer: the readout follows it.
                DistanceView line = ProgramDriver.Field<DistanceView>(main, "pwDiam");
                PointF end = OnSurface(main, line.GetDistancePoint2());
                Drag(main.GetUsImage(), end, new PointF(end.X, end.Y + 60));
                // The expected text is in mm (cm × 10), formatted with "f" in the current culture,
                // unlike the invariant strings elsewhere.
                Func<string> shown = () => "Diam: " + (Cm(main, line.GetDistancePoint1(), line.GetDistancePoint2()) * 10).ToString("f") + " mm";
                Assert.True(ProgramDriver.PumpUntil(() => diameter.Text == shown()), diameter.Text + " for " + shown());

                // PI computes the flow with the diameter of the line it puts on the image.
                Menu(scan, "measureViewItem_pwMeasurePI");
                // The PI tool lives in pane 5, and its diameter must equal the main pane's, which
                // must be positive; the floats are compared exactly.
                PWMeasureView pi = ProgramDriver.View(scan, 5).pwMeasureView;
                Assert.True(ProgramDriver.PumpUntil(() => main.GetDiameter() > 0 && ProgramDriver.Field<float>(pi, "diameter") == main.GetDiameter()));
                ProgramDriver.Close(scan);
            });
        }
        [Fact]
        public void EachToolStopsAtItsMaxCountAndClearAllStartsAgainAtSlotZero()
        {
            ProgramDriver.OnUiThread(() =>
            {
                MainActivity2 scan = StartExam();
                ProgramDriver.Click(scan, "button_Freeze");
                UsImageView main = ProgramDriver.View(scan, 0);
                // Five presses of each tool reach both caps only if both are at most five, which
                // the following asserts require.
                for (int i = 0; i < 5; i++)
                {
                    Menu(scan, "measureViewItem_distance");
                    Menu(scan, "measureViewItem_mark");
                }
                Assert.Equal(main.distanceMaxNum, ProgramDriver.Field<List<DistanceView>>(main, "distances").Count);
                // At the cap, the current distance index is the last slot, distanceMaxNum - 1.
                Assert.Equal(main.distanceMaxNum - 1, main.GetDistanceIndex());
                Assert.Equal(main.markImageName.Length, ProgramDriver.Field<IList>(main, "marks").Count);

                Menu(scan, "measureViewItem_clear");
                Assert.Empty(ProgramDriver.Field<IList>(main, "marks"));
                // After clear, the first new distance starts again at slot 0.
                Menu(scan, "measureViewItem_distance");
                Assert.Single(ProgramDriver.Field<List<DistanceView>>(main, "distances"));
                Assert.Equal(0, main.GetDistanceIndex());
                ProgramDriver.Close(scan);
            });
        }

        [Fact]
        public void AnEllipseShowsTheAreaAndCircumferenceOfItsBox()
        {
            ProgramDriver.OnUiThread(() =>
            {
                MainActivity2 scan = StartExam();
                ProgramDriver.Click(scan, "button_Freeze");
                Menu(scan, "measureViewItem_ellipse");
                UsImageView main = ProgramDriver.View(scan, 0);
                object ellipse = ProgramDriver.Field<IList>(main, "ellipses")[0];
                // The corners are in image pixels and are converted to surface pixels again each
                // time they are read.
                PointF[] corners = ProgramDriver.Field<PointF[]>(ellipse, "points");

                // The second corner dragged to make the box a 100 px square: a circle.
                PointF first = OnSurface(main, corners[0]);
                // Moves the second corner so the box is 100 surface pixels on each side from the
                // first corner, making the ellipse a circle.
                Drag(main.GetUsImage(), OnSurface(main, corners[1]), new PointF(first.X + 100, first.Y + 100));
                // Semi-axes of nearly 50 px, for which the circumference is π(a + b).
                double cmPerPx = LibManager.libGetDepth() / main.GetUsImage().Height;
                double a = Math.Abs(OnSurface(main, corners[1]).X - OnSurface(main, corners[0]).X) / 2 * cmPerPx;
                double b = Math.Abs(OnSurface(main, corners[1]).Y - OnSurface(main, corners[0]).Y) / 2 * cmPerPx;
                string shown = string.Format(CultureInfo.InvariantCulture, "Ellipse {0:0.000}cm² {1:0.000}cm", Math.PI * a * b, Math.PI * (a + b));
                Assert.True(ProgramDriver.PumpUntil(() => ProgramDriver.Field<string>(ellipse, "text") == shown), ProgramDriver.Field<string>(ellipse, "text") + " for " + shown);
                ProgramDriver.Close(scan);
            });
        }

        [Fact]
        public void ALongPressOffersTheDeleteAndThePressOnItRemovesTheTool()
        {
            ProgramDriver.OnUiThread(() =>
            {
                MainActivity2 scan = StartExam();
                ProgramDriver.Click(scan, "button_Freeze");
                Menu(scan, "measureViewItem_distance");
                UsImageView main = ProgramDriver.View(scan, 0);
                Control surface = main.GetUsImage();
                DistanceView distance = ProgramDriver.Field<List<DistanceView>>(main, "distances").Single();
                PointF p1 = OnSurface(main, distance.GetDistancePoint1());
                PointF p2 = OnSurface(main, distance.GetDistancePoint2());

                // The press at the midpoint is held without a mouse up until the tool reports that
                // it can be deleted.
                Mouse(surface, "OnMouseDown", new PointF((p1.X + p2.X) / 2, (p1.Y + p2.Y) / 2));
                Assert.True(ProgramDriver.PumpUntil(() => ProgramDriver.Field<bool>(distance, "canDelete")));
                Mouse(surface, "OnMouseUp", new PointF((p1.X + p2.X) / 2, (p1.Y + p2.Y) / 2));
                // A level line offers the delete on its second end.
                Mouse(surface, "OnMouseDown", p2);
                Assert.Empty(ProgramDriver.Field<List<DistanceView>>(main, "distances"));
                Assert.Equal(-1, main.GetDistanceIndex());
                ProgramDriver.Close(scan);
            });
        }
    }
}
