using System;
using System.Runtime.InteropServices;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Net.NetworkInformation;

namespace Probe_API
{
    /// <summary>
    /// Listeners on event callbacks
    /// </summary>
    public static class Listner
    {
        #region System Events
        ///
        /// <summary>
        /// Processing is done while initializing.
        /// </summary>
        public const int ON_INITIALIZED = 100;
        ///
        /// <summary>
        /// Error is occurred while initializing.
        /// </summary>
        public const int ON_INITIALIZED_ERROR = 101;
        ///
        /// <summary>
        /// Already initialized.
        /// </summary>
        public const int ON_INITIALIZED_ALREADY_DONE = 102;
        ///
        /// <summary>
        /// FPGA spi triggers successfully received.
        /// </summary>
        public const int ON_INITIALIZED_FPGA_SPI_TRIGGER = 103;
        ///
        /// <summary>
        /// FPGA spi triggers failed to receive.
        /// </summary>
        public const int ON_INITIALIZED_FPGA_SPI_TRIGGER_ERROR = 104;
        ///
        /// <summary>
        /// Processing is done while probe set.
        /// </summary>
        public const int ON_INITIALIZED_PROBE_SET = 105;
        ///
        /// <summary>
        /// Low voltage error while on processed while initializing.
        /// </summary>
        public const int ON_INITIALIZING_LOW_VOLTAGE_ERROR = 106;
        ///
        /// <summary>
        /// Overheat error while on processed while initializing.
        /// </summary>
        public const int ON_INITIALIZING_HI_TEMPERATURE_ERROR = 107;
        ///
        /// <summary>
        /// System error status change.
        /// </summary>
        public const int ON_SYSTEM_ERROR = 108;
        ///
        /// <summary>
        /// Maximum count of system event.
        /// </summary>
        public const int ON_SYSTEM_MAX = 109;
        ///
        /// <summary>
        /// Wifi connection succeeded
        /// </summary>
        public const int ON_INITIALIZED_CONNECTION_SUCCESS = 110;
        ///
        /// <summary>
        /// wifi connection failed
        /// </summary>
        public const int ON_INITIALIZED_CONNECTION_ERROR = 111;
        #endregion
        #region Info Events
        ///
        /// <summary>
        /// Current battery level is too low to run.
        /// </summary>
        public const int ON_BATTERY_LEVEL_TOO_LOW_ERROR = 200;
        ///
        /// <summary>
        /// Current temperature degree is exceeded overheat standard.
        /// </summary>
        public const int ON_TEMPERATURE_OVERHEAT_ERROR = 201;
        ///
        /// <summary>
        /// Current temperature degree is back in stable range.
        /// </summary>
        public const int ON_TEMPERATURE_RECOVERY_ERROR = 202;
        ///
        /// <summary>
        /// Probe button pressed state.
        /// </summary>
        public const int ON_BUTTON_PRESSED = 203;
        ///
        /// <summary>
        /// Probe button released.
        /// </summary>
        public const int ON_BUTTON_RELEASED = 204;
        ///
        /// <summary>
        /// Y-axis acceleration sensor change.
        /// </summary>
        public const int ON_GSENSOR_RECEIVE = 205;
        ///
        /// <summary>
        /// Maximum count of info event.
        /// </summary>
        public const int ON_INFO_MAX = 206;

