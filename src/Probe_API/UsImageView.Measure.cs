using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Probe_API.CustomView;
using static Probe_API.Constant.AppConstant;

namespace Probe_API
{
    /// <summary>
    /// The measurement tools of the image pane. MainActivity2 picks a slot with Set*Index and
    /// starts the tool there; Stop* removes every tool of that kind. The tool
    /// classes keep their points in image pixels and map them with ToolMatrix onto the canvas, the
    /// part of the image the pane shows, so a tool stays on its tissue as the image zooms and pans
    /// while its value stays in the pane; the M and PW strips (panes 4 and 5) measure in their own
    /// pixels. The ellipse, mark, arrow, text and PW velocity line, which no tool class draws, are
    /// Shapes drawn here.
    /// </summary>
    public partial class UsImageView
    {
        private enum ShapeKind
        {
            Ellipse,
            Mark,
            Arrow,
            Annotation,
            Velocity
        }

        /// <summary>
        /// One of the tools drawn here: its points (image pixels; the ellipse's two are corners of
        /// its box) and the text it shows.
        /// </summary>
        private class Shape
        {
            public ShapeKind kind;
            public PointF[] points;
            public Color color;
            public string text;
            public int dragged = -1;
        }

        /// <summary>
        /// Colours by slot, so that each value reads with its own graphics.
        /// </summary>
        private static readonly Color[] slotColors = { Color.Yellow, ColorTranslator.FromHtml("#84fc5d"), Color.Magenta, Color.Cyan };
        private static readonly Font measureFont = new Font("Arial", 20f);

        private readonly List<DistanceView> distances = new List<DistanceView>();
        private readonly List<Shape> ellipses = new List<Shape>();
        private readonly List<Shape> marks = new List<Shape>();
        private readonly List<Shape> arrows = new List<Shape>();
        private readonly List<AngleView> angles = new List<AngleView>();
        private readonly List<PolygonView> polygons = new List<PolygonView>();
        private readonly List<VolumeLeftView> volumeLefts = new List<VolumeLeftView>();
        private readonly List<VolumeLeftView> volumeRights = new List<VolumeLeftView>();
        private readonly List<Shape> annotations = new List<Shape>();
        private readonly List<Shape> pwScaleValues = new List<Shape>();
        private int distanceIndex = -1;
        private int ellipseIndex = -1;
        private int markIndex = -1;
        private int arrowIndex = -1;
        private int angleIndex = -1;
        private int polygonIndex = -1;
        private int volumeLeftIndex = -1;
        private int volumeRightIndex = -1;
        private int annotateIndex = -1;
        private int pwScaleValueIndex = -1;

        private DistanceView pwDiam;
        private DistanceView pwManualDiam;
        private float reportedDiameter = -1f;
        private float reportedAutoDiameter = -1f;
        /// <summary>
        /// Draws the M or PW measure on the strip; null while none is on.
        /// </summary>
        private Action<PaintEventArgs, float[]> pwMeasureDraw;
        private bool isPWMeasureShown;
        private bool isPWMeasureInit;

        private bool isBladderVolumeShown;
        private string bladderVolText;
        private double reportedVolume = double.NaN;

        private object activeTool;
        private MouseEventArgs pressArgs;
        private Timer longPressTimer;

        private Control Surface
        {
            get { return mUsImageFull.us_image_full; }
        }

        /// <summary>
        /// The tools' canvas: the part of the surface that the pane shows below the cine bar, in
        /// surface pixels. A zoomed image is larger than the pane and placed at a negative place,
        /// so the tools start, and draw their values, inside the pane; ToolMatrix maps image pixels
        /// to this canvas.
        /// </summary>
        private Rectangle Canvas
        {
            get
            {
                int top = mUsImageFull.panel_cine.Visible ? mUsImageFull.panel_cine.Bottom : 0;
                return Rectangle.Intersect(new Rectangle(-Surface.Left, top - Surface.Top, Width, Height - top), new Rectangle(Point.Empty, Surface.Size));
            }
        }

        //--------------------------------------------------------general tools--------------------------------------------------------

