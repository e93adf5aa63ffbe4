/*
 * Sets up the main scanning screen. The constructor adds each custom sub-view to the form and
 * subscribes its event handlers, then hides most of them. These include the freeze side panel, the
 * seek bar, six image views with six matching zoom objects, the preset panel, the measurement
 * views, the register tool, TGC, menu, about, the body-mark views and the dual-screen thumbnail.
 * The Load handler records the starting size and every control's font size, then runs resize,
 * layout and parameter setup before marking the form loaded. FormInitialize takes the name of the
 * form opening this one, restores the saved window geometry, reruns setup, shows the loading
 * indicator and starts the two loop timers.
 */
using Probe_API.CustomView;
using Probe_API.CustomView.AI_Measure;
using Probe_API.CustomView.BladderMeas;
using Probe_API.CustomView.Bodymark;
using Probe_API.CustomView.Measure_Window;
using static Probe_API.Listner;
using Probe_API.Tools;
using Probe_API.Utils;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Windows.Forms;

namespace Probe_API
{
    public partial class MainActivity2 : Form, UsImageView.CommonCallback
    {
        //--------------------------------------------------------常用参数--------------------------------------------------------
        protected override CreateParams CreateParams
        {
            // Windows reads this property when it creates the window handle, so changing the style
            // here affects the whole form from its first paint rather than only after a later
            // update.
            get
            {
                CreateParams ex_cp = base.CreateParams;
                // 0x02000000 is the WS_EX_COMPOSITED extended style. Windows then paints the form
                // and all its child controls bottom-to-top into one double-buffered pass. This
                // reduces flicker when the many overlapping image views, panels and labels below
                // redraw at once.
                ex_cp.ExStyle |= 0x02000000;
                return ex_cp;
            }
        }
        /// <summary>
        /// WM_SIZING is the Windows message sent repeatedly while the user drags a window border.
        /// The WMSZ constants are the edge codes that message carries in its wParam to say which
        /// border is being dragged.
        /// </summary>
        private const int WM_SIZING = 532;
        private const int WMSZ_LEFT = 1;
        private const int WMSZ_RIGHT = 2;
        private const int WMSZ_TOP = 3;
        private const int WMSZ_BOTTOM = 6;

        /// <summary>
        /// Set only by the overloaded constructor that takes the calling form; it stays null when
        /// the form is built with the parameterless constructor.
        /// </summary>
        private System.Windows.Forms.Form mCallingForm = null;

        private bool isSwitchingFormClosed = false;
        private float X;//当前窗体的宽度
        private float Y;//当前窗体的高度
        private bool isHide = false;
        /// <summary>
        /// The three scale fields are reset to 0 in the constructor; nothing in this part of the
        /// class assigns them a real ratio.
        /// </summary>
        private float newScale;
        private float newScaleX;
        private float newScaleY;
        /// <summary>
        /// Static, so one listener of each kind is shared by every instance of this form rather
        /// than held per window.
        /// </summary>
        public static ParamScanListener mParamScanListener;
        public static ParamInfoListener mParamInfoListener;

        // modifiable display buffer width|height
        static int nDisplayBufferWidth;
        /// <summary>
        /// Static fields keep their values across form instances. The _tmp and _pre variants sit
        /// beside the main width and height values and are not initialized here, so they start at
        /// 0.
        /// </summary>
        static int nDisplayBufferWidth_tmp;
        static int nDisplayBufferWidth_pre;
        static int nDisplayBufferHeight;
        static int nDisplayBufferHeight_tmp;

        /// <summary>
        /// Becomes true only at the very end of MainActivity2_Load, after size capture, font
        /// recording, resize, layout and parameter setup have all run. Code that checks it can tell
        /// whether that first setup pass is complete.
        /// </summary>
        private Boolean isActivityLoaded = false;
        ResizeControl mResizeControl = new ResizeControl();
        /// <summary>
        /// Maps a control's Name to the font size it had when MainActivity2_Load ran. Entries are
        /// only ever added, never overwritten, so a later control that shares a name with an
        /// earlier one keeps the first size recorded.
        /// </summary>
        private Dictionary<String, float> mDictionaryFont = new Dictionary<string, float>();
        private bool bAdv_Setting = false;
        private bool bIsFreeze = false;
        private bool bIsForceFreezeSet = false;
        private bool bIsForceFreeze = false;
        private Bitmap bimage;
        private Bitmap bimage_AI;
        private Bitmap bimage_dual;
        private Bitmap bimage_dual_import;
        private Bitmap bimage_dual_import_smallImage;
        private Bitmap bimage_bladder_T;
        private Bitmap bimage_bladder_L;
        private Bitmap bimage_bladder_T_NO_AI;
        private Bitmap bimage_bladder_L_NO_AI;
        private Bitmap Mimage;
        private Bitmap PWimage;
        private UIFeature mUIFeature;
        private ProbeProperties probeProperties;