        ///
        /// <summary>
        /// Common asynchronous processing is done.
        /// </summary>
        public const int ON_COMMON_ASYN_DONE = 207;
        #endregion
        #region Scan Events
        ///
        /// <summary>
        /// Connection to probe failed.
        /// </summary>
        public const int ON_CONNECTION_ERROR = 400;
        ///
        /// <summary>
        /// Connection to probe is done successfully.
        /// </summary>
        public const int ON_CONNECTION_SUCCESS = 401;
        ///
        /// <summary>
        /// Scan signal on.
        /// </summary>
        public const int ON_SCAN_STARTED = 402;
        ///
        /// <summary>
        /// Failed to start scan.
        /// </summary>
        public const int ON_SCAN_STARTED_ERROR = 403;
        ///
        /// <summary>
        /// Scan signal off.
        /// </summary>
        public const int ON_SCAN_STOPPED = 404;
        ///
        /// <summary>
        /// Scanned new raw image shape.
        /// </summary>
        public const int ON_NEW_RAW_IMAGE_READY = 405;
        ///
        /// <summary>
        /// Scanned new pulse wave.
        /// </summary>
        public const int ON_NEW_PW_READY = 406;
        ///
        /// <summary>
        /// Mode switched.
        /// </summary>
        public const int ON_MODE_SWITCHED = 407;
        ///
        /// <summary>
        /// Mode switching failed.
        /// </summary>
        public const int ON_MODE_SWITCHING_ERROR = 408;
        ///
        /// <summary>
        /// Frequency switching is done successfully.
        /// </summary>
        public const int ON_FREQ_SET = 409;
        ///
        /// <summary>
        /// Failed to switch frequency.
        /// </summary>
        public const int ON_FREQ_SET_ERROR = 410;
        ///
        /// <summary>
        /// Depth switching is done successfully.
        /// </summary>
        public const int ON_DEPTH_SET = 411;
        ///
        /// <summary>
        /// Failed to switch depth.
        /// </summary>
        public const int ON_DEPTH_SET_ERROR = 412;
        ///
        /// <summary>
        /// PRF setting is done successfully.
        /// </summary>
        public const int ON_COLORPRF_SET = 413;
        ///
        /// <summary>
        /// Failed to set PRF.
        /// </summary>
        public const int ON_COLORPRF_SET_ERROR = 414;
        ///
        /// <summary>
        /// Sensitivity switching is done successfully.
        /// </summary>
        public const int ON_COLORSENSITIVITY_SET = 415;
        ///
        /// <summary>
        /// Failed to switch sensitivity.
        /// </summary>
        public const int ON_COLORSENSITIVITY_SET_ERROR = 416;
        ///
        /// <summary>
        /// Wall filter switching is done successfully.
        /// </summary>
        public const int ON_COLORWALLFILTER_SET = 417;
        ///
        /// <summary>
        /// Failed to switch wall filter.
        /// </summary>
        public const int ON_COLORWALLFILTER_SET_ERROR = 418;
        ///
        /// <summary>
        /// Noise switching is done successfully.
        /// </summary>
        public const int ON_COLORNOISE_SET = 419;
        ///
        /// <summary>
        /// Failed to switch noise.
        /// </summary>
        public const int ON_COLORNOISE_SET_ERROR = 420;
        ///
        /// <summary>
        /// Angle switching is done successfully.
        /// </summary>
        public const int ON_COLORANGLE_SET = 421;
        ///
        /// <summary>
        /// Failed to switch angle.
        /// </summary>
        public const int ON_COLORANGLE_SET_ERROR = 422;
        ///
        /// <summary>
        /// Compound number of B mode switching is done successfully.
        /// </summary>
        public const int ON_COMPOUNDNUMBMODE_SET = 423;
        ///
        /// <summary>
        /// Failed to switch compound number of B mode.
        /// </summary>
        public const int ON_COMPOUNDNUMBMODE_SET_ERROR = 424;
        ///
        /// <summary>
        /// TGC of B mode switching is done successfully.
        /// </summary>
        public const int ON_TGCTABLEBMODE_SET = 425;
        ///
        /// <summary>
        /// Failed to switch TGC of B mode.
        /// </summary>
        public const int ON_TGCTABLEBMODE_SET_ERROR = 426;
        ///
        /// <summary>
        /// TGC of C mode switching is done successfully.
        /// </summary>
        public const int ON_TGCTABLECMODE_SET = 427;
        ///
        /// <summary>
        /// Failed to switch TGC of C mode.
        /// </summary>
        public const int ON_TGCTABLECMODE_SET_ERROR = 428;
        ///
        /// <summary>
        /// Frame number of B mode switching is done successfully.
        /// </summary>
        public const int ON_CYCLENUMBMODE_SET = 429;
        ///
        /// <summary>
        /// Failed to switch frame number of B mode.
        /// </summary>
        public const int ON_CYCLENUMBMODE_SET_ERROR = 430;
        ///
        /// <summary>
        /// Frame number of C mode switching is done successfully.
        /// </summary>
        public const int ON_CYCLENUMCMODE_SET = 431;
        ///
        /// <summary>
        /// Failed to switch frame number of C mode.
        /// </summary>
        public const int ON_CYCLENUMCMODE_SET_ERROR = 432;
        ///
        /// <summary>
        /// Frame number of PW mode switching is done successfully.
        /// </summary>
        public const int ON_CYCLENUMPWMODE_SET = 433;
        ///
        /// <summary>
        /// Failed to switch frame number of PW mode.
        /// </summary>
        public const int ON_CYCLENUMPWMODE_SET_ERROR = 434;
        ///
        /// <summary>
        /// Freeze timer switching is done successfully.
        /// </summary>
        public const int ON_FREEZETIMER_SET = 435;
        ///
        /// <summary>
        /// Failed to switch freeze timer.
        /// </summary>
        public const int ON_FREEZETIMER_SET_ERROR = 436;
        ///
        /// <summary>
        /// Frame rate of B mode switching is done successfully.
        /// </summary>
        public const int ON_FRAMERATEBMODE_SET = 437;
        ///
        /// <summary>
        /// Failed to switch frame rate of B mode.
        /// </summary>
        public const int ON_FRAMERATEBMODE_SET_ERROR = 438;
        ///
        /// <summary>
        /// Frame rate of C mode switching is done successfully.
        /// </summary>
        public const int ON_FRAMERATECMODE_SET = 439;
        ///
        /// <summary>
        /// Failed to switch frame rate of C mode.
        /// </summary>
        public const int ON_FRAMERATECMODE_SET_ERROR = 440;
        ///
        /// <summary>
        /// Scan line of M mode switching is done successfully.
        /// </summary>
        public const int ON_SCANLINEMMODE_SET = 441;
        ///
        /// <summary>
        /// Failed to switch scan line of M mode.
        /// </summary>
        public const int ON_SCANLINEMMODE_SET_ERROR = 442;
        ///
        /// <summary>
        /// Scan line of PW mode switching is done successfully.
        /// </summary>
        public const int ON_SCANLINEPWMODE_SET = 443;
        ///
        /// <summary>
        /// Failed to switch scan line of PW mode.
        /// </summary>
        public const int ON_SCANLINEPWMODE_SET_ERROR = 444;
        ///
        /// <summary>
        /// Decimation of PW mode switching is done successfully.
        /// </summary>
        public const int ON_DECIMATION_PW_SET = 445;
        ///
        /// <summary>
        /// Failed to switch decimation of PW mode.
        /// </summary>
        public const int ON_DECIMATION_PW_SET_ERROR = 446;
        ///
        /// <summary>
        /// Gate of PW mode switching is done successfully.
        /// </summary>
        public const int ON_GATE_PW_SET = 447;
        ///
        /// <summary>
        /// Failed to switch gate of PW mode.
        /// </summary>
        public const int ON_GATE_PW_SET_ERROR = 448;
        ///
        /// <summary>
        /// Ensemble of PW mode switching is done successfully.
        /// </summary>
        public const int ON_ENSEMBLE_PW_SET = 449;
        ///
        /// <summary>
        /// Failed to switch ensemble of PW mode.
        /// </summary>
        public const int ON_ENSEMBLE_PW_SET_ERROR = 450;
        ///
        /// <summary>
        /// Scan line of B mode switching is done successfully.
        /// </summary>
        public const int ON_SCANLINESBMODE_SET = 451;
        ///
        /// <summary>
        /// Failed to switch scan line of B mode.
        /// </summary>
        public const int ON_SCANLINESBMODE_SET_ERROR = 452;
        ///
        /// <summary>
        /// Voltage switching is done successfully.
        /// </summary>
        public const int ON_VOLTAGE_SET = 453;
        ///
        /// <summary>
        /// Failed to switch voltage.
        /// </summary>
        public const int ON_VOLTAGE_SET_ERROR = 454;
        ///
        /// <summary>
        /// preset apply is done successfully
        /// </summary>
        public const int ON_PRESET_APPLY = 455;

