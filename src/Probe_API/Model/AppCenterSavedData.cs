/*
 * Collects one session's probe upgrade and status values as strings and flags, then hands them on
 * as a single record. Callers fill fields through the set methods in any order and can read them
 * back through the matching get methods. RecordFireBaseInfo stamps the end time from the system
 * clock, runs ExecuteFireBaseExample, and then returns every field to its initial value so the
 * same instance can collect the next session. Because the reset runs inside RecordFireBaseInfo,
 * values must be read before it is called; afterwards every getter yields an empty string or
 * false.
 */
using System;
using Probe_API.Tools;

namespace Probe_API.Model
{
    /// <summary>
    /// A string field starts as an empty string and a flag starts as false, and ResetFirebaseInfo
    /// restores exactly those values. A field added here therefore needs a matching line in
    /// ResetFirebaseInfo, or its value carries over into the next record.
    /// </summary>
    public class AppCenterSavedData
    {
        /// <summary>
        /// mEndTime is written by RecordFireBaseInfo as a date and a time joined by an underscore,
        /// while mStartTime holds whatever text a caller passes in.
        /// </summary>
        private String mSSID = "";
        private String mStartTime = "";
        private String mEndTime = "";
        /// <summary>
        /// Versions, retry codes and percentages are kept as the caller's text with no parsing or
        /// range check, so "45" and "45%" are both stored as given.
        /// </summary>
        private String mCurrFPGAVer = "";
        private String mUpdateFPGAVer = "";
        private String mRetry1ErrorCode = "";
        private String mRetry1Percentage = "";

        /// <summary>
        /// The second retry pair has the same form as the first; nothing links a code to its
        /// percentage.
        /// </summary>
        private String mRetry2ErrorCode = "";
        private String mRetry2Percentage = "";
        private String mErrorCode = "";
        /// <summary>
        /// Stored as plain text; its length and characters are not checked.
        /// </summary>
        private String mSHA256 = "";
        private String mProbeType = "";
        private String mSWVersion = "";
        private String mWiFiCurrentVersion = "";
        private String mWiFiUpgradeVersion = "";
        private String mWiFiUpgradeCode = "";
        private String mWiFiGeneration = "";
        private String mFPGAID = "";

        /// <summary>
        /// mUpgradeSuccess is the only flag among the upgrade fields and reads as false until a
        /// caller sets it.
        /// </summary>
        private bool mUpgradeSuccess = false;
        private String mSPIProgressPercentage = "";

        /// <summary>
        /// Readings and device identifiers are kept as strings exactly as supplied.
        /// </summary>
        private String mBatteryLife = "";
        private String mTemperature = "";
        private String mVendorID = "";
        private String mProductID = "";
        private String mSpeciesID = "";
        private String mBoardID = "";
        /// <summary>
        /// These fail flags change only through their setters and go back to false on every reset.
        /// </summary>
        private bool mInitTemperatureFail = false;
        private bool mInitBatteryFail = false;
        private bool mUsedByOtherFail = false;
        private bool mSystem1Fail = false;

        /// <summary>
        /// Nothing ties this code to mSystem1Fail, so a code can be stored while the flag is false.
        /// </summary>
        private String mSystem1FailErrorCode = "";

        private bool mSystem2Fail = false;

        private String mSystem2FailErrorCode = "";

        /// <summary>
        /// mSystem3FailErrorCode has no matching flag field.
        /// </summary>
        private String mSystem3FailErrorCode = "";

