/*
 * Holds one patient and study record, with per-image values kept as comma-separated lists inside
 * single string fields. Set methods replace a whole field, while add methods append one entry
 * after a comma, so the values for several images build up in one string. PatientInfo moves the
 * same fields to and from a 41-slot string array. ConvertToStringArray splits the lists and builds
 * one 27-string row for each entry in the SSID list, repeating the patient fields on every row
 * next to that image's own entries. Entries are matched only by position, so the lists must be
 * appended in step for the rows to line up.
 */
using System;

namespace Probe_API.Model
{
    public class PatientModel
    {
        /// <summary>
        /// A new instance has every string empty and patientId, startTime and duration at 0.
        /// </summary>
        private long _patientId = 0;
        private String _MRN = "";
        private String _firstName = "";
        private String _lastName = "";
        private String _middleName = "";
        private String _birthday = "";
        private String _performedBy = "";
        private String _date = "";
        private String _time = "";
        /// <summary>
        /// These two are the only long fields besides the id; PatientInfo writes them with ToString
        /// and reads them back with long.Parse.
        /// </summary>
        private long _startTime = 0;
        private long _duration = 0;
        private String _imagePath = "";

        /// <summary>
        /// Per-image lists built up by the add methods below; only pixel spacing is split by
        /// ConvertToStringArray.
        /// </summary>
        private String _measureData = "";
        private String _ellipseData = "";
        private String _polygonData = "";
        private String _pixelSpacing = "";
        private String _sex = "";
        private String _rowsNum = "";
        private String _columnsNum = "";
        private String _ssid = "";
        private String _frameTime = "";
        private String _series = "";
        private String _instance = "";
        private String _accessionNumber = "";
        private String _stationName = "";
        /// <summary>
        /// This field is set only through the full constructor or set_institutionName and has no
        /// slot in PatientInfo's array, yet ConvertToStringArray places it in column 26.
        /// </summary>
        private String _institutionName = "";
        private String _scheduledStationName = "";
        private String _referring_physician_name = "";
        private String _referring_record = "";
        private String _indication = "";
        private String _study_description = "";

        /// <summary>
        /// These fields are copied unchanged into columns 21 to 25 of every row built by
        /// ConvertToStringArray.
        /// </summary>
        private String _full_name = "";
        private String _study_instance_uid = "";
        private String _study_id = "";
        private String _specific_character_set = "";
        private String _bladderLeftData = "";
        private String _bladderRightData = "";
        private String _bladderVolumeData = "";

        /// <summary>
        /// These lists are stored and moved as whole strings; ConvertToStringArray splits
        /// _pwInfoPath but places none of these in a row.
        /// </summary>
        private String _MVerticalMeasureData = "";
        private String _pwInfoPath = "";
        private String _reviewReEditImagePath = "";
        private String _reviewReEditInfoPath = "";

        public PatientModel()
        {
        }

        /// <summary>
        /// Sets the 13 listed fields only; all others, including _patientId, keep their defaults.
        /// The parameters share the field names, which is why each assignment uses this.
        /// </summary>
        public PatientModel(String _MRN, String _firstName, String _lastName, String _birthday, String _performedBy, String _sex,
                             String _instance, String _stationName, String _referring_physician_name,
                             String _referring_record, String _indication, String _study_description, string _institutionName)
        {
            this._MRN = _MRN;
            this._firstName = _firstName;
            this._lastName = _lastName;
            this._birthday = _birthday;
            this._performedBy = _performedBy;
            this._sex = _sex;            
            this._instance = _instance;
            this._stationName = _stationName;
            this._referring_physician_name = _referring_physician_name;
            this._referring_record = _referring_record;
            this._indication = _indication;
            this._study_description = _study_description;
            this._institutionName = _institutionName;
        }

        public long get_patientId()
        {
            return _patientId;
        }

        public void set_patientId(long _patientId)
        {
            this._patientId = _patientId;
        }

        public String get_MRN()
        {
            return _MRN;
        }

        public void set_MRN(String _MRN)
        {
            this._MRN = _MRN;
        }

        public String get_firstName()
        {
            return _firstName;
        }

        public void set_firstName(String _firstName)
        {
            this._firstName = _firstName;
        }

        public String get_lastName()
        {
            return _lastName;
        }