        /// <summary>
        /// ui event done
        /// </summary>
        public const int ON_UI_EVENT_DONE = 456;
        /// <summary>
        /// wifi reconenct
        /// </summary>
        public const int ON_RECONNECT_END = 457;
        ///
        /// <summary>
        /// Maximum count of scan event.
        /// </summary>
        public const int ON_SCAN_MAX = 458;

        /// <summary>
        /// Codes are grouped by hundreds: system events in the 100s, info events in the 200s and
        /// scan events in the 400s, so code / 100 gives the group (405 / 100 = 4). ON_IQ_SCAN,
        /// ON_PW_DUPLEX_UPDATE and ON_VIEW_EXT_STATUS_CHANGE are 459 to 461, above ON_SCAN_MAX
        /// (458). A range test such as code &gt;= ON_CONNECTION_ERROR &amp;&amp; code &lt;
        /// ON_SCAN_MAX leaves these three out. The other blocks follow the same pattern:
        /// ON_INITIALIZED_CONNECTION_SUCCESS and ON_INITIALIZED_CONNECTION_ERROR (110, 111) sit
        /// above ON_SYSTEM_MAX (109), and ON_COMMON_ASYN_DONE (207) sits above ON_INFO_MAX (206).
        /// </summary>
        public const int ON_IQ_SCAN = 459;
        public const int ON_PW_DUPLEX_UPDATE = 460;
        /// <summary>
        /// Codes 400 to 461 are all taken, so the next scan event code is 462. Reusing a lower
        /// number would make two events indistinguishable in the callback.
        /// </summary>
        public const int ON_VIEW_EXT_STATUS_CHANGE = 461;

        #endregion

        /// <summary>
        /// Max number of Network SSID parameter
        /// </summary>
        public const int NETWORK_SSID_MAXIMUN_LENGTH = 100;

        /// <summary>
        /// Sheath ID .
        /// </summary>
        public const int ID_MSK = 0;
        /// <summary>
        /// IMT ID .
        /// </summary>
        public const int ID_IMT = 1;
        /// <summary>
        /// bladder t ID.
        /// </summary>
        public const int ID_BLADDER_T = 2;
        /// <summary>
        /// bladder l ID .
        /// </summary>
        public const int ID_BLADDER_L = 3;
        /// <summary>
        /// MAX.
        /// </summary>
        public const int ID_MAX = 4;

        #region Enums & Structs

        #region Enums

        /// <summary>
        /// Value of scan modes.
        /// </summary>
        public enum EnumMode
        {
            /// <summary>
            /// B mode.
            /// </summary>
            MODE_B = 0,
            /// <summary>
            /// M mode.
            /// </summary>
            MODE_M = 1,
            /// <summary>
            /// C mode.
            /// </summary>
            MODE_C = 2,
            /// <summary>
            /// Pulse wave mode .
            /// </summary>
            MODE_PW = 3,
            /// <summary>
            /// Color power angio mode.
            /// </summary>
            MODE_PD = 4,
            /// <summary>
            /// Power intensity image.
            /// </summary>
            MODE_PDI = 5,
            /// <summary>
            /// Directional power intensity image.
            /// </summary>
            MODE_DPDI = 6,
            /// <summary>
            /// Elastic mode (elastography).
            /// </summary>
            MODE_ELAST = 7,
            /// <summary>
            /// 3D mode.
            /// </summary>
            MODE_3D = 8,
            /// <summary>
            /// Velocity mode.
            /// </summary>
            MODE_VELO = 9,
            /// <summary>
            /// L mode.
            /// </summary>
            MODE_L = 10,
            /// <summary>
            /// No mode reported yet.
            /// </summary>
            MODE_UNKNOWN = -1

        };

        ///
        /// <summary>
        /// Value of Parameter Id.
        /// </summary>
        public enum ParamId
        {

            ///<summary>
            /// Probe scan frequency
            /// </summary>
            PARAM_FREQ = 0,
            ///<summary>
            /// Probe thi frequency
            /// </summary>
            PARAM_FREQ_THI = 1,
            ///<summary>
            /// Probe rx frequency
            /// </summary>
            PARAM_FREQ_RX = 2,

            ///<summary>
            /// Depth.
            /// </summary>
            PARAM_DEPTH = 3,
            ///<summary>
            /// Edge Enhancement mode - 0(Low), 1(Normal), 2(Middle), 3(High)
            /// </summary>
            PARAM_ENHANCEMENT = 4,
            ///<summary>
            /// Dynamic range.
            /// </summary>
            PARAM_DR = 5,
            ///<summary>
            /// Gray map.
            /// </summary>
            PARAM_GRAY_MAP = 6,
            ///<summary>
            /// Gain(Brightness) - 0 ~ 50
            /// </summary>
            PARAM_GAIN = 7,
            ///<summary>
            /// BTGC / CTGC(depth control).
            /// </summary>
            PARAM_TGC_ARRAY = 8,

            ///<summary>
            /// PRF(Pulse Repetition Frequency) - 3 ~ 50kHz
            /// </summary>
            PARAM_PRF = 9,
            ///<summary>
            /// Processs cycle number - 1:Fast, 2:Normal, 3:Precise, 4:Very precise
            /// </summary>
            PARAM_CYCLE_NUM = 10,
            ///<summary>
            /// Scan compound number (divided scanning angle) - 1(None), 3(S) or 5(Q) or 7 (H) or 9 (P), 13(Super P).
            /// </summary>
            PARAM_COMPOUND_NUM = 11,
            ///<summary>
            /// Frame rate (time or amplitude of one frame)
            /// </summary>
            PARAM_FRAME_RATE = 12,
            ///<summary>
            /// Processed frame rate.
            /// </summary>
            PARAM_TRUE_FRAME_RATE = 13,
            ///<summary>
            /// Persistence
            /// </summary>
            PARAM_PERSISTENCE = 14,
            ///<summary>
            /// Angle (Angio, Color map orientation) - 1(Low) ~ 3(High)
            /// </summary>
            PARAM_COLOR_ANGLE = 15,
            ///<summary>
            /// Sensitivity.
            /// </summary>
            PARAM_COLOR_SENSITIVITY = 16,
            ///<summary>
            /// NoiseReduction/Noise Suppressant - 0(Off) ~ 3(High)
            /// </summary>
            PARAM_COLOR_NOISE = 17,
            ///<summary>
            /// Velocity threshold.
            /// </summary>
            PARAM_COLOR_VELOCITY_THRESHOLD = 18,
            ///<summary>
            /// Variance threshold.
            /// </summary>
            PARAM_COLOR_VARIANCE_THRESHOLD = 19,
            ///<summary>
            /// Scan lines - 0(w), 1(n)
            /// </summary>
            PARAM_SCAN_LINES = 20,
            ///<summary>
            /// Focus position.
            /// </summary>
            PARAM_FOCUS_BMODE = 21,
            ///<summary>
            /// System voltage.
            /// </summary>
            PARAM_VOLTAGE = 22,
            ///<summary>
            /// probe ohm status
            /// </summary>
            PARAM_OHM = 23,

