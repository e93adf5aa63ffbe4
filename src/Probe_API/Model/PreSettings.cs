/*
 * Builds a per-probe list of preset entries from a flat string table with five columns per row,
 * and fills one SettingParas object from a flat float array read in a fixed order. Init decides
 * which rows are kept, using the probe type, a bit of the board ID and saved user preferences. It
 * also tracks the highest setting ID that getNewSettingId builds on. Callers must run Init before
 * getSetInfo, because the entry array is only allocated there.
 */
using Probe_API.Tools;

namespace Probe_API.Model
{

    public class PreSettings
    {
        /// <summary>
        /// Row width of the table given to Init: partId, probeId, settingId, title and icon file,
        /// in that order.
        /// </summary>
        private const int COLUMN_COUMT_PART = 5;
        /// <summary>
        /// Only the first settingInfoCount slots are filled; the slots after them stay null.
        /// </summary>
        private SetInfo[] infolist; // SetModes       

        /// <summary>
        /// Prefer set and image enhancement of preset
        /// </summary>
        public SettingParas paras;

        private int settingInfoCount = 0;

        /// <summary>
        /// Highest settingId up to 12000 seen by Init, never below 10000 once Init has run; it is
        /// not reset between Init calls.
        /// </summary>
        private int MAX_SID_NOW = 0;

        public PreSettings()
        {
            paras = new SettingParas();
        }

        /// <summary>
        /// Integer division drops an incomplete trailing row, for example 12 strings give 2 rows.
        /// int.Parse throws FormatException on a non-numeric ID cell.
        /// </summary>
        public void Init(int probeId, string[] data, SharedPreferences preferences)
        {
            int len = data.Length / COLUMN_COUMT_PART;
            settingInfoCount = 0;
            infolist = new SetInfo[len];
            for (int i = 0; i < len; i++)
            {
                SetInfo mSetMode = new SetInfo();
                mSetMode.partId = int.Parse(data[(COLUMN_COUMT_PART * i)]);
                mSetMode.probeId = int.Parse(data[(COLUMN_COUMT_PART * i) + 1]);
                mSetMode.settingId = int.Parse(data[(COLUMN_COUMT_PART * i) + 2]);
                mSetMode.Name_title = data[(COLUMN_COUMT_PART * i) + 3];
                mSetMode.Name_icon_file = data[(COLUMN_COUMT_PART * i) + 4];
                // Rows at or above this partId are dropped entirely, so they count neither toward
                // the kept list nor toward MAX_SID_NOW.
                if (mSetMode.partId >= 20200421)
                {
                    continue;
                }
                if (mSetMode.probeId == probeId)//探头类型
                {
                    // Bit 2 of the board ID, read again for each matching row, selects filtering:
                    // when clear, every row for this probe is kept.
                    uint Order_board_flag = LibManager.libGetBoardID() & 0x00000004;
                    if (Order_board_flag == 0x00)
                    {
                        infolist[settingInfoCount] = mSetMode;
                        settingInfoCount++;
                    }
                    else
                    {
                        // With the bit set, parts 5020 and 5120 are never listed.
                        if (mSetMode.partId != 5020 && mSetMode.partId != 5120)//虚拟频谱预设计的功能模块
                        {
                            if (mSetMode.partId > 10000 && mSetMode.partId < 12000)//预设功能模块
                            {
                                // Looks up a saved value under the settingId key, defaulting to
                                // "-1"; an empty string gives 0 and "-1" gives -1, and both keep
                                // the entry.
                                string state = preferences.ReadXML(mSetMode.settingId.ToString(), (-1).ToString(), SharedPreferences.prefs.GetUserSetXmlPath());
                                int state_int = 0;
                                if (!state.Equals(string.Empty))
                                {
                                    state_int = int.Parse(state);
                                }
                                // A preset part is hidden only when its saved value is 5020 or
                                // 5120, so a preset tied to those excluded parts is also left out.
                                if ((state_int != 5020 && state_int != 5120) || state.Equals(string.Empty))
                                {
                                    infolist[settingInfoCount] = mSetMode;
                                    settingInfoCount++;
                                }
                            }
                            else
                            {
                                infolist[settingInfoCount] = mSetMode;
                                settingInfoCount++;
                            }
                        }
                    }
                }
                // Runs for every row that passed the partId cutoff, including rows for other
                // probes. With settingIds 10003, 10007 and 12500, MAX_SID_NOW becomes 10007.
                if (MAX_SID_NOW < mSetMode.settingId && mSetMode.settingId <= 12000)//最后产品记忆ID
                {
                    MAX_SID_NOW = mSetMode.settingId;
                }
                // These parts allow only the first of the five modes. The entry was already stored
                // by reference, so the change also shows in infolist.
                if (mSetMode.partId == 4213 || mSetMode.partId == 4313 || mSetMode.partId == 4413 ||
                    mSetMode.partId == 4713)
                {
                    mSetMode.modeAllow[0] = true;
                    mSetMode.modeAllow[1] = false;
                    mSetMode.modeAllow[2] = false;
                    mSetMode.modeAllow[3] = false;
                    mSetMode.modeAllow[4] = false;
                }
            }
            // With all IDs below 10000, for example 35, MAX_SID_NOW becomes 10000 and
            // getNewSettingId returns 10001.
            if (MAX_SID_NOW < 10000)
                MAX_SID_NOW = 10000;
        }

