using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Probe_API.CustomView;
using static Probe_API.Listner;

namespace Probe_API
{
    /// <summary>
    /// One image pane of the scan screen. MainActivity2 keeps six: 0 the main image, 1 the second
    /// screen, 4 the M strip and 5 the PW spectrum. The image is painted on
    /// mUsImageFull.us_image_full, which MainActivity2 sizes and places from the pane's Zoom; the
    /// ruler, the centre line, the direction mark and the tools are painted over it.
    /// </summary>
    public partial class UsImageView : UserControl
    {
        /// <summary>
        /// How the pane reports measured values back to the scan screen.
        /// </summary>
        public interface CommonCallback
        {
            void OnGetBladderVolR(double volR);
            void OnGetBladderVolL(double volL);
            void OnCanShowBladderVol(bool canShow);
            void DiameterChanged();
            void PWAutoMeasureDiameterChanged();
        }

        public delegate void UsImageViewMouseDownHandler(object sender, EventArgs e);
        public delegate void UsImageViewMouseMoveHandler(object sender, EventArgs e);
        public delegate void UsImageViewMouseUpHandler(object sender, EventArgs e);
        public delegate float UsImageViewGetInitialZoomScaleHandler(int usImageMode);
        public delegate void UsImageViewShowPWmodeImageHandler();
        public delegate void UsImageViewShowPanelPresetHandler();
        public delegate void UsImageViewBodymarkViewClickHandler();
        public delegate void UsImageViewCineBufShowUltrasoundImageScrollHandler(int index);
        public delegate void UsImageViewCineBufLeftArrowClickHandler();
        public delegate void UsImageViewCineBufRightArrowClickHandler();
        public delegate void UsImageViewCineBufTrackerBarMouseDownToUpHandler();
        public delegate void UsImageViewDualScrUnfoldClickHandler();
        public delegate void UsImageViewDualScrCopyClickHandler();
        public delegate void UsImageViewDualScrUploadClickHandler();
        public delegate void UsImageViewDualScrImportClickHandler();
        public delegate void UsImageViewBladderCancelClickHandler();

        public event UsImageViewMouseDownHandler eventUsImageViewMouseDownHandler;
        public event UsImageViewMouseMoveHandler eventUsImageViewMouseMoveHandler;
        public event UsImageViewMouseUpHandler eventUsImageViewMouseUpHandler;
        public event UsImageViewGetInitialZoomScaleHandler eventUsImageViewGetInitialZoomScaleHandler;
        public event UsImageViewShowPWmodeImageHandler eventUsImageViewShowPWmodeImageHandler;
        public event UsImageViewShowPanelPresetHandler eventUsImageViewShowPanelPresetHandler;
        public event UsImageViewBodymarkViewClickHandler eventUsImageViewBodymarkViewClickHandler;
        public event UsImageViewCineBufShowUltrasoundImageScrollHandler eventUsImageViewCineBufShowUltrasoundImageScrollHandler;
        public event UsImageViewCineBufLeftArrowClickHandler eventUsImageViewCineBufLeftArrowClickHandler;
        public event UsImageViewCineBufRightArrowClickHandler eventUsImageViewCineBufRightArrowClickHandler;
        public event UsImageViewCineBufTrackerBarMouseDownToUpHandler eventUsImageViewCineBufTrackerBarMouseDownToUpHandler;
        public event UsImageViewDualScrUnfoldClickHandler eventUsImageViewDualScrUnfoldClickHandler;
        public event UsImageViewDualScrCopyClickHandler eventUsImageViewDualScrCopyClickHandler;
        public event UsImageViewDualScrUploadClickHandler eventUsImageViewDualScrUploadClickHandler;
        public event UsImageViewDualScrImportClickHandler eventUsImageViewDualScrImportClickHandler;
        public event UsImageViewBladderCancelClickHandler eventUsImageViewBladderCancelClickHandler;

        public static bool isCopiedToSplit2Screen;
        public static bool isLoadedToSplit2Screen;
        public static bool isDualScrUnfolded;
        public static bool isShowTrackerBar;

        public UsImageFull mUsImageFull;
        public RoiView roiView;
        public UsLineView usLineView;
        public PWMeasureView pwMeasureView;

        public bool isCenterLineOn;
        public bool isPhaseArrayMirrorOn;
        public bool scanOn;