            ///<summary>
            /// Wall filter - 0(Off), 1(3 parameters), 2(2 parameters)
            /// </summary>
            PARAM_WALL_FILTER = 24,
            ///<summary>
            /// Wall filter frequency.
            /// </summary>
            PARAM_WALL_FILTER_FREQ = 25,

            ///<summary>
            /// Gate number.
            /// </summary>
            PARAM_GATE_NUM_PW = 26,//Gate number 구할때 사용.
            ///<summary>
            /// Sample volume.
            /// </summary>
            PARAM_GATE_MM_PW = 27,
            ///<summary>
            /// alpha correction.
            /// </summary>
            PARAM_GATE_ANGLE_PW = 28,

            ///<summary>
            /// PW sweep speed / Decimation.
            /// </summary>
            PARAM_DECIMATION = 29,

            ///<summary>
            /// Ensemble (Velocity Resolution).
            /// </summary>
            PARAM_ENSEMBLE_PW = 30,

            /// <summary>
            /// focus-depth
            /// </summary>
            PARAM_QUERY_SYS_FOCUS = 31,

            ///<summary>
            /// VTI Measure - Envelope on-off.
            /// </summary>
            PARAM_PW_MEASURE_VTI_ENV = 32,
            ///<summary>
            /// VTI Measure - Point on-off.
            /// </summary>
            PARAM_PW_MEASURE_VTI_POINT = 33,

            ///<summary>
            /// SmartHarmonics.
            /// </summary>
            PARAM_SPATIAL_COMPOUNDING = 34,

            ///<summary>
            /// wifi 재연결 on/off
            /// </summary>
            PARAM_ENABLE_RECONNECT = 35,

            #region NEDDLE ENHANCEMENT

            /// <summary>
            /// Needle enhancement
            /// </summary>
            PARAM_NEEDLE_ENHANCE = 36,

            /// <summary>
            /// receive angle value
            /// </summary>
            PARAM_NEEDLE_ANGLE = 37,

            /// <summary>
            /// color gain
            /// </summary>
            PARAM_NEEDLE_GAIN = 38,

            /// <summary>
            /// Linked Parameter Index
            /// </summary>
            PARAM_NEEDLE_ENHANCEMENT_ADJUST_PARAM_INDEX = 39,

            /// <summary>
            /// linked value
            /// </summary>
            PARAM_NEEDLE_ENHANCEMENT_PARAM_ADJUST_RATIO = 40,

            /// <summary>
            /// Parameter value
            /// </summary>
            PARAM_NEEDLE_ENHANCEMENT_PARAM_VALUE = 41,

            /// <summary>
            /// function on frequency
            /// </summary>
            PARAM_NEEDLE_ENHANCEMENT_FREQUENCY = 42,

            /// <summary>
            /// output Raw image
            /// </summary>
            PARAM_OUTPUT_NEEDLE_ENHANCE_RAW_IMAGE = 43,


            #endregion

            /// <summary>
            /// multi focus
            /// </summary>
            PARAM_MULTI_FOCUS = 44,


            /// <summary>
            /// multi focus point
            /// </summary>
            PARAM_MULTI_FOCUS_POINT = 45,

            /// <summary>
            /// iq event
            /// </summary>
            PARAM_AUTO_ADJUST_IQ = 46,

            /// <summary>
            /// pw duplex position
            /// </summary>
            PARAM_PW_DUPLEX_LOCATION = 47,

            /// <summary>
            /// view extension
            /// </summary>
            PARAM_VIEW_EXTENSION = 48,

            /// <summary>
            /// view extension angle
            /// </summary>
            PARAM_VIEW_EXTENSION_ANGLE = 49,

            /// <summary>
            /// view extension max depth
            /// </summary>
            PARAM_VIEW_EXTENSION_MAX_DEPTH = 50,

            /// <summary>
            /// Scan parameter ids run from 0 to 50 with no gaps. ParamId_MAX (51) is therefore also
            /// their count, and the length an array indexed by them would need. A new scan
            /// parameter takes 51 and this moves to 52. Scan parameters can grow to 199 before they
            /// reach the system option block at 200.
            /// </summary>
            ParamId_MAX = 51,

