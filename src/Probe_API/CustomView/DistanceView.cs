/*
 * Draws an adjustable measuring line between two endpoints on a zoomable canvas, shows its length
 * in centimetres or millimetres, and lets the mouse move, reshape or delete it. Endpoints are kept
 * in image coordinates and converted to screen pixels on each call through the translate and scale
 * entries of matrixValues, so every method taking that array needs the current view matrix. Init
 * must run first to build the pens and the two endpoint handles. StartDistance or
 * StartImportDistance then places the endpoints, and OnDraw paints them and refreshes the stored
 * distance. OnTouchEvent and OnLongPress change the positions and the delete state that the next
 * OnDraw reads. point1/point2 and the handles' own positions are separate Point copies, and every
 * method that moves an endpoint updates both.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;
using Probe_API.Constant;
using Probe_API.Utils;
using static Probe_API.Listner;
using System.Windows.Forms;


namespace Probe_API.CustomView
{
    /// <summary>
    /// Image coordinate to screen: screen = image * scale + translate. Screen to image: image =
    /// (screen - translate) / scale. Each method below applies one of these with values read from
    /// matrixValues at the time of the call.
    /// </summary>
    public class DistanceView
    {
        /// <summary>
        /// Exactly two handles after Init: index 0 follows point1 and index 1 follows point2. Their
        /// ids are 0 and 1, and code elsewhere uses an id directly as a list index.
        /// </summary>
        private List<PlusIcons> plusIcons = new List<PlusIcons>();
        /// <summary>
        /// canDelete means the delete icon is showing over one endpoint after a long press.
        /// doDelete becomes true once a later press lands on that endpoint, and nothing in this
        /// class sets it back to false.
        /// </summary>
        private bool canDelete = false, doDelete = false;


        /// <summary>
        /// Endpoint positions in image coordinates. Because Point is a struct, changing a handle's
        /// position does not change these, so each mover copies the handle coordinates back here.
        /// </summary>
        private Point point1, point2;
        private Pen endPoints;
        private Font textDraw;
        private SolidBrush textDrawBrush;
        private Pen paint;
        private Font labelPaint;
        private SolidBrush labelPaintBrush;
        private Pen paintFlow;
        /// <summary>
        /// Index of the endpoint grabbed on the last press, or -1 when the press missed both
        /// endpoints.
        /// </summary>
        private int balID = 0;
        /// <summary>
        /// Set on a press and cleared on release. It decides which Move branch runs and whether
        /// OnDraw draws the dashed line.
        /// </summary>
        private TouchMode touchMode = TouchMode.NONE;
        /// <summary>
        /// Pointer position in screen pixels at the press. Move events measure pointer travel from
        /// here.
        /// </summary>
        private float mMotionDownX, mMotionDownY;
        /// <summary>
        /// Image-coordinate position of the grabbed handle or midpoint at the press. Pointer travel
        /// divided by scale is added to it.
        /// </summary>
        private float mScrollX, mScrollY;
        private AddIconOnEnd midBall;
        /// <summary>
        /// Midpoint of the two endpoints in image coordinates, truncated by integer division. It is
        /// the hit target for moving the whole line and for a long press.
        /// </summary>
        private Point pointMid;

        private Point pointDelete;
        private DeleteIcons deleteBall;

        private System.Runtime.Remoting.Contexts.Context _context;


        private float textDistanceY;
        private Color color;
        private double radCircle;
        private int type = 0;
        /// <summary>
        /// Which endpoint (0 or 1) the delete icon sits above, chosen in OnLongPress.
        /// </summary>
        private int deleteBallID;

        private string distanceTextNum, distanceTextIdx;

        /// <summary>
        /// Last length computed by OnDraw. It stays 0 from Init until the first draw, and
        /// GetDistance and GetReportDistance return it.
        /// </summary>
        private double distance;
        private int canvasWidth, canvasHeight;

        /// <summary>
        /// One path object reused for each draw. It is reset each time, so only the current segment
        /// is stroked.
        /// </summary>
        private GraphicsPath mPath;
        private bool flowPaint;

        /// <summary>
        /// Pixel amount subtracted from a dragged endpoint's image position on every Move of a
        /// DRAG, in both X and Y.
        /// </summary>
        private int mOffsetY, mOffsetX;
        /// <summary>
        /// Static, so it is shared by every DistanceView. The last StartDistance or
        /// StartImportDistance call on any instance sets the handle size and hit radius for all of
        /// them.
        /// </summary>
        private static float iconSize;

        /// <summary>
        /// Builds fonts, brushes and pens and creates the two endpoint handles at (0,0) plus the
        /// middle marker. Each call appends two more handles to plusIcons, so it must run before
        /// the other methods, which index plusIcons[0] and [1].
        /// </summary>
        public void Init(int type, EnumMode mode)
        {
            this.type = type;

            textDraw = new Font("Text", 20, FontStyle.Regular, GraphicsUnit.Pixel);
            textDrawBrush = new SolidBrush(Color.White);
            if (mode == EnumMode.MODE_M)
            {
                // This Font constructor takes no unit, so the mode font size is measured in points
                // rather than the pixels used for the first font.
                textDraw = new Font(textDraw.FontFamily, 10, textDraw.Style);
            }
            else
            {
                textDraw = new Font(textDraw.FontFamily, 20, textDraw.Style);
            }
            labelPaint = new Font("Text", 25, FontStyle.Regular, GraphicsUnit.Pixel);
            labelPaintBrush = new SolidBrush(Color.White);
            //paint
            paint = new Pen(Color.White, 2);
            paint.DashStyle = DashStyle.Custom;

            // GDI+ dash lengths are multiples of the pen width. With width 2, this gives 10-pixel
            // dashes separated by 40-pixel gaps.
            paint.DashPattern = new float[] { 5f, 20f };
            paint.DashOffset = 10;
            paint.LineJoin = LineJoin.Round;
            paint.StartCap = LineCap.Round;
            paint.EndCap = LineCap.Round;
            // Pen for flow mode. SetDistanceColor does not change it, so the line stays green
            // whatever colour is chosen.
            paintFlow = new Pen(Color.Green, 2);
            paintFlow.DashStyle = DashStyle.Custom;
            paintFlow.DashPattern = new float[] { 5f, 10f };
            paintFlow.DashOffset = 10;
            paintFlow.LineJoin = LineJoin.Round;
            paintFlow.StartCap = LineCap.Round;
            paintFlow.EndCap = LineCap.Round;

            distance = 0;
         
            mPath = new GraphicsPath();
            endPoints = new Pen(Color.White);

            point1 = new Point(0, 0);
            point2 = new Point(0, 0);

            flowPaint = false;

            // Type 29 gets green handles, 31 gets yellow, and any other type gets the default
            // image. Each handle copies point1/point2 as they are now, which is (0,0).
            if (type == 29)
            {
                plusIcons.Add(new PlusIcons("Probe_API.Resources.ic_add_raster_green.png", point1));
                plusIcons.Add(new PlusIcons("Probe_API.Resources.ic_add_raster_green.png", point2));
            }
            else if (type == 31)
            {
                plusIcons.Add(new PlusIcons("Probe_API.Resources.ic_add_raster_yellow.png", point1));
                plusIcons.Add(new PlusIcons("Probe_API.Resources.ic_add_raster_yellow.png", point2));
            }
            else
            {
                plusIcons.Add(new PlusIcons("Probe_API.Resources.ic_add_raster.png", point1));
                plusIcons.Add(new PlusIcons("Probe_API.Resources.ic_add_raster.png", point2));
            }

            pointMid = new Point(0, 0);
            midBall = new AddIconOnEnd("Probe_API.Resources.ic_ecllipse_end.png", pointMid, 0);

            // Default drag offset of 10 device-independent units. For example, 10 becomes 13
            // pixels at 120 DPI. SetOffset can replace it.
            mOffsetX = DipToPx(10);
            mOffsetY = DipToPx(10);
        }
        /// <summary>
        /// Places a new line at one third of the canvas width and height, with 100 screen pixels
        /// between the endpoints. The line is vertical for types 10 and 32 and horizontal
        /// otherwise. Screen positions are converted back to image coordinates so the line appears
        /// at that spot at the current zoom.
        /// </summary>
        public void StartDistance(int canvasWidth, int canvasHeight, float[] matrixValues)
        {
            float tranX = matrixValues[Probe_API.Utils.Matrix.MTRANS_X];
            float scaleX = matrixValues[Probe_API.Utils.Matrix.MSCALE_X];
            float tranY = matrixValues[Probe_API.Utils.Matrix.MTRANS_Y];
            float scaleY = matrixValues[Probe_API.Utils.Matrix.MSCALE_Y];

            this.canvasWidth = canvasWidth;
            this.canvasHeight = canvasHeight;

            // Example: for a 900x600 canvas with translate 0 and scale 1, posX=300 and posY=200. A
            // horizontal line then runs from (300,200) to (400,200). At scale 2 the image points
            // are (150,100) and (200,100), which are still 100 screen pixels apart.
            int posX = canvasWidth / 3;
            int posY = canvasHeight / 3;
            int lineSize = 100;

            if (type == 10 || type == 32)
            {
                point1.X = (int)((posX - tranX) / scaleX);
                point1.Y = (int)((posY - tranY) / scaleY);
                point2.X = (int)((posX - tranX) / scaleX);
                point2.Y = (int)((posY + lineSize - tranY) / scaleY);
                // Integer division happens before the float store. For example, a 600-pixel height
                // gives 20 here, and 650/40 in the other branch gives 16, not 16.25.
                iconSize = canvasHeight / 30;
            }
            else
            {
                point1.X = (int)((posX - tranX) / scaleX);
                point1.Y = (int)((posY - tranY) / scaleY);
                point2.X = (int)((posX + lineSize - tranX) / scaleX);
                point2.Y = (int)((posY - tranY) / scaleY);
                iconSize = canvasHeight / 40;
            }

            // Integer division truncates. Endpoints at x=300 and x=401 give a midpoint at 350.
            pointMid.X = (point1.X + point2.X) / 2;
            pointMid.Y = (point1.Y + point2.Y) / 2;

            // The handles hold their own copies of the endpoints, so they must be updated as well,
            // or they would stay at (0,0).
            plusIcons[0].SetX(point1.X);
            plusIcons[0].SetY(point1.Y);
            plusIcons[1].SetX(point2.X);
            plusIcons[1].SetY(point2.Y);
        }

        /// <summary>
        /// Restores a line from image coordinates that are already known, without using the view
        /// matrix. The handle size uses the divisor 50, so a 600-pixel height gives 12.
        /// </summary>
        public void StartImportDistance(int canvasWidth, int canvasHeight, int p1x, int p1y, int p2x, int p2y)
        {
            this.canvasWidth = canvasWidth;
            this.canvasHeight = canvasHeight;
            point1.X = p1x;
            point1.Y = p1y;
            point2.X = p2x;
            point2.Y = p2y;
            pointMid.X = (point1.X + point2.X) / 2;
            pointMid.Y = (point1.Y + point2.Y) / 2;

            plusIcons[0].SetX(point1.X);
            plusIcons[0].SetY(point1.Y);
            plusIcons[1].SetX(point2.X);
            plusIcons[1].SetY(point2.Y);

            iconSize = canvasHeight / 50;
        }

        /// <summary>
        /// Paints one frame: the length caption, the segment when allowed, the index label at each
        /// end, the handle images and the delete icon if one is pending. It also recomputes
        /// distance from the current screen positions.
        /// </summary>
        public void OnDraw(PaintEventArgs e, float[] matrixValues, double cmPerPx)
        {

            Graphics canvas = e.Graphics;
            float tranX = matrixValues[Probe_API.Utils.Matrix.MTRANS_X];
            float scaleX = matrixValues[Probe_API.Utils.Matrix.MSCALE_X];
            float tranY = matrixValues[Probe_API.Utils.Matrix.MTRANS_Y];
            float scaleY = matrixValues[Probe_API.Utils.Matrix.MSCALE_Y];

            // Endpoints go to screen pixels first, so the distance below is a screen length and
            // varies with zoom unless the caller's cmPerPx accounts for the current scale.
            float point1X = point1.X * scaleX + tranX;
            float point1Y = point1.Y * scaleY + tranY;
            float point2X = point2.X * scaleX + tranX;
            float point2Y = point2.Y * scaleY + tranY;

            double dx = point2X - point1X;
            double dy = point2Y - point1Y;
            // Example: endpoints (0,0) and (100,0) at scale 2 are 200 screen pixels apart. With
            // cmPerPx 0.01 this gives 2.000 cm.
            distance = Math.Sqrt(Math.Pow(dx, 2) + Math.Pow(dy, 2)) * cmPerPx;
            
            // The invariant culture keeps a dot as the decimal separator whatever the system
            // locale.
            string distanceResult = distance.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture);

            // Types 29 and 31 put the caption 455 pixels left of the right canvas edge. Other
            // types put it at x=70. The vertical position comes from SetTextDistanceY.
            if (type == 29 || type == 31)//เส้นกราไฟ ย้ายไปอยู่ข้างขวา
            {
                canvas.DrawString("Distance " + distanceResult + "cm", textDraw, textDrawBrush, canvasWidth - 455, textDistanceY);
            }
            else
            {
                canvas.DrawString("Distance " + distanceResult + "cm", textDraw, textDrawBrush, 70, textDistanceY);
            }

            // Flow mode always strokes the green segment. Otherwise the white dashed segment
            // appears only while a handle is being moved, so a line at rest shows just its labels
            // and handles.
            if (flowPaint)
            {
                mPath.Reset();
                mPath.StartFigure();
                mPath.AddLine(point1X, point1Y, point2X, point2Y);
                canvas.DrawPath(paintFlow, mPath);
            }
            else if (touchMode == TouchMode.MOVE || touchMode == TouchMode.DRAG) //เวลาขีด จะมี bug เส้นยาวเอง ใสเงื่อนไขนี้แล้วหาย แต่ directionView ก็ใช้ method เดียวกัน แต่ไม่ขึ้น bug
            {
                System.Console.WriteLine("touchMode == TouchMode.MOVE || touchMode == TouchMode.DRAG");
                mPath.Reset();
                mPath.StartFigure();
                mPath.AddLine(point1X, point1Y, point2X, point2Y);

                canvas.DrawPath(paint, mPath);
            }
            else {
                System.Console.WriteLine("xxxxx xx touchMode == TouchMode.MOVE || touchMode == TouchMode.DRAG");
                System.Console.WriteLine("xxxxx xx scaleX:" + scaleX);
                System.Console.WriteLine("xxxxx xx scaleY:" + scaleY);
                System.Console.WriteLine("xxxxx xx tranX:" + tranX);
                System.Console.WriteLine("xxxxx xx tranY:" + tranY);
            }

            // Both ends get the same index label, raised by half the scaled handle size. The first
            // uses scaleX and the second uses scaleY for that offset.
            canvas.DrawString(distanceTextIdx, labelPaint, labelPaintBrush, point1X, point1Y - iconSize * scaleX / 2);
            canvas.DrawString(distanceTextIdx, labelPaint, labelPaintBrush, point2X, point2Y - iconSize * scaleY / 2);

            // Each handle image is drawn at iconSize times the current scale and centred on its
            // endpoint by subtracting half that size.
            foreach (PlusIcons plusIcon in plusIcons)
            {
                float pointX = plusIcon.GetX() * scaleX + tranX;
                float pointY = plusIcon.GetY() * scaleY + tranY;
                pointX -= (iconSize * scaleX / 2);
                pointY -= (iconSize * scaleY / 2);

                // In flow mode the middle marker image replaces each endpoint image. It is offset
                // by half of the marker's reported width instead of the scaled handle size.
                if (flowPaint)
                {
                    pointX = plusIcon.GetX() * scaleX + tranX - (midBall.GetWidthOfBall() / 2);
                    pointY = plusIcon.GetY() * scaleY + tranY - (midBall.GetWidthOfBall() / 2);
                    canvas.DrawImage(midBall.GetBitmap(), pointX, pointY, iconSize * scaleX, iconSize * scaleY);
                }
                else
                {
                    canvas.DrawImage(plusIcon.GetBitmap(), pointX, pointY, iconSize * scaleX, iconSize * scaleY);
                }

            }
            System.Console.WriteLine("plusIcons 1 x" + plusIcons[0].GetX() + ",plusIcons 1 y" + plusIcons[0].GetY());
            System.Console.WriteLine("plusIcons 1 x" + plusIcons[1].GetX() + ",plusIcons 1 y" + plusIcons[1].GetY());
            System.Console.WriteLine("point1 x" + point1.X + ",point1 y" + point1.Y);
            System.Console.WriteLine("point2 x" + point2.X + ",point2 y" + point2.Y);

            // The delete icon follows its endpoint on each frame, so it stays attached while the
            // line is moved.
            if (canDelete)
            {
                deleteBall.SetX(plusIcons[deleteBallID].GetX());
                // The icon sits 10 image units above the endpoint, so the gap on screen grows with
                // zoom.
                deleteBall.SetY(plusIcons[deleteBallID].GetY() - 10);

                pointDelete.X = deleteBall.GetX();
                pointDelete.Y = deleteBall.GetY();

                float pointX = pointDelete.X * scaleX + tranX;
                float pointY = pointDelete.Y * scaleY + tranY;
                
                pointX -= (deleteBall.GetWidthOfBall() / 2);
                pointY -= (deleteBall.GetWidthOfBall() / 2);

                // The position is centred using the bitmap's own width, but the image is drawn at
                // a fixed 45x45 screen pixels whatever the zoom.
                canvas.DrawImage(deleteBall.GetBitmap(), pointX, pointY, 45, 45);
            }
        }
        /// <summary>
        /// Same painting as the three-argument OnDraw. When isAION is set, the length is multiplied
        /// by 10 and labelled mm.
        /// </summary>
        public void OnDraw(PaintEventArgs e, float[] matrixValues, double cmPerPx, bool isAION)
        {
            Graphics canvas = e.Graphics;
            float tranX = matrixValues[Probe_API.Utils.Matrix.MTRANS_X];
            float scaleX = matrixValues[Probe_API.Utils.Matrix.MSCALE_X];
            float tranY = matrixValues[Probe_API.Utils.Matrix.MTRANS_Y];
            float scaleY = matrixValues[Probe_API.Utils.Matrix.MSCALE_Y];

            float point1X = point1.X * scaleX + tranX;
            float point1Y = point1.Y * scaleY + tranY;
            float point2X = point2.X * scaleX + tranX;
            float point2Y = point2.Y * scaleY + tranY;

            double dx = point2X - point1X;
            double dy = point2Y - point1Y;

            if (isAION)
            {
                // 1 cm is 10 mm. The 2.000 cm example above would read 20.000 mm, and GetDistance
                // would return 20 in that case.
                distance = Math.Sqrt(Math.Pow(dx, 2) + Math.Pow(dy, 2)) * cmPerPx * 10;
            }
            else
            {
                distance = Math.Sqrt(Math.Pow(dx, 2) + Math.Pow(dy, 2)) * cmPerPx;
            }
            string distanceResult = distance.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture);

            if (type == 29 || type == 31)//เส้นกราไฟ ย้ายไปอยู่ข้างขวา
            {
                if (isAION)
                {
                    canvas.DrawString("Distance " + distanceResult + "mm", textDraw, textDrawBrush, canvasWidth - 455, textDistanceY);
                }
                else
                {
                    canvas.DrawString("Distance " + distanceResult + "cm", textDraw, textDrawBrush, canvasWidth - 455, textDistanceY);
                }
            }
            else
            {
                if (isAION)
                {
                    canvas.DrawString("Distance " + distanceResult + "mm", textDraw, textDrawBrush, 70, textDistanceY);
                }
                else
                {
                    canvas.DrawString("Distance " + distanceResult + "cm", textDraw, textDrawBrush, 70, textDistanceY);
                }
            }

            if (flowPaint)
            {
                mPath.Reset();
                mPath.StartFigure();
                mPath.AddLine(point1X, point1Y, point2X, point2Y);
                canvas.DrawPath(paintFlow, mPath);
            }
            else if (touchMode == TouchMode.MOVE || touchMode == TouchMode.DRAG) //เวลาขีด จะมี bug เส้นยาวเอง ใสเงื่อนไขนี้แล้วหาย แต่ directionView ก็ใช้ method เดียวกัน แต่ไม่ขึ้น bug
            {
                System.Console.WriteLine("touchMode == TouchMode.MOVE || touchMode == TouchMode.DRAG");
                mPath.Reset();
                mPath.StartFigure();
                mPath.AddLine(point1X, point1Y, point2X, point2Y);

                canvas.DrawPath(paint, mPath);
            }
            else
            {
                System.Console.WriteLine("xxxxx xx touchMode == TouchMode.MOVE || touchMode == TouchMode.DRAG");
                System.Console.WriteLine("xxxxx xx scaleX:" + scaleX);
                System.Console.WriteLine("xxxxx xx scaleY:" + scaleY);
                System.Console.WriteLine("xxxxx xx tranX:" + tranX);
                System.Console.WriteLine("xxxxx xx tranY:" + tranY);
            }

            canvas.DrawString(distanceTextIdx, labelPaint, labelPaintBrush, point1X, point1Y - iconSize * scaleX / 2);
            canvas.DrawString(distanceTextIdx, labelPaint, labelPaintBrush, point2X, point2Y - iconSize * scaleY / 2);

            foreach (PlusIcons plusIcon in plusIcons)
            {
                float pointX = plusIcon.GetX() * scaleX + tranX;
                float pointY = plusIcon.GetY() * scaleY + tranY;
                pointX -= (iconSize * scaleX / 2);
                pointY -= (iconSize * scaleY / 2);

                if (flowPaint)
                {
                    pointX = plusIcon.GetX() * scaleX + tranX - (midBall.GetWidthOfBall() / 2);
                    pointY = plusIcon.GetY() * scaleY + tranY - (midBall.GetWidthOfBall() / 2);
                    canvas.DrawImage(midBall.GetBitmap(), pointX, pointY, iconSize * scaleX, iconSize * scaleY);
                }
                else
                {
                    canvas.DrawImage(plusIcon.GetBitmap(), pointX, pointY, iconSize * scaleX, iconSize * scaleY);
                }

            }
            System.Console.WriteLine("plusIcons 1 x" + plusIcons[0].GetX() + ",plusIcons 1 y" + plusIcons[0].GetY());
            System.Console.WriteLine("plusIcons 1 x" + plusIcons[1].GetX() + ",plusIcons 1 y" + plusIcons[1].GetY());
            System.Console.WriteLine("point1 x" + point1.X + ",point1 y" + point1.Y);
            System.Console.WriteLine("point2 x" + point2.X + ",point2 y" + point2.Y);

            if (canDelete)
            {
                deleteBall.SetX(plusIcons[deleteBallID].GetX());
                deleteBall.SetY(plusIcons[deleteBallID].GetY() - 10);

                pointDelete.X = deleteBall.GetX();
                pointDelete.Y = deleteBall.GetY();

                float pointX = pointDelete.X * scaleX + tranX;
                float pointY = pointDelete.Y * scaleY + tranY;

                pointX -= (deleteBall.GetWidthOfBall() / 2);
                pointY -= (deleteBall.GetWidthOfBall() / 2);

                canvas.DrawImage(deleteBall.GetBitmap(), pointX, pointY, 45, 45);
            }
        }

        /// <summary>
        /// Turns press, move and release into handle edits. It returns true while a handle is held,
        /// which tells the caller this line consumed the event.
        /// </summary>
        public bool OnTouchEvent(System.Windows.Forms.MouseEventArgs e, AppConstant.MotionEvent motion, float[] matrixValues)
        {
            float tranX = matrixValues[Probe_API.Utils.Matrix.MTRANS_X];
            float scaleX = matrixValues[Probe_API.Utils.Matrix.MSCALE_X];
            float tranY = matrixValues[Probe_API.Utils.Matrix.MTRANS_Y];
            float scaleY = matrixValues[Probe_API.Utils.Matrix.MSCALE_Y];

            int mX = e.X;
            int mY = e.Y;

            float pointX, pointY, dx, dy;
            double sqrt;

            switch (motion)
            {
                // A press first clears the mode and then hit-tests the endpoints and the midpoint
                // in screen pixels. The hit radius is iconSize and does not change with zoom.
                case AppConstant.MotionEvent.Down:
                    touchMode = TouchMode.NONE;

                    balID = -1;

                    foreach (PlusIcons plusIcon in plusIcons)
                    {
                        pointX = plusIcon.GetX() * scaleX + tranX;
                        pointY = plusIcon.GetY() * scaleY + tranY;
                        dx = pointX - mX;
                        dy = pointY - mY;
                        sqrt = Math.Sqrt(Math.Pow(dx, 2) + Math.Pow(dy, 2));

                        // Resolves a pending delete. A press within the radius of the marked
                        // endpoint confirms it and swaps in the pressed image. Any other press on
                        // that handle cancels it.
                        if (canDelete && plusIcon.GetID() == deleteBallID)
                        {
                            if (sqrt < plusIcon.GetWidthOfBall())
                            {
                                deleteBall.SetDeleteBitmap("Probe_API.Resources.delete_icon_2.png");
                                doDelete = true;
                                canDelete = false;
                            }
                            else
                            {
                                canDelete = false;
                            }
                        }
                        // The first endpoint hit wins, and the loop stops there. Its image
                        // position at press time becomes the drag anchor.
                        if (sqrt < plusIcon.GetWidthOfBall())
                        {
                            balID = plusIcon.GetID();
                            touchMode = TouchMode.DRAG;

                            mMotionDownX = mX;
                            mMotionDownY = mY;

                            mScrollX = plusIcon.GetX();
                            mScrollY = plusIcon.GetY();
                            // A press on either endpoint settles a pending delete button.
                            canDelete = false;
                            break;
                        }
                    }

                   

                    // The midpoint is tested after the endpoints. If both are hit, MOVE replaces
                    // DRAG and the anchor becomes the midpoint.
                    pointX = pointMid.X * scaleX + tranX;
                    pointY = pointMid.Y * scaleY + tranY;
                    dx = pointX - mX;
                    dy = pointY - mY;
                    sqrt = Math.Sqrt(Math.Pow(dx, 2) + Math.Pow(dy, 2));
                    if (sqrt < midBall.GetWidthOfBall())
                    {
                        touchMode = TouchMode.MOVE;

                        mMotionDownX = mX;
                        mMotionDownY = mY;

                        mScrollX = pointMid.X;
                        mScrollY = pointMid.Y;
                    }

                    break;

                case AppConstant.MotionEvent.Move:

                    // MOVE shifts both endpoints by the same amount so the line keeps its length
                    // and angle.
                    if (touchMode == TouchMode.MOVE)
                    {
                        // Target midpoint is the anchor plus pointer travel converted to image
                        // units. The step actually applied is its offset from the current
                        // midpoint.
                        pointX = mScrollX + (mX - mMotionDownX) / scaleX;
                        pointY = mScrollY + (mY - mMotionDownY) / scaleY;
                        float deltaX = pointX - pointMid.X;
                        float deltaY = pointY - pointMid.Y;

                        // Shrinks the step so neither endpoint leaves the visible image area.
                        // Example: translate 0, scale 2, canvas width 800 gives a right limit of
                        // x=400. An endpoint at 390 with a step of 20 gets a step of 10.
                        foreach (PlusIcons plusIcon in plusIcons)
                        {
                            if ((plusIcon.GetX() + deltaX) < 0f - tranX / scaleX)
                                deltaX = 0f - tranX / scaleX - plusIcon.GetX();
                            else if ((plusIcon.GetX() + deltaX) > (canvasWidth - tranX) / scaleX)
                                deltaX = (canvasWidth - tranX) / scaleX - plusIcon.GetX();
                            if ((plusIcon.GetY() + deltaY) < (0f - tranY) / scaleY)
                                deltaY = 0f - tranY / scaleY - plusIcon.GetY();
                            else if ((plusIcon.GetY() + deltaY) > (canvasHeight - tranY) / scaleY)
                                deltaY = (canvasHeight - tranY) / scaleY - plusIcon.GetY();
                        }

                        // Positions are truncated to whole image units after the step is applied.
                        foreach (PlusIcons plusIcon in plusIcons)
                        {
                            plusIcon.SetX((int)(plusIcon.GetX() + deltaX));
                            plusIcon.SetY((int)(plusIcon.GetY() + deltaY));
                        }

                        // Copies the new handle positions into point1/point2 and recomputes the
                        // midpoint for the next hit test and draw.
                        point1.X = plusIcons[0].GetX();
                        point1.Y = plusIcons[0].GetY();
                        point2.X = plusIcons[1].GetX();
                        point2.Y = plusIcons[1].GetY();
                        pointMid.X = (point1.X + point2.X) / 2;
                        pointMid.Y = (point1.Y + point2.Y) / 2;
                    }

                    else if (touchMode == TouchMode.DRAG)
                    {
                        // DRAG moves only the grabbed endpoint. The other endpoint and the
                        // midpoint are derived again afterwards.
                        if (balID > -1)
                        {
                            // The pixel offset is subtracted on each Move, so on the first Move
                            // the endpoint shifts up and left of the pointer path by
                            // mOffsetX/mOffsetY image units.
                            pointX = mScrollX + (mX - mMotionDownX) / scaleX - mOffsetX;
                            pointY = mScrollY + (mY - mMotionDownY) / scaleY - mOffsetY;

                            // Clamping is checked in screen pixels, and the image coordinate of
                            // the matching canvas edge is stored in its place.
                            if (pointX * scaleX + tranX < 0f)
                                pointX = 0f - tranX / scaleX;
                            else if (pointX * scaleX + tranX > canvasWidth)
                                pointX = (canvasWidth - tranX) / scaleX;
                            if (pointY * scaleY + tranY < 0f)
                                pointY = 0f - tranY / scaleY;
                            else if (pointY * scaleY + tranY > canvasHeight)
                                pointY = (canvasHeight - tranY) / scaleY;

                            // balID is a handle id used as a list index. This works because Init
                            // creates the handles in id order 0 and 1.
                            plusIcons[balID].SetX((int)pointX);
                            plusIcons[balID].SetY((int)pointY);

                            System.Console.WriteLine("balID " + balID);
                            System.Console.WriteLine("balIDDD " + plusIcons[balID].GetID());

                            // Id 0 writes point1 and any other id writes point2, which keeps the
                            // endpoint copies in step with the handle.
                            if (balID == 0)
                            {
                                point1.X = plusIcons[balID].GetX();
                                point1.Y = plusIcons[balID].GetY();
                            }
                            else
                            {
                                point2.X = plusIcons[balID].GetX();
                                point2.Y = plusIcons[balID].GetY();
                            }

                            pointMid.X = (point1.X + point2.X) / 2;
                            pointMid.Y = (point1.Y + point2.Y) / 2;
                        }
                    }
                    
                    break;

                // Release ends any move or drag. The method then returns false, and OnDraw stops
                // drawing the white segment.
                case AppConstant.MotionEvent.Up:
                    touchMode = TouchMode.NONE;
                    break;
                default:
                    break;
            }

            // True after a press on a handle and during its moves. False for a missed press, after
            // a release, or for other events.
            return touchMode != TouchMode.NONE;
        }

        /// <summary>
        /// A long press within twice the handle radius of the midpoint shows a delete icon over one
        /// endpoint. The caller then learns of a confirmed delete through GetDoDelete after the
        /// next matching press.
        /// </summary>
        public bool OnLongPress(System.Windows.Forms.MouseEventArgs e, float[] matrixValues)
        {
            float tranX = matrixValues[Probe_API.Utils.Matrix.MTRANS_X];
            float scaleX = matrixValues[Probe_API.Utils.Matrix.MSCALE_X];
            float tranY = matrixValues[Probe_API.Utils.Matrix.MTRANS_Y];
            float scaleY = matrixValues[Probe_API.Utils.Matrix.MSCALE_Y];

            float mX = e.X;
            float mY = e.Y;

            float pointX = pointMid.X * scaleX + tranX;
            float pointY = pointMid.Y * scaleY + tranY;
            float dx = pointX - mX;
            float dy = pointY - mY;

            double sqrt = Math.Sqrt(Math.Pow(dx, 2) + Math.Pow(dy, 2));

            radCircle = Math.Sqrt(Math.Pow(dx, 2) + Math.Pow(dy, 2));
            // The radius is 2 * iconSize screen pixels. For example, with iconSize 15 a press 25
            // pixels from the midpoint counts as a hit.
            if (sqrt < plusIcons[0].GetWidthOfBall() * 2)
            {
                pointDelete = new Point();
                // Releases the bitmap of any previous delete icon before a new one replaces it.
                // The null-conditional skips this on the first long press.
                deleteBall?.bitmap.Dispose();
                deleteBall = new DeleteIcons("Probe_API.Resources.delete_icon.png", pointDelete);
                canDelete = true;
                // The icon goes on the endpoint with the smaller image Y. When both Y values are
                // equal, endpoint 1 is chosen.
                if (point1.Y < point2.Y)
                {
                    deleteBallID = 0;
                }
                else
                {
                    deleteBallID = 1;
                }
            }

            // Returns true whether or not the press was near the midpoint.
            return true;
        }

        /// <summary>
        /// Flow mode switches OnDraw to the green segment and middle-marker images. It takes effect
        /// on the next draw.
        /// </summary>
        public void SetFlowPaint(bool set)
        {
            flowPaint = set;
        }
        /// <summary>
        /// Recolours the dashed pen, caption and labels, and reloads the handle images to match.
        /// The flow pen keeps its green.
        /// </summary>
        public void SetDistanceColor(Color color)
        {
            this.color = color;

            paint.Color = color;
            textDrawBrush.Color = color;
            labelPaintBrush.Color = color;

            SetPlusIconsRes(color);
        }

        /// <summary>
        /// Returns the value from the last OnDraw, in mm if that draw used isAION and in cm
        /// otherwise.
        /// </summary>
        public float GetDistance()
        {
            return (float)distance;
        }

        /// <summary>
        /// Becomes true only when a press confirms the delete icon. The caller is expected to poll
        /// it after touch events.
        /// </summary>
        public bool GetDoDelete()
        {
            return doDelete;
        }

        public void SetTextDistanceY(float textDistanceY)
        {
            this.textDistanceY = textDistanceY;
        }
        public void SetDistanceTextNum(string distanceTextNum)
        {
            this.distanceTextNum = distanceTextNum;
        }
        /// <summary>
        /// This text is drawn beside both endpoints. If it is null, nothing appears there.
        /// </summary>
        public void SetDistanceTextIdx(string distanceTextIdx)
        {
            this.distanceTextIdx = distanceTextIdx;
        }

        /// <summary>
        /// Same three-decimal, invariant-culture format as the on-screen caption, taken from the
        /// last drawn distance.
        /// </summary>
        public string GetReportDistance()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:F3}", distance);
        }

        /// <summary>
        /// Point is a struct, so callers get a copy of the image-coordinate endpoint and cannot
        /// move the line through it.
        /// </summary>
        public Point GetDistancePoint1()
        {
            return point1;
        }

        public Point GetDistancePoint2()
        {
            return point2;
        }

        public Color GetDistanceColor()
        {
            return color;
        }

        /// <summary>
        /// Rounds to the nearest pixel by adding 0.5 before truncating. For example, 10 units at
        /// 144 DPI: 10 * 1.5 + 0.5 = 15.5, which truncates to 15.
        /// </summary>
        private int DipToPx(float dpValue)
        {
            float scale = GetScreenDensity();
            return (int)((dpValue * scale) + 0.5f);
        }
        private float GetScreenDensity()
        {
            // A zero window handle gives a Graphics for the whole screen. It is disposed right
            // after reading DpiX, and the ratio to 96 DPI is the scale.
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
            {
                return g.DpiX / 96;
            }
        }

        /// <summary>
        /// Replaces the drag offset. The values go through the same DPI conversion as the default.
        /// </summary>
        public void SetOffset(int offsetX, int offsetY)
        {
            mOffsetX = DipToPx(offsetX);
            mOffsetY = DipToPx(offsetY);
        }

        /// <summary>
        /// Picks handle images by exact Color equality. Only these yellow, green, magenta and
        /// #84fc5d values are matched, and any other colour falls back to the default image.
        /// </summary>
        private void SetPlusIconsRes(Color color)
        {

            if (color == Color.Yellow)
            {
                for (int i = 0; i < plusIcons.Count; i++)
                {
                    plusIcons[i].SetBitmap("Probe_API.Resources.ic_add_raster_yellow.png");
                }
            }
            else if (color == Color.Green || color == ColorTranslator.FromHtml("#84fc5d"))
            {
                for (int i = 0; i < plusIcons.Count; i++)
                {
                    plusIcons[i].SetBitmap("Probe_API.Resources.ic_add_raster_green.png");
                }
            }
            else if (color == Color.Magenta)
            {
                for (int i = 0; i < plusIcons.Count; i++)
                {
                    plusIcons[i].SetBitmap("Probe_API.Resources.ic_add_raster_magenta.png");
                }
            }
            else
            {
                for (int i = 0; i < plusIcons.Count; i++)
                {
                    plusIcons[i].SetBitmap("Probe_API.Resources.ic_add_raster.png");
                }
            }
        }

        /// <summary>
        /// These sizes are the bounds the Move clamping uses. They must be updated when the canvas
        /// is resized, or endpoints clamp to the old edges.
        /// </summary>
        public void SetCanvasWidthAndHeight(int canvasWidth, int canvasHeight)
        {
            this.canvasWidth = canvasWidth;
            this.canvasHeight = canvasHeight;
        }

        /// <summary>
        /// One draggable endpoint: an image loaded from an embedded resource plus its own copy of
        /// an image-coordinate position.
        /// </summary>
        private class PlusIcons
        {
            /// <summary>
            /// Shared counter for handle ids. It cycles 0, 1, 0, 1, so handles created in pairs get
            /// ids matching their list positions.
            /// </summary>
            public static int count = 0;
            public Bitmap bitmap;
            public Point point;

            public int id;

            public PlusIcons(string resourceName, Point point)
            {
                // Example: after two handles the counter is 2. The next constructor resets it to 0
                // and assigns id 0, then leaves the counter at 1.
                if (count > 1)
                    count = 0;
                id = count++;
                Assembly _assembly = Assembly.GetExecutingAssembly();

                var _resources = _assembly.GetManifestResourceNames();
                foreach (var resourceString in _resources)
                {
                    Console.WriteLine("assembly.GetManifestResourceNames():" + resourceString);
                }

                // A name not in the manifest gives a null stream, and the Bitmap constructor then
                // throws. Copying into a second Bitmap lets the stream and the stream-backed image
                // be closed at once.
                using (Stream _imageStream = _assembly.GetManifestResourceStream(resourceName))
                using (Bitmap loaded = new Bitmap(_imageStream))
                    bitmap = new Bitmap(loaded);

                // This stores a copy of the point, so later changes to the caller's Point do not
                // reach this handle.
                this.point = point;
                Console.WriteLine("PlusIcons this.point x" + this.point.X + ",this.point y" + this.point.Y);
                Console.WriteLine("PlusIcons point x" + point.X + ",point y" + point.Y);
            }

            /// <summary>
            /// Returns the shared iconSize, which works as both the drawn base size and the hit
            /// radius in screen pixels.
            /// </summary>
            public float GetWidthOfBall()
            {
                return iconSize;
            }

            public int GetHeightOfBall()
            {
                return bitmap.Height;
            }

            public Bitmap GetBitmap()
            {
                return bitmap;
            }

            /// <summary>
            /// The new image is fully loaded before the old one is disposed, so a failed load
            /// throws and leaves the current bitmap in place.
            /// </summary>
            public void SetBitmap(string resourceName)
            {
                Assembly _assembly = Assembly.GetExecutingAssembly();
                using (Stream _imageStream = _assembly.GetManifestResourceStream(resourceName))
                using (Bitmap loaded = new Bitmap(_imageStream))
                {
                    bitmap.Dispose();
                    bitmap = new Bitmap(loaded);
                }
            }

            public int GetX()
            {
                return point.X;
            }

            public void SetX(int x)
            {
                point.X = x;
            }

            public int GetY()
            {
                return point.Y;
            }

            public void SetY(int y)
            {
                point.Y = y;
            }

            public int GetID()
            {
                return id;
            }

        }

        /// <summary>
        /// The delete button shown above an endpoint after a long press. OnDraw moves it to that
        /// endpoint each frame.
        /// </summary>
        private class DeleteIcons
        {
            public Bitmap bitmap;
            public Point point;

            public DeleteIcons(string resourceName, Point point)
            {
                Assembly _assembly = Assembly.GetExecutingAssembly();

                using (Stream _imageStream = _assembly.GetManifestResourceStream(resourceName))
                using (Bitmap loaded = new Bitmap(_imageStream))
                    bitmap = new Bitmap(loaded);

                this.point = point;
            }

            /// <summary>
            /// The real pixel width of the loaded image, used only to centre the icon before it is
            /// drawn at 45 pixels.
            /// </summary>
            public int GetWidthOfBall()
            {
                return bitmap.Width;
            }

            public Bitmap GetBitmap()
            {
                return bitmap;
            }

            /// <summary>
            /// Swaps in the pressed image when a delete is confirmed, using the same
            /// load-then-dispose order as PlusIcons.SetBitmap.
            /// </summary>
            public void SetDeleteBitmap(string resourceName)
            {
                Assembly _assembly = Assembly.GetExecutingAssembly();
                using (Stream _imageStream = _assembly.GetManifestResourceStream(resourceName))
                using (Bitmap loaded = new Bitmap(_imageStream))
                {
                    bitmap.Dispose();
                    bitmap = new Bitmap(loaded);
                }
            }

            public int GetX()
            {
                return point.X;
            }

            public void SetX(int x)
            {
                point.X = x;
            }

            public int GetY()
            {
                return point.Y;
            }

            public void SetY(int y)
            {
                point.Y = y;
            }
        }

        /// <summary>
        /// NONE means idle, MOVE means the whole line follows the midpoint, and DRAG means one
        /// endpoint follows the pointer.
        /// </summary>
        private enum TouchMode
        {
            NONE = 0,
            MOVE = 1,
            DRAG = 2
        }
    }
}