        public int GetDistanceIndex() { return distanceIndex; }
        public void SetDistanceIndex(int distanceIndex) { this.distanceIndex = distanceIndex; }

        public void StartDistance()
        {
            DistanceView distance = NewDistance(0, distanceIndex);
            distance.StartDistance(Canvas.Width, Canvas.Height, ToolMatrix());
            Put(distances, distanceIndex, distance);
        }

        public void StopDistance() { distances.Clear(); Surface.Invalidate(); }

        /// <summary>
        /// Puts a line found by the AI into slot index: its ends in image pixels, color as 0xRRGGBB.
        /// </summary>
        public void StartImportDistance(int index, int p1x, int p1y, int p2x, int p2y, int type, int color)
        {
            DistanceView distance = NewDistance(type, index);
            distance.StartImportDistance(Canvas.Width, Canvas.Height, p1x, p1y, p2x, p2y);
            distance.SetDistanceColor(Color.FromArgb(255, Color.FromArgb(color)));
            Put(distances, index, distance);
        }

        public int GetEllipseIndex() { return ellipseIndex; }
        public void SetEllipseIndex(int ellipseIndex) { this.ellipseIndex = ellipseIndex; }
        public void StartEllipse() { Put(ellipses, ellipseIndex, NewShape(ShapeKind.Ellipse, ellipseIndex, At(1 / 3f, 2 / 3f), At(1 / 3f, 2 / 3f) + new Size(120, 80))); }
        public void StopEllipse() { ellipses.Clear(); Surface.Invalidate(); }

        public int GetMarkIndex() { return markIndex; }
        public void SetMarkIndex(int markIndex) { this.markIndex = markIndex; }
        public void StartMark() { Put(marks, markIndex, NewShape(ShapeKind.Mark, markIndex, At(0.6f, 2 / 3f))); }
        public void StopMark() { marks.Clear(); Surface.Invalidate(); }

        public int GetArrowIndex() { return arrowIndex; }
        public void SetArrowIndex(int arrowIndex) { this.arrowIndex = arrowIndex; }
        public void StartArrow() { Put(arrows, arrowIndex, NewShape(ShapeKind.Arrow, arrowIndex, At(0.7f, 2 / 3f))); }
        public void StopArrow() { arrows.Clear(); Surface.Invalidate(); }

        public int GetAngleIndex() { return angleIndex; }
        public void SetAngleIndex(int angleIndex) { this.angleIndex = angleIndex; }

        public void StartAngle()
        {
            AngleView angle = new AngleView();
            angle.Init();
            angle.StartAngle(Canvas.Width, Canvas.Height, ToolMatrix(), false);
            angle.SetAngleColor(slotColors[angleIndex % slotColors.Length]);
            Put(angles, angleIndex, angle);
        }

        public void StopAngle() { angles.Clear(); Surface.Invalidate(); }

        public int GetPolygonIndex() { return polygonIndex; }
        public void SetPolygonIndex(int polygonIndex) { this.polygonIndex = polygonIndex; }

        public void StartPolygon()
        {
            PolygonView polygon = new PolygonView();
            polygon.Init(0);
            polygon.StartPolygon(Canvas.Width, Canvas.Height, ToolMatrix());
            polygon.SetPolygonColor(slotColors[polygonIndex % slotColors.Length]);
            Put(polygons, polygonIndex, polygon);
        }

        public void StopPolygon() { polygons.Clear(); Surface.Invalidate(); }

        //--------------------------------------------------------bladder volume--------------------------------------------------------

        public int GetVolumeLeftIndex() { return volumeLeftIndex; }
        public void SetVolumeLeftIndex(int volumeLeftIndex) { this.volumeLeftIndex = volumeLeftIndex; }

        public void StartVolumeLeft()
        {
            VolumeLeftView line = NewVolumeLine(volumeLeftIndex);
            line.StartVolumeLeft(Canvas.Width, Canvas.Height, ToolMatrix());
            Put(volumeLefts, volumeLeftIndex, line);
        }

        public void StopVolumeLeft() { volumeLefts.Clear(); Surface.Invalidate(); }

