/*
 * Runs part of an ultrasound viewer form: bladder capture prompts, toast fading, PW Doppler
 * controls, steering angle, mirror, an advanced-settings toggle, THI focus switching, bladder
 * volume updates, and image saving with per-image exam metadata. Most button handlers load a value
 * list and the current value from LibManager into the shared seek bar CSBar, or toggle a flag and
 * push it to LibManager. ControlSeekBarSet_Click decides which parameter a value belongs to by
 * matching text in CSBar's label, which SetParam set earlier. Bladder and diameter callbacks
 * redraw results on views in mUsImgVList. saveImage and createExamStartDateTime write into
 * DeviceConnActivity.curPM and then persist it through PatientInfo.
 */
using Probe_API.Model;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO.Ports;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using System.Management;
using System.Xml.Linq;
using Probe_API.Tools;
using System.Windows;

namespace Probe_API
{
    public partial class MainActivity2 : Form, UsImageView.CommonCallback
    {
        /// <summary>
        /// Each mode check below reads the screen mode again, after split_screen_Click has run. The
        /// toast prompt at the end therefore reflects the mode after the copy and zoom steps, not
        /// the mode at the time of the click.
        /// </summary>
        private void pictureBox_bladder_meas_Click(object sender, EventArgs e)
        {
            // Exit meas mode
            split_screen_Click(false, false, mUIFeature.GetScreenMode());

            // In dual screen mode, do 2D freeze & copy on both screens
            if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_BLADDER_DUAL)
            {
                // In dual mode only the freeze-and-copy step runs, with no zoom.
                UsImageViewDualScrCopy_Click();
            }
            // In freeze mode, copy and zoom in image on both screens
            else if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_BLADDER_FREEZE)
            {
                UsImageViewDualScrCopy_Click();
                // bMouseDownScroll is set on each zoom object before its first scroll call. Each
                // view is then first scrolled to zoom value 1.
                mZoomList[0].bMouseDownScroll = true;
                mUsImgVList[0].trackBar_zoom_Scroll(mZoomList[0], 1, mUIFeature);
                mZoomList[1].bMouseDownScroll = true;
                mUsImgVList[1].trackBar_zoom_Scroll(mZoomList[1], 1, mUIFeature);
                // Zoom advances in steps of 3 on both views. With j running from 1 to 25, the
                // values are 3, 6, … 75, so both views end at 75.
                for (int j = 1; j <= 25; j++)
                {
                    mUsImgVList[0].trackBar_zoom_Scroll(mZoomList[0], j * 3, mUIFeature);
                    mUsImgVList[1].trackBar_zoom_Scroll(mZoomList[1], j * 3, mUIFeature);
                }
                // Sets the shared zoom trackbar to the same final value of 75 that the loop left
                // on both views.
                trackBar_zoom.Value = 75;
            }

