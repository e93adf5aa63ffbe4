/*
 * Bridges managed callers to three native libraries: WiFiScan.dll for the probe Wi-Fi calls,
 * Probe_API_Library.dll for probe setup, imaging modes, parameters, DICOM and JSON work, and
 * AI.dll for inference, with each lib-prefixed static method wrapping one import. Getters and many
 * setters call straight through on the caller's thread. Connection, scanning, mode switches and
 * several setters instead start a new thread per call and return at once, so an int result of 1
 * from those only means the thread was started. Results of threaded calls that matter later land
 * in static fields (InitProbeWiFiInfoResult, TriggerScanWiFiResult, CntApplyParamsOfModes) that
 * callers read afterwards. AI inference runs on a worker that stores coordinates per mission slot
 * in the shared aiResult, and callers collect them with aiResult.GetResult.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Threading;
using System.Management;
using System.Xml.Serialization;

namespace Probe_API
{
    /// <summary>
    /// Holds no instance state, so the result fields and aiResult below are shared by every caller
    /// in the process.
    /// </summary>
    static class LibManager
    {
        /// <summary>
        /// Values 1 to 8 carry the names of the WiFiScan.dll entry points plus a maximum-count
        /// entry, and 100 and 101 carry those of Initialize and Connect. Because they are const,
        /// code compiled against them copies the values in at compile time.
        /// </summary>
        public const Int32 ID_InitProbeWiFiInfo = 1;
        public const Int32 ID_GetAvailableProbeWiFiNumber = 2;
        public const Int32 ID_GetProbeWiFiInfo = 3;
        public const Int32 ID_TriggerScanWiFi = 4;
        public const Int32 ID_ConnectToProbeWiFi = 5;
        public const Int32 ID_DisconnectToProbeWiFi = 6;
        public const Int32 ID_TerminateProbeWiFi = 7;
        public const Int32 ID_MaxNumProbeWiFi = 8;

        public const Int32 ID_Initialize = 100;
        public const Int32 ID_Connect = 101;

        /// <summary>
        /// Imports that name no CallingConvention or CharSet use the Winapi default, which is
        /// StdCall on Windows, and ANSI marshaling. A plain string parameter therefore travels as a
        /// null-terminated 8-bit copy that exists only for the duration of the call.
        /// </summary>
        [DllImport("WiFiScan.dll")]
        public static extern void InitProbeWiFiInfo();

        [DllImport("WiFiScan.dll")]
        public static extern int GetAvailableProbeWiFiNumber();

        /// <summary>
        /// A pointer return is not marshaled: the marshaler neither copies nor frees the native
        /// buffer. The pointer is typed as 16-bit chars, so it can only be read in unsafe code, and
        /// only while the native side keeps it valid.
        /// </summary>
        [DllImport("WiFiScan.dll")]
        public static extern unsafe char* GetCurrConnectedWiFiSSID();

        /// <summary>
        /// A bool result or parameter marshals by default as a 4-byte Win32 BOOL, where any nonzero
        /// value reads as true.
        /// </summary>
        [DllImport("WiFiScan.dll")]
        public static extern bool SetCurrConnectedWiFiSSID([MarshalAs(UnmanagedType.LPStr)] string SSID);


        /// <summary>
        /// The struct goes by reference, so native code writes the entry for nIndex straight into
        /// the caller's variable. Its managed layout must match the native one field for field.
        /// </summary>
        [DllImport("WiFiScan.dll")]
        public static extern int GetProbeWiFiInfo(int nIndex, ref Listner.ProbeWiFiInfo lpProbeWiFiInfo);

        [DllImport("WiFiScan.dll")]
        public static extern int TriggerScanWiFi();

        [DllImport("WiFiScan.dll")]
        public static extern int ConnectToProbeWiFi([MarshalAs(UnmanagedType.LPStr)] string p_chSelected_SSID);

        [DllImport("WiFiScan.dll")]
        public static extern void DisconnectToProbeWiFi();

        [DllImport("WiFiScan.dll")]
        public static extern int TerminateProbeWiFi();

        /// <summary>
        /// StdCall here matches the Winapi default that the other imports get on Windows. The three
        /// IntPtr values are passed through as raw native pointers.
        /// </summary>
        [DllImport("Probe_API_Library.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern void Initialize([MarshalAs(UnmanagedType.LPStr)] String lpStringDir, [MarshalAs(UnmanagedType.LPStr)] String lpStringUserDir, IntPtr pSyslcb, IntPtr pInfolcb, IntPtr pScanlcb);

        /// <summary>
        /// The eleven arguments cross in this exact order. The four strings are ANSI copies freed
        /// by the marshaler once the call returns.
        /// </summary>
        [DllImport("Probe_API_Library.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern int Connect([MarshalAs(UnmanagedType.LPStr)] String IpAddr, [MarshalAs(UnmanagedType.LPStr)] String port1, [MarshalAs(UnmanagedType.LPStr)] String port2, Int32 fd, byte uchDeviceUsage, bool productTest, Int32 probeType, Int32 force_wifi_channel, Int32 force_wifi_channel5G, [MarshalAs(UnmanagedType.LPStr)] String ssid, Int32 gateway);

        /// <summary>
        /// Declared without arguments; the wrappers below run this and StopScan each on a thread of
        /// its own.
        /// </summary>
        [DllImport("Probe_API_Library.dll")]
        public static extern void StartScan();

        [DllImport("Probe_API_Library.dll")]
        public static extern void StopScan();

        [DllImport("Probe_API_Library.dll")]
        public static extern int GetProbeType();

        [DllImport("Probe_API_Library.dll")]
        public static extern int GetProbeRealId();

        /// <summary>
        /// All four values cross by value, and callbackID is passed through untouched.
        /// </summary>
        [DllImport("Probe_API_Library.dll")]
        public static extern void LelSetParam(Int32 mode, Int32 paramId, float value, Int32 callbackID);

        [DllImport("Probe_API_Library.dll")]
        public static extern float LelGetParam(Int32 mode, Int32 paramId);

        /// <summary>
        /// A float[] is blittable, so the marshaler pins it and gives native code a pointer to the
        /// managed elements. Native code sees only that pointer, so len must not exceed
        /// data.Length.
        /// </summary>
        [DllImport("Probe_API_Library.dll")]
        public static extern void LelSetParamArray(Int32 mode, Int32 paramId, float[] data, Int32 len);

        /// <summary>
        /// Native code fills data in place through the pinned pointer and can rewrite len through
        /// its reference. The caller must therefore allocate data large enough beforehand.
        /// </summary>
        [DllImport("Probe_API_Library.dll")]
        public static extern void LelGetParamArray(Int32 mode, Int32 paramId, float[] data, ref Int32 len);

        [DllImport("Probe_API_Library.dll")]
        public static extern void LelSetStr(Int32 strId, char[] str, Int32 val);

        /// <summary>
        /// CharSet.Unicode sends each string as a 16-bit null-terminated copy, unlike the ANSI
        /// strings used elsewhere in this class. [In, Out] lets the marshaler copy the array back
        /// after the call, and result comes back through its reference.
        /// </summary>
        [DllImport("Probe_API_Library.dll", CharSet = CharSet.Unicode)]
        public static extern void LelSetStrArray(Int32 strId, [In, Out] string[] data, Int32 len, ref bool result);

        /// <summary>
        /// Returns a raw char** table together with its column and row counts through the two
        /// references. Walking it needs unsafe code, and the marshaler does not copy or free it.
        /// </summary>
        [DllImport("Probe_API_Library.dll")]
        public static extern unsafe char** LelGetStrArray(Int32 strId, Int32 dataId, ref Int32 col, ref Int32 row);

        /// <summary>
        /// Returns a native pointer and reports the length through len. Reading the data behind the
        /// pointer is left to the caller, for example with Marshal.Copy.
        /// </summary>
        [DllImport("Probe_API_Library.dll")]
        public static extern IntPtr GetSettingParamsById(int id, ref int len);

        [DllImport("Probe_API_Library.dll")]
        public static extern Int32 applyParamsOfModes(Int32 mode, Int32 setId, float[] buf);

        [DllImport("Probe_API_Library.dll")]
        public static extern void SwitchToBMode();

        [DllImport("Probe_API_Library.dll")]
        public static extern void SwitchToMMode();

        [DllImport("Probe_API_Library.dll")]
        public static extern void SwitchToCMode();

        [DllImport("Probe_API_Library.dll")]
        public static extern void SwitchToPDMode();


        [DllImport("Probe_API_Library.dll")]
        public static extern void SwitchToPWMode(bool duplex);

        [DllImport("Probe_API_Library.dll")]
        public static extern float SetGain(Int32 mode, Int32 gain);

        [DllImport("Probe_API_Library.dll")]
        public static extern float GetDepth();

        [DllImport("Probe_API_Library.dll")]
        public static extern float GetProbeRadius_Ex();

        [DllImport("Probe_API_Library.dll")]
        public static extern float GetRPx();

        [DllImport("Probe_API_Library.dll")]
        public static extern float GetTheta();

        [DllImport("Probe_API_Library.dll")]
        public static extern int GetMaxFrame();

        [DllImport("Probe_API_Library.dll")]
        public static extern int GetCineWidth(int index);

        [DllImport("Probe_API_Library.dll")]
        public static extern int GetImageHeightPx();

        [DllImport("Probe_API_Library.dll")]
        public static extern int GetImageWidthPx();

        [DllImport("Probe_API_Library.dll")]
        public static extern int GetDstWidthPx(int baseCount);

        [DllImport("Probe_API_Library.dll")]
        public static extern IntPtr GetRawImage(Int32 index);

        [DllImport("Probe_API_Library.dll")]
        public static extern void Termination();

        /// <summary>
        /// The enum result crosses as its underlying integer, so the native numbering must match
        /// Listner.EnumMode.
        /// </summary>
        [DllImport("Probe_API_Library.dll")]
        public static extern Listner.EnumMode GetMode();

        [DllImport("Probe_API_Library.dll")]
        public static extern uint GetGrayMapCount();

        [DllImport("Probe_API_Library.dll")]
        public static extern Int32 GetMBufferMax();

        [DllImport("Probe_API_Library.dll")]
        public static extern IntPtr GetLineImage();

        [DllImport("Probe_API_Library.dll")]
        public static extern Int32 GetFpgaRev();

        [DllImport("Probe_API_Library.dll")]
        public static extern Int32 GetElement();

        [DllImport("Probe_API_Library.dll")]
        public static extern void SetScanlineMmode(Int32 scanline);

        [DllImport("Probe_API_Library.dll")]
        public static extern void SetScanlineMmode_v(Int32 scanline);

        [DllImport("Probe_API_Library.dll")]
        public static extern Int32 GetSampleNum();

        [DllImport("Probe_API_Library.dll")]
        public static extern Int32 GetBaselinePWmode();

        [DllImport("Probe_API_Library.dll")]
        public static extern void SetBaselinePWmode(Int32 Baseline);

        [DllImport("Probe_API_Library.dll")]
        public static extern void SetBaselineReversePWmode(bool reverse);

        /// <summary>
        /// Battery level, and temperature in the next import, come back as native pointers rather
        /// than values; the caller reads whatever the native side placed there.
        /// </summary>
        [DllImport("Probe_API_Library.dll")]
        public static extern IntPtr GetBatteryLevel();

        [DllImport("Probe_API_Library.dll")]
        public static extern IntPtr GetTemperature();

        [DllImport("Probe_API_Library.dll")]
        public static extern float GetColorAngleTan();

        [DllImport("Probe_API_Library.dll")]
        public static extern void SetLinearRoiData(float roiXPx, float roiYPx, float roiX2Px, float roiY2Px, float roiAngleTan);

        [DllImport("Probe_API_Library.dll")]
        public static extern void SetConvexRoiData(float roiStartRPx, float roiEndRPx, float roiStartTheta, float roiEndTheta);

        [DllImport("Probe_API_Library.dll")]
        public static extern void SetColorInitPercentage(float percentage);

        [DllImport("Probe_API_Library.dll")]
        public static extern float GetColorMaxFlowSpeed();

        [DllImport("Probe_API_Library.dll")]
        public static extern float GetOriginXPx();

        [DllImport("Probe_API_Library.dll")]
        public static extern float GetOriginYPx();

        [DllImport("Probe_API_Library.dll")]
        public static extern float GetGateMMByGateNum_Ex(Int32 gateNum);

        [DllImport("Probe_API_Library.dll")]
        public static extern float GetRatioPx();

        [DllImport("Probe_API_Library.dll")]
        public static extern void SetScanLinePWmode(float scanLinePercentage);

        [DllImport("Probe_API_Library.dll")]
        public static extern float GetScanlinePWmode();

        [DllImport("Probe_API_Library.dll")]
        public static extern float GetDepthPercentagePWmode();

        [DllImport("Probe_API_Library.dll")]
        public static extern void SetDepthPWmode(float depthPercentage);

        [DllImport("Probe_API_Library.dll")]
        public static extern bool GetMirrorBmode2();

        [DllImport("Probe_API_Library.dll")]
        public static extern bool SetMirrorBmode2(bool mirror_on);


        [DllImport("Probe_API_Library.dll")]
        public static extern Int32 GetPWBufferMax();

        [DllImport("Probe_API_Library.dll")]
        public static extern IntPtr GetPWImage();

        [DllImport("Probe_API_Library.dll")]
        public static extern bool GetBaselineReversePWmode();

        [DllImport("Probe_API_Library.dll")]
        public static extern void OpenPWRealTimeEnvelopeLine_Ex(bool isDraw);

        [DllImport("Probe_API_Library.dll")]
        public static extern IntPtr GetPWMeasureValuesRealTime_Ex();

        [DllImport("Probe_API_Library.dll")]
        public static extern IntPtr GetPWMeasureVolumeValues_Ex(float diam_mm);

        [DllImport("Probe_API_Library.dll")]
        public static extern int GetPWBufferSize_Ex();

        [DllImport("Probe_API_Library.dll")]
        public static extern IntPtr GetPWEnvImage_Ex(int idx, bool isDraw);

        [DllImport("Probe_API_Library.dll")]
        public static extern int GetPWFPS();

        [DllImport("Probe_API_Library.dll")]
        public static extern Int32 GetRegData(Int32 adr, Int32 len);

        [DllImport("Probe_API_Library.dll")]
        public static extern bool SetRegData(Int32 adr, Int32 len, Int32 value);

        /// <summary>
        /// The TGC values are pinned for the call only, with len as the element count seen by
        /// native code.
        /// </summary>
        [DllImport("Probe_API_Library.dll")]
        public static extern bool SetTgcArray(float[] data, Int32 len);

        [DllImport("Probe_API_Library.dll")]
        public static extern bool IsDBNeedUpdate();

        /// <summary>
        /// rows and cols are filled through their references alongside the returned char** table.
        /// </summary>
        [DllImport("Probe_API_Library.dll")]
        public static extern unsafe char** GetPresetOptions(ref int rows, ref int cols);

        [DllImport("Probe_API_Library.dll")]
        public static extern int GetWiFiVersion();

        [DllImport("Probe_API_Library.dll")]
        public static extern void ResetFrame();

        [DllImport("Probe_API_Library.dll")]
        public static extern Int32 SQLInsertPreset(int sid, [MarshalAs(UnmanagedType.LPStr)] String titleName, [MarshalAs(UnmanagedType.LPStr)] String imaName);

        [DllImport("Probe_API_Library.dll")]
        public static extern bool SQLDeletePreset(int sid);

        [DllImport("Probe_API_Library.dll")]
        public static extern int GetWiFiGeneration();

        [DllImport("Probe_API_Library.dll")]
        public static extern unsafe char* GetProbeAPIVersion();

        [DllImport("Probe_API_Library.dll")]
        public static extern int GetGaugeSOH();

        // api function
        [DllImport("Probe_API_Library.dll")]
        public static extern bool GetSoftwareLicenceAvailable(int which_licence);

        [DllImport("Probe_API_Library.dll")]
        public static extern int ResetDICOM([MarshalAs(UnmanagedType.LPStr)] String companyName);

        /// <summary>
        /// peer_port is a 16-bit unsigned value, so only ports 0 to 65535 fit. The three strings go
        /// across as ANSI copies.
        /// </summary>
        [DllImport("Probe_API_Library.dll")]
        public static extern int ResetDICOMSCU([MarshalAs(UnmanagedType.LPStr)] String peer_ip, ushort peer_port, [MarshalAs(UnmanagedType.LPStr)] String peer_AE_TITLE, [MarshalAs(UnmanagedType.LPStr)] String application_AE_TITLE);

        [DllImport("Probe_API_Library.dll")]
        public static extern float GetFrameRate();

        [DllImport("Probe_API_Library.dll")]
        public static extern float GetPWMaxSpeed();

        /// <summary>
        /// The JSON imports are separate native steps. This class keeps no builder state of its own
        /// between them.
        /// </summary>
        [DllImport("Probe_API_Library.dll")]
        public static extern Int32 SetJsonObjectInit();

        [DllImport("Probe_API_Library.dll")]
        public static extern Int32 SetJsonObjectStart();

        [DllImport("Probe_API_Library.dll")]
        public static extern int SetJsonObjectKeyValue([MarshalAs(UnmanagedType.LPStr)] String key, [MarshalAs(UnmanagedType.LPStr)] String value);

        [DllImport("Probe_API_Library.dll")]
        public static extern int SetJsonObjectEnd();

        [DllImport("Probe_API_Library.dll")]
        public static extern int SetJsonObjectClose();

        [DllImport("Probe_API_Library.dll")]
        public static extern unsafe char* GetJsonObject();

        [DllImport("Probe_API_Library.dll")]
        public static extern int SaveJsonObjectToFile([MarshalAs(UnmanagedType.LPStr)] String jsonFilePath, [MarshalAs(UnmanagedType.LPStr)] String jsonObject);

        [DllImport("Probe_API_Library.dll")]
        public static extern float LelGetParamFromJsonFile([MarshalAs(UnmanagedType.LPStr)] String jsonFilePath, Int32 mode, Int32 paramId);

        [DllImport("Probe_API_Library.dll")]
        public static extern void LelGetParamArrayFromJsonFile([MarshalAs(UnmanagedType.LPStr)] String jsonFilePath, Int32 mode, Int32 paramId, float[] data, ref Int32 len);

        [DllImport("Probe_API_Library.dll")]
        public static extern int SendECHORequest();

        /// <summary>
        /// Without MarshalAs, the string[] marshals as an array of ANSI string pointers, and
        /// array_num tells the native side how many there are.
        /// </summary>
        [DllImport("Probe_API_Library.dll")]
        public static extern int SendFINDRequest(string[] query_condition, int array_num);

        [DllImport("Probe_API_Library.dll")]
        public static extern unsafe char* GetWorkList(Int32 item_id, Int32 count_num);

        /// <summary>
        /// img is pinned and passed as a byte pointer, and len is its count for the native side.
        /// patientData and path go across as ANSI strings.
        /// </summary>
        [DllImport("Probe_API_Library.dll")]
        public static extern int AddDICOM(byte[] img, Int32 len, Int32 frameWidth, Int32 patient_count, string[] patientData, Int32 idx, Int32 frame_count_max, string path);

        /// <summary>
        /// The spacing text comes back as a raw pointer that the marshaler neither copies nor
        /// frees.
        /// </summary>
        [DllImport("Probe_API_Library.dll")]
        public static extern unsafe char* GetDicomPixelSpacing(float depth, Int32 px_width, Int32 px_height, Int32 scr_px_width, Int32 scr_px_height);

        [DllImport("Probe_API_Library.dll")]
        public static extern float GetFrameRateBmode();

        [DllImport("Probe_API_Library.dll")]
        public static extern float GetFrameRateCmode();

        /// <summary>
        /// pixel_spacing has no MarshalAs, so it goes across as ANSI under the default CharSet.
        /// </summary>
        [DllImport("Probe_API_Library.dll")]
        public static extern bool GetDICOMFeatureType(string pixel_spacing);

        [DllImport("Probe_API_Library.dll")]
        public static extern int SendSTORERequest(string dicom_file);

        [DllImport("Probe_API_Library.dll")]
        public static extern void CloseDICOMSCU();

        /// <summary>
        /// The properties struct is filled through its reference, so its managed layout must match
        /// the native one.
        /// </summary>
        [DllImport("Probe_API_Library.dll")]
        public static extern void GetProbeProperty_Ex(ref Listner.ProbeProperties lpProbeProperties);


        /// <summary>
        /// AI.dll is the only library imported with Cdecl. The StringBuilder goes across as a
        /// writable ANSI buffer holding the mission name, and native code writes the eight out
        /// values. UpdateResult stores the int result as the slot's completion value.
        /// </summary>
        [DllImport("AI.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int aiInferenceCSharp(StringBuilder mission, out int col_up, out int row_up, out int col_down, out int row_down, out int col_up2, out int row_up2, out int col_down2, out int row_down2);


        [DllImport("Probe_API_Library.dll")]
        public static extern float GetDepthPercentageFocus();

        [DllImport("Probe_API_Library.dll")]
        public static extern void SetDepthPercentageFocus(float percentage);

        [DllImport("Probe_API_Library.dll")]
        public static extern uint GetVendorID();

        [DllImport("Probe_API_Library.dll")]
        public static extern uint GetProductID();

        [DllImport("Probe_API_Library.dll")]
        public static extern uint GetSpeciesID();

        [DllImport("Probe_API_Library.dll")]
        public static extern uint GetBoardID();

        /// <summary>
        /// The FPGA and SHA256 identifiers are 64-bit unsigned values; the other IDs above are
        /// 32-bit.
        /// </summary>
        [DllImport("Probe_API_Library.dll")]
        public static extern ulong GetFPGAID();

        [DllImport("Probe_API_Library.dll")]
        public static extern ulong GetSHA256ID();

        [DllImport("Probe_API_Library.dll")]
        public static extern bool GetMissingGoldenImage();

        [DllImport("Probe_API_Library.dll")]
        public static extern unsafe char* GetProbeUniqueID();


        /// <summary>
        /// Set to 0 when an init thread starts and to 1 once the native InitProbeWiFiInfo has
        /// returned, so a caller polls it to learn when initialisation finished.
        /// </summary>
        public static int InitProbeWiFiInfoResult = 0;
        /// <summary>
        /// Set to 0 when a scan thread starts, then to TriggerScanWiFi's return value once the
        /// native call comes back.
        /// </summary>
        public static int TriggerScanWiFiResult = 0;

        /// <summary>
        /// Returns 1 as soon as the worker thread is started, whatever the native call later does.
        /// Completion is read from InitProbeWiFiInfoResult.
        /// </summary>
        public static int libInitProbeWiFiInfo()
        {
            // The reset must come before Start. Done after Start, a fast worker could write 1
            // first and then have it overwritten with 0, leaving the flag stuck at 0.
            InitProbeWiFiInfoResult = 0;

            // A new Thread is a foreground thread by default, so a native call still running keeps
            // the process alive until it returns.
            Thread lt = new Thread(() => threadInitProbeWiFiInfoFunc());

            lt.Start();

            return 1;
        }
        /// <summary>
        /// Runs on the worker thread. The native call returns nothing, so the flag records only
        /// that it came back.
        /// </summary>
        public static void threadInitProbeWiFiInfoFunc()
        {
            InitProbeWiFiInfo();

            InitProbeWiFiInfoResult = 1;
        }

        public static int libGetAvailableProbeWiFiNumber()
        {
            return GetAvailableProbeWiFiNumber();
        }
        /// <summary>
        /// Passes the native pointer through unchanged, on the caller's thread.
        /// </summary>
        public static unsafe char* libGetCurrConnectedWiFiSSID()
        {
            return GetCurrConnectedWiFiSSID();
        }
        public static bool libSetCurrConnectedWiFiSSID([MarshalAs(UnmanagedType.LPStr)] string SSID)
        {
            return SetCurrConnectedWiFiSSID(SSID);
        }

        /// <summary>
        /// Synchronous: the entry for nIndex is written into lpProbeWiFiInfo before this returns,
        /// and the native int result is passed on.
        /// </summary>
        public static int libGetProbeWiFiInfo(Int32 nIndex, ref Listner.ProbeWiFiInfo lpProbeWiFiInfo)
        {
            return GetProbeWiFiInfo(nIndex, ref lpProbeWiFiInfo);
        }

        /// <summary>
        /// Follows the same pattern as libInitProbeWiFiInfo: reset the shared result, start a
        /// worker, and return 1 at once.
        /// </summary>
        public static int libTriggerScanWiFi()
        {
            TriggerScanWiFiResult = 0;

            Thread lt = new Thread(() => threadTriggerScanWiFiFunc());
            lt.Start();

            return 1;
        }
        public static void threadTriggerScanWiFiFunc()
        {
            // The result is stored before it is logged, so a poller can see the value before the
            // console line appears.
            TriggerScanWiFiResult = TriggerScanWiFi();
            Console.WriteLine("threadTriggerScanWiFiFunc is called with TriggerScanWiFiResult = {0}", TriggerScanWiFiResult);
        }

        /// <summary>
        /// The SSID is captured by the lambda. ConnectToProbeWiFi's int result is not kept, so the
        /// 1 returned here says nothing about whether the connection worked.
        /// </summary>
        public static int libConnectToProbeWiFi(string SSID)
        {
            Thread lt = new Thread(() => threadConnectToProbeWiFiFunc(SSID));
            lt.Start();

            return 1;
        }
        public static void threadConnectToProbeWiFiFunc(string SSID)
        {
            ConnectToProbeWiFi(SSID);
        }


        /// <summary>
        /// Runs on the caller's thread and returns only after the native disconnect has returned.
        /// </summary>
        public static void libDisconnectToProbeWiFi()
        {
            DisconnectToProbeWiFi();
        }

        /// <summary>
        /// Synchronous; TerminateProbeWiFi's int result is not passed on.
        /// </summary>
        public static void libTerminateProbeWiFi()
        {
            TerminateProbeWiFi();
        }

        /// <summary>
        /// Synchronous. If any of the three pointers comes from a delegate, the caller must keep
        /// that delegate referenced for as long as native code may call it, because the garbage
        /// collector does not track the raw pointer.
        /// </summary>
        public static void libInitialize([MarshalAs(UnmanagedType.LPStr)] String lpStringDir, [MarshalAs(UnmanagedType.LPStr)] String lpStringUserDir, IntPtr pSyslcb, IntPtr pInfolcb, IntPtr pScanlcb)
        {
            Initialize(lpStringDir, lpStringUserDir, pSyslcb, pInfolcb, pScanlcb);
        }

        /// <summary>
        /// Copies all eleven arguments into a closure and runs Connect on a new thread. The 1
        /// returned means only that the thread started; threadConnectFunc drops the native result.
        /// </summary>
        public static int libConnect([MarshalAs(UnmanagedType.LPStr)] String IpAddr, [MarshalAs(UnmanagedType.LPStr)] String port1, [MarshalAs(UnmanagedType.LPStr)] String port2, Int32 fd, byte uchDeviceUsage, bool productTest, Int32 probeType, Int32 force_wifi_channel, Int32 force_wifi_channel5G, [MarshalAs(UnmanagedType.LPStr)] String ssid, Int32 gateway)
        {
            Thread lt = new Thread(() => threadConnectFunc(IpAddr, port1, port2, fd, uchDeviceUsage, productTest, probeType, force_wifi_channel, force_wifi_channel5G, ssid, gateway));
            lt.Start();

            return 1;
        }
        public static void threadConnectFunc([MarshalAs(UnmanagedType.LPStr)] String IpAddr, [MarshalAs(UnmanagedType.LPStr)] String port1, [MarshalAs(UnmanagedType.LPStr)] String port2, Int32 fd, byte uchDeviceUsage, bool productTest, Int32 probeType, Int32 force_wifi_channel, Int32 force_wifi_channel5G, [MarshalAs(UnmanagedType.LPStr)] String ssid, Int32 gateway)
        {
            Connect(IpAddr, port1, port2, fd, uchDeviceUsage, productTest, probeType, force_wifi_channel, force_wifi_channel5G, ssid, gateway);
        }

        /// <summary>
        /// StartScan runs on its own thread. Because libStopScan also gets a fresh thread, a stop
        /// issued right after a start may reach native code first.
        /// </summary>
        public static void libStartScan()
        {
            Thread lt = new Thread(() => threadStartScanFunc());

            lt.Start();
        }

        public static void threadStartScanFunc()
        {
            StartScan();
        }

        public static void libStopScan()
        {
            Thread lt = new Thread(() => threadStopScanFunc());

            lt.Start();
        }
        public static void threadStopScanFunc()
        {
            StopScan();
        }

        public static int libGetProbeType()
        {
            return GetProbeType();
        }

        public static int libGetProbeRealId()
        {
            return GetProbeRealId();
        }

        /// <summary>
        /// PARAM_GAIN, PARAM_DR, PARAM_GRAY_MAP and PARAM_PERSISTENCE run on the caller's thread
        /// and return after the native call. Every other paramId is handed to a new thread and this
        /// method returns at once. For example, a gain value is applied before the method returns,
        /// while any other id may still be pending.
        /// </summary>
        public static void libLelSetParam(Int32 mode, Int32 paramId, float value, Int32 callbackID)
        {
            if ((paramId == (int)Listner.ParamId.PARAM_GAIN) || (paramId == (int)Listner.ParamId.PARAM_DR) || (paramId == (int)Listner.ParamId.PARAM_GRAY_MAP) || (paramId == (int)Listner.ParamId.PARAM_PERSISTENCE))
            {
                threadSetParamFunc(mode, paramId, value, callbackID);
            }
            else
            {
                Thread lt = new Thread(() => threadSetParamFunc(mode, paramId, value, callbackID));
                lt.Start();
            }
        }
        /// <summary>
        /// This body is shared by both paths above; callbackID is forwarded unchanged.
        /// </summary>
        public static void threadSetParamFunc(Int32 mode, Int32 paramId, float value, Int32 callbackID)
        {
            LelSetParam(mode, paramId, value, callbackID);
        }

        public static float libLelGetParam(Int32 mode, Int32 paramId)
        {
            return LelGetParam(mode, paramId);
        }

        /// <summary>
        /// The lambda binds to the float[] overload of threadSetParamFunc by its argument types.
        /// data is shared with the worker, not copied, so the caller must leave it unchanged until
        /// the native call has read it.
        /// </summary>
        public static void libLelSetParamArray(Int32 mode, Int32 paramId, float[] data, Int32 len)
        {
            Thread lt = new Thread(() => threadSetParamFunc(mode, paramId, data, len));
            lt.Start();
        }
        public static void threadSetParamFunc(Int32 mode, Int32 paramId, float[] data, Int32 len)
        {
            LelSetParamArray(mode, paramId, data, len);
        }

        /// <summary>
        /// Synchronous, so data and len hold the native results as soon as this returns.
        /// </summary>
        public static void libLelGetParamArray(Int32 mode, Int32 paramId, float[] data, ref Int32 len)
        {
            LelGetParamArray(mode, paramId, data, ref len);
        }

        public static void libLelSetStr(Int32 strId, char[] str, Int32 val)
        {
            LelSetStr(strId, str, val);
        }

        /// <summary>
        /// Synchronous: data may be updated in place, and result is set through its reference
        /// before this returns.
        /// </summary>
        public static void libLelSetStrArray(Int32 strId, string[] data, Int32 len, ref bool result)
        {
            LelSetStrArray(strId, data, len, ref result);
        }

        public static unsafe char** libLelGetStrArray(Int32 strId, Int32 dataId, ref Int32 col, ref Int32 row)
        {
            return LelGetStrArray(strId, dataId, ref col, ref row);
        }

        public static IntPtr libGetSettingParamsById(int id, ref int len)
        {
            return GetSettingParamsById(id, ref len);
        }

        /// <summary>
        /// Holds the return value of the most recent applyParamsOfModes call to finish. It is not
        /// reset when a new call starts, so it shows the previous value until the new worker
        /// finishes.
        /// </summary>
        public static int CntApplyParamsOfModes = 0;
        /// <summary>
        /// Returns 1 once the worker is started; the native value arrives later in
        /// CntApplyParamsOfModes. buf is shared with the worker, so it must stay unchanged until
        /// the native call has read it.
        /// </summary>
        public static int libApplyParamsOfModes(Int32 mode, Int32 setId, float[] buf)
        {
            Thread lt = new Thread(() => threadApplyParamsOfModesFunc(mode, setId, buf));
            lt.Start();

            return 1;
        }
        /// <summary>
        /// Writes the shared field and also returns the value. Started through a lambda, that
        /// return value is discarded.
        /// </summary>
        public static int threadApplyParamsOfModesFunc(Int32 mode, Int32 setId, float[] buf)
        {
            CntApplyParamsOfModes = applyParamsOfModes(mode, setId, buf);

            return CntApplyParamsOfModes;
        }
        /// <summary>
        /// Each mode switch runs on a new thread and returns at once. Switches requested back to
        /// back therefore have no guaranteed order at the native side.
        /// </summary>
        public static void libSwitchToBMode()
        {
            Thread lt = new Thread(() => threadSwitchToBModeFunc());

            lt.Start();
        }
        public static void threadSwitchToBModeFunc()
        {
            SwitchToBMode();
        }
        public static void libSwitchToMMode()
        {
            Thread lt = new Thread(() => threadSwitchToMModeFunc());

            lt.Start();
        }
        public static void threadSwitchToMModeFunc()
        {
            SwitchToMMode();
        }
        public static void libSwitchToCMode()
        {
            Thread lt = new Thread(() => threadSwitchToCModeFunc());

            lt.Start();
        }
        public static void threadSwitchToCModeFunc()
        {
            SwitchToCMode();
        }
        public static void libSwitchToPDMode()
        {
            Thread lt = new Thread(() => threadSwitchToPDModeFunc());

            lt.Start();
        }
        public static void threadSwitchToPDModeFunc()
        {
            SwitchToPDMode();
        }

        /// <summary>
        /// duplex is captured by value and forwarded on the worker thread.
        /// </summary>
        public static void libSwitchToPWMode(bool duplex)
        {
            Thread lt = new Thread(() => threadSwitchToPWModeFunc(duplex));
            lt.Start();
        }
        public static void threadSwitchToPWModeFunc(bool duplex)
        {
            SwitchToPWMode(duplex);
        }

        /// <summary>
        /// Synchronous, returning the native float result directly.
        /// </summary>
        public static float libSetGain(Int32 mode, Int32 gain)
        {
            return SetGain(mode, gain);
        }

        public static float libGetDepth()
        {
            return GetDepth();
        }

        public static float libGetProbeRadius_Ex()
        {
            return GetProbeRadius_Ex();
        }

        public static float libGetRPx()
        {
            return GetRPx();
        }

        public static float libGetTheta()
        {
            return GetTheta();
        }

        public static int libGetMaxFrame()
        {
            return GetMaxFrame();
        }

        public static int libGetCineWidth(int index)
        {
            return GetCineWidth(index);
        }

        public static int libGetImageHeightPx()
        {
            return GetImageHeightPx();
        }

        public static int libGetImageWidthPx()
        {
            return GetImageWidthPx();
        }

        public static int libGetDstWidthPx(int baseCount)
        {
            return GetDstWidthPx(baseCount);
        }

        /// <summary>
        /// Returns the native image pointer for the given frame index; the marshaler neither copies
        /// nor frees the buffer behind it.
        /// </summary>
        public static IntPtr libGetRawImage(Int32 index)
        {
            return GetRawImage(index);
        }

        /// <summary>
        /// Synchronous, so native teardown has returned when this does. Threads started earlier by
        /// this class may still be running at that point.
        /// </summary>
        public static void libTermination()
        {
            Termination();
        }

        public static Listner.EnumMode libGetMode()
        {
            return GetMode();
        }

        public static uint libGetGrayMapCount()
        {
            return GetGrayMapCount();
        }

        public static Int32 libGetMBufferMax()
        {
            return GetMBufferMax();
        }

        public static IntPtr libGetLineImage()
        {
            return GetLineImage();
        }

        public static Int32 libGetFpgaRev()
        {
            return GetFpgaRev();
        }

        public static Int32 libGetElement()
        {
            return GetElement();
        }

        /// <summary>
        /// Each scanline change gets its own thread, like the mode switches; the _v variant below
        /// follows the same pattern.
        /// </summary>
        public static void libSetScanlineMmode(Int32 scanline)
        {
            Thread lt = new Thread(() => threadSetScanlineMmodeFunc(scanline));
            lt.Start();
        }
        public static void threadSetScanlineMmodeFunc(Int32 scanline)
        {
            SetScanlineMmode(scanline);
        }

        public static void libSetScanlineMmode_v(Int32 scanline)
        {
            Thread lt = new Thread(() => threadSetScanlineMmode_vFunc(scanline));
            lt.Start();
        }
        public static void threadSetScanlineMmode_vFunc(Int32 scanline)
        {
            SetScanlineMmode_v(scanline);
        }

        public static Int32 libGetSampleNum()
        {
            return GetSampleNum();
        }

        public static Int32 libGetBaselinePWmode()
        {
            return GetBaselinePWmode();
        }

        /// <summary>
        /// Sets the baseline before its direction. A reverse greater than 0 turns reverse on, and 0 or
        /// any negative value turns it off. Both calls run on the caller's thread.
        /// </summary>
        public static void libSetBaselinePWmode(Int32 Baseline, Int32 reverse)
        {
            SetBaselinePWmode(Baseline);

            if (reverse > 0)
            {
                SetBaselineReversePWmode(true);
            }
            else
            {
                SetBaselineReversePWmode(false);
            }
        }

        /// <summary>
        /// Forwards only the direction flag, on the caller's thread.
        /// </summary>
        public static void libSetBaselineReversePWmode(bool reverse)
        {
            SetBaselineReversePWmode(reverse);
        }

        /// <summary>
        /// Returns the native pointer unchanged; the value behind it is read by the caller.
        /// </summary>
        public static IntPtr libGetBatteryLevel()
        {
            return GetBatteryLevel();
        }

        public static IntPtr libGetTemperature()
        {
            return GetTemperature();
        }

        public static float libGetColorAngleTan()
        {
            return GetColorAngleTan();
        }

        /// <summary>
        /// The five ROI values are captured and sent on a new thread. The convex and color-init
        /// setters below use the same pattern.
        /// </summary>
        public static void libSetLinearRoiData(float roiXPx, float roiYPx, float roiX2Px, float roiY2Px, float roiAngleTan)
        {
            Thread lt = new Thread(() => threadSetLinearRoiDataFunc(roiXPx, roiYPx, roiX2Px, roiY2Px, roiAngleTan));
            lt.Start();
        }
        public static void threadSetLinearRoiDataFunc(float roiXPx, float roiYPx, float roiX2Px, float roiY2Px, float roiAngleTan)
        {
            SetLinearRoiData(roiXPx, roiYPx, roiX2Px, roiY2Px, roiAngleTan);
        }

        public static void libSetConvexRoiData(float roiStartRPx, float roiEndRPx, float roiStartTheta, float roiEndTheta)
        {
            Thread lt = new Thread(() => threadSetConvexRoiDataFunc(roiStartRPx, roiEndRPx, roiStartTheta, roiEndTheta));
            lt.Start();
        }
        public static void threadSetConvexRoiDataFunc(float roiStartRPx, float roiEndRPx, float roiStartTheta, float roiEndTheta)
        {
            SetConvexRoiData(roiStartRPx, roiEndRPx, roiStartTheta, roiEndTheta);
        }

        public static void libSetColorInitPercentage(float percentage)
        {
            Thread lt = new Thread(() => threadSetColorInitPercentageFunc(percentage));
            lt.Start();
        }
        public static void threadSetColorInitPercentageFunc(float percentage)
        {
            SetColorInitPercentage(percentage);
        }

        public static float libGetColorMaxFlowSpeed()
        {
            return GetColorMaxFlowSpeed();
        }

        public static float libGetOriginXPx()
        {
            return GetOriginXPx();
        }

        public static float libGetOriginYPx()
        {
            return GetOriginYPx();
        }

        public static float libGetGateMMByGateNum_Ex(Int32 gateNum)
        {
            return GetGateMMByGateNum_Ex(gateNum);
        }

        public static float libGetRatioPx()
        {
            return GetRatioPx();
        }

        /// <summary>
        /// Returns at once; the clamp and the native call both happen on the worker.
        /// </summary>
        public static void libSetScanLinePWmode(float scanLinePercentage)
        {
            Thread lt = new Thread(() => threadSetScanLinePWmodeFunc(scanLinePercentage));
            lt.Start();
        }
        /// <summary>
        /// Clamps to the range 0 to 1 before the native call. For example, -0.2 becomes 0.0, 1.5
        /// becomes 1.0, and 0.4 passes unchanged. A NaN fails both comparisons and reaches native
        /// code as NaN.
        /// </summary>
        public static void threadSetScanLinePWmodeFunc(float scanLinePercentage)
        {
            if (scanLinePercentage < 0.0f)
                scanLinePercentage = 0.0f;

            if (scanLinePercentage > 1.0f)
                scanLinePercentage = 1.0f;

            SetScanLinePWmode(scanLinePercentage);
        }

        public static float libGetScanlinePWmode()
        {
            return GetScanlinePWmode();
        }

        public static float libGetDepthPercentagePWmode()
        {
            return GetDepthPercentagePWmode();
        }

        /// <summary>
        /// Unlike the scanline setter, the depth percentage is passed on as given, with no clamping
        /// here.
        /// </summary>
        public static void libSetDepthPWmode(float depthPercentage)
        {
            Thread lt = new Thread(() => threadSetDepthPWmodeFunc(depthPercentage));
            lt.Start();
        }
        public static void threadSetDepthPWmodeFunc(float depthPercentage)
        {
            SetDepthPWmode(depthPercentage);
        }

        public static bool libGetMirrorBmode2()
        {
            return GetMirrorBmode2();
        }

        /// <summary>
        /// Synchronous; the native bool result comes back as the return value.
        /// </summary>
        public static bool libSetMirrorBmode2(bool mirror_on)
        {
            return SetMirrorBmode2(mirror_on);
        }

        public static Int32 libGetPWBufferMax()
        {
            return GetPWBufferMax();
        }

        public static IntPtr libGetPWImage()
        {
            return GetPWImage();
        }

        public static bool libGetBaselineReversePWmode()
        {
            return GetBaselineReversePWmode();
        }

        public static void libOpenPWRealTimeEnvelopeLine_Ex(bool isDraw)
        {
            OpenPWRealTimeEnvelopeLine_Ex(isDraw);
        }

        public static IntPtr libGetPWMeasureValuesRealTime_Ex()
        {
            return GetPWMeasureValuesRealTime_Ex();
        }

        public static IntPtr libGetPWMeasureVolumeValues_Ex(float diam_mm)
        {
            return GetPWMeasureVolumeValues_Ex(diam_mm);
        }

        public static int libGetPWBufferSize_Ex()
        {
            return GetPWBufferSize_Ex();
        }

        /// <summary>
        /// idx and isDraw go straight to native code, and the marshaler neither copies nor frees
        /// the returned pointer.
        /// </summary>
        public static IntPtr libGetPWEnvImage_Ex(int idx, bool isDraw)
        {
            return GetPWEnvImage_Ex(idx, isDraw);
        }

        public static int libGetPWFPS()
        {
            return GetPWFPS();
        }

        public static Int32 libGetRegData(Int32 adr, Int32 len)
        {
            return GetRegData(adr, len);
        }

        /// <summary>
        /// Synchronous, so the write result is known when this returns.
        /// </summary>
        public static bool libSetRegData(Int32 adr, Int32 len, Int32 value)
        {
            return SetRegData(adr, len, value);
        }

        /// <summary>
        /// Synchronous, so data only needs to stay unchanged for the duration of this call, and len
        /// must not exceed data.Length.
        /// </summary>
        public static bool libSetTgcArray(float[] data, Int32 len)
        {
            return SetTgcArray(data, len);
        }

        public static bool libIsDBNeedUpdate()
        {
            return IsDBNeedUpdate();
        }

        /// <summary>
        /// rows and cols are filled through their references alongside the returned char** table.
        /// </summary>
        public static unsafe char** libGetPresetOptions(ref int rows, ref int cols)
        {
            return GetPresetOptions(ref rows, ref cols);
        }

        public static Int32 libGetWiFiVersion()
        {
            return GetWiFiVersion();
        }

        public static void libResetFrame()
        {
            ResetFrame();
        }

        public static Int32 libSQLInsertPreset(int sid, [MarshalAs(UnmanagedType.LPStr)] String titleName, [MarshalAs(UnmanagedType.LPStr)] String imaName)
        {
            return SQLInsertPreset(sid, titleName, imaName);
        }

        public static bool libSQLDeletePreset(int sid)
        {
            return SQLDeletePreset(sid);
        }

        public static Int32 libGetWiFiGeneration()
        {
            return GetWiFiGeneration();
        }

        public static unsafe char* libGetProbeAPIVersion()
        {
            return GetProbeAPIVersion();
        }

        public static Int32 libGetGaugeSOH()
        {
            return GetGaugeSOH();
        }
        // api function
        public static bool libGetSoftwareLicenceAvailable(int which_licence)
        {
            return GetSoftwareLicenceAvailable(which_licence);
        }

        /// <summary>
        /// The DICOM wrappers here all run on the caller's thread and return the native result
        /// directly, so each one blocks until its native call returns.
        /// </summary>
        public static Int32 libResetDICOM([MarshalAs(UnmanagedType.LPStr)] String companyName)
        {
            return ResetDICOM(companyName);
        }
        public static Int32 libResetDICOMSCU([MarshalAs(UnmanagedType.LPStr)] String peer_ip, ushort peer_port, [MarshalAs(UnmanagedType.LPStr)] String peer_AE_TITLE, [MarshalAs(UnmanagedType.LPStr)] String application_AE_TITLE)
        {
            return ResetDICOMSCU(peer_ip, peer_port, peer_AE_TITLE, application_AE_TITLE);
        }

        public static float libGetFrameRate()
        {
            return GetFrameRate();
        }

        public static float libGetPWMaxSpeed()
        {
            return GetPWMaxSpeed();
        }

        /// <summary>
        /// Each JSON wrapper forwards one native step on the caller's thread. Any required order of
        /// Init, Start, KeyValue, End and Close is up to the native side.
        /// </summary>
        public static int libSetJsonObjectInit()
        {
            return SetJsonObjectInit();
        }

        public static int libSetJsonObjectStart()
        {
            return SetJsonObjectStart();
        }

        public static int libSetJsonObjectKeyValue([MarshalAs(UnmanagedType.LPStr)] String key, [MarshalAs(UnmanagedType.LPStr)] String value)
        {
            return SetJsonObjectKeyValue(key, value);
        }

        public static int libSetJsonObjectEnd()
        {
            return SetJsonObjectEnd();
        }

        public static int libSetJsonObjectClose()
        {
            return SetJsonObjectClose();
        }

        /// <summary>
        /// The JSON text comes back as a raw pointer, to be read in unsafe code.
        /// </summary>
        public static unsafe char* libGetJsonObject()
        {
            return GetJsonObject();
        }

        public static int libSaveJsonObjectToFile([MarshalAs(UnmanagedType.LPStr)] String jsonFilePath, [MarshalAs(UnmanagedType.LPStr)] String jsonObject)
        {
            return SaveJsonObjectToFile(jsonFilePath, jsonObject);
        }

        public static float libLelGetParamFromJsonFile([MarshalAs(UnmanagedType.LPStr)] String jsonFilePath, Int32 mode, Int32 paramId)
        {
            return LelGetParamFromJsonFile(jsonFilePath, mode, paramId);
        }

        /// <summary>
        /// Works like libLelGetParamArray, but the values come from the JSON file at jsonFilePath.
        /// data and len are filled before this returns.
        /// </summary>
        public static void libLelGetParamArrayFromJsonFile([MarshalAs(UnmanagedType.LPStr)] String jsonFilePath, Int32 mode, Int32 paramId, float[] data, ref Int32 len)
        {
            LelGetParamArrayFromJsonFile(jsonFilePath, mode, paramId, data, ref len);
        }

        public static int libSendECHORequest()
        {
            return SendECHORequest();
        }

        public static int libSendFINDRequest(string[] query_condition, int array_num)
        {
            return SendFINDRequest(query_condition, array_num);
        }

        public static unsafe char* libGetWorkList(Int32 item_id, Int32 count_num)
        {
            return GetWorkList(item_id, count_num);
        }

        /// <summary>
        /// Synchronous, so img and patientData only need to stay unchanged for the duration of this
        /// call.
        /// </summary>
        public static int libAddDICOM(byte[] img, Int32 len, Int32 frameWidth, Int32 patient_count, string[] patientData, Int32 idx, Int32 frame_count_max, string path)
        {
            return AddDICOM(img, len, frameWidth, patient_count, patientData, idx, frame_count_max, path);
        }

        public static unsafe char* libGetDicomPixelSpacing(float depth, Int32 px_width, Int32 px_height, Int32 scr_px_width, Int32 scr_px_height)
        {
            return GetDicomPixelSpacing(depth, px_width, px_height, scr_px_width, scr_px_height);
        }

        public static float libGetFrameRateBmode()
        {
            return GetFrameRateBmode();
        }

        public static float libGetFrameRateCmode()
        {
            return GetFrameRateCmode();
        }

        public static bool libGetDICOMFeatureType(string pixel_spacing)
        {
            return GetDICOMFeatureType(pixel_spacing);
        }

        public static int libSendSTORERequest(string dicom_file)
        {
            return SendSTORERequest(dicom_file);
        }

        public static void libCloseDICOMSCU()
        {
            CloseDICOMSCU();
        }

        /// <summary>
        /// The probe properties struct is filled through its reference before this returns.
        /// </summary>
        public static void libGetProbeProperty_Ex(ref Listner.ProbeProperties lpProbeProperties)
        {
            GetProbeProperty_Ex(ref lpProbeProperties);
        }

        /// <summary>
        /// Starts MSK inference on a new thread and returns 1 at once. The answer is read later
        /// through aiResult.GetResult with mission "MSK".
        /// </summary>
        public static int libAiInferenceMSKCSharp()
        {
            Thread lt = new Thread(() => threadAiInferenceMSKCSharpFunc());
            lt.Start();

            return 1;
        }
        /// <summary>
        /// UpdateResult blocks this worker for the whole native inference, then stores slot 0.
        /// </summary>
        public static void threadAiInferenceMSKCSharpFunc()
        {
            aiResult.UpdateResult("MSK");
        }


        /// <summary>
        /// Follows the same pattern for IMT, which uses slot 1.
        /// </summary>
        public static int libAiInferenceIMTCSharp()
        {
            Thread lt = new Thread(() => threadAiInferenceIMTCSharpFunc());
            lt.Start();

            return 1;
        }
        public static void threadAiInferenceIMTCSharpFunc()
        {
            aiResult.UpdateResult("IMT");
        }

        public static int libAiInferenceBladderCSharp()
        {
            Thread lt = new Thread(() => threadAiInferenceBladderCSharpFunc());
            lt.Start();

            return 1;
        }
        /// <summary>
        /// BladderT fills slot 2 before BladderL starts and fills slot 3. Slot 2 can therefore be
        /// read while slot 3 is still being computed.
        /// </summary>
        public static void threadAiInferenceBladderCSharpFunc()
        {
            aiResult.UpdateResult("BladderT");
            aiResult.UpdateResult("BladderL");
        }

        public static float libGetDepthPercentageFocus()
        {
            return GetDepthPercentageFocus();
        }

        /// <summary>
        /// The focus percentage is applied on a new thread, with no clamping done here.
        /// </summary>
        public static void libSetDepthPercentageFocus(float percentage)
        {
            Thread lt = new Thread(() => threadSetDepthPercentageFocusFunc(percentage));
            lt.Start();
        }
        public static void threadSetDepthPercentageFocusFunc(float percentage)
        {
            SetDepthPercentageFocus(percentage);
        }

        /// <summary>
        /// The identity getters run on the caller's thread and return the native value as is.
        /// </summary>
        public static uint libGetVendorID()
        {
            return GetVendorID();
        }

        public static uint libGetProductID()
        {
            return GetProductID();
        }

        public static uint libGetSpeciesID()
        {
            return GetSpeciesID();
        }

        public static uint libGetBoardID()
        {
            return GetBoardID();
        }

        public static ulong libGetFPGAID()
        {
            return GetFPGAID();
        }

        public static ulong libGetSHA256ID()
        {
            return GetSHA256ID();
        }

        public static bool libGetMissingGoldenImage()
        {
            return GetMissingGoldenImage();
        }

        /// <summary>
        /// Returns the native ID pointer as is; the marshaler neither copies nor frees it.
        /// </summary>
        public static unsafe char* libGetProbeUniqueID()
        {
            return GetProbeUniqueID();
        }

        /// <summary>
        /// Holds the latest inference output for four mission slots: MSK 0, IMT 1, BladderT 2 and
        /// BladderL 3. UpdateResult runs the native inference and stores one slot. GetResult copies
        /// a slot into a caller's object and hands out its completion value once.
        /// </summary>
        public class AiInferenceCSharpResult
        {
            /// <summary>
            /// Holds eight coordinate arrays and InferenceResultOutput, all indexed by mission
            /// slot. The private setter means only this class could replace the object.
            /// </summary>
            public Listner.AiInferenceResult Result { get; private set; } = new Listner.AiInferenceResult();
            /// <summary>
            /// Per-slot value returned by the native inference for the last run. It is zeroed when
            /// a run starts, and GetResult treats anything above 0 as coordinates ready to copy.
            /// </summary>
            private int[] nUpdateCompleted = new int[4];
            /// <summary>
            /// Taken by UpdateResult while it stores a slot's coordinates and by GetResult while it
            /// reads them and clears the output value.
            /// </summary>
            private readonly object _lock = new object();
            /// <summary>
            /// Reset when a run starts and set once its values are stored. It is shared by all
            /// slots, so it reflects the most recent run of any mission.
            /// </summary>
            private ManualResetEvent _updateCompleted = new ManualResetEvent(false);

            public void UpdateResult(string mission)
            {

                // Maps the mission to a slot with exact, case-sensitive comparisons. Any other
                // string keeps slot 0 and so overwrites the MSK coordinates.
                int nIndex = 0;
                if (mission == "MSK")
                {
                    nIndex = 0;
                }
                else if (mission == "IMT")
                {
                    nIndex = 1;
                }
                else if (mission == "BladderT")
                {
                    nIndex = 2;
                }
                else if (mission == "BladderL")
                {
                    nIndex = 3;
                }

                // Zeroed before the native call, so a GetResult made during the run reports zeros
                // instead of passing the previous coordinates off as current.
                nUpdateCompleted[nIndex] = 0;
                _updateCompleted.Reset();

                int col_up, row_up, col_down, row_down, col_up2, row_up2, col_down2, row_down2;

                // Blocks for the whole inference. The mission text is copied into a fresh buffer,
                // and the return value is stored below as the slot's completion value.
                int nCompleted = aiInferenceCSharp(new StringBuilder(mission),
                                            out col_up,  out row_up,  out col_down, out row_down, out col_up2, out row_up2, out col_down2, out row_down2);


                // GetResult reads the coordinates under this same lock, so the eight values a
                // reader sees for one slot always come from a single run. The flag is set with
                // them, so the previous run's coordinates are never handed out as the new ones.
                lock (_lock)
                {
                    nUpdateCompleted[nIndex] = nCompleted;
                    Result.col_up[nIndex] = col_up;
                    Result.row_up[nIndex] = row_up;
                    Result.col_down[nIndex] = col_down;
                    Result.row_down[nIndex] = row_down;
                    Result.col_up2[nIndex] = col_up2;
                    Result.row_up2[nIndex] = row_up2;
                    Result.col_down2[nIndex] = col_down2;
                    Result.row_down2[nIndex] = row_down2;

                }


                // Signalled after the lock is released, so a thread woken by it can take the lock
                // at once and read the new values.
                _updateCompleted.Set();

                // Publishes the completion value for GetResult to return. An unknown mission
                // matches no branch here, so it stores coordinates in slot 0 but leaves every
                // InferenceResultOutput entry as it was.
                if (mission == "MSK")
                {
                    Result.InferenceResultOutput[0] = nUpdateCompleted[nIndex];
                }
                else if (mission == "IMT")
                {
                    Result.InferenceResultOutput[1] = nUpdateCompleted[nIndex];
                }
                else if (mission == "BladderT")
                {
                    Result.InferenceResultOutput[2] = nUpdateCompleted[nIndex];
                }
                else if (mission == "BladderL")
                {
                    Result.InferenceResultOutput[3] = nUpdateCompleted[nIndex];
                }

            }

            /// <summary>
            /// Copies the slot's coordinates into aiInferenceResult, or zeros when the slot's
            /// completion value is 0 or less, then returns the mission's output value and clears
            /// it. For example, after UpdateResult("IMT") stores 2, the first GetResult for IMT
            /// returns 2 and copies slot 1. A second call returns 0 but still copies the same
            /// coordinates, since nUpdateCompleted[1] stays 2.
            /// </summary>
            public int GetResult(Listner.AiInferenceResult aiInferenceResult, string mission)

            {

                // Uses the same mapping as UpdateResult, so an unknown mission reads slot 0.
                int nIndex = 0;
                if (mission == "MSK")
                {
                    nIndex = 0;
                }
                else if (mission == "IMT")
                {
                    nIndex = 1;
                }
                else if (mission == "BladderT")
                {
                    nIndex = 2;
                }
                else if (mission == "BladderL")
                {
                    nIndex = 3;
                }

                lock (_lock)
                {

                    // Only a positive completion value copies coordinates. A value of 0, which
                    // includes a run still in progress, or a negative native result gives all
                    // zeros.
                    if (nUpdateCompleted[nIndex] > 0)
                    {
                        aiInferenceResult.col_up[nIndex] = Result.col_up[nIndex];
                        aiInferenceResult.row_up[nIndex] = Result.row_up[nIndex];
                        aiInferenceResult.col_down[nIndex] = Result.col_down[nIndex];
                        aiInferenceResult.row_down[nIndex] = Result.row_down[nIndex];
                        aiInferenceResult.col_up2[nIndex] = Result.col_up2[nIndex];
                        aiInferenceResult.row_up2[nIndex] = Result.row_up2[nIndex];
                        aiInferenceResult.col_down2[nIndex] = Result.col_down2[nIndex];
                        aiInferenceResult.row_down2[nIndex] = Result.row_down2[nIndex];
                    }
                    else
                    {
                        aiInferenceResult.col_up[nIndex] = 0;
                        aiInferenceResult.row_up[nIndex] = 0;
                        aiInferenceResult.col_down[nIndex] = 0;
                        aiInferenceResult.row_down[nIndex] = 0;
                        aiInferenceResult.col_up2[nIndex] = 0;
                        aiInferenceResult.row_up2[nIndex] = 0;
                        aiInferenceResult.col_down2[nIndex] = 0;
                        aiInferenceResult.row_down2[nIndex] = 0;

                    }

                    // The output value is read once: it is returned and reset to 0 under the lock,
                    // so two callers cannot both receive the same nonzero value.
                    int nRet = 0;
                    if (mission == "MSK")
                    {
                        nRet = Result.InferenceResultOutput[0];
                        Result.InferenceResultOutput[0] = 0;
                        return nRet;
                    }
                    if (mission == "IMT")
                    {
                        nRet = Result.InferenceResultOutput[1];
                        Result.InferenceResultOutput[1] = 0;
                        return nRet;
                    }

                    if (mission == "BladderT")
                    {
                        nRet = Result.InferenceResultOutput[2];
                        Result.InferenceResultOutput[2] = 0;
                        return nRet;
                    }

                    if (mission == "BladderL")
                    {
                        nRet = Result.InferenceResultOutput[3];
                        Result.InferenceResultOutput[3] = 0;
                        return nRet;
                    }

                }

                // Reached only by an unknown mission, after the slot 0 coordinates have been
                // copied or zeroed.
                return 0;
            }
        }
        /// <summary>
        /// A single shared instance serves all three AI wrappers. As a static field, it is created
        /// with the class and lives for the whole process.
        /// </summary>
        public static AiInferenceCSharpResult aiResult = new AiInferenceCSharpResult();
    }
}