        /// <summary>
        /// Each setter stores its argument as given, with no check, so null is accepted and is
        /// returned by the getter until the next reset.
        /// </summary>
        public void setSSID(String SSID) { mSSID = SSID; }
        public void setStartTime(String startTime) { mStartTime = startTime; }
        public void setEndTime(String endTime) { mEndTime = endTime; }
        public void setCurrFPGAVer(String currFPGAVer) { mCurrFPGAVer = currFPGAVer; }
        public void setUpdateFPGAVer(String updateFPGAVer) { mUpdateFPGAVer = updateFPGAVer; }
        public void setRetry1ErrorCode(String Retry1ErrorCode) { mRetry1ErrorCode = Retry1ErrorCode; }
        public void setRetry1Percentage(String Retry1Percentage) { mRetry1Percentage = Retry1Percentage; }
        public void setRetry2ErrorCode(String Retry2ErrorCode) { mRetry2ErrorCode = Retry2ErrorCode; }
        public void setRetry2Percentage(String Retry2Percentage) { mRetry2Percentage = Retry2Percentage; }
        public void setErrorCode(String errorCode) { mErrorCode = errorCode; }
        public void setSHA256(String SHA256) { mSHA256 = SHA256; }
        public void setProbeType(String ProbeType) { mProbeType = ProbeType; }
        public void setSWVersion(String SWVersion) { mSWVersion = SWVersion; }
        public void setWiFiCurrentVersion(String WiFiCurrentVersion) { mWiFiCurrentVersion = WiFiCurrentVersion; }
        public void setWiFiUpgradeVersion(String WiFiUpgradeVersion) { mWiFiUpgradeVersion = WiFiUpgradeVersion; }
        public void setWiFiUpgradeCode(String WiFiUpgradeCode) { mWiFiUpgradeCode = WiFiUpgradeCode; }
        public void setWiFiGeneration(String WiFiGeneration) { mWiFiGeneration = WiFiGeneration; }
        public void setFPGAID(String FPGAID) { mFPGAID = FPGAID; }
        public void setUpgradeSuccess(bool UpgradeSuccess) { mUpgradeSuccess = UpgradeSuccess; }
        public void setSPIProgressPercentage(String SPIProgressPercentage) { mSPIProgressPercentage = SPIProgressPercentage; }
        public void setBatteryLife(String BatteryLife) { mBatteryLife = BatteryLife; }
        public void setTemperature(String Temperature) { mTemperature = Temperature; }
        public void setVendorID(String VendorID) { mVendorID = VendorID; }
        public void setProductID(String ProductID) { mProductID = ProductID; }
        public void setSpeciesID(String SpeciesID) { mSpeciesID = SpeciesID; }
        public void setBoardID(String BoardID) { mBoardID = BoardID; }
        public void setInitTemperatureFail(bool InitTemperatureFail) { mInitTemperatureFail = InitTemperatureFail; }
        public void setInitBatteryFail(bool InitBatteryFail) { mInitBatteryFail = InitBatteryFail; }
        public void setUsedByOtherFail(bool UsedByOtherFail) { mUsedByOtherFail = UsedByOtherFail; }
        public void setSystem1Fail(bool System1Fail) { mSystem1Fail = System1Fail; }
        public void setSystem1FailErrorCode(String System1FailErrorCode) { mSystem1FailErrorCode = System1FailErrorCode; }
        public void setSystem2Fail(bool System2Fail) { mSystem2Fail = System2Fail; }
        public void setSystem2FailErrorCode(String System2FailErrorCode) { mSystem2FailErrorCode = System2FailErrorCode; }
        public void setSystem3FailErrorCode(String System3FailErrorCode) { mSystem3FailErrorCode = System3FailErrorCode; }

        /// <summary>
        /// Each getter returns the current value: the initial default until a setter runs, and
        /// again after RecordFireBaseInfo resets the record.
        /// </summary>
        public String getSSID() { return mSSID; }
        public String getStartTime() { return mStartTime; }
        public String getEndTime() { return mEndTime; }
        public String getCurrFPGAVer() { return mCurrFPGAVer; }
        public String getUpdateFPGAVer() { return mUpdateFPGAVer; }
        public String getRetry1ErrorCode() { return mRetry1ErrorCode; }
        public String getRetry1Percentage() { return mRetry1Percentage; }

