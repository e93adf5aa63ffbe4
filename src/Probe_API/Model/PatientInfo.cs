/*
 * Moves patient records between PatientModel objects and a native library that stores them as
 * arrays of strings. Reads ask LibManager for a table of C string pointers, decode each entry as
 * UTF-8, and pass the resulting array to gen_pm_by_StringArray. Writes take the reverse path
 * through gen_StringArray_by_pm and libLelSetStrArray. The slot order in those two methods is the
 * contract with the library, so both must change together. createCurrentPatient builds a
 * placeholder record, inserts it, and then publishes it as DeviceConnActivity.curPM.
 */
using Probe_API.Tools;
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;

namespace Probe_API.Model
{
    public class PatientInfo
    {
        /// <summary>
        /// These full words are what the sex field holds; PatientModel.ConvertToStringArray keeps
        /// only the first letter, giving "M", "F" or "O".
        /// </summary>
        public const String SEX_MALE = "Male";
        public const String SEX_FEMALE = "Female";
        public const String SEX_OTHER = "Other";

        /// <summary>
        /// Set to null at the start of each read; the reads return a new model of their own rather
        /// than this field.
        /// </summary>
        private PatientModel pm = null;

        public PatientInfo()
        {
        }

        /// <summary>
        /// Builds a model from positional strings. Slots 0, 7 and 8 go through long.Parse, so empty
        /// or non-numeric text there throws FormatException. An array shorter than 41 throws
        /// IndexOutOfRangeException, and slots past 40 are ignored.
        /// </summary>
        public PatientModel gen_pm_by_StringArray(String[] str_ptinifo)
        {
            PatientModel pm = new PatientModel();
            pm.set_patientId(long.Parse(str_ptinifo[0]));
            pm.set_MRN(str_ptinifo[1]);
            pm.set_firstName(str_ptinifo[2]);
            pm.set_lastName(str_ptinifo[3]);
            pm.set_birthday(str_ptinifo[4]);
            pm.set_date(str_ptinifo[5]);
            pm.set_time(str_ptinifo[6]);
            pm.set_duration(long.Parse(str_ptinifo[7]));
            pm.set_startTime(long.Parse(str_ptinifo[8]));
            pm.set_imagePath(str_ptinifo[9]);
            pm.set_performedBy(str_ptinifo[10]);
            pm.set_measureData(str_ptinifo[11]);
            pm.set_ellipseData(str_ptinifo[12]);
            pm.set_polygonData(str_ptinifo[13]);
            pm.set_pixelSpacing(str_ptinifo[14]);
            pm.set_sex(str_ptinifo[15]);
            pm.set_rowsNum(str_ptinifo[16]);
            pm.set_columnsNum(str_ptinifo[17]);
            pm.set_ssid(str_ptinifo[18]);
            pm.set_frameTime(str_ptinifo[19]);
            pm.set_series(str_ptinifo[20]);
            pm.set_instance(str_ptinifo[21]);
            pm.set_accessionNumber(str_ptinifo[22]);
            pm.set_stationName(str_ptinifo[23]);
            pm.set_referring_physician_name(str_ptinifo[24]);
            pm.set_referring_record(str_ptinifo[25]);
            pm.set_indication(str_ptinifo[26]);
            pm.set_scheduledStationName(str_ptinifo[27]);
            pm.set_study_description(str_ptinifo[28]);

            // Slots 29 to 40 follow the study fields, and each index must match the one used in
            // gen_StringArray_by_pm.
            pm.set_bladderLeftData(str_ptinifo[29]);
            pm.set_bladderRightData(str_ptinifo[30]);
            pm.set_bladderVolumeData(str_ptinifo[31]);

            pm.set_middleName(str_ptinifo[32]);
            pm.set_full_name(str_ptinifo[33]);
            pm.set_study_instance_uid(str_ptinifo[34]);
            pm.set_study_id(str_ptinifo[35]);
            pm.set_specific_character_set(str_ptinifo[36]);

            pm.set_pwInfoPath(str_ptinifo[37]);

            pm.set_MVerticalMeasureData(str_ptinifo[38]);

            pm.set_reviewReEditImagePath(str_ptinifo[39]);
            pm.set_reviewReEditInfoPath(str_ptinifo[40]);
            return pm;
        }

