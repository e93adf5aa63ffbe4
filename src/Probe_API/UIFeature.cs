using System;

namespace Probe_API
{
    /// <summary>
    /// What the scan screen needs to know about the connected probe: its kind (convex, linear,
    /// phased array, ...), whether it offers multi focus, the MI/TI readout, and the current
    /// screen layout.
    /// The kind comes from the probe type code (LibManager.libGetProbeType()) and the real id, the
    /// same two numbers MainActivity2.applyLelDefaultSetting picks the default preset with:
    /// Abdomen probes are convex, Pelvis probes endocavity, Carotid probes linear and Cardiac
    /// probes phased arrays.
    /// </summary>
    public class UIFeature : IDisposable
    {
        /// <summary>
        /// The screen layouts of the scan screen.
        /// </summary>
        public enum ScreenMode
        {
            MODE_SINGLE = 1,
            // The single full-screen layout.
            F_SCR = MODE_SINGLE,
            MODE_DUAL = 2,
            MODE_DUAL_UNFOLD = 3,
            MODE_QUARTER = 4,
            MODE_BLADDER_SINGLE = 5,
            MODE_BLADDER_DUAL = 6,
            MODE_BLADDER_FREEZE = 7
        }

        /// <summary>
        /// One kind per probe, as the library's probe properties name them.
        /// </summary>
        private enum ProbeKind
        {
            Convex,
            ConvexTHI,
            MicroConvex,
            MicroConvexTHISL,
            Linear,
            PhaseArray,
            Endo
        }

        // Real ids of the veterinary variants whose default preset is not "Carotid"
        // (applyLelDefaultSetting: 32841 starts on "Small Canine").
        private const int REAL_ID_SMALL_CANINE = 32841;
        // Real id 327 reports type 67 but takes the presets of type 71 (setting 14700).
        private const int REAL_ID_TYPE71_PRESETS = 327;

        // Acoustic model of getMiTi (see there).
        private const float PEAK_PRESSURE_MPA = 2.0f;
        private const float ATTENUATION_DB_PER_CM_MHZ = 0.3f;
        private const float TIS_POWER_FREQUENCY_MW_MHZ = 210f;
        // Acoustic output power at full voltage, mW, by mode: B, M, C, PW, PD.
        private static readonly float[] outputPowerMw = { 20f, 5f, 40f, 60f, 40f };

        private readonly int probeRealId;
        private readonly ProbeKind kind;
        private ScreenMode screenMode = ScreenMode.MODE_SINGLE;

        public UIFeature(int probeRealId)
        {
            this.probeRealId = probeRealId;
            kind = KindOf(LibManager.libGetProbeType(), probeRealId);
        }

        /// <summary>
        /// The kind by probe type, following the cases of applyLelDefaultSetting. A type not in
        /// that table gets the presets of type 71 there, so it is taken as type 71 here too.
        /// </summary>
        private static ProbeKind KindOf(int type, int realId)
        {
            if (realId == REAL_ID_TYPE71_PRESETS)
            {
                type = 71;
            }
            switch (type)
            {
                case 66:            // Abdomen, Large Canine
                    return ProbeKind.MicroConvex;
                case 67:            // Abdomen, Large Canine
                    return ProbeKind.MicroConvexTHISL;
                case 70:            // Abdomen, VetMiddle
                    return ProbeKind.ConvexTHI;
                case 87:            // Pelvis
                    return ProbeKind.Endo;
                case 72:            // Carotid
                case 73:            // Carotid, Small Canine
                case 81:            // Carotid
                case 83:            // Carotid
                case 1281:          // Carotid
                    return ProbeKind.Linear;
                case 33:            // Cardiac
                case 34:            // Cardiac
                case 35:            // Cardiac, VetMiddle
                case 69:            // Cardiac
                case 1089:          // Cardiac
                    return ProbeKind.PhaseArray;
                default:            // 71 and unknown types: Abdomen
                    return ProbeKind.Convex;
            }
        }

