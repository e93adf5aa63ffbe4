/*
 * Draws and edits a two-point length measurement over a pannable, zoomable image, and reports its
 * length in centimetres. The endpoints are stored in image coordinates, and every draw, hit test
 * and drag maps between image and screen space through the translate and scale entries of the
 * matrix array passed in. Init must run before either Start method, before SetVolumeLeftColor, and
 * before any draw or touch call, because those use the pens, brush and handle list it creates.
 * OnTouchEvent drags one handle or moves the whole line by its middle icon. A long press on the
 * middle icon shows a delete icon over one handle, and the next press on that handle sets the flag
 * that GetDoDelete reports. OnDraw recomputes the distance that GetReportDistance returns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Probe_API.Constant;
using Probe_API.Utils;
using static Probe_API.Constant.AppConstant;

namespace Probe_API.CustomView
{
    /// <summary>
    /// One measurement line: point1 and point2 are its endpoints and pointMid is their integer
    /// midpoint, all in image coordinates, recomputed after each change.
    /// </summary>
    public class VolumeLeftView
    {
        /// <summary>
        /// NONE means the last press hit nothing, MOVE means it hit the middle icon, and DRAG means
        /// it hit an endpoint handle.
        /// </summary>
        private enum TouchMode
        {
            NONE, MOVE, DRAG
        }

        /// <summary>
        /// Point is a struct, so the handles hold their own copies of these; code that moves a
        /// handle copies its position back here.
        /// </summary>
        System.Drawing.Point point1, point2;
        Pen endPoints;

        Font textDraw;
        SolidBrush textDrawBrush;
        Pen paint;

        /// <summary>
        /// Screen position of the pointer at the press that started a MOVE or DRAG.
        /// </summary>
        float mMotionDownX, mMotionDownY;
        /// <summary>
        /// Image position of the grabbed handle or midpoint at that press; Move events add the
        /// scaled pointer delta to it.
        /// </summary>
        float mScrollX, mScrollY;

        AddIconOnEnd midBall;
        System.Drawing.Point pointMid;
        /// <summary>
        /// True while the delete icon is shown over the handle at deleteBallID.
        /// </summary>
        bool canDelete = false;

        System.Drawing.Point pointDelete;
        DeleteIcons deleteBall;

        System.Runtime.Remoting.Contexts.Context _context;

        /// <summary>
        /// Vertical screen position of the distance label; its horizontal position is fixed in
        /// OnDraw.
        /// </summary>
        float textDistanceY;

        System.Drawing.Color color;

        /// <summary>
        /// Index in this list equals each handle's id, which OnTouchEvent uses to index back into
        /// the list.
        /// </summary>
        List<PlusIcons> plusIcons = new List<PlusIcons>();
        /// <summary>
        /// Id of the handle being dragged, or -1 when the last press hit no handle.
        /// </summary>
        int balID = 0;

        TouchMode touchMode = TouchMode.NONE;

        /// <summary>
        /// Endpoint handle: a bitmap loaded from an embedded resource plus a position in image
        /// coordinates.
        /// </summary>
        private class PlusIcons
        {
            /// <summary>
            /// Static, so the counter is shared by every instance of every view; it runs 0, 1 and
            /// then resets, so the two handles created together in Init get ids 0 and 1.
            /// </summary>
            public static Int32 count;

            public Bitmap bitmap;

            public System.Drawing.Point point;

            public Int32 id;

            public PlusIcons(String resourceName, System.Drawing.Point point)
            {
                // After two handles count is 2, so the next handle created resets it and takes id
                // 0 again.
                if (count > 1)
                    count = 0;
                id = count++;

                var _assembly = Assembly.GetExecutingAssembly();
                using (Stream _imageStream = _assembly.GetManifestResourceStream(resourceName))
                using (Bitmap loaded = new Bitmap(_imageStream))
                {
                    bitmap = new Bitmap(loaded);
                }
                this.point = point;
            }

            /// <summary>
            /// Returns the shared icon size, not the bitmap width; OnTouchEvent compares this in
            /// screen pixels as the hit radius.
            /// </summary>
            public float GetWidthOfBall()
            {
                return volLeftIconSize;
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
            /// Loads the new image before disposing the old one, so a missing resource throws
            /// before the current bitmap is lost.
            /// </summary>
            public void SetBitmap(String resourceName)
            {
                var _assembly = Assembly.GetExecutingAssembly();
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
                this.point.X = x;
            }

            public int GetY()
            {
                return point.Y;
            }

            public void SetY(int y)
            {
                this.point.Y = y;
            }

            public int GetID()
            {
                return this.id;
            }
        }

        int canvasWidth, canvasHeight;

        /// <summary>
        /// Delete marker shown over one handle after a long press on the middle icon; OnDraw
        /// positions it each frame.
        /// </summary>
        private class DeleteIcons
        {
            public Bitmap bitmap;

            public System.Drawing.Point point;

            public DeleteIcons(String resourceName, System.Drawing.Point point)
            {
                var _assembly = Assembly.GetExecutingAssembly();
                using (Stream _imageStream = _assembly.GetManifestResourceStream(resourceName))
                using (Bitmap loaded = new Bitmap(_imageStream))
                {
                    bitmap = new Bitmap(loaded);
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

            public void SetDeleteBitmap(String resourceName)
            {
                var _assembly = Assembly.GetExecutingAssembly();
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
                this.point.X = x;
            }

            public int GetY()
            {
                return point.Y;
            }

            public void SetY(int y)
            {
                this.point.Y = y;
            }
        }

        /// <summary>
        /// Index of the handle, 0 or 1, that the delete icon sits over.
        /// </summary>
        int deleteBallID;

        String distanceTextNum;
        /// <summary>
        /// Length in centimetres computed by the most recent OnDraw; it stays 0 until the first
        /// draw.
        /// </summary>
        double distance;

        /// <summary>
        /// Creates the pens, brush, font, both handles and the middle icon; calling it again would
        /// add two more handles to the list.
        /// </summary>
        public void Init()
        {
            textDraw = new Font("Text", 20, FontStyle.Regular, GraphicsUnit.Pixel);
            textDrawBrush = new SolidBrush(Color.White);

            paint = new Pen(Color.White, 2.0f);
            paint.LineJoin = LineJoin.Round;
            paint.StartCap = LineCap.Round;
            paint.EndCap = LineCap.Round;

            endPoints = new Pen(Color.White);

            point1 = new System.Drawing.Point(0, 0);
            point2 = new System.Drawing.Point(0, 0);
            // Both handles start with the same image, and SetVolumeLeftColor swaps them to a
            // coloured one.
            plusIcons.Add(new PlusIcons("Probe_API.Resources.ic_add_raster.png", point1));
            plusIcons.Add(new PlusIcons("Probe_API.Resources.ic_add_raster.png", point2));
            pointMid = new System.Drawing.Point(0, 0);
            midBall = new AddIconOnEnd("Probe_API.Resources.ic_ecllipse_end.png",pointMid, 0);
            

            // Drag offsets of 10 device-independent units, converted with the current screen DPI.
            this.mOffsetX = this.DipToPx(10);
            this.mOffsetY = this.DipToPx(10);
        }

        /// <summary>
        /// Places a new horizontal line at one third of the canvas by inverting the screen
        /// transform, screen = image * scale + trans.
        /// </summary>
        public void StartVolumeLeft(int canvasWidth, int canvasHeight, float[] matrixValues)
        {
            float mTransX = matrixValues[Probe_API.Utils.Matrix.MTRANS_X];
            float mScaleX = matrixValues[Probe_API.Utils.Matrix.MSCALE_X];
            float mTransY = matrixValues[Probe_API.Utils.Matrix.MTRANS_Y];
            float mScaleY = matrixValues[Probe_API.Utils.Matrix.MSCALE_Y];

            this.canvasWidth = canvasWidth;
            this.canvasHeight = canvasHeight;
            int posX = canvasWidth / 3;
            int posY = canvasHeight / 3;
            int lineSize = 100;
            // Example: a 900x600 canvas with trans 0 and scale 2 gives posX 300 and posY 200, so
            // point1 is (150, 100) and point2 is (200, 100), 100 screen pixels apart.
            point1.X = (int)((posX - mTransX) / mScaleX);
            point1.Y = (int)((posY - mTransY) / mScaleY);
            point2.X = (int)((posX + lineSize - mTransX) / mScaleX);
            point2.Y = (int)((posY - mTransY) / mScaleY);
            // Integer division before the float store, so a canvas height of 600 gives an icon
            // size of 15. The field is static, so the latest call on any instance sets the size
            // for all of them.
            volLeftIconSize = canvasHeight / 40;

            pointMid.X = (point1.X + point2.X) / 2;
            pointMid.Y = (point1.Y + point2.Y) / 2;

            plusIcons[0].SetX(point1.X);
            plusIcons[0].SetY(point1.Y);

            plusIcons[1].SetX(point2.X);
            plusIcons[1].SetY(point2.Y);
        }

        /// <summary>
        /// Restores a saved line from image coordinates given directly; no transform is applied.
        /// </summary>
        public void StartImportVolumeLeft(int canvasWidth, int canvasHeight, int p1x, int p1y, int p2x, int p2y)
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
            // Uses a fortieth of the height less than StartVolumeLeft does: a height of 800 gives
            // an icon size of 16 here and 20 there.
            volLeftIconSize = canvasHeight / 50;
        }

        /// <summary>
        /// Maps both endpoints to screen space, draws the label, line and icons, and updates the
        /// stored distance.
        /// </summary>
        public void OnDraw(PaintEventArgs e, float[] matrixValues, double cmPerPx)
        {
            Graphics canvas = e.Graphics;

            float mTransX = matrixValues[Probe_API.Utils.Matrix.MTRANS_X];
            float mScaleX = matrixValues[Probe_API.Utils.Matrix.MSCALE_X];
            float mTransY = matrixValues[Probe_API.Utils.Matrix.MTRANS_Y];
            float mScaleY = matrixValues[Probe_API.Utils.Matrix.MSCALE_Y];

            float x1 = (point1.X * mScaleX) + mTransX;
            float y1 = (point1.Y * mScaleY) + mTransY;

            float x2 = (point2.X * mScaleX) + mTransX;
            float y2 = (point2.Y * mScaleY) + mTransY;

            double dx = x2 - x1;
            double dy = y2 - y1;
            // The length is measured in screen pixels after scaling and then converted by cmPerPx.
            // A 100 pixel horizontal line at 0.05 cm per pixel gives 5.000.
            distance = Math.Sqrt(Math.Pow(dx, 2) + Math.Pow(dy, 2)) * cmPerPx;
            String distanceResult = distance.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture);
            // Example label: with distanceTextNum "1" and a distance of 5 it reads "L1Distance
            // 5.000cm".
            canvas.DrawString("L" + distanceTextNum + "Distance  " + distanceResult + "cm", textDraw, textDrawBrush, 70, textDistanceY);

            canvas.DrawLine(paint, x1, y1, x2, y2);

            foreach (PlusIcons plusIcon in plusIcons)
            {
                float centerX = (plusIcon.GetX() * mScaleX) + mTransX;
                float centerY = (plusIcon.GetY() * mScaleY) + mTransY;
                // Subtracting half the scaled icon size centres each handle image on its endpoint.
                centerX -= (volLeftIconSize * mScaleX) / 2f;
                centerY -= (volLeftIconSize * mScaleY) / 2f;
                canvas.DrawImage(plusIcon.GetBitmap(), centerX, centerY, volLeftIconSize * mScaleX, volLeftIconSize * mScaleY);
            }

            float centerMidX = (pointMid.X * mScaleX) + mTransX;
            float centerMidY = (pointMid.Y * mScaleY) + mTransY;
            // The middle icon is drawn at half the handle size, so a quarter offset centres it on
            // the midpoint.
            centerMidX -= (volLeftIconSize * mScaleX) / 4f;
            centerMidY -= (volLeftIconSize * mScaleY) / 4f;
            canvas.DrawImage(midBall.GetBitmap(), centerMidX, centerMidY, volLeftIconSize / 2f * mScaleX, volLeftIconSize / 2f * mScaleY);

            // The delete icon follows its handle on each frame and sits 10 image units above it,
            // drawn at half size and centred the same way as the middle icon.
            if (canDelete)
            {
                deleteBall.SetX(plusIcons[deleteBallID].GetX());
                deleteBall.SetY(plusIcons[deleteBallID].GetY() - 10);

                this.pointDelete.X = deleteBall.GetX();

                this.pointDelete.Y = deleteBall.GetY();

                float centerDeleteX = (pointDelete.X * mScaleX) + mTransX;
                float centerDeleteY = (pointDelete.Y * mScaleY) + mTransY;
                centerDeleteX -= (volLeftIconSize * mScaleX) / 4f;
                centerDeleteY -= (volLeftIconSize * mScaleY) / 4f;

                canvas.DrawImage(deleteBall.GetBitmap(), centerDeleteX, centerDeleteY, volLeftIconSize / 2f * mScaleX, volLeftIconSize / 2f * mScaleY);
            }
        }

        /// <summary>
        /// Handles Down and Move only. Any other motion leaves the state from the last Down, so the
        /// result tells the caller whether that press grabbed something.
        /// </summary>
        public bool OnTouchEvent(MouseEventArgs e, AppConstant.MotionEvent motion, float[] matrixValues)
        {
            float mTransX = matrixValues[Probe_API.Utils.Matrix.MTRANS_X];
            float mScaleX = matrixValues[Probe_API.Utils.Matrix.MSCALE_X];
            float mTransY = matrixValues[Probe_API.Utils.Matrix.MTRANS_Y];
            float mScaleY = matrixValues[Probe_API.Utils.Matrix.MSCALE_Y];

            //Screen frame
            int pointerX = e.X, pointerY = e.Y; // (x, y) in screen

            float x, y;
            double d;
            switch (motion)
            {
                // Each press clears the previous mode and hit-tests every handle in screen pixels
                // against the icon size.
                case MotionEvent.Down:
                    touchMode = TouchMode.NONE;
                    balID = -1;
                    foreach (PlusIcons plusIcon in plusIcons)
                    {
                        x = (plusIcon.GetX() * mScaleX) + mTransX;
                        y = (plusIcon.GetY() * mScaleY) + mTransY;
                        double dx = x - pointerX;
                        double dy = y - pointerY;
                        d = Math.Sqrt(Math.Pow(dx, 2) + Math.Pow(dy, 2));

                        // While the delete icon is shown, pressing its handle sets doDelete and
                        // swaps in the second delete image; pressing anywhere else restores the
                        // handle images and hides the icon. Either way canDelete ends up false.
                        if (canDelete && plusIcon.GetID() == deleteBallID)
                        {
                            if (d < plusIcon.GetWidthOfBall())
                            {
                                deleteBall.SetDeleteBitmap("Probe_API.Resources.delete_icon_2.png");
                                doDelete = true;
                                canDelete = false;
                            }
                            else
                            {
                                this.SetPlusIconsRes(this.color);
                                this.canDelete = false;
                            }
                        }


                        // The first handle within range starts a drag and stops the loop, so when
                        // both handles overlap, handle 0 wins.
                        if (d < plusIcon.GetWidthOfBall())
                        {
                            balID = plusIcon.GetID();
                            touchMode = TouchMode.DRAG;
                            mMotionDownX = pointerX;
                            mMotionDownY = pointerY;
                            mScrollX = plusIcon.GetX();
                            mScrollY = plusIcon.GetY();
                            break;
                        }
                    }

                    // The middle icon is tested after the handles, so a press that hits both ends
                    // in MOVE rather than DRAG.
                    x = (pointMid.X * mScaleX) + mTransX;
                    y = (pointMid.Y * mScaleY) + mTransY;
                    double midDx = x - pointerX;
                    double midDy = y - pointerY;
                    d = Math.Sqrt(Math.Pow(midDx, 2) + Math.Pow(midDy, 2));
                    if (d < midBall.GetWidthOfBall())
                    {
                        touchMode = TouchMode.MOVE;
                        mMotionDownX = pointerX;
                        mMotionDownY = pointerY;
                        mScrollX = pointMid.X;
                        mScrollY = pointMid.Y;
                    }

                    break;
                // The pointer delta is divided by scale to turn screen pixels into image units
                // before it is added to the start position.
                case MotionEvent.Move:

                    if (touchMode == TouchMode.MOVE)
                    {
                        x = (mScrollX + (pointerX - mMotionDownX) / mScaleX);
                        y = (mScrollY + (pointerY - mMotionDownY) / mScaleY);

                        float deltaX = x - pointMid.X;
                        float deltaY = y - pointMid.Y;

                        // Shrinks the shared delta until each handle stays inside the visible
                        // canvas in image coordinates, so the line keeps its shape at the edge.
                        // Example: with trans 0, scale 1 and width 500, a handle at 480 limits
                        // deltaX to 20.
                        foreach (PlusIcons plusIcon in plusIcons)
                        {
                            if (plusIcon.GetX() + deltaX < 0 - mTransX / mScaleX)
                                deltaX = 0 - mTransX / mScaleX - plusIcon.GetX();
                            else if ((plusIcon.GetX() + deltaX) > (canvasWidth - mTransX) / mScaleX)
                                deltaX = (canvasWidth - mTransX) / mScaleX - plusIcon.GetX();
                            if (plusIcon.GetY() + deltaY < 0 - mTransY / mScaleY)
                                deltaY = 0 - mTransY / mScaleY - plusIcon.GetY();
                            else if (plusIcon.GetY() + deltaY > (canvasHeight - mTransY) / mScaleY)
                                deltaY = (canvasHeight - mTransY) / mScaleY - plusIcon.GetY();
                        }

                        // Positions are truncated to int, so very small deltas can leave a handle
                        // where it is.
                        foreach (PlusIcons plusIcon in plusIcons)
                        {
                            plusIcon.SetX((int)(plusIcon.GetX() + deltaX));
                            plusIcon.SetY((int)(plusIcon.GetY() + deltaY));
                        }

                        // The handles are the source of truth while editing; the endpoints and
                        // midpoint are copied back from them.
                        this.point1.X = plusIcons[0].GetX();
                        this.point1.Y = plusIcons[0].GetY();

                        this.point2.X = plusIcons[1].GetX();
                        this.point2.Y = plusIcons[1].GetY();

                        this.pointMid.X = (this.point1.X + this.point2.X) / 2;
                        this.pointMid.Y = (this.point1.Y + this.point2.Y) / 2;
                    }
                    else if (touchMode == TouchMode.DRAG)
                    {
                        if (balID > -1)
                        {
                            // Subtracts the DipToPx offsets in image units, so the handle sits
                            // that far up and left of the pointer-delta position, even before the
                            // pointer moves.
                            x = mScrollX + (pointerX - mMotionDownX) / mScaleX - mOffsetX;
                            y = mScrollY + (pointerY - mMotionDownY) / mScaleY - mOffsetY;
                            // Clamps the handle's screen position to the range 0 to the canvas
                            // size on each axis, then converts it back to image units.
                            if (x * mScaleX + mTransX < 0)
                                x = 0 - mTransX / mScaleX;
                            else if (x * mScaleX + mTransX > canvasWidth)
                                x = (canvasWidth - mTransX) / mScaleX;
                            if (y * mScaleY + mTransY < 0)
                                y = 0 - mTransY / mScaleY;
                            else if (y * mScaleY + mTransY > canvasHeight)
                                y = (canvasHeight - mTransY) / mScaleY;

                            plusIcons[balID].SetX((int)x);
                            plusIcons[balID].SetY((int)y);

                            if (balID == 0)
                            {
                                this.point1.X = plusIcons[balID].GetX(); this.point1.Y = plusIcons[balID].GetY();
                            }
                            else
                            {
                                this.point2.X = plusIcons[balID].GetX(); this.point2.Y = plusIcons[balID].GetY();
                            }
                            this.pointMid.X = (this.point1.X + this.point2.X) / 2;
                            this.pointMid.Y = (this.point1.Y + this.point2.Y) / 2;
                        }
                    }
                    break;
            }

            // True when the last Down hit a handle or the middle icon.
            return (touchMode != TouchMode.NONE);
        }

        /// <summary>
        /// Screen distance from the last long press to the midpoint.
        /// </summary>
        double radCircle;

        bool doDelete = false;
        /// <summary>
        /// Always returns true; it changes state only when the press lands within the middle icon's
        /// width of the midpoint.
        /// </summary>
        public bool OnLongPress(MouseEventArgs e, float[] matrixValues)
        {
            float mTransX = matrixValues[Probe_API.Utils.Matrix.MTRANS_X];
            float mScaleX = matrixValues[Probe_API.Utils.Matrix.MSCALE_X];
            float mTransY = matrixValues[Probe_API.Utils.Matrix.MTRANS_Y];
            float mScaleY = matrixValues[Probe_API.Utils.Matrix.MSCALE_Y];

            float pointerX = e.X;
            float pointerY = e.Y;

            float x = (pointMid.X * mScaleX) + mTransX;
            float y = (pointMid.Y * mScaleY) + mTransY;
            float dx = x - pointerX;
            float dy = y - pointerY;

            radCircle = Math.Sqrt(Math.Pow(dx, 2) + Math.Pow(dy, 2));
            // Each hit creates a new delete icon at the origin; OnDraw moves it to its handle on
            // the next frame.
            if (radCircle < midBall.GetWidthOfBall())
            {
                pointDelete = new System.Drawing.Point();
                deleteBall = new DeleteIcons("Probe_API.Resources.delete_icon.png", pointDelete);

                // Chooses the handle with the smaller image Y; on a tie handle 1 is chosen.
                if (plusIcons[0].GetY() < plusIcons[1].GetY())
                {
                    deleteBallID = 0;
                }
                else
                {
                    deleteBallID = 1;
                }
                canDelete = true;
            }

            return true;
        }

        /// <summary>
        /// Rounds to the nearest pixel: at 144 DPI the density is 1.5, so 10 becomes 15.5 and then
        /// 15.
        /// </summary>
        private int DipToPx(float dpValue)
        {
            var density = this.GetScreenDensity();
            return (int)((dpValue * density) + 0.5f);
        }

        /// <summary>
        /// Reads the horizontal DPI of the screen device context; 96 DPI gives a density of 1.
        /// </summary>
        private float GetScreenDensity()
        {
            using (var graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                return graphics.DpiX / 96; // 96 = device independent display density
            }
        }

        /// <summary>
        /// Needs Init first, because it changes the pen and brush that Init creates.
        /// </summary>
        public void SetVolumeLeftColor(Color color)
        {
            this.color = color;
            paint.Color = color;
            textDrawBrush.Color = color;

            SetPlusIconsRes(color);
        }

        public bool GetDoDelete()
        {
            return this.doDelete;
        }

        public void SetTextDistanceY(float textDistanceY)
        {
            this.textDistanceY = textDistanceY;
        }

        public void SetDistanceTextNum(String distanceTextNum)
        {
            this.distanceTextNum = distanceTextNum;
        }



        /// <summary>
        /// System.Drawing Color equality also compares name and known-colour state, so a colour
        /// built from ARGB values that match Yellow, Green or Magenta falls through to the default
        /// image. Only a colour made from the same hex value as the green string matches that
        /// branch by value.
        /// </summary>
        private void SetPlusIconsRes(Color color)
        {
            if (color == Color.Yellow)
            {
                for (int i = 0; i < plusIcons.Count; i++)
                {
                    this.plusIcons[i].SetBitmap("Probe_API.Resources.ic_add_raster_yellow.png");
                }
            }
            else if (color == System.Drawing.Color.Green || color == ColorTranslator.FromHtml("#84fc5d"))
            {
                for (int i = 0; i < plusIcons.Count; i++)
                {
                    this.plusIcons[i].SetBitmap("Probe_API.Resources.ic_add_raster_green.png");
                }
            }
            else if (color == System.Drawing.Color.Magenta)
            {
                for (int i = 0; i < plusIcons.Count; i++)
                {
                    this.plusIcons[i].SetBitmap("Probe_API.Resources.ic_add_raster_magenta.png");
                }
            }
            else
            {
                for (int i = 0; i < plusIcons.Count; i++)
                {
                    this.plusIcons[i].SetBitmap("Probe_API.Resources.ic_add_raster.png");
                }
            }
        }

        /// <summary>
        /// Same three-decimal invariant formatting as the label, taken from the last OnDraw.
        /// </summary>
        public String GetReportDistance()
        {
            return distance.ToString("F3", System.Globalization.CultureInfo.InvariantCulture);
        }

        private int mOffsetY;
        private int mOffsetX;
        /// <summary>
        /// Static, so all instances share one icon size and hit radius.
        /// </summary>
        private static float volLeftIconSize;
    }
}