        /// <summary>
        /// Puts a line found by the AI into slot index: its ends in image pixels, color as 0xRRGGBB.
        /// </summary>
        public void StartImportVolumeLeft(int index, int p1x, int p1y, int p2x, int p2y, object points, int color, bool isAI)
        {
            Put(volumeLefts, index, ImportVolumeLine(index, p1x, p1y, p2x, p2y, color));
        }

        public int GetVolumeRightIndex() { return volumeRightIndex; }
        public void SetVolumeRightIndex(int volumeRightIndex) { this.volumeRightIndex = volumeRightIndex; }

        public void StartVolumeRight()
        {
            VolumeLeftView line = NewVolumeLine(volumeRightIndex);
            line.StartVolumeLeft(Canvas.Width, Canvas.Height, ToolMatrix());
            Put(volumeRights, volumeRightIndex, line);
        }

        public void StopVolumeRight() { volumeRights.Clear(); Surface.Invalidate(); }

        public void StartImportVolumeRight(int index, int p1x, int p1y, int p2x, int p2y, object points, int color, bool isAI)
        {
            Put(volumeRights, index, ImportVolumeLine(index, p1x, p1y, p2x, p2y, color));
        }

        /// <summary>
        /// The volume readout, in ml; shown while the bladder volume is on.
        /// </summary>
        public void SetBladderVol(string text)
        {
            bladderVolText = text;
            Surface.Invalidate();
        }

        /// <summary>
        /// Shows or hides the volume. Once shown, the pane reports the product of its volume lines
        /// (cm) as it paints: pane 0 as the R factor, the other pane as the L factor.
        /// </summary>
        public void ToggleBladderVolume(bool show)
        {
            isBladderVolumeShown = show;
            reportedVolume = double.NaN;
            Surface.Invalidate();
        }

        //--------------------------------------------------------annotation--------------------------------------------------------

        public int GetAnnotateIndex() { return annotateIndex; }
        public void SetAnnotateIndex(int annotateIndex) { this.annotateIndex = annotateIndex; }

        /// <summary>
        /// Opens the text box over the image; OK places its text there, in the current slot.
        /// </summary>
        public void StartAnnotate()
        {
            button_OK.Click -= button_OK_Click;
            button_OK.Click += button_OK_Click;
            button_Cancel.Click -= button_Cancel_Click;
            button_Cancel.Click += button_Cancel_Click;
            textBox_annotation.Text = "";
            textBox_annotation.Bounds = new Rectangle(mUsImageFull.Width / 3, mUsImageFull.Height / 4, 200, textBox_annotation.Height);
            button_OK.Location = new Point(textBox_annotation.Right + 4, textBox_annotation.Top);
            button_Cancel.Location = new Point(button_OK.Right + 4, textBox_annotation.Top);
            foreach (Control control in new Control[] { textBox_annotation, button_OK, button_Cancel })
            {
                control.Show();
                control.BringToFront();
            }
            textBox_annotation.Focus();
        }

        public void StopAnnotate() { annotations.Clear(); Surface.Invalidate(); }

        private void button_OK_Click(object sender, EventArgs e)
        {
            if (textBox_annotation.Text.Trim().Length == 0)
            {
                button_Cancel_Click(sender, e);
                return;
            }
            Shape annotation = NewShape(ShapeKind.Annotation, annotateIndex, textBox_annotation.Location - (Size)Surface.Location - (Size)Canvas.Location);
            annotation.text = textBox_annotation.Text;
            Put(annotations, annotateIndex, annotation);
            HideAnnotateInput();
        }

        /// <summary>
        /// Nothing is placed, so the slot is free for the next annotation.
        /// </summary>
        private void button_Cancel_Click(object sender, EventArgs e)
        {
            annotateIndex = annotations.Count - 1;
            HideAnnotateInput();
        }

        private void HideAnnotateInput()
        {
            textBox_annotation.Hide();
            button_OK.Hide();
            button_Cancel.Hide();
        }

        //--------------------------------------------------------M and PW--------------------------------------------------------

        /// <summary>
        /// The heart rate lines: on the PW strip, or on the M strip with its distance lines.
        /// </summary>
        public void StartPWMeasure()
        {
            // The M strip's distances are in its image rows, which span the depth.
            StartPW((width, height) => pwMeasureView.StartMeasure(width, height, ToolMatrix()),
                (e, m) => pwMeasureView.OnDraw(e, m, LibManager.libGetDepth() / mBitmap.Height, mBitmap.Height));
        }