            /// <summary>
            /// System option ids form their own block from 200 up to SysOptId_MAX (218), so there
            /// are 18 of them. Subtracting 200 gives a zero-based index: SYS_FREEZE_TIMER (203)
            /// maps to 3. The numbers 200 to 207 are also the info event codes, so 203 is both
            /// SYS_FREEZE_TIMER and ON_BUTTON_PRESSED. A bare int cannot tell them apart; keep the
            /// ParamId type when passing these ids.
            /// </summary>
            SYS_MENU_ADV_ON = 200,
            /// <summary>
            /// Probe angle - 15~90
            /// </summary>
            SYS_PROBE_ANGLE = 201,
            /// <summary>
            /// Color map(TYCBRG(Sys) , Chilin, B&amp;W, Hi, Low)
            /// </summary>
            SYS_COLOR_MAP_ARRAY = 202,
            /// <summary>
            /// 10:min , 30 :max (C,L,V,PD,PW, 3D - Locks the display screen for 30(10) seconds)
            /// </summary>
            SYS_FREEZE_TIMER = 203,
            /// <summary>
            ///  1: B mode encoded,: else  : raw
            /// </summary>
            SYS_JPEG_ENCODE_BMODE = 204,
            /// <summary>
            /// jpeg encode guality
            /// </summary>
            SYS_JPEG_ENCODE_QUALITY = 205,
            /// <summary>
            /// Power charge control( 1,2, 3)
            /// </summary>
            SYS_CHARGE_CONTROL = 206,
            /// <summary>
            /// system feature type  
            /// </summary>
            SYS_FEATURE_TYPE_ARRAY = 207,
            /// <summary>
            /// thermal tempearr..
            /// </summary>
            SYS_THROTTLE_HALF_TEMPERATURE = 208,
            /// <summary>
            /// /wifi connection - lost and recover 
            /// </summary>
            SYS_APP_STATUS_RECONNECT = 209,
            ///
            /// <summary>
            /// Upside down.
            /// </summary>
            SYS_UPSIDE_DOWN = 210,
            ///
            /// <summary>
            /// Color Negative/Inverted 
            /// </summary>
            SYS_COLOR_NEG_INV = 211,
            ///
            /// <summary>
            /// ColorFlowPolarity - Normal, Inverted, Side, SpDoppler Polarity, velocity negative,Inverted + velocity negative
            /// </summary>
            SYS_COLOR_POLARITY = 212,

            /// <summary>
            /// Needle enhancement line
            /// </summary>
            SYS_NEEDLE_ENHANCE_VERTEX_LOCATION = 213,

            /// <summary>
            /// 2.4G Available channels
            /// </summary>
            SYS_2_4G_AVAILABLE_CHANNEL = 214,
            /// <summary>
            /// 5G Available channels
            /// </summary>
            SYS_5G_AVAILABLE_CHANNEL = 215,
            /// <summary>
            /// invalid WIFI channel
            /// </summary>
            SYS_INVALID_WIFI_CHANNEL = 216,
            /// <summary>
            /// AUTH_FAIL
            /// </summary>
            SYS_AUTH_FAIL = 217,

            ///<summary>
            ///MAX
            /// </summary>
            SysOptId_MAX = 218,

            #region Json
            /// <summary>
            /// JSON ids 219 to 223 start right after SysOptId_MAX (218), not at a round number like
            /// the other blocks. A new system option would take 218 and push SysOptId_MAX to 219,
            /// the value of JSON_PROBE_TYPE. Move the JSON block before adding system options.
            /// </summary>
            JSON_PROBE_TYPE = 219,
            JSON_DEPTH = 220,
            JSON_WIDTHPX = 221,
            JSON_HEIGHTPX = 222,
            JSON_MIRROR = 223,

            /// <summary>
            /// One past JSON_MIRROR, giving five JSON ids (224 minus 219).
            /// </summary>
            Json_Id_Max = 224,
            #endregion
            #region RawDataSet
            ///<summary>
            ///register values
            /// </summary>
            RD_REGISTERS_LOG = 400,
            /// <summary>
            /// resiter table 
            /// </summary>
            RD_TABLE_LOG = 401,

            /// <summary>
            /// RD_AFE_REG_ADDR and RD_AFE_REG_VALUE (402, 403) complete the raw-data block 400 to
            /// 403. These numbers match the scan event codes ON_CONNECTION_ERROR,
            /// ON_CONNECTION_SUCCESS, ON_SCAN_STARTED and ON_SCAN_STARTED_ERROR. An int of 402
            /// alone cannot tell RD_AFE_REG_ADDR from ON_SCAN_STARTED.
            /// </summary>
            RD_AFE_REG_ADDR = 402,
            RD_AFE_REG_VALUE = 403,

            /// <summary>
            /// One past RD_AFE_REG_VALUE, so the raw-data block holds four ids.
            /// </summary>
            RDId_MAX = 404,
            #endregion
            #region Strings
            /// <summary>
            /// String ids start at 600 and run without gaps to 611. STR_ID_MAX (612) is one past
            /// the last, giving 12 string ids. No event code reaches 600, so these numbers do not
            /// overlap any listener constant.
            /// </summary>
            STR_WORK_DIR = 600,
            STR_DB_DIR = 601,


            /// <summary>
            /// Patient info ids 602 to 608 are numbered in sequence. STR_PATIENT_FILE_INSERT (611)
            /// sits after the probe name and country code entries, not in this run. Every value is
            /// explicit, so a new id goes at the end, before STR_ID_MAX. Placing it inside this
            /// group would mean renumbering every value after it.
            /// </summary>
            STR_PATIENT_INFO_MAX_ID = 602,
            STR_PATIENT_INFO_QUERY = 603,
            STR_PATIENT_INFO_UPDATE = 604,
            STR_PATIENT_INFO_INSERT = 605,
            STR_PATIENT_INFO_DELETE = 606,
            STR_PATIENT_INFO_TOTAL = 607,
            STR_PATIENT_INFO_LIMIT_OFFSET = 608,

            STR_PROBE_NAME = 609,

            STR_WIFI_COUNTRY_CODE = 610,

            STR_PATIENT_FILE_INSERT = 611,
            /// <summary>
            /// Keep this one above the highest string id. Adding a string id means raising it so
            /// the count stays right.
            /// </summary>
            STR_ID_MAX = 612,
            #endregion
        };

        /// <summary>
        /// Value of feature Id.
        /// Value of feature.
        /// </summary>
        public enum FeatureId
        {

            /// <summary>
            /// Feature Definition : inter-frame support brightess mode
            /// </summary>
            Feature_MODE_B = 0,

            /// <summary>
            /// Feature Definition : inter-frame support motion mode
            /// </summary>
            Feature_MODE_M = 1,

            /// <summary>
            /// Feature Definition : inter-frame support color mode
            /// </summary>
            Feature_MODE_C = 2,

            /// <summary>
            /// Feature Definition : pulse wave mode
            /// </summary>
            Feature_MODE_PW = 3,

            /// <summary>
            /// Feature Definition : power doppler mode
            /// </summary>
            Feature_MODE_PD = 4,

