/*
 * Draws caliper-style measurements over a scrolling image with GDI+ and turns on-screen positions
 * into times and velocities. A horizontal span becomes a time, using the buffer width and a
 * mode-dependent rate, for heart rate and DT. A vertical offset from baselineY becomes a velocity,
 * used for RI, S/D, PI, TAV, VFM and E/A, and VTI comes from LibManager after each trace point is
 * sent to it. Init must run first, then a Start method sets measureType and clears the state of
 * that measurement. The host passes mouse events to OnTouchEvent and OnLongPress, which change the
 * shared points, and then calls the matching draw method, which paints and recomputes every
 * readout on each paint. Calibration values such as baseline, pixel proportion, buffer width and
 * rates come in through the setters and are read only when drawing or computing.
 */
using Probe_API;
using Probe_API.Constant;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using static Probe_API.Listner;

namespace Probe_API.CustomView
{
    /// <summary>
    /// Holds the state of every measurement mode at once. Init must have run before any Start,
    /// touch or draw call, because the pens, fonts, paths, handle icons and mid balls it creates
    /// are used without null checks.
    /// </summary>
    public class PWMeasureView
    {
        // 心率
        private Point point1; // 左上角（相对于PW图像的坐标值）
        /// <summary>
        /// point1 and point2 mirror plusIcons[0] and plusIcons[1]. Point is a struct, so each icon
        /// holds its own copy: every change is made on the icon first and then copied back into
        /// these fields.
        /// </summary>
        private Point point2; // 右下角（相对于PW图像的坐标值）

        // 周期
        private Point pointTop1; // 起始点（相对整个图像的）
        /// <summary>
        /// After every HR move the four period-line ends keep X equal to point1.X or point2.X.
        /// StartMeasure sets Y to 0 for the tops and to the canvas height for the bottoms, and
        /// nothing changes Y later.
        /// </summary>
        private Point pointTop2;
        private Point pointBottom1; // 结束点（相对起始点的）
        private Point pointBottom2;

        // M模式垂直测量（第一组）
        private Point point1_v; // 右上角（相对于M图像的坐标值）
        /// <summary>
        /// point1_v and point2_v mirror plusIcons[2] and plusIcons[3]. Dragging one end changes
        /// only its Y, while moving the whole line gives both ends the mid ball's X.
        /// </summary>
        private Point point2_v; // 左下角（相对于M图像的坐标值）

        // M模式垂直测量（第二组）
        private Point point1_v_left;
        private Point point1_v_right;
        private Point point2_v_left;
        private Point point2_v_right;
        /// <summary>
        /// Ends of the second vertical line, mirrored into plusIcons[4] and plusIcons[5] the same
        /// way as the first group.
        /// </summary>
        private Point point1_v2;
        private Point point2_v2;

        // 删除垂直线
        bool canDeleteFirst = false;
        /// <summary>
        /// Set only by OnLongPress, together with a new deleteBall. The next press that reaches the
        /// matching line's hit test clears the flag, and that press also switches the line off if
        /// it lands within three ball widths of the line's top handle.
        /// </summary>
        bool canDeleteSecond = false;
        private Point pointDelete;

        /// <summary>
        /// 0 puts the delete icon above plusIcons[2] and 1 above plusIcons[4]. It is -1 until
        /// OnLongPress picks a line, and OnDraw then leaves the icon where it already was.
        /// </summary>
        int deleteLineID = -1;

        /// <summary>
        /// Created anew on each OnLongPress hit. OnDraw reads it only while canDeleteFirst or
        /// canDeleteSecond is set, and those flags are only ever set next to its creation.
        /// </summary>
        DeleteIcons deleteBall;

        /// <summary>
        /// OnTouchEvent branches on the current value, and each Start method writes it. HR covers
        /// both the PW caliper and the M-mode vertical lines.
        /// </summary>
        public enum PWMeasureViewType
        {
            HR,     // 心率测量
            RI,     // RI测量
            PI,     // PI测量
            VTI,    // VTI测量
            EA_RATIO // E/A ratio
        }

        // 时间线
        private Font timeText;
        /// <summary>
        /// Shared by the T, HR and distance texts. OnDraw sets its colour before each group because
        /// the distance texts switch it to yellow or magenta.
        /// </summary>
        private SolidBrush timeTextBrush;

        // 画虚线
        private Pen paintDash;
        /// <summary>
        /// Reused for both period lines. OnDraw resets it before each line so the second DrawPath
        /// does not draw the first line again.
        /// </summary>
        private System.Drawing.Drawing2D.GraphicsPath mPath;
        private System.Drawing.Drawing2D.GraphicsPath mPathDash;

        // 垂直测量线
        private double MVerticalMeasure;
        /// <summary>
        /// Lengths in cm from the last M-mode OnDraw with the line switched on. The report getters
        /// only format these cached values, so they read 0 until such a draw has run.
        /// </summary>
        private double MVerticalMeasure2;


        /// <summary>
        /// Built solid in Init, but OnDraw swaps it for a dashed 3 px pen on every paint, and the
        /// vertical marker code then changes its width and colour.
        /// </summary>
        private Pen paint;
        /// <summary>
        /// Font for the result rows of every draw method, together with pwPaintBrush. The E/A draw
        /// leaves that brush yellow, and the other draw methods use whatever colour it then holds.
        /// </summary>
        private Font pwPaint;
        private SolidBrush pwPaintBrush;

        /// <summary>
        /// Holds the single dashed segment from the E point, reset before each paint in the E/A
        /// draw.
        /// </summary>
        private System.Drawing.Drawing2D.GraphicsPath mPathEDT;

        //移动偏移量
        private float mMotionDownX, mMotionDownY;
        /// <summary>
        /// mMotionDown* hold the pointer position at the press and mScroll* the grabbed object's
        /// position at that moment. Each Move adds the total pointer offset to the saved position
        /// instead of summing per-event deltas.
        /// </summary>
        private float mScrollX, mScrollY;

        //处理拖拽
        private List<PlusIcons> plusIcons = new List<PlusIcons>();
        /// <summary>
        /// Both the id and the list index of the handle being dragged, since ids match positions in
        /// plusIcons. It is -1 after an HR-mode press that hits no HR handle, which makes the HR
        /// DRAG branch do nothing.
        /// </summary>
        int balID = 0;
        AddIconOnEnd midBall;
        /// <summary>
        /// Integer midpoint of point1 and point2. It is the grab point for moving the whole HR
        /// caliper, and OnDraw draws midBall at it.
        /// </summary>
        Point pointMid;
        AddIconOnEnd midBall_v; // 垂直中心点
        /// <summary>
        /// Kept equal to midBall_v's position. A whole-line move shifts midBall_v and then copies
        /// its position back here.
        /// </summary>
        Point pointMid_v;
        AddIconOnEnd midBall_v2; // 垂直中心点
        Point pointMid_v2;

        /// <summary>
        /// touchMode is for the HR caliper and touchMode_v for the vertical lines. Move checks
        /// touchMode first, so a vertical line only moves while touchMode is NONE, which happens
        /// only outside PW mode.
        /// </summary>
        TouchMode touchMode = TouchMode.NONE; // 测量心率滑动模式
        TouchMode touchMode_v = TouchMode.NONE; // 垂直测量滑动模式

        int measure_v_minimum_dist; // 垂直测量两点间最小距离

        int initY; // 线的初始位置

        System.Runtime.Remoting.Contexts.Context _context;

        /// <summary>
        /// Half the canvas height. HR hit tests and HR moves use it in place of the pointer's Y, so
        /// only the pointer's X counts for the caliper.
        /// </summary>
        float canvasInitY;
        /// <summary>
        /// Width of the image buffer in pixels. Canvas spans are scaled by bitmapBuffer_width /
        /// canvasWidth before being divided by a rate.
        /// </summary>
        int bitmapBuffer_width;
        /// <summary>
        /// Divisor that turns buffer pixels into seconds in PW mode, for both HR and DT. SetPWFPS
        /// replaces the starting value.
        /// </summary>
        int pwFPS = 444;

        /// <summary>
        /// Counts HR-mode Move events in which neither the caliper nor a vertical line was active.
        /// GetImgDX returns it.
        /// </summary>
        int dx_move = 0;

        /// <summary>
        /// M-mode time divisors. CalHeartRate uses prfMmode after SetTrueMmode(true) and
        /// frameRateBmode otherwise.
        /// </summary>
        float prfMmode, prfCFmode;

        int canvasWidth;
        int canvasHeight;

        /// <summary>
        /// Static, so one value is shared by all views and read by PlusIcons and DeleteIcons
        /// through GetWidthOfBall. Init sets 50, StartMeasure sets 20, and every DrawIcon call sets
        /// 50 or 30, so the handle size and the HR hit radii depend on which of these ran last.
        /// </summary>
        static float iconSize;

        /// <summary>
        /// Period in seconds and rate per minute from the last CalHeartRate call. OnDraw prints
        /// both with two decimals.
        /// </summary>
        private float T;
        private float hearRate;

        /// <summary>
        /// Divisor for M-mode time when IsTrueMmode is false.
        /// </summary>
        private float frameRateBmode;

        /// <summary>
        /// Row where velocity is zero. Every velocity here is (baselineY - y) /
        /// pixelSpeedProportion, with the sign flipped when isReverse is set.
        /// </summary>
        private float baselineY;
        private bool isReverse;
        private float globalSpeed;
        /// <summary>
        /// Pixels per unit of velocity. With baselineY 400 and a proportion of 5, a point at y 250
        /// reads 30 cm/s, or -30 when reversed.
        /// </summary>
        private float pixelSpeedProportion;
        private EnumMode mode;

        // PI RI
        private PWMeasureViewType measureType = PWMeasureViewType.HR;
        /// <summary>
        /// Software cursor for the PI, RI, VTI and E/A modes. It moves by the relative pointer
        /// delta of each Move, and taps place points at its position rather than at the pointer's.
        /// </summary>
        private PointF? measureMousePoint = null;
        private Pen measurePaint;
        private Font measureText;
        private SolidBrush measureTextBrush;

        private Bitmap mouseIcon = null;
        private Bitmap mousePressIcon = null;
        /// <summary>
        /// True from Down to Up. While it is set the draw methods show the yellow-tinted cursor
        /// bitmap.
        /// </summary>
        private bool isPressMouse = false;

        /// <summary>
        /// The four point icons are rebuilt from one white pointer image by each PI, RI and E/A
        /// Start, and the earlier set is disposed first.
        /// </summary>
        private Bitmap greenPointIcon = null;
        private Bitmap bluePointIcon = null;
        private Bitmap yellowPointIcon = null;
        private Bitmap whitePointIcon = null;

        /// <summary>
        /// RI selection flags. Selecting one clears the other, so at most one is set, and a
        /// selected point follows the Move deltas.
        /// </summary>
        private bool isSelectedPSPoint = false;
        private bool isSelectedEDPoint = false;

        /// <summary>
        /// RI end-diastolic point, placed by the second tap after PSV.
        /// </summary>
        private PointF? riMeasureEDPoint = null;

        /// <summary>
        /// Trace from the start point to the PS point. Move keeps it in ascending X, and
        /// piMeasureSecondPoints holds the trace from PS to D the same way.
        /// </summary>
        private List<PointF> piMeasureFirstPoints = null;
        private List<PointF> piMeasureSecondPoints = null;
        private PointF? piMeasureStartPoint = null;
        private PointF? piMeasureDPoint = null;

        /// <summary>
        /// Set by SetDiameter. It feeds the PI area and VFM rows and is printed multiplied by 10
        /// with an mm unit.
        /// </summary>
        private float diameter = 0.0f;

        /// <summary>
        /// VTI trace in ascending X. Each new point is also sent to LibManager, and the VTI draw
        /// shows the value LibManager returns.
        /// </summary>
        private List<PointF> vtiMeasurePoints = null;
        private PointF? vtiMeasureStartPoint = null;
        private PointF? vtiMeasureEndPoint = null;
        /// <summary>
        /// Yellow tint of a separate marker image, loaded once by the VTI Start and used for both
        /// VTI end markers.
        /// </summary>
        private Bitmap pointIcon = null;

        /// <summary>
        /// The E point. E and A velocities come from their Y, and DT comes from the X gap between
        /// this point and measureDTPoint.
        /// </summary>
        private PointF? EARatioMeasureStartPoint = null;
        private PointF? EARatioMeasureAPoint = null;
        private PointF? measureDTPoint = null;

        /// <summary>
        /// E/A selection flags. Selecting one clears the other two, and a selected point follows
        /// the Move deltas.
        /// </summary>
        private bool isSelectedEPoint = false;
        private bool isSelectedDTPoint = false;
        private bool isSelectedAPoint = false;
        /// <summary>
        /// Pointer position of the previous Down or Move. Move subtracts it to get the per-event
        /// delta and then overwrites it.
        /// </summary>
        private PointF touchDownPoint;
        /// <summary>
        /// Unix milliseconds of the last Down. Up treats a hold longer than 100 ms as a long press
        /// and places nothing. The RI, VTI and E/A Starts set it to 0, so an Up with no Down since
        /// then is ignored too.
        /// </summary>
        private double touchDownTime = 0;
        /// <summary>
        /// Shared by RI and PI: both of those Starts clear it, and both of their draw methods read
        /// it.
        /// </summary>
        private PointF? measurePSPoint;
        /// <summary>
        /// Chooses prfMmode over frameRateBmode as the M-mode divisor in CalHeartRate.
        /// </summary>
        private bool IsTrueMmode = false;

        /// <summary>
        /// Set by a press on a vertical-line handle or mid ball and cleared on Up, so the dashed
        /// marker shows only while a line is held.
        /// </summary>
        private bool isShowDashline = false;
        private bool isSecondVerticalLine = false;
        private bool isFirstVerticalLine = false;
        /// <summary>
        /// The second line starts off and the first starts on. Each gates its drawing and hit
        /// tests, and OnLongPress needs both on.
        /// </summary>
        private bool secondVerticalOn = false;
        private bool firstVerticalOn = true;
        /// <summary>
        /// DipToPx(35), taken off the Y of a dragged vertical-line end.
        /// </summary>
        int mOffsetY;