        //--------------------------------------------------------controls--------------------------------------------------------
        private Panel panel_top_bar;
        private PictureBox pictureBox_icon_menu;
        private Label label_end_exam;
        /// <summary>
        /// Started in FormInitialize together with timer_loop_1s, after the loading indicator is
        /// shown; neither timer is started by the constructor or by Load.
        /// </summary>
        private System.Windows.Forms.Timer timer_loop;
        private PictureBox pictureBox_Green_Line;
        private Panel panel_Modes;
        private Button button_Freeze;
        private FlowLayoutPanel flowLayoutPanel_Controls;
        private Button button_THI;
        private Button button_Spatial_Compd;
        private Button button_Freq;
        private Button button_Gain;
        private Button button_Enhance;
        private Button button_FPS;
        private Button button_Dynamic_Range;
        private Button button_Adv_Setting;
        private Button button_GrayMap;
        private Button button_Freeze_Timer;
        private Button button_Mirror;
        private FlowLayoutPanel flowLayoutPanel_Right_Panel;
        private Label label_RP_ProbeType_Title;
        private Label label_RP_ProbeType;
        private Label label_RP_Gain_Title;
        private Label label_RP_Gain;
        private Label label_RP_Dynamic_Range_Title;
        private Label label_RP_Dynamic_Range;
        private Label label_RP_Depth_Title;
        private Label label_RP_Depth;
        private Label label_RP_Curr_Preset_Title;
        private Label label_RP_Curr_Preset;
        private Label label_RP_Freq_Title;
        private Label label_RP_Freq;
        private Label label_RP_MHz;
        private Label label_RP_MI_Title;
        private Label label_RP_MI;
        private Label label_RP_TI_Title;
        private Label label_RP_TI;
        private Label label_RP_Voltage_Title;
        private Label label_RP_Voltage;
        private Label label_RP_GrayMap_Title;
        private Label label_RP_GrayMap;
        public Label label_MRN_Top_Title;
        private PictureBox pictureBox_loading;
        private PictureBox pictureBox_Temperature;
        private PictureBox pictureBox_WiFi;
        private PictureBox pictureBox_Battery;
        private System.Windows.Forms.Timer timer_Delay;
        private Panel panel_zoom;
        private TrackBar trackBar_zoom;
        private PictureBox pictureBox_zoom_in;
        private PictureBox pictureBox_zoom_out;
        private PictureBox pictureBox_split_screen;
        private ComboBox comboBox_depth;
        private Button button_Persistence;
        private Button button_Voltage;
        private Button button_m_prf;
        private Button button_Color_PRF;
        private Button button_Color_Gain;
        private Button button_Color_Wall_Filter;
        private Button button_Color_Threshold;
        private Button button_PW_Enter;
        private Button button_PW_Angle;
        private Button button_PW_Gate;
        private Button button_PW_Baseline;
        private Button button_PW_Reverse;
        private Button button_PW_PRF;
        private Button button_PW_Gain;
        private Button button_PW_Wall_Filter;
        private Button button_PW_Auto_Envelope;
        private Button button_PW_Auto_Measure;
        private Button button_Steering_Angle;
        private ModeButton button_B;
        private ModeButton button_PD;
        private ModeButton button_PW;
        private ModeButton button_M;
        private ModeButton button_CF;
        private System.Windows.Forms.Timer timer_loop_1s;
        private Label label_RP_HR;
        private Label label_RP_PSV;
        private Label label_RP_EDV;
        private Label label_RP_PI;
        private Label label_RP_RI;
        private Label label_RP_VTI;
        private Label label_RP_TAV_MAX;
        private Label label_RP_SB;
        private Label label_RP_SD;
        private Label label_RP_ACCL;
        private Label label_RP_ACCT;
        private Label label_RP_VFM;
        private Label label_RP_VFM_Max;
        private Label label_RP_Diam;
        private Label label_RP_blank;
        private Label label_RP_blank2;
        private System.Windows.Forms.Timer timer_PW_Measure;
        private System.Windows.Forms.Timer timer_eng_mode;
        private Label label_temperature;
        private Label label_battery_level;
        private Button button_RegRW;
        private PictureBox pictureBox_CenterLine;
        private System.Windows.Forms.Timer timer_toast;
        private ToastLabel toastLabel;
        private System.Windows.Forms.Timer timer_Delay_no_close;
        private System.Windows.Forms.Timer timer_Gsensor_freeze;
        private System.Windows.Forms.Timer timer_hook_mouse;
        private Label label_fps;
        private System.Windows.Forms.Timer timer_fps;
        private Label label_socketPort;
        private Button button_lineDensity;
        private PictureBox pictureBox_screenShot;
        private System.Windows.Forms.Timer timer_toast_live;
        private System.Windows.Forms.Timer timer_inference;
        private Button button_multifocus;
        private Button button_multifocus_depth;
        private PictureBox pictureBox_bladder_meas;
        /// <summary>
        /// Standard designer container. Components created by InitializeComponent with this
        /// container are disposed along with it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// These views are created by field initializers, which run before the constructor body.
        /// The constructor can therefore add them to Controls and subscribe to their events
        /// straight away.
        /// </summary>
        private FreezeLeftView mFreezeLeftView = new FreezeLeftView();
        private GeneralMeasureView mGeneralMeasureView = new GeneralMeasureView();
        private MeasureWindowView mMeasureWindowView = new MeasureWindowView();
        private AIMeasureView mAIMeasureView = new AIMeasureView();
        private BladderMeasView mBladderMeasView = new BladderMeasView();
        private ControlSeekBar CSBar = new ControlSeekBar();
        private RegRW RegRW = new RegRW();
        private TgcView TgcView = new TgcView();
        private MenuView MenuView = new MenuView();
        private AboutView AboutView = new AboutView();
        /// <summary>
        /// The six Zoom objects are built with indexes 0 to 5 and pushed into mZoomList in that
        /// order. Position i in mZoomList thus pairs with position i in mUsImgVList, whose views
        /// are built with the same indexes.
        /// </summary>
        private Zoom mZoomV1 = new Zoom(0);
        private Zoom mZoomV2 = new Zoom(1);
        private Zoom mZoomV3 = new Zoom(2);
        private Zoom mZoomV4 = new Zoom(3);
        private Zoom mZoomV5 = new Zoom(4);
        private Zoom mZoomV6 = new Zoom(5);
        private List<Zoom> mZoomList = new List<Zoom>();
        private bool bFirst_B_img_come_in = false;
        private int scrollPosition = 0;
        private bool isScrollBarVisible = false;
        /// <summary>
        /// The six image views take ids 0 to 5. The constructor adds them to mUsImgVList in id
        /// order, so a list index equals the id the view was built with.
        /// </summary>
        UsImageView mUsImgV1 = new UsImageView(0);
        UsImageView mUsImgV2 = new UsImageView(1);
        UsImageView mUsImgV3 = new UsImageView(2);
        UsImageView mUsImgV4 = new UsImageView(3);
        UsImageView mUsImgV5 = new UsImageView(4);
        UsImageView mUsImgV6 = new UsImageView(5);
        List<UsImageView> mUsImgVList = new List<UsImageView>();
        private float[] multiFocusArray = new float[101];
        private float frameRateBmode = 0f;
        /// <summary>
        /// Several value arrays are declared with a companion _len integer. The arrays have fixed
        /// capacities (3, 20, 2), and each counter starts at 0.
        /// </summary>
        private float[] frameRateBmodeArray = new float[3];
        private int frameRateBmodeArray_len = 0;
        private float freqB = 0f;
        private float[] freqArrayB = new float[20];
        private int freqArrayB_len = 0;
        private float[] freqArrayBH = new float[20];
        private int freqArrayBH_len = 0;
        private float[] voltageArray = new float[2];
        private int voltage_len = 0;