        public void set_lastName(String _lastName)
        {
            this._lastName = _lastName;
        }

        public String get_middleName()
        {
            return _middleName;
        }

        public void set_middleName(String _middleName)
        {
            this._middleName = _middleName;
        }

        public String get_birthday()
        {
            return _birthday;
        }

        public void set_birthday(String _birthday)
        {
            this._birthday = _birthday;
        }

        public String get_performedBy()
        {
            return _performedBy;
        }

        public void set_performedBy(String _performedBy)
        {
            this._performedBy = _performedBy;
        }

        public String get_sex()
        {
            return _sex;
        }

        /// <summary>
        /// ConvertToStringArray keeps only the first character, so "Male" becomes "M"; an empty
        /// value makes that Substring call throw ArgumentOutOfRangeException.
        /// </summary>
        public void set_sex(String _sex)
        {
            this._sex = _sex;
        }

        public String get_instance()
        {
            return _instance;
        }
        /// <summary>
        /// ConvertToStringArray does not read this field; it numbers the rows 1, 2, 3 and so on
        /// instead.
        /// </summary>
        public void set_instance(String _instance)
        {
            this._instance = _instance;
        }

        public String get_stationName()
        {
            return _stationName;
        }

        public void set_stationName(String _stationName)
        {
            this._stationName = _stationName;
        }

        public String get_institutionName()
        {
            return _institutionName;
        }

        public void set_institutionName(String _institutionName)
        {
            this._institutionName = _institutionName;
        }

        public String get_scheduledStationName()
        {
            return _scheduledStationName;
        }

        public void set_scheduledStationName(String _scheduledStationName)
        {
            this._scheduledStationName = _scheduledStationName;
        }

        public String get_referring_physician_name()
        {
            return _referring_physician_name;
        }

        public void set_referring_physician_name(String _referring_physician_name)
        {
            this._referring_physician_name = _referring_physician_name;
        }

        public String get_referring_record()
        {
            return _referring_record;
        }

        public void set_referring_record(String _referring_record)
        {
            this._referring_record = _referring_record;
        }

        public String get_indication()
        {
            return _indication;
        }

        public void set_indication(String _indication)
        {
            this._indication = _indication;
        }

        public String get_study_description()
        {
            return _study_description;
        }

        public void set_study_description(String _study_description)
        {
            this._study_description = _study_description;
        }

        public String get_full_name()
        {
            return _full_name;
        }

        public void set_full_name(String _full_name)
        {
            this._full_name = _full_name;
        }

        public String get_study_instance_uid()
        {
            return _study_instance_uid;
        }

        public void set_study_instance_uid(String _study_instance_uid)
        {
            this._study_instance_uid = _study_instance_uid;
        }

        public String get_study_id()
        {
            return _study_id;
        }

        public void set_study_id(String _study_id)
        {
            this._study_id = _study_id;
        }

        public String get_specific_character_set()
        {
            return _specific_character_set;
        }

        public void set_specific_character_set(String _specific_character_set)
        {
            this._specific_character_set = _specific_character_set;
        }

        public String get_time()
        {
            return _time;
        }

        /// <summary>
        /// Replaces the whole time list. ConvertToStringArray expects every entry to have three
        /// colon-separated parts and skips the first entry when matching times to images.
        /// </summary>
        public void set_time(String _time)
        {
            this._time = _time;
        }

        public String get_date()
        {
            return _date;
        }

        /// <summary>
        /// Replaces the whole date list. ConvertToStringArray splits each entry on '/' and expects
        /// three parts.
        /// </summary>
        public void set_date(String _date)
        {
            this._date = _date;
        }

        public String get_imagePath()
        {
            return _imagePath;
        }

        /// <summary>
        /// Replaces the whole comma list; passing null makes a later addImage throw
        /// NullReferenceException when it reads Length.
        /// </summary>
        public void set_imagePath(String _imagePath)
        {
            this._imagePath = _imagePath;
        }

        public String get_measureData()
        {
            return _measureData;
        }

        public void set_measureData(String _measureData)
        {
            this._measureData = _measureData;
        }

        public String get_ellipseData()
        {
            return _ellipseData;
        }

        public void set_ellipseData(String _ellipseData)
        {
            this._ellipseData = _ellipseData;
        }