            /// <summary>
            /// NONE_5 to NONE_30 have no explicit values; each takes the previous value plus one,
            /// so NONE_5 is 5 and NONE_30 is 30. They hold Feature_DICOM at 31. Removing, adding or
            /// reordering any placeholder changes Feature_DICOM's number.
            /// </summary>
            NONE_5,
            NONE_6,
            NONE_7,
            NONE_8,
            NONE_9,
            NONE_10,
            NONE_11,
            NONE_12,
            NONE_13,
            NONE_14,
            NONE_15,
            NONE_16,
            NONE_17,
            NONE_18,
            NONE_19,
            NONE_20,
            NONE_21,
            NONE_22,
            NONE_23,
            NONE_24,
            NONE_25,
            NONE_26,
            NONE_27,
            NONE_28,
            NONE_29,
            /// <summary>
            /// Last placeholder, value 30. The unnumbered Feature_DICOM after it becomes 31.
            /// </summary>
            NONE_30,

            /// <summary>
            /// Feature Definition : Dicom header is supported.
            /// </summary>
            Feature_DICOM

        };

        /// <summary>
        /// Value of software licence.
        /// Value of feature for the version.(FatMeasure, BladderEf, IMT)
        /// </summary>
        public enum EnumSoftwareLicence
        {

            /// <summary>
            /// Feature Definition : Fat measurement application
            /// </summary>
            FatMeasure,

            /// <summary>
            /// Feature Definition : Bladder volume measurement and Ejection Fraction
            /// </summary>
            ImtBladderEf,

            /// <summary>
            /// Feature Definition : Testing software 
            /// </summary>
            TestingLicence

        };

        /// <summary>
        /// Value of AI measure screen's mode.
        /// Value of AI mode.(FAT,IMT,BLADDER)
        /// </summary>
        public enum AIModeTag
        {

            /// <summary>
            /// Feature Definition : no measurement
            /// </summary>
            aiMeasureViewItem_none_measure,

            /// <summary>
            /// Feature Definition : fat measurement application
            /// </summary>
            aiMeasureViewItem_fat_measure,

            /// <summary>
            /// Feature Definition : imt measurement application
            /// </summary>
            aiMeasureViewItem_imt_measure,

            /// <summary>
            /// Feature Definition : bladder measurement application
            /// </summary>
            aiMeasureViewItem_bladder_measure

        };


        /// <summary>
        /// Value of UI event callback id
        /// </summary>
        public enum UIEventCallbackId
        {

            /// <summary>
            /// Feature Definition : NONE
            /// </summary>
            NONE = 0,

            /// <summary>
            /// Feature Definition : Spatial Compound
            /// </summary>
            UI_EVENT_SPATIAL_COMPOUND = 1,

            /// <summary>
            /// Feature Definition : focus b mode
            /// </summary>
            UI_EVENT_FOCUS_BMODE = 2,

            /// <summary>
            /// Feature Definition : Needle Enhancement
            /// </summary>
            UI_EVENT_NEEDLE_ENHANCEMENT = 3,

            /// <summary>
            /// Feature Definition : Multi focus
            /// </summary>
            UI_EVENT_MULTI_FOCUS = 4,

            /// <summary>
            /// Feature Definition : View extension
            /// </summary>
            UI_EVENT_VIEW_EXTENSION = 5,

            /// <summary>
            /// Feature Definition : Multi focus point
            /// </summary>
            UI_EVENT_MULTI_FOCUS_POINT = 6,

        };


        /// <summary>
        /// Value of Methods.
        /// Methods - PW (Plane Wave) / Focus / Focu8 / Harmonic (Focus)
        /// </summary>
        public enum EnumMethod
        {
            /// <summary>
            /// Method Definition : None
            /// </summary>
            None = 0,
            /// <summary>
            /// Method Definition : PlaneWave
            /// </summary>
            PlaneWave = 1,
            /// <summary>
            /// Method Definition : Focus
            /// </summary>
            Focus = 2,
            /// <summary>
            /// Method Definition : Focus8
            /// </summary>
            Focus8 = 3,
            /// <summary>
            /// Method Definition : Harmonic Focus
            /// </summary>
            HarmonicFocus = 4,
        }