            //Reset UI
            if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_BLADDER_SINGLE)
            {
                // After the capture, single mode asks for the transverse view and dual mode asks
                // for the longitudinal view. Other modes show no prompt.
                AddToastLabel("Please capture the image of Transverse view");
            }
            else if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_BLADDER_DUAL)
            {
                AddToastLabel("Please capture the image of Longitudinal view");
            }
        }

        /// <summary>
        /// alpha_ToastLabel sets the alpha of the grey background and also the R, G and B of the
        /// text colour, so the text gets darker as the label fades. Fading continues only while
        /// alpha is at least 200, dropping 10 per tick. Starting from 255, the sequence is 255, 245
        /// … 205, 195. On the tick that sees 195, the label is hidden and timer_toast stops.
        /// </summary>
        private void timer_toast_live_Tick(object sender, EventArgs e)
        {
            toastLabel.BackColor =
                    Color.FromArgb(alpha_ToastLabel, Color.FromArgb(90, 90, 90));
            toastLabel.ForeColor =
                        Color.FromArgb(alpha_ToastLabel, alpha_ToastLabel,
                                alpha_ToastLabel);
            // Keeps the toast above other controls on every tick while it fades.
            toastLabel.BringToFront();

            if (alpha_ToastLabel >= 200) {
                alpha_ToastLabel -= 10;
                if (alpha_ToastLabel < 0) {
                    alpha_ToastLabel = 0;
                }
            } else {
                toastLabel.Visible = false;
                timer_toast.Stop();
            }
        }

        #region PW only
        /// <summary>
        /// Toggles the seek bar for the PW baseline. If CSBar is hidden, it is filled with the
        /// current baseline and shown. If it is visible, it is hidden. isInitial is cleared first
        /// and set to true only on the show path, after SetParam.
        /// </summary>
        private void button_PW_Baseline_Click(object sender, EventArgs e) {
            CSBar.isInitial = false;
            insertButtonName("button_PW_Baseline");

            // 101 candidate values 0 to 100, inclusive of both ends.
            float[] arr = new float[101];
            float currentValue;
            for (int i = 0; i <= 100; i++)
            {
                arr[i] = i;
            }
            // The current baseline comes from the library, not from a field, so the bar opens at
            // the value the engine holds.
            currentValue = LibManager.libGetBaselinePWmode();
            if (CSBar.Visible == false)
            {
                CSBar.SetParam("Baseline : ", currentValue, arr, false, "", currentValue);
                CSBar.isInitial = true;
                CSBar.BringToFront();
                CSBar.Show();
            }
            else
            {
                CSBar.Visible = false;
            }
        }

        /// <summary>
        /// The current reverse state is read back from the library before it is inverted, so a
        /// change made elsewhere is not undone. The field is still updated because the Baseline
        /// branch of ControlSeekBarSet_Click sends it with each baseline value.
        /// </summary>
        private void button_PW_Reverse_Click(object sender, EventArgs e)
        {
            bBaselineReversePWmode = LibManager.libGetBaselineReversePWmode();
            bBaselineReversePWmode = !bBaselineReversePWmode;

            LibManager.libSetBaselineReversePWmode(bBaselineReversePWmode);

            // Blue marks reverse on and white marks it off.
            if (bBaselineReversePWmode)
            {
                button_PW_Reverse.ForeColor = Color.Blue;
            }
            else
            {
                button_PW_Reverse.ForeColor = Color.White;
            }
        }
        // Data from LUT
        private void button_PW_Wall_Filter_Click(object sender, EventArgs e)
        {
            // Opens or hides CSBar for the PW wall filter. The options come from the engine's
            // table for the current mode. Unlike the baseline and steering handlers, this path
            // never sets isInitial to true.
            CSBar.isInitial = false;
            insertButtonName("button_PW_Wall_Filter");

            float[] arr = new float[101];
            float currentValue;
            int validSize;
            for (int i = 0; i <= 100; i++)
            {
                arr[i] = i;
            }

            validSize = 0;
            currentValue = LibManager.libLelGetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_WALL_FILTER_FREQ);
            // The library overwrites the start of arr and reports the count in validSize. The
            // values 0 to 100 written above are only placeholders for the buffer.
            LibManager.libLelGetParamArray((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_WALL_FILTER_FREQ, arr, ref validSize);
            // Trims arr to the entries the library filled. For example, 6 reported options leave
            // an array of length 6. A validSize of 0 leaves it empty.
            Array.Resize<float>(ref arr, validSize); // change to fit number of array

            if (CSBar.Visible == false)
            {
                CSBar.SetParam("Wall Filter : ", currentValue, arr, false, "Hz", currentValue);
                CSBar.BringToFront();
                CSBar.Show();
            }
            else
            {
                CSBar.Visible = false;
            }
        }

        /// <summary>
        /// Flips the field, the button text and colour, and the library's real-time envelope line
        /// together, so all three stay in step.
        /// </summary>
        private void button_PW_Auto_Envelope_Click(object sender, EventArgs e)
        {
            if (bAutoEnvPWmode)
            {
                bAutoEnvPWmode = false;
                button_PW_Auto_Envelope.Text = "PW Auto Envelope (OFF)";
                button_PW_Auto_Envelope.ForeColor = Color.White;
                LibManager.libOpenPWRealTimeEnvelopeLine_Ex(false);
            }
            else
            {
                bAutoEnvPWmode = true;
                button_PW_Auto_Envelope.Text = "PW Auto Envelope (ON)";
                button_PW_Auto_Envelope.ForeColor = Color.Blue;
                LibManager.libOpenPWRealTimeEnvelopeLine_Ex(true);
            }
        }

        /// <summary>
        /// Shows or hides the eleven PW result labels together. The VFM, VFM Max and Diam labels
        /// are hidden in both branches. Because of that, PWAutoMeasureDiameterChanged returns early
        /// unless label_RP_Diam is made visible elsewhere.
        /// </summary>
        private void button_PW_Auto_Measure_Click(object sender, EventArgs e)
        {
            if (bAutoMeasurePWmode)
            {
                bAutoMeasurePWmode = false;
                button_PW_Auto_Measure.ForeColor = Color.White;
                button_PW_Auto_Measure.Text = "Auto Measure\r\n(OFF)";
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
            }
            else
            {
                bAutoMeasurePWmode = true;
                button_PW_Auto_Measure.ForeColor = Color.Blue;
                button_PW_Auto_Measure.Text = "Auto Measure\r\n(ON)";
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
                label_RP_VFM.Visible = false;
                label_RP_VFM_Max.Visible = false;
                label_RP_Diam.Visible = false;
            }
        }

        /// <summary>
        /// Copies the engine's real-time PW results into fields on every tick. The labels are
        /// rewritten only while auto measure is on, but the fields update regardless.
        /// </summary>
        private void timer_PW_Measure_Tick(object sender, EventArgs e)
        {
            // Number of floats copied from the native buffer; the copy reads 20 × 4 = 80 bytes
            // starting at ptrArray.
            int ptrLength = 20;

            IntPtr ptrArray = LibManager.libGetPWMeasureValuesRealTime_Ex();
            // With a null pointer nothing is copied, and the fields keep their values from the
            // last good tick.
            if (ptrArray == IntPtr.Zero)
            {
                // 如果 ptr 数组是无效的，不做处理
            }
            else
            {
                float[] results = new float[ptrLength];
                // Marshal.Copy moves the unmanaged floats into a managed array, so the fields
                // below do not depend on the native buffer after this call.
                Marshal.Copy(ptrArray, results, 0, ptrLength);

                SD = results[0];
                EDV = results[1];
                PSV = results[2];
                // PI and RI are stored as absolute values, so a negative result such as -1.2
                // appears as 1.20. Indexes 3, 11–14 and 16–19 are not read.
                PI = Math.Abs(results[4]);
                RI = Math.Abs(results[5]);
                VTI = results[6];
                SB = results[7];
                // HR is truncated toward zero, for example 72.9 becomes 72. The "f" format below
                // then prints it as 72.00.
                HR = ((int)results[8]);
                ACCL = results[9];
                ACCT = results[10];
                TAVMax = results[15];

                // PW Auto Measure
                if (bAutoMeasurePWmode)
                {
                    // The "f" format gives two decimals in the current culture, so the decimal
                    // separator follows the system locale.
                    label_RP_HR.Text = "HR: " + HR.ToString("f") + " bpm";
                    label_RP_PSV.Text = "PSV: " + PSV.ToString("f") + " cm/s";
                    label_RP_EDV.Text = "EDV: " + EDV.ToString("f") + " cm/s";
                    label_RP_PI.Text = "PI: " + PI.ToString("f");
                    label_RP_RI.Text = "RI: " + RI.ToString("f");
                    label_RP_VTI.Text = "VTI: " + VTI.ToString("f");
                    label_RP_TAV_MAX.Text = "TAVMax: " + TAVMax.ToString("f");
                    label_RP_SB.Text = "S/B: " + SB.ToString("f");

                    label_RP_SD.Text = "SD: " + SD.ToString("f");
                    label_RP_ACCL.Text = "ACCL: " + ACCL.ToString("f");
                    label_RP_ACCT.Text = "ACCT: " + ACCT.ToString("f");
                }
            }
        }
        #endregion

        #region GI only
        /// <summary>
        /// Opens or hides CSBar for the colour steering angle. It follows the wall filter pattern:
        /// the engine supplies the option table for the current mode and validSize trims it. Here
        /// isInitial is set to true after SetParam.
        /// </summary>
        private void button_Steering_Angle_Click(object sender, EventArgs e)
        {
            CSBar.isInitial = false;
            insertButtonName("button_Steering_Angle");
            float[] arr = new float[101];
            for (int i = 0; i <= 100; i++)
            {
                arr[i] = i;
            }

            float currentValue;
            int validSize;
            validSize = 0;
            currentValue = LibManager.libLelGetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_COLOR_ANGLE);
            LibManager.libLelGetParamArray((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_COLOR_ANGLE, arr, ref validSize);
            Array.Resize<float>(ref arr, validSize);

            if (CSBar.Visible == false)
            {
                CSBar.SetParam("Steering Angle : ", currentValue, arr, false, "", currentValue);
                CSBar.isInitial = true;
                CSBar.BringToFront();
                CSBar.Show();
            }
            else
            {
                CSBar.Visible = false;
            }
        }

        /// <summary>
        /// The mirror state is read from the library each time, so the button always flips the
        /// engine's actual state. The direction mark on view 0 is redrawn before the library is
        /// told, using the new state.
        /// </summary>
        private void button_Mirror_Click(object sender, EventArgs e)
        {
            if (LibManager.libGetMirrorBmode2())
            {
                mUsImgVList[0].DrawDirectionMark(false);
                LibManager.libSetMirrorBmode2(false);
            }
            else
            {
                mUsImgVList[0].DrawDirectionMark(true);
                LibManager.libSetMirrorBmode2(true);
            }
        }
        #endregion

        /// <summary>
        /// Set control signal and parameter to baseband while clicked (update value immediately) 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="data"></param>
        private void ControlSeekBarSet_Click(object sender, EventArgs e, float data)
        {
            // Branches match with Contains, so order matters. "Color Wall Filter" must be tested
            // before "Wall Filter", "M PRF" and "Color PRF" before "PRF", "Color Gain" before
            // "Gain", and "Steering Angle" before "Angle". When isOnlyMoveToChangeLabel is set,
            // the branches that check it only refresh the label and clear the flag. The other
            // branches always write to the library.
            if (CSBar.label_name.Text.Contains("Multi Focus Depth"))
            {
                // The focus marker on view 0 moves even on a label-only update, so the image
                // follows the slider before the value is applied.
                mUsImgVList[0].SetMultiFocusPointPercentage((int)data);
                if (CSBar.isOnlyMoveToChangeLabel)
                {
                    CSBar.label_name.Text = "Multi Focus Depth : " + data.ToString() + " %";
                    CSBar.isOnlyMoveToChangeLabel = false;
                }
                else
                {
                    // Only this branch shows a loading indicator and passes a UI event callback
                    // id. It also always sets the focus point in B mode, whatever the current mode
                    // is.
                    ShowLoading();
                    LibManager.libLelSetParam((int)Listner.EnumMode.MODE_B, (int)Listner.ParamId.PARAM_MULTI_FOCUS_POINT, data, (int)Listner.UIEventCallbackId.UI_EVENT_MULTI_FOCUS_POINT);
                    CSBar.label_name.Text = "Multi Focus Depth : " + data.ToString() + " %";
                }
            }
            else if (CSBar.label_name.Text.Contains("Color Gain"))
            {
                if (CSBar.isOnlyMoveToChangeLabel)
                {
                    // Shows the 1-based position of data in colorGainArray, not the raw value.
                    // Data equal to the third entry shows 3. A value missing from the array gives
                    // IndexOf -1, which shows 0.
                    CSBar.label_name.Text = "Color Gain : " + (Array.IndexOf(colorGainArray, data) + 1).ToString();
                    CSBar.isOnlyMoveToChangeLabel = false;
                }
                else
                {
                    // Colour gain is written with the numeric parameter id 16 in the current mode.
                    LibManager.libLelSetParam((int)LibManager.libGetMode(), 16, data, 0);
                    CSBar.label_name.Text = "Color Gain : " + (Array.IndexOf(colorGainArray, data) + 1).ToString();
                }
            }
            else if (CSBar.label_name.Text.Contains("Freq"))
            {
                // In THI, when the B-mode focus method is HarmonicFocus, the engine receives half
                // the chosen frequency and the label gets an "H" prefix. Choosing 6 sends 3 and
                // shows "H 6". Otherwise the value is sent and shown unchanged.
                if (LibManager.libLelGetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_FOCUS_BMODE) == (int)Listner.EnumMethod.HarmonicFocus) //THI
                {
                    LibManager.libLelSetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_FREQ, data / 2, 0);
                    label_RP_Freq.Text = "H " + data.ToString();
                }
                else  //non-THI
                {
                    LibManager.libLelSetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_FREQ, data, 0);
                    label_RP_Freq.Text = data.ToString();
                }
            }
            else if (CSBar.label_name.Text.Contains("Enhancement"))
            {
                LibManager.libLelSetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_ENHANCEMENT, data, 0);
            }
            else if (CSBar.label_name.Text.Contains("FPS"))
            {
                if (CSBar.isOnlyMoveToChangeLabel)
                {
                    // frameRateBmode is stored even on a label-only move. Positions 0, 1 and 2 in
                    // frameRateBmodeArray get the three named levels. Any other position leaves
                    // the label text unchanged.
                    int index = Array.IndexOf(frameRateBmodeArray, data);
                    frameRateBmode = data;
                    if (index == 0)
                    {
                        CSBar.label_name.Text = "FPS : Power saver";
                    }
                    else if (index == 1)
                    {
                        CSBar.label_name.Text = "FPS : Balanced";
                    }
                    else if (index == 2)
                    {
                        CSBar.label_name.Text = "FPS : High performance";
                    }
                    CSBar.isOnlyMoveToChangeLabel = false;
                }
                else
                {
                    LibManager.libLelSetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_FRAME_RATE, data, 0);
                    int index = Array.IndexOf(frameRateBmodeArray, data);
                    frameRateBmode = data;
                    if (index == 0)
                    {
                        CSBar.label_name.Text = "FPS : Power saver";
                    }
                    else if (index == 1)
                    {
                        CSBar.label_name.Text = "FPS : Balanced";
                    }
                    else if (index == 2)
                    {
                        CSBar.label_name.Text = "FPS : High performance";
                    }
                }
            }
            else if (CSBar.label_name.Text.Contains("Dynamic Range"))
            {
                // Dynamic range, gray map and gain also mirror the value into their right-panel
                // labels. Enhancement and persistence update only the engine.
                LibManager.libLelSetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_DR, data, 0);
                label_RP_Dynamic_Range.Text = data.ToString();
            }
            else if (CSBar.label_name.Text.Contains("Gray Map"))
            {
                LibManager.libLelSetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_GRAY_MAP, data, 0);
                label_RP_GrayMap.Text = data.ToString();
            }
            else if (CSBar.label_name.Text.Contains("Persistence"))
            {
                LibManager.libLelSetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_PERSISTENCE, data, 0);
            }
            else if (CSBar.label_name.Text.Contains("Voltage"))
            {
                if (CSBar.isOnlyMoveToChangeLabel)
                {
                    // Position 0 in voltageArray is Low and position 1 is High. Both the seek-bar
                    // label and the right-panel voltage label change, even on a label-only move.
                    int index = Array.IndexOf(voltageArray, data);
                    if (index == 0)
                    {
                        CSBar.label_name.Text = "Voltage : Voltage Low";
                        label_RP_Voltage.Text = "Low";
                    }
                    else if (index == 1)
                    {
                        CSBar.label_name.Text = "Voltage : Voltage High";
                        label_RP_Voltage.Text = "High";
                    }
                    CSBar.isOnlyMoveToChangeLabel = false;
                }
                else
                {
                    LibManager.libLelSetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_VOLTAGE, data, 0);
                    int index = Array.IndexOf(voltageArray, data);
                    if (index == 0)
                    {
                        CSBar.label_name.Text = "Voltage : Voltage Low";
                        label_RP_Voltage.Text = "Low";
                    }
                    else if (index == 1)
                    {
                        CSBar.label_name.Text = "Voltage : Voltage High";
                        label_RP_Voltage.Text = "High";
                    }
                }
            }
            else if (CSBar.label_name.Text.Contains("M PRF"))
            {
                LibManager.libLelSetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_PRF, data, 0);
            }
            else if (CSBar.label_name.Text.Contains("Freeze Timer"))//freeze timer
            {
                // A zero freeze timer first asks for confirmation through CustomMessageBox. Any
                // result other than Yes or No leaves the engine, the settings and freezeTimerValue
                // untouched.
                if (data == 0)
                {
                    CustomMessageBox cmb = new CustomMessageBox("1. The freeze timer is set to 0 second, which means that the probe will not automatically enter the freeze state when being left still during this exam.\n2. After this exam, the system will set the freeze timer to 600 seconds to save power.", "Confirmation of Setting", "CANCEL", "OK");
                    DialogResult result = cmb.ShowDialog();
                    if (result == DialogResult.Yes)
                    {
                        // On Yes, freezeTimerValue takes the engine's previous timer before 0 is
                        // written. The seek bar is then reset to that previous value, while the
                        // engine and the saved setting now hold 0.
                        freezeTimerValue = LibManager.libLelGetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.SYS_FREEZE_TIMER);
                        LibManager.libLelSetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.SYS_FREEZE_TIMER, data, 0);
                        Properties.Settings.Default.freezeTimer = data;
                        Properties.Settings.Default.Save();
                        CSBar.SetParam("Freeze Timer : ", freezeTimerValue, freezeTimerArray, false, "", freezeTimerValue);
                    }
                    else if (result == DialogResult.No)
                    {
                        // On No, 0 is written to settings, the field and the engine with no
                        // further seek-bar change.
                        Properties.Settings.Default.freezeTimer = data;
                        Properties.Settings.Default.Save();
                        freezeTimerValue = data;
                        LibManager.libLelSetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.SYS_FREEZE_TIMER, data, 0);
                    }
                }
                else
                {
                    // Non-zero values skip the prompt and are saved to application settings, so
                    // the choice survives a restart.
                    Properties.Settings.Default.freezeTimer = data;
                    Properties.Settings.Default.Save();
                    freezeTimerValue = data;
                    LibManager.libLelSetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.SYS_FREEZE_TIMER, data, 0);
                }
            }
            else if (CSBar.label_name.Text.Contains("Color Wall Filter"))//color Wall Filter
            {
                if (CSBar.isOnlyMoveToChangeLabel)
                {
                    CSBar.label_name.Text = "Color Wall Filter : " + data.ToString() + " Hz";
                    CSBar.isOnlyMoveToChangeLabel = false;
                }
                else
                {
                    // Colour and PW wall filter write the same engine parameter. They differ only
                    // in the label prefix they keep.
                    LibManager.libLelSetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_WALL_FILTER_FREQ, data, 0);
                    CSBar.label_name.Text = "Color Wall Filter : " + data.ToString() + " Hz";
                }
            }
            else if (CSBar.label_name.Text.Contains("Wall Filter"))//Wall Filter
            {
                if (CSBar.isOnlyMoveToChangeLabel)
                {
                    CSBar.label_name.Text = "Wall Filter : " + data.ToString() + " Hz";
                    CSBar.isOnlyMoveToChangeLabel = false;
                }
                else
                {
                    LibManager.libLelSetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_WALL_FILTER_FREQ, data, 0);
                    CSBar.label_name.Text = "Wall Filter : " + data.ToString() + " Hz";
                }
            }
            else if (CSBar.label_name.Text.Contains("Color PRF"))//color PRF
            {
                LibManager.libLelSetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_PRF, data, 0);
            }
            else if (CSBar.label_name.Text.Contains("PRF"))//PRF
            {
                LibManager.libLelSetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_PRF, data, 0);
            }
            else if (CSBar.label_name.Text.Contains("Gain"))    //gain    
            {
                LibManager.libLelSetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_GAIN, data, 0);
                label_RP_Gain.Text = data.ToString();
            }
            else if (CSBar.label_name.Text.Contains("Color Threshold"))//color threshold
            {
                if (CSBar.isOnlyMoveToChangeLabel)
                {
                    // Like colour gain, the label shows the 1-based position in
                    // colorThresholdArray. The engine receives the raw value under parameter id
                    // 17.
                    CSBar.label_name.Text = "Color Threshold : " + (Array.IndexOf(colorThresholdArray, data) + 1).ToString();
                    CSBar.isOnlyMoveToChangeLabel = false;
                }
                else
                {
                    LibManager.libLelSetParam((int)LibManager.libGetMode(), 17, data, 0);
                    CSBar.label_name.Text = "Color Threshold : " + (Array.IndexOf(colorThresholdArray, data) + 1).ToString();
                }
            }
            else if (CSBar.label_name.Text.Contains("Steering Angle"))//Steering Angle
            {
                LibManager.libLelSetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_COLOR_ANGLE, data, 0);
            }
            else if (CSBar.label_name.Text.Contains("Angle"))//自訂Angle.
            {
                // After the PW gate angle is written, the gate line on view 0 is refreshed so the
                // drawing matches the engine.
                LibManager.libLelSetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_GATE_ANGLE_PW, data, 0);
                mUsImgVList[0].UpdateUsLineGateAngle();
            }
            else if (CSBar.label_name.Text.Contains("Gate"))//自訂Gate
            {
                if (CSBar.isOnlyMoveToChangeLabel)
                {
                    // data is a 1-based gate number: data 1 reads pwGateArray[0]. The size is
                    // rounded to one decimal, so 2.46 shows as 2.5mm. data must lie between 1 and
                    // the array length, or the index is out of range.
                    CSBar.label_name.Text = "Gate : " + ((float)Math.Round(pwGateArray[(int)data - 1], 1)).ToString() + "mm";
                    CSBar.isOnlyMoveToChangeLabel = false;
                }
                else
                {
                    LibManager.libLelSetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_GATE_NUM_PW, data, 0);
                    CSBar.label_name.Text = "Gate : " + ((float)Math.Round(pwGateArray[(int)data - 1], 1)).ToString() + "mm";
                    // The gate line on view 0 is redrawn only after the engine has the new gate
                    // number.
                    mUsImgVList[0].UpdateUsLineGateRatio();
                }
            }
            else if (CSBar.label_name.Text.Contains("Baseline"))//Baseline
            {
                // The baseline is truncated to an int and sent with the reverse flag as 1 or 0,
                // taken from the field that button_PW_Reverse_Click keeps.
                LibManager.libSetBaselinePWmode((int)data, (bBaselineReversePWmode == true ? 1 : 0));
            }
            else if (CSBar.label_name.Text.Contains("Density"))//Line density
            {
                if (CSBar.isOnlyMoveToChangeLabel)
                {
                    // As with FPS, the value is stored in lineDensityValue even on a label-only
                    // move. Positions 0 to 2 in lineDensityArray map to Standard, HD and 384.
                    int index = Array.IndexOf(lineDensityArray, data);
                    lineDensityValue = data;
                    if (index == 0)
                    {
                        CSBar.label_name.Text = "Line Density : Standard";
                    }
                    else if (index == 1)
                    {
                        CSBar.label_name.Text = "Line Density : HD";
                    }
                    else if (index == 2)
                    {
                        CSBar.label_name.Text = "Line Density : 384";
                    }
                    CSBar.isOnlyMoveToChangeLabel = false;
                }
                else
                {
                    // Line density is sent as the scan-line parameter in the current mode.
                    LibManager.libLelSetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_SCAN_LINES, data, 0);
                    int index = Array.IndexOf(lineDensityArray, data);
                    lineDensityValue = data;
                    if (index == 0)
                    {
                        CSBar.label_name.Text = "Line Density : Standard";
                    }
                    else if (index == 1)
                    {
                        CSBar.label_name.Text = "Line Density : HD";
                    }
                    else if (index == 2)
                    {
                        CSBar.label_name.Text = "Line Density : 384";
                    }
                }
            }
        }

        /// <summary>
        /// Toggles the advanced controls and rebuilds the control panel for the current mode. It
        /// also counts clicks toward engineering mode and keeps the panel's scroll position where
        /// possible.
        /// </summary>
        private void button_Adv_Setting_Click(object sender, EventArgs e) {
            // The scroll position is captured before SetControlPanelItemsByMode rebuilds the
            // panel, so it can be restored afterwards.
            scrollPosition = flowLayoutPanel_Controls.VerticalScroll.Value;
            bAdv_Setting = !bAdv_Setting;

            if (bAdv_Setting)
            {
                button_Adv_Setting.ForeColor = Color.LimeGreen;
            }
            else
            {
                button_Adv_Setting.ForeColor = Color.White;
            }

            // The engineering-mode timer is started only if it is not already running, so repeated
            // clicks do not restart it.
            if (timer_eng_mode.Enabled == false)
            {
                timer_eng_mode.Enabled = true;
                timer_eng_mode.Start();
            }

            // The counter increases only while it is below 5. Starting from 0, clicks 1 to 5 raise
            // it to 5, and the sixth click turns on bEngMode. Every later click re-enters this
            // branch.
            if (nEngModeClickCnt >= 5)
            {
                bEngMode = true;
                button_Adv_Setting.BackColor = Color.FromArgb(0, 122, 255);
                // A battery state-of-health reading of -1 hides both battery labels in the About
                // view; any other value shows them.
                if (LibManager.libGetGaugeSOH() == -1)
                {
                    AboutView.label_BatteryTitle.Visible = false;
                    AboutView.label_Battery.Visible = false;
                }
                else
                {
                    AboutView.label_BatteryTitle.Visible = true;
                    AboutView.label_Battery.Visible = true;
                }
            }
            else
            {
                nEngModeClickCnt++;
            }
            SetControlPanelItemsByMode(LibManager.libGetMode(), bAdv_Setting);

            // Checked after the rebuild: if the new panel has no scroll bar, the saved position
            // resets to 0 before it is reapplied.
            if (flowLayoutPanel_Controls.VerticalScroll.Visible)
            {
                isScrollBarVisible = true;
            }
            else
            {
                isScrollBarVisible = false;
                scrollPosition = 0;
            }
            flowLayoutPanel_Controls.VerticalScroll.Value = scrollPosition;
        }

        /// <summary>
        /// Turns THI on by setting B-mode focus to HarmonicFocus, but only if the current mode's
        /// focus method is not already that. Turning it off writes the queried system focus plus
        /// 10000 as the B-mode focus. Phased-array probes are left unchanged. Convex-THI probes are
        /// changed only when harmonic focus is currently active. Other probes are changed
        /// unconditionally.
        /// </summary>
        void setThiStatus(bool ON)
        {
            if (ON)
            {
                if (LibManager.libLelGetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_FOCUS_BMODE) != (int)Listner.EnumMethod.HarmonicFocus)
                {
                    LibManager.libLelSetParam((int)Listner.EnumMode.MODE_B, (int)Listner.ParamId.PARAM_FOCUS_BMODE, (int)Listner.EnumMethod.HarmonicFocus, (int)Listner.UIEventCallbackId.UI_EVENT_FOCUS_BMODE);
                }
            }
            else
            {
                if (mUIFeature.isPhaseArray())
                { }
                else if (mUIFeature.isConvexTHI())
                {
                    if ((int)LibManager.libLelGetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_FOCUS_BMODE) == (int)Listner.EnumMethod.HarmonicFocus)
                    {
                        int value = (int)LibManager.libLelGetParam((int)Listner.EnumMode.MODE_B, (int)Listner.ParamId.PARAM_QUERY_SYS_FOCUS);
                        LibManager.libLelSetParam((int)Listner.EnumMode.MODE_B, (int)Listner.ParamId.PARAM_FOCUS_BMODE, value + 10000, (int)Listner.UIEventCallbackId.UI_EVENT_FOCUS_BMODE);
                    }
                }
                else
                {
                    int value = (int)LibManager.libLelGetParam((int)Listner.EnumMode.MODE_B, (int)Listner.ParamId.PARAM_QUERY_SYS_FOCUS);
                    LibManager.libLelSetParam((int)Listner.EnumMode.MODE_B, (int)Listner.ParamId.PARAM_FOCUS_BMODE, value + 10000, (int)Listner.UIEventCallbackId.UI_EVENT_FOCUS_BMODE);
                }
            }
        }

        #region Advance Setting
        /// <summary>
        /// Each bladder callback stores its own factor and recomputes the volume with the other
        /// factor's last value. For example, R 2, L 3 and constant 0.5 show "3.000" on view 1. The
        /// invariant culture keeps the decimal point fixed. While display is off, "0.000" is shown
        /// instead.
        /// </summary>
        public void OnGetBladderVolR(double volR)
        {
            bladderR = volR;
            if (canShowBladder)
            {
                mUsImgVList[1].SetBladderVol((bladderR * bladderL * bladderConstant).ToString("0.000", CultureInfo.InvariantCulture));
            }
            else
            {
                mUsImgVList[1].SetBladderVol(0.0.ToString("0.000", CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Same as OnGetBladderVolR, for the L factor.
        /// </summary>
        public void OnGetBladderVolL(double volL)
        {
            bladderL = volL;
            if (canShowBladder)
            {
                mUsImgVList[1].SetBladderVol((bladderR * bladderL * bladderConstant).ToString("0.000", CultureInfo.InvariantCulture));
            }
            else
            {
                mUsImgVList[1].SetBladderVol(0.0.ToString("0.000", CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Turning display off zeroes the value on view 1 and hides the volume on both views.
        /// Turning it on only sets the flag, so a value appears at the next R or L callback.
        /// </summary>
        public void OnCanShowBladderVol(bool canShow)
        {
            canShowBladder = canShow;
            if (!canShowBladder)
            {
                mUsImgVList[1].SetBladderVol(0.0.ToString("0.000", CultureInfo.InvariantCulture));
                mUsImgVList[0].ToggleBladderVolume(false);
                mUsImgVList[1].ToggleBladderVolume(false);
            }
        }
        #endregion

        /// <summary>
        /// Copies the diameter from view 0 to view 5, so mUsImgVList must hold at least six views.
        /// </summary>
        public void DiameterChanged() // Callback
        {
            mUsImgVList[5].SetDiameter(mUsImgVList[0].GetDiameter());
        }

        public void PWAutoMeasureDiameterChanged() // Callback
        {
            // Skips the volume query while the diameter label is hidden, so no native call is
            // made.
            if (!label_RP_Diam.Visible)
                return;
            UISetPWVolumeMeasureData();
        }

        // PW Auto measure
        private void UISetPWVolumeMeasureData()
        {
            // Reads 10 floats of PW volume results, computed for the auto-measure diameter
            // currently on view 0. Only indexes 0, 2 and 3 are shown. A null pointer leaves the
            // labels as they were.
            int ptrLength = 10;
            IntPtr ptrArray = LibManager.libGetPWMeasureVolumeValues_Ex(mUsImgVList[0].GetAutoPWMeasureDiameter());
            if (ptrArray == IntPtr.Zero)
            {
                // 如果 ptr 数组是无效的，不做处理
            }
            else
            {
                float[] results = new float[ptrLength];
                Marshal.Copy(ptrArray, results, 0, ptrLength);

                VFM = results[0];
                VFMMax = results[2];
                Diam = results[3];

                label_RP_VFM.Text = "VFM: " + VFM.ToString("f");
                label_RP_VFM_Max.Text = "VFM Max: " + VFMMax.ToString("f");
                label_RP_Diam.Text = "Diam: " + Diam.ToString("f") + " mm";
            }
        }

        /// <summary>
        /// Stamps the exam start only while startTime is negative, meaning unset. Later calls do
        /// nothing. The same instant feeds the start time and the formatted date and time, and the
        /// patient record is persisted.
        /// </summary>
        private void createExamStartDateTime()
        {
            if (DeviceConnActivity.curPM.get_startTime() < 0)
            {
                long id = DeviceConnActivity.curPM.get_patientId();

                long now = Tools.AndroidSystem.currentTimeMillis();
                DeviceConnActivity.curPM.set_startTime(now); // Start Time
                string localDate = Tools.AndroidSystem.currentTimeMillisToMMddyyyy(now);
                string localTime = Tools.AndroidSystem.currentTimeMillisToHHmmss(now);
                DeviceConnActivity.curPM.set_date(localDate);
                DeviceConnActivity.curPM.set_time(localTime);

                Model.PatientInfo patientInfo = new Model.PatientInfo();
                patientInfo.updatePatientInfo(id, DeviceConnActivity.curPM);
            }
        }

        /// <summary>
        /// Saves the bitmap into mediaDir and appends one image's metadata to the current patient,
        /// then persists the record. Saves within the same second are dropped: the HH:mm:ss string
        /// is compared with the last saved one.
        /// </summary>
        private unsafe void saveImage(bool isFullScreen, string mediaDir, Bitmap saveBitmap, string format)
        {
            long id = DeviceConnActivity.curPM.get_patientId();

            long now = Tools.AndroidSystem.currentTimeMillis();
            string localDate = Tools.AndroidSystem.currentTimeMillisFormat(now, "MM/dd/yyyy");
            string localTime = Tools.AndroidSystem.currentTimeMillisFormat(now, "HH:mm:ss");

            // Only the time string is compared. Two saves at 10:15:03 both read "10:15:03", so the
            // second one returns before anything is written.
            if (imageSaveTime1SecLimit.Equals(localTime))
            {
                return;
            }
            else
            {
                imageSaveTime1SecLimit = localTime;
            }

            DeviceConnActivity.curPM.addImageDate(localDate);
            DeviceConnActivity.curPM.addImageTime(localTime);
            string fileDate = Tools.AndroidSystem.currentTimeMillisFormat(now, "yyyyMMdd");
            string fileTime = Tools.AndroidSystem.currentTimeMillisFormat(now, "HHmmss");
            Model.PatientModel curPM = DeviceConnActivity.curPM;
            // The name follows MRN_last_first_middle_yyyyMMdd_HHmmss.format. mediaDir is joined by
            // plain concatenation, so it must already end with a path separator.
            string fileName = curPM.get_MRN() + "_" + curPM.get_lastName() + "_" + curPM.get_firstName() + "_"
                    + curPM.get_middleName() + "_" + fileDate + "_" + fileTime + "." + format;
            
            string saveFilePath = mediaDir + fileName;
            DeviceConnActivity.curPM.addImage(fileName);

            // The extension always comes from format, but an unrecognised format is encoded as
            // BMP. For example, "tif" produces BMP data in a .tif file.
            switch(format)
            {
                case "bmp":
                    saveBitmap.Save(saveFilePath, ImageFormat.Bmp);
                    break;
                case "jpg":
                    saveBitmap.Save(saveFilePath, ImageFormat.Jpeg);
                    break;
                case "png":
                    saveBitmap.Save(saveFilePath, ImageFormat.Png);
                    break;
                default:
                    saveBitmap.Save(saveFilePath, ImageFormat.Bmp);
                    break;
            }
            AddToastLabel("Saved, Please go to [Review]->[Export Exam] to export the image to Phone photos.");

            // Measure Data
            string measureData = "N";
            // Each add call below appends one entry for this image, in the same order on every
            // save. "N" is written for fields this save path does not fill.
            DeviceConnActivity.curPM.addMeasureData(measureData);

            // Ellipse Data
            string ellipseData = "N";
            DeviceConnActivity.curPM.addEllipseData(ellipseData);

            // Polygon Data
            string polygonData = "N";
            DeviceConnActivity.curPM.addPolygonData(polygonData);

            // Left & Right bladder
            string bladderLeftData = "N";
            DeviceConnActivity.curPM.addBladderLeftData(bladderLeftData);
            string bladderRightData = "N";
            DeviceConnActivity.curPM.addBladderRightData(bladderRightData);
            string bladderVolumeData = "N";
            DeviceConnActivity.curPM.addBladderVolumeData(bladderVolumeData);

            // M mode vertical
            string mVerticalMeasureData = "N";
            DeviceConnActivity.curPM.addMVerticalMeasureData(mVerticalMeasureData);

            // ScreenPixelWidth : mhs_width
            int imageWidth = mUsImgVList[0].Width;

            // ScreenPixelHeight : mhs_height
            int imageHeight = mUsImgVList[0].Height;

            // In full screen no control panel width is subtracted, so the column count equals the
            // view width.
            int controlPanelWidth = isFullScreen ? 0 : flowLayoutPanel_Controls.Width;

            // The library returns a native ANSI string holding the pixel spacing. It is computed
            // from the depth, the engine image size in pixels, and the on-screen size of view 0.
            string pixelSpacing = Marshal.PtrToStringAnsi((IntPtr)LibManager.libGetDicomPixelSpacing(
                    LibManager.libGetDepth(),
                    LibManager.libGetImageWidthPx(),
                    LibManager.libGetImageHeightPx(),
                    imageWidth, imageHeight));

            DeviceConnActivity.curPM.addPixelSpacing(pixelSpacing);

            string rows_num = imageHeight.ToString();
            DeviceConnActivity.curPM.addRowsNum(rows_num);

            // Columns are the view width minus the control panel. For example, 1280 − 300 gives
            // 980.
            string columns_num = (imageWidth - controlPanelWidth).ToString();
            DeviceConnActivity.curPM.addColumnsNum(columns_num);

            string[] currSSID_split;
            string currSSID = "";
            currSSID = Probe.SSID;

            // Over USB the identifier is the probe's real id in hex, a dot, and its unique id
            // string. Otherwise the SSID is split on '-' and its second and third parts are joined
            // with a dot, so "A-B-C" gives "B.C". The SSID needs at least three parts.
            if (DeviceConnActivity.bWindows_USB_select)
            {
                string sn = LibManager.libGetProbeRealId().ToString("X") + "." + Marshal.PtrToStringAnsi((IntPtr)LibManager.libGetProbeUniqueID());

                DeviceConnActivity.curPM.addSSID(sn);
            }
            else
            {
                currSSID_split = currSSID.Split(new char[] { '-' });
                DeviceConnActivity.curPM.addSSID(currSSID_split[1] + '.' + currSSID_split[2]);
            }


            float frameTime;
            // Frame time in milliseconds is 1000 divided by the frame rate. PW, colour and power
            // Doppler use the colour-mode rate, and other modes use the B-mode rate. At 25 fps the
            // result is "40.00".
            if (LibManager.GetMode() == Listner.EnumMode.MODE_PW ||
                    LibManager.GetMode() == Listner.EnumMode.MODE_C ||
                    LibManager.GetMode() == Listner.EnumMode.MODE_PD) {
                frameTime = 1.0f / LibManager.libGetFrameRateCmode() * 1000.0f;
            } else {
                frameTime = (1.0f / LibManager.libGetFrameRateBmode()) * 1000.0f;
            }

            DeviceConnActivity.curPM.addFrameTime(string.Format("{0:0.00}", frameTime));

            // Every image saved here is recorded as series 1.
            int series = 1;
            DeviceConnActivity.curPM.addSeries(series.ToString());

            string pwInfo = "N";
            DeviceConnActivity.curPM.addPWInfo(pwInfo);

            // save 2D image to review list
            string reviewReEditImage = "N";
            DeviceConnActivity.curPM.addReviewReEditImage(reviewReEditImage);

            // save the Measure Widget to review list
            string reviewReEditInfo = "N";
            DeviceConnActivity.curPM.addReviewReEditInfo(reviewReEditInfo);

            // Persists the updated patient model after all per-image entries have been added.
            Model.PatientInfo patientInfo = new Model.PatientInfo();
            patientInfo.updatePatientInfo(id, DeviceConnActivity.curPM);
        }
    }
}