        public void StartPWMeasureRPE() { StartPW(pwMeasureView.StartPWMeasureRPE, pwMeasureView.onDrawMeasureRPE); }
        public void StartPWMeasurePI() { StartPW(pwMeasureView.StartPWMeasurePI, pwMeasureView.onDrawMeasurePI); }
        public void StartPWMeasureVTI() { StartPW(pwMeasureView.StartPWMeasureVTI, pwMeasureView.onDrawMeasureVTI); }
        public void StartPWMeasureEARatio() { StartPW(pwMeasureView.StartPWMeasureEARatio, pwMeasureView.onDrawMeasureEARatio); }
        public void StopPWMeasure() { pwMeasureDraw = null; Surface.Invalidate(); }

        /// <summary>
        /// Shows or hides the strip's PW or M measure; starting one shows it.
        /// </summary>
        public void SetVisible(bool visible)
        {
            isPWMeasureShown = visible;
            Surface.Invalidate();
        }

        /// <summary>
        /// Removes every measure from the strip, the velocity line too.
        /// </summary>
        public void ClearPWMeasure()
        {
            pwMeasureView.RemoveAllMeasures();
            pwScaleValues.Clear();
            StopPWMeasure();
        }

        public void SetPwScaleValueIndex(int pwScaleValueIndex) { this.pwScaleValueIndex = pwScaleValueIndex; }

        /// <summary>
        /// A level line on the PW strip that reads the velocity where it is dragged.
        /// </summary>
        public void StartPWScaleValue() { Put(pwScaleValues, pwScaleValueIndex, NewShape(ShapeKind.Velocity, pwScaleValueIndex, At(0.5f, 1 / 3f))); }
        public void StopPWScaleValue() { pwScaleValues.Clear(); Surface.Invalidate(); }

        /// <summary>
        /// Dragging the stopped spectrum pages through it again, as before a measure started.
        /// </summary>
        public void OnPWSlideStarted() { isPWDragEnabled = !scanOn; }

        /// <summary>
        /// While a measure is on the spectrum, a drag goes to the measure, not to the pages.
        /// </summary>
        public void OnPWSlideClosed() { isPWDragEnabled = false; }

        /// <summary>
        /// The vessel's line for PW auto measure: the flow volume follows its length.
        /// </summary>
        public void StartDistancePWDiam()
        {
            pwDiam = NewDistance(10, 0);
            pwDiam.StartDistance(Canvas.Width, Canvas.Height, ToolMatrix());
            reportedAutoDiameter = -1f;
            Surface.Invalidate();
        }

        public void StopDistancePWDiam() { pwDiam = null; Surface.Invalidate(); }

        /// <summary>
        /// The vessel's line for the PI measure: the diameter its flow is computed with.
        /// </summary>
        public void StartDistancePWManualDiam()
        {
            pwManualDiam = NewDistance(32, 0);
            pwManualDiam.StartDistance(Canvas.Width, Canvas.Height, ToolMatrix());
            reportedDiameter = -1f;
            Surface.Invalidate();
        }

        public void StopDistancePWManualDiam() { pwManualDiam = null; Surface.Invalidate(); }

        /// <summary>
        /// The manual diameter line's length in cm (0 until it is drawn).
        /// </summary>
        public float GetDiameter() { return pwManualDiam == null ? 0f : pwManualDiam.GetDistance(); }

        /// <summary>
        /// The diameter, in cm, that the PI measure computes the flow with.
        /// </summary>
        public void SetDiameter(float diameter)
        {
            pwMeasureView.SetDiameter(diameter);
            Surface.Invalidate();
        }

        /// <summary>
        /// The auto measure diameter line's length in mm (0 until it is drawn).
        /// </summary>
        public float GetAutoPWMeasureDiameter() { return pwDiam == null ? 0f : pwDiam.GetDistance() * 10f; }