         /// <summary>
         /// Creates the pens, fonts, paths, the six handle icons and the three mid balls. The
         /// handles take ids from PlusIcons' static counter, and list indexes 0 to 5 equal ids 0 to
         /// 5 only when that counter is 0 or 6 on entry. The rest of the class indexes plusIcons by
         /// id.
         /// </summary>
         public void Init()
        {
            paint = new Pen(Color.LimeGreen, 3);
            paint.LineJoin = System.Drawing.Drawing2D.LineJoin.Round;
            paint.StartCap = System.Drawing.Drawing2D.LineCap.Round;
            paint.EndCap = System.Drawing.Drawing2D.LineCap.Round;
            pwPaint = new Font("Text", 20, FontStyle.Regular, GraphicsUnit.Pixel);
            pwPaintBrush = new SolidBrush(Color.LimeGreen);
            
            point1 = new Point();
            point2 = new Point();
            pointTop1 = new Point();
            pointTop2 = new Point();
            pointBottom1 = new Point();
            pointBottom2 = new Point();
            point1_v = new Point();
            point2_v = new Point();
            point1_v_left = new Point();
            point1_v_right = new Point();
            point2_v_left = new Point();
            point2_v_right = new Point();
            point1_v2 = new Point();
            point2_v2 = new Point();

            // 画虚线
            paintDash = new Pen(Color.Yellow, 2);
            // With a 2 px pen the dash pattern is scaled by the width, giving 10 px dashes and 20
            // px gaps. This yellow dashed pen draws the E-to-DT line.
            paintDash.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
            paintDash.DashPattern = new float[] { 5f, 10f };
            paintDash.DashOffset = 10;
            paintDash.LineJoin = System.Drawing.Drawing2D.LineJoin.Round;
            paintDash.StartCap = System.Drawing.Drawing2D.LineCap.Round;
            paintDash.EndCap = System.Drawing.Drawing2D.LineCap.Round;

            mPathEDT = new System.Drawing.Drawing2D.GraphicsPath();

            timeText = new Font("Text", 25, FontStyle.Regular, GraphicsUnit.Pixel);
            timeTextBrush = new SolidBrush(Color.LimeGreen);

            // Ids 0 and 1 become the HR caliper ends. point1 is passed by value, so the icon keeps
            // its own copy from here on.
            plusIcons.Add(new PlusIcons("Probe_API.Resources.ic_ecllipse_end.png", point1));
            plusIcons.Add(new PlusIcons("Probe_API.Resources.ic_ecllipse_end.png", point2));

            pointMid = new Point();
            // OnDraw positions midBall from pointMid, so only its bitmap and its width are read.
            midBall = new AddIconOnEnd("Probe_API.Resources.ic_ecllipse_end.png", pointMid, 0);

            mPath = new System.Drawing.Drawing2D.GraphicsPath();
            mPathDash = new System.Drawing.Drawing2D.GraphicsPath();

            diameter = 0.0f;

            // 垂直测量（第一组）
            plusIcons.Add(new PlusIcons("Probe_API.Resources.ic_add_raster_yellow.png", point1_v));
            plusIcons.Add(new PlusIcons("Probe_API.Resources.ic_add_raster_yellow.png", point2_v));

            pointMid_v = new Point();
            // The position of midBall_v is read back during whole-line moves, so StartMeasure and
            // every drag keep it in step with pointMid_v.
            midBall_v = new AddIconOnEnd("Probe_API.Resources.ic_ecllipse_end_yellow.png", pointMid_v, 1);

            // 垂直测量（第二组）
            plusIcons.Add(new PlusIcons("Probe_API.Resources.ic_add_raster_magenta.png", point1_v2));
            plusIcons.Add(new PlusIcons("Probe_API.Resources.ic_add_raster_magenta.png", point2_v2));
            pointMid_v2 = new Point();
            midBall_v2 = new AddIconOnEnd("Probe_API.Resources.ic_ecllipse_end_magenta.png", pointMid_v2, 2);

            // Reads the desktop DPI through GetScreenDensity. At 96 DPI this is 35 px, and at 144
            // DPI it is 53.
            mOffsetY = DipToPx(35);

            // Created only once, so a repeated Init keeps the first pen, font and brush.
            if (measurePaint == null)
            {
                measurePaint = new Pen(Color.Yellow, 3);
                measurePaint.LineJoin = System.Drawing.Drawing2D.LineJoin.Round;
                measurePaint.StartCap = System.Drawing.Drawing2D.LineCap.Round;
                measurePaint.EndCap = System.Drawing.Drawing2D.LineCap.Round;
                measureText = new Font("Text", 20, FontStyle.Regular, GraphicsUnit.Pixel);
                measureTextBrush = new SolidBrush(Color.LimeGreen);
            }

            iconSize = 50;
            isShowDashline = false;
        }

        /// <summary>
        /// Places the default markers; x_move, y_move, sx and sy form an identity transform. Example
        /// for a 900x900 canvas: HR ends at X 300 and 400 on row 450, period lines from 0 to 900,
        /// and both vertical lines at X 150 from Y 225 to 450.
        /// </summary>
        public void StartMeasure(int canvasWidth, int canvasHeight, float[] matrixValues)
        {
            // 心率
            float x_move = 0;
            float sx = 1;
            float y_move = 0;
            float sy = 1;

            this.canvasWidth = canvasWidth; // 屏幕图像的宽度
            this.canvasHeight = canvasHeight;

            int x = canvasWidth / 3; // 仅作为测量默认长度用
            int y = canvasHeight / 2;

            canvasInitY = canvasHeight / 2;

            int time_difference = 100; // 初始线的时间差
            // HR routes OnTouchEvent input to the caliper and the M-mode vertical lines.
            measureType = PWMeasureViewType.HR;

            // 屏幕左上角为坐标原点，从该店往左是负数，右是正数；从该点往上是0,往下是正数
            measure_v_minimum_dist = canvasHeight / 100; // 垂直测量两点间最小距离

            // 心率
            point1.X = (int)((x - x_move) / sx);
            point1.Y = (int)((y - y_move) / sy);
            point2.X = (int)((x + time_difference - x_move) / sx);
            point2.Y = (int)((y - y_move) / sy);
            // With the summary's numbers the mid point is (350, 450), which is where the whole
            // caliper is grabbed.
            pointMid.X = (point1.X + point2.X) / 2;
            pointMid.Y = (point1.Y + point2.Y) / 2;

            pointTop1.X = pointBottom1.X = point1.X;
            pointTop2.X = pointBottom2.X = point2.X;
            pointTop1.Y = pointTop2.Y = 0;
            // The bottom ends sit on the canvas's last row, so the period lines span the full
            // height.
            pointBottom1.Y = pointBottom2.Y = (int)((canvasHeight - y_move) / sy);

            initY = (int)((y - y_move) / sy);

            // Needs point1 and point2 placed first. It also reads mode, bitmapBuffer_width and the
            // rate divisors, so the first T and HR reflect whatever those setters last stored.
            CalHeartRate();

            // The icons hold separate copies of the points, so their positions have to be written
            // here explicitly.
            plusIcons[0].SetX(point1.X);
            plusIcons[0].SetY(point1.Y);
            plusIcons[1].SetX(point2.X);
            plusIcons[1].SetY(point2.Y);
            //垂直测量（第一组）
            x = canvasWidth / 6;
            y = canvasHeight / 3;
            point1_v.X = (int)((x - x_move) / sx);
            point1_v.Y = (int)((y * 0.75 - y_move) / sy);
            point2_v.X = (int)((x - x_move) / sx);
            point2_v.Y = (int)((y * 1.5 - y_move) / sy);
            pointMid_v.X = point1_v.X;
            pointMid_v.Y = (point1_v.Y + point2_v.Y) / 2;

            plusIcons[2].SetX(point1_v.X);
            plusIcons[2].SetY(point1_v.Y);
            plusIcons[3].SetX(point2_v.X);
            plusIcons[3].SetY(point2_v.Y);
            // midBall_v is positioned here because whole-line moves read its position back through
            // GetX and GetY.
            midBall_v.SetX(pointMid_v.X);
            midBall_v.SetY(pointMid_v.Y);

            //垂直测量（第二组）

            x = canvasWidth / 6;
            y = canvasHeight / 3;
            point1_v2.X = (int)((x - x_move) / sx);
            point1_v2.Y = (int)((y * 0.75 - y_move) / sy);
            point2_v2.X = (int)((x - x_move) / sx);
            point2_v2.Y = (int)((y * 1.5 - y_move) / sy);
            pointMid_v2.X = point1_v2.X;
            pointMid_v2.Y = (point1_v2.Y + point2_v2.Y) / 2;

            plusIcons[4].SetX(point1_v2.X);
            plusIcons[4].SetY(point1_v2.Y);
            plusIcons[5].SetX(point2_v2.X);
            plusIcons[5].SetY(point2_v2.Y);
            midBall_v2.SetX(pointMid_v2.X);
            midBall_v2.SetY(pointMid_v2.Y);

            // Sets the shared static size used to draw the handles and for the HR hit radius,
            // which becomes 3 × 20 = 60 px.
            iconSize = 20;
        }