        public int distanceMaxNum = 4;
        public int ellipseMaxNum = 4;
        public int arrowMaxNum = 4;
        public int angleMaxNum = 2;
        public int polygonMaxNum = 2;
        public int volumeLeftMaxNum = 3;
        public int volumeRightMaxNum = 3;
        public string[] markImageName = new string[4];
        public string[] annotateImageName = new string[8];

        public TextBox textBox_annotation;
        public Button button_OK;
        public Button button_Cancel;

        private readonly int index;
        private CommonCallback mCommonCallback;
        private Bitmap mBitmap;
        private float mDepth;
        private bool isMirror;
        private bool isPanning;
        private bool isPressed;
        private bool isCarotid;
        private bool isRoiOn;
        private bool isUsLineOn;
        private bool isPWDragEnabled;
        private int pwPageIndex;
        private int pwDragLastX;
        private string usImgType = "";
        private int multiFocusPercentage;
        private Panel panel_dual;
        private Button button_unfold;
        private Button button_fold;
        private Button button_bladder_cancel;
        private Point panStartCursor;
        private Point panStartLocation;
        private readonly Font rulerFont = new Font("Arial", 10f, FontStyle.Regular, GraphicsUnit.Pixel);

        /// <summary>
        /// index is the pane's place in MainActivity2's lists (0 main, 1 second screen, 4 M, 5 PW).
        /// </summary>
        public UsImageView(int index)
        {
            this.index = index;
            Name = "UsImageView" + index;
            BackColor = Color.Black;

            mUsImageFull = new UsImageFull();
            Controls.Add(mUsImageFull);

            textBox_annotation = new TextBox();
            textBox_annotation.Name = "textBox_annotation";
            textBox_annotation.Visible = false;
            button_OK = new Button();
            button_OK.Name = "button_OK";
            button_OK.Text = "OK";
            button_OK.ForeColor = Color.White;
            button_OK.FlatStyle = FlatStyle.Flat;
            button_OK.AutoSize = true;
            button_OK.Visible = false;
            button_Cancel = new Button();
            button_Cancel.Name = "button_Cancel";
            button_Cancel.Text = "Cancel";
            button_Cancel.ForeColor = Color.White;
            button_Cancel.FlatStyle = FlatStyle.Flat;
            button_Cancel.AutoSize = true;
            button_Cancel.Visible = false;
            mUsImageFull.Controls.Add(textBox_annotation);
            mUsImageFull.Controls.Add(button_OK);
            mUsImageFull.Controls.Add(button_Cancel);

            roiView = new RoiView();
            roiView.Init();
            usLineView = new UsLineView();
            usLineView.Init();
            pwMeasureView = new PWMeasureView();

            if (index == 1)
            {
                // The second screen carries the split-screen buttons and, as the bladder image,
                // its cancel button.
                panel_dual = new FlowLayoutPanel();
                panel_dual.Name = "panel_dual";
                panel_dual.AutoSize = true;
                panel_dual.BackColor = Color.FromArgb(40, 40, 40);
                panel_dual.Controls.Add(NewButton("Copy", () => eventUsImageViewDualScrCopyClickHandler?.Invoke()));
                panel_dual.Controls.Add(NewButton("Import", () => eventUsImageViewDualScrImportClickHandler?.Invoke()));
                panel_dual.Controls.Add(NewButton("Upload", () => eventUsImageViewDualScrUploadClickHandler?.Invoke()));
                button_unfold = NewButton("Unfold", ToggleUnfold);
                panel_dual.Controls.Add(button_unfold);
                mUsImageFull.Controls.Add(panel_dual);
                panel_dual.BringToFront();
                button_bladder_cancel = NewButton("Cancel", () => eventUsImageViewBladderCancelClickHandler?.Invoke());
                button_bladder_cancel.Visible = false;
                mUsImageFull.Controls.Add(button_bladder_cancel);
                button_bladder_cancel.BringToFront();
                mUsImageFull.Resize += (s, e) =>
                {
                    panel_dual.Location = new Point(mUsImageFull.Width - panel_dual.Width, 0);
                    button_bladder_cancel.Location = new Point(mUsImageFull.Width - button_bladder_cancel.Width, 0);
                };
            }
            else if (index == 0)
            {
                // Unfolded, the main image covers the second screen and its buttons, so it
                // carries the Fold button itself.
                button_fold = NewButton("Fold", ToggleUnfold);
                button_fold.Visible = false;
                mUsImageFull.Controls.Add(button_fold);
                button_fold.BringToFront();
                mUsImageFull.Resize += (s, e) => button_fold.Location = new Point(mUsImageFull.Width - button_fold.Width, 0);
            }

            PictureBox surface = mUsImageFull.us_image_full;
            surface.Paint += us_image_full_Paint;
            surface.MouseDown += us_image_full_MouseDown;
            surface.MouseMove += us_image_full_MouseMove;
            surface.MouseUp += us_image_full_MouseUp;
            mUsImageFull.pictureBox_BP.Click += (s, e) => eventUsImageViewShowPanelPresetHandler?.Invoke();
            mUsImageFull.mBodymarkView.Click += (s, e) => eventUsImageViewBodymarkViewClickHandler?.Invoke();
            mUsImageFull.trackBar_cine.Scroll += (s, e) =>
            {
                mUsImageFull.tracker_bar_Value = mUsImageFull.trackBar_cine.Value;
                eventUsImageViewCineBufShowUltrasoundImageScrollHandler?.Invoke(mUsImageFull.tracker_bar_Value);
            };
            mUsImageFull.trackBar_cine.MouseUp += (s, e) => eventUsImageViewCineBufTrackerBarMouseDownToUpHandler?.Invoke();
            mUsImageFull.button_cine_left.Click += (s, e) => eventUsImageViewCineBufLeftArrowClickHandler?.Invoke();
            mUsImageFull.button_cine_right.Click += (s, e) => eventUsImageViewCineBufRightArrowClickHandler?.Invoke();
        }

