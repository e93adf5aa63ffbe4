/*
 * Provides an interactive angle tool drawn over a zoomable image: a peak and two endpoints stored
 * in image coordinates. Each call maps them to screen coordinates with the translate and scale
 * values read from a matrix array (screen = image × scale + translate). Init must run first, and
 * then StartAngle or StartImportAngle places the points. OnTouchEvent drives dragging: Down picks
 * a target through CanDrag, Move moves that point or the whole figure and recomputes the angle,
 * and Up ends the drag. OnDraw paints the arms, the handles, the arc, an optional delete icon, a
 * dotted base and the label. OnLongPress on the peak arms that icon, and the next Down near the
 * icon sets the delete flag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using Probe_API.Constant;
using Font = System.Drawing.Font;

namespace Probe_API.CustomView
{
    public class AngleView
    {
        /*------------------------------  Variables  ---------------------------------*/
        private GraphicsPath mPath = new GraphicsPath();
        private Triangle mTriangle;
        /// <summary>
        /// Handle radius. Drawn handles scale it by mScaleX, but hit tests use mRadius + 20 = 25
        /// screen pixels at any zoom.
        /// </summary>
        private int mRadius = 5;
        private Pen mPaintLine;
        private Pen mPaintBall;
        private Pen mPaintDotLine;
        private Font mPaintText;
        private SolidBrush mPaintTextBrush;
        /// <summary>
        /// Last measured angle in whole degrees, 0 to 180, with the fraction truncated.
        /// </summary>
        private int mAngle;
        /// <summary>
        /// Set to 0 by Init. It is subtracted, divided by the Y scale, from a dragged point's Y.
        /// </summary>
        private int mOffsetY;
        /// <summary>
        /// Distance of the label from the canvas's right edge: 270 in dual mode, 455 otherwise.
        /// </summary>
        private int mTextOffsetX;
        /// <summary>
        /// Pointer position in screen pixels from the previous Down or Move. A whole-figure drag
        /// moves by the difference from it.
        /// </summary>
        private float mLastX;
        private float mLastY;
        /// <summary>
        /// True only while the whole figure is being dragged. It turns on the dotted base line.
        /// </summary>
        private bool mDrawDotLine;
        /// <summary>
        /// Holds one of the Triangle DRAG_ values. -1 means no drag is active.
        /// </summary>
        private int mDragPoint = -1;
        private int canvasWidth;
        private int canvasHeight;
        /// <summary>
        /// Y position of the label, supplied through SetTextY.
        /// </summary>
        private float textAngleY;
        private string angleTextNum;
        /// <summary>
        /// Chooses the endpoint that carries the delete icon: 1 is the left endpoint and 0 is the
        /// right one.
        /// </summary>
        private int deleteBallID = 0;
        /// <summary>
        /// Image-space coordinate of the canvas's right and bottom edge, used as the upper clamp
        /// bound. While it is -1, before any Start method runs, dragged points are not clamped.
        /// </summary>
        private float imgWidth = -1;
        private float imgHeight = -1;

        private PointF pointDelete;
        private DeleteIcons deleteBall;
        
        /// <summary>
        /// Armed by a long press on the peak and cleared by the next Down. The delete icon is drawn
        /// only while this is set.
        /// </summary>
        private bool canDelete = false;
        
        /// <summary>
        /// Set when a Down lands on the armed endpoint. It stays true until SetDoDelete resets it.
        /// </summary>
        private bool doDelete = false;

        private int mStrokeWidth = 1;
        private Color color;
        /// <summary>
        /// Reference point on the +X axis. DrawArc measures each arm's direction against it.
        /// </summary>
        private PointF mPointHorizontal = new PointF(100, 0);
        private PointF mPointOrigin = new PointF(0,0);

        /// <summary>
        /// Each endpoint's offset from the peak in screen pixels, refilled by every DrawArc.
        /// </summary>
        private PointF mPointLeftNew = new PointF(0,0);
        private PointF mPointRightNew = new PointF(0,0);
        
        /// <summary>
        /// Stores the three vertices in image coordinates. The DRAG_ fields serve as constants,
        /// compared against mDragPoint.
        /// </summary>
        private class Triangle
        {
            public PointF mPointPeak; //top
            public PointF mEndPointLeft; //left
            public PointF mEndPointRight; //right

            //Operation status
            public int DRAG_NONE = -1;
            public int DRAG_LEFT = 0;
            public int DRAG_PEAK = 1;
            public int DRAG_RIGHT = 2;
            public int DRAG_TRIANGLE = 3;
        }

        /// <summary>
        /// A copy of the delete-icon image plus the image-space point where it is drawn.
        /// </summary>
        private class DeleteIcons
        {
            public Bitmap bitmap;
            public PointF point;

            public DeleteIcons(string resourceName, PointF point)
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                using (System.IO.Stream stream = assembly.GetManifestResourceStream(resourceName))
                using (Bitmap loaded = new Bitmap(stream))
                {
                    this.bitmap = new Bitmap(loaded);
                }
                this.point = point;
            }

            public int GetWidthOfBall()
            {
                return bitmap.Width;
            }

            public Bitmap GetBitmap()
            {
                return bitmap;
            }

            /// <summary>
            /// The old image is disposed only after the replacement resource has decoded.
            /// </summary>
            public void SetDeleteBitmap(string resourceName)
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                using (System.IO.Stream stream = assembly.GetManifestResourceStream(resourceName))
                using (Bitmap loaded = new Bitmap(stream))
                {
                    this.bitmap.Dispose();
                    this.bitmap = new Bitmap(loaded);
                }
            }

            public float GetX() { return point.X; }

            public void SetX(float x) { point.X = x; }

            public float GetY() { return point.Y; }

            public void SetY(float y) { point.Y = y; }
        }



        /*------------------------------  Variables  ---------------------------------*/

        /* Initialization*/
        public void Init()
        {
            // Must run before every other method, because the triangle, pens, font and brush are
            // created only here.
            mTriangle = new Triangle();

            mPaintLine = new Pen(Color.Green);
            mPaintLine.StartCap = LineCap.Round;
            mPaintLine.EndCap = LineCap.Round;
            mPaintLine.LineJoin = LineJoin.Round;
            // Stroke width follows the screen DPI. At 144 DPI, 1 × 1.5 + 0.5 = 2.0, which
            // truncates to 2 pixels.
            mPaintLine.Width = DipToPx(mStrokeWidth);
            mPaintLine.Alignment = PenAlignment.Center;

            // Draws only outlines. DrawBall sets its color to white each time it paints.
            mPaintBall = new Pen(Color.Red);
            mPaintBall.Color = Color.Red;
            mPaintBall.StartCap = LineCap.Round;
            mPaintBall.EndCap = LineCap.Round;
            mPaintBall.LineJoin = LineJoin.Round;

            mPaintDotLine = new Pen(Color.Yellow);
            // Dashes and gaps of 15 each, measured in multiples of the pen width.
            mPaintDotLine.DashPattern = new float[] { 15, 15 };
            mPaintDotLine.DashStyle = DashStyle.Custom;
            mPaintDotLine.Width = DipToPx(mStrokeWidth);
            mPaintDotLine.StartCap = LineCap.Round;
            mPaintDotLine.EndCap = LineCap.Round;
            mPaintDotLine.LineJoin = LineJoin.Round;

            mPaintText = new Font("Text",40,FontStyle.Regular,GraphicsUnit.Pixel);
            mPaintTextBrush = new SolidBrush(Color.Green);
            
            mOffsetY = 0;
        }

        public void StartAngle(int canvasWidth, int canvasHeight, float[] matrixValues, bool dual)
        {
            float mTransX = matrixValues[Utils.Matrix.MTRANS_X];
            float mScaleX = matrixValues[Utils.Matrix.MSCALE_X];
            float mTransY = matrixValues[Utils.Matrix.MTRANS_Y];
            float mScaleY = matrixValues[Utils.Matrix.MSCALE_Y];
            // Puts the peak at half the width and a third of the height, and the endpoints at a
            // third and two thirds of the width, halfway down, then maps them to image space. For
            // a 900×600 canvas with no zoom this gives peak (450,200), left (300,300) and right
            // (600,300), an angle of 112°. Y uses integer division and is truncated; X keeps its
            // fraction.
            PointF pointPeak = new PointF((canvasWidth / 2f - mTransX) / mScaleX, (int)((canvasHeight / 3 - mTransY) / mScaleY));
            PointF pointEndLeft = new PointF((canvasWidth / 3f - mTransX) / mScaleX, (int)((canvasHeight / 2 - mTransY) / mScaleY));
            PointF pointEndRight = new PointF((canvasWidth / 1.5f - mTransX) / mScaleX, (int)((canvasHeight / 2 - mTransY) / mScaleY));
            mTriangle.mPointPeak = pointPeak;
            mTriangle.mEndPointLeft = pointEndLeft;
            mTriangle.mEndPointRight = pointEndRight;
            // The image coordinates of the canvas's right and bottom edges. Only the Start methods
            // compute them.
            imgWidth = (canvasWidth - mTransX) / mScaleX;
            imgHeight = (canvasHeight - mTransY) / mScaleY;
            this.canvasWidth = canvasWidth;
            this.canvasHeight = canvasHeight;
            SetTextOffsetX(dual);
        }

        /// <summary>
        /// Takes points already in image coordinates, unlike StartAngle. The label offset is fixed
        /// at 270, the dual value.
        /// </summary>
        public void StartImportAngle(int canvasWidth, int canvasHeight, float[] matrixValues,float peakX,float peakY,
            float leftX, float leftY, float rightX, float rightY)
        {
            this.canvasWidth = canvasWidth;
            this.canvasHeight = canvasHeight;
            PointF pointPeak = new PointF(peakX, peakY);
            PointF pointEndLeft = new PointF(leftX, leftY);
            PointF pointEndRight =
                new PointF(rightX, rightY);
            mTriangle.mPointPeak = pointPeak;
            mTriangle.mEndPointLeft = pointEndLeft;
            mTriangle.mEndPointRight = pointEndRight;
            float mTransX = matrixValues[Utils.Matrix.MTRANS_X];
            float mScaleX = matrixValues[Utils.Matrix.MSCALE_X];
            float mTransY = matrixValues[Utils.Matrix.MTRANS_Y];
            float mScaleY = matrixValues[Utils.Matrix.MSCALE_Y];
            imgWidth = (canvasWidth - mTransX) / mScaleX;
            imgHeight = (canvasHeight - mTransY) / mScaleY;
            mTextOffsetX = 270;
        }

        /// <summary>
        /// Returns true while a drag target is held. An Up, a Down that misses, or a Move with no
        /// target returns false.
        /// </summary>
        public bool OnTouchEvent(MouseEventArgs e, AppConstant.MotionEvent motion, float[] matrixValues)
        {
            float pointX = e.X;
            float pointY = e.Y;
            switch (motion)
            {
                case AppConstant.MotionEvent.Down:
                    if (CanDrag(pointX, pointY, matrixValues))
                    {
                        mLastX = pointX;
                        mLastY = pointY;
                        if (mDragPoint == mTriangle.DRAG_TRIANGLE)
                            mDrawDotLine = true;
                    }
                    break;
                case AppConstant.MotionEvent.Move:
                    if (mDragPoint == mTriangle.DRAG_LEFT)
                    {
                        DragLeftPoint(pointX, pointY, matrixValues);
                        mAngle = CalculateAngle(matrixValues);
                    }
                    else if (mDragPoint == mTriangle.DRAG_PEAK)
                    {
                        DragPeakPoint(pointX, pointY, matrixValues);
                        mAngle = CalculateAngle(matrixValues);
                    }
                    else if (mDragPoint == mTriangle.DRAG_RIGHT)
                    {
                        DragRightPoint(pointX, pointY, matrixValues);
                        mAngle = CalculateAngle(matrixValues);
                    }
                    else if (mDragPoint == mTriangle.DRAG_TRIANGLE)
                    {
                        // Passes the screen delta since the previous event. DragTriangle divides
                        // it by the scale to get image units.
                        DragTriangle(pointX - mLastX, pointY - mLastY, matrixValues);
                        mAngle = CalculateAngle(matrixValues);
                    }
                    // Updated on every Move, even when no target is held, so each delta covers one
                    // event only.
                    mLastX = pointX;
                    mLastY = pointY;
                    break;
                case AppConstant.MotionEvent.Up:
                    mDrawDotLine = false;
                    mDragPoint = mTriangle.DRAG_NONE;
                    break;
            }
            return mDragPoint != mTriangle.DRAG_NONE;
        }

        /// <summary>
        /// Measures the angle after mapping the points to the screen. With unequal X and Y scales
        /// it is the screen angle, not the image angle.
        /// </summary>
        private int CalculateAngle(float[] matrixValues)
        {
            float mTransX = matrixValues[Utils.Matrix.MTRANS_X];
            float mScaleX = matrixValues[Utils.Matrix.MSCALE_X];
            float mTransY = matrixValues[Utils.Matrix.MTRANS_Y];
            float mScaleY = matrixValues[Utils.Matrix.MSCALE_Y];
            PointF pointPeak = new PointF(mTriangle.mPointPeak.X * mScaleX + mTransX, mTriangle.mPointPeak.Y * mScaleY + mTransY);
            PointF pointEndLeft = new PointF(mTriangle.mEndPointLeft.X * mScaleX + mTransX, mTriangle.mEndPointLeft.Y * mScaleY + mTransY);
            PointF pointEndRight = new PointF(mTriangle.mEndPointRight.X * mScaleX + mTransX, mTriangle.mEndPointRight.Y * mScaleY + mTransY);

            return CalculateAngleWithVector(pointPeak, pointEndLeft, pointEndRight);
        }

        /* Drag endpoint leftx */
        private void DragLeftPoint(float x, float y, float[] matrixValues)
        {
            float mTransX = matrixValues[Utils.Matrix.MTRANS_X];
            float mScaleX = matrixValues[Utils.Matrix.MSCALE_X];
            float mTransY = matrixValues[Utils.Matrix.MTRANS_Y];
            float mScaleY = matrixValues[Utils.Matrix.MSCALE_Y];

            // The left endpoint is truncated to whole image units on both axes, while the peak and
            // right endpoint keep fractions. For y = 105.7 at scale 2: (int)105.7 = 105, divided
            // by 2 gives 52.5, which truncates to 52.
            mTriangle.mEndPointLeft.X = (int)((x - mTransX) / mScaleX);
            mTriangle.mEndPointLeft.Y = (int)((int)(y - mTransY) / mScaleY - mOffsetY / mScaleY);
            if (imgWidth > 0 && imgHeight > 0)
            {
                // Clamps the point to the visible area. With translate -200, scale 2 and an
                // 800-wide canvas, the bounds are 100 and (800 + 200) / 2 = 500, so a screen x of
                // 900 (image 550) becomes 500.
                mTriangle.mEndPointLeft.X = Math.Max((int)(-mTransX) / mScaleX, Math.Min(mTriangle.mEndPointLeft.X, (int)imgWidth));
                mTriangle.mEndPointLeft.Y = Math.Max((int)(-mTransY) / mScaleY, Math.Min(mTriangle.mEndPointLeft.Y, (int)imgHeight));
            }
        }

        /* Drag endpoint peak */
        private void DragPeakPoint(float x, float y, float[] matrixValues)
        {
            float mTransX = matrixValues[Utils.Matrix.MTRANS_X];
            float mScaleX = matrixValues[Utils.Matrix.MSCALE_X];
            float mTransY = matrixValues[Utils.Matrix.MTRANS_Y];
            float mScaleY = matrixValues[Utils.Matrix.MSCALE_Y];

            // Same mapping and clamp as the left endpoint, but without truncation.
            mTriangle.mPointPeak.X = (x - mTransX) / mScaleX;
            mTriangle.mPointPeak.Y = (y - mTransY) / mScaleY - mOffsetY / mScaleY;
            if (imgWidth > 0 && imgHeight > 0)
            {
                mTriangle.mPointPeak.X = Math.Max((int)(-mTransX) / mScaleX, Math.Min(mTriangle.mPointPeak.X, (int)imgWidth));
                mTriangle.mPointPeak.Y = Math.Max((int)(-mTransY) / mScaleY, Math.Min(mTriangle.mPointPeak.Y, (int)imgHeight));
            }
        }

        /* Drag endpoint rightx */
        private void DragRightPoint(float x, float y, float[] matrixValues)
        {
            float mTransX = matrixValues[Utils.Matrix.MTRANS_X];
            float mScaleX = matrixValues[Utils.Matrix.MSCALE_X];
            float mTransY = matrixValues[Utils.Matrix.MTRANS_Y];
            float mScaleY = matrixValues[Utils.Matrix.MSCALE_Y];

            // Same as the peak mapping, applied to the right endpoint.
            mTriangle.mEndPointRight.X = (x - mTransX) / mScaleX;
            mTriangle.mEndPointRight.Y = (y - mTransY) / mScaleY - mOffsetY / mScaleY;
            if (imgWidth > 0 && imgHeight > 0)
            {
                mTriangle.mEndPointRight.X = Math.Max((int)(-mTransX) / mScaleX, Math.Min(mTriangle.mEndPointRight.X, (int)imgWidth));
                mTriangle.mEndPointRight.Y = Math.Max((int)(-mTransY) / mScaleY, Math.Min(mTriangle.mEndPointRight.Y, (int)imgHeight));
            }
        }

        /* Drag the triangle */
        private void DragTriangle(float offsetX, float offsetY, float[] matrixValues)
        {
            float mTransX = matrixValues[Utils.Matrix.MTRANS_X];
            float mScaleX = matrixValues[Utils.Matrix.MSCALE_X];
            float mTransY = matrixValues[Utils.Matrix.MTRANS_Y];
            float mScaleY = matrixValues[Utils.Matrix.MSCALE_Y];
            // All three points shift by the same image-space amount. Each is then clamped on its
            // own, so at an edge a stopped vertex changes the figure's shape.
            mTriangle.mEndPointRight.X += offsetX / mScaleX;
            mTriangle.mEndPointRight.Y += offsetY / mScaleY;
            mTriangle.mEndPointLeft.X += offsetX / mScaleX;
            mTriangle.mEndPointLeft.Y += offsetY / mScaleY;
            mTriangle.mPointPeak.X += offsetX / mScaleX;
            mTriangle.mPointPeak.Y += offsetY / mScaleY;
            if (imgWidth > 0 && imgHeight > 0)
            {
                mTriangle.mEndPointRight.X = Math.Max((int)(-mTransX) / mScaleX, Math.Min(mTriangle.mEndPointRight.X, (int)imgWidth));
                mTriangle.mEndPointRight.Y = Math.Max((int)(-mTransY) / mScaleY, Math.Min(mTriangle.mEndPointRight.Y, (int)imgHeight));
                mTriangle.mEndPointLeft.X = Math.Max((int)(-mTransX) / mScaleX, Math.Min(mTriangle.mEndPointLeft.X, (int)imgWidth));
                mTriangle.mEndPointLeft.Y = Math.Max((int)(-mTransY) / mScaleY, Math.Min(mTriangle.mEndPointLeft.Y, (int)imgHeight));
                mTriangle.mPointPeak.X = Math.Max((int)(-mTransX) / mScaleX, Math.Min(mTriangle.mPointPeak.X, (int)imgWidth));
                mTriangle.mPointPeak.Y = Math.Max((int)(-mTransY) / mScaleY, Math.Min(mTriangle.mPointPeak.Y, (int)imgHeight));
            }
        }

        /* Check if it can be dragged */
        private bool CanDrag(float x, float y, float[] matrixValues)
        {
            float mTransX = matrixValues[Utils.Matrix.MTRANS_X];
            float mScaleX = matrixValues[Utils.Matrix.MSCALE_X];
            float mTransY = matrixValues[Utils.Matrix.MTRANS_Y];
            float mScaleY = matrixValues[Utils.Matrix.MSCALE_Y];

            // Distances are measured in screen pixels from the pointer to each mapped vertex.
            double distanceLeft = Math.Abs(Math.Sqrt(Math.Pow(x - (mTriangle.mEndPointLeft.X * mScaleX + mTransX), 2) + Math.Pow(y - (mTriangle.mEndPointLeft.Y * mScaleY + mTransY), 2)));
            double distanceRight = Math.Abs(Math.Sqrt(Math.Pow(x - (mTriangle.mEndPointRight.X * mScaleX + mTransX), 2) + Math.Pow(y - (mTriangle.mEndPointRight.Y * mScaleY + mTransY), 2)));
            double distancePeak = Math.Abs(Math.Sqrt(Math.Pow(x - (mTriangle.mPointPeak.X * mScaleX + mTransX), 2) + Math.Pow(y - (mTriangle.mPointPeak.Y * mScaleY + mTransY), 2)));
            List<PointF> vertices = new List<PointF>();
            PointF pointLeft = new PointF(mTriangle.mEndPointLeft.X * mScaleX + mTransX,
                mTriangle.mEndPointLeft.Y * mScaleY + mTransY);
            PointF pointRight = new PointF(mTriangle.mEndPointRight.X * mScaleX + mTransX,
                mTriangle.mEndPointRight.Y * mScaleY + mTransY);
            PointF pointPeak = new PointF(mTriangle.mPointPeak.X * mScaleX + mTransX,
                mTriangle.mPointPeak.Y * mScaleY + mTransY);
            vertices.Add(pointLeft);
            vertices.Add(pointRight);
            vertices.Add(pointPeak);

            // While the icon is armed, a Down within 25 pixels of the endpoint carrying it swaps
            // in the second icon image and sets doDelete.
            if (canDelete)
            {
                if (deleteBallID == 1 && distanceLeft <= mRadius + 20)
                {
                    deleteBall.SetDeleteBitmap("Probe_API.Resources.delete_icon_2.png");
                    doDelete = true;
                }
                else if (deleteBallID == 0 && distanceRight <= mRadius + 20)
                {
                    deleteBall.SetDeleteBitmap("Probe_API.Resources.delete_icon_2.png");
                    doDelete = true;
                }
                
            }
            // Any Down disarms the icon, whether it hits or misses, so DrawDeleteAngle stops
            // drawing it.
            canDelete = false;

            // Targets are tried in order: left, peak, right, then the inside of the triangle.
            // Where handles overlap, the earlier one wins.
            if (distanceLeft <= mRadius + 20)
            {
                mDragPoint = mTriangle.DRAG_LEFT;
                return true;
            }else if (distancePeak <= mRadius + 20)
            {
                mDragPoint = mTriangle.DRAG_PEAK;
                return true;
            }else if (distanceRight <= mRadius + 20)
            {
                mDragPoint = mTriangle.DRAG_RIGHT;
                return true;
            }else if (IsPointInPolygon(new PointF(x, y), vertices))
            {
                mDragPoint = mTriangle.DRAG_TRIANGLE;
                mDrawDotLine = true;
                return true;
            }

            mDragPoint = mTriangle.DRAG_NONE;
            return false;
        }

        public void OnDraw(PaintEventArgs e, float[] matrixValues)
        {
            var graphics = e.Graphics;
            // The angle is recomputed on every paint, so the label follows zoom changes even
            // without a drag.
            mAngle = CalculateAngle(matrixValues);
            DrawPath(graphics, matrixValues); //画边线
            DrawBall(graphics, matrixValues); //画小球灯
            DrawArc(graphics, matrixValues); //画角度
            DrawDeleteAngle(graphics, matrixValues); //Delete角度
            if (mDrawDotLine)
                DrawDotLine(graphics, matrixValues); //画虚线
            // The label is anchored from the right edge. On a 1920-wide canvas in single mode it
            // starts at x = 1465.
            graphics.DrawString("Angle "+mAngle+"°", mPaintText, mPaintTextBrush, canvasWidth - mTextOffsetX, textAngleY);
        }

        private void DrawPath(Graphics graphics, float[] matrixValues)
        {
            float mTransX = matrixValues[Utils.Matrix.MTRANS_X];
            float mScaleX = matrixValues[Utils.Matrix.MSCALE_X];
            float mTransY = matrixValues[Utils.Matrix.MTRANS_Y];
            float mScaleY = matrixValues[Utils.Matrix.MSCALE_Y];

            // The path is rebuilt on each paint and holds only the two arms. The base appears only
            // as the dotted line during a drag.
            mPath.Reset();
            mPath.StartFigure();
            mPath.AddLine(mTriangle.mEndPointLeft.X * mScaleX + mTransX, mTriangle.mEndPointLeft.Y * mScaleY + mTransY,
                mTriangle.mPointPeak.X * mScaleX + mTransX, mTriangle.mPointPeak.Y * mScaleY + mTransY);
            mPath.AddLine(mTriangle.mPointPeak.X * mScaleX + mTransX, mTriangle.mPointPeak.Y * mScaleY + mTransY,
                mTriangle.mEndPointRight.X * mScaleX + mTransX, mTriangle.mEndPointRight.Y * mScaleY + mTransY);
            graphics.DrawPath(mPaintLine, mPath);
        }

        private void DrawBall(Graphics graphics, float[] matrixValues)
        {
            float mTransX = matrixValues[Utils.Matrix.MTRANS_X];
            float mScaleX = matrixValues[Utils.Matrix.MSCALE_X];
            float mTransY = matrixValues[Utils.Matrix.MTRANS_Y];
            float mScaleY = matrixValues[Utils.Matrix.MSCALE_Y];

            mPaintBall.Color = Color.White;
            // Circles are scaled by mScaleX, so at scale 2 the ring radius is 10 pixels while the
            // hit radius stays 25.
            DrawCircle(graphics, mTriangle.mEndPointLeft.X * mScaleX + mTransX, mTriangle.mEndPointLeft.Y * mScaleY + mTransY, mRadius * mScaleX, mPaintBall);
            DrawCircle(graphics, mTriangle.mPointPeak.X * mScaleX + mTransX, mTriangle.mPointPeak.Y * mScaleY + mTransY, mRadius * mScaleX, mPaintBall);
            DrawCircle(graphics, mTriangle.mEndPointRight.X * mScaleX + mTransX, mTriangle.mEndPointRight.Y * mScaleY + mTransY, mRadius * mScaleX, mPaintBall);
        }

        private void DrawCircle(Graphics graphics, float x, float y, float radius, Pen pen)
        {
            graphics.DrawEllipse(pen, x - radius, y - radius, radius * 2, radius * 2);
        }

        private void DrawArc(Graphics graphics, float[] matrixValues)
        {
            float mTransX = matrixValues[Utils.Matrix.MTRANS_X];
            float mScaleX = matrixValues[Utils.Matrix.MSCALE_X];
            float mTransY = matrixValues[Utils.Matrix.MTRANS_Y];
            float mScaleY = matrixValues[Utils.Matrix.MSCALE_Y];

            System.Drawing.Drawing2D.Matrix canvasMatrix = graphics.Transform;

            //Mobile canvas
            Matrix matrixTranslate = new Matrix();
            // Replaces the whole transform with a translation to the peak, so the arc's
            // coordinates are relative to the peak.
            matrixTranslate.Translate(mTriangle.mPointPeak.X * mScaleX + mTransX,
                mTriangle.mPointPeak.Y * mScaleY + mTransY);
            graphics.Transform = matrixTranslate;

            mPointLeftNew.X = mTriangle.mEndPointLeft.X * mScaleX + mTransX - (mTriangle.mPointPeak.X * mScaleX + mTransX);
            mPointLeftNew.Y = mTriangle.mEndPointLeft.Y * mScaleY + mTransY - (mTriangle.mPointPeak.Y * mScaleY + mTransY);
            
            mPointRightNew.X = mTriangle.mEndPointRight.X * mScaleX + mTransX - (mTriangle.mPointPeak.X * mScaleX + mTransX);
            mPointRightNew.Y = mTriangle.mEndPointRight.Y * mScaleY + mTransY - (mTriangle.mPointPeak.Y * mScaleY + mTransY);

            PointF mPointHorizontalNew = new PointF(mPointHorizontal.X, 0);
            
            // Unsigned angle of each arm from the +X axis, 0 to 180, not telling up from down.
            int angleLeft = CalculateAngleWithVector(mPointOrigin, mPointHorizontalNew, mPointLeftNew);
            int angleRight = CalculateAngleWithVector(mPointOrigin, mPointHorizontalNew, mPointRightNew);

            int showAngle = mAngle;
            
            // Y ≤ 0 means the arm points up on screen. The signs are chosen so the arc starts at
            // the left arm and sweeps to the right arm along the inner angle. For example, with
            // both arms down, the left at 135° and the right at 45°, angleLeft ≥ angleRight, so
            // the sweep is -90, from 135 back to 45.
            if (mPointRightNew.Y <= 0)
            {
                if (mPointLeftNew.Y <= 0)
                {
                    angleLeft = -angleLeft;

                    if (Math.Abs(angleLeft) < Math.Abs(angleRight))
                    {
                        showAngle = -showAngle;
                    }
                }
                else
                {
                    angleLeft = Math.Abs(angleLeft);
                    if (Math.Abs(angleLeft) + Math.Abs(angleRight) <= 180)
                    {
                        showAngle = -showAngle;
                    }
                }
            }
            else
            {
                if (mPointLeftNew.Y <= 0)
                {
                    angleLeft = -angleLeft;

                    if (Math.Abs(angleLeft) + Math.Abs(angleRight) > 180)
                    {
                        showAngle = -showAngle;
                    }
                }
                else
                {
                    if (angleLeft >= angleRight)
                    {
                        showAngle = -showAngle;
                    }
                }
            }
            
            // A 100×100 box centred on the peak, so the arc radius is 50 pixels at any zoom. The
            // start angle and the sweep are in degrees, clockwise on screen.
            graphics.DrawArc(mPaintLine, -50, -50, 100, 100, angleLeft, showAngle);
            
            //Restore the canvas
            graphics.Transform = canvasMatrix;
            // Both matrices are disposed only after the saved transform has been restored.
            canvasMatrix.Dispose();
            matrixTranslate.Dispose();
        }

        /* Draw the dotted line */
        private void DrawDotLine(Graphics graphics, float[] matrixValues)
        {
            float mTransX = matrixValues[Utils.Matrix.MTRANS_X];
            float mScaleX = matrixValues[Utils.Matrix.MSCALE_X];
            float mTransY = matrixValues[Utils.Matrix.MTRANS_Y];
            float mScaleY = matrixValues[Utils.Matrix.MSCALE_Y];
            // The base, from the left endpoint to the right one, in screen coordinates.
            graphics.DrawLine(mPaintDotLine, mTriangle.mEndPointLeft.X * mScaleX + mTransX, mTriangle.mEndPointLeft.Y * mScaleY + mTransY, mTriangle.mEndPointRight.X * mScaleX + mTransX, mTriangle.mEndPointRight.Y * mScaleY + mTransY);
        }

        private void DrawDeleteAngle(Graphics graphics, float[] matrixValues)
        {
            // Draws the icon only while the long press has it armed.
            if (!canDelete) return;
            
            float mTransX = matrixValues[Utils.Matrix.MTRANS_X];
            float mScaleX = matrixValues[Utils.Matrix.MSCALE_X];
            float mTransY = matrixValues[Utils.Matrix.MTRANS_Y];
            float mScaleY = matrixValues[Utils.Matrix.MSCALE_Y];

            // The icon follows its endpoint on every paint, so dragging that endpoint moves it.
            if (deleteBallID == 1)
            {
                deleteBall.SetX(mTriangle.mEndPointLeft.X);
                deleteBall.SetY(mTriangle.mEndPointLeft.Y);
            }
            else
            {
                deleteBall.SetX(mTriangle.mEndPointRight.X);
                deleteBall.SetY(mTriangle.mEndPointRight.Y);
            }
            
            pointDelete.X = deleteBall.GetX();
            pointDelete.Y = deleteBall.GetY();
            float bitmapX = pointDelete.X * mScaleX + mTransX;
            float bitmapY = pointDelete.Y * mScaleY + mTransY;
            // Offsets the position by half the bitmap's pixel width on both axes, using integer
            // division, while the image is drawn at a fixed 45×45.
            bitmapX -= deleteBall.GetWidthOfBall() / 2;
            bitmapY -= deleteBall.GetWidthOfBall() / 2;
            
            graphics.DrawImage(deleteBall.GetBitmap(), bitmapX, bitmapY, 45, 45);
        }

        private int DipToPx(float dpValue)
        {
            float density = GetScreenDensity();
            // Adding 0.5 before truncating rounds to the nearest pixel.
            return (int)(dpValue * density + 0.5f);
        }

        /* 获取屏幕密度 */
        private float GetScreenDensity()
        {
            // At 120 DPI this returns 1.25.
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
            {
                return g.DpiX / 96f; // 96 is the standard DPI value in WinForms
            }
        }

        /// <summary>
        /// Even–odd ray casting. Each edge that straddles the point's Y and crosses a rightward ray
        /// flips the result. A horizontal edge fails the straddle test, so its division never runs.
        /// For the start triangle and the point (450,250), only the peak-to-right edge is crossed
        /// at x = 525, so the point is inside.
        /// </summary>
        private static bool IsPointInPolygon(PointF point, List<PointF> vertices)
        {
            bool isInside = false;
            for (int i = 0, j = vertices.Count - 1; i < vertices.Count; j = i++)
            {
                if ((vertices[i].Y >= point.Y) != (vertices[j].Y >= point.Y) &&
                    (point.X <= (vertices[j].X - vertices[i].X) * (point.Y - vertices[i].Y) / (vertices[j].Y - vertices[i].Y) + vertices[i].X))
                {
                    isInside = !isInside;
                }
            }
            return isInside;
        }

        /// <summary>
        /// Returns end minus start.
        /// </summary>
        private PointF VectorFrom2Point(PointF startPoint, PointF endPoint)
        {
            PointF vector = new System.Drawing.PointF
            {
                X = endPoint.X - startPoint.X,
                Y = endPoint.Y - startPoint.Y
            };
            return vector;
        }

        private double GetVectorLength(double x, double y)
        {
            return Math.Sqrt(Math.Pow(x,2) + Math.Pow(y,2));
        }

        private double DotProduct(PointF vector1, PointF vector2)
        {
            return (vector1.X * vector2.X) + (vector1.Y * vector2.Y);
        }

        /// <summary>
        /// Returns the angle at pointPeak, 0 to 180 degrees. An arm of zero length has no
        /// direction and gives 0.
        /// </summary>
        private int CalculateAngleWithVector(PointF pointPeak, PointF pointLeft, PointF pointRight)
        {
            PointF peakToLeft = VectorFrom2Point(pointPeak, pointLeft);
            PointF peakToRight = VectorFrom2Point(pointPeak, pointRight);
            
            double lengthLeft = GetVectorLength(peakToLeft.X, peakToLeft.Y);
            double lengthRight = GetVectorLength(peakToRight.X, peakToRight.Y);
            
            double dotValue = DotProduct(peakToLeft, peakToRight);
            
            double cosValue = dotValue / (lengthLeft * lengthRight);
            // Rounding can put the cosine of collinear arms just past 1 or -1.
            double angleRad = double.IsNaN(cosValue) ? 0 : Math.Acos(Math.Max(-1, Math.Min(1, cosValue)));
            double angleDegrees = angleRad * 180 / Math.PI;

            // Truncates the angle, so 112.6 becomes 112.
            return (int)angleDegrees;
        }

        /// <summary>
        /// Recolors the arms, the arc and the label. The handles stay white and the dotted line
        /// stays yellow.
        /// </summary>
        public void SetAngleColor(Color color)
        {
            this.color = color;
            mPaintTextBrush.Color = color;
            mPaintLine.Color = color;
        }

        public void SetTextY(float textAngleY) { this.textAngleY = textAngleY; }

        public void SetAngleTextNum(string angleTextNum) { this.angleTextNum = angleTextNum; }

        public void SetDoDelete(bool doDelete) { this.doDelete = doDelete; }

        /// <summary>
        /// True after a Down on the armed endpoint.
        /// </summary>
        public bool GetDoDelete() { return doDelete; }

        /// <summary>
        /// Only a press within 25 pixels of the peak arms deletion. The method returns true whether
        /// or not it hits.
        /// </summary>
        public bool OnLongPress(MouseEventArgs e, float[] matrixValues)
        {
            float mTransX = matrixValues[Utils.Matrix.MTRANS_X];
            float mScaleX = matrixValues[Utils.Matrix.MSCALE_X];
            float mTransY = matrixValues[Utils.Matrix.MTRANS_Y];
            float mScaleY = matrixValues[Utils.Matrix.MSCALE_Y];
            float pointX = e.X;
            float pointY = e.Y;

            double distancePeak = Math.Abs(Math.Sqrt(Math.Pow(pointX - (mTriangle.mPointPeak.X * mScaleX + mTransX), 2) + Math.Pow(pointY - (mTriangle.mPointPeak.Y * mScaleY + mTransY), 2)));

            if (distancePeak <= mRadius + 20)
            {
                pointDelete = new PointF();
                // Each long press builds a new icon and reloads the resource; the last one's
                // bitmap is released.
                deleteBall?.bitmap.Dispose();
                // The icon starts at the origin. DrawDeleteAngle moves it onto the chosen endpoint
                // on the next paint.
                deleteBall = new DeleteIcons("Probe_API.Resources.delete_icon.png", pointDelete);
                canDelete = true;
                // Picks the endpoint with the smaller Y, which is higher on screen. On a tie, the
                // right endpoint is picked.
                if (mTriangle.mEndPointLeft.Y < mTriangle.mEndPointRight.Y)
                {
                    deleteBallID = 1;
                }
                else
                {
                    deleteBallID = 0;
                }
            }

            return true;
        }

        /// <summary>
        /// Image coordinates. PointF is a struct, so the caller gets its own copy.
        /// </summary>
        public PointF GetAnglePeak()
        {
            return mTriangle.mPointPeak;
        }

        public PointF GetAngleLeft()
        {
            return mTriangle.mEndPointLeft;
        }

        public PointF GetAngleRight()
        {
            return mTriangle.mEndPointRight;
        }

        public Color GetAngleColor()
        {
            return color;
        }

        /// <summary>
        /// The angle from the last Move or paint. It is 0 before either has run.
        /// </summary>
        public int GetReportAngle()
        {
            return mAngle;
        }

        /// <summary>
        /// Does not recompute imgWidth and imgHeight, so the clamp bounds keep their values from
        /// the Start method.
        /// </summary>
        public void SetCanvasWidthAndHeight(int canvasWidth, int canvasHeight)
        {
            this.canvasWidth = canvasWidth;
            this.canvasHeight = canvasHeight;
        }

        /* 设置TextOffsetX  */
        public void SetTextOffsetX(bool dual)
        {
            // Only StartAngle calls this. StartImportAngle sets 270 directly.
            if (dual)
            {
                mTextOffsetX = 270;
            }
            else
            {
                mTextOffsetX = 455;
            }
        }
    }
}