        private float voltageValue = 0f;
        private int probeType = 0; //0:Convex 1:Linear 2:Micro-convex 3:Phased 4:4D 5:TEE
        private float freezeTimerValue = 0f;
        private float[] freezeTimerArray = new float[20];
        private int freezeTimerArray_len = 0;
        private float[] colorGainArray = new float[20];
        private float[] colorThresholdArray = new float[20];
        private float[] pwGateArray = new float[255];
        private bool batteryLowVoltage_3 = false;
        private bool batteryLowVoltage_10 = false;
        private bool batteryLowVoltage_15 = false;
        private float[] lineDensityArray = new float[3];
        private int lineDensity_len = 0;

        private float lineDensityValue = 0f;
        private uint imageInCounter = 0;
        private uint imageInCounterFreeze = 0;  // freeze后保存第一张image流水
        private int annotateIndex = -1;         //當前點選的註釋項目
        private bool showMeasureWindow = false; //是否為檢測window

        //--------------------------------------------------------measure--------------------------------------------------------
        private int distanceIndex = -1;
        private int ellipseIndex = -1;
        private int markIndex = -1;
        private int arrowIndex = -1;
        private int angleIndex = -1;
        private int polygonIndex = -1;
        private int volumeLeftIndex = -1;
        private int volumeRightIndex = -1;