        private void ToggleUnfold()
        {
            isDualScrUnfolded = !isDualScrUnfolded;
            eventUsImageViewDualScrUnfoldClickHandler?.Invoke();
        }

        private static Button NewButton(string text, Action click)
        {
            Button button = new Button();
            button.Name = "button_" + text;
            button.Text = text;
            button.ForeColor = Color.White;
            button.FlatStyle = FlatStyle.Flat;
            button.AutoSize = true;
            button.Click += (s, e) => click();
            return button;
        }

        public void initCommonCallback(MainActivity2 callback)
        {
            mCommonCallback = callback;
        }

        /// <summary>
        /// The control the image is painted on; MainActivity2 sets its size and place from Zoom.
        /// </summary>
        public Control GetUsImage()
        {
            return mUsImageFull.us_image_full;
        }

        /// <summary>
        /// Shows bimage (null shows nothing). The cine bar shows with a frozen image of pane 0.
        /// </summary>
        public void SetImageBitmap(Bitmap bimage, bool isShowTrackerBar, bool isSaveClick)
        {
            mBitmap = bimage;
            if (index == 0)
            {
                UsImageView.isShowTrackerBar = isShowTrackerBar;
            }
            mUsImageFull.panel_cine.Visible = isShowTrackerBar;
            mUsImageFull.us_image_full.Invalidate();
        }

        /// <summary>
        /// Takes the pane's layout after MainActivity2 fitted the image into it. The M and PW
        /// strips (panes 4 and 5) are not fitted: they fill their pane.
        /// </summary>
        public void SetInitialUsImageFullInfo(int usImageMode, int width, int height, int srcWidth, int srcHeight, Zoom zoom, bool isResetROI, bool mirror)
        {
            if (usImageMode >= 4)
            {
                mUsImageFull.us_image_full.Bounds = new Rectangle(0, 0, width, height);
            }
            if (isResetROI && isRoiOn)
            {
                UpdateRoi();
            }
            isMirror = mirror;
            mUsImageFull.us_image_full.Invalidate();
        }

        /// <summary>
        /// The depth scale at the image's edge, one tick a centimetre, from the probe's depth.
        /// </summary>
        public void DrawRuler(UIFeature uiFeature)
        {
            mDepth = LibManager.libGetDepth();
            mUsImageFull.us_image_full.Invalidate();
        }

        public void DrawDirectionMark(bool mirror)
        {
            isMirror = mirror;
            mUsImageFull.us_image_full.Invalidate();
        }

        public void CenterLineStatus(bool isCenterLineOn)
        {
            this.isCenterLineOn = isCenterLineOn;
            mUsImageFull.us_image_full.Invalidate();
        }