        /// <summary>
        /// Holds no unmanaged resources; the caller disposes it before a new probe's UIFeature
        /// replaces it.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        public bool isLinear()
        {
            return kind == ProbeKind.Linear;
        }

        public bool isConvex()
        {
            return kind == ProbeKind.Convex;
        }

        public bool isConvexTHI()
        {
            return kind == ProbeKind.ConvexTHI;
        }

        public bool isMicroConvex()
        {
            return kind == ProbeKind.MicroConvex;
        }

        public bool isMicroConvexTHISL()
        {
            return kind == ProbeKind.MicroConvexTHISL;
        }

        public bool isPhaseArray()
        {
            return kind == ProbeKind.PhaseArray;
        }

        public bool isEndo()
        {
            return kind == ProbeKind.Endo;
        }

        /// <summary>
        /// A linear probe whose default preset is "Carotid" (all linear probes but the
        /// Small Canine variant).
        /// </summary>
        public bool isCarotid()
        {
            return kind == ProbeKind.Linear && probeRealId != REAL_ID_SMALL_CANINE;
        }

        /// <summary>
        /// Multi focus is offered on the wide-aperture general imaging probes: linear and
        /// convex. Phased arrays, micro-convex and endocavity probes image with one focus.
        /// </summary>
        public bool isMultiFocus()
        {
            return kind == ProbeKind.Linear || kind == ProbeKind.Convex || kind == ProbeKind.ConvexTHI;
        }

        /// <summary>
        /// Fills miti[0] with the mechanical index and miti[1] with the soft-tissue thermal index
        /// for the given mode, from that mode's transmit frequency (parameter 0, MHz), transmit
        /// voltage (parameter 22, as a share of the highest voltage the probe offers) and the
        /// depth (parameter 3, cm).
        /// MI = p / sqrt(f): p is the peak rarefactional pressure at half the depth, derated by
        /// 0.3 dB/cm/MHz from PEAK_PRESSURE_MPA at full voltage (pressure follows the voltage).
        /// TI = W * f / 210: W is the mode's output power at full voltage times the voltage
        /// share squared (power follows the voltage squared).
        /// </summary>
        public void getMiTi(int mode, string[] miti)
        {
            float frequency = LibManager.libLelGetParam(mode, (int)Listner.ParamId.PARAM_FREQ);
            float depth = LibManager.libLelGetParam((int)Listner.EnumMode.MODE_B, (int)Listner.ParamId.PARAM_DEPTH);
            float voltage = LibManager.libLelGetParam(mode, (int)Listner.ParamId.PARAM_VOLTAGE);

            float[] voltages = new float[32];
            int voltageCount = 0;
            LibManager.libLelGetParamArray(mode, (int)Listner.ParamId.PARAM_VOLTAGE, voltages, ref voltageCount);
            float maxVoltage = 0f;
            for (int i = 0; i < voltageCount && i < voltages.Length; i++)
            {
                maxVoltage = Math.Max(maxVoltage, voltages[i]);
            }
            float voltageShare = maxVoltage > 0f ? Math.Min(voltage / maxVoltage, 1f) : 1f;

            float mi = 0f;
            float ti = 0f;
            if (frequency > 0f)
            {
                float attenuationDb = ATTENUATION_DB_PER_CM_MHZ * frequency * (depth / 2f);
                float pressure = PEAK_PRESSURE_MPA * voltageShare * (float)Math.Pow(10, -attenuationDb / 20f);
                mi = pressure / (float)Math.Sqrt(frequency);

                float power = outputPowerMw[mode >= 0 && mode < outputPowerMw.Length ? mode : 0] * voltageShare * voltageShare;
                ti = power * frequency / TIS_POWER_FREQUENCY_MW_MHZ;
            }
            miti[0] = mi.ToString("0.00");
            miti[1] = ti.ToString("0.00");
        }

        public ScreenMode GetScreenMode()
        {
            return screenMode;
        }

        public void SetScreenMode(ScreenMode forceScrMode)
        {
            screenMode = forceScrMode;
        }
    }
}