        public String get_polygonData()
        {
            return _polygonData;
        }

        public void set_polygonData(String _polygonData)
        {
            this._polygonData = _polygonData;
        }

        public String get_pixelSpacing()
        {
            return _pixelSpacing;
        }

        /// <summary>
        /// Each entry in the list must be two values joined by '_' for ConvertToStringArray to
        /// split it.
        /// </summary>
        public void set_pixelSpacing(String _pixelSpacing)
        {
            this._pixelSpacing = _pixelSpacing;
        }

        public String get_rowsNum()
        {
            return _rowsNum;
        }

        public void set_rowsNum(String _rowsNum)
        {
            this._rowsNum = _rowsNum;
        }

        public String get_columnsNum()
        {
            return _columnsNum;
        }

        public void set_columnsNum(String _columnsNum)
        {
            this._columnsNum = _columnsNum;
        }

        public String get_ssid()
        {
            return _ssid;
        }

        /// <summary>
        /// The number of entries in this list decides how many rows ConvertToStringArray builds.
        /// </summary>
        public void set_ssid(String _ssid)
        {
            this._ssid = _ssid;
        }

        public String get_frameTime()
        {
            return _frameTime;
        }

        public void set_frameTime(String _frameTime)
        {
            this._frameTime = _frameTime;
        }

        public String get_series()
        {
            return _series;
        }

        public void set_series(String _series)
        {
            this._series = _series;
        }
        
        public String get_accessionNumber()
        {
            return _accessionNumber;
        }

        public void set_accessionNumber(String _accessionNumber)
        {
            this._accessionNumber = _accessionNumber;
        }

        public long get_startTime()
        {
            return _startTime;
        }

        public void set_startTime(long _startTime)
        {
            this._startTime = _startTime;
        }

        public long get_duration()
        {
            return _duration;
        }

        public void set_duration(long _duration)
        {
            this._duration = _duration;
        }

        public String get_bladderLeftData()
        {
            return _bladderLeftData;
        }

        public void set_bladderLeftData(String _bladderLeftData)
        {
            this._bladderLeftData = _bladderLeftData;
        }

        public String get_bladderRightData()
        {
            return _bladderRightData;
        }

        public void set_bladderRightData(String _bladderRightData)
        {
            this._bladderRightData = _bladderRightData;
        }

        public String get_bladderVolumeData()
        {
            return _bladderVolumeData;
        }

        public void set_bladderVolumeData(String _bladderVolumeData)
        {
            this._bladderVolumeData = _bladderVolumeData;
        }

        public String get_MVerticalMeasureData()
        {
            return _MVerticalMeasureData;
        }

        public void set_MVerticalMeasureData(String _MVerticalMeasureData)
        {
            this._MVerticalMeasureData = _MVerticalMeasureData;
        }

        public String get_pwInfoPath()
        {
            return _pwInfoPath;
        }

        public void set_pwInfoPath(String _pwInfoPath)
        {
            this._pwInfoPath = _pwInfoPath;
        }

        public String get_reviewReEditImagePath()
        {
            return _reviewReEditImagePath;
        }

        public void set_reviewReEditImagePath(String _reviewReEditImagePath)
        {
            this._reviewReEditImagePath = _reviewReEditImagePath;
        }

        public String get_reviewReEditInfoPath()
        {
            return _reviewReEditInfoPath;
        }

        public void set_reviewReEditInfoPath(String _reviewReEditInfoPath)
        {
            this._reviewReEditInfoPath = _reviewReEditInfoPath;
        }

        /// <summary>
        /// Appends one path to the comma list: from an empty field the value becomes "a.png", and a
        /// second call makes it "a.png,b.png". A comma inside a path cannot be told apart from the
        /// separator.
        /// </summary>
        public void addImage(String path)
        {
            _imagePath = _imagePath.Length > 0 ? (_imagePath + "," + path) : path;
        }

        /// <summary>
        /// ConvertToStringArray reads time entry idx + 1 for image idx, and entry 1 for column 14
        /// of every row, so the list needs one leading entry ahead of the image times.
        /// </summary>
        public void addImageTime(String time)
        {
            _time = _time.Length > 0 ? (_time + "," + time) : time;
        }