        private double bladderR = 1d;
        private readonly double bladderConstant = 0.52;
        private double bladderL = 1d;
        private bool canShowBladder = false;

        private bool bIsDuplex = false;
        private bool bBaselineReversePWmode = false;
        private bool bAutoEnvPWmode = false;
        private bool bAutoMeasurePWmode = false;
        /// <summary>
        /// All pulsed-wave result values start at 0 until measurement code elsewhere assigns them.
        /// </summary>
        private float HR = 0f;
        private float PSV = 0f;
        private float EDV = 0f;
        private float PI = 0f;
        private float RI = 0f;
        private float VTI = 0f;
        private float TAVMax = 0f;
        private float SB = 0f;
        private float SD = 0f;
        private float ACCL = 0f;
        private float ACCT = 0f;
        private float VFM = 0f;
        private float VFMMax = 0f;
        private float Diam = 0f;
        private float[] matrixValues = new float[9];

        private bool bEngMode = false;
        private int nEngModeClickCnt = 0;

        //--------------------------------------------------------panel preset--------------------------------------------------------
        PanelPreset mPanelPreset = new PanelPreset();
        /// <summary>
        /// The current preset id starts at 0. bApplyPresetIfBmodeSwitched starts false, so no
        /// preset is waiting to be applied on a mode switch.
        /// </summary>
        int nCurrSetId = 0;
        bool bApplyPresetIfBmodeSwitched = false;

        //--------------------------------------------------------tgc & menu & about--------------------------------------------------------
        private bool isShowTgc = false;//供Naviview 刷新tgc使用
        private bool isMenuOn = false;

        //--------------------------------------------------------alpha--------------------------------------------------------
        private int alpha_ToastLabel = 255;

        //--------------------------------------------------------loading--------------------------------------------------------
        public bool isShowLoading = false;
        public BodymarkSelectView mBodymarkSelectView = new BodymarkSelectView();
        public BodymarkView mBodymarkView = new BodymarkView();
        //--------------------------------------------------------AI--------------------------------------------------------
        public bool[] bFeatureEnable = new bool[32];
        //--------------------------------------------------------fps--------------------------------------------------------
        private int fpsCount = 0;
        //--------------------------------------------------------Gsensor--------------------------------------------------------
        public bool isScreenModeClicked = false;
        // --------------------------------------------------------dual--------------------------------------------------------
        public PictureBox pictureBox_dual_screen_import_smallImage = new PictureBox();
        public PictureBox pictureBox_dual_screen_import_smallImage_close = new PictureBox();
        public PictureBox pictureBox_dual_screen_import_smallImage_confirm = new PictureBox();
        //--------------------------------------------------------measure1sec--------------------------------------------------------
        public String imageSaveTime1SecLimit = "";
        //--------------------------------------------------------bladder save bladder2_img--------------------------------------------------------
        public BladderMeasSave2ndImage mBladderMeasSave2ndImage = new BladderMeasSave2ndImage();