        /// <summary>
        /// Draws the pane as it shows (the image with what is painted over it) into bitmap at
        /// targetBounds, with the small body mark; Control.DrawToBitmap under Mono paints only the
        /// pane's own background.
        /// </summary>
        public new void DrawToBitmap(Bitmap bitmap, Rectangle targetBounds)
        {
            Control surface = mUsImageFull.us_image_full;
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.FillRectangle(Brushes.Black, targetBounds);
                g.SetClip(targetBounds);
                g.TranslateTransform(targetBounds.X + surface.Left, targetBounds.Y + surface.Top);
                us_image_full_Paint(surface, new PaintEventArgs(g, new Rectangle(Point.Empty, surface.Size)));
                // The small body mark placed on the image, at its place on the pane.
                Control mark = mUsImageFull.mBodymarkView;
                if (mark.Visible)
                {
                    using (Bitmap markBitmap = new Bitmap(mark.Width, mark.Height))
                    {
                        mark.DrawToBitmap(markBitmap, new Rectangle(Point.Empty, mark.Size));
                        g.ResetTransform();
                        g.DrawImage(markBitmap, targetBounds.X + mark.Left, targetBounds.Y + mark.Top);
                    }
                }
            }
        }

        private void us_image_full_Paint(object sender, PaintEventArgs e)
        {
            Control surface = mUsImageFull.us_image_full;
            Graphics g = e.Graphics;
            if (mBitmap == null)
            {
                return;
            }
            g.InterpolationMode = InterpolationMode.Bilinear;
            g.DrawImage(mBitmap, new Rectangle(0, 0, surface.Width, surface.Height));

            if (index != 5 && mDepth > 0)
            {
                // The image's height spans the depth, so a centimetre is height / depth pixels.
                float pxPerCm = surface.Height / mDepth;
                float x = surface.Width - 12;
                using (Pen pen = new Pen(Color.White))
                {
                    for (int cm = 0; cm <= (int)mDepth; cm++)
                    {
                        float y = cm * pxPerCm;
                        g.DrawLine(pen, x, y, x + (cm % 5 == 0 ? 10 : 5), y);
                        if (cm % 5 == 0 && cm > 0)
                        {
                            g.DrawString(cm.ToString(), rulerFont, Brushes.White, x - 16, y - 6);
                        }
                    }
                }
            }
            if (index < 4)
            {
                // The probe's orientation mark sits on the side of the first scan line; on the left
                // it stays right of the preset button, which covers the pane's top-left corner.
                float markX = isMirror ? surface.Width - 20 : mUsImageFull.pictureBox_BP.Right + 8 - surface.Left;
                g.FillEllipse(Brushes.LightGreen, markX, 8, 10, 10);
            }
            if (isCenterLineOn && index < 4)
            {
                using (Pen pen = new Pen(Color.Yellow) { DashStyle = DashStyle.Dash })
                {
                    g.DrawLine(pen, surface.Width / 2, 0, surface.Width / 2, surface.Height);
                }
            }
            if (index == 0 && LibManager.libLelGetParam((int)EnumMode.MODE_B, (int)ParamId.PARAM_MULTI_FOCUS) >= 1)
            {
                float y = surface.Height * multiFocusPercentage / 100f;
                g.FillPolygon(Brushes.Yellow, new[] { new PointF(2, y - 6), new PointF(12, y), new PointF(2, y + 6) });
            }
            DrawMeasures(e);
            if (IsRoiShown())
            {
                roiView.OnDraw(e, ImageMatrix());
            }
            if (isUsLineOn)
            {
                usLineView.OnDraw(e, ImageMatrix());
            }
        }

        /// <summary>
        /// The image-to-surface matrix (laid out as Utils.Matrix indexes it) that the overlay views
        /// map their image-pixel points with.
        /// </summary>
        private float[] ImageMatrix()
        {
            Control surface = mUsImageFull.us_image_full;
            float[] values = new float[9];
            values[Utils.Matrix.MSCALE_X] = surface.Width / (float)Math.Max(1, LibManager.libGetImageWidthPx());
            values[Utils.Matrix.MSCALE_Y] = surface.Height / (float)Math.Max(1, LibManager.libGetImageHeightPx());
            values[8] = 1f;
            return values;
        }

        private bool IsRoiShown()
        {
            EnumMode mode = LibManager.libGetMode();
            return isRoiOn && (mode == EnumMode.MODE_C || mode == EnumMode.MODE_PD);
        }

