/*
 * Handles the main form's button, timer and picture-box events for the imaging controls. Every
 * seek-bar button follows one pattern: it clears CSBar.isInitial, records itself through
 * insertButtonName, gathers the current value and a list of allowed values (usually from
 * LibManager for the current mode), and then toggles the shared CSBar, calling SetParam only when
 * the bar is being opened. The toggle buttons (multi focus, spatial compounding, THI) keep their
 * on/off state in their own text or ForeColor and push changes to the library with libLelSetParam.
 * Other handlers move or show overlay views, freeze before switching to the patient or review
 * forms, fade a toast, and compose and save a screenshot into a per-patient folder before
 * restoring the overlay controls.
 */
using Probe_API.Model;
using Probe_API.Utils;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using static Probe_API.DeviceConnActivity;
using static Probe_API.Listner;
using static Probe_API.UIFeature;

namespace Probe_API
{
    public partial class MainActivity2 : Form, UsImageView.CommonCallback
    {
        /// <summary>
        /// Opens or closes the frequency seek bar. When the B-mode focus method is HarmonicFocus,
        /// the bar shows twice the stored frequency against freqArrayBH and adds "H" to its label,
        /// so a stored 3.5 is positioned and shown as 7. Otherwise the raw value is used with
        /// freqArrayB. freqB is refreshed from the library before the visibility check, so a click
        /// that only hides the bar still updates it.
        /// </summary>
        private void button_Freq_Click(object sender, EventArgs e)
        {
            // Cleared before anything else. Some handlers set it back to true after SetParam, but
            // this one leaves it false in both branches.
            CSBar.isInitial = false;

            if (LibManager.libLelGetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_FOCUS_BMODE) == (int)Listner.EnumMethod.HarmonicFocus)
            {
                insertButtonName("button_Freq");
                freqB = LibManager.libLelGetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_FREQ);

                if (!CSBar.Visible)  // If seekbar is not visible
                {
                    CSBar.SetParam("Freq : H ", 2 * freqB, freqArrayBH, false, "MHz", 2 * freqB, 1);
                    CSBar.BringToFront();
                    CSBar.Show();
                }
                else
                {
                    CSBar.Visible = false;  // Hide seekbar if it's already visible
                }
            }
            else
            {
                insertButtonName("button_Freq");
                freqB = LibManager.libLelGetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_FREQ);