        /// <summary>
        /// Starts a measure on the strip, which then draws with draw, after handing it the strip's
        /// velocity scale and line rates.
        /// </summary>
        private void StartPW(Action<int, int> start, Action<PaintEventArgs, float[]> draw)
        {
            if (!isPWMeasureInit)
            {
                pwMeasureView.Init();
                isPWMeasureInit = true;
            }
            pwMeasureView.SetBaselineY(PWBaselineY());
            pwMeasureView.SetPixelSpeedProportion(PWPixelsPerCmS());
            pwMeasureView.SetReverse(LibManager.libGetBaselineReversePWmode());
            pwMeasureView.SetPWFPS(LibManager.libGetPWFPS());
            pwMeasureView.SetBmodeFrameRate(LibManager.libGetFrameRateBmode());
            start(Surface.Width, Surface.Height);
            pwMeasureDraw = draw;
            isPWMeasureShown = true;
            Surface.Invalidate();
        }

        /// <summary>
        /// The strip's zero-velocity row and its scale: the probe's velocity range (±max speed)
        /// spans the strip's height, and the baseline is a percentage of it up from the bottom.
        /// </summary>
        private float PWBaselineY()
        {
            return Surface.Height * (1f - LibManager.libGetBaselinePWmode() / 100f);
        }

        private float PWPixelsPerCmS()
        {
            return Surface.Height / (2f * LibManager.libGetPWMaxSpeed());
        }

        //--------------------------------------------------------making tools--------------------------------------------------------

        private void Put<T>(List<T> tools, int slot, T tool)
        {
            if (slot < tools.Count)
            {
                tools[slot] = tool;
            }
            else
            {
                tools.Add(tool);
            }
            Surface.Invalidate();
        }

        /// <summary>
        /// Image pixels to canvas pixels; the strips measure in their own pixels.
        /// </summary>
        private float[] ToolMatrix()
        {
            float[] m = index >= 4 ? Enumerable.Range(0, 9).Select(Utils.Matrix.getValues).ToArray() : ImageMatrix();
            Point canvas = Canvas.Location;
            m[Utils.Matrix.MTRANS_X] -= canvas.X;
            m[Utils.Matrix.MTRANS_Y] -= canvas.Y;
            return m;
        }

        /// <summary>
        /// Centimetres per surface pixel: the image's height spans the probe's depth.
        /// </summary>
        private double CmPerPx()
        {
            return LibManager.libGetDepth() / Surface.Height;
        }

        private DistanceView NewDistance(int type, int slot)
        {
            DistanceView distance = new DistanceView();
            distance.Init(type, LibManager.libGetMode());
            distance.SetDistanceTextIdx((slot + 1).ToString());
            distance.SetDistanceColor(slotColors[slot % slotColors.Length]);
            return distance;
        }

        private VolumeLeftView NewVolumeLine(int slot)
        {
            VolumeLeftView line = new VolumeLeftView();
            line.Init();
            line.SetDistanceTextNum((slot + 1).ToString());
            return line;
        }

        private VolumeLeftView ImportVolumeLine(int slot, int p1x, int p1y, int p2x, int p2y, int color)
        {
            VolumeLeftView line = NewVolumeLine(slot);
            line.StartImportVolumeLeft(Canvas.Width, Canvas.Height, p1x, p1y, p2x, p2y);
            line.SetVolumeLeftColor(Color.FromArgb(255, Color.FromArgb(color)));
            return line;
        }

        /// <summary>
        /// The point that fraction x across and fraction y down the canvas; the shapes start
        /// below the tool classes' lines, which start a third of the way down.
        /// </summary>
        private Point At(float x, float y)
        {
            return new Point((int)(Canvas.Width * x), (int)(Canvas.Height * y));
        }

        /// <summary>
        /// A shape with its points given in canvas pixels.
        /// </summary>
        private Shape NewShape(ShapeKind kind, int slot, params Point[] points)
        {
            float[] m = ToolMatrix();
            Shape shape = new Shape { kind = kind, color = slotColors[slot % slotColors.Length] };
            shape.points = points.Select(p => new PointF((p.X - m[Utils.Matrix.MTRANS_X]) / m[Utils.Matrix.MSCALE_X],
                (p.Y - m[Utils.Matrix.MTRANS_Y]) / m[Utils.Matrix.MSCALE_Y])).ToArray();
            return shape;
        }