        /// <summary>
        /// Hands a touch to the measurement tool in use, else to the overlay that is shown (the PW
        /// gate or M line before the colour box); true when one took it.
        /// </summary>
        private bool OverlayTouch(MouseEventArgs e, Constant.AppConstant.MotionEvent motion)
        {
            bool taken = MeasureTouch(e, motion);
            if (!taken && isUsLineOn)
            {
                taken = usLineView.OnTouchEvent(e, motion, ImageMatrix());
            }
            else if (!taken && IsRoiShown())
            {
                taken = roiView.OnTouchEvent(e, motion, ImageMatrix());
            }
            if (taken)
            {
                mUsImageFull.us_image_full.Invalidate();
            }
            return taken;
        }

        private void us_image_full_MouseDown(object sender, MouseEventArgs e)
        {
            isPressed = true;
            pwDragLastX = e.X;
            if (!OverlayTouch(e, Constant.AppConstant.MotionEvent.Down))
            {
                eventUsImageViewMouseDownHandler?.Invoke(this, e);
            }
        }

        private void us_image_full_MouseMove(object sender, MouseEventArgs e)
        {
            if (isPressed && isPWDragEnabled)
            {
                DragPWPage(e.X);
            }
            if (!isPressed || !OverlayTouch(e, Constant.AppConstant.MotionEvent.Move))
            {
                eventUsImageViewMouseMoveHandler?.Invoke(this, e);
            }
        }

        private void us_image_full_MouseUp(object sender, MouseEventArgs e)
        {
            isPressed = false;
            if (!OverlayTouch(e, Constant.AppConstant.MotionEvent.Up))
            {
                eventUsImageViewMouseUpHandler?.Invoke(this, e);
            }
        }

        //--------------------------------------------------------zoom and pan--------------------------------------------------------

        public void trackBar_zoom_MouseDown(Zoom zoom)
        {
            zoom.bMouseDownScroll = true;
        }

        public void trackBar_zoom_MouseUp(Zoom zoom)
        {
            zoom.bMouseDownScroll = false;
        }

        /// <summary>
        /// Zooms the image by 1 + value / 100 of its fitted size while the slider is held, keeping
        /// the point under the pane's centre in place; 0 puts the fitted image back.
        /// </summary>
        public void trackBar_zoom_Scroll(Zoom zoom, int value, UIFeature uiFeature)
        {
            if (!zoom.bMouseDownScroll || !zoom.bInitial_flag)
            {
                return;
            }
            Control surface = mUsImageFull.us_image_full;
            float factor = 1f + value / 100f;
            int width = (int)(zoom.nInitial_scaled_src_img_width * factor);
            int height = (int)(zoom.nInitial_scaled_src_img_height * factor);
            if (value == 0)
            {
                surface.Bounds = new Rectangle(zoom.nInitial_scaled_src_img_x, zoom.nInitial_scaled_src_img_y, width, height);
            }
            else
            {
                float centreX = Width / 2f;
                float centreY = Height / 2f;
                float fractionX = (centreX - surface.Left) / surface.Width;
                float fractionY = (centreY - surface.Top) / surface.Height;
                Point location = new Point((int)(centreX - fractionX * width), (int)(centreY - fractionY * height));
                surface.Bounds = new Rectangle(ClampToPane(location, new Size(width, height)), new Size(width, height));
            }
            surface.Invalidate();
        }

        public void us_image_MouseDownCallBack(Zoom zoom)
        {
            isPanning = true;
            panStartCursor = Cursor.Position;
            panStartLocation = mUsImageFull.us_image_full.Location;
        }

        /// <summary>
        /// Drags a zoomed image (value > 0) with the mouse; the fitted image stays put.
        /// </summary>
        public void us_image_MouseMoveCallBack(Zoom zoom, int value)
        {
            if (!isPanning || value <= 0)
            {
                return;
            }
            Control surface = mUsImageFull.us_image_full;
            Point cursor = Cursor.Position;
            Point location = new Point(panStartLocation.X + cursor.X - panStartCursor.X, panStartLocation.Y + cursor.Y - panStartCursor.Y);
            surface.Location = ClampToPane(location, surface.Size);
        }

        public void us_image_MouseUpCallBack(Zoom zoom)
        {
            isPanning = false;
        }