        /// <summary>
        /// As with times, image idx takes date entry idx + 1, so the list must hold one more entry
        /// than the SSID list.
        /// </summary>
        public void addImageDate(String date)
        {
            _date = _date.Length > 0 ? (_date + "," + date) : date;
        }

        /// <summary>
        /// Not split by ConvertToStringArray; the whole list travels in PatientInfo slot 11.
        /// </summary>
        public void addMeasureData(String measureData)
        {
            _measureData = _measureData.Length > 0 ? (_measureData + "," + measureData) : measureData;
        }

        /// <summary>
        /// The whole list travels in PatientInfo slot 12.
        /// </summary>
        public void addEllipseData(String ellipseData)
        {
            _ellipseData = _ellipseData.Length > 0 ? (_ellipseData + "," + ellipseData) : ellipseData;
        }

        /// <summary>
        /// The whole list travels in PatientInfo slot 13.
        /// </summary>
        public void addPolygonData(String polygonData)
        {
            _polygonData = _polygonData.Length > 0 ? (_polygonData + "," + polygonData) : polygonData;
        }

        /// <summary>
        /// Each entry must contain '_' with two parts: "0.2_0.3" becomes "0.2\0.3" in column 8. An
        /// entry without '_' makes ConvertToStringArray throw IndexOutOfRangeException.
        /// </summary>
        public void addPixelSpacing(String pixelSpacing)
        {
            _pixelSpacing = _pixelSpacing.Length > 0 ? (_pixelSpacing + "," + pixelSpacing) : pixelSpacing;
        }

        /// <summary>
        /// Appended per image and sent whole in PatientInfo slot 16; ConvertToStringArray does not
        /// read it.
        /// </summary>
        public void addRowsNum(String rowsNum)
        {
            _rowsNum = _rowsNum.Length > 0 ? (_rowsNum + "," + rowsNum) : rowsNum;
        }

        /// <summary>
        /// Appended per image and sent whole in PatientInfo slot 17; ConvertToStringArray does not
        /// read it.
        /// </summary>
        public void addColumnsNum(String columnsNum)
        {
            _columnsNum = _columnsNum.Length > 0 ? (_columnsNum + "," + columnsNum) : columnsNum;
        }

        /// <summary>
        /// Append one entry per image, because the entry count sets the number of rows. An empty
        /// field still yields one row, since splitting an empty string gives one empty entry.
        /// </summary>
        public void addSSID(String ssid)
        {
            _ssid = _ssid.Length > 0 ? (_ssid + "," + ssid) : ssid;
        }

        /// <summary>
        /// Entry idx fills column 9 of row idx.
        /// </summary>
        public void addFrameTime(String frameTime)
        {
            _frameTime = _frameTime.Length > 0 ? (_frameTime + "," + frameTime) : frameTime;
        }

        /// <summary>
        /// Entry idx fills column 10 of row idx.
        /// </summary>
        public void addSeries(String series)
        {
            _series = _series.Length > 0 ? (_series + "," + series) : series;
        }

        /// <summary>
        /// Only the last entry is used, and it goes into column 12 of every row.
        /// </summary>
        public void addAccessionNumber(String accessionNumber)
        {
            _accessionNumber = _accessionNumber.Length > 0 ? (_accessionNumber + "," + accessionNumber) : accessionNumber;
        }

        /// <summary>
        /// Sent whole in PatientInfo slots 29 to 31, together with the right and volume lists
        /// below.
        /// </summary>
        public void addBladderLeftData(String bladderLeftData)
        {
            _bladderLeftData = _bladderLeftData.Length > 0 ? (_bladderLeftData + "," + bladderLeftData) : bladderLeftData;
        }

        public void addBladderRightData(String bladderRightData)
        {
            _bladderRightData = _bladderRightData.Length > 0 ? (_bladderRightData + "," + bladderRightData) : bladderRightData;
        }

        public void addBladderVolumeData(String bladderVolumeData)
        {
            _bladderVolumeData = _bladderVolumeData.Length > 0 ? (_bladderVolumeData + "," + bladderVolumeData) : bladderVolumeData;
        }

        /// <summary>
        /// Sent whole in PatientInfo slot 38.
        /// </summary>
        public void addMVerticalMeasureData(String MVerticalMeasureData)
        {
            _MVerticalMeasureData = _MVerticalMeasureData.Length > 0 ? (_MVerticalMeasureData + "," + MVerticalMeasureData) : MVerticalMeasureData;
        }

