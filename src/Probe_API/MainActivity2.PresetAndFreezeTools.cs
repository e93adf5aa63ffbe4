/*
 * Refreshes the right-hand parameter panel and the on-screen controls from the native ultrasound
 * library, and handles the freeze-screen tools: annotation, body marks, AI measurement and bladder
 * volume measurement. SetParamAfterPresetOrMode reads depth, MI/TI, gain, frequency, dynamic
 * range, voltage, gray map, probe name, THI and compounding state through LibManager and writes
 * the freeze timer back. It then hides a fixed set of controls and shows again the ones that the
 * current mode and screen mode use. The freeze handlers share mUsImgVList (index 0 is the main
 * image, and index 1 holds the left volume markers in bladder measurement), the measure views and
 * showMeasureWindow. AI measurement runs from FreezeLeftView_AiMeasureClick, which picks the item
 * for the current preset and saves the frame to disk, through AIMeasureView_Click to
 * ShowAIInferenceResult, which starts native inference and enables timer_inference.
 */
using Probe_API.CustomView;
using Probe_API.CustomView.AI_Measure;
using Probe_API.CustomView.Bodymark;
using Probe_API.CustomView.BladderMeas;
using Probe_API.CustomView.Measure_Window;
using static Probe_API.Listner;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;

namespace Probe_API
{
    public partial class MainActivity2 : Form, UsImageView.CommonCallback
    {
        /// <summary>
        /// Reads whatever preset and mode the library holds when it is called, so the panel shows
        /// those values. It is marked unsafe because the probe-name lookup walks a native char**
        /// table.
        /// </summary>
        private unsafe void SetParamAfterPresetOrMode()
        {

            float _zoomImgSize = 0.0f;


            // Rounds the depth to two decimals. For example, 7.456 becomes 745.6, rounds to 746,
            // and divides back to 7.46.
            _zoomImgSize = (float)Math.Round(LibManager.libGetDepth() * 100f) / 100;



            //--------------------------ManualPanel -------------------

            int DepthCnt = 0;
            // This is a fixed 100-slot buffer. The library reports through DepthCnt how many
            // entries it filled, and only that many are copied into the combo box.
            float[] Depthvalue = new float[100];

            // The depth list is always read from B mode, whatever the current mode is.
            LibManager.libLelGetParamArray((int)Listner.EnumMode.MODE_B, (int)Listner.ParamId.PARAM_DEPTH, Depthvalue, ref DepthCnt);

            // Clearing first stops the old list from carrying over into the new one when the
            // preset changes.
            comboBox_depth.Items.Clear();

            for (int i = 0; i < DepthCnt; i++)
            {
                comboBox_depth.Items.Add(Depthvalue[i].ToString());
            }
            // Setting Text selects the matching item when the library's current depth is in the
            // list. The label reuses this text, so the combo box and the label always agree.
            comboBox_depth.Text = LibManager.libLelGetParam((int)Listner.EnumMode.MODE_B, (int)Listner.ParamId.PARAM_DEPTH).ToString();
            label_RP_Depth.Text = comboBox_depth.Text + " cm";


            // ---------------------------------------------------------------------------------------------------
            label_RP_Curr_Preset.Text = strCurrPresetNameTitle;

            // ---------------------------------------------------------------------------------------------------
            string[] miti = new string[2];

            // miti[0] receives MI and miti[1] receives TI.
            mUIFeature.getMiTi((int)LibManager.libGetMode(), miti);

            label_RP_MI.Text = miti[0];
            label_RP_TI.Text = miti[1];
            // Gain is read for the current mode, while depth and the frequency lists below are
            // read from B mode.
            label_RP_Gain.Text = (LibManager.libLelGetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_GAIN)).ToString();

            //--------------- Freq -----------------------------
            LibManager.libLelGetParamArray((int)Listner.EnumMode.MODE_B, (int)Listner.ParamId.PARAM_FREQ, freqArrayB, ref freqArrayB_len);
            // Shrinks the field array to the count the library reported, so its Length equals the
            // number of valid entries.
            Array.Resize(ref freqArrayB, freqArrayB_len);
            // The THI frequency list is fetched and trimmed the same way, then doubled below.
            LibManager.libLelGetParamArray((int)Listner.EnumMode.MODE_B, (int)Listner.ParamId.PARAM_FREQ_THI, freqArrayBH, ref freqArrayBH_len);
            Array.Resize(ref freqArrayBH, freqArrayBH_len);

