/*
 * Runs a freehand polygon area-measurement overlay on a zoomable image. Points are stored in image
 * coordinates and mapped to the screen with x*scale + trans on every draw and hit test. Init must
 * run first because it creates the pens, fonts and icons; StartPolygon or StartImportPolygon then
 * resets the point list. OnTouchEvent drives the flow: a quick click fixes the start point, drags
 * trace points behind a moving cursor, and a second quick click closes the shape. OnDraw renders
 * the outline, label and icons, and GetArea also moves the delete icon.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Probe_API.Constant;
using Probe_API.Utils;
using System.Reflection;
using System.Globalization;

namespace Probe_API.CustomView
{
    public class PolygonView
    {
        /// <summary>
        /// Label font and brush for the area text; SetPolygonColor recolors the brush.
        /// </summary>
        private Font areaText;
        private SolidBrush areaTextBrush;
        /// <summary>
        /// Pen for the closing edge from the last traced point back to the start while the shape is
        /// still open.
        /// </summary>
        private Pen paint;

        private Font tipText;
        private SolidBrush tipTextBrush;
        /// <summary>
        /// Pen for the traced edges, and for the closing edge once finished.
        /// </summary>
        private Pen measurePaint;

        /// <summary>
        /// Vertical screen position of the area label, supplied through SetTextY.
        /// </summary>
        private float textAreaY;
        /// <summary>
        /// Screen position of the delete icon, written as a side effect of GetArea: top-left of the
        /// bounding box, pushed out 10 px and clamped to at least 10.
        /// </summary>
        private float deleteX;
        private float deleteY;

        private string areaTextNum;
        /// <summary>
        /// Area in squared screen units of the transformed points; reportarea is this times cmPerPx
        /// squared.
        /// </summary>
        private float area;
        private float reportarea;
        private int canvasWidth;
        private int canvasHeight;

        /// <summary>
        /// Cursor position in image coordinates; each drag moves it and, after the start point
        /// exists, appends it to polygonPoints.
        /// </summary>
        private PointF measureMousePoint;
        /// <summary>
        /// Screen position of the last mouse event, updated on every move so each drag step uses
        /// only the incremental delta.
        /// </summary>
        private PointF touchDownPoint;

        /// <summary>
        /// Traced vertices in image coordinates, excluding the start point, which is held
        /// separately.
        /// </summary>
        private List<PointF> polygonPoints;
        private PointF deletePoint;

        private PointF endPoint;
        /// <summary>
        /// Screen position of the hint text; it follows the mouse only until the start point is
        /// placed.
        /// </summary>
        private PointF tipPoint;

        private TouchMode touchMode = TouchMode.NONE;

        private Color color;

        /// <summary>
        /// canDelete shows the delete icon after a click inside the finished shape; doDelete is set
        /// when a press lands within 50 px of that icon.
        /// </summary>
        private bool canDelete = false;
        private bool doDelete = false;
        private bool onDrawing = false;
        private Bitmap mouseIcon = null;
        private Bitmap mousePressIcon = null;
        private bool isPressMouse = false;

        private Bitmap greenPointIcon = null;
        private Bitmap magentaPointIcon = null;
        private Bitmap yellowPointIcon = null;
        private Bitmap whitePointIcon = null;
        private Bitmap deletePointIcon = null;
        /// <summary>
        /// True once the shape is closed by a second quick click or restored by StartImportPolygon.
        /// </summary>
        private bool isfinish = false;
        private double touchDownTime = 0;
        /// <summary>
        /// Icon edge length in image units; DrawIcon multiplies it by the current scale.
        /// </summary>
        private float iconSize;

        /// <summary>
        /// Null until the first quick click; OnDraw and GetArea read .Value, so points must never
        /// exist without it.
        /// </summary>
        private PointF? startPoint = null;
        private float acScale = 0.2f;
        /// <summary>
        /// Layout selector: 28 and 30 put the area label on the right edge.
        /// </summary>
        private int type = 0;

        private enum TouchMode
        {
            NONE = 0,
            MOVE = 1,
            DRAG = 2,
            ACTION_UP = 3,
            ACTION_DOWN = 4,
        }

        /// <summary>
        /// Recreates pens, fonts and brushes and clears the area values, but leaves points and
        /// startPoint to StartPolygon or StartImportPolygon.
        /// </summary>
        public void Init(int type)
        {
            this.type = type;

            DashStyle lineType = DashStyle.Custom;
            // GDI+ scales dash pattern entries by pen width, so with width 2 this gives 20 px
            // dashes and 160 px gaps.
            float[] intervals = new float[] { 10, 80 };

            deleteX = 0;
            deleteY = 0;
            deletePoint = new PointF(deleteX, deleteY);

            touchDownTime = 0;
            area = 0;
            reportarea = 0;
            paint = new Pen(Color.Yellow, 2);
            paint.DashStyle = lineType;
            paint.DashPattern = intervals;
            paint.LineJoin = LineJoin.Round;
            paint.StartCap = LineCap.Round;
            paint.EndCap = LineCap.Round;

            tipText = new Font("Arial", 24, FontStyle.Regular, GraphicsUnit.Pixel); ;
            tipTextBrush = new SolidBrush(Color.LimeGreen);

            isfinish = false;
            areaText = new Font("Arial", 40, FontStyle.Regular, GraphicsUnit.Pixel);
            areaTextBrush = new SolidBrush(Color.White);

            measurePaint = new Pen(Color.Yellow, 2);
            measurePaint.DashStyle = lineType;
            measurePaint.DashPattern = intervals;
            measurePaint.LineJoin = LineJoin.Round;
            measurePaint.StartCap = LineCap.Round;
            measurePaint.EndCap = LineCap.Round;

            iconSize = 25f;
            SetIcon();
        }

        public void SetAreaTextNum(string text)
        {
            this.areaTextNum = text;
        }

        public void SetTextY(float textAreaY)
        {
            this.textAreaY = textAreaY;
        }

        /// <summary>
        /// Begins a new trace with no start point, placing the cursor at the canvas centre mapped
        /// into image space by inverting x' = x*scale + trans.
        /// </summary>
        public void StartPolygon(int canvasWidth, int canvasHeight, float[] matrixValues)
        {
            float tranX = matrixValues[Utils.Matrix.MTRANS_X];
            float scaleX = matrixValues[Utils.Matrix.MSCALE_X];
            float tranY = matrixValues[Utils.Matrix.MTRANS_Y];
            float scaleY = matrixValues[Utils.Matrix.MSCALE_Y];

            this.canvasWidth = canvasWidth;
            this.canvasHeight = canvasHeight;
            int centerX = canvasWidth / 2;
            int centerY = canvasHeight / 2;

            if (polygonPoints == null)
            {
                polygonPoints = new List<PointF>();
            }
            polygonPoints.Clear();
            startPoint = null;

            // Example: canvas width 800, tranX 100, scaleX 2 gives centerX 400 and cursor X
            // (400-100)/2 = 150.
            measureMousePoint = new PointF((centerX - tranX) / scaleX, (centerY - tranY) / scaleY);
            touchDownPoint = new PointF(centerX, centerY);
            tipPoint = new PointF(centerX, centerY);
        }

        /// <summary>
        /// Restores a saved polygon as already finished. pointYs is indexed up to pointXs.Count, so
        /// it needs at least as many entries.
        /// </summary>
        public void StartImportPolygon(int canvasWidth, int canvasHeight, List<float> pointXs, List<float> pointYs, float startPointX, float startPointY, float measureMousePointX, float measureMousePointY)
        {
            this.canvasWidth = canvasWidth;
            this.canvasHeight = canvasHeight;
            int centerX = canvasWidth / 2;
            int centerY = canvasHeight / 2;

            if (polygonPoints == null)
            {
                polygonPoints = new List<PointF>();
            }
            polygonPoints.Clear();
            for (int i = 0; i < pointXs.Count; i++)
            {
                PointF point = new PointF(pointXs[i], pointYs[i]);
                polygonPoints.Add(point);
            }

            isfinish = true;
            startPoint = new PointF(startPointX, startPointY);
            measureMousePoint = new PointF(measureMousePointX, measureMousePointY);
            touchDownPoint = new PointF(centerX, centerY);
            tipPoint = new PointF(centerX, centerY);
        }

        /// <summary>
        /// Each icon is loaded only while its field is still null, so repeated Init calls reuse the
        /// bitmaps.
        /// </summary>
        private void SetIcon()
        {
            if (deletePointIcon == null)
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                using (System.IO.Stream stream = assembly.GetManifestResourceStream("Probe_API.Resources.delete_icon.png"))
                using (Bitmap loaded = new Bitmap(stream))
                {
                    // Copying into a new Bitmap detaches it from the resource stream, which is
                    // disposed at the end of the using block.
                    deletePointIcon = new Bitmap(loaded);
                }
            }

            if (greenPointIcon == null)
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                Bitmap defaultIcon;
                using (System.IO.Stream stream = assembly.GetManifestResourceStream("Probe_API.Resources.measure_point.png"))
                using (Bitmap loaded = new Bitmap(stream))
                {
                    defaultIcon = new Bitmap(loaded);
                }

                // The untinted image serves as the white icon; the coloured variants come from
                // TintBitmap.
                whitePointIcon = defaultIcon;
                greenPointIcon = TintBitmap(defaultIcon, Color.LimeGreen);
                magentaPointIcon = TintBitmap(defaultIcon, Color.Magenta);
                yellowPointIcon = TintBitmap(defaultIcon, Color.Yellow);
            }

            if (mouseIcon == null)
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                using (System.IO.Stream stream = assembly.GetManifestResourceStream("Probe_API.Resources.pw_measure_pointer.png"))
                using (Bitmap loaded = new Bitmap(stream))
                {
                    mouseIcon = new Bitmap(loaded);
                }
                mousePressIcon = TintBitmap(mouseIcon, Color.Yellow);
            }
        }

        /// <summary>
        /// Requires Init to have run, because it writes into the pens and brush that Init creates.
        /// </summary>
        public void SetPolygonColor(Color color)
        {
            this.color = color;
            paint.Color = color;
            areaTextBrush.Color = color;
            measurePaint.Color = color;
        }

        /// <summary>
        /// Returns true while touchMode is not NONE; a Move event leaves touchMode as the previous
        /// event set it.
        /// </summary>
        public bool OnTouchEvent(MouseEventArgs e, AppConstant.MotionEvent motion, float[] matrixValues)
        {
            float tranX = matrixValues[Utils.Matrix.MTRANS_X];
            float scaleX = matrixValues[Utils.Matrix.MSCALE_X];
            float tranY = matrixValues[Utils.Matrix.MTRANS_Y];
            float scaleY = matrixValues[Utils.Matrix.MSCALE_Y];
            int x = e.X;
            int y = e.Y;

            switch (motion)
            {
                // Start point
                case AppConstant.MotionEvent.Down:
                    touchMode = TouchMode.ACTION_DOWN;
                    touchDownTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                    isPressMouse = true;

                    touchDownPoint = new PointF(x, y);
                    if (isfinish)
                    {
                        // After finishing, a press returns false unless it lands near the delete
                        // icon below.
                        touchMode = TouchMode.NONE;
                        onDrawing = false;
                    }

                    if (canDelete)
                    {
                        PointF drawPoint = new PointF(deleteX, deleteY);
                        // Hit test is in screen pixels because deleteX and deleteY are screen
                        // coordinates.
                        if (IsNearPoint(drawPoint, touchDownPoint))
                        {
                            touchMode = TouchMode.ACTION_DOWN;
                            doDelete = true;
                        }
                        else
                        {
                            // A press anywhere else dismisses the delete icon.
                            canDelete = false;
                        }
                    }

                    break;

                // measure Point
                case AppConstant.MotionEvent.Move:
                    if (isfinish)
                    {
                        touchMode = TouchMode.NONE;
                        break;
                    }

                    // Screen delta divided by scale gives image delta, e.g. a 10 px drag at scale
                    // 2 moves the cursor 5 image units.
                    float disX = (x - touchDownPoint.X) / scaleX;
                    float disY = (y - touchDownPoint.Y) / scaleY;

                    float measureX = Math.Max(measureMousePoint.X + disX, 0);
                    // Clamps to the visible area, e.g. canvas 800, tranX 100, scale 2 caps X at
                    // (800-100)/2 - 5 = 345.
                    measureX = Math.Min(measureX, (canvasWidth - tranX) / scaleX - 5);
                    float measureY = Math.Max(measureMousePoint.Y + disY, 0);
                    measureY = Math.Min(measureY, (canvasHeight - tranY) / scaleY - 5);
                    measureMousePoint = new PointF(measureX, measureY);

                    if (startPoint.HasValue)
                    {
                        // Drops any existing point within 0.5 image units (squared distance under
                        // 0.25) before appending, so passing back over a point moves it to the
                        // end.
                        polygonPoints.RemoveAll(point =>
                            Math.Pow(point.X - measureMousePoint.X, 2) + Math.Pow(point.Y - measureMousePoint.Y, 2) < 0.25);
                        polygonPoints.Add(new PointF(measureMousePoint.X, measureMousePoint.Y));
                    }
                    else
                    {
                        // Before a start point exists, the hint text moves with the mouse in
                        // screen space.
                        tipPoint.X = x - touchDownPoint.X + tipPoint.X;
                        tipPoint.Y = y - touchDownPoint.Y + tipPoint.Y;
                    }
                    touchDownPoint.X = x;
                    touchDownPoint.Y = y;
                    break;

                // end 
                case AppConstant.MotionEvent.Up:
                    touchMode = TouchMode.ACTION_UP;
                    isPressMouse = false;
                    double touchTime = DateTimeOffset.Now.ToUnixTimeMilliseconds() - touchDownTime;

                    // Only releases within 300 ms of the press count as clicks; longer presses
                    // just end a drag.
                    if (touchTime < 300)
                    {
                        PointF orinPoint = measureMousePoint;
                        if (!startPoint.HasValue)
                        {
                            // First quick click: the current cursor becomes the start point.
                            startPoint = orinPoint;
                            measureMousePoint = orinPoint;
                        }
                        else if (startPoint.HasValue && !isfinish)
                        {
                            // Second quick click closes the shape.
                            touchMode = TouchMode.NONE;
                            isfinish = true;
                            onDrawing = false;
                        }
                        else if (startPoint.HasValue && isfinish)
                        {
                            // Inside test: GetArea fans triangles from the click point. The sum
                            // equals the shape's area for an interior point of a convex shape and
                            // grows outside it, so a 20% margin is allowed. Example: area 100 and
                            // an inside click totalling 100, below 120, shows the icon.
                            float pressArea = GetArea(x, y, tranX, scaleX, tranY, scaleY);
                            onDrawing = false;
                            if (pressArea < area * 1.2)
                            {
                                // GetArea has just refreshed deleteX/Y in screen units; storing
                                // them in image units lets DrawIcon map them back under later zoom
                                // or pan.
                                deletePoint.X = (deleteX - tranX) / scaleX;
                                deletePoint.Y = (deleteY - tranY) / scaleY;
                                canDelete = true;
                            }
                        }
                        else { }
                    }
                    break;
            }

            return touchMode != TouchMode.NONE;
        }

        /// <summary>
        /// Strict 50 px radius: an offset of (30, 40) is exactly 50 and is not near.
        /// </summary>
        public bool IsNearPoint(PointF centerPoint, PointF targetPoint)
        {
            float disX = Math.Abs(centerPoint.X - targetPoint.X);
            float disY = Math.Abs(centerPoint.Y - targetPoint.Y);
            double distance = Math.Sqrt(disX * disX + disY * disY);
            return distance < 50;
        }


        /// <summary>
        /// Applies the same inside test as a quick click on a finished shape, but also works before
        /// finishing. Returns true only when the delete icon is armed.
        /// </summary>
        public bool OnLongPress(MouseEventArgs e, float[] matrixValues)
        {
            float x = e.X;
            float y = e.Y;

            if (!startPoint.HasValue)
            {
                return false;
            }

            float tranX = matrixValues[Utils.Matrix.MTRANS_X];
            float scaleX = matrixValues[Utils.Matrix.MSCALE_X];
            float tranY = matrixValues[Utils.Matrix.MTRANS_Y];
            float scaleY = matrixValues[Utils.Matrix.MSCALE_Y];
            float pressArea = GetArea(x, y, tranX, scaleX, tranY, scaleY);
            onDrawing = false;

            if (pressArea > area * 1.2)
            {

            }
            else
            {
                deletePoint.X = (deleteX - tranX) / scaleX;
                deletePoint.Y = (deleteY - tranY) / scaleY;
                canDelete = true;
                return true;
            }

            return false;
        }

        public void OnDraw(PaintEventArgs e, float[] matrixValues, double cmPerPx)
        {
            Graphics canvas = e.Graphics;
            float tranX = matrixValues[Utils.Matrix.MTRANS_X];
            float scaleX = matrixValues[Utils.Matrix.MSCALE_X];
            float tranY = matrixValues[Utils.Matrix.MTRANS_Y];
            float scaleY = matrixValues[Utils.Matrix.MSCALE_Y];

            // Points are only added after startPoint is set, so .Value below is valid whenever the
            // list is non-empty.
            if (polygonPoints.Count > 0)
            {
                PointF orinPoint = startPoint.Value;
                GraphicsPath currentPath = new GraphicsPath();

                float x = orinPoint.X * scaleX + tranX;
                float nextX = orinPoint.X * scaleX + tranX;

                float y = orinPoint.Y * scaleY + tranY;
                float nextY = orinPoint.Y * scaleY + tranY;

                currentPath.StartFigure();
                // Counts the start point plus traced points so the averaged vertex can serve as
                // the fan centre for GetArea. Example: (0,0),(10,0),(10,10),(0,10) averages to
                // (5,5).
                int sizeOfPath = polygonPoints.Count + 1;
                float sumX = x;
                float sumY = y;
                for (int i = 0; i < polygonPoints.Count; i++)
                {
                    PointF point = polygonPoints[i];
                    nextX = point.X * scaleX + tranX;
                    nextY = point.Y * scaleY + tranY;
                    currentPath.AddLine(x, y, nextX, nextY);
                    x = nextX;
                    y = nextY;

                    sumX += nextX;
                    sumY += nextY;
                }
                canvas.DrawPath(measurePaint, currentPath);
                currentPath.Dispose();

                GraphicsPath currentPathDash = new GraphicsPath();
                currentPathDash.Reset();
                currentPathDash.StartFigure();
                // Closing edge from the last traced point back to the start point.
                currentPathDash.AddLine(nextX, nextY, orinPoint.X * scaleX + tranX, orinPoint.Y * scaleY + tranY);
                if (!isfinish)
                {
                    canvas.DrawPath(paint, currentPathDash);
                }
                else
                {
                    canvas.DrawPath(measurePaint, currentPathDash);
                }
                currentPathDash.Dispose();
                // The area is recomputed once finished, or while tracing after more than 20
                // points.
                if (isfinish || polygonPoints.Count > 20)
                {
                    area = GetArea(sumX / sizeOfPath, sumY / sizeOfPath, tranX, scaleX, tranY, scaleY);
                    // Example: area 10000 squared screen units with cmPerPx 0.01 reports 1.000
                    // cm².
                    reportarea = area * (float)(cmPerPx * cmPerPx);

                    if (type == 28 || type == 30)
                    {
                        canvas.DrawString("Area " + reportarea.ToString("0.000", CultureInfo.InvariantCulture) + "cm²", areaText, areaTextBrush, canvasWidth - 455, textAreaY);
                    } else
                    {
                        canvas.DrawString("Area " + reportarea.ToString("0.000", CultureInfo.InvariantCulture) + "cm²", areaText, areaTextBrush, 70, textAreaY);
                    }
                }
            }

            if (!startPoint.HasValue)
            {
                canvas.DrawString("Click Start", tipText, tipTextBrush, tipPoint.X + 10, tipPoint.Y - 10);
            }
            else
            {
                if (!isfinish)
                {
                    // The hint switches to "Click End" from 20 traced points onward.
                    if (polygonPoints.Count < 20)
                    {
                        canvas.DrawString("Start", tipText, tipTextBrush, tipPoint.X + 10, tipPoint.Y - 10);
                    }
                    else
                    {
                        canvas.DrawString("Click End", tipText, tipTextBrush, tipPoint.X + 10, tipPoint.Y - 10);
                    }
                }
            }

            if (canDelete)
            {
                // deletePoint is in image units, so DrawIcon converts it back to screen space.
                DrawIcon(canvas, deletePointIcon, deletePoint, scaleX, scaleY, tranX, tranY);
            }

            // Start marker and cursor are hidden once the shape is finished.
            if (!isfinish)
            {
                if (startPoint.HasValue)
                {
                    PointF orinPoint = startPoint.Value;
                    DrawIcon(canvas, whitePointIcon, orinPoint, scaleX, scaleY, tranX, tranY);
                }

                DrawIcon(canvas, mouseIcon, measureMousePoint, scaleX, scaleY, tranX, tranY);
            }
        }

        /// <summary>
        /// Sums half the absolute cross products of vectors from (X, Y) to each consecutive vertex
        /// pair around start, points and back to start. Example: triangle (0,0),(4,0),(0,4) with
        /// centre (1,1) gives 2+4+2 = 8. It also rewrites deleteX/deleteY, and requires startPoint.
        /// </summary>
        private float GetArea(float X, float Y, float tranX, float scaleX, float tranY, float scaleY)
        {
            PointF orinPoint = startPoint.Value;
            float area = 0;

            float x = (orinPoint.X * scaleX) + tranX;
            float y = (orinPoint.Y * scaleY) + tranY;
            float dx = x - X;
            float dy = y - Y;

            float nextDx = 0;
            float nextDy = 0;

            deleteX = x;
            deleteY = y;
            for (int i = 0; i < polygonPoints.Count; i++)
            {
                PointF point = polygonPoints[i];
                x = (point.X * scaleX) + tranX;
                y = (point.Y * scaleY) + tranY;

                // Tracks the minimum screen X and Y over all vertices, giving the bounding box's
                // top-left corner for the delete icon.
                deleteX = Math.Min(x, deleteX);
                deleteY = Math.Min(y, deleteY);

                nextDx = x - X;
                nextDy = y - Y;

                area += Math.Abs(dx * nextDy - dy * nextDx) / 2;
                dx = nextDx;
                dy = nextDy;
            }

            nextDx = (orinPoint.X * scaleX) + tranX - X;
            nextDy = (orinPoint.Y * scaleY) + tranY - Y;
            // Example: minimum X of 5 becomes -5 after the offset, then is clamped up to 10.
            deleteX = Math.Max(10, deleteX - 10);
            deleteY = Math.Max(10, deleteY - 10);

            area += Math.Abs(dx * nextDy - dy * nextDx) / 2;

            return Math.Abs(area);
        }

        public bool IsOnDrawing() { return onDrawing; }

        /// <summary>
        /// Formats with three decimals using invariant culture, so the separator is always a dot.
        /// </summary>
        public string GetReportArea()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0:F3}", reportarea);
        }
        public float GetArea() { return area; }
        public bool GetFinish() { return isfinish; }

        /// <summary>
        /// Returns a new bitmap owned by the caller, or null for null input. Only pixels exactly
        /// opaque white are replaced by tintColor.
        /// </summary>
        public static Bitmap TintBitmap(Bitmap inBitmap, Color tintColor)
        {
            if (inBitmap == null) { return null; }
            Bitmap newBitmap = new Bitmap(inBitmap.Width, inBitmap.Height, inBitmap.PixelFormat);
            using (Graphics g = Graphics.FromImage(newBitmap))
            {
                using (ImageAttributes attributes = new ImageAttributes())
                {
                    ColorMatrix matrix = new ColorMatrix();
                    matrix.Matrix33 = 1;
                    attributes.SetColorMatrix(matrix);

                    ColorMap[] map = new ColorMap[1];
                    map[0] = new ColorMap();
                    map[0].OldColor = Color.FromArgb(255, 255, 255, 255);
                    map[0].NewColor = tintColor;
                    attributes.SetRemapTable(map);

                    g.DrawImage(inBitmap,
                        new Rectangle(0, 0, inBitmap.Width, inBitmap.Height),
                        0, 0, inBitmap.Width, inBitmap.Height, GraphicsUnit.Pixel, attributes);
                }
            }
            return newBitmap;
        }

        public bool GetDoDelete()
        {
            return doDelete;
        }

        /// <summary>
        /// Maps the image point to screen and draws the icon centred there, sized iconSize times
        /// scale. Example: iconSize 25 at scale 2 draws 50 px, offset 25 px up and left.
        /// </summary>
        public void DrawIcon(Graphics canvas, Bitmap icon, PointF point, float sx, float sy, float tx, float ty)
        {
            float iCenterX = point.X * sx + tx;
            float iCenterY = point.Y * sy + ty;
            bool isDrawA = false;
            canvas.DrawImage(icon, iCenterX - (isDrawA ? 0 : (iconSize * sx) / 2), iCenterY - (isDrawA ? 0 : (iconSize * sy) / 2), iconSize * sx, iconSize * sy);
        }

        /// <summary>
        /// Returns the live list, so changes made by callers alter what OnDraw renders.
        /// </summary>
        public List<PointF> GetPolygonPoints()
        {
            return polygonPoints;
        }

        public PointF GetPolygonStartPoint()
        {
            // Nullable.Value throws InvalidOperationException if no start point has been placed.
            return startPoint.Value;
        }

        public PointF GetPolygonMeasureMousePoint()
        {
            return measureMousePoint;
        }

        public Color GetPolygonColor()
        {
            return color;
        }

        /// <summary>
        /// Affects the drag clamp in OnTouchEvent and the right-aligned label position in OnDraw.
        /// </summary>
        public void SetCanvasWidthAndHeight(int canvasWidth, int canvasHeight)
        {
            this.canvasWidth = canvasWidth;
            this.canvasHeight = canvasHeight;
        }
    }
}