        /// <summary>
        /// Sent whole in PatientInfo slot 37.
        /// </summary>
        public void addPWInfo(String path)
        {
            _pwInfoPath = _pwInfoPath.Length > 0 ? (_pwInfoPath + "," + path) : path;
        }

        /// <summary>
        /// Sent whole in PatientInfo slot 39, and the matching info list below goes in slot 40.
        /// </summary>
        public void addReviewReEditImage(String path)
        {
            _reviewReEditImagePath = _reviewReEditImagePath.Length > 0 ? (_reviewReEditImagePath + "," + path) : path;
        }

        public void addReviewReEditInfo(String path)
        {
            _reviewReEditInfoPath = _reviewReEditInfoPath.Length > 0 ? (_reviewReEditInfoPath + "," + path) : path;
        }

        /// <summary>
        /// Builds one row of 27 strings for each SSID entry. Patient fields repeat on every row;
        /// the time, date, pixel spacing, frame time and series values are picked by the image's
        /// position; the instance number counts from 1; the accession number and study time are
        /// shared by all rows.
        /// </summary>
        public String[][] ConvertToStringArray()
        {
            String[] pixSpace = _pixelSpacing.Split(new[] { ',' });
            String[] time = _time.Split(new[] { ',' });
            String[] date = _date.Split(new[] { ',' });
            String[] ssid = _ssid.Split(new[] { ',' });
            String[] frame_time = _frameTime.Split(new[] { ',' });
            String[] series = _series.Split(new[] { ',' });
            String[] accession_number = _accessionNumber.Split(new[] { ',' });
            String[] pw_info = _pwInfoPath.Split(new[] { ',' });

            // Every other list must have at least this many entries, and the time and date lists
            // one more, or indexing throws IndexOutOfRangeException.
            int nImageNo = ssid.Length;
            int nRowSize = 27;
            String[][] arr_imageinfo = new String[nImageNo][];
            for (int idx = 0; idx < nImageNo; ++idx)
            {
                String[] image_info = new String[nRowSize];
                image_info[0] = _MRN; // MRN
                image_info[1] = _firstName; // First name
                image_info[2] = _lastName; // Last Name
                image_info[3] = _birthday; // Bithday

                // A time of "09:30:15" becomes "093015".
                image_info[4] = time[idx + 1].Replace(":", "");
                // A date entry with the three parts a/b/c is rearranged to c + a + b, so
                // month/day/year text becomes yearmonthday with no separators.
                String[] dateParts = date[idx + 1].Split(new[] { '/' });
                image_info[5] = dateParts[2] + dateParts[0] + dateParts[1];

                image_info[6] = _sex.Substring(0, 1);
                image_info[7] = ssid[idx];
                String[] pixSpaceParts = pixSpace[idx].Split(new[] { '_' });
                // The two spacing values are rejoined with a backslash instead of '_'.
                image_info[8] = pixSpaceParts[0] + "\\" + pixSpaceParts[1];
                image_info[9] = frame_time[idx];
                image_info[10] = series[idx];
                // Instance numbers come from the row position, starting at 1, not from _instance.
                image_info[11] = (idx + 1).ToString();
                image_info[12] = accession_number[accession_number.Length - 1]; // Accession Number
                image_info[13] = _stationName;
                // time[1] is used for every row, so column 14 holds the first image's time on all
                // rows, while column 4 changes from image to image.
                String[] timeParts = time[1].Split(new[] { ':' });
                image_info[14] = timeParts[0] + timeParts[1] + timeParts[2];
                image_info[15] = _referring_physician_name;
                image_info[16] = _referring_record;
                image_info[17] = _indication;
                image_info[18] = _scheduledStationName;
                image_info[19] = _study_description;
                image_info[20] = _performedBy;
                image_info[21] = _middleName;
                image_info[22] = _full_name;
                image_info[23] = _study_instance_uid;
                image_info[24] = _study_id;
                image_info[25] = _specific_character_set;
                // The institution name appears here even though PatientInfo's array does not carry
                // it.
                image_info[26] = _institutionName;

                arr_imageinfo[idx] = image_info;
            }
            return arr_imageinfo;
        }

    }
}
