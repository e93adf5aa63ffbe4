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
    public class UsImageView : UserControl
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
        private Point panStartCursor;
        private Point panStartLocation;
        private readonly Font rulerFont = new Font("Arial", 10f, FontStyle.Regular, GraphicsUnit.Pixel);

        /// <summary>
        /// index is the pane's place in MainActivity2's lists (0 main, 1 second screen, 4 M, 5 PW).
        /// </summary>
        public UsImageView(int index)
        {
            this.index = index;
            BackColor = Color.Black;

            mUsImageFull = new UsImageFull();
            Controls.Add(mUsImageFull);

            textBox_annotation = new TextBox();
            textBox_annotation.Visible = false;
            button_OK = new Button();
            button_OK.Text = "OK";
            button_OK.Visible = false;
            button_Cancel = new Button();
            button_Cancel.Text = "Cancel";
            button_Cancel.Visible = false;
            mUsImageFull.Controls.Add(textBox_annotation);
            mUsImageFull.Controls.Add(button_OK);
            mUsImageFull.Controls.Add(button_Cancel);

            roiView = new RoiView();
            usLineView = new UsLineView();
            pwMeasureView = new PWMeasureView();

            PictureBox surface = mUsImageFull.us_image_full;
            surface.Paint += us_image_full_Paint;
            surface.MouseDown += us_image_full_MouseDown;
            surface.MouseMove += us_image_full_MouseMove;
            surface.MouseUp += us_image_full_MouseUp;
            mUsImageFull.pictureBox_BP.Click += (s, e) => eventUsImageViewShowPanelPresetHandler?.Invoke();
            mUsImageFull.trackBar_cine.Scroll += (s, e) =>
            {
                mUsImageFull.tracker_bar_Value = mUsImageFull.trackBar_cine.Value;
                eventUsImageViewCineBufShowUltrasoundImageScrollHandler?.Invoke(mUsImageFull.tracker_bar_Value);
            };
            mUsImageFull.trackBar_cine.MouseUp += (s, e) => eventUsImageViewCineBufTrackerBarMouseDownToUpHandler?.Invoke();
            mUsImageFull.button_cine_left.Click += (s, e) => eventUsImageViewCineBufLeftArrowClickHandler?.Invoke();
            mUsImageFull.button_cine_right.Click += (s, e) => eventUsImageViewCineBufRightArrowClickHandler?.Invoke();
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
        /// Records the pane's layout after MainActivity2 fitted the image into it.
        /// </summary>
        public void SetInitialUsImageFullInfo(int usImageMode, int width, int height, int srcWidth, int srcHeight, Zoom zoom, bool isResetROI, bool mirror)
        {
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
                // The probe's orientation mark sits on the side of the first scan line.
                float markX = isMirror ? surface.Width - 20 : 8;
                g.FillEllipse(Brushes.LightGreen, markX, 8, 10, 10);
            }
            if (isCenterLineOn && index < 4)
            {
                using (Pen pen = new Pen(Color.Yellow) { DashStyle = DashStyle.Dash })
                {
                    g.DrawLine(pen, surface.Width / 2, 0, surface.Width / 2, surface.Height);
                }
            }
        }

        private void us_image_full_MouseDown(object sender, MouseEventArgs e)
        {
            eventUsImageViewMouseDownHandler?.Invoke(this, e);
        }

        private void us_image_full_MouseMove(object sender, MouseEventArgs e)
        {
            eventUsImageViewMouseMoveHandler?.Invoke(this, e);
        }

        private void us_image_full_MouseUp(object sender, MouseEventArgs e)
        {
            eventUsImageViewMouseUpHandler?.Invoke(this, e);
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

        public void InitializeParamForUSMode(int mode)
        {
        }

        public void UIOnModeSwitched(int nIsPWmode, bool bIsFreeze)
        {
        }

        public void SetUsImgType(string type)
        {
        }

        public void SetScreenState()
        {
        }

        public void SetVisible(bool visible)
        {
        }

        public void SetMultiFocusPointPercentage(int data)
        {
        }

        public void IsCarotidROI(bool isCarotid)
        {
        }

        public void StartRoi()
        {
        }

        public void OpenRoi()
        {
        }

        public void StopRoi()
        {
        }

        public void UpdateRoi()
        {
        }

        public void StartUsLine(EnumMode mode)
        {
        }

        public void StopUsLine()
        {
        }

        public void UpdateUsLineGateAngle()
        {
        }

        public void UpdateUsLineGateRatio()
        {
        }

        public IntPtr GetPWEnvImage(bool autoEnv)
        {
            return LibManager.libGetPWImage();
        }

        public bool IsNeedRemovePWFrontLine()
        {
            return false;
        }

        public void RemovePWFrontLine(Bitmap pwImage, int lineWidth, int nPWBufferMax_Height)
        {
        }

        public void EnablePWDrag()
        {
        }

        //--------------------------------------------------------measure--------------------------------------------------------

        public int GetDistanceIndex() { return -1; }
        public void SetDistanceIndex(int distanceIndex) { }
        public void StartDistance() { }
        public void StopDistance() { }
        public void StartImportDistance(int type, int canvasWidth, int canvasHeight, int p1x, int p1y, int p2x, int p2y) { }
        public int GetEllipseIndex() { return -1; }
        public void SetEllipseIndex(int ellipseIndex) { }
        public void StartEllipse() { }
        public void StopEllipse() { }
        public int GetMarkIndex() { return -1; }
        public void SetMarkIndex(int markIndex) { }
        public void StartMark() { }
        public void StopMark() { }
        public int GetArrowIndex() { return -1; }
        public void SetArrowIndex(int arrowIndex) { }
        public void StartArrow() { }
        public void StopArrow() { }
        public int GetAngleIndex() { return -1; }
        public void SetAngleIndex(int angleIndex) { }
        public void StartAngle() { }
        public void StopAngle() { }
        public int GetPolygonIndex() { return -1; }
        public void SetPolygonIndex(int polygonIndex) { }
        public void StartPolygon() { }
        public void StopPolygon() { }
        public int GetVolumeLeftIndex() { return -1; }
        public void SetVolumeLeftIndex(int volumeLeftIndex) { }
        public void StartVolumeLeft() { }
        public void StopVolumeLeft() { }
        public void StartImportVolumeLeft(int index, int p1x, int p1y, int p2x, int p2y, object points, int color, bool isAI) { }
        public int GetVolumeRightIndex() { return -1; }
        public void SetVolumeRightIndex(int volumeRightIndex) { }
        public void StartVolumeRight() { }
        public void StopVolumeRight() { }
        public void StartImportVolumeRight(int index, int p1x, int p1y, int p2x, int p2y, object points, int color, bool isAI) { }
        public void SetBladderVol(string text) { }
        public void ToggleBladderVolume(bool show) { }
        public int GetAnnotateIndex() { return -1; }
        public void SetAnnotateIndex(int annotateIndex) { }
        public void StartAnnotate() { }
        public void StopAnnotate() { }
        public void StartPWMeasure() { }
        public void StartPWMeasureRPE() { }
        public void StartPWMeasurePI() { }
        public void StartPWMeasureVTI() { }
        public void StartPWMeasureEARatio() { }
        public void StartPWScaleValue() { }
        public void StopPWMeasure() { }
        public void StopPWScaleValue() { }
        public void SetPwScaleValueIndex(int pwScaleValueIndex) { }
        public void ClearPWMeasure() { }
        public void OnPWSlideStarted() { }
        public void OnPWSlideClosed() { }
        public void StartDistancePWDiam() { }
        public void StopDistancePWDiam() { }
        public void StartDistancePWManualDiam() { }
        public void StopDistancePWManualDiam() { }
        public float GetDiameter() { return 0f; }
        public void SetDiameter(float diameter) { }
        public float GetAutoPWMeasureDiameter() { return 0f; }
    }
}