        /// <summary>
        /// InitializeComponent has to run first because it creates the designer controls and timers
        /// that the rest of the class uses. Each custom view is then added to Controls. In WinForms
        /// a control added earlier sits in front of one added later unless BringToFront or
        /// SendToBack changes that. The order of the Add calls below therefore sets the default
        /// stacking of overlapping views.
        /// </summary>
        public MainActivity2()
        {
            InitializeComponent();
            // When the API key matches this value, the window icon and title are replaced. The
            // icon path is relative to the process working directory, and File.OpenRead throws if
            // the file is missing, so the constructor fails in that case. The using block closes
            // the stream once the Icon has been built.
            if (APIKey.GetAPIKey() == "ZENMERIO")
            {
                using (System.IO.FileStream fs = System.IO.File.OpenRead("Resource/SONO USG/appstore.ico"))
                {
                    this.Icon = new System.Drawing.Icon(fs);
                }
                this.Text = "SONO USG";
            }

            //--------------------------------------------------view add Control--------------------------------------------------
            this.Controls.Add(mFreezeLeftView);
            // All six freeze-panel click events are wired before the panel is hidden, so they fire
            // as soon as the panel is shown later.
            mFreezeLeftView.eventFreezeLeftViewMeasureClickHandler += new FreezeLeftView.FreezeLeftViewMeasureClickHandler(FreezeLeftView_MeasureClick);
            mFreezeLeftView.eventFreezeLeftViewSaveImageClickHandler += new FreezeLeftView.FreezeLeftViewSaveImageClickHandler(FreezeLeftView_SaveImageClick);
            mFreezeLeftView.eventFreezeLeftViewAnnotClickHandler += new FreezeLeftView.FreezeLeftViewAnnotClickHandler(FreezeLeftView_AnnotClick);
            mFreezeLeftView.eventFreezeLeftViewBodyMarkClickHandler += new FreezeLeftView.FreezeLeftViewBodyMarkClickHandler(FreezeLeftView_BodyMarkClick);
            mFreezeLeftView.eventFreezeLeftViewMakeVideoClickHandler += new FreezeLeftView.FreezeLeftViewMakeVideoClickHandler(FreezeLeftView_MakeVideoClick);
            mFreezeLeftView.eventFreezeLeftViewAiMeasureClickHandler += new FreezeLeftView.FreezeLeftViewAiMeasureClickHandler(FreezeLeftView_AiMeasureClick);
            mFreezeLeftView.Hide();
            //--------------------------------------------------view add Control--------------------------------------------------
            this.Controls.Add(CSBar);
            // The seek bar's close and set events are subscribed before it is hidden. It starts
            // invisible and must be shown by other code.
            CSBar.eventControlSeekBarCloseClickedHandlerClick += new ControlSeekBar.ControlSeekBarCloseClickedHandler(ControlSeekBarClose_Click);
            CSBar.eventControlSeekBarSetClickedHandlerClick += new ControlSeekBar.ControlSeekBarSetClickedHandler(ControlSeekBarSet_Click);
            CSBar.Hide();
            //--------------------------------------------------view add Control--------------------------------------------------
            mUsImgVList.Add(mUsImgV1);
            mUsImgVList.Add(mUsImgV2);
            mUsImgVList.Add(mUsImgV3);
            mUsImgVList.Add(mUsImgV4);
            mUsImgVList.Add(mUsImgV5);
            mUsImgVList.Add(mUsImgV6);
            mZoomList.Add(mZoomV1);
            mZoomList.Add(mZoomV2);
            mZoomList.Add(mZoomV3);
            mZoomList.Add(mZoomV4);
            mZoomList.Add(mZoomV5);
            mZoomList.Add(mZoomV6);
            //---------------------add用户控件--------------------
            this.Controls.Add(mUsImgVList[0]);
            this.Controls.Add(mUsImgVList[1]);
            this.Controls.Add(mUsImgVList[2]);
            this.Controls.Add(mUsImgVList[3]);
            this.Controls.Add(mUsImgVList[4]);
            this.Controls.Add(mUsImgVList[5]);
            //----------------------show第一個-------------------
            mUsImgVList[0].BringToFront();
            mUsImgVList[0].Hide();
            //----------------------初始化監聽-------------------
            mUsImgVList.ForEach(usImgV =>
            {
                usImgV.eventUsImageViewMouseUpHandler += new UsImageView.UsImageViewMouseUpHandler(UsImageView_MouseUp);
                usImgV.eventUsImageViewMouseDownHandler += new UsImageView.UsImageViewMouseDownHandler(UsImageView_MouseDown);
                usImgV.eventUsImageViewMouseMoveHandler += new UsImageView.UsImageViewMouseMoveHandler(UsImageView_MouseMove);
                usImgV.eventUsImageViewGetInitialZoomScaleHandler += new UsImageView.UsImageViewGetInitialZoomScaleHandler(UsImageView_GetInitialZoomScale);
                usImgV.eventUsImageViewShowPWmodeImageHandler += new UsImageView.UsImageViewShowPWmodeImageHandler(UsImageView_ShowPWmodeImage);
                usImgV.eventUsImageViewShowPanelPresetHandler += new UsImageView.UsImageViewShowPanelPresetHandler(UsImageView_ShowPanelPreset);
                usImgV.eventUsImageViewBodymarkViewClickHandler += new UsImageView.UsImageViewBodymarkViewClickHandler(UsImageViewBodymarkView_Click);
                usImgV.eventUsImageViewCineBufShowUltrasoundImageScrollHandler += new UsImageView.UsImageViewCineBufShowUltrasoundImageScrollHandler(UsImageViewCineBufShowUltrasoundImage_Scroll);
                usImgV.eventUsImageViewCineBufLeftArrowClickHandler += new UsImageView.UsImageViewCineBufLeftArrowClickHandler(UsImageViewCineBufLeftArrow_Click);
                usImgV.eventUsImageViewCineBufRightArrowClickHandler += new UsImageView.UsImageViewCineBufRightArrowClickHandler(UsImageViewCineBufRightArrow_Click);
                usImgV.eventUsImageViewCineBufTrackerBarMouseDownToUpHandler += new UsImageView.UsImageViewCineBufTrackerBarMouseDownToUpHandler(UsImageViewCineBufTrackerBarMouseDownToUp_Click);
                usImgV.eventUsImageViewDualScrUnfoldClickHandler += new UsImageView.UsImageViewDualScrUnfoldClickHandler(UsImageViewDualScrUnfold_Click);
                usImgV.eventUsImageViewDualScrCopyClickHandler += new UsImageView.UsImageViewDualScrCopyClickHandler(UsImageViewDualScrCopy_Click);
                usImgV.eventUsImageViewDualScrUploadClickHandler += new UsImageView.UsImageViewDualScrUploadClickHandler(UsImageViewDualScrUpload_Click);
                usImgV.eventUsImageViewDualScrImportClickHandler += new UsImageView.UsImageViewDualScrImportClickHandler(UsImageViewDualScrImport_Click);
                usImgV.eventUsImageViewBladderCancelClickHandler += new UsImageView.UsImageViewBladderCancelClickHandler(UsImageViewBladderCancel_Click);
            });
            //--------------------------------------------------view add Control--------------------------------------------------
            mPanelPreset.Hide();
            this.Controls.Add(mPanelPreset);
            mPanelPreset.eventPanelPresetSetProbeByPresetIDHandler += new PanelPreset.PanelPresetSetProbeByPresetIDHandler(PanelPreset_SetProbeByPresetID);
            mPanelPreset.eventPanelPresetSetProbeByPresetIDAfterBmodeHandler += new PanelPreset.PanelPresetSetProbeByPresetIDAfterBmodeHandler(PanelPreset_SetProbeByPresetIDAfterBmode);

            //--------------------------------------------------view add Control--------------------------------------------------
            this.Controls.Add(mGeneralMeasureView);
            mGeneralMeasureView.Hide();
            //--------------------------------------------------view add Control--------------------------------------------------
            this.Controls.Add(mMeasureWindowView);
            mMeasureWindowView.eventMeasureWindowViewClickedHandler += new MeasureWindowView.MeasureWindowViewClickedHandler(MeasureWindowView_Click);
            mMeasureWindowView.Hide();
            //--------------------------------------------------view add Control--------------------------------------------------
            this.Controls.Add(mAIMeasureView);
            mAIMeasureView.eventAIMeasureViewClickedHandler += new AIMeasureView.AIMeasureViewClickedHandler(AIMeasureView_Click);
            mAIMeasureView.Hide();
            //--------------------------------------------------view add Control--------------------------------------------------
            this.Controls.Add(mBladderMeasView);
            mBladderMeasView.eventBladderMeasClickedHandler += new BladderMeasView.BladderMeasClickedHandler(BladderMeasView_Click);
            mBladderMeasView.Hide();
            //--------------------------------------------------view add Control--------------------------------------------------
            this.Controls.Add(mBladderMeasSave2ndImage);
            mBladderMeasSave2ndImage.Hide();

            // The size and scale baselines are cleared here. MainActivity2_Load later sets X and Y
            // to the real width and height once the form exists at its design size.
            X = 0f;
            Y = 0f;
            newScaleX = 0f;
            newScaleY = 0f;
            newScale = 0f;
            // ResizeRedraw makes the whole form repaint on every resize instead of only the newly
            // exposed area. SupportsTransparentBackColor lets the form accept a BackColor whose
            // alpha is below 255.
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            // Only views 0 and 1 receive this form as their CommonCallback here; views 2 to 5 are
            // not given one in the constructor.
            mUsImgVList[0].initCommonCallback(this);
            mUsImgVList[1].initCommonCallback(this);

            //----------------reg scan binding-----------
            this.Controls.Add(RegRW);
            RegRW.eventRegRWExitClick += new RegRW.RegRWExitClickedHandler(ControlRegRWClose_Click);
            RegRW.Visible = false;
            //--------------------------------------------

            this.Controls.Add(TgcView);
            TgcView.eventTgcButtonClick += new TgcView.TgcButtonClickedHandler(ControlTgcView_Click);
            TgcView.eventRefreshTgcButtonClick += new TgcView.RefreshTgcButtonClickedHandler(ControlRefreshTgcView_Click);

            this.Controls.Add(MenuView);
            MenuView.eventAboutButtonClick += new MenuView.AboutButtonClickedHandler(ControlAboutView_Click);
            MenuView.eventEditPatientInfoButtonClick += new MenuView.EditPatientInfoButtonClickedHandler(ControlEditPatientInfo_Click);
            MenuView.eventMenuViewReviewClickHandler += new MenuView.MenuViewReviewClickHandler(MenuViewReview_Click);

            this.Controls.Add(AboutView);
            AboutView.eventConfirmButtonClick += new AboutView.ConfirmButtonClickedHandler(ControlConfirmButton_Click);
            AboutView.eventAcknowledgementButtonClick += new AboutView.AcknowledgementButtonClickedHandler(ControlAcknowledgementButton_Click);
            //----------------------BodymarkSelectView-----------------
            this.Controls.Add(mBodymarkSelectView);
            mBodymarkSelectView.Hide();
            mBodymarkSelectView.eventBodymarkSelectViewMouseClickHandler += new BodymarkSelectView.BodymarkSelectViewMouseClickHandler(BodymarkSelectView_MouseClick);
            mBodymarkSelectView.eventBodymarkClearViewMouseClickHandler += new BodymarkSelectView.BodymarkClearViewMouseClickHandler(BodymarkClearView_MouseClickHandler);
            //----------------------BodymarkView-----------------
            mBodymarkView.eventBodymarkViewConfirmClickHandler += new BodymarkView.BodymarkViewConfirmClickHandler(BodymarkViewConfirm_Click);
            mBodymarkView.eventBodymarkViewOnPaintTriggerHandler += new BodymarkView.BodymarkViewOnPaintTriggerHandler(BodymarkViewOnPaint_Trigger);
            this.Controls.Add(mBodymarkView);
            mBodymarkView.Hide();
            mUsImgVList[0].mUsImageFull.mBodymarkView.Hide();

            //--------------------------------------dual-------------------------------------
            this.Controls.Add(pictureBox_dual_screen_import_smallImage);
            pictureBox_dual_screen_import_smallImage.SizeMode = PictureBoxSizeMode.Zoom;
            pictureBox_dual_screen_import_smallImage.BackColor = Color.Transparent;
            pictureBox_dual_screen_import_smallImage.Visible = false;
            pictureBox_dual_screen_import_smallImage.BringToFront();

            pictureBox_dual_screen_import_smallImage.Controls.Add(pictureBox_dual_screen_import_smallImage_close);
            pictureBox_dual_screen_import_smallImage_close.SizeMode = PictureBoxSizeMode.Zoom;
            pictureBox_dual_screen_import_smallImage_close.Visible = true;
            pictureBox_dual_screen_import_smallImage_close.BringToFront();
            pictureBox_dual_screen_import_smallImage_close.MouseClick += new MouseEventHandler(pictureBox_dual_screen_import_smallImage_close_MouseClick);

            pictureBox_dual_screen_import_smallImage.Controls.Add(pictureBox_dual_screen_import_smallImage_confirm);
            pictureBox_dual_screen_import_smallImage_confirm.SizeMode = PictureBoxSizeMode.Zoom;
            pictureBox_dual_screen_import_smallImage_confirm.Visible = true;
            pictureBox_dual_screen_import_smallImage_confirm.BringToFront();
            pictureBox_dual_screen_import_smallImage_confirm.MouseClick += new MouseEventHandler(pictureBox_dual_screen_import_smallImage_confirm_MouseClick);
            //------------------------------------------------------------------------------------------------------------------------------------

        }