        /// <summary>
        /// Consumes exactly 63 values in a fixed order, indices 0 to 62. A shorter array throws
        /// IndexOutOfRangeException partway, leaving the fields read before it already updated.
        /// Fields not listed keep their earlier values.
        /// </summary>
        public void DB_SettingsParas(float[] data)
        {
            int ptr_num = 0;
            paras.comment = "";
            paras.depth = data[ptr_num];
            ptr_num++;
            paras.freq = data[ptr_num];
            ptr_num++;
            paras.freq_Harmonic = data[ptr_num];
            ptr_num++;
            // Int fields are cast from float, truncating toward zero: 3.7 gives 3 and -2.5 gives
            // -2.
            paras.gainBC = (int)data[ptr_num];
            ptr_num++;
            paras.gainPW = (int)data[ptr_num];
            ptr_num++;
            paras.enhancement = (int)data[ptr_num];
            ptr_num++;
            paras.dr = (int)data[ptr_num];
            ptr_num++;
            paras.grayMap = (int)data[ptr_num];
            ptr_num++;
            paras.compound = (int)data[ptr_num];
            ptr_num++;

            paras.frameRateB = data[ptr_num];
            ptr_num++;
            paras.cycleNumB = data[ptr_num];
            ptr_num++;
            paras.cycleNumB_THI = data[ptr_num];
            ptr_num++;
            paras.tgcB = (int)data[ptr_num];
            ptr_num++;
            // Indices 13 to 24 overwrite all twelve TGC entries in place, replacing the default
            // 50s.
            for (int i = 0; i < 12; i++)
            {
                paras.tgcArray[i] = (int)data[ptr_num];
                ptr_num++;
            }
            paras.scanline = (int)data[ptr_num];
            ptr_num++;
            paras.beamformMethod = (int)data[ptr_num];
            ptr_num++;
            paras.voltage = (int)data[ptr_num];
            ptr_num++;
            paras.rx = data[ptr_num];
            ptr_num++;

            paras.frameRateC = data[ptr_num];
            ptr_num++;
            paras.cycleNumC = data[ptr_num];
            ptr_num++;
            paras.noiseC = (int)data[ptr_num];
            ptr_num++;
            paras.prf = data[ptr_num];
            ptr_num++;
            paras.sensitivity = (int)data[ptr_num];
            ptr_num++;
            paras.angleC = data[ptr_num];
            ptr_num++;
            paras.persistence = (int)data[ptr_num];
            ptr_num++;
            paras.tgcC = (int)data[ptr_num];
            ptr_num++;
            paras.gainCtrl = (int)data[ptr_num];
            ptr_num++;

            paras.ByPwr = (int)data[ptr_num];
            ptr_num++;
            paras.VelocityRejH = (int)data[ptr_num];
            ptr_num++;
            paras.colorWall = (int)data[ptr_num];
            ptr_num++;
            paras.TXFreqC = data[ptr_num];
            ptr_num++;

            paras.TXFreqPW = data[ptr_num];
            ptr_num++;
            paras.logdPW = (int)data[ptr_num];
            ptr_num++;
            paras.loggPW = (int)data[ptr_num];
            ptr_num++;
            paras.prfPW = data[ptr_num];
            ptr_num++;
            paras.cyclePW = data[ptr_num];
            ptr_num++;
            paras.deciPW = (int)data[ptr_num];
            ptr_num++;
            paras.gatePW = (int)data[ptr_num];
            ptr_num++;
            paras.anglePW = (int)data[ptr_num];
            ptr_num++;
            paras.ensemblePW = (int)data[ptr_num];
            ptr_num++;

            paras.LogGama = data[ptr_num];
            ptr_num++;
            paras.LogMin = data[ptr_num];
            ptr_num++;
            paras.LogMax = data[ptr_num];
            ptr_num++;
            paras.pseudoColorB = (int)data[ptr_num];
            ptr_num++;
            paras.gainMMode = data[ptr_num];
            ptr_num++;
            paras.logdMMode = data[ptr_num];
            ptr_num++;
            paras.logdOffset = data[ptr_num];
            ptr_num++;
            paras.prfMMode = data[ptr_num];
            ptr_num++;

            paras.pseudoColorM = (int)data[ptr_num];
            ptr_num++;
            paras.pseudoColorPW = (int)data[ptr_num];
            ptr_num++;
            paras.lelEnableSpatialCompd = (int)data[ptr_num];
            ptr_num++;
            paras.lelPersistenceSpatialCompd = (int)data[ptr_num];
            ptr_num++;
        }

