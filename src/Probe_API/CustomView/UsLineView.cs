/*
 * Computes and draws a draggable marker over an image, keeping every point in image pixels. In
 * MODE_M it is one scan line; in MODE_PW it is a line with a gap for the sample gate, cross ticks
 * and an angle line. An r of zero selects a linear layout, vertical or tilted by the colour angle.
 * Otherwise the line is a ray from convexOrigin at lineTheta, between radii minR and maxR. Callers
 * run Init, then SetParams, then Start. OnDraw maps points to the screen through the matrix
 * values. OnTouchEvent maps touches back, moves the middle point while dragging and sends scan
 * line and depth to LibManager on release.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using Probe_API.Constant;
using Probe_API.Utils;
using Matrix = Probe_API.Utils.Matrix;

namespace Probe_API.CustomView
{
    public class UsLineView
    {
        /// <summary>
        /// Centre of the arc in image pixels, set by SetParams; every convex radius and angle is
        /// measured from it.
        /// </summary>
        private PointF convexOrigin = new PointF();

        private PointF focusStartMovingPoint = new PointF();
        /// <summary>
        /// Fraction of the image height (linear) or of imgR (convex) that the PW gate spans, set by
        /// UpdateGateRatio.
        /// </summary>
        private float gateRatio = 0.05f;
        /// <summary>
        /// Cross tick length as a fraction of the image width (linear) or of middleR (convex); each
        /// tick reaches half of that to either side of a gate end.
        /// </summary>
        private float dashRatio = 0.05f;
        /// <summary>
        /// Remembered middle point. A non-zero firstMiddleX makes UpdateGateRatio restore the
        /// middle from these values instead of from the library's scan line and depth, so a middle
        /// at X 0 counts as not set.
        /// </summary>
        private float firstMiddleX = 0, firstMiddleY = 0;

        /// <summary>
        /// Created in Init, so Init must run before OnDraw; OnDraw switches its width between 5 and
        /// 2.
        /// </summary>
        private Pen paint;
        private int canvasWidth, canvasHeight;

        // 설정된 값
        private float r; // 원본(원단면)
        /// <summary>
        /// maxTheta comes from libGetTheta in SetParams and is compared with Atan results, so it is
        /// in radians. lineTheta is measured from straight down, positive toward larger X.
        /// </summary>
        private float maxTheta, // 원호의 시작 각도
            lineTheta;      // 현재 각도
        private float firstLineTheta;

        private PointF pointTop, pointBottom, pointMiddle, // 각도기 3개
                pointMiddleBegin, pointMiddleBeginLeft, pointMiddleBeginRight, // PW 모드 각도기 3
                pointMiddleEnd, pointMiddleEndLeft, pointMiddleEndRight, // PW 모드 각도기 3
                pointGateAngleCenter, pointGateAngleL, pointGateAngleR, // PW 각도 측정선 3
                pointArea, pointAreaTop, pointAreaBottom; // PW 샘플링 영역

        /// <summary>
        /// sinTheta and cosTheta cache lineTheta for the convex branch of CalcPWmodeBeginEnd;
        /// middleR is the middle point's distance from convexOrigin and imgR is maxR minus minR.
        /// </summary>
        private float sinTheta, cosTheta, // 계산 후 값
                middleR,
                firstMiddleR, // 처음 생성 시 중간점 R값
                minR, maxR, // 최솟값과 최대값(위쪽 반지름, 아래쪽 반지름)
                imgR; // 이미지 반지름

        private float roiMinX, roiMaxX, roiMinY, roiMaxY;

        public Listner.EnumMode mode;
        private float minD, maxD;
        //Flow on/off
        private bool flowMode = false;

        /// <summary>
        /// Both hold 17 device-independent units converted to pixels; in MODE_PW a touch places the
        /// middle point this far up and left of the finger.
        /// </summary>
        private int mOffsetY;       // 화면원본 줌에 따른 offset 조정할때 focus의 y값
        private int mOffsetX;       // 화면원본 줌에 따른 offset 조정할때 focus의 x값




        /**
         * SINf, COSf계산에 radian 변수 사용함.
         */
        private static float SinF(float a) { return (float)Math.Sin(a); }
        private static float CosF(float a) { return (float)Math.Cos(a); }
        private static float AtanF(float a) { return (float)Math.Atan(a); }

        static float CalDist(float x, float y, float x2, float y2)
        {
            // 거리구하기
            return (float)Math.Sqrt((x2 - x) * (x2 - x) + (y2 - y) * (y2 - y));
        }

        /**
         * 초기화용
         */
        public void Init()
        {
            // Builds the pen and resets every point to (0, 0); run before Start and OnDraw.
            paint = new Pen(Color.Green, 5);
            paint.DashStyle = DashStyle.Solid;

            pointTop = new PointF();
            pointBottom = new PointF();
            pointMiddle = new PointF();

            pointMiddleBegin = new PointF();
            pointMiddleBeginLeft = new PointF();
            pointMiddleBeginRight = new PointF();

            pointMiddleEnd = new PointF();
            pointMiddleEndLeft = new PointF();
            pointMiddleEndRight = new PointF();

            pointGateAngleCenter = new PointF();
            pointGateAngleL = new PointF();
            pointGateAngleR = new PointF();

            pointArea = new PointF();
            pointAreaTop = new PointF();
            pointAreaBottom = new PointF();

            // At 144 DPI the scale is 1.5, so 17 * 1.5 + 0.5 rounds to 26 pixels; at 96 DPI it is
            // 17.
            mOffsetX = DipToPx(17); // ROI 박스
            mOffsetY = DipToPx(17); // ROI 박스

        }

        /**
         * @param canvasWidth  : 상단/ 하단 gate가 가로 중앙에 그려지기 때문에 width의 중간에 그리기 위해 사용
         * @param canvasHeight : Mode_PW에서 중앙 height값을 그리기 위해 사용
         * @param mode         : 중간 gate를 width 중앙에 그릴건지 결정하기위해 사용
         */
        public void Start(int canvasWidth, int canvasHeight, Listner.EnumMode mode)
        {
            // Everything below branches on r and measures from convexOrigin, so SetParams must run
            // first.
            this.canvasWidth = canvasWidth;
            this.canvasHeight = canvasHeight;
            this.mode = mode;

            // 1. 일단 Convex, Linear에 따라 pointTop, pointBottom 위치 잡기.

            // Linear
            if (r == 0)
            {
                pointTop.Y = 0;
                // The linear line spans the full image height; its X is set later by
                // UpdateGateRatio or the MODE_M branch below.
                pointBottom.Y = LibManager.libGetImageHeightPx();


            }
            // Convex
            else
            {
                // 1.1. 기본 상수 값 잡기 : imgR, minR, maxR
                minR = r;

                // maxR reaches the image bottom on the vertical ray: image height 600 and origin Y
                // 50 give 550.
                maxR = LibManager.libGetImageHeightPx() - convexOrigin.Y;

                lineTheta = 0;

                // 1.2. 원하는 위치 설정

                // 상단 point
                pointTop.X = convexOrigin.X;
                pointTop.Y = convexOrigin.Y + minR;

                // 하단 point
                pointBottom.X = convexOrigin.X;
                pointBottom.Y = convexOrigin.Y + maxR;

                // 두 point의 중간 길이
                imgR = maxR - minR;

                // 1.3. Mode에 따른 처리 추가
                if (mode == Listner.EnumMode.MODE_M)
                {
                    firstMiddleX = convexOrigin.X;
                    // A non-zero firstMiddleX makes UpdateGateRatio reuse this point, halfway
                    // between the top and bottom radii.
                    firstMiddleY = convexOrigin.Y + (minR + maxR) / 2;
                }
                // With X equal to the origin, CalcTheta yields lineTheta 0 and CalcR yields
                // middleR = (minR + maxR) / 2, e.g. 325 for radii 100 and 550.
                CalcTheta(convexOrigin.X, convexOrigin.Y + (minR + maxR) / 2);
                CalcR(convexOrigin.X, convexOrigin.Y + (minR + maxR) / 2);
            }

            // 2. 다 조정한 값 Update 및 중간(middle)값 잡아주기.
            UpdateGateRatio(); // middle 값.
            UpdateAngleLine();

            // 3. pointMiddle 설정 + 그 값 가지고 PW모드 설정

            // 상단/하단 gate 중간값.
            // 선형모드 시작
            if (r == 0)
            {
                if (mode == Listner.EnumMode.MODE_M)
                {
                    // Linear MODE_M overrides the X placed by UpdateGateRatio and centres the line
                    // across the image width.
                    pointTop.X = pointBottom.X = pointMiddle.X = LibManager.libGetImageWidthPx() * 0.5F;
                }

                else if (mode == Listner.EnumMode.MODE_PW)
                {
                    // Depth is the middle's vertical fraction stretched along the tilted line:
                    // height 400, middle Y 200, top Y 0 and colour angle 60 degrees give 0.5 / cos
                    // 60° = 1.0.
                    LibManager.libSetDepthPWmode((pointMiddle.Y - pointTop.Y) / LibManager.libGetImageHeightPx() / (float)Math.Cos(LibManager.libLelGetParam((int)Listner.EnumMode.MODE_C, (int)Listner.ParamId.PARAM_COLOR_ANGLE) / 180 * Math.PI));

                    if (!LibManager.libGetMirrorBmode2())
                    {
                        // Scan line is the top X as a fraction of the width; the mirrored case
                        // sends 1 minus that, so 0.3 becomes 0.7.
                        LibManager.libSetScanLinePWmode(pointTop.X / LibManager.libGetImageWidthPx());
                    }
                    else
                    {
                        LibManager.libSetScanLinePWmode(1 - pointTop.X / LibManager.libGetImageWidthPx());
                    }

                    CalcPWmodeBeginEnd();
                    pointArea.X = pointMiddle.X;
                    pointArea.Y = pointMiddle.Y;


                }
            }
            // 선형모드 끝
            // 원호모드 시작

            else
            {
                if (mode == Listner.EnumMode.MODE_M)
                {
                    // Only lineTheta is cleared here; sinTheta and cosTheta keep what
                    // UpdateGateRatio computed.
                    lineTheta = 0;
                }

                else if (mode == Listner.EnumMode.MODE_PW)
                {
                    // middleR is remeasured from the middle that UpdateGateRatio placed, before
                    // depth is derived from it.
                    CalcR(pointMiddle.X, pointMiddle.Y);

                    if (!LibManager.libGetMirrorBmode2()) // 페이션트 불침습 지침 미러모드 비활성시
                    {
                        // (lineTheta / maxTheta + 1) / 2 maps -maxTheta..maxTheta onto 0..1:
                        // maxTheta 0.5 and lineTheta 0.25 give 0.75, or 0.25 when mirrored.
                        LibManager.libSetScanLinePWmode((lineTheta / maxTheta + 1) / 2);

                    }
                    else if (LibManager.libGetMirrorBmode2()) // BMode2 전용 미러모드 활성시
                    {
                        LibManager.libSetScanLinePWmode((-lineTheta / maxTheta + 1) / 2);
                    }


                    // Depth is the middle's position between the radii: minR 100, maxR 500 and
                    // middleR 300 give 0.5.
                    LibManager.libSetDepthPWmode((middleR - minR) / (maxR - minR));
                    CalcPWmodeBeginEnd();
                    pointArea.X = (pointTop.X + pointBottom.X) / 2;
                    pointArea.Y = (pointTop.Y + pointBottom.Y) / 2;

                }
            }
        }

        /// <summary>
        /// These accessors read or write one coordinate only; no dependent point is recomputed
        /// until UpdateGateRatio or CalcPWmodeBeginEnd runs.
        /// </summary>
        public void SetPointTopX(float x) { pointTop.X = x; }
        public float GetPointTopX() { return pointTop.X; }
        public void SetPointBottomX(float x) { pointBottom.X = x; }
        public float GetPointBottomX() { return pointBottom.X; }
        public void SetPointMiddleX(float x) { pointMiddle.X = x; }
        public float GetPointMiddleX() { return pointMiddle.X; }
        public void SetPointMiddleBeginX(float x) { pointMiddleBegin.X = x; }
        public float GetPointMiddleBeginX() { return pointMiddleBegin.X; }
        public void SetPointMiddleEndX(float x) { pointMiddleEnd.X = x; }
        public float GetPointMiddleEndX() { return pointMiddleEnd.X; }

        public void SetPointMiddleBeginLeftX(float x) { pointMiddleBeginLeft.X = x; }
        public float GetPointMiddleBeginLeftX() { return pointMiddleBeginLeft.X; }
        public void SetPointMiddleBeginRightX(float x) { pointMiddleBeginRight.X = x; }
        public float GetPointMiddleBeginRightX() { return pointMiddleBeginRight.X; }
        public void SetPointMiddleEndLeftX(float x) { pointMiddleEndLeft.X = x; }
        public float GetPointMiddleEndLeftX() { return pointMiddleEndLeft.X; }
        public void SetPointMiddleEndRightX(float x) { pointMiddleEndRight.X = x; }
        public float GetPointMiddleEndRightX() { return pointMiddleEndRight.X; }

        // bmode2에서 frozen 해제되면 실행됨, 이후 Start()실행
        public void SetFirstMiddleX(float firstMiddleX) { this.firstMiddleX = firstMiddleX; }
        public void SetFirstMiddleY(float firstMiddleY) { this.firstMiddleY = firstMiddleY; }
        public void SetFirstLineTheta(float firstLineTheta) { this.firstLineTheta = firstLineTheta; }
        /// <summary>
        /// In the convex layout UpdateGateRatio takes middleR from firstMiddleR whenever
        /// firstMiddleX is non-zero, so set it together with the X and Y.
        /// </summary>
        public void SetFirstMiddleR(float firstMiddleR) { this.firstMiddleR = firstMiddleR; }

        public void SetROIBoundary(float minX, float maxX, float minY, float maxY)
        {
            this.roiMinX = minX; this.roiMaxX = maxX;
            this.roiMinY = minY; this.roiMaxY = maxY;
        }

        /**
         *
         * @param canvas : Canvas 파라미터
         * @param values : Matrix의 실수값
         */
        public void OnDraw(PaintEventArgs e, float[] values)
        {
            Graphics graphics = e.Graphics;
            // values is a flat matrix indexed by the Matrix constants. Only scale and translation
            // are used, so image to screen is x * scale + trans, e.g. 100 * 2 + 10 = 210.
            float MTRANS_X = values[Matrix.MTRANS_X];
            float MSCALE_X = values[Matrix.MSCALE_X];
            float MTRANS_Y = values[Matrix.MTRANS_Y];
            float MSCALE_Y = values[Matrix.MSCALE_Y];

            float fStartX, fStartY, fStopX, fStopY;
            fStartX = pointTop.X * MSCALE_X + MTRANS_X;
            fStartY = pointTop.Y * MSCALE_Y + MTRANS_Y;
            fStopX = pointBottom.X * MSCALE_X + MTRANS_X;
            fStopY = pointBottom.Y * MSCALE_Y + MTRANS_Y;

            // MODE_M draws one line at the pen's current width: 5 after Init, or 2 once a MODE_PW
            // draw has run. Other modes draw nothing.
            if (mode == Listner.EnumMode.MODE_M)
            {
                graphics.DrawLine(paint, fStartX, fStartY, fStopX, fStopY);
            }
            else if (mode == Listner.EnumMode.MODE_PW)
            {
                float fStartMidX = pointMiddleBegin.X * MSCALE_X + MTRANS_X,
                    fStartMidY = pointMiddleBegin.Y * MSCALE_Y + MTRANS_Y,

                    fEndMidX = pointMiddleEnd.X * MSCALE_X + MTRANS_X,
                    fEndMidY = pointMiddleEnd.Y * MSCALE_Y + MTRANS_Y,

                    fStartMidLeftX = pointMiddleBeginLeft.X * MSCALE_X + MTRANS_X,
                    fStartMidLeftY = pointMiddleBeginLeft.Y * MSCALE_Y + MTRANS_Y,

                    fStartMidRightX = pointMiddleBeginRight.X * MSCALE_X + MTRANS_X,
                    fStartMidRightY = pointMiddleBeginRight.Y * MSCALE_Y + MTRANS_Y,

                    fEndMidLeftX = pointMiddleEndLeft.X * MSCALE_X + MTRANS_X,
                    fEndMidLeftY = pointMiddleEndLeft.Y * MSCALE_Y + MTRANS_Y,

                    fEndMidRightX = pointMiddleEndRight.X * MSCALE_X + MTRANS_X,
                    fEndMidRightY = pointMiddleEndRight.Y * MSCALE_Y + MTRANS_Y;


                paint.Width = 5;
                // The line is drawn in two pieces, leaving the stretch between gate begin and end
                // empty; the two cross ticks mark the gate's ends.
                graphics.DrawLine(paint, fStartX, fStartY, fStartMidX, fStartMidY);
                graphics.DrawLine(paint, fEndMidX, fEndMidY, fStopX, fStopY);
                graphics.DrawLine(paint, fStartMidLeftX, fStartMidLeftY, fStartMidRightX, fStartMidRightY);
                graphics.DrawLine(paint, fEndMidLeftX, fEndMidLeftY, fEndMidRightX, fEndMidRightY);

                // The thin angle line passes through the gate centre; the width stays at 2 after
                // this draw.
                paint.Width = 2;
                graphics.DrawLine(paint,
                    pointGateAngleL.X * MSCALE_X + MTRANS_X,
                    pointGateAngleL.Y * MSCALE_Y + MTRANS_Y,
                    pointGateAngleR.X * MSCALE_X + MTRANS_X,
                    pointGateAngleR.Y * MSCALE_Y + MTRANS_Y);
            }
        }

        /**
         * @param e      : 터치 이벤트
         * @param motion : 이벤트 발생 형태
         * @param values : 터치 좌표 변환에 필요한 실수값(Matrix)
         * @return true : 터치, false : 터치안함.
         */
        public bool OnTouchEvent(MouseEventArgs e, AppConstant.MotionEvent motion, float[] values)
        {
            float MTRANS_X = values[Matrix.MTRANS_X];
            float MSCALE_X = values[Matrix.MSCALE_X];
            float MTRANS_Y = values[Matrix.MTRANS_Y];
            float MSCALE_Y = values[Matrix.MSCALE_Y];

            switch (motion)
            {
                case AppConstant.MotionEvent.Down:
                case AppConstant.MotionEvent.Move:
                    // Inverse of the OnDraw mapping: screen 210 with trans 10 and scale 2 gives
                    // image 100.
                    float fTouchX = (e.X - MTRANS_X) / MSCALE_X;
                    float fTouchY = (e.Y - MTRANS_Y) / MSCALE_Y;

                    // The test runs on the raw touch, before the PW offset below is applied. A
                    // touch outside leaves lineTheta, sinTheta and cosTheta as they were.
                    if (IsInside(fTouchX, fTouchY, values))
                    {
                        if (mode == Listner.EnumMode.MODE_M)
                        {
                            pointMiddle.X = fTouchX;
                            pointMiddle.Y = fTouchY;
                        }
                        else if (mode == Listner.EnumMode.MODE_PW)
                        {
                            // The offset keeps the PW gate up and to the left of the finger, so
                            // the finger does not cover it.
                            pointMiddle.X = fTouchX - mOffsetX;
                            pointMiddle.Y = fTouchY - mOffsetY;
                        }

                        // 선형인 경우
                        if (r == 0)
                        {
                            if (mode == Listner.EnumMode.MODE_M)
                            {
                                pointTop.X = pointBottom.X = pointMiddle.X;
                            }
                            else if (mode == Listner.EnumMode.MODE_PW)
                            {
                                // Remembering the middle makes UpdateGateRatio below restore this
                                // same point instead of the library's values.
                                firstMiddleX = pointMiddle.X; // 처음 생성
                                firstMiddleY = pointMiddle.Y;

                                // Top and bottom X shift by height * tan of the colour angle so
                                // the line passes through the middle at that tilt; tan 0.5 with
                                // 100 px above the middle moves the top 50 px left.
                                float topDelta = CalDeltaXByAngle(pointMiddle.Y - pointTop.Y);
                                float bottomDelta = CalDeltaXByAngle(pointBottom.Y - pointMiddle.Y);
                                pointTop.X = pointMiddle.X - topDelta;
                                pointBottom.X = pointMiddle.X + bottomDelta;

                                // 상단 gate 슬라이더 움직일 경우 middle값 변경
                                UpdateGateRatio();

                            }

                        }
                        // 원곡인 경우
                        else
                        {
                            // Storing firstMiddleR lets UpdateGateRatio keep the touched radius as
                            // middleR.
                            firstMiddleX = pointMiddle.X; // 처음 생성
                            firstMiddleY = pointMiddle.Y;
                            firstMiddleR = CalDist(convexOrigin.X, convexOrigin.Y, firstMiddleX, firstMiddleY);

                            // Top and bottom move onto the ray through the touch at minR and maxR,
                            // so the marker keeps its radial extent while it turns.
                            CalcTheta(pointMiddle.X, pointMiddle.Y);
                            pointTop.X = convexOrigin.X + minR * sinTheta;
                            pointTop.Y = convexOrigin.Y + minR * cosTheta;
                            pointBottom.X = convexOrigin.X + maxR * sinTheta;
                            pointBottom.Y = convexOrigin.Y + maxR * cosTheta;

                            // MODE_M needs nothing more; the gate points are rebuilt only for
                            // MODE_PW.
                            if (mode == Listner.EnumMode.MODE_M)
                            {

                            }
                            else if (mode == Listner.EnumMode.MODE_PW)
                            {
                                CalcR(pointMiddle.X, pointMiddle.Y);

                                UpdateGateRatio();

                            }
                        }

                        // A touch outside the area falls through to return false.
                        return true;
                    }
                    break;
                // Release sends the current position to LibManager whether or not the touch was
                // inside, and always returns true.
                case AppConstant.MotionEvent.Up:
                    // 선형인 경우
                    if (r == 0)
                    {
                        if (mode == Listner.EnumMode.MODE_M)
                        {
                            // Marker 3 미러모드 전용
                            if (!LibManager.libGetMirrorBmode2())
                            {
                                // The middle's X fraction of the width becomes an element index
                                // through CalScanlineMmode.
                                LibManager.libSetScanlineMmode(CalScanlineMmode(pointMiddle.X / LibManager.libGetImageWidthPx()));
                            }
                            else
                            {
                                LibManager.libSetScanlineMmode(CalScanlineMmode(1 - pointMiddle.X / LibManager.libGetImageWidthPx()));
                            }
                        }
                        else if (mode == Listner.EnumMode.MODE_PW)
                        {
                            if (!LibManager.libGetMirrorBmode2()) // BMode2 미러모드 비활성시
                            {
                                LibManager.libSetScanLinePWmode(pointTop.X / LibManager.libGetImageWidthPx());
                            }
                            else
                            {
                                LibManager.libSetScanLinePWmode(1 - pointTop.X / LibManager.libGetImageWidthPx());

                            }

                            // Depth uses middle Y alone; the linear top Y is 0 from Init and Start
                            // onward, so this matches the formula in Start.
                            LibManager.libSetDepthPWmode(pointMiddle.Y / LibManager.libGetImageHeightPx() / (float)Math.Cos(LibManager.libLelGetParam((int)Listner.EnumMode.MODE_C, (int)Listner.ParamId.PARAM_COLOR_ANGLE) / 180 * Math.PI));
                            CalcPWmodeBeginEnd();

                        }

                    }
                    // 원곡인 경우
                    else
                    {
                        if (mode == Listner.EnumMode.MODE_M)
                        {
                            if (!LibManager.libGetMirrorBmode2()) // 페이션트 불침습 지침 미러모드 비활성시
                            {
                                // The angle fraction becomes an element index: lineTheta 0 gives
                                // 0.5, which with 128 elements is index 63.
                                LibManager.libSetScanlineMmode(CalScanlineMmode((lineTheta / maxTheta + 1) / 2));
                            }
                            else if (LibManager.libGetMirrorBmode2()) // BMode2 전용 미러모드 활성시
                            {
                                LibManager.libSetScanlineMmode(CalScanlineMmode((-lineTheta / maxTheta + 1) / 2));
                            }
                        }

                        else if (mode == Listner.EnumMode.MODE_PW)
                        {
                            // Same sequence as the convex MODE_PW path in Start: middleR is
                            // remeasured, then scan line and depth are sent.
                            CalcR(pointMiddle.X, pointMiddle.Y);

                            if (!LibManager.libGetMirrorBmode2()) // 페이션트 불침습 지침 미러모드 비활성시
                            {
                                LibManager.libSetScanLinePWmode((lineTheta / maxTheta + 1) / 2);

                            }
                            else if (LibManager.libGetMirrorBmode2()) // BMode2 전용 미러모드 활성시
                            {
                                LibManager.libSetScanLinePWmode((-lineTheta / maxTheta + 1) / 2);
                            }

                            LibManager.libSetDepthPWmode((middleR - minR) / (maxR - minR));
                            CalcPWmodeBeginEnd();
                        }
                    }
                    return true;
            }
            // Motion values other than Down, Move and Up are ignored.
            return false;
        }

        /// <summary>
        /// Stores the layout and derives the radii. maxTheta is set only here, so call this before
        /// Start whenever the image geometry changes.
        /// </summary>
        public void SetParams(float originXPx, float originYPx, float rPx)
        {
            r = rPx;
            convexOrigin.X = originXPx;
            convexOrigin.Y = originYPx;
            minR = r;

            maxR = LibManager.libGetImageHeightPx() - convexOrigin.Y;
            imgR = maxR - minR;
            this.maxTheta = LibManager.libGetTheta();
        }

        /// <summary>
        /// Angle of (x, y) from straight down through convexOrigin, atan(dx / |dy|). Taking |dy|
        /// mirrors points above the origin to below it. At the origin's own height the float
        /// division gives an infinity and the angle becomes ±π/2.
        /// </summary>
        private void CalcTheta(float x, float y)
        {
            float diffX = x - convexOrigin.X;
            float diffY = Math.Abs(y - convexOrigin.Y);
            lineTheta = AtanF(diffX / diffY);
            sinTheta = SinF(lineTheta);
            cosTheta = CosF(lineTheta);
        }

        // 원호모드에서 focus슬라이더 y값 조정시 dopplerbeam값 설정
        private void CalcR(float x, float y)
        {
            // middleR is the straight-line distance from convexOrigin and feeds the convex depth
            // and gate radii.
            float diffX = convexOrigin.X - x;
            float diffY = convexOrigin.Y - y;
            middleR = (float)Math.Sqrt(diffX * diffX + diffY * diffY);
        }

        /// <summary>
        /// Linear: the image rectangle, edges included. Convex: a ring sector between minR and
        /// maxR, within maxTheta either side of straight down. With minR 100, maxR 500 and maxTheta
        /// 0.6, a point 300 away at angle 0.7 is rejected.
        /// </summary>
        private bool IsInside(float x, float y, float[] values)
        {
            if (r == 0)
            {
                if (x >= 0 && x <= LibManager.libGetImageWidthPx() && y >= 0 && y <= LibManager.libGetImageHeightPx())
                {
                    return true;
                }
            }
            else
            {
                float dist = CalDist(x, y, convexOrigin.X, convexOrigin.Y);

                if (dist < minR || dist > maxR) return false;

                if (Math.Abs(AtanF((x - convexOrigin.X) / Math.Abs(y - convexOrigin.Y))) > maxTheta) return false;

                return true;
            }
            return false;
        }

        /// <summary>
        /// Recomputes the gate fraction and places the middle, top and bottom points for the
        /// current layout and mode. It then rebuilds the gate through CalcPWmodeBeginEnd, which in
        /// turn rebuilds the angle line.
        /// </summary>
        public void UpdateGateRatio()
        {
            // The product of two MODE_PW parameters over the sample count; e.g. 2 * 32 / 512 gives
            // 0.125.
            gateRatio = LibManager.libLelGetParam((int)Listner.EnumMode.MODE_PW, 29) *
                LibManager.libLelGetParam((int)Listner.EnumMode.MODE_PW, (int)Listner.ParamId.PARAM_GATE_NUM_PW)
                / LibManager.libGetSampleNum();

            if (r == 0)  // Linear
            {
                if (mode == Listner.EnumMode.MODE_M)
                {
                    // Linear MODE_M takes X from the library's PW scan line fraction of the width;
                    // Start then recentres it.
                    pointTop.X = pointBottom.X = pointMiddle.X = LibManager.libGetImageWidthPx() * LibManager.libGetScanlinePWmode();
                }
                else if (mode == Listner.EnumMode.MODE_PW)
                {
                    // A remembered middle takes priority. Otherwise the scan line and depth
                    // fractions map to pixels, e.g. 0.25 of width 400 is X 100.
                    if (firstMiddleX != 0)
                    {
                        pointMiddle.X = firstMiddleX;
                        pointMiddle.Y = firstMiddleY;
                    }
                    else
                    {
                        pointMiddle.X = LibManager.libGetImageWidthPx() * LibManager.libGetScanlinePWmode();
                        pointMiddle.Y = LibManager.libGetImageHeightPx() * LibManager.libGetDepthPercentagePWmode();
                    }

                    // 상단 gate의 Delta 값
                    float topDelta = CalDeltaXByAngle(pointMiddle.Y - pointTop.Y);
                    float bottomDelta = CalDeltaXByAngle(pointBottom.Y - pointMiddle.Y);
                    pointTop.X = pointMiddle.X - topDelta;
                    pointBottom.X = pointMiddle.X + bottomDelta;

                }

            }
            // convex
            else
            {
                // Frozen 해제시
                if (firstMiddleX != 0)
                {
                    pointMiddle.X = firstMiddleX;
                    pointMiddle.Y = firstMiddleY;
                    CalcTheta(pointMiddle.X, pointMiddle.Y);
                    middleR = firstMiddleR;

                }
                else
                {
                    // Without a remembered middle, the depth fraction is taken of the image height
                    // and added to minR: minR 100, height 600 and depth 0.5 give middleR 400.
                    middleR = minR + LibManager.libGetImageHeightPx() * LibManager.libGetDepthPercentagePWmode();

                    if (mode == Listner.EnumMode.MODE_PW)
                    {
                        lineTheta = maxTheta * (LibManager.libGetScanlinePWmode() * 2 - 1);
                        // The middle point sits at that depth on that line, where Start and the
                        // release measure middleR from.
                        pointMiddle.X = convexOrigin.X + middleR * SinF(lineTheta);
                        pointMiddle.Y = convexOrigin.Y + middleR * CosF(lineTheta);
                    }
                }
                // Top and bottom follow lineTheta, whichever branch set it.
                sinTheta = SinF(lineTheta);
                cosTheta = CosF(lineTheta);
                pointTop.X = convexOrigin.X + minR * sinTheta;
                pointTop.Y = convexOrigin.Y + minR * cosTheta;
                pointBottom.X = convexOrigin.X + maxR * sinTheta;
                pointBottom.Y = convexOrigin.Y + maxR * cosTheta;
            }

            CalcPWmodeBeginEnd();
        }

        /// <summary>
        /// Builds the gate's begin and end points around the middle and their cross ticks, then the
        /// angle line. It reads gateRatio, middleR, sinTheta and cosTheta as last set by
        /// UpdateGateRatio or the touch handler.
        /// </summary>
        public void CalcPWmodeBeginEnd()
        {
            // 선형일 경우 계산
            if (r == 0)
            {
                pointMiddleBegin.X = pointMiddleEnd.X = pointMiddle.X;
                // The gate spans height * gateRatio centred on the middle: height 400 and ratio
                // 0.1 put begin and end 20 px above and below.
                pointMiddleBegin.Y = pointMiddle.Y - LibManager.libGetImageHeightPx() * gateRatio / 2;
                pointMiddleEnd.Y = pointMiddle.Y + LibManager.libGetImageHeightPx() * gateRatio / 2;

                float topDelta = CalDeltaXByAngle(pointMiddle.Y - pointMiddleBegin.Y);
                float bottomDelta = CalDeltaXByAngle(pointMiddleEnd.Y - pointMiddle.Y);

                float angle = LibManager.libLelGetParam((int)Listner.EnumMode.MODE_C, (int)Listner.ParamId.PARAM_COLOR_ANGLE);
                float cosAngle = (float)Math.Cos(angle / 180 * Math.PI);
                float sinAngle = (float)Math.Sin(angle / 180 * Math.PI);


                // Begin and end shift sideways by the same tangent as the whole line, so they stay
                // on it.
                pointMiddleBegin.X = pointMiddle.X - topDelta;
                pointMiddleEnd.X = pointMiddle.X + bottomDelta;

                // Ticks run perpendicular to the tilted line and reach width * dashRatio / 2 to
                // each side: width 400 and 0.05 give 10 px.
                pointMiddleBeginLeft.Y = pointMiddleBegin.Y + sinAngle * LibManager.libGetImageWidthPx() * dashRatio / 2;
                pointMiddleBeginRight.Y = pointMiddleBegin.Y - sinAngle * LibManager.libGetImageWidthPx() * dashRatio / 2;

                pointMiddleEndLeft.Y = pointMiddleEnd.Y + sinAngle * LibManager.libGetImageWidthPx() * dashRatio / 2;
                pointMiddleEndRight.Y = pointMiddleEnd.Y - sinAngle * LibManager.libGetImageWidthPx() * dashRatio / 2;

                pointMiddleBeginLeft.X = pointMiddleBegin.X - cosAngle * LibManager.libGetImageWidthPx() * dashRatio / 2;
                pointMiddleBeginRight.X = pointMiddleBegin.X + cosAngle * LibManager.libGetImageWidthPx() * dashRatio / 2;

                pointMiddleEndLeft.X = pointMiddleEnd.X - cosAngle * LibManager.libGetImageWidthPx() * dashRatio / 2;
                pointMiddleEndRight.X = pointMiddleEnd.X + cosAngle * LibManager.libGetImageWidthPx() * dashRatio / 2;



            }
            // 원호일 경우 계산
            else
            {
                // Convex gate ends lie on the ray at middleR ∓ imgR * gateRatio / 2; imgR 400 and
                // ratio 0.1 give middleR ± 20.
                float lRadius = (middleR - (imgR) * gateRatio / 2);
                float rRaduis = (middleR + (imgR) * gateRatio / 2);

                pointMiddleBegin.X = convexOrigin.X + lRadius * sinTheta;
                pointMiddleBegin.Y = convexOrigin.Y + lRadius * cosTheta;
                pointMiddleEnd.X = convexOrigin.X + rRaduis * sinTheta;
                pointMiddleEnd.Y = convexOrigin.Y + rRaduis * cosTheta;

                // (cos, -sin) is perpendicular to the ray direction (sin, cos), so each tick
                // crosses the ray. Its half length, middleR * dashRatio / 2, grows with depth.
                pointMiddleBeginLeft.X = pointMiddleBegin.X - cosTheta * middleR * dashRatio / 2;
                pointMiddleBeginLeft.Y = pointMiddleBegin.Y + sinTheta * middleR * dashRatio / 2;

                pointMiddleBeginRight.X = pointMiddleBegin.X + cosTheta * middleR * dashRatio / 2;
                pointMiddleBeginRight.Y = pointMiddleBegin.Y - sinTheta * middleR * dashRatio / 2;

                pointMiddleEndLeft.X = pointMiddleEnd.X - cosTheta * middleR * dashRatio / 2;
                pointMiddleEndLeft.Y = pointMiddleEnd.Y + sinTheta * middleR * dashRatio / 2;

                pointMiddleEndRight.X = pointMiddleEnd.X + cosTheta * middleR * dashRatio / 2;
                pointMiddleEndRight.Y = pointMiddleEnd.Y - sinTheta * middleR * dashRatio / 2;


            }
            UpdateAngleLine();
        }

        /// <summary>
        /// Places an 80 image-pixel segment through the gate centre, tilted by the gate angle
        /// parameter and the line's own angle.
        /// </summary>
        public void UpdateAngleLine()
        {
            // The mean of the four tick ends is the midpoint between gate begin and end.
            pointGateAngleCenter.X = (pointMiddleBeginLeft.X + pointMiddleBeginRight.X + pointMiddleEndLeft.X + pointMiddleEndRight.X) / 4;
            pointGateAngleCenter.Y = (pointMiddleBeginLeft.Y + pointMiddleBeginRight.Y + pointMiddleEndLeft.Y + pointMiddleEndRight.Y) / 4;

            double corrAngle = 0;

            // Linear uses the absolute colour angle; convex uses the ray angle in degrees,
            // negated.
            if (r == 0)
                corrAngle = Math.Abs(LibManager.libLelGetParam((int)Listner.EnumMode.MODE_C, (int)Listner.ParamId.PARAM_COLOR_ANGLE));
            else
                corrAngle = ToDegrees(lineTheta) * -1;

            // The gate angle parameter is read for the library's current mode and truncated to
            // whole degrees before the correction is subtracted from 90.
            double angle = (90 - (int)LibManager.libLelGetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_GATE_ANGLE_PW) - corrAngle) * Math.PI / 180;

            // The sign of the colour angle flips which way the segment slopes. With gate angle 0
            // and colour angle 0 the angle is 90°, so the segment runs vertically from centre Y +
            // 40 to centre Y - 40.
            if (LibManager.libLelGetParam((int)Listner.EnumMode.MODE_C, (int)Listner.ParamId.PARAM_COLOR_ANGLE) > 0)
            {
                pointGateAngleL.X = (float)(pointGateAngleCenter.X - 40 * Math.Cos(angle));
                pointGateAngleR.X = (float)(pointGateAngleCenter.X + 40 * Math.Cos(angle));
                pointGateAngleL.Y = (float)(pointGateAngleCenter.Y - 40 * Math.Sin(angle));
                pointGateAngleR.Y = (float)(pointGateAngleCenter.Y + 40 * Math.Sin(angle));
            }
            else
            {
                pointGateAngleL.X = (float)(pointGateAngleCenter.X - 40 * Math.Cos(angle));
                pointGateAngleR.X = (float)(pointGateAngleCenter.X + 40 * Math.Cos(angle));
                pointGateAngleL.Y = (float)(pointGateAngleCenter.Y + 40 * Math.Sin(angle));
                pointGateAngleR.Y = (float)(pointGateAngleCenter.Y - 40 * Math.Sin(angle));
            }

        }


        /**
         *
         * @param set Flow On/Off
         */
        public void SetFlowMode(bool set) { flowMode = set; }

        /// <summary>
        /// Each call adds a fifth of change: 10 adds 2.
        /// </summary>
        public void AddDiameter(float change) { diameter += (change / 5); }
        private float diameter = 0;
        public float GetDiameter() { return diameter; }

        public void SetPointGateAngleLX(float x) { pointGateAngleL.X = x; }
        public float GetPointGateAngleLX() { return pointGateAngleL.X; }

        public void SetPointGateAngleRX(float x) { pointGateAngleR.X = x; }

        public float GetPointGateAngleRX() { return pointGateAngleR.X; }

        /// <summary>
        /// Horizontal shift for a vertical distance along the tilted linear line: height times the
        /// library's colour angle tangent.
        /// </summary>
        private float CalDeltaXByAngle(float height)
        {
            return height * LibManager.libGetColorAngleTan();
        }

        private int DipToPx(float dpValue)
        {
            float scale = GetScreenDensity();
            return (int)(dpValue * scale + 0.5f);

        }

        /// <summary>
        /// Ratio of the primary screen's horizontal DPI to 96, read from a desktop device context.
        /// </summary>
        private float GetScreenDensity()
        {
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
            {
                return (g.DpiX / 96.0f); // 96은 기본 DPI
            }
        }

        public double ToDegrees(float radians)
        {
            return radians * (180.0 / Math.PI);
        }

        /// <summary>
        /// Clamps the fraction to 0..1 and scales it to an element index from 0 to elements - 1,
        /// truncating: 0.5 with 128 elements gives 63.
        /// </summary>
        private int CalScanlineMmode(float newScanlineMmode)
        {
            // 커스텀 ugrading 엘리먼트 값을 조정시 M모드에서 scanline을 width의 중앙에 놓이게 하기 위해 사용함
            if (newScanlineMmode < 0) newScanlineMmode = 0f;
            if (newScanlineMmode > 1) newScanlineMmode = 1f;

            return (int)(newScanlineMmode * (LibManager.libGetElement() - 1));
        }




    }
}