        public String getRetry2ErrorCode() { return mRetry2ErrorCode; }
        public String getRetry2Percentage() { return mRetry2Percentage; }
        public String getErrorCode() { return mErrorCode; }
        public String getSHA256() { return mSHA256; }
        public String getProbeType() { return mProbeType; }
        public String getSWVersion() { return mSWVersion; }
        public String getWiFiCurrentVersion() { return mWiFiCurrentVersion; }
        public String getWiFiUpgradeVersion() { return mWiFiUpgradeVersion; }
        public String getWiFiUpgradeCode() { return mWiFiUpgradeCode; }
        public String getWiFiGeneration() { return mWiFiGeneration; }
        public String getFPGAID() { return mFPGAID; }
        public bool getUpgradeSuccess() { return mUpgradeSuccess; }
        public String getSPIProgressPercentage() { return mSPIProgressPercentage; }
        public String getBatteryLife() { return mBatteryLife; }
        public String getTemperature() { return mTemperature; }
        public String getVendorID() { return mVendorID; }
        public String getProductID() { return mProductID; }
        public String getSpeciesID() { return mSpeciesID; }
        public String getBoardID() { return mBoardID; }
        public bool getInitTemperatureFail() { return mInitTemperatureFail; }
        public bool getInitBatteryFail() { return mInitBatteryFail; }
        public bool getUsedByOtherFail() { return mUsedByOtherFail; }
        public bool getSystem1Fail() { return mSystem1Fail; }
        public String getSystem1FailErrorCode() { return mSystem1FailErrorCode; }
        public bool getSystem2Fail() { return mSystem2Fail; }
        public String getSystem2FailErrorCode() { return mSystem2FailErrorCode; }
        public String getSystem3FailErrorCode() { return mSystem3FailErrorCode; }

        /// <summary>
        /// Ends a session: one clock reading supplies both the date and the time, and these are
        /// joined as "dd/MM/yyyy_HH:mm:ss" into the end time. ExecuteFireBaseExample then runs, and
        /// finally every field is cleared. Any end time a caller set earlier is overwritten.
        /// </summary>
        public void RecordFireBaseInfo()
        {
            // Reading the clock once means the date and the time describe the same instant and
            // cannot fall on opposite sides of midnight.
            long endTimeDT = AndroidSystem.currentTimeMillis();
            string DateString = AndroidSystem.currentTimeMillisFormat(endTimeDT, "dd/MM/yyyy");
            string TimeString = AndroidSystem.currentTimeMillisFormat(endTimeDT, "HH:mm:ss");
            setEndTime(DateString + "_" + TimeString);
            // This step must run after the end time is set and before the reset, so it sees the
            // complete record.
            ExecuteFireBaseExample();
            // The reset comes last; if it moved earlier, ExecuteFireBaseExample would see only
            // empty values.
            ResetFirebaseInfo();
        }

        private void ExecuteFireBaseExample()
        {
            try
            {
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Puts every field back to its initializer value, leaving the instance as if newly
        /// constructed.
        /// </summary>
        private void ResetFirebaseInfo()
        {
            mSSID = "";
            mStartTime = "";
            mEndTime = "";
            mCurrFPGAVer = "";
            mUpdateFPGAVer = "";
            mRetry1ErrorCode = "";
            mRetry1Percentage = "";

            mRetry2ErrorCode = "";
            mRetry2Percentage = "";
            mErrorCode = "";
            mSHA256 = "";
            mProbeType = "";
            mSWVersion = "";
            mWiFiCurrentVersion = "";
            mWiFiUpgradeVersion = "";
            mWiFiUpgradeCode = "";
            mWiFiGeneration = "";
            mFPGAID = "";

            mUpgradeSuccess = false;
            mSPIProgressPercentage = "";

            mBatteryLife = "";
            mTemperature = "";
            mVendorID = "";
            mProductID = "";
            mSpeciesID = "";
            mBoardID = "";
            mInitTemperatureFail = false;
            mInitBatteryFail = false;
            mUsedByOtherFail = false;
            mSystem1Fail = false;

            mSystem1FailErrorCode = "";

            mSystem2Fail = false;

            mSystem2FailErrorCode = "";

            mSystem3FailErrorCode = "";
        }

    }
    
}