        /// <summary>
        /// Inverse of gen_pm_by_StringArray: a model with patientId 42 writes "42" to slot 0, which
        /// long.Parse turns back into 42. The institution name has no slot, so this path neither
        /// saves nor restores it.
        /// </summary>
        private String[] gen_StringArray_by_pm(PatientModel pm)
        {
            // The length of 41 is shared with the reader's highest index, 40, and with whatever
            // the library expects.
            String[] str_ptinifo = new String[41];

            str_ptinifo[0] = pm.get_patientId().ToString();
            str_ptinifo[1] = pm.get_MRN();
            str_ptinifo[2] = pm.get_firstName();
            str_ptinifo[3] = pm.get_lastName();
            str_ptinifo[4] = pm.get_birthday();
            str_ptinifo[5] = pm.get_date();
            str_ptinifo[6] = pm.get_time();
            str_ptinifo[7] = pm.get_duration().ToString();
            str_ptinifo[8] = pm.get_startTime().ToString();
            str_ptinifo[9] = pm.get_imagePath();
            str_ptinifo[10] = pm.get_performedBy();
            str_ptinifo[11] = pm.get_measureData();
            str_ptinifo[12] = pm.get_ellipseData();
            str_ptinifo[13] = pm.get_polygonData();
            str_ptinifo[14] = pm.get_pixelSpacing();
            str_ptinifo[15] = pm.get_sex();
            str_ptinifo[16] = pm.get_rowsNum();
            str_ptinifo[17] = pm.get_columnsNum();
            str_ptinifo[18] = pm.get_ssid();
            str_ptinifo[19] = pm.get_frameTime();
            str_ptinifo[20] = pm.get_series();
            str_ptinifo[21] = pm.get_instance();
            str_ptinifo[22] = pm.get_accessionNumber();
            str_ptinifo[23] = pm.get_stationName();
            str_ptinifo[24] = pm.get_referring_physician_name();
            str_ptinifo[25] = pm.get_referring_record();
            str_ptinifo[26] = pm.get_indication();
            str_ptinifo[27] = pm.get_scheduledStationName();
            str_ptinifo[28] = pm.get_study_description();

            str_ptinifo[29] = pm.get_bladderLeftData();
            str_ptinifo[30] = pm.get_bladderRightData();
            str_ptinifo[31] = pm.get_bladderVolumeData();

            str_ptinifo[32] = pm.get_middleName();
            str_ptinifo[33] = pm.get_full_name();
            str_ptinifo[34] = pm.get_study_instance_uid();
            str_ptinifo[35] = pm.get_study_id();
            str_ptinifo[36] = pm.get_specific_character_set();

            str_ptinifo[37] = pm.get_pwInfoPath();

            str_ptinifo[38] = pm.get_MVerticalMeasureData();

            str_ptinifo[39] = pm.get_reviewReEditImagePath();
            str_ptinifo[40] = pm.get_reviewReEditInfoPath();
            return str_ptinifo;
        }

        /// <summary>
        /// Returns null when the library reports no strings. Strings are decoded as UTF-8, as in
        /// getPatientInfo.
        /// </summary>
        public unsafe PatientModel getPatientInfoByOffset(int offset)
        {
            int col = 0;
            int row = 0;
            this.pm = null;
            string[] patientStrings = null;
            // The library fills col with the number of strings, and the pointer table it returns
            // is indexed as described inside the loop below.
            char** str_ptinfo = LibManager.libLelGetStrArray((int)Listner.ParamId.STR_PATIENT_INFO_LIMIT_OFFSET, offset, ref col, ref row); // get pt info

            // When col is zero or negative, patientStrings stays null and the method returns null.
            if (col > 0)
            {
                patientStrings = new string[col];
                for (int idx = 0; idx < col; ++idx)
                {
                    // Strings start at position col in the pointer table. With a count
                    // of 41, pointers 41 through 81 are read and the first 41 are skipped.
                    byte* byte_ptinfo = (byte*)(*(str_ptinfo + (col + idx)));
                    // The scan counts bytes up to the zero terminator, so a name containing
                    // multi-byte UTF-8 characters has a byte length larger than its character
                    // count.
                    int len = 0;
                    while (byte_ptinfo[len] != 0)
                        ++len;
                    patientStrings[idx] = Encoding.UTF8.GetString(byte_ptinfo, len);
                }
            }

            // gen_pm_by_StringArray reads indexes up to 40, so any non-null result with fewer than
            // 41 strings throws there.
            if (patientStrings == null)
                return null;
            else
                return gen_pm_by_StringArray(patientStrings);
        }

        /// <summary>
        /// Reads one record by id. The cast narrows id to int, so an id of 2147483648 reaches the
        /// library as -2147483648. Returns null when the library reports no strings.
        /// </summary>
        public unsafe PatientModel getPatientInfo(long id)
        {
            int col = 0;
            int row = 0;
            this.pm = null;
            string[] patientStrings = null;
            char** str_ptinfo = LibManager.libLelGetStrArray((int)Listner.ParamId.STR_PATIENT_INFO_QUERY, (int)id, ref col, ref row); // get pt info
            if (col > 0)
            {
                patientStrings = new string[col];
                for (int idx = 0; idx < col; ++idx)
                {
                    // Uses the same col + idx pointer offset as getPatientInfoByOffset.
                    byte* byte_ptinfo = (byte*)(*(str_ptinfo + (col + idx)));
                    int len = 0;
                    // The scan advances a second pointer so that byte_ptinfo still marks the start
                    // of the string for decoding.
                    byte* byte_tmp = byte_ptinfo;
                    while (*(byte_tmp) != 0)
                    {
                        ++byte_tmp;
                        ++len;
                    }
                    patientStrings[idx] = Encoding.UTF8.GetString(byte_ptinfo, len);
                }
            }

            if (patientStrings == null)
                return null;
            else
                return gen_pm_by_StringArray(patientStrings);
        }