        /// <summary>
        /// Keeps an image larger than the pane covering it, and a smaller one centred.
        /// </summary>
        private Point ClampToPane(Point location, Size size)
        {
            int x = size.Width > Width ? Math.Min(0, Math.Max(Width - size.Width, location.X)) : (Width - size.Width) / 2;
            int y = size.Height > Height ? Math.Min(0, Math.Max(Height - size.Height, location.Y)) : (Height - size.Height) / 2;
            return new Point(x, y);
        }

        //--------------------------------------------------------freeze and cine--------------------------------------------------------

        /// <summary>
        /// On freeze the cine bar goes to the last of the frames the probe library keeps.
        /// </summary>
        public void SetFreezeState(bool bIsFreeze, Zoom zoom)
        {
            if (bIsFreeze)
            {
                mUsImageFull.tracker_bar_Maximum = LibManager.libGetMaxFrame();
                mUsImageFull.tracker_bar_Value = mUsImageFull.tracker_bar_Maximum - 1;
                mUsImageFull.UpdateTrackerBar();
            }
            else
            {
                mUsImageFull.panel_cine.Visible = false;
            }
        }

        public int GetCurrCinbufferIndex()
        {
            return Math.Max(0, mUsImageFull.tracker_bar_Value);
        }

        public void ClickedByTrackerBarArrow()
        {
            mUsImageFull.UpdateTrackerBar();
        }

        public void OnScanStarted()
        {
            scanOn = true;
            isPWDragEnabled = false;
        }

        public void OnScanStopped()
        {
            scanOn = false;
        }

        /// <summary>
        /// Mouse input was held while loading: a drag begun before it has lost its release.
        /// </summary>
        public void CloseLoading()
        {
            isPanning = false;
        }

        public void EndExam()
        {
            mBitmap = null;
            isPanning = false;
            mUsImageFull.panel_cine.Visible = false;
            mUsImageFull.us_image_full.Invalidate();
        }

        //--------------------------------------------------------modes--------------------------------------------------------

        /// <summary>
        /// Sets the pane up for the mode the probe switched to: the M line on the main image in M
        /// mode; no line or box in B mode.
        /// </summary>
        public void InitializeParamForUSMode(int mode)
        {
            if (index != 0)
            {
                return;
            }
            if (mode == (int)EnumMode.MODE_M)
            {
                StartUsLine(EnumMode.MODE_M);
            }
            else if (mode == (int)EnumMode.MODE_B)
            {
                StopUsLine();
                StopRoi();
            }
            else if ((mode == (int)EnumMode.MODE_C || mode == (int)EnumMode.MODE_PD) && isUsLineOn && usLineView.mode == EnumMode.MODE_M)
            {
                StopUsLine();
            }
        }

        /// <summary>
        /// The PW gate shows on the main image from the PW button on (nIsPWmode 1 and 2) until
        /// the probe leaves colour and PW; the cine bar only while frozen.
        /// </summary>
        public void UIOnModeSwitched(int nIsPWmode, bool bIsFreeze)
        {
            if (index == 0 && nIsPWmode == 0 && isUsLineOn && usLineView.mode == EnumMode.MODE_PW)
            {
                StopUsLine();
            }
            if (!bIsFreeze)
            {
                mUsImageFull.panel_cine.Visible = false;
            }
            mUsImageFull.us_image_full.Invalidate();
        }

        /// <summary>
        /// "BLADDER" marks the second screen as the bladder's first image, with its cancel button
        /// in place of the split-screen buttons.
        /// </summary>
        public void SetUsImgType(string type)
        {
            usImgType = type;
            SetScreenState();
        }

        /// <summary>
        /// Brings the second screen's buttons, and the main image's Fold, in line with the
        /// split-screen state.
        /// </summary>
        public void SetScreenState()
        {
            if (button_fold != null)
            {
                button_fold.Visible = isDualScrUnfolded;
                button_fold.Location = new Point(mUsImageFull.Width - button_fold.Width, 0);
            }
            if (panel_dual == null)
            {
                return;
            }
            bool isBladder = usImgType == "BLADDER";
            panel_dual.Visible = !isBladder;
            button_bladder_cancel.Visible = isBladder;
            button_unfold.Text = isDualScrUnfolded ? "Fold" : "Unfold";
        }