        /// <summary>
        /// Enters RI mode. It clears the PS and ED points together with the PI fields that share
        /// measurePSPoint, puts the cursor at (80, 80) and rebuilds the tinted point icons. The
        /// cursor bitmaps load only once and are kept across later Starts.
        /// </summary>
        public void StartPWMeasureRPE(int canvasWidth, int canvasHeight)
        {
            this.canvasWidth = canvasWidth;
            this.canvasHeight = canvasHeight;

            canvasInitY = canvasHeight / 2;

            touchDownTime = 0;

            // 测量RI
            measureType = PWMeasureViewType.RI;
            // The PI lists are created here as well because this method clears them. RI itself
            // never adds to them.
            if (piMeasureFirstPoints == null)
            {
                piMeasureFirstPoints = new List<PointF>();
            }

            if (piMeasureSecondPoints == null)
            {
                piMeasureSecondPoints = new List<PointF>();
            }

            piMeasureSecondPoints.Clear();
            piMeasureFirstPoints.Clear();
            piMeasureStartPoint = null;
            measurePSPoint = null;
            piMeasureDPoint = null;
            riMeasureEDPoint = null;

            // The cursor restarts at a fixed spot. Every later position comes from relative Move
            // deltas.
            measureMousePoint = new PointF(80, 80);

            Bitmap whiteBitmap;
            // Copying into a new Bitmap lets the stream and the stream-based bitmap both be
            // disposed. GDI+ needs the stream to stay open for a bitmap built directly on it.
            using (var whiteStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Probe_API.Resources.pw_measure_pointer.png"))
            using (var loaded = new Bitmap(whiteStream))
            {
                whiteBitmap = new Bitmap(loaded);
            }
            // The point icons of an earlier start are released.
            whitePointIcon?.Dispose();
            greenPointIcon?.Dispose();
            bluePointIcon?.Dispose();
            yellowPointIcon?.Dispose();
            whitePointIcon = whiteBitmap;
            // Each tint is a separate new bitmap made by TintBitmap. The untinted white bitmap is
            // kept as well and marks the PI start point.
            greenPointIcon = PWMeasureView.TintBitmap(whiteBitmap, ColorTranslator.FromHtml("#00FFFF"));
            bluePointIcon = PWMeasureView.TintBitmap(whiteBitmap, ColorTranslator.FromHtml("#00FFFF"));
            yellowPointIcon = PWMeasureView.TintBitmap(whiteBitmap, Color.Yellow);

            if (mouseIcon == null)
            {
                using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Probe_API.Resources.mouse_cursor.png"))
                using (var loaded = new Bitmap(stream))
                {
                    mouseIcon = new Bitmap(loaded);
                }
                mousePressIcon = TintBitmap(mouseIcon, Color.Yellow);
            }
        }

        /// <summary>
        /// Same reset as the RI Start, but it selects PI mode, which uses the start point, two
        /// traces, PSV and D. Unlike the RI Start, it leaves touchDownTime unchanged.
        /// </summary>
        public void StartPWMeasurePI(int canvasWidth, int canvasHeight)
        {
            this.canvasWidth = canvasWidth;
                this.canvasHeight = canvasHeight;

            canvasInitY = canvasHeight / 2;

            measureType = PWMeasureViewType.PI;
            if (piMeasureFirstPoints == null)
            {
                piMeasureFirstPoints = new List<PointF>();
            }

            if (piMeasureSecondPoints == null)
            {
                piMeasureSecondPoints = new List<PointF>();
            }
            piMeasureSecondPoints.Clear();
            piMeasureFirstPoints.Clear();
            piMeasureStartPoint = null;
            measurePSPoint = null;
            piMeasureDPoint = null;
            riMeasureEDPoint = null;

            measureMousePoint = new PointF(80, 80);
            Bitmap whiteBitmap;
            using (var whiteStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Probe_API.Resources.pw_measure_pointer.png"))
            using (var loaded = new Bitmap(whiteStream))
            {
                whiteBitmap = new Bitmap(loaded);
            }
            // The point icons of an earlier start are released.
            whitePointIcon?.Dispose();
            greenPointIcon?.Dispose();
            bluePointIcon?.Dispose();
            yellowPointIcon?.Dispose();
            whitePointIcon = whiteBitmap;
            greenPointIcon = PWMeasureView.TintBitmap(whiteBitmap, ColorTranslator.FromHtml("#00FFFF"));
            bluePointIcon = PWMeasureView.TintBitmap(whiteBitmap, ColorTranslator.FromHtml("#00FFFF"));
            yellowPointIcon = PWMeasureView.TintBitmap(whiteBitmap, Color.Yellow);

            if (mouseIcon == null)
            {
                using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Probe_API.Resources.mouse_cursor.png"))
                using (var loaded = new Bitmap(stream))
                {
                    mouseIcon = new Bitmap(loaded);
                }
                mousePressIcon = TintBitmap(mouseIcon, Color.Yellow);
            }
        }

        /// <summary>
        /// Enters VTI mode. It passes the canvas size to LibManager, clears the trace and sets the
        /// library's VTI value to 0 before any trace point is sent. The cursor and marker bitmaps
        /// load once.
        /// </summary>
        public void StartPWMeasureVTI(int canvasWidth, int canvasHeight)
        {
            this.canvasWidth = canvasWidth;
            this.canvasHeight = canvasHeight;

            canvasInitY = canvasHeight / 2;

            float[] sizes = { canvasWidth, canvasHeight };
            // The size goes over as a two-element float array of width and height.
            LibManager.libLelSetParamArray((int)FeatureSceneType.SCENE_PW_VTI_PAGE, (int)LelParam.ONE_ICON_VTI, sizes, sizes.Length);

            measureType = PWMeasureViewType.VTI;
            touchDownTime = 0;

            vtiMeasureStartPoint = null;
            vtiMeasureEndPoint = null;

            if (vtiMeasurePoints == null)
            {
                vtiMeasurePoints = new List<PointF>();
            }
            vtiMeasurePoints.Clear();

            // Sets the library value to 0 so a finished trace from an earlier start does not show
            // before a new one is drawn.
            LibManager.libLelSetParam((int)FeatureSceneType.SCENE_PW_VTI, (int)LelParam.PW_VTI_VALUE, 0, (int)ImageParam.IMAGE_SINGLE);
            measureMousePoint = new PointF(80, 80);
            if (mouseIcon == null)
            {
                using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Probe_API.Resources.mouse_cursor.png"))
                using (var loaded = new Bitmap(stream))
                {
                    mouseIcon = new Bitmap(loaded);
                }
                mousePressIcon = TintBitmap(mouseIcon, Color.Yellow);
            }
            // Loaded once and tinted yellow. The using blocks free the stream and the temporary
            // bitmap because TintBitmap returns a new bitmap.
            if (pointIcon == null)
            {
                using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Probe_API.Resources.measure_point.png"))
                using (var tmpIcon = new Bitmap(stream))
                {
                    pointIcon = TintBitmap(tmpIcon, Color.Yellow);
                }
            }
        }

        /// <summary>
        /// Enters E/A mode and clears the E, DT and A points but not their selection flags. The
        /// green icon here is a LimeGreen tint that matches the E and A labels, while the PI and RI
        /// Starts tint it the same colour as blue.
        /// </summary>
        public void StartPWMeasureEARatio(int canvasWidth, int canvasHeight)
        {
            this.canvasWidth = canvasWidth;
            this.canvasHeight = canvasHeight;

            canvasInitY = canvasHeight / 2;

            touchDownTime = 0;

            measureType = PWMeasureViewType.EA_RATIO;
            EARatioMeasureStartPoint = null;
            measureDTPoint = null;
            EARatioMeasureAPoint = null;
            measureMousePoint = new PointF(80, 80);
            Bitmap whiteBitmap;
            using (var whiteStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Probe_API.Resources.pw_measure_pointer.png"))
            using (var loaded = new Bitmap(whiteStream))
            {
                whiteBitmap = new Bitmap(loaded);
            }
            // The point icons of an earlier start are released.
            whitePointIcon?.Dispose();
            greenPointIcon?.Dispose();
            bluePointIcon?.Dispose();
            yellowPointIcon?.Dispose();
            whitePointIcon = whiteBitmap;
            greenPointIcon = PWMeasureView.TintBitmap(whiteBitmap, Color.LimeGreen);
            bluePointIcon = PWMeasureView.TintBitmap(whiteBitmap, ColorTranslator.FromHtml("#00FFFF"));
            yellowPointIcon = PWMeasureView.TintBitmap(whiteBitmap, Color.Yellow);

            if (mouseIcon == null)
            {
                using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Probe_API.Resources.mouse_cursor.png"))
                using (var loaded = new Bitmap(stream))
                {
                    mouseIcon = new Bitmap(loaded);
                }
                mousePressIcon = TintBitmap(mouseIcon, Color.Yellow);
            }
        }

        /// <summary>
        /// Returns a new bitmap of the same size and pixel format in which every pixel becomes the
        /// tint colour with its own alpha. The matrix zeroes R, G and B, passes alpha through and
        /// adds the tint as a constant row, so a half-transparent red pixel tinted yellow comes out
        /// yellow at half transparency. A null input returns null, and the caller owns the result.
        /// </summary>
        public static Bitmap TintBitmap(Bitmap inBitmap, Color tintColor)
        {
            if (inBitmap == null)
                return null;
            // Graphics.FromImage throws for indexed pixel formats, so the input has to use a
            // non-indexed format.
            Bitmap outBitmap = new Bitmap(inBitmap.Width, inBitmap.Height, inBitmap.PixelFormat);
            using (Graphics g = Graphics.FromImage(outBitmap))
            {
                using (ImageAttributes attributes = new ImageAttributes())
                {
                    ColorMatrix colorMatrix = new ColorMatrix(new float[][]
                    {
                        new float[] {0, 0, 0, 0, 0},
                        new float[] {0, 0, 0, 0, 0},
                        new float[] {0, 0, 0, 0, 0},
                        new float[] {0, 0, 0, 1, 0},
                        new float[] {tintColor.R / 255f, tintColor.G / 255f, tintColor.B / 255f, 0, 1},
                    });
                    attributes.SetColorMatrix(colorMatrix);
                    g.DrawImage(inBitmap, new Rectangle(0, 0, inBitmap.Width, inBitmap.Height), 0, 0, inBitmap.Width, inBitmap.Height, GraphicsUnit.Pixel, attributes);
                }
            }
            return outBitmap;
        }

        /// <summary>
        /// Draws an icon at a point after the scale and offset. Point icons are drawn at 50 px and
        /// all others at 30, with the size written into the static iconSize. Cursors are drawn with
        /// their top-left corner on the point and every other icon centred, so a point icon at
        /// (100, 100) covers 75 to 125 on both axes.
        /// </summary>
        public void DrawIcon(Graphics canvasPW, Bitmap icon, PointF point, float sx, float sy, float tx, float ty)
        {
            if (icon == whitePointIcon || icon == greenPointIcon || icon == bluePointIcon || icon == yellowPointIcon)
            {
                iconSize = 50;
            }
            else
            {
                iconSize = 30;
            }

            var dx = point.X * sx + tx;
            var dy = point.Y * sy + ty;
            // Bitmap does not override Equals, so this compares references against the two cursor
            // bitmaps.
            var isMouseIcon = icon.Equals(mouseIcon) || icon.Equals(mousePressIcon);
            canvasPW.DrawImage(icon, dx - (isMouseIcon ? 0 : iconSize * sx / 2), dy - (isMouseIcon ? 0 : iconSize * sy / 2), iconSize * sx, iconSize * sy);
        }

        /// <summary>
        /// Draws the PI polyline, markers and labels, and recomputes PSV, D, PI, TAV, VFM and area
        /// from the current points on every paint. The transform values stay at identity.
        /// </summary>
        public void onDrawMeasurePI(PaintEventArgs e, float[] matrixValues)
        {
            Graphics canvasPW = e.Graphics;

            float tx = 0; // 屏幕平移X
            float sx = 1; // 屏幕缩放比例X
            float ty = 0;
            float sy = 1;

            // Move adds first-trace points only after a start point exists, and Up clears the
            // trace whenever it clears the start, so reading piMeasureStartPoint.Value here holds.
            if (piMeasureFirstPoints.Count > 0)
            {
                System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
                PointF startPoint = piMeasureStartPoint.Value;
                // The polyline runs start, first trace, PS, second trace, D, with each segment
                // joining the previous end to the next point.
                path.StartFigure();
                var prevX = startPoint.X * sx + tx;
                var prevY = startPoint.Y * sy + ty;
                for (int i = 0; i < piMeasureFirstPoints.Count; i++)
                {
                    var point = piMeasureFirstPoints[i];
                    path.AddLine(prevX, prevY, point.X * sx + tx, point.Y * sy + ty);
                    prevX = point.X * sx + tx;
                    prevY = point.Y * sy + ty;
                }

                if (measurePSPoint.HasValue)
                {
                    var point = measurePSPoint.Value;
                    path.AddLine(prevX, prevY, point.X * sx + tx, point.Y * sy + ty);
                    prevX = point.X * sx + tx;
                    prevY = point.Y * sy + ty;
                }
                if (piMeasureSecondPoints.Count > 0)
                {
                    for (int i = 0; i < piMeasureSecondPoints.Count; i++)
                    {
                        var point = piMeasureSecondPoints[i];
                        path.AddLine(prevX, prevY, point.X * sx + tx, point.Y * sy + ty);
                        prevX = point.X * sx + tx;
                        prevY = point.Y * sy + ty;
                    }
                    if (piMeasureDPoint.HasValue)
                    {
                        var point = piMeasureDPoint.Value;
                        path.AddLine(prevX, prevY, point.X * sx + tx, point.Y * sy + ty);
                        prevX = point.X * sx + tx;
                        prevY = point.Y * sy + ty;
                    }
                }
                canvasPW.DrawPath(measurePaint, path);
            }

            if (piMeasureStartPoint.HasValue)
            {
                var point = piMeasureStartPoint.Value;
                DrawIcon(canvasPW, whitePointIcon, point, sx, sy, tx, ty);
            }
            if (measurePSPoint.HasValue)
            {
                var point = measurePSPoint.Value;
                DrawIcon(canvasPW, greenPointIcon, point, sx, sy, tx, ty);
            }
            if (piMeasureDPoint.HasValue)
            {
                var point = piMeasureDPoint.Value;
                DrawIcon(canvasPW, bluePointIcon, point, sx, sy, tx, ty);
            }

            if (measureMousePoint.HasValue)
            {
                var point = measureMousePoint.Value;
                DrawIcon(canvasPW, isPressMouse ? mousePressIcon : mouseIcon, point, sx, sy, tx, ty);
            }

            // measureMousePoint.Value is read without a check, so a PI Start must have set the
            // cursor before this draw. The EDV label follows the cursor until the start point is
            // placed and then stays on that point.
            measureTextBrush.Color = Color.White;
            if (!piMeasureStartPoint.HasValue)
            {
                var measurePoint = measureMousePoint.Value;
                var label_x = (measurePoint.X + 3) * sx + tx;
                var label_y = (measurePoint.Y - 5 - measureText.Size) * sy + ty;
                canvasPW.DrawString("EDV", measureText, measureTextBrush, label_x, label_y);
            }
            else
            {
                var measurePoint = piMeasureStartPoint.Value;
                var label_x = (measurePoint.X + 3) * sx + tx;
                var label_y = (measurePoint.Y - 5 - measureText.Size) * sy + ty;
                canvasPW.DrawString("EDV", measureText, measureTextBrush, label_x, label_y);
            }

            // While the next point is pending, its label follows the cursor, but only once the
            // cursor is more than 40 px from the last point placed.
            if (piMeasureStartPoint.HasValue && !measurePSPoint.HasValue)
            {
                var measurePoint = measureMousePoint.Value;
                var beforePoint = piMeasureStartPoint.Value;
                var distanceForLabel = Math.Sqrt((measurePoint.X - beforePoint.X) * (measurePoint.X - beforePoint.X) + (measurePoint.Y - beforePoint.Y) * (measurePoint.Y - beforePoint.Y));
                if (distanceForLabel > 40)
                {
                    var label_x = (measurePoint.X + 3) * sx + tx;
                    var label_y = (measurePoint.Y - 5 - measureText.Size) * sy + ty;
                    canvasPW.DrawString("PSV", measureText, measureTextBrush, label_x, label_y);
                }
            }
            else if (measurePSPoint.HasValue && !piMeasureDPoint.HasValue)
            {
                var measurePoint = measureMousePoint.Value;
                var beforePoint = measurePSPoint.Value;
                var distanceForLabel = Math.Sqrt((measurePoint.X - beforePoint.X) * (measurePoint.X - beforePoint.X) + (measurePoint.Y - beforePoint.Y) * (measurePoint.Y - beforePoint.Y));
                if (distanceForLabel > 40)
                {
                    var label_x = (measurePoint.X + 3) * sx + tx;
                    var label_y = (measurePoint.Y - 5 - measureText.Size) * sy + ty;
                    canvasPW.DrawString("D", measureText, measureTextBrush, label_x, label_y);
                }
            }
            // Labels of points already placed are drawn at every paint, separate from the label
            // that follows the cursor.
            if (measurePSPoint.HasValue)
            {
                var measurePoint = measurePSPoint.Value;
                var label_x = (measurePoint.X + 3) * sx + tx;
                var label_y = (measurePoint.Y - 5 - measureText.Size) * sy + ty;
                canvasPW.DrawString("PSV", measureText, measureTextBrush, label_x, label_y);
            }
            if (piMeasureDPoint.HasValue)
            {
                var measurePoint = piMeasureDPoint.Value;
                var label_x = (measurePoint.X + 3) * sx + tx;
                var label_y = (measurePoint.Y - 5 - measureText.Size) * sy + ty;
                canvasPW.DrawString("D", measureText, measureTextBrush, label_x, label_y);
            }

            // measureTextBrush is shared with the other draw methods, so its colour is set again
            // before further use.
            measureTextBrush.Color = Color.Yellow;

            float psv = 0;
            float d = 0;

            if (measurePSPoint.HasValue)
            {
                var measurePoint = measurePSPoint.Value;
                // A PS point 150 px above a baseline of 400 with a proportion of 5 gives 30 cm/s.
                // A zero proportion gives an infinite or NaN float rather than 0.
                var newMeasure_y = isReverse ? measurePoint.Y - baselineY : baselineY - measurePoint.Y;
                psv = newMeasure_y / pixelSpeedProportion;
            }

            if (piMeasureDPoint.HasValue)
            {
                var measurePoint = piMeasureDPoint.Value;
                var new_D = isReverse ? measurePoint.Y - baselineY : baselineY - measurePoint.Y;
                d = new_D / pixelSpeedProportion;
            }

            float pi = 0;
            float tav = 0;
            float vfm = 0;
            float area = 0;

            // PI needs both traces and all three points. The 3 in the divisor below counts the
            // start, PS and D points added to the trace points.
            if (measurePSPoint.HasValue && piMeasureDPoint.HasValue &&
                piMeasureFirstPoints.Count > 0 && piMeasureSecondPoints.Count > 0)
            {
                if (psv != 0 && d != 0)
                {
                    var point1 = piMeasureStartPoint.Value;
                    var point2 = measurePSPoint.Value;
                    var point3 = piMeasureDPoint.Value;

                    float sumY = 0;
                    foreach (var point in piMeasureFirstPoints)
                    {
                        sumY += point.Y;
                    }
                    foreach (var point in piMeasureSecondPoints)
                    {
                        sumY += point.Y;
                    }
                    sumY += point1.Y;
                    sumY += point2.Y;
                    sumY += point3.Y;
                    // Example: first-trace Ys 300 and 320, second-trace Y 340, start 380, PS 250
                    // and D 350 sum to 1940. Divided by 6 that is 323.3, so with baseline 400 and
                    // proportion 5 TAV is 15.33, and with PSV 30 and D 10, PI = 20 / 15.33 ≈ 1.30.
                    var newMeasure_y = sumY / (piMeasureFirstPoints.Count + piMeasureSecondPoints.Count + 3);
                    var newTav = isReverse ? newMeasure_y - baselineY : baselineY - newMeasure_y;
                    tav = newTav / pixelSpeedProportion;
                    pi = Math.Abs((psv - d) / tav);
                    // VFM = TAV × diameter² × π × 15. With TAV 15.33 and diameter 0.5 this is
                    // 15.33 × 0.25 × 3.1416 × 15 ≈ 180.6.
                    vfm = tav * diameter * diameter * (float)Math.PI * 15;
                }
            }

            // Computed from the diameter alone, whatever the points are. A diameter of 0.5 gives
            // 0.196.
            area = diameter * diameter * (float)Math.PI / 4;

            // A value of exactly 0 prints an empty field, so a point lying on the baseline shows a
            // blank rather than 0.00. A blank PI or TAV also means the measurement is not
            // complete.
            canvasPW.DrawString("PSV: " + (psv == 0 ? "" : string.Format(CultureInfo.InvariantCulture, "{0:F2} cm/s", psv)),
               pwPaint, pwPaintBrush, canvasWidth / 5, canvasHeight - 100);
            canvasPW.DrawString("D: " + (d == 0 ? "" : string.Format(CultureInfo.InvariantCulture, "{0:F2} cm/s", d)),
               pwPaint, pwPaintBrush, canvasWidth * 2 / 5, canvasHeight - 100);
            canvasPW.DrawString("PI: " + (pi == 0 ? "" : string.Format(CultureInfo.InvariantCulture, "{0:F2}", pi)),
               pwPaint, pwPaintBrush, canvasWidth * 3 / 5, canvasHeight - 100);
            canvasPW.DrawString("TAV Max: " + (tav == 0 ? "" : string.Format(CultureInfo.InvariantCulture, "{0:F2} cm/s", tav)),
               pwPaint, pwPaintBrush, canvasWidth * 4 / 5, canvasHeight - 100);
            canvasPW.DrawString("VFM Max: " + (vfm == 0 ? "" : string.Format(CultureInfo.InvariantCulture, "{0:F2} ml/min", vfm)),
               pwPaint, pwPaintBrush, canvasWidth * 4 / 5, canvasHeight - 120);
            // diameter is shown multiplied by 10 with an mm unit, so a stored 0.5 prints as 5.00
            // mm.
            canvasPW.DrawString("Diam: " + (diameter == 0 ? "" : string.Format(CultureInfo.InvariantCulture, "{0:F2} mm", diameter * 10)),
               pwPaint, pwPaintBrush, canvasWidth * 3 / 5, canvasHeight - 120);
            canvasPW.DrawString("Area: " + (area == 0 ? "" : string.Format(CultureInfo.InvariantCulture, "{0:F2} cm²", area)),
               pwPaint, pwPaintBrush, canvasWidth * 2 / 5, canvasHeight - 120);
        }

        /// <summary>
        /// Draws the VTI trace from the start through the trace points to the end, the markers, the
        /// cursor and the labels. It prints the value LibManager holds once the start, the trace
        /// and the end all exist.
        /// </summary>
        public void onDrawMeasureVTI(PaintEventArgs e, float[] matrixValues)
        {
            Graphics canvasPW = e.Graphics;

            float tx = 0; // 屏幕平移X
            float sx = 1; // 屏幕缩放比例X
            float ty = 0;
            float sy = 1;

            if (vtiMeasurePoints.Count > 0)
            {
                System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
                PointF startPoint = vtiMeasureStartPoint.Value;
                path.StartFigure();
                var prevX = startPoint.X * sx + tx;
                var prevY = startPoint.Y * sy + ty;
                for (int i = 0; i < vtiMeasurePoints.Count; i++)
                {
                    var point = vtiMeasurePoints[i];
                    path.AddLine(prevX, prevY, point.X * sx + tx, point.Y * sy + ty);
                    prevX = point.X * sx + tx;
                    prevY = point.Y * sy + ty;
                }

                if (vtiMeasureEndPoint.HasValue)
                {
                    var point = vtiMeasureEndPoint.Value;
                    path.AddLine(prevX, prevY, point.X * sx + tx, point.Y * sy + ty);
                    prevX = point.X * sx + tx;
                    prevY = point.Y * sy + ty;
                }
                canvasPW.DrawPath(measurePaint, path);
            }

            measureTextBrush.Color = ColorTranslator.FromHtml("#FC92AF");
            if (vtiMeasureStartPoint.HasValue)
            {
                var point = vtiMeasureStartPoint.Value;
                DrawIcon(canvasPW, pointIcon, point, sx, sy, tx, ty);
            }
            if (vtiMeasureEndPoint.HasValue)
            {
                var point = vtiMeasureEndPoint.Value;
                DrawIcon(canvasPW, pointIcon, point, sx, sy, tx, ty);
            }

            if (measureMousePoint.HasValue)
            {
                var point = measureMousePoint.Value;
                DrawIcon(canvasPW, isPressMouse ? mousePressIcon : mouseIcon, point, sx, sy, tx, ty);
            }

            measureTextBrush.Color = Color.White;
            // measureMousePoint.Value is read without a check, so the VTI Start must have set the
            // cursor. The label follows the cursor until the start is placed, then stays on the
            // start, and each VTI point is labelled with the same text.
            if (!vtiMeasureStartPoint.HasValue)
            {
                var measurePoint = measureMousePoint.Value;
                var label_x = (measurePoint.X + 3) * sx + tx;
                var label_y = (measurePoint.Y - 5 - measureText.Size) * sy + ty;
                canvasPW.DrawString("EDV", measureText, measureTextBrush, label_x, label_y);
            }
            else
            {
                var measurePoint = vtiMeasureStartPoint.Value;
                var label_x = (measurePoint.X + 3) * sx + tx;
                var label_y = (measurePoint.Y - 5 - measureText.Size) * sy + ty;
                canvasPW.DrawString("EDV", measureText, measureTextBrush, label_x, label_y);
            }

            // The label of the pending end point follows the cursor only once the cursor is more
            // than 40 px from the start.
            if (!vtiMeasureEndPoint.HasValue && vtiMeasureStartPoint.HasValue)
            {
                var measurePoint = measureMousePoint.Value;
                var beforePoint = vtiMeasureStartPoint.Value;
                var distanceForLabel = Math.Sqrt((measurePoint.X - beforePoint.X) * (measurePoint.X - beforePoint.X) + (measurePoint.Y - beforePoint.Y) * (measurePoint.Y - beforePoint.Y));
                if (distanceForLabel > 40)
                {
                    var label_x = (measurePoint.X + 3) * sx + tx;
                    var label_y = (measurePoint.Y - 5 - measureText.Size) * sy + ty;
                    canvasPW.DrawString("EDV", measureText, measureTextBrush, label_x, label_y);
                }
            }

            if (vtiMeasureEndPoint.HasValue)
            {
                var measurePoint = vtiMeasureEndPoint.Value;
                var label_x = (measurePoint.X + 3) * sx + tx;
                var label_y = (measurePoint.Y - 5 - measureText.Size) * sy + ty;
                canvasPW.DrawString("EDV", measureText, measureTextBrush, label_x, label_y);
            }

            measureTextBrush.Color = Color.Yellow;

            float vti = 0;
            // The value comes from LibManager, which received every trace point during Move. An
            // exact 0 prints as a blank.
            if (vtiMeasureStartPoint.HasValue && vtiMeasurePoints.Count > 0 && vtiMeasureEndPoint.HasValue)
            {
                vti = LibManager.libLelGetParam((int)FeatureSceneType.SCENE_PW_VTI, (int)LelParam.PW_VTI_VALUE);
                canvasPW.DrawString("VTI: " + (vti == 0 ? "" : string.Format(CultureInfo.InvariantCulture, "{0:F2}cm", vti)),
               pwPaint, pwPaintBrush, canvasWidth / 2, canvasHeight - 100);
            }


        }

        /// <summary>
        /// Draws the PS and ED markers, yellow while selected, the cursor and the labels, and
        /// computes RI and S/D whenever PSV is non-zero.
        /// </summary>
        public void onDrawMeasureRPE(PaintEventArgs e, float[] matrixValues)
        {
            Graphics canvasPW = e.Graphics;

            float tx = 0; // 屏幕平移X
            float sx = 1; // 屏幕缩放比例X
            float ty = 0;
            float sy = 1;


            if (measurePSPoint.HasValue)
            {
                var measurePoint = measurePSPoint.Value;
                DrawIcon(canvasPW, isSelectedPSPoint ? yellowPointIcon : greenPointIcon, measurePoint, sx, sy, tx, ty);
            }

            if (riMeasureEDPoint.HasValue)
            {
                var point = riMeasureEDPoint.Value;
                DrawIcon(canvasPW, isSelectedEDPoint ? yellowPointIcon : bluePointIcon, point, sx, sy, tx, ty);
            }

            if (measureMousePoint.HasValue)
            {
                var point = measureMousePoint.Value;
                DrawIcon(canvasPW, isPressMouse ? mousePressIcon : mouseIcon, point, sx, sy, tx, ty);
            }
            measureTextBrush.Color = Color.White;
            if (measurePSPoint.HasValue)
            {
                var measurePoint = measurePSPoint.Value;
                var label_x = (measurePoint.X + 3) * sx + tx;
                var label_y = (measurePoint.Y - 5 - measureText.Size) * sy + ty;
                canvasPW.DrawString("PSV", measureText, measureTextBrush, label_x, label_y);
            }
            else
            {
                var measurePoint = measureMousePoint.Value;
                var label_x = (measurePoint.X + 3) * sx + tx;
                // Labels that follow the cursor sit 2 px higher than the pointer offset, while
                // labels of placed points use 5.
                var label_y = (measurePoint.Y - 2 - measureText.Size) * sy + ty;
                canvasPW.DrawString("PSV", measureText, measureTextBrush, label_x, label_y);
            }
            if (riMeasureEDPoint.HasValue)
            {
                var measurePoint = riMeasureEDPoint.Value;
                var label_x = (measurePoint.X + 3) * sx + tx;
                var label_y = (measurePoint.Y - 5 - measureText.Size) * sy + ty;
                canvasPW.DrawString("EDV", measureText, measureTextBrush, label_x, label_y);
            }
            else
            {
                if (measurePSPoint.HasValue)
                {
                    var measurePoint = measureMousePoint.Value;
                    var beforePoint = measurePSPoint.Value;
                    var distanceForLabel = Math.Sqrt((measurePoint.X - beforePoint.X) * (measurePoint.X - beforePoint.X) +
                        (measurePoint.Y - beforePoint.Y) * (measurePoint.Y - beforePoint.Y));
                    if (distanceForLabel > 40)
                    {
                        var label_x = (measurePoint.X + 3) * sx + tx;
                        var label_y = (measurePoint.Y - 2 - measureText.Size) * sy + ty;
                        canvasPW.DrawString("EDV", measureText, measureTextBrush, label_x, label_y);
                    }
                }
            }

            measureTextBrush.Color = Color.Yellow;

            float psv = 0;
            float edv = 0;

            if (measurePSPoint.HasValue)
            {
                var measurePoint = measurePSPoint.Value;
                var newMeasure_y = isReverse ? measurePoint.Y - baselineY : baselineY - measurePoint.Y;
                psv = newMeasure_y / pixelSpeedProportion;
            }

            if (riMeasureEDPoint.HasValue)
            {
                var measurePoint = riMeasureEDPoint.Value;
                var new_ED = isReverse ? measurePoint.Y - baselineY : baselineY - measurePoint.Y;
                edv = new_ED / pixelSpeedProportion;
            }
            // Nothing is printed until a PS point gives a non-zero velocity. S/D and RI stay blank
            // until EDV is non-zero as well.
            if (psv != 0)
            {
                float ri = 0; // 阻力指数
                float sd = 0; // 收缩比
                if (edv != 0)
                {
                    // With PSV 30 and EDV 10, RI = |20 / 30| ≈ 0.67 and S/D = 3.00. Both use
                    // absolute values, so a reversed baseline does not change their sign.
                    ri = Math.Abs((psv - edv) / psv);
                    sd = Math.Abs(psv / edv);
                }
                canvasPW.DrawString("PSV: " + (psv == 0 ? "" : string.Format(CultureInfo.InvariantCulture, "{0:F2}cm/s", psv)),
               pwPaint, pwPaintBrush, canvasWidth / 5, canvasHeight - 100);
                canvasPW.DrawString("EDV: " + (edv == 0 ? "" : string.Format(CultureInfo.InvariantCulture, "{0:F2}cm/s", edv)),
                pwPaint, pwPaintBrush, canvasWidth * 2 / 5, canvasHeight - 100);
                canvasPW.DrawString("S/D: " + (sd == 0 ? "" : string.Format(CultureInfo.InvariantCulture, "{0:F2}", sd)),
               pwPaint, pwPaintBrush, canvasWidth * 3 / 5, canvasHeight - 100);
                canvasPW.DrawString("RI: " + (ri == 0 ? "" : string.Format(CultureInfo.InvariantCulture, "{0:F2}", ri)),
               pwPaint, pwPaintBrush, canvasWidth * 4 / 5, canvasHeight - 100);
            }
        }

        /// <summary>
        /// Draws the E, DT and A markers, blue while selected, the cursor, the labels and the
        /// dashed E-to-DT line. It computes E, A, E/A, DT and the DT slope from the placed points
        /// on every paint.
        /// </summary>
        public void onDrawMeasureEARatio(PaintEventArgs e, float[] matrixValues)
        {
            Graphics canvasPW = e.Graphics;

            float tx = 0; // 屏幕平移X
            float sx = 1; // 屏幕缩放比例X
            float ty = 0;
            float sy = 1;

            if (EARatioMeasureStartPoint.HasValue)
            {
                var point = EARatioMeasureStartPoint.Value;
                DrawIcon(canvasPW, isSelectedEPoint ? bluePointIcon : greenPointIcon, point, sx, sy, tx, ty);
            }

            if (measureDTPoint.HasValue)
            {
                var point = measureDTPoint.Value;
                DrawIcon(canvasPW, isSelectedDTPoint ? bluePointIcon : yellowPointIcon, point, sx, sy, tx, ty);
            }

            if (EARatioMeasureAPoint.HasValue)
            {
                var point = EARatioMeasureAPoint.Value;
                DrawIcon(canvasPW, isSelectedAPoint ? bluePointIcon : greenPointIcon, point, sx, sy, tx, ty);
            }

            if (measureMousePoint.HasValue)
            {
                var point = measureMousePoint.Value;
                DrawIcon(canvasPW, isPressMouse ? mousePressIcon : mouseIcon, point, sx, sy, tx, ty);
            }

            // measureMousePoint.Value is read without a check, so the E/A Start must have set the
            // cursor before this draw.
            measureTextBrush.Color = Color.White;
            if (!EARatioMeasureStartPoint.HasValue)
            {
                var measurePoint = measureMousePoint.Value;
                var label_x = (measurePoint.X + 3) * sx + tx;
                var label_y = (measurePoint.Y - 5 - measureText.Size) * sy + ty;
                measureTextBrush.Color = Color.LimeGreen;
                canvasPW.DrawString("E", measureText, measureTextBrush, label_x, label_y);
            }
            else
            {
                var measurePoint = EARatioMeasureStartPoint.Value;
                var label_x = (measurePoint.X + 3) * sx + tx;
                var label_y = (measurePoint.Y - 5 - measureText.Size) * sy + ty;
                measureTextBrush.Color = Color.LimeGreen;
                canvasPW.DrawString("E", measureText, measureTextBrush, label_x, label_y);
            }

            if (EARatioMeasureStartPoint.HasValue && !measureDTPoint.HasValue)
            {
                var measurePoint = EARatioMeasureStartPoint.Value;
                var movePoint = measureMousePoint.Value;
                var distanceForLabel = Math.Sqrt((movePoint.X - measurePoint.X) * (movePoint.X - measurePoint.X) +
                        (movePoint.Y - measurePoint.Y) * (movePoint.Y - measurePoint.Y));
                if (distanceForLabel > 40)
                {
                    var label_x = (movePoint.X + 3) * sx + tx;
                    var label_y = (movePoint.Y - 5 - measureText.Size) * sy + ty;
                    measureTextBrush.Color = Color.Yellow;
                    canvasPW.DrawString("DT", measureText, measureTextBrush, label_x, label_y);
                }
            }
            else if (measureDTPoint.HasValue && !EARatioMeasureAPoint.HasValue)
            {
                var measurePoint = measureDTPoint.Value;
                var movePoint = measureMousePoint.Value;
                var distanceForLabel = Math.Sqrt((movePoint.X - measurePoint.X) * (movePoint.X - measurePoint.X) +
                        (movePoint.Y - measurePoint.Y) * (movePoint.Y - measurePoint.Y));
                if (distanceForLabel > 40)
                {
                    var label_x = (movePoint.X + 3) * sx + tx;
                    var label_y = (movePoint.Y - 5 - measureText.Size) * sy + ty;
                    measureTextBrush.Color = Color.LimeGreen;
                    canvasPW.DrawString("A", measureText, measureTextBrush, label_x, label_y);
                }
            }

            if (measureDTPoint.HasValue)
            {
                var measurePoint = measureDTPoint.Value;
                var label_x = (measurePoint.X + 3) * sx + tx;
                var label_y = (measurePoint.Y - 5 - measureText.Size) * sy + ty;
                measureTextBrush.Color = Color.Yellow;
                canvasPW.DrawString("DT", measureText, measureTextBrush, label_x, label_y);
            }
            if (EARatioMeasureAPoint.HasValue)
            {
                var measurePoint = EARatioMeasureAPoint.Value;
                var label_x = (measurePoint.X + 3) * sx + tx;
                var label_y = (measurePoint.Y - 5 - measureText.Size) * sy + ty;
                measureTextBrush.Color = Color.LimeGreen;
                canvasPW.DrawString("A", measureText, measureTextBrush, label_x, label_y);
            }

            // The dashed line runs from E to the cursor until DT is placed, then from E to DT. It
            // uses raw point coordinates, which match the transformed ones because the transform
            // is the identity.
            if (EARatioMeasureStartPoint.HasValue && !measureDTPoint.HasValue)
            {
                var startPoint = EARatioMeasureStartPoint.Value;
                var endPoint = measureMousePoint.Value;
                mPathEDT.Reset();
                mPathEDT.StartFigure();
                mPathEDT.AddLine(startPoint.X, startPoint.Y, endPoint.X, endPoint.Y);
                canvasPW.DrawPath(paintDash, mPathEDT);
            }
            else if (EARatioMeasureStartPoint.HasValue && measureDTPoint.HasValue)
            {
                var startPoint = EARatioMeasureStartPoint.Value;
                var endPoint = measureDTPoint.Value;
                mPathEDT.Reset();
                mPathEDT.StartFigure();
                mPathEDT.AddLine(startPoint.X, startPoint.Y, endPoint.X, endPoint.Y);
                canvasPW.DrawPath(paintDash, mPathEDT);
            }

            measureTextBrush.Color = Color.Yellow;

            float E = 0;
            float A = 0;
            float EA = 0;
            float DT = 0;
            float DTSlope = 0;

            if (EARatioMeasureStartPoint.HasValue)
            {
                var measurePoint = EARatioMeasureStartPoint.Value;
                // E and A use the same baseline formula as the other velocities, so E 150 px above
                // a baseline of 400 with a proportion of 5 is 30 cm/s.
                var newMeasure_y = isReverse ? measurePoint.Y - baselineY : baselineY - measurePoint.Y;
                E = newMeasure_y / pixelSpeedProportion;
            }
            if (EARatioMeasureAPoint.HasValue)
            {
                var measurePoint = EARatioMeasureAPoint.Value;
                var new_A = isReverse ? measurePoint.Y - baselineY : baselineY - measurePoint.Y;
                A = new_A / pixelSpeedProportion;
            }
            // E 60 and A 40 give an E/A ratio of 1.50. An E or A of exactly 0 leaves the ratio
            // blank.
            if (E != 0 && A != 0)
            {
                EA = (E / A);
            }
            if (EARatioMeasureStartPoint.HasValue && measureDTPoint.HasValue)
            {
                var start = EARatioMeasureStartPoint.Value;
                var end = measureDTPoint.Value;
                // The X gap is scaled from canvas to buffer pixels and divided by pwFPS. A gap of
                // 90 on a 900 px canvas with a 900 px buffer is 90, and with a divisor of 444 that
                // is about 0.2027 s, printed as 202.70 ms.
                var dis = Math.Abs(end.X - start.X);
                var realDis = dis / canvasWidth * bitmapBuffer_width;
                DT = realDis / pwFPS;
            }

            if (E != 0 && DT != 0)
            {
                // With E 60 and DT 0.2027 s, the slope is about 296.0.
                DTSlope = E / DT;
            }

            // pwPaintBrush is shared with the other draw methods. It is left yellow after this
            // method, and the others draw with that colour without setting it.
            pwPaintBrush.Color = Color.LimeGreen;
            canvasPW.DrawString("E Val: " + (E == 0 ? "" : string.Format(CultureInfo.InvariantCulture, "{0:F2} cm/s", E)),
               pwPaint, pwPaintBrush, canvasWidth * 2 / 5, canvasHeight - 120);
            canvasPW.DrawString("A Val: " + (A == 0 ? "" : string.Format(CultureInfo.InvariantCulture, "{0:F2} cm/s", A)),
               pwPaint, pwPaintBrush, canvasWidth * 3 / 5, canvasHeight - 120);
            canvasPW.DrawString("E/A Ratio: " + (EA == 0 ? "" : string.Format(CultureInfo.InvariantCulture, "{0:F2}", EA)),
               pwPaint, pwPaintBrush, canvasWidth * 4 / 5, canvasHeight - 120);

            pwPaintBrush.Color = Color.Yellow;
            // DT is held in seconds and printed in milliseconds.
            canvasPW.DrawString("DT: " + (DT == 0 ? "" : string.Format(CultureInfo.InvariantCulture, "{0:F2} ms", DT * 1000)),
               pwPaint, pwPaintBrush, canvasWidth * 2 / 5, canvasHeight - 100);
            canvasPW.DrawString("DT Slope: " + (DTSlope == 0 ? "" : string.Format(CultureInfo.InvariantCulture, "{0:F2} cm/s²", DTSlope)),
               pwPaint, pwPaintBrush, canvasWidth * 3 / 5, canvasHeight - 100);
        }

        /// <summary>
        /// Paints the HR caliper, with its period lines, handles, mid ball and T and HR text. In M
        /// mode it also paints each enabled vertical line's mid ball and length, the dashed marker
        /// for the line being held, and the delete icon while a deletion is armed. The lengths are
        /// computed here and cached for the report getters.
        /// </summary>
        public void OnDraw(PaintEventArgs e, float[] matrixValues, double cmPerPx, int imageHeightPx)
        {
            Graphics canvasPW = e.Graphics;

            float tx = 0; // 屏幕平移X
            float sx = 1; // 屏幕缩放比例X
            float ty = 0;
            float sy = 1;

            float pointTop1_x = pointTop1.X * sx + tx;
            float pointTop1_y = pointTop1.Y * sy + ty;
            float pointBottom1_x = pointBottom1.X * sx + tx;
            float pointBottom1_y = pointBottom1.Y * sy + ty;

            float pointTop2_x = pointTop2.X * sx + tx;
            float pointTop2_y = pointTop2.Y * sy + ty;
            float pointBottom2_x = pointBottom2.X * sx + tx;
            float pointBottom2_y = pointBottom2.Y * sy + ty;

            double measure_x = point2.X - point1.X;

            double measure_y = point2.Y - point1.Y;

            // A new dashed pen replaces the one from Init on every paint, and the old one is
            // released. The width and colour changes made below for the vertical dash line stay
            // on this pen only.
            paint.Dispose();
            paint = new Pen(Color.LimeGreen, 3);
            paint.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
            paint.DashPattern = new float[] { 3f, 3f };
            paint.DashOffset = 0;

            // 周期线
            mPath.Reset();
            mPath.StartFigure();
            mPath.AddLine(pointTop1_x, pointTop1_y, pointBottom1_x, pointBottom1_y);
            canvasPW.DrawPath(paint, mPath);

            //心跳周期（左边终点）
            mPath.Reset();
            mPath.StartFigure();
            mPath.AddLine(pointTop2_x, pointTop2_y, pointBottom2_x, pointBottom2_y);
            canvasPW.DrawPath(paint, mPath);

            timeTextBrush.Color = Color.LimeGreen;
            // 时间线
            canvasPW.DrawString("T = " + String.Format(CultureInfo.InvariantCulture, "{0:F2}", T) + " s",
                timeText, timeTextBrush, 70, canvasHeight - 100);
            
            // 心率
            canvasPW.DrawString("HR = " + String.Format(CultureInfo.InvariantCulture, "{0:F2}", hearRate) + " bpm",
                timeText, timeTextBrush, 70 + canvasWidth / 2, canvasHeight - 100);

            // Handles 0 and 1 are always drawn, offset by half the icon size to centre them.
            // Handles 2 to 5 are drawn only in M mode and only for enabled lines, so the offset
            // they get there is the only one that matters.
            foreach (PlusIcons icon in plusIcons)
            {
                float iconX = icon.GetX() * sx + tx;
                float iconY = icon.GetY() * sy + ty;
                if (icon.GetID() == 2 || icon.GetID() == 3 || icon.GetID() == 4 || icon.GetID() == 5)
                {
                    if (mode == EnumMode.MODE_M)
                    {
                        iconX = iconX - plusIcons[2].GetWidthOfBall() / 2; //都一样大
                        iconY = iconY - plusIcons[2].GetWidthOfBall() / 2;
                    }
                }
                else
                {
                    iconX = iconX - plusIcons[0].GetWidthOfBall() / 2; //都一样大
                    iconY = iconY - plusIcons[0].GetWidthOfBall() / 2;
                }

                if (mode == EnumMode.MODE_M)
                {
                    if (icon.GetID() == 4 || icon.GetID() == 5)
                    {
                        if (secondVerticalOn)
                            canvasPW.DrawImage(icon.GetBitmap(), iconX, iconY, iconSize * sx, iconSize * sy);
                    }

                    if (icon.GetID() == 2 || icon.GetID() == 3)
                    {
                        if (firstVerticalOn)
                            canvasPW.DrawImage(icon.GetBitmap(), iconX, iconY, iconSize * sx, iconSize * sy);
                    }

                    if (icon.GetID() == 0 || icon.GetID() == 1)
                    {
                        canvasPW.DrawImage(icon.GetBitmap(), iconX, iconY, iconSize * sx, iconSize * sy);
                    }
                }
                else
                {
                    if (icon.GetID() == 2 || icon.GetID() == 3 || icon.GetID() == 4 || icon.GetID() == 5)
                    {
                        continue;
                    }
                    canvasPW.DrawImage(icon.GetBitmap(), iconX, iconY, iconSize * sx, iconSize * sy);
                }
            }
            // midBall is drawn from pointMid, centred by half the shared icon size.
            float dx = pointMid.X * sx + tx;//中点相对于图像的位置
            float dy = pointMid.Y * sy + ty;
            dx = dx - midBall.GetWidthOfBall() / 2;
            dy = dy - midBall.GetWidthOfBall() / 2;
            canvasPW.DrawImage(midBall.GetBitmap(), dx, dy, iconSize * sx, iconSize * sy);


            if (mode == EnumMode.MODE_M)
            {
                //垂直测量（第一组）
                if (firstVerticalOn)
                {
                    measure_x = point1_v.X - point2_v.X;
                    measure_y = point1_v.Y - point2_v.Y;
                    // The pixel length is scaled by imageHeightPx / canvasHeight and then by
                    // cmPerPx. Ends 225 px apart on a 900 px canvas with a 512 px image and 0.02
                    // cm per px give 225 × 0.5689 × 0.02 = 2.560 cm.
                    MVerticalMeasure = Math.Sqrt(Math.Pow(measure_x, 2) + Math.Pow(measure_y, 2))
                        * ((double)imageHeightPx / canvasHeight) * cmPerPx;
                    string str = string.Format(CultureInfo.InvariantCulture, "{0:F3}", MVerticalMeasure);
                    timeTextBrush.Color = Color.Yellow;
                    canvasPW.DrawString("Distance " + str + "cm", timeText, timeTextBrush, 70 + canvasWidth * 3 / 4, canvasHeight - 100);
                    dx = pointMid_v.X * sx + tx;
                    dy = pointMid_v.Y * sy + ty;
                    dx = dx - midBall_v.GetWidthOfBall() / 2;
                    dy = dy - midBall_v.GetWidthOfBall() / 2;
                    canvasPW.DrawImage(midBall_v.GetBitmap(), dx, dy, iconSize * sx, iconSize * sy);
                }

                //垂直测量（第二组）
                if (secondVerticalOn)
                {
                    measure_x = point1_v2.X - point2_v2.X;
                    measure_y = point1_v2.Y - point2_v2.Y;
                    MVerticalMeasure2 = Math.Sqrt(Math.Pow(measure_x, 2) + Math.Pow(measure_y, 2))
                        * ((double)imageHeightPx / canvasHeight) * cmPerPx;
                    string str2 = string.Format(CultureInfo.InvariantCulture, "{0:F3}", MVerticalMeasure2);
                    timeTextBrush.Color = Color.Magenta;
                    // The second distance is printed 30 px above the first, in magenta, so the two
                    // readouts do not overlap.
                    canvasPW.DrawString("Distance " + str2 + "cm", timeText, timeTextBrush, 70 + canvasWidth * 3 / 4, canvasHeight - 130);
                    dx = pointMid_v2.X * sx + tx;
                    dy = pointMid_v2.Y * sy + ty;
                    dx = dx - midBall_v2.GetWidthOfBall() / 2;
                    dy = dy - midBall_v2.GetWidthOfBall() / 2;
                    canvasPW.DrawImage(midBall_v2.GetBitmap(), dx, dy, iconSize * sx, iconSize * sy);
                }




                //垂直测量线标记（虚线）
                paint.Width = 1;
                // These defaults are used only when neither line is held. dy here is the Y of
                // whichever mid ball was drawn last.
                float x1 = pointMid_v.X;
                float y1 = dy - midBall_v.GetWidthOfBall();
                float x2 = pointMid_v.X;
                float y2 = point1_v.Y + midBall_v.GetWidthOfBall();

                if (isSecondVerticalLine)
                {
                    paint.Color = Color.Magenta;
                    x1 = point1_v2.X;
                    y1 = point1_v2.Y;
                    x2 = point2_v2.X;
                    y2 = point2_v2.Y;
                }

                // Checked after the second line, so the first line wins if both flags are set.
                if (isFirstVerticalLine)
                {
                    paint.Color = Color.Yellow;
                    x1 = point1_v.X;
                    y1 = point1_v.Y;
                    x2 = point2_v.X;
                    y2 = point2_v.Y;
                }


                mPathDash.Reset();
                mPathDash.StartFigure();
                mPathDash.AddLine(x1, y1, x2, y2);

                if (isShowDashline)
                {
                    canvasPW.DrawPath(paint, mPathDash);
                }

                // The delete icon is drawn only while a deletion is armed, and it follows the top
                // handle of the chosen line.
                if (canDeleteFirst || canDeleteSecond)
                {
                    if (deleteLineID == 0)
                    {
                        deleteBall.SetX(plusIcons[2].GetX());
                        // Placed 10 px above the chosen line's top handle, which is also the spot
                        // where the next press is tested for deletion.
                        deleteBall.SetY(plusIcons[2].GetY() - 10);
                    }
                    else if (deleteLineID == 1)
                    {
                        deleteBall.SetX(plusIcons[4].GetX());
                        deleteBall.SetY(plusIcons[4].GetY() - 10);
                    }

                    pointDelete.X = deleteBall.GetX();
                    pointDelete.Y = deleteBall.GetY();

                    var pointDelete_x = pointDelete.X * sx + tx;
                    var pointDelete_y = pointDelete.Y * sy + ty;

                    pointDelete_x = pointDelete_x - deleteBall.GetWidthOfBall() / 2;
                    pointDelete_y = pointDelete_y - deleteBall.GetWidthOfBall() / 2;

                    canvasPW.DrawImage(deleteBall.GetBitmap(), pointDelete_x, pointDelete_y, iconSize * sx, iconSize * sy);
                }
            }
        }

        /// <summary>
        /// Routes mouse input by motion and measureType. Down records the press and, in HR mode,
        /// picks what to drag in this order: HR handles, HR mid ball, then the vertical handles and
        /// mid balls. Move applies that drag, or in the other modes moves the cursor and any
        /// selected point or trace. Up places, removes or selects points for presses of 100 ms or
        /// less. Returns true when an HR or vertical-line mode is active after the event.
        /// </summary>
        public bool OnTouchEvent(MouseEventArgs e, AppConstant.MotionEvent motion, float[] matrixValues)
        {
            float tx = 0;
            float sx = 1;
            float ty = 0;
            float sy = 1;
            int px = e.X;
            // HR hit tests use this fixed row instead of e.Y, while vertical-line tests use
            // mouseY.
            int py = (int)canvasInitY;
            int mouseX = e.X;
            int mouseY = e.Y;
            switch (motion)
            {
                case AppConstant.MotionEvent.Down:
                    touchMode = TouchMode.NONE;
                    touchMode_v = TouchMode.NONE;
                    touchDownTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                    isPressMouse = true;
                    touchDownPoint = new PointF(e.X, e.Y);

                    // In PW mode every press sets DRAG, hit or not, and Up does not reset it, so
                    // the return value stays true for PW-mode events after the first press. With
                    // no hit, balID stays -1 and Move leaves the caliper alone.
                    if (mode == EnumMode.MODE_PW)
                    {
                        touchMode = TouchMode.DRAG;
                    }

                    if (measureType == PWMeasureViewType.HR)
                    {
                        // -1 means no handle. A hit below replaces it with the handle's id.
                        balID = -1;
                        if (mode == EnumMode.MODE_PW)
                        {
                            foreach (PlusIcons icon in plusIcons)
                            {
                                if (icon.GetID() == 0 || icon.GetID() == 1)
                                {
                                    float x = icon.GetX() * sx + tx;
                                    float y = icon.GetY() * sy + ty;
                                    double disx = x - px;
                                    double disy = y - py;
                                    double dis = Math.Sqrt(Math.Pow(disx, 2) + Math.Pow(disy, 2));
                                    // The hit radius is three ball widths, 60 px at the iconSize
                                    // of 20 set by StartMeasure. Y is compared against
                                    // canvasInitY, so the pointer's height does not matter.
                                    if (dis < icon.GetWidthOfBall() * 3)
                                    {
                                        balID = icon.GetID();
                                        touchMode = TouchMode.DRAG;
                                        mMotionDownX = px;
                                        mMotionDownY = py;
                                        mScrollX = icon.GetX();
                                        mScrollY = icon.GetY();
                                        break;
                                    }
                                }
                            }

                            float dx = pointMid.X * sx + tx;
                            float dy = pointMid.Y * sy + ty;
                            double disMidX = dx - px;
                            double disMidY = dy - py;
                            double disMid = Math.Sqrt(Math.Pow(disMidX, 2) + Math.Pow(disMidY, 2));
                            // Tested after the handles, so in PW mode a press within range of both
                            // the mid ball and a handle moves the whole caliper.
                            if (disMid < midBall.GetWidthOfBall() * 2)
                            {
                                touchMode = TouchMode.MOVE;
                                mMotionDownX = px;
                                mMotionDownY = py;
                                mScrollX = pointMid.X;
                                mScrollY = pointMid.Y;
                            }
                        }

                        if (mode == EnumMode.MODE_M)
                        {
                            foreach (PlusIcons icon in plusIcons)
                            {
                                if (icon.GetID() == 0 || icon.GetID() == 1)
                                {
                                    float x = icon.GetX() * sx + tx;
                                    float y = icon.GetY() * sy + ty;
                                    double disx = x - px;
                                    double disy = y - py;
                                    double dis = Math.Sqrt(Math.Pow(disx, 2) + Math.Pow(disy, 2));
                                    if (dis < icon.GetWidthOfBall() * 3)
                                    {
                                        balID = icon.GetID();
                                        touchMode = TouchMode.DRAG;
                                        mMotionDownX = px;
                                        mMotionDownY = py;
                                        mScrollX = icon.GetX();
                                        mScrollY = icon.GetY();
                                        break;
                                    }
                                }
                            }

                            // This break leaves the switch, not a loop, so in M mode a handle hit
                            // skips the mid-ball and vertical-line tests.
                            if (touchMode == TouchMode.DRAG)
                            {
                                break;
                            }

                            float dx = pointMid.X * sx + tx;
                            float dy = pointMid.Y * sy + ty;
                            double disMidX = dx - px;
                            double disMidY = dy - py;
                            double disMid = Math.Sqrt(Math.Pow(disMidX, 2) + Math.Pow(disMidY, 2));
                            // In M mode the mid ball's radius is 1.5 widths, tighter than the 2
                            // widths used in PW mode.
                            if (disMid < midBall.GetWidthOfBall() * 1.5)
                            {
                                touchMode = TouchMode.MOVE;
                                mMotionDownX = px;
                                mMotionDownY = py;
                                mScrollX = pointMid.X;
                                mScrollY = pointMid.Y;
                            }

                            if (touchMode == TouchMode.MOVE)
                            {
                                break;
                            }

                            //单独处理垂直线1
                            if (firstVerticalOn)
                            {
                                // Vertical handles are tested against the real pointer position,
                                // and the first loop hit breaks out with that handle.
                                foreach (PlusIcons icon in plusIcons)
                                {
                                    if (icon.GetID() == 2 || icon.GetID() == 3)
                                    {
                                        float x = icon.GetX() * sx + tx;
                                        float y = icon.GetY() * sy + ty;
                                        double disx = x - mouseX;
                                        double disy = y - mouseY;
                                        double dis = Math.Sqrt(Math.Pow(disx, 2) + Math.Pow(disy, 2));
                                        // Only the top handle, id 2, is tested for deletion. Any
                                        // press that reaches this test disarms deletion, and a hit
                                        // also turns the line off while going on to start a drag
                                        // below.
                                        if (canDeleteFirst && icon.GetID() == 2)
                                        {
                                            if (dis < icon.GetWidthOfBall() * 3)
                                            {
                                                //触发删除操作
                                                deleteBall.SetDeleteBitmap("Probe_API.Resources.delete_icon_2.png");
                                                canDeleteFirst = false;
                                                firstVerticalOn = false;
                                            }
                                            else
                                            {
                                                // 不进行删除操作
                                                canDeleteFirst = false;
                                            }
                                        }
                                        // Starts dragging this end. The marker flags make OnDraw
                                        // show the yellow dashed line while the press lasts.
                                        if (dis < icon.GetWidthOfBall() * 3)
                                        {

                                            isSecondVerticalLine = false;
                                            isFirstVerticalLine = true;
                                            isShowDashline = true;
                                            balID = icon.GetID();
                                            touchMode_v = TouchMode.DRAG;
                                            mMotionDownX = mouseX;
                                            mMotionDownY = mouseY;
                                            mScrollX = icon.GetX();
                                            mScrollY = icon.GetY();
                                            break;
                                        }
                                    }
                                }

                                // Tested after the handles, so a press near both the mid ball and
                                // a handle becomes a whole-line MOVE while balID still names the
                                // handle.
                                float dx_v = pointMid_v.X * sx + tx;
                                float dy_v = pointMid_v.Y * sy + ty;
                                double disx_v = dx_v - mouseX;
                                double disy_v = dy_v - mouseY;
                                double dis_v = Math.Sqrt(Math.Pow(disx_v, 2) + Math.Pow(disy_v, 2));
                                if (dis_v < midBall_v.GetWidthOfBall() * 3)
                                {

                                    isSecondVerticalLine = false;
                                    isFirstVerticalLine = true;
                                    isShowDashline = true;
                                    touchMode_v = TouchMode.MOVE;
                                    mMotionDownX = mouseX;
                                    mMotionDownY = mouseY;
                                    mScrollX = pointMid_v.X;
                                    mScrollY = pointMid_v.Y;
                                }
                            }
                            else
                            {
                                isFirstVerticalLine = false;
                            }

                            //单独处理垂直线2
                            if (secondVerticalOn)
                            {
                                // Tested after the first line, so when both lines are hit the
                                // second line's flags win.
                                foreach (PlusIcons icon in plusIcons)
                                {
                                    if (icon.GetID() == 4 || icon.GetID() == 5)
                                    {
                                        float x = icon.GetX() * sx + tx;
                                        float y = icon.GetY() * sy + ty;
                                        double disx = x - mouseX;
                                        double disy = y - mouseY;
                                        double dis = Math.Sqrt(Math.Pow(disx, 2) + Math.Pow(disy, 2));
                                        if (canDeleteSecond && icon.GetID() == 4)
                                        {
                                            if (dis < icon.GetWidthOfBall() * 3)
                                            {
                                                //触发删除操作
                                                deleteBall.SetDeleteBitmap("Probe_API.Resources.delete_icon_2.png");
                                                canDeleteSecond = false;
                                                secondVerticalOn = false;
                                            }
                                            else
                                            {
                                                // 不进行删除操作
                                                canDeleteSecond = false;
                                            }
                                        }
                                        if (dis < icon.GetWidthOfBall() * 3)
                                        {
                                            isFirstVerticalLine = false;
                                            isSecondVerticalLine = true;
                                            isShowDashline = true;
                                            balID = icon.GetID();
                                            touchMode_v = TouchMode.DRAG;
                                            mMotionDownX = mouseX;
                                            mMotionDownY = mouseY;
                                            mScrollX = icon.GetX();
                                            mScrollY = icon.GetY();
                                            break;
                                        }
                                    }
                                }

                                float dx_v2 = pointMid_v2.X * sx + tx;
                                float dy_v2 = pointMid_v2.Y * sy + ty;
                                double disx_v2 = dx_v2 - mouseX;
                                double disy_v2 = dy_v2 - mouseY;
                                double dis_v2 = Math.Sqrt(Math.Pow(disx_v2, 2) + Math.Pow(disy_v2, 2));
                                if (dis_v2 < midBall_v2.GetWidthOfBall() * 3)
                                {
                                    isFirstVerticalLine = false;
                                    isSecondVerticalLine = true;
                                    isShowDashline = true;
                                    touchMode_v = TouchMode.MOVE;
                                    mMotionDownX = mouseX;
                                    mMotionDownY = mouseY;
                                    mScrollX = pointMid_v2.X;
                                    mScrollY = pointMid_v2.Y;
                                }
                            }
                            else
                            {
                                isSecondVerticalLine = false;
                            }
                        }
                    }
                    // Presses in the PI, RI, VTI and E/A modes only record the time, position and
                    // press state set above.
                    break;

                case AppConstant.MotionEvent.Move:
                    if (measureType == PWMeasureViewType.HR)
                    {
                        if (touchMode == TouchMode.MOVE)
                        {
                            // With a fixed py, y stays at the mid point's Y and move_y is 0, so
                            // the caliper only slides sideways.
                            var x = mScrollX + (px - mMotionDownX) / sx;
                            var y = mScrollY + (py - mMotionDownY) / sy;

                            // 中点测量区域平移
                            var move_x = x - pointMid.X;
                            var move_y = y - pointMid.Y;

                            // The shift is clamped so both ends stay within 0 to canvasWidth. Ends
                            // at 300 and 400 on a 900 px canvas dragged by 600 are limited to 500,
                            // ending at 800 and 900.
                            if (point1.X + move_x < (0 - tx) / sx) move_x = (0 - tx) / sx - point1.X;
                            else if (point1.X + move_x > (canvasWidth - tx) / sx) move_x = (canvasWidth - tx) / sx - point1.X;

                            if (point2.X + move_x < (0 - tx) / sx) move_x = (0 - tx) / sx - point2.X;
                            else if (point2.X + move_x > (canvasWidth - tx) / sx) move_x = (canvasWidth - tx) / sx - point2.X;

                            foreach (PlusIcons icon in plusIcons)
                            {
                                if (icon.GetID() == 0 || icon.GetID() == 1)
                                {
                                    icon.SetX((int)(icon.GetX() + move_x));
                                    icon.SetY((int)(icon.GetY() + move_y));
                                }
                            }

                            // The points are read back from the icons because the icons hold the
                            // moved values.
                            point1.X = plusIcons[0].GetX();
                            point1.Y = plusIcons[0].GetY();
                            point2.X = plusIcons[1].GetX();
                            point2.Y = plusIcons[1].GetY();
                            pointMid.X = (point1.X + point2.X) / 2;
                            pointMid.Y = (point1.Y + point2.Y) / 2;

                            pointTop1.X = pointBottom1.X = point1.X;
                            pointTop2.X = pointBottom2.X = point2.X;
                        }
                        else if (touchMode == TouchMode.DRAG)
                        {
                            if (balID > -1)
                            { //一条测量线
                                var x = mScrollX + (px - mMotionDownX) / sx;
                                var y = mScrollY + (py - mMotionDownY) / sy;

                                // Only X is clamped to the canvas. Y comes from the fixed row, so
                                // it does not change.
                                if (x * sx + tx < 0)
                                {
                                    x = (-tx / sx);
                                }
                                else if (x * sx + tx > canvasWidth)
                                {
                                    x = ((canvasWidth - tx) / sx);
                                }
                                plusIcons[balID].SetX((int)x);
                                plusIcons[balID].SetY((int)y);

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
                                pointTop1.X = pointBottom1.X = point1.X;
                                pointTop2.X = pointBottom2.X = point2.X;

                                pointMid.X = (point1.X + point2.X) / 2;
                                pointMid.Y = (point1.Y + point2.Y) / 2;
                            }
                        }
                        else if (touchMode_v == TouchMode.MOVE)//整条垂直线平移操作
                        {
                            // Whole-line move. The line keeps its length, and both ends follow the
                            // mid ball's X.
                            var x = mScrollX + (mouseX - mMotionDownX) / sx;
                            var y = mScrollY + (mouseY - mMotionDownY) / sy;

                            if (isSecondVerticalLine)
                            {
                                // 中垂直测量线平移
                                var move_xx = x - pointMid_v2.X;
                                var move_yy = y - pointMid_v2.Y;
                                // Only the first matching clamp in this chain is applied, keeping
                                // the top end at or below the canvas top or the bottom end at or
                                // above the canvas bottom.
                                if (point1_v2.Y + move_yy < (0 - ty) / sy) move_yy = (0 - ty) / sy - point1_v2.Y;
                                else if (point2_v2.Y + move_yy > (canvasHeight - ty) / sy) move_yy = (canvasHeight - ty) / sy - point2_v2.Y;
                                //限制上下移动边界
                                else if (point2_v2.Y + move_yy < 0) move_yy = 0 - point2_v2.Y;
                                else if (point1_v2.Y + move_yy > canvasHeight) move_yy = canvasHeight - point1_v2.Y;

                                if (point1_v2.X + move_xx < 0) move_xx = 0 - point1_v2.X;
                                else if (point1_v2.X + move_xx > canvasWidth) move_xx = canvasWidth - point1_v2.X;

                                midBall_v2.SetX((int)(midBall_v2.GetX() + move_xx));
                                midBall_v2.SetY((int)(midBall_v2.GetY() + move_yy));

                                pointMid_v2.X = midBall_v2.GetX();
                                pointMid_v2.Y = midBall_v2.GetY();

                                // Both ends take the mid ball's X, so the line stays vertical
                                // after the move.
                                point1_v2.X = point2_v2.X = midBall_v2.GetX();
                                point1_v2.Y = (int)(point1_v2.Y + move_yy);
                                point2_v2.Y = (int)(point2_v2.Y + move_yy);

                                plusIcons[4].SetX(point1_v2.X);
                                plusIcons[4].SetY(point1_v2.Y);
                                plusIcons[5].SetX(point2_v2.X);
                                plusIcons[5].SetY(point2_v2.Y);
                            }

                            if (isFirstVerticalLine)
                            {
                                // 中垂直测量线平移
                                var move_x = x - pointMid_v.X;
                                var move_y = y - pointMid_v.Y;
                                if (point1_v.Y + move_y < (0 - ty) / sy) move_y = (0 - ty) / sy - point1_v.Y;
                                else if (point2_v.Y + move_y > (canvasHeight - ty) / sy) move_y = (canvasHeight - ty) / sy - point2_v.Y;
                                //限制上下移动边界
                                else if (point2_v.Y + move_y < 0) move_y = 0 - point2_v.Y;
                                else if (point1_v.Y + move_y > canvasHeight) move_y = canvasHeight - point1_v.Y;

                                if (point1_v.X + move_x < 0) move_x = 0 - point1_v.X;
                                else if (point1_v.X + move_x > canvasWidth) move_x = canvasWidth - point1_v.X;

                                midBall_v.SetX((int)(midBall_v.GetX() + move_x));
                                midBall_v.SetY((int)(midBall_v.GetY() + move_y));

                                pointMid_v.X = midBall_v.GetX();
                                pointMid_v.Y = midBall_v.GetY();

                                point1_v.X = point2_v.X = midBall_v.GetX();
                                point1_v.Y = (int)(point1_v.Y + move_y);
                                point2_v.Y = (int)(point2_v.Y + move_y);

                                plusIcons[2].SetX(point1_v.X);
                                plusIcons[2].SetY(point1_v.Y);
                                plusIcons[3].SetX(point2_v.X);
                                plusIcons[3].SetY(point2_v.Y);
                            }
                        }
                        else if (touchMode_v == TouchMode.DRAG)
                        {
                            var x = mScrollX + (mouseX - mMotionDownX) / sx;
                            // mOffsetY is taken off on every move, so the dragged end sits that
                            // many pixels above where the pointer alone would put it.
                            var y = mScrollY + (mouseY - mMotionDownY) / sy - mOffsetY;

                            // 限制上下移动边界
                            if (y * sy + ty < 0) y = (0 - ty) / sy;
                            else if (y * sy + ty > canvasHeight) y = (canvasHeight - ty) / sy;

                            // Only Y is written. The end keeps its X, so the line stays vertical.
                            plusIcons[balID].SetY((int)y);

                            if (isSecondVerticalLine)
                            {
                                if (balID == 4)
                                {
                                    point1_v2.Y = plusIcons[balID].GetY();
                                }
                                else
                                {
                                    point2_v2.Y = plusIcons[balID].GetY();
                                }
                                // The mid point and mid ball are recomputed from the two ends so a
                                // later whole-line move starts from the middle.
                                pointMid_v2.X = (point1_v2.X + point2_v2.X) / 2;
                                pointMid_v2.Y = (point1_v2.Y + point2_v2.Y) / 2;
                                midBall_v2.SetX(pointMid_v2.X);
                                midBall_v2.SetY(pointMid_v2.Y);
                            }

                            if (isFirstVerticalLine)
                            {
                                if (balID == 2)
                                {
                                    point1_v.Y = plusIcons[balID].GetY();
                                }
                                else
                                {
                                    point2_v.Y = plusIcons[balID].GetY();
                                }
                                pointMid_v.X = (point1_v.X + point2_v.X) / 2;
                                pointMid_v.Y = (point1_v.Y + point2_v.Y) / 2;
                                midBall_v.SetX(pointMid_v.X);
                                midBall_v.SetY(pointMid_v.Y);
                            }

                        }
                        else dx_move++;
                        // Runs after every HR-mode Move, including vertical-line moves, so T and
                        // HR are up to date for the next OnDraw.
                        CalHeartRate();
                    }
                    else if (measureType == PWMeasureViewType.PI || measureType == PWMeasureViewType.RI
                        || measureType == PWMeasureViewType.VTI || measureType == PWMeasureViewType.EA_RATIO)
                    {
                        // Delta since the previous Down or Move, because touchDownPoint is
                        // overwritten at the end of each Move.
                        var move_x = (e.X - touchDownPoint.X) / sx;
                        var move_y = (e.Y - touchDownPoint.Y) / sy;

                        var currentMousePoint = measureMousePoint.Value;

                        // The cursor is clamped to 0 through canvas size minus 5. From (80, 80), a
                        // move of (-100, 20) gives (0, 100).
                        var newPoint_x = Math.Max(currentMousePoint.X + move_x, 0);
                        newPoint_x = Math.Min(newPoint_x, canvasWidth - 5);
                        var newPoint_y = Math.Max(currentMousePoint.Y + move_y, 0);
                        newPoint_y = Math.Min(newPoint_y, canvasHeight - 5);
                        measureMousePoint = new PointF(newPoint_x, newPoint_y);

                        if (measureType == PWMeasureViewType.RI)
                        {
                            if (isSelectedPSPoint)
                            {
                                if (measurePSPoint.HasValue)
                                {
                                    var currentPSPosition = measurePSPoint.Value;
                                    // A selected point moves by the same delta as the cursor but
                                    // is clamped to the full canvas, not to the size minus 5.
                                    newPoint_x = Math.Min(Math.Max(currentPSPosition.X + move_x, 0), canvasWidth);
                                    newPoint_y = Math.Min(Math.Max(currentPSPosition.Y + move_y, 0), canvasHeight);
                                    Console.WriteLine("VelvizoDEBUG measurePSPoint newX:" + newPoint_x.ToString() + "newY:" + newPoint_y.ToString());
                                    measurePSPoint = new PointF(newPoint_x, newPoint_y);
                                }
                            }
                            if (isSelectedEDPoint)
                            {
                                if (riMeasureEDPoint.HasValue)
                                {
                                    var currentEDVPosition = riMeasureEDPoint.Value;
                                    newPoint_x = Math.Min(Math.Max(currentEDVPosition.X + move_x, 0), canvasWidth);
                                    newPoint_y = Math.Min(Math.Max(currentEDVPosition.Y + move_y, 0), canvasHeight);
                                    riMeasureEDPoint = new PointF(newPoint_x, newPoint_y);
                                }
                            }
                        }
                        else if (measureType == PWMeasureViewType.PI)
                        {
                            // The first trace grows only between placing the start and placing
                            // PSV. Moving left of the start clears both traces.
                            if (piMeasureStartPoint.HasValue && !measurePSPoint.HasValue && !piMeasureDPoint.HasValue)
                            {
                                var startPoint = piMeasureStartPoint.Value;
                                var newMousePoint = measureMousePoint.Value;
                                var newPointX = newMousePoint.X;
                                if (newPointX < startPoint.X)
                                {
                                    piMeasureFirstPoints.Clear();
                                    piMeasureSecondPoints.Clear();
                                }
                                else
                                {
                                    // Drops points right of the cursor or in its integer column,
                                    // then appends the cursor, which keeps the list ascending.
                                    // With points at 101.2, 102.7 and 104.1 and the cursor at
                                    // 102.3, the last two go and 102.3 is added.
                                    piMeasureFirstPoints.RemoveAll(point => point.X > newPointX || (int)point.X == (int)newPointX);
                                    piMeasureFirstPoints.Add(new PointF(newPointX, newMousePoint.Y));
                                }
                            }
                            else if (piMeasureStartPoint.HasValue && measurePSPoint.HasValue && !piMeasureDPoint.HasValue)
                            {
                                // The second trace follows the same rule between placing PSV and
                                // placing D, measured from the PS point.
                                var psPoint = measurePSPoint.Value;
                                var newMousePoint = measureMousePoint.Value;
                                var newPointX = newMousePoint.X;
                                if (newPointX < psPoint.X)
                                {
                                    piMeasureSecondPoints.Clear();
                                }
                                else
                                {
                                    piMeasureSecondPoints.RemoveAll(point => point.X > newPointX || (int)point.X == (int)newPointX);
                                    piMeasureSecondPoints.Add(new PointF(newPointX, newMousePoint.Y));
                                }
                            }
                        }
                        else if (measureType == PWMeasureViewType.VTI)
                        {
                            if (vtiMeasureStartPoint.HasValue && !vtiMeasureEndPoint.HasValue)
                            {
                                var startPoint = vtiMeasureStartPoint.Value;
                                var newMousePoint = measureMousePoint.Value;
                                var newPointX = newMousePoint.X;
                                // Moving left of the start clears the trace and sets the library
                                // value back to 0.
                                if (newPointX < startPoint.X)
                                {
                                    vtiMeasurePoints.Clear();
                                    LibManager.libLelSetParam((int)FeatureSceneType.SCENE_PW_VTI, (int)LelParam.PW_VTI_VALUE, 0, (int)ImageParam.IMAGE_SINGLE);
                                }
                                else
                                {
                                    vtiMeasurePoints.RemoveAll(point => point.X > newPointX || (int)point.X == (int)newPointX);
                                    vtiMeasurePoints.Add(new PointF(newPointX, newMousePoint.Y));

                                    float[] tracePoint = { newPointX, newMousePoint.Y };
                                    // Each appended point goes to LibManager as a two-element X, Y
                                    // array. Points removed from the list are not sent.
                                    LibManager.libLelSetParamArray((int)FeatureSceneType.SCENE_PW_VTI_PAGE, (int)LelParam.PW_VTI_VALUE, tracePoint, tracePoint.Length);
                                }
                            }
                        }
                        else if (measureType == PWMeasureViewType.EA_RATIO)
                        {
                            if (isSelectedEPoint)
                            {
                                if (EARatioMeasureStartPoint.HasValue)
                                {
                                    var currentEPosition = EARatioMeasureStartPoint.Value;
                                    newPoint_x = Math.Min(Math.Max(currentEPosition.X + move_x, 0), canvasWidth);
                                    newPoint_y = Math.Min(Math.Max(currentEPosition.Y + move_y, 0), canvasHeight);
                                    EARatioMeasureStartPoint = new PointF(newPoint_x, newPoint_y);
                                }
                            }
                            // After E and before DT the cursor is held on the baseline row and
                            // cannot move left of E.
                            if (EARatioMeasureStartPoint.HasValue && !measureDTPoint.HasValue && !EARatioMeasureAPoint.HasValue)
                            {
                                var startPoint = EARatioMeasureStartPoint.Value;
                                var newMousePoint = measureMousePoint.Value;
                                var newPointX = Math.Max(newMousePoint.X, startPoint.X);
                                newPointX = Math.Min(newPointX, canvasWidth - 5);
                                measureMousePoint = new PointF(newPointX, baselineY);
                            }
                            else if (measureDTPoint.HasValue && measureDTPoint.HasValue && !EARatioMeasureAPoint.HasValue)
                            {
                                // After DT and before A the cursor cannot move left of DT. Its Y
                                // is newPoint_y, which is the clamped cursor Y, or the moved E
                                // point's Y when E is selected.
                                var dtPoint = measureDTPoint.Value;
                                var newMousePoint = measureMousePoint.Value;
                                var newPointX = Math.Max(newMousePoint.X, dtPoint.X);
                                newPointX = Math.Min(newPointX, canvasWidth - 5);
                                measureMousePoint = new PointF(newPointX, newPoint_y);
                            }
                            // Moving DT keeps it on the baseline and right of E, and the cursor is
                            // pulled back onto the baseline too.
                            if (isSelectedDTPoint)
                            {
                                if (measureDTPoint.HasValue)
                                {
                                    var currentDTPosition = measureDTPoint.Value;
                                    var EStartPosition = EARatioMeasureStartPoint.Value;
                                    var currentMovePosition = measureMousePoint.Value;
                                    newPoint_x = Math.Min(Math.Max(currentDTPosition.X + move_x, EStartPosition.X), canvasWidth);
                                    measureDTPoint = new PointF(newPoint_x, baselineY);

                                    var measurePointX = Math.Max(currentMovePosition.X, EStartPosition.X);
                                    measurePointX = Math.Min(measurePointX, canvasWidth - 5);
                                    measureMousePoint = new PointF(measurePointX, baselineY);
                                }
                            }
                            // A stays right of DT, and the cursor takes A's new Y.
                            if (isSelectedAPoint)
                            {
                                if (EARatioMeasureAPoint.HasValue)
                                {
                                    var currentDTPosition = measureDTPoint.Value;
                                    var currentAPosition = EARatioMeasureAPoint.Value;
                                    var currentMovePosition = measureMousePoint.Value;

                                    newPoint_x = Math.Min(Math.Max(currentAPosition.X + move_x, currentDTPosition.X), canvasWidth);
                                    newPoint_y = Math.Min(Math.Max(currentAPosition.Y + move_y, 0), canvasHeight);
                                    EARatioMeasureAPoint = new PointF(newPoint_x, newPoint_y);

                                    var measurePointX = Math.Max(currentMovePosition.X, currentDTPosition.X);
                                    measurePointX = Math.Min(measurePointX, canvasWidth - 5);
                                    measureMousePoint = new PointF(measurePointX, newPoint_y);
                                }
                            }
                        }
                    }

                    // Every Move overwrites the reference position, including Move events in HR
                    // mode where it is not read.
                    touchDownPoint.X = e.X;
                    touchDownPoint.Y = e.Y;
                    break;
                case AppConstant.MotionEvent.Up:
                    // Up clears the press and held-line flags even for a long press, so the dashed
                    // marker hides.
                    isPressMouse = false;
                    isShowDashline = false;
                    isSecondVerticalLine = false;
                    isFirstVerticalLine = false;

                    var touchDownDuration = DateTimeOffset.Now.ToUnixTimeMilliseconds() - touchDownTime;
                    // Presses longer than 100 ms only release the flags above and place nothing.
                    if (touchDownDuration > 100)
                    {
                        // long press action
                        break;
                    }
                    // Checked in priority order: a tap near D removes only D, near PSV removes
                    // PSV, D and the second trace, and near the start clears everything.
                    if (measureType == PWMeasureViewType.PI)
                    {
                        var newPoint = measureMousePoint;
                        if (piMeasureDPoint.HasValue && piMeasureSecondPoints.Count > 0 && IsNearPoint(piMeasureDPoint, newPoint))
                        {
                            piMeasureDPoint = null;
                        }
                        else if (measurePSPoint.HasValue && piMeasureFirstPoints.Count > 0 && IsNearPoint(measurePSPoint, newPoint))
                        {
                            piMeasureSecondPoints.Clear();
                            piMeasureDPoint = null;
                            measurePSPoint = null;
                        }
                        else if (piMeasureStartPoint.HasValue && IsNearPoint(piMeasureStartPoint, newPoint))
                        {
                            piMeasureStartPoint = null;
                            measurePSPoint = null;
                            piMeasureDPoint = null;
                            piMeasureFirstPoints.Clear();
                            piMeasureSecondPoints.Clear();
                        }
                        else
                        {
                            // Otherwise the next point is placed in order start, PSV, D. PSV needs
                            // a first trace and D a second, so a tap without the trace does
                            // nothing.
                            if (!piMeasureStartPoint.HasValue)
                            {
                                piMeasureStartPoint = newPoint;
                            }
                            else if (!measurePSPoint.HasValue && piMeasureFirstPoints.Count > 0)
                            {
                                measurePSPoint = newPoint;
                            }
                            else if (!piMeasureDPoint.HasValue && piMeasureSecondPoints.Count > 0)
                            {
                                piMeasureDPoint = newPoint;
                            }
                        }
                    }
                    else if (measureType == PWMeasureViewType.RI)
                    {
                        // The first two taps place PSV and then EDV at the cursor, with no trace
                        // needed.
                        if (!measurePSPoint.HasValue)
                        {
                            measurePSPoint = measureMousePoint;
                        }
                        else if (!riMeasureEDPoint.HasValue)
                        {
                            riMeasureEDPoint = measureMousePoint;
                        }
                        else if (IsNearPoint(measurePSPoint, measureMousePoint))
                        {
                            // Once both points exist, a tap within 50 px toggles that point's
                            // selection, checking PSV before EDV.
                            isSelectedPSPoint = !isSelectedPSPoint;
                            isSelectedEDPoint = false;
                        }
                        else if (IsNearPoint(riMeasureEDPoint, measureMousePoint))
                        {
                            isSelectedEDPoint = !isSelectedEDPoint;
                            isSelectedPSPoint = false;
                        }
                    }
                    else if (measureType == PWMeasureViewType.VTI)
                    {
                        // A tap near the end point removes it. A tap near the start clears the
                        // whole trace and sets the library value back to 0.
                        var newPoint = measureMousePoint;
                        if (vtiMeasureEndPoint.HasValue && vtiMeasurePoints.Count > 0 && IsNearPoint(vtiMeasureEndPoint, newPoint))
                        {
                            vtiMeasureEndPoint = null;
                        }
                        else if (vtiMeasureStartPoint.HasValue && IsNearPoint(vtiMeasureStartPoint, newPoint))
                        {
                            vtiMeasureEndPoint = null;
                            vtiMeasureStartPoint = null;
                            vtiMeasurePoints.Clear();
                            LibManager.libLelSetParam((int)FeatureSceneType.SCENE_PW_VTI, (int)LelParam.PW_VTI_VALUE, 0, (int)ImageParam.IMAGE_SINGLE);
                        }
                        else
                        {
                            if (!vtiMeasureStartPoint.HasValue)
                            {
                                vtiMeasureStartPoint = newPoint;
                            }
                            else if (!vtiMeasureEndPoint.HasValue && vtiMeasurePoints.Count > 0)
                            {
                                vtiMeasureEndPoint = newPoint;
                            }
                        }
                    }
                    else if (measureType == PWMeasureViewType.EA_RATIO)
                    {
                        // The first three taps place E, DT and A in that order, and later taps
                        // toggle selection.
                        if (!EARatioMeasureStartPoint.HasValue)
                        {
                            var measurePosition = measureMousePoint.Value;
                            // The cursor then moves to the baseline row, capped at canvasHeight -
                            // 5, so DT is picked on the baseline.
                            EARatioMeasureStartPoint = measureMousePoint;
                            var newPointY = baselineY;
                            var newPointX = measurePosition.X;
                            newPointY = Math.Min(newPointY, canvasHeight - 5);
                            measureMousePoint = new PointF(newPointX, newPointY);
                        }
                        else if (!measureDTPoint.HasValue)
                        {
                            measureDTPoint = measureMousePoint;
                        }
                        else if (!EARatioMeasureAPoint.HasValue)
                        {
                            EARatioMeasureAPoint = measureMousePoint;
                        }
                        else if (IsNearPoint(EARatioMeasureStartPoint, measureMousePoint))
                        {
                            // Checked in order E, DT, A. Each toggle clears the other two
                            // selections.
                            isSelectedEPoint = !isSelectedEPoint;
                            isSelectedDTPoint = false;
                            isSelectedAPoint = false;
                        }
                        else if (IsNearPoint(measureDTPoint, measureMousePoint))
                        {
                            isSelectedDTPoint = !isSelectedDTPoint;
                            isSelectedEPoint = false;
                            isSelectedAPoint = false;
                        }
                        else if (IsNearPoint(EARatioMeasureAPoint, measureMousePoint))
                        {
                            isSelectedAPoint = !isSelectedAPoint;
                            isSelectedEPoint = false;
                            isSelectedDTPoint = false;
                        }
                    }
                    break;

                default:
                    break;
            }

            // In PW mode this stays true after the first press because touchMode is never set back
            // to NONE.
            return touchMode != TouchMode.NONE || touchMode_v != TouchMode.NONE;
        }

        private enum TouchMode
        {
            NONE, // 无操作
            MOVE, // 测量线整体平移
            DRAG // 单独测量线移动
        }

        /// <summary>
        /// True only when both points exist and lie less than 50 px apart, and a null on either
        /// side gives false. (100, 100) and (130, 140) are exactly 50 apart, so they are not near.
        /// </summary>
        private bool IsNearPoint(PointF? centerPoint, PointF? targetPoint)
        {
            if (centerPoint.HasValue && targetPoint.HasValue)
            {
                var center = centerPoint.Value;
                var target = targetPoint.Value;
                var distance_x = Math.Abs(center.X - target.X);
                var distance_y = Math.Abs(center.Y - target.Y);
                var distance = Math.Sqrt(distance_x * distance_x + distance_y * distance_y);
                return distance < 50;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Row of zero velocity used by every velocity readout.
        /// </summary>
        public void SetBaselineY(float y)
        {
            baselineY = y;
        }

        public void SetGlobalSpeed(float speed)
        {
            globalSpeed = speed;
        }
        /// <summary>
        /// Divisor for all velocities. A value of 0 makes them infinite or NaN rather than 0.
        /// </summary>
        public void SetPixelSpeedProportion(float proportion)
        {
            pixelSpeedProportion = proportion;
        }

        /// <summary>
        /// Flips the sign of every velocity by measuring y - baselineY instead of baselineY - y.
        /// </summary>
        public void SetReverse(bool reverse)
        {
            isReverse = reverse;
        }

        /// <summary>
        /// Clears the RI, PI and E/A points and the cursor. The VTI trace and the selection flags
        /// stay as they are. The draw methods read measureMousePoint.Value, so a Start method has
        /// to run before the next measurement draw.
        /// </summary>
        public void RemoveAllMeasures()
        {
            measurePSPoint = null;
            riMeasureEDPoint = null;
            if (piMeasureFirstPoints != null)
            {
                piMeasureFirstPoints.Clear();
            }
            if (piMeasureSecondPoints != null)
            {
                piMeasureSecondPoints.Clear();
            }
            piMeasureStartPoint = null;
            piMeasureDPoint = null;
            measureMousePoint = null;
            EARatioMeasureStartPoint = null;
            EARatioMeasureAPoint = null;
            measureDTPoint = null;
        }

        /**
         * 长按删除垂直线
         */
        public bool OnLongPress(MouseEventArgs e, float[] matrixValues)
        {
            // Arms deletion of a vertical line when the press falls within two ball widths of its
            // mid ball, and only while both lines are on. Each hit creates a new DeleteIcons. If
            // both mid balls are in range, both flags end up set and deleteLineID ends at 1.
            // Always returns true.
            float tx = 0; // 屏幕平移X
            float sx = 1; // 屏幕缩放比例X
            float ty = 0; // 屏幕平移Y
            float sy = 1;
            float px = e.X;
            float py = e.Y;
            float dx_v = pointMid_v.X * sx + tx;
            float dy_v = pointMid_v.Y * sy + ty;
            float disx = dx_v - px;
            float disy = dy_v - py;


            double dis_v = Math.Sqrt(Math.Pow(disx, 2) + Math.Pow(disy, 2));

            if (firstVerticalOn && secondVerticalOn)
            {
                if (dis_v < midBall_v.GetWidthOfBall() * 2)
                {
                    pointDelete = new Point();
                    deleteBall = new DeleteIcons("Probe_API.Resources.delete_icon.png", pointDelete);
                    deleteLineID = 0;
                    canDeleteFirst = true;
                }

                dx_v = pointMid_v2.X * sx + tx;
                dy_v = pointMid_v2.Y * sy + ty;
                disx = dx_v - px;
                disy = dy_v - py;

                dis_v = Math.Sqrt(Math.Pow(disx, 2) + Math.Pow(disy, 2));

                if (dis_v < midBall_v2.GetWidthOfBall() * 2)
                {
                    pointDelete = new Point();
                    deleteBall = new DeleteIcons("Probe_API.Resources.delete_icon.png", pointDelete);
                    deleteLineID = 1;
                    canDeleteSecond = true;
                }
            }
            return true;
        }

        /// <summary>
        /// Read on each PI draw for the area, VFM and printed diameter.
        /// </summary>
        public void SetDiameter(float newDiameter)
        {
            diameter = newDiameter;
        }

        public void AddDiameter()
        {

        }

        /// <summary>
        /// Used in CalHeartRate and the DT readout to scale canvas pixels up to buffer pixels.
        /// </summary>
        public void SetBitmapBufferWidth(int width)
        {
            bitmapBuffer_width = width;
        }

        /// <summary>
        /// Switches the PW or M branches in OnDraw, OnTouchEvent and CalHeartRate. CalHeartRate
        /// treats any mode other than MODE_PW like M mode.
        /// </summary>
        public void SetMode(EnumMode mode)
        {
            this.mode = mode;
        }

        public void SetBmodeFrameRate(float frameRateBmode)
        {
            this.frameRateBmode = frameRateBmode;
        }

        public void SetCFmodePRF(float prfCFmode)
        {
            this.prfCFmode = prfCFmode;
        }

        public void SetPWMaxSpeed(float speed)
        {
        }
        /// <summary>
        /// Divisor for PW-mode time in CalHeartRate and for DT.
        /// </summary>
        public void SetPWFPS(int fps)
        {
            pwFPS = fps;
        }

        /// <summary>
        /// Number of HR-mode Move events that found nothing to move, counted in OnTouchEvent.
        /// </summary>
        public int GetImgDX()
        {
            return dx_move;
        }

        public void SetMmodePRF(float prfMmode)
        {
            this.prfMmode = prfMmode;
        }
        /// <summary>
        /// Chooses between prfMmode and frameRateBmode in CalHeartRate for non-PW modes.
        /// </summary>
        public void SetTrueMmode(bool TrueMmode)
        {
            IsTrueMmode = TrueMmode;
        }

        /// <summary>
        /// Turns the second vertical line's drawing and hit tests on or off. It also decides
        /// whether OnLongPress can arm a deletion.
        /// </summary>
        public void SetSecondVerticalMmode(bool isOpen)
        {
            secondVerticalOn = isOpen;
        }

        public bool GetSecondVerticalMmode()
        {
            return secondVerticalOn;
        }

        public void SetFirstVerticalMmode(bool isOpen)
        {
            firstVerticalOn = isOpen;
        }

        public bool GetFirstVerticalMmode()
        {
            return firstVerticalOn;
        }

        /**
         * 计算心率
         */
        private void CalHeartRate()
        {
            // Converts the caliper's X span from canvas pixels to buffer pixels, then divides by
            // the rate for the mode. A span of 100 on a 900 px canvas with a 900 px buffer gives
            // realx 100, and with a divisor of 444, T ≈ 0.225 s and HR ≈ 266.4.
            var distX = Math.Abs((point2.X - point1.X)); // 单位像素值
            var realx = distX / (float)canvasWidth * bitmapBuffer_width; // 转换为真实像素值
                                                                          // 转换为时间：看下帧率是多少
                                                                          // T=realx/FPS
            float t;

            if (mode == EnumMode.MODE_PW)
            {
                t = realx / pwFPS;
            }
            else
            {
                if (this.IsTrueMmode)
                {
                    t = realx / prfMmode;
                }
                else
                {
                    t = realx / frameRateBmode;
                }

            }
            T = t;
            // Float division: a span of 0 gives T 0 and an infinite HR, and a zero divisor with a
            // non-zero span gives an infinite T and an HR of 0.
            hearRate = 1.0f / t * 60.0f;
        }

        /// <summary>
        /// Formats the value cached by the last M-mode OnDraw with three decimals and invariant
        /// culture, whatever the current locale.
        /// </summary>
        public string GetReportMVerticalMeasureDistance()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0:F3}", this.MVerticalMeasure);
        }

        public string GetReportMVerticalMeasureDistance2()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0:F3}", this.MVerticalMeasure2);
        }

        /// <summary>
        /// Scales by the desktop DPI over 96 and rounds to the nearest integer. 35 at 144 DPI is 35
        /// × 1.5 + 0.5 = 53.
        /// </summary>
        private int DipToPx(float dpValue)
        {
            float scale = GetScreenDensity();
            return (int)(dpValue * scale + 0.5f);
        }

        /// <summary>
        /// Graphics.FromHwnd(IntPtr.Zero) gives a desktop graphics object, which is disposed once
        /// DpiX has been read.
        /// </summary>
        private float GetScreenDensity()
        {
            using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                return graphics.DpiX / 96.0f;
            }
        }