        /// <summary>
        /// Reads a zero-terminated byte string that arrives through a char pointer. Each char is
        /// split into two bytes with BitConverter, which follows machine byte order, so on a
        /// little-endian machine the bytes keep their memory order. After each char the whole
        /// buffer is rescanned for its first zero byte. Example: memory bytes 41 42 00 give no zero
        /// after the first char, a zero at index 2 after the second, so stringLen is 2 and "AB" is
        /// returned.
        /// </summary>
        private unsafe String GetStringFromDll(char* ptrChar)
        {
            // At most 2048 chars, or 4096 bytes, are read; beyond that no terminator is searched
            // for.
            int charSize = 2048;
            int allocSize = charSize * 2;

            byte[] byte_name = new byte[allocSize];
            int stringLen = 0;
            for (int idx = 0; idx < charSize; ++idx)
            {
                byte[] byte_idx = BitConverter.GetBytes(ptrChar[idx]);
                byte_name[idx * 2] = byte_idx[0];
                byte_name[idx * 2 + 1] = byte_idx[1];

                // The scan checks every byte written so far and stops at the first zero it finds;
                // that byte's index becomes the length.
                for (int idx2 = 1; idx2 <= (idx * 2 + 1); ++idx2)
                {
                    if (byte_name[idx2 - 1] == 0)
                    {
                        stringLen = idx2 - 1;
                        break;
                    }
                    else if (byte_name[idx2] == 0)
                    {
                        stringLen = idx2;
                        break;
                    }
                }

                // A length of 0 means either that no zero byte has been found yet or that the very
                // first byte is zero. In both cases the loop goes on, so input that starts with a
                // zero byte, or has no zero within 4096 bytes, returns "".
                if (stringLen > 0)
                    break;
            }

            // Only the bytes before the terminator are copied and decoded as UTF-8.
            byte[] byte_name_new = new byte[stringLen];
            Array.Copy(byte_name, byte_name_new, stringLen);
            return Encoding.UTF8.GetString(byte_name_new);
        }

        /// <summary>
        /// Inserts the whole model as 41 strings; the flag the library writes into bool_ret is not
        /// passed back to the caller.
        /// </summary>
        public void addPatientInfo(PatientModel pm)
        {
            String[] pinfo = gen_StringArray_by_pm(pm);
            bool bool_ret = false;
            LibManager.libLelSetStrArray((int)Listner.ParamId.STR_PATIENT_INFO_INSERT, pinfo, pinfo.Length, ref bool_ret); // new pt info
        }

        /// <summary>
        /// Sends the model as an update and returns the flag the library writes into bool_ret. That
        /// flag starts false, so false comes back unless the library sets it. The record sent
        /// carries the patient id taken from pm itself.
        /// </summary>
        public Boolean updatePatientInfo(long id, PatientModel pm)
        {
            if (id != pm.get_patientId())
            {
            }
            bool bool_ret = false;
            String[] pinfo = gen_StringArray_by_pm(pm);
            LibManager.libLelSetStrArray((int)Listner.ParamId.STR_PATIENT_INFO_UPDATE, pinfo, pinfo.Length, ref bool_ret); //update pt_info
            return bool_ret;
        }

        /// <summary>
        /// Creates a minimal record for patientId, inserts it through addPatientInfo, and only then
        /// stores it in the shared DeviceConnActivity.curPM, so the published model matches what
        /// was sent.
        /// </summary>
        public void createCurrentPatient(long patientId)
        {
            PatientModel pm = new PatientModel();
            pm.set_patientId(patientId);
            IFormatProvider cultureEN = new CultureInfo("en-US");
            // Under the en-US culture, the 0000000 pattern pads the id to seven digits: 42 becomes
            // "0000042", while a longer id such as 12345678 is printed in full.
            pm.set_MRN(String.Format(cultureEN, "{0:0000000}", patientId));
            pm.set_lastName("Quick ID");
            pm.set_sex(SEX_MALE);
            pm.set_instance("1");

            // date & time for saving
            long now = AndroidSystem.currentTimeMillis();
            // Date and time are both formatted from the same millisecond value, so they describe
            // one instant.
            String date = AndroidSystem.currentTimeMillisToMMddyyyy(now);//"mmddyyyy"
            String time = AndroidSystem.currentTimeMillisToHHmmss(now);//"hhmmss"
            pm.set_date(date);
            pm.set_time(time);

            // Start time is set to -1 instead of the default 0, and it travels as "-1" in slot 8.
            pm.set_startTime(-1);

            addPatientInfo(pm);

            // Publishing happens after the insert, so other code that reads curPM sees a record
            // already handed to the library.
            DeviceConnActivity.curPM = pm;
        }
    }
}