        /// <summary>
        /// this() runs the full parameterless constructor first, so every view is built and wired
        /// before the calling form is stored.
        /// </summary>
        public MainActivity2(System.Windows.Forms.Form callingForm) : this()
        {
            mCallingForm = callingForm;
        }

        /// <summary>
        /// X and Y are captured before InitialResize, so they hold the size the form loaded at.
        /// Fonts are recorded before any resize, so mDictionaryFont keeps the design-time sizes.
        /// Here InitialLayout runs before InitialParameter and both receive this form's own Name,
        /// whereas FormInitialize passes the caller's name and calls them in the opposite order.
        /// </summary>
        private void MainActivity2_Load(object sender, EventArgs e)
        {
            X = this.Width;
            Y = this.Height;
            InitialRecordFontSize(this);
            InitialResize(this);
            InitialLayout(this.Name);
            InitialParameter(this.Name);
            // SetTag runs after layout and parameter setup, so it sees the controls in the state
            // those two calls leave them in.
            mResizeControl.SetTag(this);
            isActivityLoaded = true;
            // Sets a static flag on DeviceConnActivity, which any code reading
            // DeviceConnActivity.isScanMode will see from this point on.
            DeviceConnActivity.isScanMode = true;
        }

        public void FormInitialize(string callingActivityName)
        {
            // A return from PatientActivity or SavedExamDetailActivity within 500 ms of opening it
            // must not leave the hide of timer_Delay_no_close pending.
            timer_Delay_no_close.Stop();
            // A stored form style of 2 maximizes the window. Any other value restores a normal
            // window from the stored width, height and position. For example, a style of 1 with a
            // stored width of 1280, height of 800, x of 100 and y of 50 gives a 1280x800 window at
            // (100,50).
            if (InitFormPosScaleControl.GetCurrFormPosScale(InitFormPosScaleControl.EnumFormPosScale.CURR_FORM_STYLE) == 2)
            {
                this.WindowState = FormWindowState.Maximized;
            }
            else
            {
                this.WindowState = FormWindowState.Normal;
                // StartPosition must be Manual for the Location set below to be honoured; with the
                // other start modes Windows picks the position itself.
                this.StartPosition = FormStartPosition.Manual;
                this.Size = new Size(InitFormPosScaleControl.GetCurrFormPosScale(InitFormPosScaleControl.EnumFormPosScale.CURR_FORM_WIDTH), InitFormPosScaleControl.GetCurrFormPosScale(InitFormPosScaleControl.EnumFormPosScale.CURR_FORM_HEIGHT));
                this.Location = new Point(InitFormPosScaleControl.GetCurrFormPosScale(InitFormPosScaleControl.EnumFormPosScale.CURR_FORM_POS_X), InitFormPosScaleControl.GetCurrFormPosScale(InitFormPosScaleControl.EnumFormPosScale.CURR_FORM_POS_Y));
            }
            // Parameters are set up before layout here, and both use the caller's name, so the
            // screen can be arranged for the form it came from.
            InitialParameter(callingActivityName);
            InitialLayout(callingActivityName);
            // The loading indicator is shown before the loop timers start, so it is already
            // visible when the first timer tick runs.
            ShowLoading();
            timer_loop.Start();
            timer_loop_1s.Start();
            createExamStartDateTime();
        }

        /// <summary>
        /// Walks the control tree depth-first, recording each descendant's font size under its
        /// Name. The control passed in is not recorded, only its children and their children. For
        /// example, for panel_top_bar containing label_end_exam, the panel's size is stored first,
        /// then the recursion stores the label's.
        /// </summary>
        public void InitialRecordFontSize(Control cons)
        {
            foreach (Control c in cons.Controls)
            {
                // The ContainsKey check stops Add from throwing when two controls share a name;
                // the first size seen for that name is the one kept.
                if (!mDictionaryFont.ContainsKey(c.Name))
                {
                    mDictionaryFont.Add(c.Name, c.Font.Size);
                }
                // Only controls that have children are recursed into, so leaf controls end the
                // walk at their own level.
                if (c.Controls.Count > 0)
                {
                    InitialRecordFontSize(c);
                }
            }
        }
    }
}