        #endregion
        /// <summary>
        /// Scan data structure.
        /// </summary>
        public struct ParamScanListener
        {
            /// <summary>
            /// Display buffer pointer.
            /// </summary>
            public IntPtr p_uchDisplayBuffer;
            /// <summary>
            /// Display buffer's width (Same as view).
            /// </summary>
            public int DisplayBufferWidth;
            /// <summary>
            /// Display buffer's height (Same as view).
            /// </summary>
            public int DisplayBufferHeight;
            /// <summary>
            /// Raw buffer B pointer.
            /// </summary>
            public IntPtr p_uchBuf_Raw_B;
            /// <summary>
            ///  Raw buffer C pointer.
            /// </summary>
            public IntPtr p_uchBuf_Raw_C;
            /// <summary>
            /// Motion factor array.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 24)]
            public IntPtr[] Motion_data;
            /// <summary>
            /// Raw buffer fi (PW real) pointer.
            /// </summary>
            public IntPtr p_fiData;
            /// <summary>
            /// Raw buffer fq (PW image) pointer.
            /// </summary>
            public IntPtr p_fqData;
            /// <summary>
            /// PW gate.
            /// </summary>
            public int nGatePWmode;
            /// <summary>
            /// PW ensemble.
            /// </summary>
            public int nEnsemblePWmode;
            /// <summary>
            /// Current PRF.
            /// </summary>
            public float fColorPrf;
            /// <summary>
            /// Current connection status(0, or 400).
            /// </summary>
            public int nConnection_Status;
            /// <summary>
            /// Current scan status(1 , or 402).
            /// </summary>
            public int nScan_Status;
            /// <summary>
            /// Current scan mode.
            /// </summary>
            public int nMode;
            /// <summary>
            /// UI event id  
            /// </summary>
            public int nUI_Event_Done_ID;
            /// <summary>
            /// Current frequency status.
            /// </summary>
            public bool bFreqSet_Status;
            /// <summary>
            /// Current depth status.
            /// </summary>
            public bool bDepthSet_Status;
            /// <summary>
            /// Current PRF status.
            /// </summary>
            public bool bColorPrfSet_Status;
            /// <summary>
            /// Current sensitivity status.
            /// </summary>
            public bool bColorSensitivitySet_Status;
            /// <summary>
            /// Current Noise status.
            /// </summary>
            public bool bColorNoiseSet_Status;
            /// <summary>
            /// Current wall filter status.
            /// </summary>
            public bool bColorWallFilterSet_Status;
            /// <summary>
            /// Current angle status.
            /// </summary>
            public bool bColorAngleSet_Status;
            /// <summary>
            /// Current compound number of B mode status.
            /// </summary>
            public bool bCompoundNumBmodeSet_Status;
            /// <summary>
            /// Current TGC of B mode status.
            /// </summary>
            public bool bBmodeTgcProbeSet_Status;
            /// <summary>
            /// Current TGC of C mode status.
            /// </summary>
            public bool bCmodeTgcProbeSet_Status;
            /// <summary>
            /// Current frame number of B mode status.
            /// </summary>
            public bool bCycleNumBmodeSet_Status;
            /// <summary>
            /// Current frame number of C mode status.
            /// </summary>
            public bool bCycleNumCmodeSet_Status;
            /// <summary>
            /// Current frame number of PW mode status.
            /// </summary>
            public bool bCycleNumPWmodeSet_Status;
            /// <summary>
            /// Current freeze timer status.
            /// </summary>
            public bool bFreezeTimerSet_Status;
            /// <summary>
            /// Current frame rate of B mode status.
            /// </summary>
            public bool bFrameRateBmodeSet_Status;
            /// <summary>
            /// Current frame rate of C mode status.
            /// </summary>
            public bool bFrameRateCmodeSet_Status;
            /// <summary>
            /// Current scan line of M mode status.
            /// </summary>
            public bool bScanlineMmodeSet_Status;
            /// <summary>
            /// Current scan line of PW mode status.
            /// </summary>
            public bool bScanlinePWmodeSet_Status;
            /// <summary>
            /// Current decimation of PW mode status.
            /// </summary>
            public bool bDecimationPWSet_Status;
            /// <summary>
            /// Current gate of PW mode status.
            /// </summary>
            public bool bGatePWSet_Status;
            /// <summary>
            /// Current ensemble of PW mode status.
            /// </summary>
            public bool bEmsemblePWSet_Status;
            /// <summary>
            /// Current scan line of B mode status.
            /// </summary>
            public bool bScanlinesBmode_Status;
            /// <summary>
            /// Get current frame image.
            /// </summary>
            /// <returns></returns>
            public byte[] GetData()
            {
                // Each display pixel takes four bytes, so the frame is DisplayBufferWidth *
                // DisplayBufferHeight * 4 bytes. For example, a 640 by 480 view needs 1,228,800
                // bytes.
                const int size = sizeof(Int32);
                // The size is computed in int. A zero width or height gives an empty array. A
                // negative result, from a negative dimension or a product that wraps past
                // int.MaxValue, makes new byte[] throw OverflowException.
                byte[] data = new byte[DisplayBufferWidth * DisplayBufferHeight * size];
                // Marshal.Copy reads exactly this many bytes from native memory and does not
                // bound-check the source. p_uchDisplayBuffer must point to at least that many
                // readable bytes. If the width and height are larger than the buffer behind the
                // pointer, the copy reads past it.
                Marshal.Copy(p_uchDisplayBuffer, data, 0, DisplayBufferWidth * DisplayBufferHeight * size);
                // The result is a managed copy, so it stays valid after the native display buffer
                // is refilled or freed. Each call allocates a new array the size of the full
                // frame.
                return data;
            }
        };

        /// <summary>
        /// Enabled AI measurement modes.
        /// </summary>
        public struct AIMode
        {
            /// <summary>
            /// Fat measurement enabled.
            /// </summary>
            public bool FAT_MEASURE;
            /// <summary>
            /// IMT measurement enabled.
            /// </summary>
            public bool IMT_MEASURE;
            /// <summary>
            /// Bladder measurement enabled.
            /// </summary>
            public bool BLADDER_MEASURE;
            /// <summary>
            /// Disables all measurement modes.
            /// </summary>
            public void Clear()
            {
                // After this the struct equals default(AIMode). AIMode is a value type, so calling
                // Clear on a copy clears only that copy; the original keeps its flags. Copies
                // include one returned from a property or held in a readonly field.
                FAT_MEASURE = false;
                IMT_MEASURE = false;
                BLADDER_MEASURE = false;
            }
        };