        /***
         * 自定义内部类 PlusIcon
         */
        private class PlusIcons
        {
            /// <summary>
            /// Static counter shared by all instances. Each construction takes the next id, and the
            /// counter goes back to 0 once it passes 5, so ids run 0 to 5 and then repeat.
            /// </summary>
            public static int count;
            public Bitmap bitmap;
            public Point point;
            public int id;

            /// <summary>
            /// The id is fixed at construction, and that id decides which role the icon plays and
            /// how its bitmap is loaded.
            /// </summary>
            public PlusIcons(string resourceName, Point point)
            {
                if (count > 5)
                    count = 0;
                id = count++;

                int sizeDivisor = 2;
                var assembly = Assembly.GetExecutingAssembly();

                
                // Vertical-line handles, ids 2 to 5, are scaled down by sizeDivisor. HR handles
                // keep the resource size.
                if (id == 2 || id == 3 || id == 4 || id == 5)
                {
                    using (Stream stream = assembly.GetManifestResourceStream(resourceName))
                    {
                        using (Bitmap bmpimg = new Bitmap(stream))
                        {
                            // Integer division, so a 45 × 45 resource becomes 22 × 22.
                            bitmap = new Bitmap(bmpimg, new Size(bmpimg.Width / sizeDivisor, bmpimg.Height / sizeDivisor));
                        }
                    }
                }
                else
                {
                    using (Stream stream = assembly.GetManifestResourceStream(resourceName))
                    using (Bitmap loaded = new Bitmap(stream))
                    {
                        bitmap = new Bitmap(loaded);
                    }
                }

                this.point = point;
            }

