/*
 * Drives the distance, angle and polygon tools with synthetic mouse events and paints them onto an
 * off-screen 900 x 600 bitmap, then checks the lengths, angles and areas they report. Zoom builds
 * the row-major 3 x 3 matrix that each tool call receives. Touch wraps a left-button point into
 * the event the tools take, and Draw hands a tool a Graphics for that bitmap. Distance and area
 * are passed the centimetres-per-screen-pixel factor through OnDraw, so those tests draw before
 * reading them.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Probe_API.Constant;
using Probe_API.CustomView;
using Xunit;
using static Probe_API.Listner;

namespace Probe_API.Tests
{
    /// <summary>
    /// The values the measurement tools compute from points given through OnTouchEvent, under a
    /// zoom matrix laid out as Utils.Matrix indexes it.
    /// </summary>
    public class MeasureToolTests
    {
        static float[] Zoom(float scale, float transX, float transY)
        {
            // Scale sits on the diagonal and translation in the third column, so a point maps to
            // screen as (scale·x + transX, scale·y + transY); Zoom(2, 100, 50) sends image (30,
            // 40) to (160, 130).
            return new float[] { scale, 0, transX, 0, scale, transY, 0, 0, 1 };
        }

        static void Touch(System.Func<MouseEventArgs, AppConstant.MotionEvent, float[], bool> onTouch, AppConstant.MotionEvent motion, int x, int y, float[] matrix)
        {
            // One left-button click at (x, y) with no wheel delta; the motion kind, not the click
            // count, tells the tool whether this is a press, a drag or a release.
            onTouch(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0), motion, matrix);
        }

        static void Draw(System.Action<PaintEventArgs> onDraw)
        {
            // The bitmap matches the 900 x 600 canvas passed to the Start methods.
            using (Bitmap bitmap = new Bitmap(900, 600))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                onDraw(new PaintEventArgs(graphics, new Rectangle(0, 0, 900, 600)));
            }
        }

        [Fact]
        public void DistanceIsMeasuredOnScreenPixelsUnderTheZoom()
        {
            DistanceView view = new DistanceView();
            view.Init(0, EnumMode.MODE_B);
            // Endpoints (0,0) and (30,40) in image px, 50 px apart.
            view.StartImportDistance(900, 600, 0, 0, 30, 40);

            // At scale 1 the line is 50 screen px long, and 50 × 0.01 = 0.5.
            Draw(e => view.OnDraw(e, Zoom(1, 0, 0), 0.01));
            Assert.Equal(0.5, view.GetDistance(), 3);

            // Doubling the scale doubles the screen length to 100 px, giving 1.0; the translation
            // shifts both ends equally and leaves the length unchanged.
            Draw(e => view.OnDraw(e, Zoom(2, 100, 50), 0.01));
            Assert.Equal(1.0, view.GetDistance(), 3);
        }

        [Fact]
        public void DraggingTheDistanceMidpointMovesTheLineAndKeepsItsLengthWithinTheCanvas()
        {
            DistanceView view = new DistanceView();
            view.Init(0, EnumMode.MODE_B);
            // The midpoint (130,140) in image px lies at screen (260,280) under zoom 2, which is
            // where the press lands.
            view.StartImportDistance(900, 600, 100, 100, 160, 180);
            float[] matrix = Zoom(2, 0, 0);

            Touch(view.OnTouchEvent, AppConstant.MotionEvent.Down, 260, 280, matrix);
            // A 40 screen px drag is 20 image px at zoom 2, so both ends move right by 20.
            Touch(view.OnTouchEvent, AppConstant.MotionEvent.Move, 300, 280, matrix);
            Touch(view.OnTouchEvent, AppConstant.MotionEvent.Up, 300, 280, matrix);
            Assert.Equal(new Point(120, 100), view.GetDistancePoint1());
            Assert.Equal(new Point(180, 180), view.GetDistancePoint2());

            // Far past the right edge: the line stops with its end on the edge (450 image px).
            Touch(view.OnTouchEvent, AppConstant.MotionEvent.Down, 300, 280, matrix);
            // Zoom 2 turns the 900 px canvas width into 450 image px; the second end stops there,
            // and the first keeps its 60 px offset at 390.
            Touch(view.OnTouchEvent, AppConstant.MotionEvent.Move, 2000, 280, matrix);
            Assert.Equal(450, view.GetDistancePoint2().X);
            Assert.Equal(390, view.GetDistancePoint1().X);
        }

        [Fact]
        public void AngleFollowsTheDraggedArm()
        {
            AngleView view = new AngleView();
            view.Init();
            float[] matrix = Zoom(1, 0, 0);
            view.StartAngle(900, 600, matrix, false);
            // Drawing comes before the first reading. The initial arms, (-150,100) and (150,100)
            // from the peak, each lie about 56.3° off vertical, together about 112.6°, which reads
            // as 112.
            Draw(e => view.OnDraw(e, matrix));
            // Peak (450,200), ends (300,300) and (600,300).
            Assert.Equal(112, view.GetReportAngle());

            // The right end dragged level with the peak and straight right of it; the left arm
            // stays where it was.
            Touch(view.OnTouchEvent, AppConstant.MotionEvent.Down, 600, 300, matrix);
            // The press at (600,300) lands on the right end and selects it for the drag.
            Touch(view.OnTouchEvent, AppConstant.MotionEvent.Move, 600, 200, matrix);
            Touch(view.OnTouchEvent, AppConstant.MotionEvent.Up, 600, 200, matrix);
            Assert.Equal(new PointF(600, 200), view.GetAngleRight());
            // The arms are now (-150,100) and (150,0), about 146.3° apart, which reads as 146.
            Assert.Equal(146, view.GetReportAngle());

            // The right end dragged onto the peak: an arm of no length shows 0 degrees, and the
            // arc is drawn.
            Touch(view.OnTouchEvent, AppConstant.MotionEvent.Down, 600, 200, matrix);
            Touch(view.OnTouchEvent, AppConstant.MotionEvent.Move, 450, 200, matrix);
            Touch(view.OnTouchEvent, AppConstant.MotionEvent.Up, 450, 200, matrix);
            // Drawing has to complete with a zero-length arm before the reading is taken.
            Draw(e => view.OnDraw(e, matrix));
            Assert.Equal(0, view.GetReportAngle());
        }

        [Fact]
        public void PolygonTracedWithTheMouseGivesItsAreaInSquareCentimetres()
        {
            PolygonView view = new PolygonView();
            view.Init(0);
            float[] matrix = Zoom(2, -100, -50);
            // Zoom 2 with translation (-100,-50) maps screen (450,300) to image ((450+100)/2,
            // (300+50)/2) = (275,175).
            view.StartPolygon(900, 600, matrix);

            // A click puts the start point where the pointer is (the canvas centre, 450,300).
            Touch(view.OnTouchEvent, AppConstant.MotionEvent.Down, 450, 300, matrix);
            Touch(view.OnTouchEvent, AppConstant.MotionEvent.Up, 450, 300, matrix);
            // With the start placed, these moves trace the outline through (550,300), (550,400)
            // and (450,400) in screen px.
            Touch(view.OnTouchEvent, AppConstant.MotionEvent.Move, 550, 300, matrix);
            Touch(view.OnTouchEvent, AppConstant.MotionEvent.Move, 550, 400, matrix);
            Touch(view.OnTouchEvent, AppConstant.MotionEvent.Move, 450, 400, matrix);
            // A second click closes the outline.
            Touch(view.OnTouchEvent, AppConstant.MotionEvent.Down, 450, 400, matrix);
            Touch(view.OnTouchEvent, AppConstant.MotionEvent.Up, 450, 400, matrix);
            Assert.True(view.GetFinish());
            Assert.Equal(3, view.GetPolygonPoints().Count);

            // 100 x 100 screen px at 0.01 cm per screen px.
            Draw(e => view.OnDraw(e, matrix, 0.01));
            // The square spans 100 × 100 screen px, or 10000 px²; at 0.01 cm per px that is 10000
            // × 0.0001 = 1 cm², reported with three decimals.
            Assert.Equal(10000f, view.GetArea(), 0);
            Assert.Equal("1.000", view.GetReportArea());
        }

        [Fact]
        public void ThePolygonsPointIconsAreTintedOpaque()
        {
            using (Bitmap white = new Bitmap(4, 4))
            {
                using (Graphics graphics = Graphics.FromImage(white))
                {
                    graphics.Clear(Color.White);
                }
                // Every pixel of the white source takes the tint colour; because ToArgb also
                // compares alpha, the check requires alpha 255.
                using (Bitmap tinted = PolygonView.TintBitmap(white, Color.LimeGreen))
                {
                    Assert.Equal(Color.LimeGreen.ToArgb(), tinted.GetPixel(2, 2).ToArgb());
                }
            }
        }
    }
}