                if (!CSBar.Visible)  // If seekbar is not visible
                {
                    CSBar.SetParam("Freq : ", freqB, freqArrayB, false, "MHz", freqB, 1);
                    CSBar.BringToFront();
                    CSBar.Show();
                }
                else
                {
                    CSBar.Visible = false;  // Hide seekbar if it's already visible
                }
            }
        }

        /// <summary>
        /// The 0..100 fill only gives libLelGetParamArray a 101-entry buffer to write into. len
        /// starts at 0 and is replaced by the library's count, and then Array.Resize keeps just the
        /// first len values. If the library reports 0, the bar receives an empty array.
        /// </summary>
        private void button_Enhance_Click(object sender, EventArgs e)
        {
            CSBar.isInitial = false;
            insertButtonName("button_Enhance");

            // Initialize an array for values from 0 to 100
            float[] enhanceArray = new float[101];
            for (int i = 0; i <= 100; i++)
            {
                enhanceArray[i] = i;
            }

            // Define variables
            int len = 0;
            float getEnhance = LibManager.libLelGetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_ENHANCEMENT);

            // Get the parameter array
            LibManager.libLelGetParamArray((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_ENHANCEMENT, enhanceArray, ref len);
            Array.Resize(ref enhanceArray, len);

            // Show or hide seekbar
            if (!CSBar.Visible)
            {
                CSBar.SetParam("Enhancement : ", getEnhance, enhanceArray, false, "", getEnhance, 1);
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
        /// Uses the frameRateBmode field and frameRateBmodeArray as they are, with no library
        /// query. After SetParam, the index of the current rate picks a named label: 0 power saver,
        /// 1 balanced, 2 high performance.
        /// </summary>
        private void button_FPS_Click(object sender, EventArgs e)
        {
            CSBar.isInitial = false;
            insertButtonName("button_FPS");

            // IndexOf compares floats exactly. Any result other than 0, 1 or 2, including -1 when
            // the rate is not in the array, keeps the label SetParam produced.
            int frameRateBIndex = Array.IndexOf(frameRateBmodeArray, frameRateBmode);

            if (!CSBar.Visible)
            {
                CSBar.SetParam("FPS : ", frameRateBmode, frameRateBmodeArray, false, "", frameRateBmode, 1);

                // Set label text based on the frame rate index
                if (frameRateBIndex == 0)
                {
                    CSBar.label_name.Text = "FPS : Power saver";
                }
                else if (frameRateBIndex == 1)
                {
                    CSBar.label_name.Text = "FPS : Balanced";
                }
                else if (frameRateBIndex == 2)
                {
                    CSBar.label_name.Text = "FPS : High performance";
                }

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
        /// No libLelGetParamArray call is made here. The bar therefore always offers all 101 values
        /// from 0 to 100, whatever the library reports for this parameter.
        /// </summary>
        private void button_Dynamic_Range_Click(object sender, EventArgs e)
        {
            CSBar.isInitial = false;
            insertButtonName("button_Dynamic_Range");

            // Initialize an array for values from 0 to 100
            float[] dynamicRangeArray = new float[101];
            for (int i = 0; i <= 100; i++)
            {
                dynamicRangeArray[i] = i;
            }

            // Define and get the current dynamic range value
            float getDynamicRange = LibManager.libLelGetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_DR);

            // Show or hide seekbar
            if (!CSBar.Visible)
            {
                CSBar.SetParam("Dynamic Range : ", getDynamicRange, dynamicRangeArray, false, "", getDynamicRange, 1);
                CSBar.isInitial = true;
                CSBar.BringToFront();
                CSBar.Show();
            }
            else
            {
                CSBar.Visible = false;
            }
        }

        private void button_GrayMap_Click(object sender, EventArgs e)
        {
            CSBar.isInitial = false;
            insertButtonName("button_GrayMap");

            // Define arrays and variables
            float[] grayMapArray = new float[101];
            for (int i = 0; i <= 100; i++)
            {
                grayMapArray[i] = i;
            }

            // Unlike the other list-based bars, len starts as libGetGrayMapCount() rather than 0
            // before it is passed by reference. The 101-entry buffer is then trimmed to whatever
            // count libLelGetParamArray leaves in len.
            int len = (int)LibManager.libGetGrayMapCount();
            float getGrayMap = LibManager.libLelGetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_GRAY_MAP);

            // Get the parameter array and resize it
            LibManager.libLelGetParamArray((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_GRAY_MAP, grayMapArray, ref len);
            Array.Resize(ref grayMapArray, len);

            // Show or hide seekbar
            if (!CSBar.Visible)
            {
                CSBar.SetParam("Gray Map : ", getGrayMap, grayMapArray, false, "", getGrayMap, 1);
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
        /// Follows the enhancement pattern: read the current value, let the library fill and count
        /// the allowed values, trim the buffer to that count, then toggle the bar.
        /// </summary>
        private void button_Persistence_Click(object sender, EventArgs e)
        {
            CSBar.isInitial = false;
            insertButtonName("button_Persistence");

            // Initialize an array for values from 0 to 100
            float[] persistenceArray = new float[101];
            for (int i = 0; i <= 100; i++)
            {
                persistenceArray[i] = i;
            }

            // Define and retrieve the current persistence value
            float getPersistence = LibManager.libLelGetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_PERSISTENCE);
            int len = 0;

            // Get parameter array and resize
            LibManager.libLelGetParamArray((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_PERSISTENCE, persistenceArray, ref len);
            Array.Resize(ref persistenceArray, len);

            // Show or hide seekbar
            if (!CSBar.Visible)
            {
                CSBar.SetParam("Persistence : ", getPersistence, persistenceArray, false, "", getPersistence, 1);
                CSBar.isInitial = true;
                CSBar.BringToFront();
                CSBar.Show();
            }
            else
            {
                CSBar.Visible = false;
            }
        }

        //open Voltage sample Item
        private void button_Voltage_Click(object sender, EventArgs e)
        {
            // Uses the shared voltageArray and voltage_len fields. Array.Resize replaces
            // voltageArray with a copy of length voltage_len, so after the first click the buffer
            // handed to the library is only as long as the last reported count. The current
            // value's index then selects "Voltage Low" (0) or "Voltage High" (1). Unlike most
            // bars, isInitial stays false here.
            CSBar.isInitial = false;
            insertButtonName("button_Voltage");

            // Retrieve the current voltage value
            voltageValue = LibManager.libLelGetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_VOLTAGE);
            LibManager.libLelGetParamArray((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_VOLTAGE, voltageArray, ref voltage_len);
            Array.Resize(ref voltageArray, voltage_len);

            int voltageArrayIndex = Array.IndexOf(voltageArray, voltageValue);

            // Show or hide seekbar
            if (!CSBar.Visible)
            {
                CSBar.SetParam("Voltage : ", voltageValue, voltageArray, false, "", voltageValue, 1);

                // Set label text based on index
                if (voltageArrayIndex == 0)
                {
                    CSBar.label_name.Text = "Voltage : Voltage Low";
                }
                else if (voltageArrayIndex == 1)
                {
                    CSBar.label_name.Text = "Voltage : Voltage High";
                }

                CSBar.BringToFront();
                CSBar.Show();
            }
            else
            {
                CSBar.Visible = false;
            }
        }


        /// <summary>
        /// A gray ForeColor marks the button as disabled; button_Spatial_Compd_Click sets it while
        /// spatial compounding is on, and this click then does nothing. The state is read from the
        /// library in MODE_B, not from the button text: any value of 1 or more is switched to 0,
        /// and anything else to 1. Turning multi focus on shows the depth button and grays the
        /// spatial compounding button, so the two features block each other through their colors.
        /// </summary>
        private void button_multifocus_Click(object sender, EventArgs e)
        {
            if (button_multifocus.ForeColor != Color.Gray)
            {
                ShowLoading();

                int multiFocus = (int)LibManager.libLelGetParam((int)Listner.EnumMode.MODE_B, (int)Listner.ParamId.PARAM_MULTI_FOCUS);

                if (multiFocus >= 1)
                {
                    button_multifocus.Text = "Multi Focus (OFF)";
                    button_multifocus.ForeColor = Color.White;

                    button_multifocus_depth.Visible = false;
                    button_Spatial_Compd.ForeColor = Color.White;

                    LibManager.libLelSetParam((int)Listner.EnumMode.MODE_B, (int)Listner.ParamId.PARAM_MULTI_FOCUS, 0, (int)Listner.UIEventCallbackId.UI_EVENT_MULTI_FOCUS);
                }
                else
                {
                    button_multifocus.Text = "Multi Focus (ON)";
                    button_multifocus.ForeColor = Color.Blue;

                    button_multifocus_depth.Visible = true;
                    button_Spatial_Compd.ForeColor = Color.Gray;
                    LibManager.libLelSetParam((int)Listner.EnumMode.MODE_B, (int)Listner.ParamId.PARAM_MULTI_FOCUS, 1, (int)Listner.UIEventCallbackId.UI_EVENT_MULTI_FOCUS);
                }
            }
        }

        /// <summary>
        /// Always queries MODE_B rather than the current mode. The library's values are trimmed to
        /// len, copied into the shared multiFocusArray after it is resized to the same len, and
        /// then truncated.
        /// </summary>
        private void button_multifocus_depth_Click(object sender, EventArgs e)
        {
            CSBar.isInitial = false;

            insertButtonName("button_multifocus_depth");
            float multiFocusPoint = LibManager.libLelGetParam((int)Listner.EnumMode.MODE_B, (int)Listner.ParamId.PARAM_MULTI_FOCUS_POINT);
            int len = 0;

            float[] depthArray = new float[101];
            for (int i = 0; i <= 100; i++)
            {
                depthArray[i] = i;
            }

            LibManager.libLelGetParamArray((int)Listner.EnumMode.MODE_B, (int)Listner.ParamId.PARAM_MULTI_FOCUS_POINT, depthArray, ref len);

            Array.Resize(ref depthArray, len);
            Array.Resize(ref multiFocusArray, len);
            Array.Copy(depthArray, multiFocusArray, len);

            // Each entry stays a float with its fraction dropped, so 12.9 becomes 12 and -3.7
            // becomes -3, because the int cast truncates toward zero.
            for (int i = 0; i < multiFocusArray.Length; i++)
            {
                multiFocusArray[i] = (int)multiFocusArray[i];
            }

            if (!CSBar.Visible)
            {
                // The slider position uses the depth truncated toward zero, while the exact
                // multiFocusPoint is passed as the displayed value.
                CSBar.SetParam("Multi Focus Depth : ", (int)multiFocusPoint, multiFocusArray, false, "%", multiFocusPoint, 0.8);

                CSBar.BringToFront();
                CSBar.Show();
            }
            else
            {
                CSBar.Visible = false;
            }
        }

        //Enable and Disable THI sampl Item
        private void button_THI_Click(object sender, EventArgs e)
        {
            // State is keyed on the exact button text. A text other than "THI (OFF)" or "THI (ON)"
            // changes nothing beyond ShowLoading. Turning THI on hides the voltage button only
            // when mUIFeature.isMicroConvex() is true, and turning it off shows it only when that
            // is false. In the micro-convex case the voltage button therefore stays hidden after
            // THI is switched off.
            ShowLoading();
            if (button_THI.Text == "THI (OFF)")
            {
                setThiStatus(true);
                button_THI.ForeColor = Color.Blue;
                button_THI.Text = "THI (ON)";

                if (mUIFeature.isMicroConvex())
                {
                    button_Voltage.Visible = false;
                }
            }
            else if (button_THI.Text == "THI (ON)")
            {
                setThiStatus(false);
                button_THI.ForeColor = Color.White;
                button_THI.Text = "THI (OFF)";

                if (!mUIFeature.isMicroConvex())
                {
                    button_Voltage.Visible = true;
                }
            }
        }

        /// <summary>
        /// Hides the shared seek bar without touching CSBar.isInitial or the recorded button name.
        /// The next parameter click therefore sees the bar as hidden and opens it.
        /// </summary>
        private void ControlSeekBarClose_Click(object sender, EventArgs e)
        {
            CSBar.Visible = false;
        }

        private void ControlRegRWClose_Click(object sender, EventArgs e)
        {
            RegRW.Visible = false;
        }

        /// <summary>
        /// Moves the TGC view between two positions just below the top bar, tracked by isShowTgc.
        /// In the state where isShowTgc is cleared, the view's left edge sits 65% of the TGC
        /// picture width left of the right panel's right edge. For example, a panel at X 1500 with
        /// width 300 and a picture 200 wide gives x = 1800 - 130 = 1670. In the other state, the
        /// view's right edge lines up with the form's width and the refresh button is shown.
        /// </summary>
        private void ControlTgcView_Click(object sender, EventArgs e)
        {
            TgcView.BringToFront();  // Bring the TgcView to the front

            if (isShowTgc)
            {
                isShowTgc = false;
                TgcView.pictureBox_refresh.Visible = false;  // Hide refresh button

                int x = flowLayoutPanel_Right_Panel.Location.X + flowLayoutPanel_Right_Panel.Size.Width - (int)(TgcView.pictureBox_tgc.Size.Width * 0.65);
                int y = panel_top_bar.Location.Y + panel_top_bar.Size.Height;

                TgcView.Location = new Point(x, y);
            }
            else
            {
                isShowTgc = true;
                TgcView.pictureBox_refresh.Visible = true;  // Show refresh button

                int x = Width - TgcView.Size.Width;
                int y = panel_top_bar.Location.Y + panel_top_bar.Size.Height;

                TgcView.Location = new Point(x, y);
            }
        }

        private void ControlRefreshTgcView_Click(object sender, EventArgs e)
        {
            TgcView.resetBtnClick();  // Call method to reset TgcView
        }

        /// <summary>
        /// Calls the freeze handler with both flags true before showing AboutView. It then hides
        /// the menu and clears isMenuOn so the flag matches what is on screen.
        /// </summary>
        private void ControlAboutView_Click(object sender, EventArgs e)
        {

            button_Freeze_Param_Set_Click(sender, e, true, true);

            AboutView.Visible = true;     // Show the AboutView
            AboutView.BringToFront();     // Bring AboutView to the front
            AboutView.resetAbout();       // Reset AboutView state
            MenuView.Visible = false;    // Hide the menu view
            isMenuOn = false;            // Update the menu state

        }

        /// <summary>
        /// Creates a new PatientActivity on every click and registers it with
        /// ActivityMonitorControl. It then freezes through the same call used by the About view
        /// before switching forms; the menu is hidden first.
        /// </summary>
        private void ControlEditPatientInfo_Click(object sender, EventArgs e)
        {
            MenuView.Visible = false;  // Hide the menu view

            mPatientActivity = new PatientActivity(this);  // Instantiate PatientActivity with the current form
            ActivityMonitorControl.AddActivity(mPatientActivity);  // Add PatientActivity to ActivityMonitorControl

            button_Freeze_Param_Set_Click(sender, e, true, true);

            SwitchToNextForm(mPatientActivity);  // Switch to PatientActivity
        }


        /// <summary>
        /// Same sequence as ControlEditPatientInfo_Click, storing a new SavedExamDetailActivity in
        /// mSavedExamDetailActivity.
        /// </summary>
        private void MenuViewReview_Click(object sender, EventArgs e)
        {
            MenuView.Visible = false;  // Hide the menu view

            mSavedExamDetailActivity = new SavedExamDetailActivity(this); // Instantiate SavedExamDetailActivity with the current form
            ActivityMonitorControl.AddActivity(mSavedExamDetailActivity); // Add SavedExamDetailActivity to ActivityMonitorControl

            button_Freeze_Param_Set_Click(sender, e, true, true);

            SwitchToNextForm(mSavedExamDetailActivity); // Switch to SavedExamDetailActivity
        }

        /// <summary>
        /// Hides the acknowledgement box together with the About view. The box therefore starts
        /// hidden the next time the view is opened, until ControlAcknowledgementButton_Click shows
        /// it.
        /// </summary>
        private void ControlConfirmButton_Click(object sender, EventArgs e)
        {
            AboutView.Visible = false;               // Hide the AboutView
            AboutView.textBox_Acknowledgement.Visible = false;  // Hide the acknowledgment text box
        }

        private void ControlAcknowledgementButton_Click(object sender, EventArgs e)
        {
            AboutView.textBox_Acknowledgement.Visible = true;  // Show the acknowledgment text box
        }

        //Spatial Compd sample Item
        private void button_Spatial_Compd_Click(object sender, EventArgs e)
        {

            // Ignored while the button is gray, which button_multifocus_Click sets when multi
            // focus is on. The state is read from the button text: "OFF" switches the library to 1
            // and grays the multi focus button, and "ON" switches it to 0 and returns that button
            // to white. "Spatial Compd.\r\n(OFF)" does not contain "ON", so only one branch can
            // match.
            if (button_Spatial_Compd.ForeColor != Color.Gray)
            {
                ShowLoading();

                if (button_Spatial_Compd.Text.Contains("OFF"))
                {
                    button_Spatial_Compd.ForeColor = Color.Blue;
                    button_Spatial_Compd.Text = "Spatial Compd.\r\n(ON)";

                    LibManager.libLelSetParam((int)Listner.EnumMode.MODE_B, (int)Listner.ParamId.PARAM_SPATIAL_COMPOUNDING, 1, (int)Listner.UIEventCallbackId.UI_EVENT_SPATIAL_COMPOUND);
                    button_multifocus.ForeColor = Color.Gray;
                }
                else if (button_Spatial_Compd.Text.Contains("ON"))
                {
                    button_Spatial_Compd.ForeColor = Color.White;
                    button_Spatial_Compd.Text = "Spatial Compd.\r\n(OFF)";

                    LibManager.libLelSetParam((int)Listner.EnumMode.MODE_B, (int)Listner.ParamId.PARAM_SPATIAL_COMPOUNDING, 0, (int)Listner.UIEventCallbackId.UI_EVENT_SPATIAL_COMPOUND);
                    button_multifocus.ForeColor = Color.White;
                }
            }

        }

        // CW open m_prf sample Item
        private void button_m_prf_Click(object sender, EventArgs e)
        {
            // Reads PARAM_PRF in the current mode. The color PRF and PW PRF handlers read the same
            // parameter and differ only in their label and their kHz unit.
            CSBar.isInitial = false;

            insertButtonName("button_m_prf");

            float[] prfArray = new float[101];
            for (int i = 0; i <= 100; i++)
            {
                prfArray[i] = i;
            }

            int len = 0;
            float getPRF;

            getPRF = LibManager.libLelGetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_PRF);
            LibManager.libLelGetParamArray((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_PRF, prfArray, ref len);

            Array.Resize(ref prfArray, len);

            if (CSBar.Visible == false)
            {
                CSBar.SetParam("M PRF : ", getPRF, prfArray, false, "", getPRF, 1);
                CSBar.BringToFront();
                CSBar.Show();
            }
            else
            {
                CSBar.Visible = false;
            }
        }


        /// <summary>
        /// Uses the freezeTimerValue and freezeTimerArray fields directly, with no library call.
        /// They must already hold the current value and its choices before this click.
        /// </summary>
        private void button_Freeze_Timer_Click(object sender, EventArgs e)
        {
            CSBar.isInitial = false;

            insertButtonName("button_Freeze_Timer");


            if (CSBar.Visible == false)
            {
                CSBar.SetParam("Freeze Timer : ", freezeTimerValue, freezeTimerArray, false, "", freezeTimerValue, 1);

                CSBar.isInitial = true;
                CSBar.BringToFront();
                CSBar.Show();
            }
            else
            {
                CSBar.Visible = false;
            }
        }


        private void button_Color_PRF_Click(object sender, EventArgs e)
        {
            CSBar.isInitial = false;

            insertButtonName("button_Color_PRF");

            float[] colorprfArray = new float[101];
            for (int i = 0; i <= 100; i++)
            {
                colorprfArray[i] = i;
            }

            int color_prf_len = 0;
            float getColorPRF;

            // Same flow as the M PRF bar, shown with a "kHz" unit.
            getColorPRF = LibManager.libLelGetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_PRF);
            LibManager.libLelGetParamArray((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_PRF, colorprfArray, ref color_prf_len);

            Array.Resize(ref colorprfArray, color_prf_len);

            if (CSBar.Visible == false)
            {
                CSBar.SetParam("Color PRF : ", getColorPRF, colorprfArray, false, "kHz", getColorPRF, 1);
                CSBar.BringToFront();
                CSBar.Show();
            }
            else
            {
                CSBar.Visible = false;
            }
        }


        private void button_PW_PRF_Click(object sender, EventArgs e)
        {
            CSBar.isInitial = false;

            insertButtonName("button_PW_PRF");

            float[] pwprfArray = new float[101];
            for (int i = 0; i <= 100; i++)
            {
                pwprfArray[i] = i;
            }

            int pw_prf_len = 0;
            float getPWPRF;

            // Same PARAM_PRF read as the color PRF bar, labeled simply "PRF : ".
            getPWPRF = LibManager.libLelGetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_PRF);
            LibManager.libLelGetParamArray((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_PRF, pwprfArray, ref pw_prf_len);

            Array.Resize(ref pwprfArray, pw_prf_len);

            if (CSBar.Visible == false)
            {
                CSBar.SetParam("PRF : ", getPWPRF, pwprfArray, false, "kHz", getPWPRF, 1);
                CSBar.BringToFront();
                CSBar.Show();
            }
            else
            {
                CSBar.Visible = false;
            }
        }


        /// <summary>
        /// Reads raw parameter id 16 and writes the allowed list into the shared colorGainArray,
        /// which is resized to the reported len on each click.
        /// </summary>
        private void button_Color_Gain_Click(object sender, EventArgs e)
        {
            CSBar.isInitial = false;

            insertButtonName("button_Color_Gain");

            int len = 0; // Local variable for len
            float getColorGain = LibManager.libLelGetParam((int)LibManager.libGetMode(), 16);
            LibManager.libLelGetParamArray((int)LibManager.libGetMode(), 16, colorGainArray, ref len);

            Array.Resize(ref colorGainArray, len);

            if (!CSBar.Visible)
            {
                // The last argument is the 1-based position of the current value in the list, not
                // the value itself. A value found at index 3 is passed as 4, and a value missing
                // from the list gives -1 + 1 = 0.
                CSBar.SetParam("Color Gain : ", getColorGain, colorGainArray, false, "", Array.IndexOf(colorGainArray, getColorGain) + 1, 1);
                CSBar.BringToFront();
                CSBar.Show();
            }
            else
            {
                CSBar.Visible = false;
            }
        }

        /// <summary>
        /// Resets nEngModeClickCnt and stops itself, so each start of the timer fires once and the
        /// count begins again from zero.
        /// </summary>
        private void timer_eng_mode_Tick(object sender, EventArgs e)
        {
            nEngModeClickCnt = 0; // Reset engineering mode click count
            timer_eng_mode.Stop(); // Stop the timer
            timer_eng_mode.Enabled = false; // Disable the timer

        }

        /// <summary>
        /// Shows the register read/write view on top of the others; ControlRegRWClose_Click hides
        /// it again.
        /// </summary>
        private void button_RegRW_Click(object sender, EventArgs e)
        {
            RegRW.Visible = true; // Show the RegRW view
            RegRW.BringToFront(); // Bring the view to the front
        }


        /// <summary>
        /// Flips isCenterLineOn on the first image view only and passes the new state to
        /// CenterLineStatus. It then invalidates the full image so the change is repainted.
        /// </summary>
        private void pictureBox_CenterLine_Click(object sender, EventArgs e)
        {
            // Toggle the center line state
            if (mUsImgVList[0].isCenterLineOn)
            {
                mUsImgVList[0].isCenterLineOn = false;
            }
            else
            {
                mUsImgVList[0].isCenterLineOn = true;
            }

            // Update the center line status and invalidate the UI to refresh
            mUsImgVList[0].CenterLineStatus(mUsImgVList[0].isCenterLineOn);
            mUsImgVList[0].mUsImageFull.us_image_full.Invalidate();
        }


        /// <summary>
        /// Same list pattern as the enhancement bar, with values labeled in Hz.
        /// </summary>
        private void button_Color_Wall_Filter_Click(object sender, EventArgs e)
        {
            CSBar.isInitial = false;
            insertButtonName("button_Color_Wall_Filter");

            float[] wallFilterArray = new float[101];
            for (int i = 0; i <= 100; i++)
            {
                wallFilterArray[i] = i;
            }

            int len = 0;
            float getWallFilter = LibManager.libLelGetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_WALL_FILTER_FREQ);

            LibManager.libLelGetParamArray((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_WALL_FILTER_FREQ, wallFilterArray, ref len);
            Array.Resize(ref wallFilterArray, len);

            if (CSBar.Visible == false)
            {
                CSBar.SetParam("Color Wall Filter : ", getWallFilter, wallFilterArray, false, "Hz", getWallFilter, 1);
                CSBar.BringToFront();
                CSBar.Show();
            }
            else
            {
                CSBar.Visible = false;
            }
        }


        /// <summary>
        /// Same flow as color gain, using raw parameter id 17 and the shared colorThresholdArray.
        /// The last SetParam argument is again the current value's 1-based index, or 0 when it is
        /// not found.
        /// </summary>
        private void button_Color_Threshold_Click(object sender, EventArgs e)
        {
            CSBar.isInitial = false;
            insertButtonName("button_Color_Threshold");

            int len = 0;
            float getColorThreshold = LibManager.libLelGetParam((int)LibManager.libGetMode(), 17);

            LibManager.libLelGetParamArray((int)LibManager.libGetMode(), 17, colorThresholdArray, ref len);
            Array.Resize(ref colorThresholdArray, len);

            if (!CSBar.Visible)
            {
                CSBar.SetParam("Color Threshold : ", getColorThreshold, colorThresholdArray, false, "", Array.IndexOf(colorThresholdArray, getColorThreshold) + 1, 1);
                CSBar.BringToFront();
                CSBar.Show();
            }
            else
            {
                CSBar.Visible = false;
            }
        }

        /// <summary>
        /// Each tick paints the toast with alpha_ToastLabel as the background alpha and as a gray
        /// text level. The alpha falls by 5 while it is 220 or more and by 15 below that. The first
        /// tick that finds it under 200 hides the label and stops the timer. Starting from 230, the
        /// painted values are 230, 225, 220, 215, 200 and 185, and the sixth tick hides it. Nothing
        /// here raises the alpha again.
        /// </summary>
        private void timer_toast_Tick(object sender, EventArgs e)
        {
            toastLabel.BackColor = Color.FromArgb(alpha_ToastLabel, Color.FromArgb(90, 90, 90));
            toastLabel.ForeColor = Color.FromArgb(alpha_ToastLabel, alpha_ToastLabel, alpha_ToastLabel);
            toastLabel.BringToFront();

            if (alpha_ToastLabel >= 200)
            {
                if (alpha_ToastLabel >= 220)
                {
                    alpha_ToastLabel -= 5;
                }
                else
                {
                    alpha_ToastLabel -= 15;
                }

                if (alpha_ToastLabel < 0)
                {
                    alpha_ToastLabel = 0;
                }
            }
            else
            {
                toastLabel.Visible = false;
                timer_toast.Stop();
            }
        }


        /// <summary>
        /// The choice list (at most 301 entries from a buffer filled 0..300) is read in the current
        /// mode, while the current gate and parameter 29 come from MODE_PW. Each choice is
        /// converted into the pwGateArray field, while the local pwGateArray of the same name keeps
        /// the raw choices.
        /// </summary>
        private void button_PW_Gate_Click(object sender, EventArgs e)
        {
            CSBar.isInitial = false; // Set the flag for initial state
            insertButtonName("button_PW_Gate");

            // Initialize variables
            float[] pwGateArray = new float[301];
            for (int i = 0; i <= 300; i++)
            {
                pwGateArray[i] = i;
            }

            int len = 0;
            float getPWGate = LibManager.libLelGetParam((int)Listner.EnumMode.MODE_PW, (int)Listner.ParamId.PARAM_GATE_NUM_PW);
            float getPWSos = LibManager.libLelGetParam((int)Listner.EnumMode.MODE_PW, 29); // Speed of Sound
            float getNumOfSamples = LibManager.libGetSampleNum();
            float getDepth = LibManager.libGetDepth();

            LibManager.libLelGetParamArray((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_GATE_NUM_PW, pwGateArray, ref len);
            Array.Resize(ref pwGateArray, len); // Resize based on actual length

            int i_g = 0;
            float getPWGateTemp = 0;
            float getPWGateCalc = 0;

            // Each conversion is parameter 29 × choice × depth × 10 ÷ sample count. For example,
            // 1540, choice 20, depth 4 and 512 samples give 1540 × 20 × 4 × 10 / 512 = 2406.25.
            // The field is written by index without resizing, so it needs at least len entries.
            for (int i = 0; i < len; i++)
            {
                getPWGateTemp = getPWSos * pwGateArray[i] * getDepth * 10;
                getPWGateCalc = getPWGateTemp / getNumOfSamples;
                this.pwGateArray[i_g++] = getPWGateCalc;
            }

            if (CSBar.Visible == false)
            {
                // The bar receives the raw local list and the current gate. Its displayed value is
                // the converted field entry at gate − 1, rounded to one decimal, so getPWGate must
                // lie between 1 and len.
                CSBar.SetParam("Gate : ", getPWGate, pwGateArray, false, "mm", (float)Math.Round(this.pwGateArray[(int)getPWGate - 1], 1), 1);

                CSBar.isInitial = true;
                CSBar.BringToFront();
                CSBar.Show();
            }
            else
            {
                CSBar.Visible = false;
            }
        }


        //PW open gain sample Item
        private void button_PW_Gain_Click(object sender, EventArgs e)
        {
            // Offers the fixed 0..100 list with no list query from the library, and reads the
            // current gain in the current mode.
            CSBar.isInitial = false;
            insertButtonName("button_PW_Gain");

            // Initialize variables
            float[] pwGainArray = new float[101];
            for (int i = 0; i <= 100; i++)
            {
                pwGainArray[i] = i;
            }

            float getPWGain = LibManager.libLelGetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_GAIN);

            if (CSBar.Visible == false)
            {
                CSBar.SetParam("Gain : ", getPWGain, pwGainArray, false, "", getPWGain, 1);

                CSBar.isInitial = true;
                CSBar.BringToFront();
                CSBar.Show();
            }
            else
            {
                CSBar.Visible = false;
            }
        }

        //Cw,PW open angle sample Item
        private void button_PW_Angle_Click(object sender, EventArgs e)
        {
            // The range is built here rather than read from the library. The upper limit is 90
            // minus the magnitude of the MODE_C color angle, capped at 75, and the list runs from
            // -75 up to that limit. A color angle of 20 gives 70 and a list of 146 entries; an
            // angle of 0 or -10 hits the cap and gives 151 entries. The 201-entry buffer covers
            // the widest case.
            CSBar.isInitial = false;
            insertButtonName("button_PW_Angle");

            // Initialize variables
            float[] pwAngleArray = new float[201];
            for (int i = 0; i <= 200; i++)
            {
                pwAngleArray[i] = i;
            }

            float getPWAngle = LibManager.libLelGetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_GATE_ANGLE_PW);
            int getPWAngleMax = 90 - Math.Abs((int)LibManager.libLelGetParam((int)Listner.EnumMode.MODE_C, (int)Listner.ParamId.PARAM_COLOR_ANGLE));

            if (getPWAngleMax > 75)
            {
                getPWAngleMax = 75;
            }

            // Fill the pwAngleArray from -75 to getPWAngleMax
            for (int j = -75; j <= getPWAngleMax; j++)
            {
                pwAngleArray[j + 75] = j;
            }

            // Resize the pwAngleArray to the correct length
            int lengthToUse = getPWAngleMax + 75 + 1;
            Array.Resize(ref pwAngleArray, lengthToUse);

            if (CSBar.Visible == false)
            {
                CSBar.SetParam("Angle : ", getPWAngle, pwAngleArray, false, "", getPWAngle, 1);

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
        /// Shows the library frame rate tagged "_K" next to fpsCount tagged "_U". It then zeroes
        /// fpsCount, so each tick reports the count gathered since the previous tick.
        /// </summary>
        private void timer_fps_Tick(object sender, EventArgs e)
        {
            label_fps.Text = "FPS : " + LibManager.libGetFrameRate().ToString() + "_K, " + fpsCount.ToString() + "_U";
            fpsCount = 0;
        }


        /// <summary>
        /// Uses the shared lineDensityArray and lineDensity_len fields, resized in place like the
        /// voltage ones. Index 0, 1 and 2 of the current value get the labels Standard, HD and 384.
        /// Any other index, including -1, keeps the label SetParam produced.
        /// </summary>
        private void button_lineDensity_Click(object sender, EventArgs e)
        {
            CSBar.isInitial = false;
            insertButtonName("button_lineDensity");

            lineDensityValue = LibManager.libLelGetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_SCAN_LINES);
            LibManager.libLelGetParamArray((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_SCAN_LINES, lineDensityArray, ref lineDensity_len);

            Array.Resize(ref lineDensityArray, lineDensity_len);

            int lineDensityArrayIndex = Array.IndexOf(lineDensityArray, lineDensityValue);

            if (!CSBar.Visible)
            {
                CSBar.SetParam("Line Density : ", lineDensityValue, lineDensityArray, false, "", lineDensityValue, 1);

                if (lineDensityArrayIndex == 0)
                {
                    CSBar.label_name.Text = "Line Density : Standard";
                }
                else if (lineDensityArrayIndex == 1)
                {
                    CSBar.label_name.Text = "Line Density : HD";
                }
                else if (lineDensityArrayIndex == 2)
                {
                    CSBar.label_name.Text = "Line Density : 384";
                }

                CSBar.BringToFront();
                CSBar.Show();
            }
            else
            {
                CSBar.Visible = false;
            }
        }


        /// <summary>
        /// Hides the center line, screenshot and split-screen buttons and both pictureBox_BP
        /// overlays so they are left out of the capture. It then composes a bitmap by screen and
        /// imaging mode, saves it as bmp in the patient's folder, and makes controls visible again
        /// by mode.
        /// </summary>
        private void pictureBox_screenShot_Click(object sender, EventArgs e)
        {
            pictureBox_CenterLine.Visible = false;
            pictureBox_screenShot.Visible = false;
            pictureBox_split_screen.Visible = false;
            mUsImgVList[0].mUsImageFull.pictureBox_BP.Visible = false;
            mUsImgVList[1].mUsImageFull.pictureBox_BP.Visible = false;

            Bitmap bitmap;  // Declare a Bitmap object

            // Screen mode is tested before imaging mode. MODE_DUAL and MODE_BLADDER_FREEZE place
            // view 1, view 0 and the right panel side by side at view 0's height. MODE_DUAL_UNFOLD
            // and B, C or PD imaging place view 0 beside the panel.
            if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_DUAL)
            {
                bitmap = new Bitmap(mUsImgVList[1].Width + mUsImgVList[0].Width + flowLayoutPanel_Right_Panel.Width, mUsImgVList[0].Height);
                mUsImgVList[1].DrawToBitmap(bitmap, new Rectangle(0, 0, mUsImgVList[1].Width, mUsImgVList[1].Height));
                mUsImgVList[0].DrawToBitmap(bitmap, new Rectangle(mUsImgVList[1].Width, 0, mUsImgVList[1].Width + mUsImgVList[0].Width, mUsImgVList[0].Height));
                flowLayoutPanel_Right_Panel.DrawToBitmap(bitmap, new Rectangle(mUsImgVList[1].Width + mUsImgVList[0].Width, 0, mUsImgVList[1].Width + mUsImgVList[0].Width + flowLayoutPanel_Right_Panel.Width, flowLayoutPanel_Right_Panel.Height));
            }
            else if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_DUAL_UNFOLD)
            {
                bitmap = new Bitmap(mUsImgVList[0].Width + flowLayoutPanel_Right_Panel.Width, mUsImgVList[0].Height);
                mUsImgVList[0].DrawToBitmap(bitmap, new Rectangle(0, 0, mUsImgVList[0].Width, mUsImgVList[0].Height));
                flowLayoutPanel_Right_Panel.DrawToBitmap(bitmap, new Rectangle(mUsImgVList[0].Width, 0, flowLayoutPanel_Right_Panel.Width, flowLayoutPanel_Right_Panel.Height));
            }
            else if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_BLADDER_FREEZE)
            {
                bitmap = new Bitmap(mUsImgVList[1].Width + mUsImgVList[0].Width + flowLayoutPanel_Right_Panel.Width, mUsImgVList[0].Height);
                mUsImgVList[1].DrawToBitmap(bitmap, new Rectangle(0, 0, mUsImgVList[1].Width, mUsImgVList[1].Height));
                mUsImgVList[0].DrawToBitmap(bitmap, new Rectangle(mUsImgVList[1].Width, 0, mUsImgVList[1].Width + mUsImgVList[0].Width, mUsImgVList[0].Height));
                flowLayoutPanel_Right_Panel.DrawToBitmap(bitmap, new Rectangle(mUsImgVList[1].Width + mUsImgVList[0].Width, 0, mUsImgVList[1].Width + mUsImgVList[0].Width + flowLayoutPanel_Right_Panel.Width, flowLayoutPanel_Right_Panel.Height));
            }
            else if (LibManager.libGetMode() == EnumMode.MODE_B || LibManager.libGetMode() == EnumMode.MODE_C || (LibManager.libGetMode() == EnumMode.MODE_PD))
            {
                bitmap = new Bitmap(mUsImgVList[0].Width + flowLayoutPanel_Right_Panel.Width, mUsImgVList[0].Height);
                mUsImgVList[0].DrawToBitmap(bitmap, new Rectangle(0, 0, mUsImgVList[0].Width, mUsImgVList[0].Height));
                flowLayoutPanel_Right_Panel.DrawToBitmap(bitmap, new Rectangle(mUsImgVList[0].Width, 0, flowLayoutPanel_Right_Panel.Width, flowLayoutPanel_Right_Panel.Height));
            }
            else
            {
                // The remaining modes use the panel's height and stack a second view under view 0:
                // view 4 in M mode, view 5 otherwise, with the panel to the right.
                bitmap = new Bitmap(mUsImgVList[0].Width + flowLayoutPanel_Right_Panel.Width, flowLayoutPanel_Right_Panel.Height);

                if (LibManager.libGetMode() == EnumMode.MODE_M)
                {
                    mUsImgVList[0].DrawToBitmap(bitmap, new Rectangle(0, 0, mUsImgVList[0].Width, mUsImgVList[0].Height));
                    mUsImgVList[4].DrawToBitmap(bitmap, new Rectangle(0, mUsImgVList[0].Height, mUsImgVList[4].Width, mUsImgVList[4].Height));
                }
                else
                {
                    mUsImgVList[0].DrawToBitmap(bitmap, new Rectangle(0, 0, mUsImgVList[0].Width, mUsImgVList[0].Height));
                    mUsImgVList[5].DrawToBitmap(bitmap, new Rectangle(0, mUsImgVList[0].Height, mUsImgVList[5].Width, mUsImgVList[5].Height));
                }

                flowLayoutPanel_Right_Panel.DrawToBitmap(bitmap, new Rectangle(mUsImgVList[0].Width, 0, flowLayoutPanel_Right_Panel.Width, flowLayoutPanel_Right_Panel.Height));
            }

            PatientModel currentPatient = DeviceConnActivity.curPM;
            // The folder is MRN_last_first_middle with a trailing slash under DBDestDir;
            // Directory.CreateDirectory does nothing when it already exists.
            string userFolderName = currentPatient.get_MRN() + "_" + currentPatient.get_lastName() + "_" + currentPatient.get_firstName() + "_" + currentPatient.get_middleName() + "/";
            // Combines DBDestDir with the folder name built from DeviceConnActivity.curPM, which
            // must be set. With MRN "M1", last name "L", first name "F" and an empty middle name,
            // the folder is "M1_L_F_/".
            string destinationFolder = DeviceConnActivity.DBDestDir + "/" + userFolderName;

            try
            {
                System.IO.Directory.CreateDirectory(destinationFolder);
                Console.WriteLine("Folder created successfully.");
            }
            catch (Exception ex)
            {
                // A failure to create the folder is only written to the console. saveImage is
                // still called with the same path.
                Console.WriteLine("An error occurred: " + ex.Message);
            }

            saveImage(false, destinationFolder, bitmap, "bmp");

            // Restores controls by LibManager.GetMode(). B mode brings back split screen, zoom,
            // center line and screenshot, and while not frozen shows the depth combo plus the
            // pictureBox_BP of view 0 (single or dual-unfold) or view 1 (dual). M mode restores
            // only the screenshot and center line.
            if (LibManager.GetMode() == EnumMode.MODE_B)
            {
                // Adjust visibility for B mode
                pictureBox_split_screen.Visible = true;
                panel_zoom.Visible = true;
                pictureBox_CenterLine.Visible = true;
                pictureBox_screenShot.Visible = true;

                if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_SINGLE && !bIsFreeze)
                {
                    mUsImgVList[0].mUsImageFull.pictureBox_BP.Visible = true;
                    mUsImgVList[1].mUsImageFull.pictureBox_BP.Visible = false;
                    comboBox_depth.Visible = true;
                    comboBox_depth.BringToFront();
                }
                else if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_DUAL && !bIsFreeze)
                {
                    mUsImgVList[0].mUsImageFull.pictureBox_BP.Visible = false;
                    mUsImgVList[1].mUsImageFull.pictureBox_BP.Visible = true;
                    comboBox_depth.Visible = true;
                    comboBox_depth.BringToFront();
                }
                else if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_DUAL_UNFOLD && !bIsFreeze)
                {
                    mUsImgVList[0].mUsImageFull.pictureBox_BP.Visible = true;
                    mUsImgVList[1].mUsImageFull.pictureBox_BP.Visible = false;
                    comboBox_depth.Visible = true;
                    comboBox_depth.BringToFront();
                }
            }
            else if (LibManager.GetMode() == EnumMode.MODE_M)
            {
                pictureBox_screenShot.Visible = true;
                pictureBox_CenterLine.Visible = true;
            }
            else if (LibManager.GetMode() == EnumMode.MODE_C)
            {
                // C mode restores zoom, center line, screenshot and the depth combo, and shows
                // view 0's pictureBox_BP only when nIsPWmode is 0.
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
            else if (LibManager.GetMode() == EnumMode.MODE_PW)
            {
                // PW mode restores only the screenshot button. The label_RP_ measurement labels
                // reappear only when bAutoMeasurePWmode is set.
                pictureBox_screenShot.Visible = true;

                if (bAutoMeasurePWmode)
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
                // PD mode restores the same controls as C mode, including the nIsPWmode check for
                // view 0's pictureBox_BP.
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




    }
}