        /// <summary>
        /// Returns 1 before Init, and at least 10001 after it.
        /// </summary>
        public int getNewSettingId()
        {
            return MAX_SID_NOW +1;
        }

        /// <summary>
        /// The number of kept entries, which can be smaller than the infolist length.
        /// </summary>
        public int getInfoCount()
        {
            return settingInfoCount;
        }

        /// <summary>
        /// An idx below getInfoCount gives a kept entry; a higher idx within the array gives null,
        /// and one past the array throws.
        /// </summary>
        public SetInfo getSetInfo(int idx)
        {
            return infolist[idx];
        }

        /// <summary>
        /// Returns the shared paras object itself, so changes made by a caller are seen by this
        /// class.
        /// </summary>
        public SettingParas getParams()
        {
            return paras;
        }

    }

    /// <summary>
    /// Pairs a title with an image file name, both set only through the constructor.
    /// </summary>
    public class SavedExamDetailImageItemInfo
    {
        public string Name_title = "";
        public string Name_image_file = "";
        public SavedExamDetailImageItemInfo(string Name_title, string Name_image_file)
        {
            this.Name_title = Name_title;
            this.Name_image_file = Name_image_file;
        }
    }

    public class SetInfo
    {
        public string Name_title = "";
        public string Name_icon_file = "";
        public int settingId = 0;
        public int probeId = 47;//default linear

        public int partId = 0;

        /// <summary>
        /// One allow flag per mode, five in all, all allowed unless Init restricts them by partId.
        /// </summary>
        public bool[] modeAllow = new bool[] { true, true, true, true, true };
        public SetInfo()
        { }
        public SetInfo(string title, string file)
        {
            this.Name_title = title;
            this.Name_icon_file = file;
        }
    }

    /// <summary>
    /// The field set that DB_SettingsParas fills by position; a new field needs a matching slot in
    /// that read order.
    /// </summary>
    public class SettingParas
    {
        public string comment = "";

        public float depth = 0.0f;
        public float freq = 0.0f;
        public float freq_Harmonic = 0.0f;
        /// <summary>
        /// Not filled by DB_SettingsParas, so it stays at its default unless set elsewhere.
        /// </summary>
        public float freq_PlaneWave = 0.0f;
        public int gainBC = 0;
        public int enhancement = 0;
        public int dr = 0;
        public int grayMap = 0;
        public int compound = 0;
        public float frameRateB = 0.0f;
        public float cycleNumB = 0.0f;
        public float cycleNumB_THI = 0.0f;
        public int tgcB = 0;
        /// <summary>
        /// Twelve entries, matching the twelve values DB_SettingsParas reads after tgcB.
        /// </summary>
        public int[] tgcArray = new int[] { 50, 50, 50, 50, 50, 50, 50, 50, 50, 50, 50, 50 };
        public int scanline = 0;
        public int beamformMethod = 0;
        public int voltage = 0;
        public float rx = 0.0f;

        public float frameRateC = 0.0f;
        public float cycleNumC = 0.0f;
        public int noiseC = 0;
        public float prf = 0.0f;
        public int sensitivity = 0;
        public float angleC = 0.0f;
        public int persistence = 0;
        public int tgcC = 0;
        public int gainCtrl = 0;
        public int ByPwr = 0;
        public int VelocityRejH = 0;
        public int colorWall = 0;
        public float TXFreqC = 0.0f;

        public float TXFreqPW = 0.0f;
        public int logdPW = 0;
        public int loggPW = 0;
        public float prfPW = 0.0f;
        public float cyclePW = 0.0f;
        public int deciPW = 0;
        public int gatePW = 0;
        public int anglePW = 0;
        public int ensemblePW = 0;
        public float LogGama = 0;
        public float LogMin = 0;
        public float LogMax = 0;

        public int pseudoColorB = 0;


        public float gainMMode = 0;
        public float logdMMode = 0;
        public float logdOffset = 0;
        public float prfMMode = 0;


        public int pseudoColorM = 0;
        public int pseudoColorPW = 0;
        //<LELWidthSpatialCompd>
        public int lelEnableSpatialCompd = 0;//1 or 0
        public int lelPersistenceSpatialCompd = 0;
        /// <summary>
        /// This field and the ones below it are not filled by DB_SettingsParas and keep whatever
        /// they held before.
        /// </summary>
        public bool reversePW = false;
        public bool autoEnvelopPW = false;

        public bool autoMeasurePW = false;
        public int baselinePW = 0;
        public int gainPW = 0;
        public int beamform = 0;

        public bool THIBMode = false;
        public bool mirrorOn = false;
        public float colorWallPW = 0.0f;
        public int gainM = 0;
        public int voltage_B = 0;
    }




}