        ///
        /// <summary>
        /// Probe properties structure.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct ProbeProperties
        {
            ///
            /// <summary>
            /// Kind of probe id/type.
            /// </summary>
            public int proProbeId;
            ///
            /// <summary>
            /// Pitch - Distance between one element and another.
            /// </summary>
            public float pitch;
            ///
            /// <summary>
            /// Elements - the number of elements per one horizontal line.
            /// </summary>
            public int element;
            ///
            /// <summary>
            /// Width - horizontal length.
            /// </summary>
            public double width;
            ///
            /// <summary>
            /// Angle value for Convex/Microconvex/htc probes.
            /// </summary>
            public double angle;
            ///
            /// <summary>
            /// Radius of curvature for Convex/Microconvex probes.
            /// </summary>
            public double r;
            ///
            /// <summary>
            /// Transmit sampling rate.
            /// </summary>
            /// <summary>
            /// fc*4
            /// </summary>
            public float txFs;
            ///
            /// <summary>
            /// Receive sampling rate.
            /// </summary>
            /// <summary>
            /// fc*4 or txFs/8 in case of using a sparse array
            /// </summary>
            public float rxFs;
            ///
            /// <summary>
            /// Shift receive frequency - 0, 8e6(Xwave)
            /// </summary>
            /// <summary>
            /// rxFs/8 in case of using a sparse array
            /// </summary>
            public float shiftRxFreq;
            ///
            /// <summary>
            /// Sound speed.
            /// </summary>
            public float soundSpeed;
            ///
            /// <summary>
            /// z Lines - number of z line.
            /// </summary>
            public int zNum;
            ///
            /// <summary>
            /// Max speed for flow.
            /// </summary>
            public float fMaxFlowSpeed;
            ///
            /// <summary>
            /// Color PRF.
            /// </summary>
            public float fColorPrfKHz;


            /// <summary>
            /// float m/s -> convert to mm/us
            /// </summary>
            public float txFreq;

            /// <summary>
            /// txFs/8 in case of using a sparse array
            /// </summary>
            public float rxFreq;
            ///
            /// <summary>
            /// Phased Array type probe - 0(Linear/Convex/Microconvex/iPhase), 1(phase)
            /// </summary>
            public bool isPhaseArray;
            /// <summary>
            /// Big angel support - 0(No use), 1(Use)
            /// </summary>
            public bool isSupportBigAngel;
            ///
            /// <summary>
            /// Linear type probe - 0(Phase/Convex/Microconvex/iPhase), 1(Linear)
            /// </summary>
            public bool isLinear;
            ///
            ///
            /// <summary>
            /// Convex type probe - 0(Phase/Linear/Microconvex/iPhase), 1(Convex)
            /// </summary>
            public bool isConvex;
            ///
            /// <summary>
            /// Micro-convex type probe - 0(Phase/Convex/Linear/iPhase), 1(Micro-convex)
            /// </summary>
            public bool isMicroConvex;
            ///
            /// <summary>
            /// Endo type probe - 0(Phase/Convex/Micro-convex/iPhase), 1(Micro-convex)
            /// </summary>
            public bool isEndo;

            /// <summary>
            /// Number of valid channel path
            /// </summary>
            public int channelNum;

            /// <summary>
            /// Receive Sparse Factor - B Mode
            /// </summary>
            public int BModeRxSparse;

            /// <summary>
            /// Receive Sparse Factor - C Mode
            /// </summary>
            public int CModeRxSparse;

            /// <summary>
            /// Receive Sparse Factor - M Mode
            /// </summary>
            public int MModeRxSparse;

            /// <summary>
            /// Receive Sparse Factor - PW Mode
            /// </summary>
            public int PWModeRxSparse;

            /// <summary>
            /// Persistence tpye index
            /// </summary>
            public int PersistenceType;

            /// <summary>
            /// TRI Enhance type index
            /// </summary>
            public int TRIType;

            /// <summary>
            /// Color post processing index
            /// </summary>
            public int CPostProcType;

            /// <summary>
            /// Wall filter Enhance type index
            /// </summary>
            public int WallFilterType;

            /// <summary>
            /// Type of the image type
            /// </summary>
            public int ImageType;

            /// <summary>
            /// Default application id
            /// </summary>
            public int DefaultAppID;

            /// <summary>
            ///  Indicates whether biopsy is enabled
            /// </summary>
            public bool BiopsyEnable;
        };

        #region needle enhancement
        /// <summary>
        /// Vertex of Needle line
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class AiInferenceResult
        {
            /// <summary>
            /// All nine arrays get four elements when the object is created, so indexes 0 to 3 are
            /// valid in each of them. AiInferenceResult is a class, so assigning it copies only the
            /// reference and both holders share the same arrays. To keep a snapshot, copy the
            /// arrays.
            /// </summary>
            public int[] InferenceResultOutput = new int[4];
            public int[] col_up = new int[4];
            public int[] row_up = new int[4];
            public int[] col_down = new int[4];
            public int[] row_down = new int[4];
            public int[] col_up2 = new int[4];
            public int[] row_up2 = new int[4];
            public int[] col_down2 = new int[4];
            public int[] row_down2 = new int[4];

        }
        #endregion

        #region Info Callback

        /// <summary>
        /// Probe WiFi Information Structure
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct ProbeWiFiInfo
        {
            /// <summary>
            /// Network SSID ASCII Array, NETWORK_SSID_MAXIMUN_LENGTH is 100(byte)
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = NETWORK_SSID_MAXIMUN_LENGTH)]
            public char[] chNetworkSSID;
            /// <summary>
            /// WiFi Signal Strength(RSSI), 
            /// Range: from -128 to 20
            /// 0: Probe is not Connected 
            /// 1: AP Connected
            /// </summary>
            public byte uchWiFiStrength;

            /// <summary>
            /// With CharSet.Ansi, the 100 SSID chars marshal as 100 single bytes at offsets 0 to
            /// 99. uchWiFiStrength sits at 100, and this Int32 aligns to offset 104 after three
            /// padding bytes, for a total of 108. Dropping or moving this field, or changing
            /// NETWORK_SSID_MAXIMUN_LENGTH, shifts the size and offsets the native side reads.
            /// </summary>
            public Int32 Reserved;

        }


        /// <summary>
        /// Info data structure.
        /// </summary>
        public struct ParamInfoListener
        {
            /// <summary>
            /// Probe button status (EnProbe).
            /// EnProbe.ST_UI_BUTTON_RELEASE(0) or EnProbe.ST_UI_BUTTON_PUSH(1).
            /// </summary>
            public byte uchButtonStatus;
            /// <summary>
            /// Y-axis acceleration values of the current probe.Byte type conversion value of (+0.00 ~ -0.1)
            /// </summary>
            public byte uchNewGSensor;
            /// <summary>
            ///Y-axis acceleration values of the previous probe.Byte type conversion value of (+0.00 ~ -0.1).
            /// </summary>
            public byte uchOldGSensor;

            /// <summary>
            /// Current event status.
            /// </summary>
            public int status;
        };
        #endregion

        /// <summary>
        ///  Scan system data structure.
        /// </summary>
        public struct ParamSystemListener
        {
            /// <summary>
            /// Initialization event status.
            /// </summary>
            public int nInitialization_Status;
            /// <summary>
            /// FPGA receive event status.
            /// </summary>
            public int nFPGA_SPI_Trigger_Status;
            /// <summary>
            /// Probe set percentage.
            /// </summary>
            public int nProbe_Setting_Percentage;
            /// <summary>
            /// System error event status.
            /// </summary>
            public int nSystem_Error_Status;
        }

        #endregion

    }

}