            /// <summary>
            /// Returns the shared static iconSize, not the bitmap width, so centring offsets and
            /// hit radii follow whatever iconSize was set last.
            /// </summary>
            public float GetWidthOfBall()
            {
                return iconSize;
            }

            /// <summary>
            /// Unlike the width getter, this returns the real height of the loaded, possibly
            /// halved, bitmap.
            /// </summary>
            public int GetHeightOfBall()
            {
                return bitmap.Height;
            }

            public Bitmap GetBitmap()
            {
                return bitmap;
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
                return id;
            }
        }

        /**
         * 垂直测量线端点删除按钮
         */
        private class DeleteIcons
        {
            /// <summary>
            /// Owned by this icon and disposed when SetDeleteBitmap replaces it.
            /// </summary>
            public Bitmap bitmap;
            public Point point;
            /// <summary>
            /// Copies the loaded image so the resource stream can be closed. The point is copied by
            /// value as well.
            /// </summary>
            public DeleteIcons(string resourceName, Point point)
            {
                var assembly = Assembly.GetExecutingAssembly();
                using (Stream stream = assembly.GetManifestResourceStream(resourceName))
                using (Bitmap loaded = new Bitmap(stream))
                {
                    bitmap = new Bitmap(loaded);
                }
                this.point = point;
            }

            public float GetWidthOfBall()
            {
                return iconSize;
            }

            public Bitmap GetBitmap()
            {
                return bitmap;
            }

            /// <summary>
            /// Disposes the current bitmap only after the new resource has loaded, then replaces
            /// it. OnDraw uses this to show the second delete image after a deletion.
            /// </summary>
            public void SetDeleteBitmap(string resourceName)
            {
                var assembly = Assembly.GetExecutingAssembly();
                using (Stream stream = assembly.GetManifestResourceStream(resourceName))
                using (Bitmap loaded = new Bitmap(stream))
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
    }
}
