/*
 * Keeps a four-handle region of interest over an image in image-pixel coordinates, draws it with
 * GDI+, edits it from mouse events and reports each touch edit to LibManager. When r is 0 the
 * region is a parallelogram whose sides slant by the colour angle tangent. When r is positive it
 * is an annular sector around convexOrigin, described by a near radius, a depth, a start angle and
 * an angular width. Init must run first to create the handles, then SetParams to set r, the origin
 * and maxTheta, then Start to place the default region. OnDraw and OnTouchEvent read the same ball
 * and sector fields and map them to the screen with the scale and translation entries of the
 * values array. Touch edits end by rebuilding the balls and calling SetLinearRoiData or
 * SetConvexRoiData, which send the colour start percentage only when it differs from the last
 * value sent.
 */
using Probe_API.Constant;
using Probe_API.Utils;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Probe_API.CustomView
{
    /// <summary>
    /// Balls, junctions and sector fields hold image pixels. A screen position is image·scale +
    /// translation, and the drag code converts back with (screen - translation) / scale.
    /// </summary>
    public class RoiView
    {
        readonly float minWidth = 100;

        /// <summary>
        /// Minimum ROI width and height in screen pixels for linear drags, recomputed on each Down
        /// from the image-pixel minimums times the current scale.
        /// </summary>
        private float minDragWidth;
        private float minDragHeight;

        /// <summary>
        /// Minimum linear ROI width and height in image pixels; at scale 2 they become 36 and 80
        /// screen pixels.
        /// </summary>
        readonly float minRoiUltraWidth = 18;
        readonly float minRoiUltraHeight = 40;

        /// <summary>
        /// Outline pen, created in Init and used for every shape OnDraw strokes.
        /// </summary>
        private Pen paint;

        /// <summary>
        /// Apex of the convex sector in image pixels, set by SetParams; every polar conversion,
        /// angle and radius in convex mode is taken relative to it.
        /// </summary>
        private PointF convexOrigin = new PointF();

        /// <summary>
        /// Handles in the order top-left, top-right, bottom-right, bottom-left in both modes; in
        /// convex mode 0 and 1 lie on the near arc and 2 and 3 on the far arc.
        /// </summary>
        private Ball ball0;
        private Ball ball1;
        private Ball ball2;
        private Ball ball3;

        /// <summary>
        /// Points where a slanted side crosses the left or right image edge, filled by SetJunctions
        /// and used by OnDraw only when part of the parallelogram lies outside the image.
        /// </summary>
        private Junction junction0;
        private Junction junction1;

        /// <summary>
        /// Id of the handle grabbed on the last Down, or -1 when none was hit.
        /// </summary>
        private int ballId;
        /// <summary>
        /// Half the handle bitmap width, set at the end of Start; it centres each handle image and
        /// sets the hit radius of 4·half, which is two bitmap widths.
        /// </summary>
        private int halfWidthOfBall;

        /// <summary>
        /// Smallest angular width of the sector, 15 degrees in radians (about 0.262). Using the
        /// static rdRatio here works because static fields are initialised before any instance
        /// field initialiser runs.
        /// </summary>
        readonly float roiDiffThetaMinLimit = 15 * rdRatio;
        /// <summary>
        /// Smallest radial depth of the sector in image pixels; Start resets it to a third of the
        /// image height.
        /// </summary>
        private float roiDepthMinLimit = 200;

        /// <summary>
        /// Arc length at the far radius taken when a MOVE gesture starts, passed on to
        /// SetParamsByMidRoi.
        /// </summary>
        private float startMovingArc;

        /// <summary>
        /// All four handles in id order, so balls[id] is the handle with that id; Init fills it.
        /// </summary>
        private List<Ball> balls = new List<Ball>();
        /// <summary>
        /// Handles OnDraw draws in linear mode, rebuilt on each draw so handles outside the image
        /// are left out.
        /// </summary>
        private List<Ball> drawBalls = new List<Ball>();
        private int canvasWidth;
        private int canvasHeight;
        /// <summary>
        /// Current gesture. It is reset only on Down, so Up keeps the last mode and OnTouchEvent
        /// keeps returning true until the next Down.
        /// </summary>
        private TouchMode touchMode = TouchMode.NONE;
        /// <summary>
        /// Pointer position in screen pixels at the previous event of a MOVE gesture; it is updated
        /// on every Move so offsets are incremental.
        /// </summary>
        private PointF roiStartMovingPoint = new PointF();

        /// <summary>
        /// Degree-to-radian and radian-to-degree factors.
        /// </summary>
        static readonly float rdRatio = (float)(Math.PI / 180);
        static readonly float drRatio = (float)(180 / Math.PI);

        /// <summary>
        /// Convex radius in image pixels, set by SetParams; 0 selects the linear parallelogram and
        /// any other value the convex sector in every method that branches on it.
        /// </summary>
        private float r = 0;
        /// <summary>
        /// Angle limit in radians from libGetTheta: the sector must stay within
        /// -maxTheta..maxTheta, and maxDeltaTheta, set to the same value, caps its angular width at
        /// half that range.
        /// </summary>
        private float maxTheta;
        private float maxDeltaTheta;

        /// <summary>
        /// Sector start angle and angular width in radians. The sector covers roiStartTheta to
        /// roiStartTheta + roiDiffTheta, with 0 pointing straight down from convexOrigin and
        /// positive angles to its left.
        /// </summary>
        private float roiStartTheta;
        private float roiDiffTheta;

        /// <summary>
        /// Near and far radii and their difference; code that changes one of them keeps roiEndR =
        /// roiStartR + roiDepth.
        /// </summary>
        private float roiStartR;
        private float roiEndR;
        private float roiDepth;

        /// <summary>
        /// Largest far radius, the distance from convexOrigin.Y down to the image bottom; set in
        /// Start.
        /// </summary>
        private float maxEndRho;

        /// <summary>
        /// Image-pixel point at the middle radius and middle angle of the sector; MOVE gestures
        /// offset it and GetRoiCenterX/Y return it.
        /// </summary>
        private PointF convexMidRoi = new PointF();

        /// <summary>
        /// Last percentage sent to libSetColorInitPercentage. Start sets it to -1 so the next
        /// computed value is sent. It is static, so all RoiView instances share it.
        /// </summary>
        private static float prevColorInitPercentage = -1;

        /// <summary>
        /// NONE when the Down hit nothing, DRAG when it hit a handle, MOVE when it landed inside
        /// the region.
        /// </summary>
        public enum TouchMode
        {
            NONE, MOVE, DRAG
        }

        /// <summary>
        /// Straight-line distance between two points, in whatever units both are given in.
        /// </summary>
        private static float CalDist(float x, float y, float x2, float y2)
        {
            return (float)Math.Sqrt((x2 - x) * (x2 - x) + (y2 - y) * (y2 - y));
        }

        /// <summary>
        /// Arc length for a radius and an angle in radians: radius 200 and 0.5 rad give 100.
        /// </summary>
        private static float CalArc(float rho, float diffTheta)
        {
            return rho * diffTheta;
        }

        /// <summary>
        /// Radius for an arc length and angle; a zero angle gives a float division by zero, so
        /// infinity or NaN rather than an exception.
        /// </summary>
        private static float CalRho(float diffTheta, float arc)
        {
            return arc / diffTheta;
        }

        /// <summary>
        /// Angle in radians for a radius and an arc length, the other inverse of CalArc.
        /// </summary>
        private static float CalDiffTheta(float rho, float arc)
        {
            return arc / rho;
        }

        /// <summary>
        /// One draggable handle: its image and its position in image pixels. point is a public
        /// PointF field, so SetX and AddX change it in place and SetConvexBalls can pass it by ref;
        /// turning it into a property would stop both from compiling.
        /// </summary>
        private class Ball
        {
            public Bitmap bitmap;
            public PointF point;
            public int id;

            public Ball(Bitmap bitmap, PointF point, int id)
            {
                this.id = id;
                this.bitmap = bitmap;
                this.point = point;
            }

            /// <summary>
            /// Width of the handle image in pixels; Start halves it for centring and hit testing.
            /// </summary>
            public int GetWidthOfBall()
            {
                return bitmap.Width;
            }

            public int GetHeightOfBall()
            {
                return bitmap.Height;
            }

            public Bitmap GetBitmap()
            {
                return bitmap;
            }

            public float GetX()
            {
                return point.X;
            }

            public void SetX(float x)
            {
                point.X = x;
            }

            public float GetY()
            {
                return point.Y;
            }

            public void SetY(float y)
            {
                point.Y = y;
            }

            public int GetID()
            {
                return id;
            }

            public void AddY(float y)
            {
                point.Y += y;
            }

            public void AddX(float x)
            {
                point.X += x;
            }

        }

        /// <summary>
        /// Point where a slanted side of the parallelogram crosses an image side edge, in image
        /// pixels.
        /// </summary>
        private class Junction
        {
            private PointF point;
            private int id;

            public Junction(PointF point, int id)
            {
                this.id = id;
                this.point = point;
            }

            public float GetX()
            {
                return point.X;
            }

            public void SetX(float x)
            {
                point.X = x;
            }

            public float GetY()
            {
                return point.Y;
            }

            public void SetY(float y)
            {
                point.Y = y;
            }

            public int GetID()
            {
                return id;
            }

            public void AddY(float y)
            {
                point.Y += y;
            }

            public void AddX(float x)
            {
                point.X += x;
            }
        }

        /// <summary>
        /// Float wrappers over Math; all angles are in radians.
        /// </summary>
        private static float CosF(float a) {
            return (float)Math.Cos(a);
        }

        private static float SinF(float a) {
            return (float)Math.Sin(a);
        }

        private static float TanF(float a) {
            return (float)Math.Tan(a);
        }

        private static float AtanF(float a) {
            return (float)Math.Atan(a);
        }

        /// <summary>
        /// Must run before Start, OnDraw or OnTouchEvent because it creates the pen, the four
        /// handles and the junctions. All four handles share the one bitmap read from the embedded
        /// resource.
        /// </summary>
        public void Init() {

            Bitmap img;
            // 创建一个 Assembly 对象，表示此程序集
            Assembly myAssembly = Assembly.GetExecutingAssembly();
            // Reads the handle image from the assembly's embedded resources by its manifest name.
            using (Stream myStream = myAssembly.GetManifestResourceStream("Probe_API.Resources.ball16x16.png"))
            {
                img = new Bitmap(myStream);
            }

            // Green 5-pixel pen with round joins and caps, so the corners of the parallelogram and
            // the arc ends are drawn rounded.
            paint = new Pen(Color.Green, 5);
            paint.LineJoin = System.Drawing.Drawing2D.LineJoin.Round;
            paint.StartCap = System.Drawing.Drawing2D.LineCap.Round;
            paint.EndCap = System.Drawing.Drawing2D.LineCap.Round;
            paint.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;

            ball0 = new Ball(img, new PointF(), 0);
            ball1 = new Ball(img, new PointF(), 1);
            ball2 = new Ball(img, new PointF(), 2);
            ball3 = new Ball(img, new PointF(), 3);

            junction0 = new Junction(new PointF(), 0);
            junction1 = new Junction(new PointF(), 1);

            // Clearing first keeps the list at exactly four handles in id order if Init runs
            // again.
            balls.Clear();
            balls.Add(ball0);
            balls.Add(ball1);
            balls.Add(ball2);
            balls.Add(ball3);

        }

        /// <summary>
        /// Re-slants the linear region after the colour angle changes. It keeps the width, the
        /// height and the midpoint of the left side, pushes the box back inside the image, and
        /// sends it on. Example: ball0 (100,50), ball1 (300,50) and ball3 (100,250), with a new
        /// tangent of 0.5 and an image 640 wide, give roiX 100 and deltaX 50. The left side then
        /// runs from x 50 at the top to 150 at the bottom, and the right side from 250 to 350.
        /// </summary>
        public void LinearColorAngleUpdate()
        {
            //update ROI
            float roiWidth = ball1.GetX() - ball0.GetX();
            // Height is measured vertically between the top and bottom edges, which stay
            // horizontal in linear mode.
            float roiHeight = ball3.GetY() - ball0.GetY();
            // Midpoint x of the left side; the new slant is applied half above and half below it.
            float roiX = (ball0.GetX() + ball3.GetX()) * 0.5f;
            float deltaX = CalDeltaXByAngle(roiHeight) * 0.5f;
            float roi0x = roiX - deltaX;
            float roi3x = roiX + deltaX;

            //Correct ROI x position for colorAngle
            if (LibManager.libGetColorAngleTan() < 0)
            {
                // With a negative tangent the bottom lies left of the top. The top-left is kept at
                // x ≥ 0 and at most W - width - |tan·y0|, and the bottom-left is then rederived
                // from it so the slant stays exact.
                if (roi0x < 0)
                {
                    roi0x = 0;
                    roi3x = roi0x - Math.Abs(CalDeltaXByAngle(roiHeight));
                }
                else if (roi0x > LibManager.libGetImageWidthPx() - roiWidth - Math.Abs(LibManager.libGetColorAngleTan() * ball0.GetY()))
                {
                    roi0x = LibManager.libGetImageWidthPx() - roiWidth - Math.Abs(LibManager.libGetColorAngleTan() * ball0.GetY());
                    roi3x = roi0x - Math.Abs(CalDeltaXByAngle(roiHeight));
                }
            }
            else
            {
                // With a zero or positive tangent the top-left must lie between |tan·y0|, where
                // the left side extended up to y = 0 reaches x = 0, and W - width, where the
                // top-right reaches the right edge.
                if (roi0x > LibManager.libGetImageWidthPx() - roiWidth)
                {
                    roi0x = LibManager.libGetImageWidthPx() - roiWidth;
                    roi3x = roi0x + Math.Abs(CalDeltaXByAngle(roiHeight));
                }
                else if (roi0x < Math.Abs(LibManager.libGetColorAngleTan() * ball0.GetY()))
                {
                    roi0x = Math.Abs(LibManager.libGetColorAngleTan() * ball0.GetY());
                    roi3x = roi0x + Math.Abs(CalDeltaXByAngle(roiHeight));
                }
            }

            // The top corners share roi0x and the bottom corners share roi3x, each pair offset by
            // the unchanged width.
            ball0.SetX(roi0x);
            ball1.SetX(roi0x + roiWidth);
            ball2.SetX(roi3x + roiWidth);
            ball3.SetX(roi3x);

            // This is the lowest y the bottom edge may reach: H /
            // sqrt(1 + tan²), which equals H·cos(angle). At that limit, a side steered down from
            // the top of the image is exactly the image height long. Example: H = 800 and tan =
            // 0.5 give 800 / 1.118 ≈ 715.5.
            float maxBottomY = LibManager.libGetImageHeightPx() / (float)Math.Sqrt(1 + LibManager.libGetColorAngleTan() * LibManager.libGetColorAngleTan());
            // When the bottom would go below maxBottomY, the whole box is lifted to sit on it,
            // keeping its height.
            if (ball2.GetY() > maxBottomY)
            {
                ball0.SetY(maxBottomY - roiHeight);
                ball1.SetY(maxBottomY - roiHeight);
                ball2.SetY(maxBottomY);
                ball3.SetY(maxBottomY);
            }

            // SetLinearRoiData must follow the ball updates because it reads ball0 and ball2;
            // SetJunctions then refreshes the edge crossings OnDraw needs.
            SetLinearRoiData();
            SetJunctions();
        }

        /// <summary>
        /// Places the default region for the current mode and sends it to LibManager. It relies on
        /// SetParams having set r, convexOrigin and maxTheta and on Init having created the
        /// handles.
        /// </summary>
        public void Start(int canvasWidth, int canvasHeight, bool isPhasedArray, bool isCarotid)
        {

            this.canvasWidth = canvasWidth;
            this.canvasHeight = canvasHeight;

            // Image size in pixels from the library; all default positions are fractions of it.
            float w = LibManager.libGetImageWidthPx();
            float h = LibManager.libGetImageHeightPx();

            Console.WriteLine("roiView Start ImageHeightPx:" + LibManager.libGetImageHeightPx() + ",ImageWidthPx:" + LibManager.libGetImageWidthPx());

            // Makes SetLinearRoiData or SetConvexRoiData below send the percentage even if it
            // matches a value sent earlier.
            prevColorInitPercentage = -1;

            // Linear mode. y1 and y3 hold the top edge and y0 and y2 the bottom, so ball0 gets
            // (x0, y1) and ball2 gets (x2, y0).
            if (this.r == 0)
            {

                float x0, y0, x1, y1, x2, y2, x3, y3;

                float roiExtendY = 2f;
                float twiceDepth = 4f; //设置deNum为4时,高度为图片高度.ros的高度为图片的1/4。大于deNum的深度为图片的deNum/Depth
                // At depth 4 or less the top edge is at a quarter of the image height and the
                // bottom at half. Deeper images use 2/depth and 4/depth of the height, so depth 8
                // and height 800 give a top of 200 and a bottom of 400.
                if (LibManager.libGetDepth() <= twiceDepth)
                {
                    y1 = y3 = h / 4;
                    y0 = y2 = h * 2 / 4;
                }
                else
                {
                    y1 = y3 = h * roiExtendY / LibManager.libGetDepth();
                    y0 = y2 = h * (twiceDepth / LibManager.libGetDepth());
                }


                // The top edge spans the middle half of the image width, e.g. 160 to 480 for a
                // width of 640.
                x0 = w / 4;
                x1 = w * 3 / 4;

                //Correct ROI x position for colorAngle
                if (LibManager.libGetColorAngleTan() >= 0)
                {
                    // With a non-negative tangent the top-left is pushed right to at least y·tan,
                    // so the left side extended up to y = 0 stays at x ≥ 0. With a negative
                    // tangent the top-right is limited to W + y·tan, the mirror rule for the right
                    // edge.
                    if (x0 < CalDeltaXByAngle(y1))
                    {
                        x0 = CalDeltaXByAngle(y1);
                    }
                }
                else
                {
                    if (x1 > w + CalDeltaXByAngle(y3))
                    {
                        x1 = w + CalDeltaXByAngle(y3);
                    }
                }

                // The bottom corners are the top corners shifted by height·tan.
                x2 = x1 + CalDeltaXByAngle(y2 - y1);
                x3 = x0 + CalDeltaXByAngle(y2 - y1);

                /*
                 * temp x boundary is from 0 to image width
                 */
                float minX = 0;
                float maxX = LibManager.libGetImageWidthPx();
                float deltax = 0;
                float deltaY = 0;

                // If a bottom corner leaves the image, the whole box shifts back by deltax and
                // rises by deltaY. Example: width 640, height 800, depth 4 and tangent 1 make x0
                // 200 and x2 = 480 + 200 = 680 > 640. That gives deltax = -40 and deltaY = 200 -
                // (640 - 480) = 40, so the top corners end at 160 and 440 at y 160 and the bottom
                // corners at 360 and 640 at y 360.
                if (x3 < minX)
                {
                    deltax = minX - x3;
                    deltaY = y2 - y1 - Math.Abs(GetColorAngleCot() * x0);
                }
                else if (x2 > maxX)
                {
                    deltax = maxX - x2;
                    deltaY = y0 - y3 - Math.Abs(GetColorAngleCot() * (maxX - x1));
                }
                // The shift is applied to all four corners after both checks; with no overflow
                // deltax and deltaY stay 0 and nothing moves.
                x0 += deltax;
                y1 -= deltaY;
                x1 += deltax;
                y3 -= deltaY;
                x2 += deltax;
                y0 -= deltaY;
                x3 += deltax;
                y2 -= deltaY;

                // Writes the corners in the order top-left, top-right, bottom-right, bottom-left.
                ball0.SetX(x0);
                ball0.SetY(y1);
                ball1.SetX(x1);
                ball1.SetY(y3);
                ball2.SetX(x2);
                ball2.SetY(y0);
                ball3.SetX(x3);
                ball3.SetY(y2);

            }
            else
            {
                // Default sector for a probe that is not a phased array: an angular width of
                // maxTheta centred on 0, and a depth of a third of the image height starting a
                // quarter of the height beyond r. This depth equals the roiDepthMinLimit set
                // below, so handle drags cannot make it shallower.
                if (!isPhasedArray)
                {

                    roiDiffTheta = maxTheta;
                    roiStartTheta = -maxTheta / 2;
                    roiDepth = h / 3;
                    roiStartR = r + h / 4;
                    roiEndR = roiStartR + roiDepth;

                }
                else
                {
                    // Phased array: 40 % of the full -maxTheta..maxTheta field, centred, two
                    // thirds of the image height deep, starting a fifth of the height beyond r.
                    // Example: maxTheta 0.6 gives a width of 0.48 rad, from -0.24 to 0.24.
                    roiDiffTheta = maxTheta * 2 * 0.4f;
                    roiStartTheta = -roiDiffTheta / 2;
                    roiDepth = h / 3 * 2;
                    roiStartR = r + h / 5;
                    roiEndR = roiStartR + roiDepth;
                }
                // The far radius may not reach past the image bottom, measured straight down from
                // the origin.
                maxEndRho = LibManager.libGetImageHeightPx() - this.convexOrigin.Y;
                roiDepthMinLimit = h / 3;

                float offsetX, ballY;
                // The start angle is -width/2, so its sine is negative: ball0 at origin.X +
                // offsetX lies left of centre and ball1 mirrors it. This matches what
                // SetConvexBalls produces for a centred sector.
                offsetX = roiStartR * SinF(roiStartTheta);
                ballY = convexOrigin.Y + roiStartR * CosF(roiStartTheta);
                ball0.SetX(convexOrigin.X + offsetX);
                ball0.SetY(ballY);

                ball1.SetX(convexOrigin.X - offsetX);
                ball1.SetY(ballY);

                // ball2 takes the right end and ball3 the left end of the far arc.
                offsetX = roiEndR * SinF(roiStartTheta);
                ballY = convexOrigin.Y + roiEndR * CosF(roiStartTheta);
                ball2.SetX(convexOrigin.X - offsetX);
                ball2.SetY(ballY);
                ball3.SetX(convexOrigin.X + offsetX);
                ball3.SetY(ballY);

                // Stores the mid point used by MOVE gestures and by GetRoiCenterX/Y.
                SetConvexMidRoi();
            }

            if (this.r == 0)
            {
                SetLinearRoiData();
            }
            else
            {
                SetConvexRoiData();
            }

            // Set last, after the positions; OnDraw and the hit test use it, so Start must run
            // before them.
            halfWidthOfBall = ball0.GetWidthOfBall() / 2;

        }

        /// <summary>
        /// Resends the current region to LibManager without changing it; the percentage goes out
        /// again only if it changed since the last send.
        /// </summary>
        public void SetOpen()
        {
            if (this.r == 0)
            {
                SetLinearRoiData();
            }
            else
            {
                SetConvexRoiData();
            }

        }


        /// <summary>
        /// Draws the region on the paint Graphics. values supplies translation and scale through
        /// the Matrix index constants; no other entries are read, so each image point becomes
        /// image·scale + translation.
        /// </summary>
        public void OnDraw(PaintEventArgs e, float[] values)
        {

            Graphics canvas = e.Graphics;

            float canvasX = values[Matrix.MTRANS_X];
            float canvasScaleX = values[Matrix.MSCALE_X];
            float canvasY = values[Matrix.MTRANS_Y];
            float canvasScaleY = values[Matrix.MSCALE_Y];

            float b0x = ball0.GetX() * canvasScaleX + canvasX;
            float b0y = ball0.GetY() * canvasScaleY + canvasY;
            float b1x = ball1.GetX() * canvasScaleX + canvasX;
            float b1y = ball1.GetY() * canvasScaleY + canvasY;
            float b2x = ball2.GetX() * canvasScaleX + canvasX;
            float b2y = ball2.GetY() * canvasScaleY + canvasY;
            float b3x = ball3.GetX() * canvasScaleX + canvasX;
            float b3y = ball3.GetY() * canvasScaleY + canvasY;

            // In linear mode the list collects only the handles still inside the image; convex
            // mode draws from balls instead.
            drawBalls.Clear();

            if (this.r == 0)
            {

                float j0x = junction0.GetX() * canvasScaleX + canvasX;
                float j0y = junction0.GetY() * canvasScaleY + canvasY;
                float j1x = junction1.GetX() * canvasScaleX + canvasX;
                float j1y = junction1.GetY() * canvasScaleY + canvasY;

                int imageWidth = LibManager.libGetImageWidthPx();

                // A zero tangent draws an axis-aligned rectangle from ball0 to ball2.
                if (LibManager.libGetColorAngleTan() == 0)
                {
                    canvas.DrawRectangle(paint, b0x, b0y, b2x - b0x, b2y - b0y);
                    drawBalls.Add(ball0);
                    drawBalls.Add(ball1);
                    drawBalls.Add(ball2);
                    drawBalls.Add(ball3);

                }
                else if (LibManager.libGetColorAngleTan() > 0)
                {
                    // Positive tangent: the sides lean right going down. If ball3 is past the
                    // right edge, the outline runs along the top, down the right side to
                    // junction0, down the image edge to junction1 where the left side crosses it,
                    // and back up to ball0, with two handles. If only ball2 is past it, the
                    // outline follows the edge to the bottom at junction1 and three handles show.
                    System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
                    path.AddLine(b0x, b0y, b1x, b1y);
                    if (ball3.GetX() > imageWidth)
                    {
                        path.AddLine(b1x, b1y, j0x, j0y);
                        path.AddLine(j0x, j0y, j1x, j1y);
                        path.AddLine(j1x, j1y, b0x, b0y);
                        drawBalls.Add(ball0);
                        drawBalls.Add(ball1);

                    }
                    else if (ball2.GetX() > imageWidth)
                    {
                        path.AddLine(b1x, b1y, j0x, j0y);
                        path.AddLine(j0x, j0y, j1x, j1y);
                        path.AddLine(j1x, j1y, b3x, b3y);
                        path.AddLine(b3x, b3y, b0x, b0y);
                        drawBalls.Add(ball0);
                        drawBalls.Add(ball1);
                        drawBalls.Add(ball3);

                    }
                    else
                    {
                        path.AddLine(b1x, b1y, b2x, b2y);
                        path.AddLine(b2x, b2y, b3x, b3y);
                        path.AddLine(b3x, b3y, b0x, b0y);
                        drawBalls.Add(ball0);
                        drawBalls.Add(ball1);
                        drawBalls.Add(ball2);
                        drawBalls.Add(ball3);
                    }
                    canvas.DrawPath(paint, path);
                    path.Dispose();

                }
                else if (LibManager.libGetColorAngleTan() < 0)
                {
                    // Negative tangent: the outline is mirrored at x = 0, with junction0 on the
                    // left side of the region and junction1 on its right side or bottom edge, so
                    // the junctions are visited in the reverse order.
                    System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
                    path.AddLine(b0x, b0y, b1x, b1y);
                    if (ball2.GetX() < 0)
                    {
                        path.AddLine(b1x, b1y, j1x, j1y);
                        path.AddLine(j1x, j1y, j0x, j0y);
                        path.AddLine(j0x, j0y, b0x, b0y);
                        drawBalls.Add(ball0);
                        drawBalls.Add(ball1);
                    }
                    else if (ball3.GetX() < 0)
                    {
                        path.AddLine(b1x, b1y, b2x, b2y);
                        path.AddLine(b2x, b2y, j1x, j1y);
                        path.AddLine(j1x, j1y, j0x, j0y);
                        path.AddLine(j0x, j0y, b0x, b0y);
                        drawBalls.Add(ball0);
                        drawBalls.Add(ball1);
                        drawBalls.Add(ball2);

                    }
                    else
                    {
                        path.AddLine(b1x, b1y, b2x, b2y);
                        path.AddLine(b2x, b2y, b3x, b3y);
                        path.AddLine(b3x, b3y, b0x, b0y);
                        drawBalls.Add(ball0);
                        drawBalls.Add(ball1);
                        drawBalls.Add(ball2);
                        drawBalls.Add(ball3);
                    }
                    canvas.DrawPath(paint, path);
                    path.Dispose();

                }

                // Each handle image is centred on its screen point; the half-width offset is not
                // multiplied by the scale, so handles keep their size when the view zooms.
                foreach (Ball ball in drawBalls)
                {
                    float x = ball.GetX() * canvasScaleX + canvasX;
                    float y = ball.GetY() * canvasScaleY + canvasY;
                    canvas.DrawImage(ball.GetBitmap(), x - halfWidthOfBall, y - halfWidthOfBall);
                }

            }
            else
            {

                // Convex: each arc is drawn in the square of side 2·radius around the origin,
                // scaled per axis, so unequal X and Y scales draw elliptical arcs.
                float nearLeft = convexOrigin.X - roiStartR;
                float nearUp = convexOrigin.Y - roiStartR;
                float nearRight = convexOrigin.X + roiStartR;
                float nearDown = convexOrigin.Y + roiStartR;
                nearLeft = nearLeft * canvasScaleX + canvasX;
                nearUp = nearUp * canvasScaleY + canvasY;
                nearRight = nearRight * canvasScaleX + canvasX;
                nearDown = nearDown * canvasScaleY + canvasY;
                RectangleF nearOval = new RectangleF(nearLeft, nearUp, nearRight - nearLeft, nearDown - nearUp);
                // GDI+ angles run clockwise from +x with y pointing down. A sector angle θ, where
                // x = -ρ·sinθ and y = ρ·cosθ, sits at θ + 90 degrees there, so θ = 0 (straight
                // down) is 90 degrees and the sweep of roiDiffTheta runs from the start angle to
                // the end angle.
                canvas.DrawArc(paint, nearOval, roiStartTheta * drRatio + 90, roiDiffTheta * drRatio);

                float farLeft = convexOrigin.X - roiEndR;
                float farUp = convexOrigin.Y - roiEndR;
                float farRight = convexOrigin.X + roiEndR;
                float farDown = convexOrigin.Y + roiEndR;
                farLeft = farLeft * canvasScaleX + canvasX;
                farUp = farUp * canvasScaleY + canvasY;
                farRight = farRight * canvasScaleX + canvasX;
                farDown = farDown * canvasScaleY + canvasY;
                RectangleF farOval = new RectangleF(farLeft, farUp, farRight - farLeft, farDown - farUp);
                canvas.DrawArc(paint, farOval, roiStartTheta * drRatio + 90, roiDiffTheta * drRatio);

                // The two radial sides join near and far corners that share an angle: ball0 to
                // ball3 and ball1 to ball2.
                canvas.DrawLine(paint, b0x, b0y, b3x, b3y);
                canvas.DrawLine(paint, b1x, b1y, b2x, b2y);

                foreach (Ball ball in balls)
                {
                    float x = ball.GetX() * canvasScaleX + canvasX;
                    float y = ball.GetY() * canvasScaleY + canvasY;
                    canvas.DrawImage(ball.GetBitmap(), x - halfWidthOfBall, y - halfWidthOfBall);
                }

            }

        }

        /// <summary>
        /// Handles one mouse event in screen pixels and returns true while a gesture mode is set.
        /// Down chooses the mode, Move edits the region and Up does nothing; values gives the same
        /// translation and scale OnDraw uses.
        /// </summary>
        public bool OnTouchEvent(MouseEventArgs e, AppConstant.MotionEvent motion, float[] values)
        {

            float canvasX = values[Matrix.MTRANS_X];
            float canvasScaleX = values[Matrix.MSCALE_X];
            float canvasY = values[Matrix.MTRANS_Y];
            float canvasScaleY = values[Matrix.MSCALE_Y];

            float b0x = ball0.GetX() * canvasScaleX + canvasX;
            float b0y = ball0.GetY() * canvasScaleY + canvasY;
            float b1x = ball1.GetX() * canvasScaleX + canvasX;
            float b1y = ball1.GetY() * canvasScaleY + canvasY;
            float b2x = ball2.GetX() * canvasScaleX + canvasX;
            float b2y = ball2.GetY() * canvasScaleY + canvasY;
            float b3x = ball3.GetX() * canvasScaleX + canvasX;
            float b3y = ball3.GetY() * canvasScaleY + canvasY;

            float touchX = e.X;
            float touchY = e.Y;

            switch (motion)
            {
                // Down hit-tests the handles first, in id order, and takes the first one within
                // 4·halfWidthOfBall screen pixels, so ball0 wins where handles overlap.
                case AppConstant.MotionEvent.Down:

                    touchMode = RoiView.TouchMode.NONE;
                    ballId = -1;

                    roiStartMovingPoint.X = touchX;
                    roiStartMovingPoint.Y = touchY;

                    foreach (Ball ball in balls)
                    {

                        float ballX = ball.GetX() * canvasScaleX + canvasX;
                        float ballY = ball.GetY() * canvasScaleY + canvasY;

                        float dist = CalDist(touchX, touchY, ballX, ballY);

                        if (dist < halfWidthOfBall * 4)
                        {
                            touchMode = RoiView.TouchMode.DRAG;
                            ballId = ball.GetID();
                            // The drag minimums are converted to screen pixels because linear drag
                            // clamping works in screen space. When libGetDepth is over 12 and the
                            // absolute colour angle parameter equals 15, the minimum width drops
                            // to 8 image pixels.
                            minDragWidth = minRoiUltraWidth * canvasScaleX;
                            minDragHeight = minRoiUltraHeight * canvasScaleY;
                            if (LibManager.libGetDepth() > 12 && Math.Abs(LibManager.libLelGetParam((int)Listner.EnumMode.MODE_C, (int)Listner.ParamId.PARAM_COLOR_ANGLE)) == 15)
                            {
                                minDragWidth = 8 * canvasScaleX;
                            }
                            break;
                        }
                    }

                    // Only a Down that missed every handle and falls inside the region starts a
                    // MOVE. For a sector the mid point and arc are refreshed first, because MOVE
                    // offsets the stored mid point.
                    if (ballId < 0 && IsInside(touchX, touchY, values))
                    {
                        touchMode = RoiView.TouchMode.MOVE;

                        if (r > 0)
                        {
                            SetConvexMidRoi();
                            startMovingArc = CalArc(roiEndR, roiDiffTheta);
                        }
                    }

                    break;

                case AppConstant.MotionEvent.Up:

                    break;

                // Move acts only when the last Down started a gesture.
                case AppConstant.MotionEvent.Move:

                    if (touchMode == RoiView.TouchMode.MOVE)
                    {

                        // Screen offset since the previous event, divided by the scale below to
                        // get image pixels; e.g. 10 screen pixels at scale 2 move the region 5
                        // image pixels.
                        float offsetX = touchX - roiStartMovingPoint.X;
                        float offsetY = touchY - roiStartMovingPoint.Y;

                        if (r == 0)
                        {
                            MoveLinearRoi(offsetX / canvasScaleX, offsetY / canvasScaleY);
                            SetJunctions();
                        }
                        else
                        {
                            // The new mid point is the stored one plus the offset. MoveConvexRoi
                            // clamps it and stores the clamped mid point back, so the next event
                            // adds to the clamped position.
                            float newMidX = convexMidRoi.X + offsetX / canvasScaleX;
                            float newMidY = convexMidRoi.Y + offsetY / canvasScaleY;
                            MoveConvexRoi(newMidX, newMidY);
                        }
                        roiStartMovingPoint.X = touchX;
                        roiStartMovingPoint.Y = touchY;

                    }
                    else if (touchMode == RoiView.TouchMode.DRAG)
                    {

                        // Linear drags are clamped in screen pixels. frameWidth is the image width
                        // on screen, maxBottomY is the lowest allowed bottom edge on screen, and
                        // maxWidth caps the box at half the image width.
                        if (r == 0)
                        {
                            //frameWidth and frameHeight using make ball in roi
                            float frameHeight = LibManager.libGetImageHeightPx() * values[Matrix.MSCALE_Y];
                            float frameWidth = LibManager.libGetImageWidthPx() * values[Matrix.MSCALE_X];
                            float maxBottomY = (float)(LibManager.libGetImageHeightPx() * values[Matrix.MSCALE_Y]
                                / Math.Sqrt(1 + LibManager.libGetColorAngleTan() * LibManager.libGetColorAngleTan()))
                                + canvasY;

                            float maxWidth = frameWidth / 2;
                            float left;
                            float right;
                            float minTouchY;
                            float maxTouchY;
                            float width, slantX, leanEdgeX;
                            // Screen horizontal shift per screen pixel of height along a slanted
                            // side, tan·scaleX/scaleY; e.g. tangent 0.5, scaleX 2 and scaleY 1
                            // give 1.
                            float tanCanvasScale = LibManager.libGetColorAngleTan() / canvasScaleY * canvasScaleX;
                            // Top-left handle: the top edge follows touchY and the left side
                            // follows touchX. The bottom edge and the right side move only when
                            // the minimum height or the width limits force them.
                            if (ballId == 0)
                            {

                                // touchY is kept between the image top and a limit that leaves
                                // minDragHeight above the lowest allowed bottom. With a nonzero
                                // tangent the limit drops to frameWidth·|cot| - minDragHeight when
                                // that is smaller than maxBottomY.
                                minTouchY = 0 * canvasScaleY + canvasY;
                                if (LibManager.libGetColorAngleTan() == 0)
                                {
                                    maxTouchY = maxBottomY - minDragHeight;
                                }
                                else if (maxBottomY > frameWidth * Math.Abs(GetColorAngleCot()))
                                {
                                    maxTouchY = frameWidth * Math.Abs(GetColorAngleCot()) - minDragHeight;
                                }
                                else
                                {
                                    maxTouchY = maxBottomY - minDragHeight;
                                }
                                if (touchY < minTouchY) touchY = minTouchY;
                                else if (touchY > maxTouchY) touchY = maxTouchY;

                                // Pushes the bottom edge down if needed so the height is at least
                                // minDragHeight.
                                if (b2y < touchY + minDragHeight) b2y = touchY + minDragHeight;

                                // leanEdgeX is where a line through the image's top-left corner,
                                // slanted like the region, meets the touch height; slantX is the x
                                // shift from the top edge to the bottom edge. With a positive
                                // tangent the top-left may not go left of leanEdgeX, which keeps
                                // the upward extension of the left side inside the image.
                                leanEdgeX = (touchY - canvasY) * tanCanvasScale + canvasX;
                                slantX = (b2y - touchY) * tanCanvasScale;
                                if (LibManager.libGetColorAngleTan() < 0)
                                {
                                    left = canvasX;
                                    right = leanEdgeX + frameWidth - minDragWidth;
                                }
                                else
                                {
                                    left = leanEdgeX;
                                    right = canvasX + frameWidth - minDragWidth;
                                }
                                if (touchX < left) touchX = left;
                                else if (touchX > right) touchX = right;

                                // The right side is rederived from the bottom-right and kept
                                // inside the frame. The width from the touch to the right side is
                                // then limited to minDragWidth..maxWidth and the right corners are
                                // placed from it. Example at scale 1, translation 0 and tangent 0:
                                // a top-right at 400 and a touch at x 50 give width 350, capped to
                                // 320 for a 640 frame, so the right side moves to 370.
                                if (b2x > frameWidth + leanEdgeX + slantX) b2x = frameWidth + leanEdgeX + slantX;
                                b1x = b2x - slantX;
                                if (b1x > frameWidth + canvasX) b1x = frameWidth + canvasX;

                                width = b1x - touchX;
                                if (width < minDragWidth) width = minDragWidth;
                                else if (width > maxWidth) width = maxWidth;

                                b1x = touchX + width;
                                b2x = b1x + slantX;

                                // Screen positions are converted back to image pixels. ball1
                                // shares the new top y, and the bottom corners keep b2y, offset by
                                // the same width.
                                ball0.SetX((touchX - canvasX) / canvasScaleX);
                                ball0.SetY((touchY - canvasY) / canvasScaleY);
                                ball1.SetX((b1x - canvasX) / canvasScaleX);
                                ball1.SetY((touchY - canvasY) / canvasScaleY);
                                ball2.SetX((b2x - canvasX) / canvasScaleX);
                                ball2.SetY((b2y - canvasY) / canvasScaleY);
                                ball3.SetX((b2x - width - canvasX) / canvasScaleX);
                                ball3.SetY((b2y - canvasY) / canvasScaleY);

                            }
                            else if (ballId == 1)
                            {

                                // Top-right handle mirrors the top-left case: the right side
                                // follows the touch, and the left side is rederived from ball3 and
                                // kept at or right of the frame's left edge.
                                minTouchY = 0 * canvasScaleY + canvasY;
                                if (LibManager.libGetColorAngleTan() == 0)
                                {
                                    maxTouchY = maxBottomY - minDragHeight;
                                }
                                else if (maxBottomY > frameWidth * Math.Abs(GetColorAngleCot()))
                                {
                                    maxTouchY = frameWidth * Math.Abs(GetColorAngleCot()) - minDragHeight;
                                }
                                else
                                {
                                    maxTouchY = maxBottomY - minDragHeight;
                                }
                                if (touchY < minTouchY) touchY = minTouchY;
                                else if (touchY > maxTouchY) touchY = maxTouchY;

                                if (b3y < touchY + minDragHeight) b3y = touchY + minDragHeight;

                                leanEdgeX = (touchY - canvasY) * tanCanvasScale + canvasX;
                                slantX = (b3y - touchY) * tanCanvasScale;

                                if (LibManager.libGetColorAngleTan() < 0)
                                {
                                    left = canvasX + minDragWidth;
                                    right = leanEdgeX + frameWidth;
                                }
                                else
                                {
                                    left = leanEdgeX + minDragWidth;
                                    right = canvasX + frameWidth;
                                }
                                if (touchX < left) touchX = left;
                                else if (touchX > right) touchX = right;

                                if (b3x < leanEdgeX + slantX) b3x = leanEdgeX + slantX;
                                b0x = b3x - slantX;
                                if (b0x < canvasX) b0x = canvasX;

                                width = touchX - b0x;
                                if (width < minDragWidth) width = minDragWidth;
                                else if (width > maxWidth) width = maxWidth;

                                b0x = touchX - width;
                                b3x = b0x + slantX;

                                ball0.SetX((b0x - canvasX) / canvasScaleX);
                                ball0.SetY((touchY - canvasY) / canvasScaleY);
                                ball1.SetX((touchX - canvasX) / canvasScaleX);
                                ball1.SetY((touchY - canvasY) / canvasScaleY);
                                ball2.SetX((b3x + width - canvasX) / canvasScaleX);
                                ball2.SetY((b3y - canvasY) / canvasScaleY);
                                ball3.SetX((b3x - canvasX) / canvasScaleX);
                                ball3.SetY((b3y - canvasY) / canvasScaleY);

                            }
                            else if (ballId == 2)
                            {
                                // Bottom-right handle: the bottom edge follows touchY, kept
                                // between minDragHeight below the image top and maxBottomY, and
                                // the top edge rises if needed to keep the minimum height. slantX
                                // is measured from the bottom to the top here, so its sign is the
                                // opposite of the top-handle cases.
                                minTouchY = minDragHeight + canvasY;
                                maxTouchY = maxBottomY;
                                if (touchY < minTouchY) touchY = minTouchY;
                                else if (touchY > maxTouchY) touchY = maxTouchY;

                                if (b0y > touchY - minDragHeight) b0y = touchY - minDragHeight;

                                leanEdgeX = (touchY - canvasY) * tanCanvasScale + canvasX;
                                slantX = (b0y - touchY) * tanCanvasScale;
                                if (LibManager.libGetColorAngleTan() < 0)
                                {
                                    left = canvasX - slantX + minDragWidth;
                                    right = leanEdgeX + frameWidth;
                                }
                                else
                                {
                                    left = leanEdgeX + minDragWidth;
                                    right = canvasX - slantX + frameWidth;
                                }
                                if (touchX < left) touchX = left;
                                else if (touchX > right) touchX = right;

                                if (b0x < leanEdgeX + slantX) b0x = leanEdgeX + slantX;
                                b3x = b0x - slantX;

                                width = touchX - b3x;
                                if (width < minDragWidth) width = minDragWidth;
                                else if (width > maxWidth) width = maxWidth;

                                b3x = touchX - width;
                                b0x = b3x + slantX;

                                ball0.SetX((b0x - canvasX) / canvasScaleX);
                                ball0.SetY((b0y - canvasY) / canvasScaleY);
                                ball1.SetX((b0x + width - canvasX) / canvasScaleX);
                                ball1.SetY((b0y - canvasY) / canvasScaleY);
                                ball2.SetX((touchX - canvasX) / canvasScaleX);
                                ball2.SetY((touchY - canvasY) / canvasScaleY);
                                ball3.SetX((b3x - canvasX) / canvasScaleX);
                                ball3.SetY((touchY - canvasY) / canvasScaleY);

                            }
                            else if (ballId == 3)
                            {

                                // Bottom-left handle: same vertical rules as bottom-right, with
                                // the left side following the touch and the right side rederived
                                // from ball1.
                                minTouchY = minDragHeight + canvasY;
                                maxTouchY = maxBottomY;
                                if (touchY < minTouchY) touchY = minTouchY;
                                else if (touchY > maxTouchY) touchY = maxTouchY;

                                if (b1y > touchY - minDragHeight) b1y = touchY - minDragHeight;

                                leanEdgeX = (touchY - canvasY) * tanCanvasScale + canvasX;
                                slantX = (b1y - touchY) * tanCanvasScale;
                                if (LibManager.libGetColorAngleTan() < 0)
                                {
                                    left = canvasX - slantX;
                                    right = leanEdgeX + frameWidth - minDragWidth;
                                }
                                else
                                {
                                    left = leanEdgeX;
                                    right = canvasX - slantX + frameWidth - minDragWidth;
                                }
                                if (touchX < left) touchX = left;
                                else if (touchX > right) touchX = right;

                                if (b1x > leanEdgeX + slantX + frameWidth) b1x = leanEdgeX + slantX + frameWidth;
                                b2x = b1x - slantX;

                                width = b2x - touchX;
                                if (width < minDragWidth) width = minDragWidth;
                                else if (width > maxWidth) width = maxWidth;

                                b2x = touchX + width;
                                b1x = b2x + slantX;

                                ball0.SetX((b1x - width - canvasX) / canvasScaleX);
                                ball0.SetY((b1y - canvasY) / canvasScaleY);
                                ball1.SetX((b1x - canvasX) / canvasScaleX);
                                ball1.SetY((b1y - canvasY) / canvasScaleY);
                                ball2.SetX((b2x - canvasX) / canvasScaleX);
                                ball2.SetY((touchY - canvasY) / canvasScaleY);
                                ball3.SetX((touchX - canvasX) / canvasScaleX);
                                ball3.SetY((touchY - canvasY) / canvasScaleY);

                            }

                            // Every linear drag finishes by sending the region and refreshing the
                            // junctions for OnDraw.
                            SetLinearRoiData();
                            SetJunctions();
                        }
                        else
                        { // convex

                            // Convex drags work in image pixels, so the touch is converted back
                            // first.
                            touchX = (touchX - canvasX) / canvasScaleX;
                            touchY = (touchY - canvasY) / canvasScaleY;

                            // ball0 sits at the near radius and the end angle. Its angle may not
                            // come within 15 degrees of the start angle or pass maxTheta; if the
                            // width then exceeds maxDeltaTheta, the start angle follows instead.
                            // Example: maxTheta 0.6, start -0.3 and a touch at 0.7 give 0.6 and a
                            // width of 0.9, which is capped to 0.6 with the start moved to 0.
                            if (ballId == 0)
                            {

                                float theta = CalTheta(touchX, touchY);
                                float diff = theta - roiStartTheta;
                                if (diff < roiDiffThetaMinLimit)
                                {
                                    theta = roiDiffThetaMinLimit + roiStartTheta;
                                }
                                else if (theta > maxTheta)
                                {
                                    theta = maxTheta;
                                }

                                roiDiffTheta = theta - roiStartTheta;

                                if (roiDiffTheta > maxDeltaTheta)
                                {
                                    roiDiffTheta = maxDeltaTheta;
                                    roiStartTheta = theta - roiDiffTheta;
                                }

                                // The near radius follows the touch distance, limited to r and to
                                // roiDepthMinLimit short of the far radius. The depth changes by
                                // the same amount, so roiEndR stays put.
                                float startRho = CalDist(touchX, touchY, convexOrigin.X, convexOrigin.Y);
                                float endRho = roiEndR - roiDepthMinLimit;
                                if (startRho < r)
                                {
                                    startRho = r;
                                }
                                else if (startRho > endRho)
                                {
                                    startRho = endRho;
                                }
                                roiDepth += roiStartR - startRho;
                                roiStartR = startRho;

                                SetConvexBalls();

                            }
                            else if (ballId == 1)
                            {

                                // ball1 sits at the near radius and the start angle. The start
                                // angle follows the touch down to -maxTheta while staying 15
                                // degrees below the end angle; if the width then exceeds
                                // maxDeltaTheta it is cut, which moves the end angle instead.
                                float theta = CalTheta(touchX, touchY);
                                float endTheta = roiStartTheta + roiDiffTheta;
                                float offsetTheta = endTheta - theta;

                                if (theta < -maxTheta)
                                {
                                    theta = -maxTheta;
                                }
                                else if (offsetTheta < roiDiffThetaMinLimit)
                                {
                                    theta = endTheta - roiDiffThetaMinLimit;
                                }
                                roiStartTheta = theta;
                                roiDiffTheta = endTheta - theta;
                                if (roiDiffTheta > maxDeltaTheta)
                                {
                                    roiDiffTheta = maxDeltaTheta;
                                }

                                float startRho = CalDist(touchX, touchY, convexOrigin.X, convexOrigin.Y);
                                float endRho = roiEndR - roiDepthMinLimit;
                                if (startRho < r)
                                {
                                    startRho = r;
                                }
                                else if (startRho > endRho)
                                {
                                    startRho = endRho;
                                }
                                roiDepth += roiStartR - startRho;
                                roiStartR = startRho;

                                SetConvexBalls();

                            }
                            else if (ballId == 2)
                            {

                                // ball2 uses the same start-angle rule as ball1 but sets the far
                                // radius.
                                float theta = CalTheta(touchX, touchY);
                                float endTheta = roiStartTheta + roiDiffTheta;
                                float offsetTheta = endTheta - theta;

                                if (theta < -maxTheta)
                                {
                                    theta = -maxTheta;
                                }
                                else if (offsetTheta < roiDiffThetaMinLimit)
                                {
                                    theta = endTheta - roiDiffThetaMinLimit;
                                }

                                roiStartTheta = theta;
                                roiDiffTheta = endTheta - theta;
                                if (roiDiffTheta > maxDeltaTheta)
                                {
                                    roiDiffTheta = maxDeltaTheta;
                                }

                                // The far radius follows the touch distance, at least
                                // roiDepthMinLimit beyond the near radius and at most maxEndRho;
                                // the near radius stays and the depth is recomputed.
                                float endRho = CalDist(touchX, touchY, convexOrigin.X, convexOrigin.Y);
                                float startRho = roiStartR + roiDepthMinLimit;
                                if (endRho < startRho)
                                {
                                    endRho = startRho;
                                }
                                else if (endRho > maxEndRho)
                                {
                                    endRho = maxEndRho;
                                }

                                roiDepth = endRho - roiStartR;
                                roiEndR = roiStartR + roiDepth;

                                SetConvexBalls();

                            }
                            else if (ballId == 3)
                            {

                                // ball3 combines ball0's end-angle rule with ball2's far-radius
                                // rule.
                                float theta = CalTheta(touchX, touchY);
                                float diff = theta - roiStartTheta;
                                if (diff < roiDiffThetaMinLimit)
                                {
                                    theta = roiDiffThetaMinLimit + roiStartTheta;
                                }
                                else if (theta > maxTheta)
                                {
                                    theta = maxTheta;
                                }

                                roiDiffTheta = theta - roiStartTheta;

                                if (roiDiffTheta > maxDeltaTheta)
                                {
                                    roiDiffTheta = maxDeltaTheta;
                                    roiStartTheta = theta - roiDiffTheta;
                                }

                                float endRho = CalDist(touchX, touchY, convexOrigin.X, convexOrigin.Y);

                                float startRho = roiStartR + roiDepthMinLimit;
                                if (endRho < startRho)
                                {
                                    endRho = startRho;
                                }
                                else if (endRho > maxEndRho)
                                {
                                    endRho = maxEndRho;
                                }

                                roiDepth = endRho - roiStartR;
                                roiEndR = roiStartR + roiDepth;

                                SetConvexBalls();

                            }
                            // Each convex drag sends the new sector; SetConvexBalls has already
                            // rebuilt the handles.
                            SetConvexRoiData();
                        }
                    }
                    break;
            }

            // True for the mode left by the last Down, false when that Down hit nothing.
            return touchMode != TouchMode.NONE;
        }

        /// <summary>
        /// Length of the left side from ball0 to ball3 in image pixels. In linear mode that is the
        /// slanted side; in convex mode it is the radial depth, since both handles share the end
        /// angle. Example: tangent 0.75 and a vertical height of 200 give 250.
        /// </summary>
        public float GetROIHeight()
        {
            return CalDist(ball0.GetX(), ball0.GetY(), ball3.GetX(), ball3.GetY());
        }

        /// <summary>
        /// Moves the parallelogram by an image-pixel offset, limited so the region stays in the
        /// image. The vertical offset is applied first because the horizontal limits are computed
        /// from the moved top y.
        /// </summary>
        private void MoveLinearRoi(float diffX, float diffY)
        {

            float minDiffY = 0 - ball0.GetY();
            // minDiffY keeps the top edge at or below y = 0, and maxDiffY keeps the bottom edge at or above
            // H / sqrt(1 + tan²).
            float maxDiffY = LibManager.libGetImageHeightPx() / (float)Math.Sqrt(1 + LibManager.libGetColorAngleTan() * LibManager.libGetColorAngleTan()) - ball2.GetY();
            if (diffY < minDiffY) diffY = minDiffY;
            else if (diffY > maxDiffY) diffY = maxDiffY;

            ball0.AddY(diffY);
            ball1.AddY(diffY);
            ball2.AddY(diffY);
            ball3.AddY(diffY);

            // minDiffX keeps the top-left corner at or right of x = y0·tan, which is where the left
            // side, extended up to y = 0, meets the left image edge. maxDiffX does the same for the
            // right side against the image width. Example: y0 = 100, tan = 0.5 and x0 = 80 give
            // minDiffX = -30, so the box can move at most 30 px left.
            float minDiffX = ball0.GetY() * LibManager.libGetColorAngleTan() - ball0.GetX();
            float maxDiffX = ball1.GetY() * LibManager.libGetColorAngleTan() - ball1.GetX() + LibManager.libGetImageWidthPx();
            // The y·tan limits alone would let the top-left go below x = 0 with a non-positive
            // tangent, or the top-right past the width with a positive one, so those corner limits
            // are added here.
            if (LibManager.libGetColorAngleTan() <= 0)
            {
                if (minDiffX < -ball0.GetX()) minDiffX = -ball0.GetX();
            }
            else
            {
                if (maxDiffX > LibManager.libGetImageWidthPx() - ball1.GetX()) maxDiffX = LibManager.libGetImageWidthPx() - ball1.GetX();
            }

            if (diffX < minDiffX)
            {
                diffX = minDiffX;
            }
            else if (diffX > maxDiffX)
            {
                diffX = maxDiffX;
            }

            // The width is also capped at W - y0·|tan|, the room left between the slanted image
            // limits at the top edge; e.g. W 640, y0 100 and tangent 0.5 allow at most 590.
            float roiWidth = ball1.GetX() - ball0.GetX();
            if (roiWidth > LibManager.libGetImageWidthPx() - ball0.GetY() * Math.Abs(LibManager.libGetColorAngleTan()))
            {
                roiWidth = LibManager.libGetImageWidthPx() - ball0.GetY() * Math.Abs(LibManager.libGetColorAngleTan());
            }


            // The left corners move by the offset and the right corners are rebuilt from the
            // possibly capped width.
            ball0.AddX(diffX);
            ball1.SetX(ball0.GetX() + roiWidth);
            ball3.AddX(diffX);
            ball2.SetX(ball3.GetX() + roiWidth);

            SetLinearRoiData();
        }

        /// <summary>
        /// Moves the sector so its mid point follows newMidX/newMidY in image pixels while keeping
        /// its width and depth. The mid angle is limited so the sector stays inside
        /// -maxTheta..maxTheta; e.g. maxTheta 0.6 and a width of 0.4 allow mid angles from -0.4 to
        /// 0.4.
        /// </summary>
        private void MoveConvexRoi(float newMidX, float newMidY)
        {
            float theta = CalTheta(newMidX, newMidY);
            float minTheta = -maxTheta;
            float halfRoiDiffTheta = roiDiffTheta / 2;

            if (theta - halfRoiDiffTheta < minTheta)
            {
                theta = minTheta + halfRoiDiffTheta;
            }
            else if (theta + halfRoiDiffTheta > maxTheta)
            {
                theta = maxTheta - halfRoiDiffTheta;
            }

            float rho = CalDist(newMidX, newMidY, convexOrigin.X, convexOrigin.Y);

            float halfRoiDepth = roiDepth / 2;
            // endRho is the far radius the sector would get. It must be at least r + roiDepth, so
            // the near arc stays at r or beyond, and at most maxEndRho. Example: r = 100, depth
            // 200 and a pointer at rho 150 give a far radius of 250 < 300, so rho becomes 200 and
            // the near arc sits at 100.
            float endRho = rho + halfRoiDepth;
            float minEndRho = r + roiDepth;
            if (endRho < minEndRho)
            {
                rho = minEndRho - halfRoiDepth;
            }
            else if (endRho > maxEndRho)
            {
                rho = maxEndRho - halfRoiDepth;
            }

            // The order matters: the radii and start angle are set first, and the mid point, the
            // balls and the library update then read them.
            SetParamsByMidRoi(startMovingArc, rho, theta);
            SetConvexMidRoi();
            SetConvexBalls();
            SetConvexRoiData();
        }

        /*
         * 线阵探头加角度后，探头上方的图某些区域无法接收，
         * 这里设置参数传给C代码，让C代码根据角度判断是否需要算入没有的数据区
         */
        private void SetLinearRoiData()
        {
            // Sends the top-left and bottom-right corners together with the tangent.
            LibManager.libSetLinearRoiData(ball0.GetX(), ball0.GetY(), ball2.GetX(), ball2.GetY(), LibManager.libGetColorAngleTan());

            // roiX is where the left side, extended up to y = 0, meets the image top. Divided by
            // the width and limited to 0..0.5, it becomes the colour start percentage. Example: x0
            // 160, y0 160, tangent 0.5 and width 640 give 80/640 = 0.125.
            float roiX = ball0.GetX() - ball0.GetY() * LibManager.libGetColorAngleTan();

            float percent = roiX / LibManager.libGetImageWidthPx();

            if (percent > 0.5f)
            {
                percent = 0.5f;
            }
            else if (percent < 0)
            {
                percent = 0;
            }

            // The library is called only when the value changed.
            if (prevColorInitPercentage != percent)
            {
                LibManager.libSetColorInitPercentage(percent);
                prevColorInitPercentage = percent;
            }
        }

        /// <summary>
        /// Sends the near and far radii and the start and end angles. It then computes a percentage
        /// equal to the part of the full 2·maxTheta field beyond the end angle, capped at 0.5; e.g.
        /// maxTheta 0.6 and an end angle of 0.3 give 0.3/1.2 = 0.25.
        /// </summary>
        private void SetConvexRoiData()
        {
            LibManager.libSetConvexRoiData(roiStartR, roiEndR, roiStartTheta, roiStartTheta + roiDiffTheta);
            float percent = (maxTheta - (roiStartTheta + roiDiffTheta)) / (2 * maxTheta);
            if (percent > 0.5f)
            {
                percent = 0.5f;
            }

            if (prevColorInitPercentage != percent)
            {
                LibManager.libSetColorInitPercentage(percent);
                prevColorInitPercentage = percent;
            }
        }

        /// <summary>
        /// Angle of an image-pixel point from convexOrigin, 0 straight down and positive to the
        /// left; it is the inverse of SetCoordinate for points below the origin. The vertical
        /// distance is taken as absolute, so a point above the origin mirrors to one below. At the
        /// origin's height h/0 is ±infinity and the angle ±π/2. Example: 100 left and 100 below
        /// gives π/4.
        /// </summary>
        private float CalTheta(float x, float y)
        {
            float h = convexOrigin.X - x;
            float v = Math.Abs(y - convexOrigin.Y);
            return AtanF(h / v);
        }

        /// <summary>
        /// Tests whether a screen point lies in the region. Linear: the point must be between the
        /// top and bottom edges and between the left and right sides shifted by (y - top)·tan.
        /// Convex: after conversion to image pixels, the radius must lie between the near and far
        /// radii and the angle between the start and end angles.
        /// </summary>
        private bool IsInside(float x, float y, float[] values)
        {

            float canvasX = values[Matrix.MTRANS_X];
            float canvasScaleX = values[Matrix.MSCALE_X];
            float canvasY = values[Matrix.MTRANS_Y];
            float canvasScaleY = values[Matrix.MSCALE_Y];

            float b0x = ball0.GetX() * canvasScaleX + canvasX;
            float b0y = ball0.GetY() * canvasScaleY + canvasY;
            float b1x = ball1.GetX() * canvasScaleX + canvasX;
            float b1y = ball1.GetY() * canvasScaleY + canvasY;
            float b2x = ball2.GetX() * canvasScaleX + canvasX;
            float b2y = ball2.GetY() * canvasScaleY + canvasY;
            float b3x = ball3.GetX() * canvasScaleX + canvasX;
            float b3y = ball3.GetY() * canvasScaleY + canvasY;


            if (r == 0)
            {
                if (LibManager.libGetColorAngleTan() == 0 && x >= b0x && x <= b1x && y >= b0y && y <= b2y) return true;
                else
                {
                    if (y < b0y || y > b2y) return false;
                    float offsetX = (y - b0y) * LibManager.libGetColorAngleTan();
                    if (x >= b0x + offsetX && x <= b1x + offsetX)
                    {
                        return true;
                    }
                }
            }
            else
            {
                x = (x - canvasX) / canvasScaleX;
                y = (y - canvasY) / canvasScaleY;
                float rho = CalDist(x, y, convexOrigin.X, convexOrigin.Y);
                if (rho < roiStartR || rho > roiEndR) return false;
                float theta = CalTheta(x, y);
                if (theta >= roiStartTheta && theta <= roiStartTheta + roiDiffTheta) return true;
            }


            return false;
        }

        /// <summary>
        /// Horizontal shift along a slanted side over a given height: height 200 and tangent 0.5
        /// give 100, and a negative tangent gives a negative shift.
        /// </summary>
        private float CalDeltaXByAngle(float roiHeight)
        {
            return roiHeight * LibManager.libGetColorAngleTan();
        }


        /// <summary>
        /// Middle radius and middle angle of the sector, converted into convexMidRoi in image
        /// pixels.
        /// </summary>
        private void SetConvexMidRoi()
        {
            SetCoordinate(roiStartR + roiDepth / 2, roiStartTheta + roiDiffTheta / 2, ref convexMidRoi);
        }

        /// <summary>
        /// Converts polar coordinates to image pixels around convexOrigin, with θ = 0 straight down
        /// and positive θ to the left. Example: ρ 100 and θ π/2 give (origin.X - 100, origin.Y). It
        /// writes through ref so a Ball's point field can be set in place.
        /// </summary>
        private void SetCoordinate(float rho, float theta, ref PointF p)
        {
            p.X = convexOrigin.X - rho * SinF(theta);
            p.Y = convexOrigin.Y + rho * CosF(theta);
        }

        /// <summary>
        /// Recentres the sector on a mid radius and mid angle while keeping roiDepth and
        /// roiDiffTheta.
        /// </summary>
        private void SetParamsByMidRoi(float arc, float rho, float theta)
        {
            float halfRoiDepth = roiDepth / 2;
            roiStartR = rho - halfRoiDepth;
            roiEndR = rho + halfRoiDepth;

            float halfRoiDiffTheta = roiDiffTheta / 2;
            roiStartTheta = theta - halfRoiDiffTheta;
        }

        /// <summary>
        /// Places the handles on the sector corners: ball0 and ball1 on the near arc at the end and
        /// start angles, ball2 and ball3 on the far arc at the start and end angles, which puts 0
        /// and 3 on the left side.
        /// </summary>
        private void SetConvexBalls()
        {
            float endTheta = roiStartTheta + roiDiffTheta;
            SetCoordinate(roiStartR, endTheta, ref ball0.point);
            SetCoordinate(roiStartR, roiStartTheta, ref ball1.point);
            SetCoordinate(roiEndR, roiStartTheta, ref ball2.point);
            SetCoordinate(roiEndR, endTheta, ref ball3.point);
        }

        /// <summary>
        /// Sets the mode and the convex geometry; call it before Start. maxTheta and maxDeltaTheta
        /// both come from libGetTheta, so the sector may span at most half of the
        /// -maxTheta..maxTheta field.
        /// </summary>
        public void SetParams(float originXPx, float originYPx, float rPx)
        {
            r = rPx;
            convexOrigin.X = originXPx;
            convexOrigin.Y = originYPx;

            float theta = LibManager.libGetTheta();
            maxTheta = theta;
            maxDeltaTheta = theta;

            if (r == 0)
            {

            }
            else
            {
                // In convex mode the arc is recomputed from the current sector fields, which are 0
                // until Start or a drag sets them.
                startMovingArc = CalArc(roiEndR, roiDiffTheta);
            }

        }

        /// <summary>
        /// Centre of the region in image pixels, or 0 before Init fills the handles. Linear mode
        /// uses the midpoint of the ball0–ball2 diagonal, which is the parallelogram's centre.
        /// Convex mode returns the stored mid point, which Start, the start of a MOVE and each MOVE
        /// step refresh, and handle drags leave as it was.
        /// </summary>
        public float GetRoiCenterX()
        {
            float x = 0;
            if (balls.Count < 4) return x;
            if (r == 0)
            {
                x = (GetBallX(0) + GetBallX(2)) / 2;
            }
            else
            {
                x = convexMidRoi.X;
            }
            return x;
        }

        /// <summary>
        /// Same rules as GetRoiCenterX, for y.
        /// </summary>
        public float GetRoiCenterY()
        {
            float y = 0;
            if (balls.Count < 4) return y;
            if (r == 0)
            {
                y = (GetBallY(0) + GetBallY(2)) / 2;
            }
            else
            {
                y = convexMidRoi.Y;
            }
            return y;
        }

        /// <summary>
        /// id indexes the balls list, 0 to 3; any other value makes the list indexer throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public float GetBallX(int id)
        {
            return balls[id].point.X;
        }

        /// <summary>
        /// Writes a handle position directly, with no clamping, junction refresh or library update.
        /// </summary>
        public void SetBallX(int id, float x)
        {
            balls[id].point.X = x;
        }

        public float GetBallY(int id)
        {
            return balls[id].point.Y;
        }

        public void SetBallY(int id, float y)
        {
            balls[id].point.Y = y;
        }

        public float GetRoiStartTheta()
        {
            return roiStartTheta;
        }

        /// <summary>
        /// Radius of the middle of the sector, the same radius convexMidRoi uses.
        /// </summary>
        public float GetRoiMidR()
        {
            return roiStartR + roiDepth / 2;
        }

        /// <summary>
        /// Only stores the angle; the handles and the library keep the old sector until
        /// SetConvexBalls and SetConvexRoiData run.
        /// </summary>
        public void SetRoiStartTheta(float roiStartTheta)
        {
            this.roiStartTheta = roiStartTheta;
        }

        public float GetRoiDiffTheta()
        {
            return roiDiffTheta;
        }

        public float GetR()
        {
            return r;
        }

        /// <summary>
        /// Cotangent as 1/tan; with a zero tangent the float division gives infinity rather than
        /// throwing.
        /// </summary>
        private float GetColorAngleCot()
        {
            return 1 / LibManager.libGetColorAngleTan();
        }

        /// <summary>
        /// Recomputes where the slanted sides cross an image side edge, in image pixels, with
        /// vertical distance = horizontal distance·|cot|. A positive tangent checks the right edge;
        /// e.g. W 640, tangent 0.5, top y 100 and top-right x 600 put junction0 at (640, 180). If
        /// no corner is outside, the junctions keep their old values and OnDraw does not use them.
        /// </summary>
        private void SetJunctions()
        {
            int imageWidth = LibManager.libGetImageWidthPx();
            float deltaY0 = 0, deltaY1 = 0;
            if (LibManager.libGetColorAngleTan() > 0)
            {
                // ball3 beyond the edge means both bottom corners are out. junction1 is where the
                // left side crosses, (x3 - W)·|cot| above the bottom.
                if (ball3.GetX() > imageWidth)
                {
                    junction0.SetX(imageWidth);
                    deltaY0 = Math.Abs(GetColorAngleCot() * (imageWidth - ball1.GetX()));
                    junction0.SetY(ball1.GetY() + deltaY0);
                    junction1.SetX(imageWidth);
                    deltaY1 = Math.Abs(GetColorAngleCot() * (ball3.GetX() - imageWidth));
                    junction1.SetY(ball2.GetY() - deltaY1);
                }
                else if (ball2.GetX() > imageWidth)
                {
                    // Only ball2 is out, so junction1 is the edge point at the bottom height.
                    junction0.SetX(imageWidth);
                    deltaY0 = Math.Abs(GetColorAngleCot() * (imageWidth - ball1.GetX()));
                    junction0.SetY(ball1.GetY() + deltaY0);
                    junction1.SetX(imageWidth);
                    junction1.SetY(ball2.GetY());
                }
            }
            else
            {
                // A negative tangent mirrors this at x = 0. junction0 is where the left side
                // crosses, x0·|cot| below the top, and junction1 is where the right side crosses,
                // measured up from the bottom, or the bottom corner of the edge when only ball3 is
                // out.
                if (ball2.GetX() < 0)
                {
                    junction0.SetX(0);
                    deltaY0 = Math.Abs(GetColorAngleCot() * (ball0.GetX() - 0f));
                    junction0.SetY(ball1.GetY() + deltaY0);
                    junction1.SetX(0);
                    deltaY1 = Math.Abs(GetColorAngleCot() * (0f - ball2.GetX()));
                    junction1.SetY(ball2.GetY() - deltaY1);
                }
                else if (ball3.GetX() < 0)
                {
                    junction0.SetX(0);
                    deltaY0 = Math.Abs(GetColorAngleCot() * (ball0.GetX() - 0f));
                    junction0.SetY(ball1.GetY() + deltaY0);
                    junction1.SetX(0);
                    junction1.SetY(ball2.GetY());
                }
            }
        }

    }
}