        /// <summary>
        /// The depth of the multi-focus zone, in percent of the image height, marked at the image's
        /// edge while multi focus is on.
        /// </summary>
        public void SetMultiFocusPointPercentage(int percentage)
        {
            multiFocusPercentage = percentage;
            mUsImageFull.us_image_full.Invalidate();
        }

        public void IsCarotidROI(bool isCarotid)
        {
            this.isCarotid = isCarotid;
        }

        /// <summary>
        /// Lays the colour box out afresh for the probe's current geometry.
        /// </summary>
        public void StartRoi()
        {
            roiView.SetParams(LibManager.libGetOriginXPx(), LibManager.libGetOriginYPx(), LibManager.libGetRPx());
            roiView.Start(mUsImageFull.us_image_full.Width, mUsImageFull.us_image_full.Height,
                new UIFeature(LibManager.libGetProbeRealId()).isPhaseArray(), isCarotid);
            mUsImageFull.us_image_full.Invalidate();
        }

        /// <summary>
        /// Shows the colour box and sends its region to the probe again.
        /// </summary>
        public void OpenRoi()
        {
            isRoiOn = true;
            roiView.SetOpen();
            mUsImageFull.us_image_full.Invalidate();
        }

        public void StopRoi()
        {
            isRoiOn = false;
            mUsImageFull.us_image_full.Invalidate();
        }

        /// <summary>
        /// After a depth or steering change the image geometry differs, so the box is laid out
        /// again.
        /// </summary>
        public void UpdateRoi()
        {
            StartRoi();
            if (isRoiOn)
            {
                roiView.SetOpen();
            }
        }

        /// <summary>
        /// The M line (mode M) or the PW gate (mode PW) on the main image.
        /// </summary>
        public void StartUsLine(EnumMode mode)
        {
            usLineView.SetParams(LibManager.libGetOriginXPx(), LibManager.libGetOriginYPx(), LibManager.libGetRPx());
            usLineView.Start(mUsImageFull.us_image_full.Width, mUsImageFull.us_image_full.Height, mode);
            isUsLineOn = true;
            mUsImageFull.us_image_full.Invalidate();
        }

        public void StopUsLine()
        {
            isUsLineOn = false;
            mUsImageFull.us_image_full.Invalidate();
        }

        public void UpdateUsLineGateAngle()
        {
            usLineView.UpdateAngleLine();
            mUsImageFull.us_image_full.Invalidate();
        }

        public void UpdateUsLineGateRatio()
        {
            usLineView.UpdateGateRatio();
            mUsImageFull.us_image_full.Invalidate();
        }

        /// <summary>
        /// The frozen spectrum page the user dragged to, with or without its envelope.
        /// </summary>
        public IntPtr GetPWEnvImage(bool autoEnv)
        {
            return LibManager.libGetPWEnvImage_Ex(pwPageIndex, autoEnv);
        }

        /// <summary>
        /// The newest page of a stopped spectrum ends in the columns being written when it
        /// stopped.
        /// </summary>
        public bool IsNeedRemovePWFrontLine()
        {
            return isPWDragEnabled && pwPageIndex == LibManager.libGetPWBufferSize_Ex() - 1;
        }

        /// <summary>
        /// Blanks the newest lineWidth columns (the right edge) of the spectrum.
        /// </summary>
        public void RemovePWFrontLine(Bitmap pwImage, int lineWidth, int nPWBufferMax_Height)
        {
            using (Graphics g = Graphics.FromImage(pwImage))
            {
                g.FillRectangle(Brushes.Black, pwImage.Width - lineWidth, 0, lineWidth, nPWBufferMax_Height);
            }
        }

        /// <summary>
        /// Once the spectrum stops, dragging it sideways pages through what the probe kept.
        /// </summary>
        public void EnablePWDrag()
        {
            isPWDragEnabled = true;
            pwPageIndex = LibManager.libGetPWBufferSize_Ex() - 1;
        }

        private void DragPWPage(int x)
        {
            int pages = LibManager.libGetPWBufferSize_Ex();
            int step = (pwDragLastX - x) * pages / Math.Max(1, mUsImageFull.us_image_full.Width);
            if (step == 0)
            {
                return;
            }
            pwDragLastX = x;
            pwPageIndex = Math.Max(0, Math.Min(pages - 1, pwPageIndex + step));
            eventUsImageViewShowPWmodeImageHandler?.Invoke();
        }
    }
}