        /// <summary>
        /// Every tool on the pane, in the order they are drawn; the PW measure last, since it
        /// takes any press.
        /// </summary>
        private IEnumerable<object> Tools()
        {
            foreach (IList tools in new IList[] { distances, ellipses, angles, polygons, volumeLefts, volumeRights, marks, arrows, annotations, pwScaleValues })
            {
                foreach (object tool in tools)
                {
                    yield return tool;
                }
            }
            if (pwDiam != null)
            {
                yield return pwDiam;
            }
            if (pwManualDiam != null)
            {
                yield return pwManualDiam;
            }
            if (pwMeasureDraw != null && isPWMeasureShown)
            {
                yield return pwMeasureView;
            }
        }

        //--------------------------------------------------------mouse--------------------------------------------------------

        /// <summary>
        /// Hands a touch to the tool in use; true when it took it. A press goes to the first tool
        /// that takes it, and the drag and release to that tool. A press held still for 0.8 s is a
        /// long press, which offers a tool's delete; the next press on it deletes the tool.
        /// </summary>
        private bool MeasureTouch(MouseEventArgs e, MotionEvent motion)
        {
            Point canvas = Canvas.Location;
            e = new MouseEventArgs(e.Button, e.Clicks, e.X - canvas.X, e.Y - canvas.Y, e.Delta);
            float[] m = ToolMatrix();
            if (motion == MotionEvent.Down)
            {
                pressArgs = e;
                activeTool = Tools().FirstOrDefault(tool => Touch(tool, e, motion, m));
                RemoveDeleted();
                if (longPressTimer == null)
                {
                    longPressTimer = new Timer { Interval = 800 };
                    longPressTimer.Tick += longPressTimer_Tick;
                }
                longPressTimer.Enabled = Tools().Any();
            }
            else
            {
                if (motion == MotionEvent.Up || Math.Abs(e.X - pressArgs.X) + Math.Abs(e.Y - pressArgs.Y) > 10)
                {
                    longPressTimer?.Stop();
                }
                if (activeTool != null)
                {
                    Touch(activeTool, e, motion, m);
                }
            }
            bool taken = activeTool != null;
            if (motion == MotionEvent.Up)
            {
                activeTool = null;
            }
            return taken;
        }

        private bool Touch(object tool, MouseEventArgs e, MotionEvent motion, float[] m)
        {
            switch (tool)
            {
                case DistanceView distance:
                    return distance.OnTouchEvent(e, motion, m);
                case AngleView angle:
                    return angle.OnTouchEvent(e, motion, m);
                case PolygonView polygon:
                    return polygon.OnTouchEvent(e, motion, m);
                case VolumeLeftView line:
                    return line.OnTouchEvent(e, motion, m);
                case PWMeasureView pw:
                    return pw.OnTouchEvent(e, motion, m);
                default:
                    return ShapeTouch((Shape)tool, e, motion, m);
            }
        }

        /// <summary>
        /// A press within 20 px of a point drags it (the velocity line: of its level); the point
        /// stays on the canvas.
        /// </summary>
        private bool ShapeTouch(Shape shape, MouseEventArgs e, MotionEvent motion, float[] m)
        {
            float scaleX = m[Utils.Matrix.MSCALE_X];
            float scaleY = m[Utils.Matrix.MSCALE_Y];
            float transX = m[Utils.Matrix.MTRANS_X];
            float transY = m[Utils.Matrix.MTRANS_Y];
            if (motion == MotionEvent.Down)
            {
                shape.dragged = Array.FindIndex(shape.points, p =>
                    Math.Abs(p.Y * scaleY + transY - e.Y) < 20 && (shape.kind == ShapeKind.Velocity || Math.Abs(p.X * scaleX + transX - e.X) < 20));
            }
            else if (shape.dragged >= 0)
            {
                float x = Math.Max(0, Math.Min(Canvas.Width, e.X));
                float y = Math.Max(0, Math.Min(Canvas.Height, e.Y));
                shape.points[shape.dragged] = new PointF((x - transX) / scaleX, (y - transY) / scaleY);
            }
            bool taken = shape.dragged >= 0;
            if (motion == MotionEvent.Up)
            {
                shape.dragged = -1;
            }
            return taken;
        }