            //if index value is whole frequency(H or L), the value will be multiplied by 2
            for (int i = 0; i < freqArrayBH_len; i++)
            {
                freqArrayBH[i] = freqArrayBH[i] * 2;
            }

            // When the B-mode focus method is HarmonicFocus, the label shows the frequency doubled
            // with an "H " prefix, which matches the doubled THI list. For example, a stored 2.5
            // is shown as "H 5".
            if (LibManager.libLelGetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_FOCUS_BMODE) == (int)Listner.EnumMethod.HarmonicFocus) //only after THI is ON
                label_RP_Freq.Text = "H " + (2 * LibManager.libLelGetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_FREQ)).ToString();
            else
                label_RP_Freq.Text = (LibManager.libLelGetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_FREQ)).ToString();



            //-------------------- Dynamic Range --------------------
            label_RP_Dynamic_Range.Text = (LibManager.libLelGetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_DR)).ToString();

            //--------------------------------------------------
            voltageValue = LibManager.libLelGetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_VOLTAGE);
            // Fills voltageArray for the current mode so that the current voltage can be looked up
            // by position.
            LibManager.libLelGetParamArray((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_VOLTAGE, voltageArray, ref voltage_len);
            // IndexOf needs an exact float match. Only positions 0 and 1 change the label, so a
            // value that is not found (-1) or sits at a later position leaves the previous text in
            // place.
            int index = Array.IndexOf<float>(voltageArray, voltageValue);
            if (index == 0)
            {
                label_RP_Voltage.Text = "Low";
            }
            else if (index == 1)
            {
                label_RP_Voltage.Text = "High";
            }
            //--------------------------------------------------

            // ---------------------------------------------------------------------------------------------------
            label_RP_GrayMap.Text = LibManager.libLelGetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_GRAY_MAP).ToString();

            // ---------------------------------------------------------------------------------------------------
            probeType = LibManager.libGetProbeType();


            // ---------------------------------------------------------------------------------------------------
            probeType = LibManager.libGetProbeType();


            int col = 0;
            int row = 0;
            string[] liststr = null;



            char** list = null;
            // The library returns a native pointer table along with col and row counts. The loop
            // reads pointers starting at offset col, so table entry col + i becomes liststr[i].
            list = LibManager.libLelGetStrArray((int)Listner.ParamId.STR_PROBE_NAME, 0, ref col, ref row);
            if (col > 0)
            {
                liststr = new string[col];
                for (int i = 0; i < col; i++)
                {
                    // createing a pointer for easier acessing (pointer and char* works the same way , char* allows you to use byte array)
                    byte* ptr = (byte*)*(list + col + i);

                    // getting the length of the string we're trying to access
                    // the string ends with a 0 byte
                    int len = 0;
                    // Counts bytes up to the zero terminator so that GetString decodes only the
                    // string's own bytes.
                    while (*ptr != 0x00) { ptr++; len++; }

                    // convert read chars to c# string
                    liststr[i] = System.Text.Encoding.UTF8.GetString((byte*)*(list + col + i), len);
                }
            }
            // Needs at least one string from the library: liststr is only allocated when
            // col > 0, and otherwise this line dereferences null.
            label_RP_ProbeType.Text = liststr[0];





            // The THI button uses the same focus-method test as the frequency label, so the button
            // state and the "H" prefix always match.
            if (LibManager.libLelGetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_FOCUS_BMODE) == (int)Listner.EnumMethod.HarmonicFocus)
            {
                button_THI.ForeColor = Color.Blue;
                button_THI.Text = "THI (ON)";
            }
            else
            {
                button_THI.ForeColor = Color.White;
                button_THI.Text = "THI (OFF)";
            }




            // Compounding state is read from B mode. Only a value of exactly 1 shows ON; any other
            // value shows OFF.
            if (LibManager.libLelGetParam((int)Listner.EnumMode.MODE_B, (int)Listner.ParamId.PARAM_SPATIAL_COMPOUNDING) == 1)
            {
                button_Spatial_Compd.ForeColor = Color.Blue;
                button_Spatial_Compd.Text = "Spatial Compd.\r\n(ON)";
            }
            else
            {
                button_Spatial_Compd.ForeColor = Color.White;
                button_Spatial_Compd.Text = "Spatial Compd.\r\n(OFF)";
            }


            // ---------------------------------------------------------------------------------------------------
            freezeTimerValue = Probe_API.Properties.Settings.Default.freezeTimer;
            //if freezeTimer's value saved in Setting is 0, frezzeTimer's value will set 600
            LibManager.libLelGetParamArray((int)LibManager.libGetMode(), (int)Listner.ParamId.SYS_FREEZE_TIMER, freezeTimerArray, ref freezeTimerArray_len);
            // The freeze-timer list is trimmed to its reported length, like the frequency arrays.
            Array.Resize(ref freezeTimerArray, freezeTimerArray_len);
            // Both branches write freezeTimerValue to the library, so the saved setting is always
            // applied. The only difference is that a saved 0 is first replaced by 600.
            if (freezeTimerValue == 0)
            {
                freezeTimerValue = 600;
                LibManager.libLelSetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.SYS_FREEZE_TIMER, freezeTimerValue, 0);
            }
            else
            {
                LibManager.libLelSetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.SYS_FREEZE_TIMER, freezeTimerValue, 0);
            }



            //2021.09.15 Almost initialize to invisible
            pictureBox_split_screen.Visible = false;
            // Every mode-dependent control is hidden first, so each mode branch below only has to
            // switch on what it uses. A control missing from this list keeps whatever visibility
            // it had before.
            panel_zoom.Visible = false;
            comboBox_depth.Visible = false;
            pictureBox_CenterLine.Visible = false;
            pictureBox_screenShot.Visible = false;
            pictureBox_bladder_meas.Visible = false;

            // The PW auto-measure result labels are hidden here. Only MODE_PW with
            // bAutoMeasurePWmode set shows them again.
            label_RP_HR.Visible = false;
            label_RP_PSV.Visible = false;
            label_RP_EDV.Visible = false;
            label_RP_PI.Visible = false;
            label_RP_RI.Visible = false;
            label_RP_VTI.Visible = false;
            label_RP_TAV_MAX.Visible = false;
            label_RP_SB.Visible = false;
            label_RP_SD.Visible = false;
            label_RP_ACCL.Visible = false;
            label_RP_ACCT.Visible = false;

            label_RP_VFM.Visible = false;
            label_RP_VFM_Max.Visible = false;

            label_RP_Diam.Visible = false;

            // The BP picture box on the main image starts hidden. B mode shows it, and C and PD
            // modes show it only when nIsPWmode is 0.
            mUsImgVList[0].mUsImageFull.pictureBox_BP.Visible = false;
            // Mode 별 조건 세팅.
            if (LibManager.GetMode() == EnumMode.MODE_B)
            {
                // B mode shows split screen, zoom, centre line, screenshot and the BP box; the
                // checks below can change some of these.
                pictureBox_split_screen.Visible = true;
                panel_zoom.Visible = true;
                pictureBox_CenterLine.Visible = true;
                pictureBox_screenShot.Visible = true;
                mUsImgVList[0].mUsImageFull.pictureBox_BP.Visible = true;

                // The depth combo appears only in full-screen mode while live. When frozen it
                // stays hidden from the reset above.
                if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.F_SCR && bIsFreeze == false)
                {
                    mUsImgVList[0].mUsImageFull.pictureBox_BP.Visible = true;
                    comboBox_depth.Visible = true;
                    comboBox_depth.BringToFront();
                }

                // This is an exact match on the preset title. The bladder screen modes then
                // override the B-mode choices: single view keeps the depth combo, dual and freeze
                // hide it, and freeze also hides the bladder measurement button.
                if (strCurrPresetNameTitle == "Bladder Meas.")
                {
                    if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_BLADDER_SINGLE)
                    {
                        pictureBox_split_screen.Visible = false;
                        panel_zoom.Visible = true;
                        comboBox_depth.Visible = true;
                        pictureBox_CenterLine.Visible = true;
                        pictureBox_screenShot.Visible = false;
                        pictureBox_bladder_meas.Visible = true;
                    }
                    else if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_BLADDER_DUAL)
                    {
                        pictureBox_split_screen.Visible = false;
                        panel_zoom.Visible = true;
                        comboBox_depth.Visible = false;
                        pictureBox_CenterLine.Visible = true;
                        pictureBox_screenShot.Visible = false;
                        pictureBox_bladder_meas.Visible = true;
                    }
                    else if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_BLADDER_FREEZE)
                    {
                        pictureBox_split_screen.Visible = false;
                        panel_zoom.Visible = true;
                        comboBox_depth.Visible = false;
                        pictureBox_CenterLine.Visible = true;
                        pictureBox_screenShot.Visible = false;
                        pictureBox_bladder_meas.Visible = false;
                    }
                }
            }
            else if (LibManager.GetMode() == EnumMode.MODE_M)
            {
                // M mode shows only the screenshot button and the centre line.
                pictureBox_screenShot.Visible = true;
                pictureBox_CenterLine.Visible = true;
            }
            else if (LibManager.GetMode() == EnumMode.MODE_C)
            {
                // C mode shows the same controls as PD mode: zoom, centre line, screenshot and the
                // depth combo, which is brought to the front.
                panel_zoom.Visible = true;
                pictureBox_CenterLine.Visible = true;
                pictureBox_screenShot.Visible = true;
                comboBox_depth.Visible = true;
                comboBox_depth.BringToFront();
                // The BP box is shown only when nIsPWmode is 0.
                if (nIsPWmode == 0)
                {
                    mUsImgVList[0].mUsImageFull.pictureBox_BP.Visible = true;
                }
            }
            else if (LibManager.GetMode() == EnumMode.MODE_PW)
            {
                // PW mode always shows the screenshot button; the measurement labels also depend
                // on bAutoMeasurePWmode.
                pictureBox_screenShot.Visible = true;
                if (this.bAutoMeasurePWmode)
                {
                    label_RP_HR.Visible = true;
                    label_RP_PSV.Visible = true;
                    label_RP_EDV.Visible = true;
                    label_RP_PI.Visible = true;
                    label_RP_RI.Visible = true;
                    label_RP_VTI.Visible = true;
                    label_RP_TAV_MAX.Visible = true;
                    label_RP_SB.Visible = true;
                    label_RP_SD.Visible = true;
                    label_RP_ACCL.Visible = true;
                    label_RP_ACCT.Visible = true;
                }
            }
            else if (LibManager.GetMode() == EnumMode.MODE_PD)
            {
                // PD mode applies the same set of controls as C mode.
                panel_zoom.Visible = true;
                pictureBox_CenterLine.Visible = true;
                pictureBox_screenShot.Visible = true;
                comboBox_depth.Visible = true;
                comboBox_depth.BringToFront();
                if (nIsPWmode == 0)
                {
                    mUsImgVList[0].mUsImageFull.pictureBox_BP.Visible = true;
                }
            }



        }


        #region ------------------------------------------ AnnoutationFunction --------------------------------------------------

        //Annotation back and next button click
        private void FreezeLeftView_AnnotClick(object sender, EventArgs e)
        {
            // Moves to the next annotation. ClearAnnotate leaves the index at -1, so the first
            // click after a clear yields 0.
            annotateIndex = mUsImgVList[0].GetAnnotateIndex() + 1;
            // Once the index reaches the length of annotateImageName, nothing starts, but the
            // measure windows below still close.
            if (annotateIndex < mUsImgVList[0].annotateImageName.Length)
            {
                mUsImgVList[0].SetAnnotateIndex(annotateIndex);
                mUsImgVList[0].StartAnnotate();
            }

            //2021.08.26 add
            showMeasureWindow = false;
            // The general and window measure views are hidden on every click, whether or not an
            // annotation started.
            mGeneralMeasureView.Hide();
            mMeasureWindowView.Hide();

        }

        // for FreezeLeftView_AnnotClick
        private void ClearAnnotate()
        {
            // Stops annotating and sets the index to -1, so the next annotation click starts again
            // from entry 0.
            mUsImgVList[0].StopAnnotate();
            annotateIndex = -1;
            mUsImgVList[0].SetAnnotateIndex(annotateIndex);

            // for mUsImg
            mUsImgVList[0].textBox_annotation.Hide();
            // Also hides the text box and its OK/Cancel buttons, so no half-finished annotation
            // input is left on screen.
            mUsImgVList[0].button_OK.Hide();
            mUsImgVList[0].button_Cancel.Hide();
        }

        #endregion ------------------------------------------ AnnoutationFunction --------------------------------------------------

        #region ------------------------------------------ BodymarkFunction --------------------------------------------------
        /// <summary>
        /// Opens the body-mark picker and hides the current body mark while the user chooses.
        /// </summary>
        private void FreezeLeftView_BodyMarkClick(object sender, EventArgs e)
        {
            // The picker is set up from the setting, the preset ids and the current preset label
            // text before it is shown.
            mBodymarkSelectView.InitialLayout(mUIFeature, mSettingId, mPresetId, this.label_RP_Curr_Preset.Text);
            mBodymarkSelectView.Show();
            mBodymarkSelectView.BringToFront();

            mBodymarkView.Hide();
        }
        #endregion

        #region ------------------------------------------ Bodymark 함수(CustomView.BodymarkView) --------------------------------------------------

        /// <summary>
        /// The picker calls this with the chosen image path. The same path goes to both the main
        /// body-mark view and the full-image view, so they stay in step.
        /// </summary>
        public void BodymarkSelectView_MouseClick(string bodymarkImagePath)
        {
            mBodymarkSelectView.Hide();

            this.mBodymarkView.SetBitmap(bodymarkImagePath);
            this.mBodymarkView.Show();
            this.mBodymarkView.BringToFront();

            mUsImgVList[0].mUsImageFull.mBodymarkView.SetBitmap(bodymarkImagePath);
            mUsImgVList[0].mUsImageFull.mBodymarkView.Show();
        }

        /// <summary>
        /// Resets and hides both body-mark views together, matching the pair set in
        /// BodymarkSelectView_MouseClick.
        /// </summary>
        public void BodymarkClearView_MouseClickHandler()
        {
            this.mBodymarkView.Reset();
            this.mBodymarkView.Hide();

            mUsImgVList[0].mUsImageFull.mBodymarkView.Reset();
            mUsImgVList[0].mUsImageFull.mBodymarkView.Hide();

        }

        /// <summary>
        /// Closes the picker and the editable view, and sets the static
        /// BodymarkView.isLoadedInFreeze flag. Only the copy on the full image stays visible.
        /// </summary>
        public void BodymarkViewConfirm_Click()
        {
            mBodymarkView.Hide();
            mBodymarkSelectView.Hide();


            BodymarkView.isLoadedInFreeze = true;

            mUsImgVList[0].mUsImageFull.mBodymarkView.Show();
        }

        /// <summary>
        /// The indicator position and angle are not used here. The method only passes an empty path
        /// to the full-image body-mark view.
        /// </summary>
        public void BodymarkViewOnPaint_Trigger(int indicator_centerX, int indicator_centerY, double drag_bar_angle)
        {
            // reset bodymark image
            this.mUsImgVList[0].mUsImageFull.mBodymarkView.SetBitmap("");
        }
        #endregion ------------------------------------------ BodymarkFunction --------------------------------------------------

        #region ------------------------------------------ make video(비디오 녹화) --------------------------------------------------

        /// <summary>
        /// Shows only a toast message; no recording starts.
        /// </summary>
        private void FreezeLeftView_MakeVideoClick(object sender, EventArgs e)
        {
            AddToastLabel("Under construction");
        }

        #endregion ------------------------------------------ make video(비디오 녹화) --------------------------------------------------

        #region ------------------------------------------ AI measure --------------------------------------------------

        /// <summary>
        /// Closes the other measure panels first so they do not overlap the AI measure panel.
        /// </summary>
        private void FreezeLeftView_AiMeasureClick(object sender, EventArgs e)
        {
            showMeasureWindow = false;
            mGeneralMeasureView.Hide();
            mMeasureWindowView.Hide();
            mBladderMeasView.Hide();

            // AIMeasureView visible
            this.mAIMeasureView.BringToFront();
            // The exact preset label text picks which single AI item is shown: MSK shows fat,
            // Carotid shows IMT, and "Bladder Meas." shows bladder. Any other preset hides all
            // three.
            if (this.label_RP_Curr_Preset.Text == "MSK")
            {
                this.mAIMeasureView.SetAIMeasureVisibility(AIModeTag.aiMeasureViewItem_fat_measure, true);
                this.mAIMeasureView.SetAIMeasureVisibility(AIModeTag.aiMeasureViewItem_imt_measure, false);
                this.mAIMeasureView.SetAIMeasureVisibility(AIModeTag.aiMeasureViewItem_bladder_measure, false);
            }
            else if (this.label_RP_Curr_Preset.Text == "Carotid")
            {
                this.mAIMeasureView.SetAIMeasureVisibility(AIModeTag.aiMeasureViewItem_fat_measure, false);
                this.mAIMeasureView.SetAIMeasureVisibility(AIModeTag.aiMeasureViewItem_imt_measure, true);
                this.mAIMeasureView.SetAIMeasureVisibility(AIModeTag.aiMeasureViewItem_bladder_measure, false);
            }
            else if (this.label_RP_Curr_Preset.Text == "Bladder Meas.")
            {
                this.mAIMeasureView.SetAIMeasureVisibility(AIModeTag.aiMeasureViewItem_fat_measure, false);
                this.mAIMeasureView.SetAIMeasureVisibility(AIModeTag.aiMeasureViewItem_imt_measure, false);
                this.mAIMeasureView.SetAIMeasureVisibility(AIModeTag.aiMeasureViewItem_bladder_measure, true);
            }
            else
            {
                this.mAIMeasureView.SetAIMeasureVisibility(AIModeTag.aiMeasureViewItem_fat_measure, false);
                this.mAIMeasureView.SetAIMeasureVisibility(AIModeTag.aiMeasureViewItem_imt_measure, false);
                this.mAIMeasureView.SetAIMeasureVisibility(AIModeTag.aiMeasureViewItem_bladder_measure, false);
            }

            // The image files are written each time this click runs, before the panel's visibility
            // is toggled.
            PrepareAIImage();

            // Width is 90% of the space between the modes panel and the right panel, and height is
            // one sixth of the form. For example, a 1920-wide form with panels 200 and 300 wide
            // gives (1420 × 0.9) = 1278.
            this.mAIMeasureView.Size = new Size(
                                (int)((this.Width - panel_Modes.Width - flowLayoutPanel_Right_Panel.Width) * 0.9),
                                this.Height / 6
                                );
            // Each click toggles the panel, so a second click closes it.
            this.mAIMeasureView.Visible = (this.mAIMeasureView.Visible == true) ? false : true;

            // Counts the visible AI items, with a minimum of 1 when none are visible.
            int visibileFlowLayoutPanelSize = 0;
            foreach (Control c in this.mAIMeasureView.flowLayoutPanel_ai_measure.Controls)
            {
                if (c.Visible)
                    visibileFlowLayoutPanelSize++;
            }
            if (visibileFlowLayoutPanelSize == 0)
                visibileFlowLayoutPanelSize = 1;
        }

        /// <summary>
        /// For the bladder preset, clones the transverse and longitudinal no-AI frames and writes
        /// them as imageT.png and imageL.png, relative to the working directory. Otherwise it
        /// disposes the previous bimage_AI and writes a clone of bimage as image.png, leaving
        /// bimage itself untouched.
        /// </summary>
        private void PrepareAIImage()
        {
            if (this.label_RP_Curr_Preset.Text == "Bladder Meas.")
            {
                Console.WriteLine("Parameter [ bimage_bladder_T ] is ready for transverse view");
                Console.WriteLine("Parameter [ bimage_bladder_L ] is ready for longitudinal view");

                bimage_bladder_T = (Bitmap)bimage_bladder_T_NO_AI.Clone();
                bimage_bladder_L = (Bitmap)bimage_bladder_L_NO_AI.Clone();

                bimage_bladder_T.Save("imageT.png", ImageFormat.Png);
                bimage_bladder_L.Save("imageL.png", ImageFormat.Png);
            }
            else
            {
                if (bimage_AI != null) bimage_AI.Dispose();
                bimage_AI = (Bitmap)bimage.Clone();
                bimage_AI.Save("image.png", ImageFormat.Png);
            }
        }



        private void AIMeasureView_Click(string tag, bool isAIMeasureON)
        {
            // Clears any earlier measurement before the new AI mode flags are applied.
            ClearMeasurement();


            // The flags are copied from static state on AIMeasureViewItem, not from the tag or
            // isAIMeasureON arguments.
            mAIMode.FAT_MEASURE = AIMeasureViewItem.isFatMeasureON;
            mAIMode.IMT_MEASURE = AIMeasureViewItem.isImtMeasureON;
            mAIMode.BLADDER_MEASURE = AIMeasureViewItem.isBladderMeasureON;

            // Applies the result for the clicked item, then closes the picker panel.
            ShowAIInferenceResult(tag, isAIMeasureON);

            this.mAIMeasureView.Hide();
        }



        #endregion ------------------------------------------ AI measure --------------------------------------------------

        #region ------------------------------------------ 방광 measurement --------------------------------------------------

        /// <summary>
        /// Dispatches on the item tag strings. An unknown tag only closes the panel.
        /// </summary>
        private void BladderMeasView_Click(string tag)
        {
            if (tag == "bladderMeasViewItem_clear")
            {
                ClearMeasurement();
            }
            else if (tag == "bladderMeasViewItem_L")
            {
                // The left volume markers live on image 1. The next index is used only while it
                // stays below volumeLeftMaxNum.
                volumeLeftIndex = mUsImgVList[1].GetVolumeLeftIndex() + 1;
                if (volumeLeftIndex < mUsImgVList[1].volumeLeftMaxNum)
                {
                    // Markers on both images are counted as (right index + 1) + (left index + 1),
                    // and a new one starts only while that total is below 3. For example, right
                    // index 1 and left index -1 give 2, so one more left marker is allowed.
                    if (mUsImgVList[0].GetVolumeRightIndex() + 1 + mUsImgVList[1].GetVolumeLeftIndex() + 1 < 3)
                    {
                        mUsImgVList[1].SetVolumeLeftIndex(volumeLeftIndex);
                        mUsImgVList[1].StartVolumeLeft();
                    }
                    // The total is read again after the start above. When it reaches exactly 3,
                    // both images turn on the bladder volume and canShowBladder is set.
                    if (mUsImgVList[0].GetVolumeRightIndex() + 1 + mUsImgVList[1].GetVolumeLeftIndex() + 1 == 3)
                    {
                        mUsImgVList[0].ToggleBladderVolume(true);
                        mUsImgVList[1].ToggleBladderVolume(true);
                        canShowBladder = true;
                    }


                }
            }
            else if (tag == "bladderMeasViewItem_R")
            {
                // Mirrors the left branch for the right markers on image 0, using
                // volumeRightMaxNum and the same total of 3.
                volumeRightIndex = mUsImgVList[0].GetVolumeRightIndex() + 1;
                if (volumeRightIndex < mUsImgVList[0].volumeRightMaxNum)
                {
                    if (mUsImgVList[0].GetVolumeRightIndex() + 1 + mUsImgVList[1].GetVolumeLeftIndex() + 1 < 3)
                    {
                        mUsImgVList[0].SetVolumeRightIndex(volumeRightIndex);
                        mUsImgVList[0].StartVolumeRight();
                    }

                    // Same check as the left branch: when the combined count reaches exactly 3,
                    // both views show the volume and canShowBladder is set.
                    if (mUsImgVList[0].GetVolumeRightIndex() + 1 + mUsImgVList[1].GetVolumeLeftIndex() + 1 == 3)
                    {
                        mUsImgVList[0].ToggleBladderVolume(true);
                        mUsImgVList[1].ToggleBladderVolume(true);
                        canShowBladder = true;
                    }


                }
            }


            // Runs for every tag, so the bladder panel always closes after a click.
            this.showMeasureWindow = false;
            mBladderMeasView.Hide();

            Console.WriteLine("BladderMeasView_Click is called");
        }


        #endregion



        #region ----------------------------------------------------------- [Functions : AI Measure 관련] -------------------------------------------------------------------

        /// <summary>
        /// Matches the tag by whether it contains the AIModeTag name. ON shows the loading screen,
        /// swaps in the ON icons, starts native inference and enables timer_inference. OFF swaps in
        /// the OFF icons and redraws the image.
        /// </summary>
        private void ShowAIInferenceResult(string tag, bool isAIMeasureON)
        {

            if (tag.Contains(AIModeTag.aiMeasureViewItem_fat_measure.ToString()))
            {
                if (isAIMeasureON)
                {
                    ShowLoadingNoMouseHook();
                    mFreezeLeftView.pictureBox_ai_measure.BackgroundImage = Image.FromFile("Resource/AI/ic_baseline_auto_graph_24.png");
                    mFreezeLeftView.label_ai_measure.Text = "AI Measure (ON)";
                    mAIMeasureView.aiMeasureViewItem_fat_measure.pictureBox_ai_item.BackgroundImage = Image.FromFile("Resource/AI/Fat Measure/ic_icon_fat_measure_on.png");

                    // timer_inference is enabled right after inference starts, so its tick handler
                    // begins running from this point.
                    LibManager.libAiInferenceMSKCSharp();
                    timer_inference.Enabled = true;

                }
                else
                {
                    mFreezeLeftView.pictureBox_ai_measure.BackgroundImage = Image.FromFile("Resource/AI/ic_AIMeasure_off.png");
                    mFreezeLeftView.label_ai_measure.Text = "AI Measure (OFF)";
                    mAIMeasureView.aiMeasureViewItem_fat_measure.pictureBox_ai_item.BackgroundImage = Image.FromFile("Resource/AI/Fat Measure/ic_icon_fat_measure.png");

                    // Redraws the ultrasound image with every overlay flag false except the
                    // tracker bar, which keeps the current UsImageView.isShowTrackerBar value.
                    ShowUltraSoundImage(false, UsImageView.isShowTrackerBar, false, false, false, false, false, false);
                }
            }
            else if (tag.Contains(AIModeTag.aiMeasureViewItem_imt_measure.ToString()))
            {
                if (isAIMeasureON)
                {
                    ShowLoadingNoMouseHook();
                    mFreezeLeftView.pictureBox_ai_measure.BackgroundImage = Image.FromFile("Resource/AI/ic_baseline_auto_graph_24.png");
                    mFreezeLeftView.label_ai_measure.Text = "AI Measure (ON)";
                    mAIMeasureView.aiMeasureViewItem_imt_measure.pictureBox_ai_item.BackgroundImage = Image.FromFile("Resource/AI/IMT Measure/icon - IMT Measure_on.png");
                    // Starts IMT inference and enables the timer, the same as the fat branch.
                    LibManager.libAiInferenceIMTCSharp();
                    timer_inference.Enabled = true;
                }
                else
                {
                    mFreezeLeftView.pictureBox_ai_measure.BackgroundImage = Image.FromFile("Resource/AI/ic_AIMeasure_off.png");
                    mFreezeLeftView.label_ai_measure.Text = "AI Measure (OFF)";
                    mAIMeasureView.aiMeasureViewItem_imt_measure.pictureBox_ai_item.BackgroundImage = Image.FromFile("Resource/AI/IMT Measure/icon - IMT Measure.png");

                    // The IMT OFF path redraws the image with the same arguments as the fat OFF
                    // path.
                    ShowUltraSoundImage(false, UsImageView.isShowTrackerBar, false, false, false, false, false, false);
                }
            }
            else if (tag.Contains(AIModeTag.aiMeasureViewItem_bladder_measure.ToString()))
            {
                if (isAIMeasureON)
                {
                    ShowLoadingNoMouseHook();
                    mFreezeLeftView.pictureBox_ai_measure.BackgroundImage = Image.FromFile("Resource/AI/ic_baseline_auto_graph_24.png");
                    mFreezeLeftView.label_ai_measure.Text = "AI Measure (ON)";
                    mAIMeasureView.aiMeasureViewItem_bladder_measure.pictureBox_ai_item.BackgroundImage = Image.FromFile("Resource/AI/Bladder Measure/ic_bladderMeasure_on_0.png");

                    // Starts bladder inference and enables the timer, the same as the other
                    // branches.
                    LibManager.libAiInferenceBladderCSharp();
                    timer_inference.Enabled = true;
                }
                else
                {
                    mFreezeLeftView.pictureBox_ai_measure.BackgroundImage = Image.FromFile("Resource/AI/ic_AIMeasure_off.png");
                    mFreezeLeftView.label_ai_measure.Text = "AI Measure (OFF)";
                    mAIMeasureView.aiMeasureViewItem_bladder_measure.pictureBox_ai_item.BackgroundImage = Image.FromFile("Resource/AI/Bladder Measure/ic_bladderMeasure_off_0.png");

                    // The bladder OFF path restores the bladder item's off icon and redraws the
                    // image the same way.
                    ShowUltraSoundImage(false, UsImageView.isShowTrackerBar, false, false, false, false, false, false);
                }
            }
        }

        #endregion ----------------------------------------------------------- [Functions : AI Measure 관련] -------------------------------------------------------------------
    }
}