        private void longPressTimer_Tick(object sender, EventArgs e)
        {
            longPressTimer.Stop();
            float[] m = ToolMatrix();
            foreach (object tool in Tools())
            {
                switch (tool)
                {
                    case DistanceView distance:
                        distance.OnLongPress(pressArgs, m);
                        break;
                    case AngleView angle:
                        angle.OnLongPress(pressArgs, m);
                        break;
                    case PolygonView polygon:
                        polygon.OnLongPress(pressArgs, m);
                        break;
                    case VolumeLeftView line:
                        line.OnLongPress(pressArgs, m);
                        break;
                    case PWMeasureView pw:
                        pw.OnLongPress(pressArgs, m);
                        break;
                }
            }
            Surface.Invalidate();
        }

        /// <summary>
        /// Removes the tools whose delete was pressed; their kind's slot goes back to the last
        /// tool left. A deleted volume line takes the volume down until three lines are back.
        /// </summary>
        private void RemoveDeleted()
        {
            if (distances.RemoveAll(v => v.GetDoDelete()) > 0)
            {
                distanceIndex = distances.Count - 1;
            }
            if (angles.RemoveAll(v => v.GetDoDelete()) > 0)
            {
                angleIndex = angles.Count - 1;
            }
            if (polygons.RemoveAll(v => v.GetDoDelete()) > 0)
            {
                polygonIndex = polygons.Count - 1;
            }
            bool isLeftDeleted = volumeLefts.RemoveAll(v => v.GetDoDelete()) > 0;
            bool isRightDeleted = volumeRights.RemoveAll(v => v.GetDoDelete()) > 0;
            if (isLeftDeleted || isRightDeleted)
            {
                volumeLeftIndex = volumeLefts.Count - 1;
                volumeRightIndex = volumeRights.Count - 1;
                mCommonCallback?.OnCanShowBladderVol(false);
            }
        }

        //--------------------------------------------------------painting--------------------------------------------------------

        /// <summary>
        /// Paints the tools over the image, their values one under another at the left, and
        /// reports the values MainActivity2 follows when they change.
        /// </summary>
        private void DrawMeasures(PaintEventArgs e)
        {
            GraphicsState surfaceState = e.Graphics.Save();
            Point canvas = Canvas.Location;
            e.Graphics.TranslateTransform(canvas.X, canvas.Y);
            float[] m = ToolMatrix();
            double cmPerPx = CmPerPx();
            float textY = 30;
            foreach (object tool in Tools())
            {
                switch (tool)
                {
                    case DistanceView distance:
                        distance.SetTextDistanceY(textY);
                        distance.OnDraw(e, m, cmPerPx);
                        textY += 30;
                        break;
                    case AngleView angle:
                        angle.SetTextY(textY);
                        angle.OnDraw(e, m);
                        textY += 45;
                        break;
                    case PolygonView polygon:
                        polygon.SetTextY(textY);
                        polygon.OnDraw(e, m, cmPerPx);
                        textY += 45;
                        break;
                    case VolumeLeftView line:
                        line.SetTextDistanceY(textY);
                        line.OnDraw(e, m, cmPerPx);
                        textY += 30;
                        break;
                    case Shape shape:
                        textY = DrawShape(e.Graphics, shape, m, cmPerPx, textY);
                        break;
                }
            }
            if (isPWMeasureShown)
            {
                pwMeasureDraw?.Invoke(e, m);
            }
            if (isBladderVolumeShown)
            {
                double volume = 1;
                foreach (VolumeLeftView line in volumeLefts.Concat(volumeRights))
                {
                    volume *= double.Parse(line.GetReportDistance(), CultureInfo.InvariantCulture);
                }
                if (bladderVolText != null)
                {
                    e.Graphics.DrawString("Volume " + bladderVolText + "ml", measureFont, Brushes.White, 70, textY);
                }
                if (volume != reportedVolume)
                {
                    reportedVolume = volume;
                    if (index == 0)
                    {
                        mCommonCallback?.OnGetBladderVolR(volume);
                    }
                    else
                    {
                        mCommonCallback?.OnGetBladderVolL(volume);
                    }
                }
            }
            e.Graphics.Restore(surfaceState);
            if (pwManualDiam != null && pwManualDiam.GetDistance() != reportedDiameter)
            {
                reportedDiameter = pwManualDiam.GetDistance();
                mCommonCallback?.DiameterChanged();
            }
            if (pwDiam != null && pwDiam.GetDistance() != reportedAutoDiameter)
            {
                reportedAutoDiameter = pwDiam.GetDistance();
                mCommonCallback?.PWAutoMeasureDiameterChanged();
            }
        }

        /// <summary>
        /// Draws a shape; the ellipse's area and circumference and the velocity line's speed
        /// become its text. Returns the next free line of values.
        /// </summary>
        private float DrawShape(Graphics g, Shape shape, float[] m, double cmPerPx, float textY)
        {
            PointF[] p = shape.points.Select(point => new PointF(point.X * m[Utils.Matrix.MSCALE_X] + m[Utils.Matrix.MTRANS_X],
                point.Y * m[Utils.Matrix.MSCALE_Y] + m[Utils.Matrix.MTRANS_Y])).ToArray();
            using (Pen pen = new Pen(shape.color, 2))
            using (SolidBrush brush = new SolidBrush(shape.color))
            {
                if (shape.kind == ShapeKind.Ellipse)
                {
                    RectangleF box = RectangleF.FromLTRB(Math.Min(p[0].X, p[1].X), Math.Min(p[0].Y, p[1].Y), Math.Max(p[0].X, p[1].X), Math.Max(p[0].Y, p[1].Y));
                    g.DrawEllipse(pen, box);
                    foreach (PointF corner in p)
                    {
                        g.DrawLine(pen, corner.X - 6, corner.Y, corner.X + 6, corner.Y);
                        g.DrawLine(pen, corner.X, corner.Y - 6, corner.X, corner.Y + 6);
                    }
                    // Semi-axes a and b; Ramanujan's approximation of the circumference.
                    double a = box.Width / 2 * cmPerPx;
                    double b = box.Height / 2 * cmPerPx;
                    double circumference = Math.PI * (3 * (a + b) - Math.Sqrt((3 * a + b) * (a + 3 * b)));
                    shape.text = string.Format(CultureInfo.InvariantCulture, "Ellipse {0:0.000}cm² {1:0.000}cm", Math.PI * a * b, circumference);
                    g.DrawString(shape.text, measureFont, brush, 70, textY);
                    return textY + 30;
                }
                if (shape.kind == ShapeKind.Mark)
                {
                    g.FillPolygon(brush, Enumerable.Range(0, 10).Select(i => new PointF(
                        p[0].X + (float)((i % 2 == 0 ? 12 : 5) * Math.Cos(Math.PI * i / 5 - Math.PI / 2)),
                        p[0].Y + (float)((i % 2 == 0 ? 12 : 5) * Math.Sin(Math.PI * i / 5 - Math.PI / 2)))).ToArray());
                }
                else if (shape.kind == ShapeKind.Arrow)
                {
                    pen.CustomEndCap = new AdjustableArrowCap(4, 4);
                    g.DrawLine(pen, p[0].X + 40, p[0].Y + 40, p[0].X, p[0].Y);
                }
                else if (shape.kind == ShapeKind.Annotation)
                {
                    g.DrawString(shape.text, measureFont, brush, p[0].X, p[0].Y);
                }
                else
                {
                    float velocity = (PWBaselineY() - p[0].Y) / PWPixelsPerCmS() * (LibManager.libGetBaselineReversePWmode() ? -1 : 1);
                    shape.text = string.Format(CultureInfo.InvariantCulture, "{0:0.00} cm/s", velocity);
                    pen.DashStyle = DashStyle.Dash;
                    g.DrawLine(pen, 0, p[0].Y, Surface.Width, p[0].Y);
                    g.DrawString(shape.text, measureFont, brush, 10, p[0].Y - 24);
                }
            }
            return textY;
        }
    }
}
