/*
 * Drives an imaging form's control panel and mode buttons through the scan modes B, M, color (C),
 * power Doppler (PD) and pulsed wave (PW). It also handles freeze/live toggling, the gain slider,
 * the screen-layout cycle and the depth selector. Button handlers reset overlays and ask
 * LibManager to switch modes, and SetControlPanelItemsByMode rebuilds which controls are visible
 * for a given mode. Several fields carry state between these handlers: nIsPWmode (0 plain, 1 PW
 * gate placement on the color image, 2 PW entered), isPDmode (a PD switch waiting on color mode),
 * bIsFreeze with its force flags, and the screen mode held in mUIFeature.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using System.Drawing.Drawing2D;
using System.Management;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Resources;
using System.Drawing;
using Microsoft.Win32;
using System.Linq;
using Probe_API;
using Probe_API.CustomView;
using Probe_API.CustomView.Bodymark;
using Probe_API.Utils;
using Probe_API.Constant;

namespace Probe_API
{
    public partial class MainActivity2 : Form, UsImageView.CommonCallback
    {
        /// <summary>
        /// Rebuilds the panel for one mode in two passes: first hide every mode-dependent control,
        /// then reveal the ones this mode uses. isAdvOn adds the advanced controls, and bEngMode
        /// adds the engineering ones only when isAdvOn is also true. The five mode buttons are
        /// restyled in every known mode. The active mode is bold with (92,172,0), a mode that can
        /// be selected is regular with (90,90,90)/(200,200,200), and a mode that can't be selected
        /// is disabled with Gray text. A mode outside these branches leaves everything hidden and
        /// the mode buttons untouched.
        /// </summary>
        void SetControlPanelItemsByMode(Listner.EnumMode enumMode, bool isAdvOn)
        {
            // Every control that any branch below can reveal must be hidden here, otherwise it
            // would carry over from the previous mode; a new per-mode control needs a line in this
            // block too. The fps timer is switched off with its label, so fps updates stop outside
            // engineering mode.
            button_multifocus.Visible = false;
            button_multifocus_depth.Visible = false;
                        button_THI.Visible = false;
            button_Spatial_Compd.Visible = false;
            button_Freq.Visible = false;
            button_Gain.Visible = false;
            button_Enhance.Visible = false;
            button_FPS.Visible = false;
            button_Dynamic_Range.Visible = false;
            button_Adv_Setting.Visible = false;
            button_GrayMap.Visible = false;
            button_Freeze_Timer.Visible = false;
            button_Mirror.Visible = false;
            button_Persistence.Visible = false;
            button_Voltage.Visible = false;
            button_m_prf.Visible = false;
            button_Color_PRF.Visible = false;
            button_Color_Gain.Visible = false;
            button_Color_Wall_Filter.Visible = false;
            button_Color_Threshold.Visible = false;
            button_PW_Enter.Visible = false;
            button_PW_Angle.Visible = false;
            button_PW_Baseline.Visible = false;
            button_PW_Reverse.Visible = false;
            button_PW_Gate.Visible = false;
            button_PW_PRF.Visible = false;
            button_PW_Gain.Visible = false;
            button_PW_Wall_Filter.Visible = false;
            button_PW_Auto_Envelope.Visible = false;
            button_PW_Auto_Measure.Visible = false;
            button_Steering_Angle.Visible = false;
            button_RegRW.Visible = false;
            label_fps.Visible = false;
            timer_fps.Enabled = false;
            label_socketPort.Visible = false;
            pictureBox_CenterLine.Visible = false;
            button_lineDensity.Visible = false;
            pictureBox_screenShot.Visible = false;
            
            if (enumMode == Listner.EnumMode.MODE_B) {
                button_Dynamic_Range.Visible = true;
                button_Adv_Setting.Visible = true;
                button_Freq.Visible = true;
                button_Gain.Visible = true;
                button_Enhance.Visible = true;
                button_FPS.Visible = true;
                pictureBox_CenterLine.Visible = true;
                // The multi-focus setting is read once from the library and reused further down
                // for the spatial-compound check; a value of 1 or more counts as on.
                int nMultiFocus = (int)LibManager.libLelGetParam(
                    (int)Listner.EnumMode.MODE_B, (int)Listner.ParamId.PARAM_MULTI_FOCUS);
                // If mUIFeature is still null here, the multi-focus button stays hidden for this
                // call, even though the object is created a few lines below.
                if (mUIFeature != null)
                {
                    if(mUIFeature.isMultiFocus())
                    {
                        button_multifocus.Visible = true;
                        if (nMultiFocus >= 1)
                        {
                            button_multifocus.Text = "Multi Focus (ON)";
                            button_multifocus.ForeColor = Color.Blue;
                            button_multifocus_depth.Visible = true;
                            // With multi-focus on, the first image view gets the focus point
                            // percentage read from PARAM_MULTI_FOCUS_POINT, so the depth marker
                            // matches the library.
                            mUsImgVList[0].SetMultiFocusPointPercentage((int)
                            LibManager.libLelGetParam((int)Listner.EnumMode.MODE_B, (int)Listner.ParamId.PARAM_MULTI_FOCUS_POINT));
                        }
                        else
                        {
                            button_multifocus.Text = "Multi Focus (OFF)";
                            button_multifocus.ForeColor = Color.White;
                            button_multifocus_depth.Visible = false;
                        }
                    }
                }
                // The screenshot button shows only while live and when the preset title is not
                // "Bladder Meas."; the same check is repeated at the end of this branch and has
                // the same result.
                if (bIsFreeze == false)
                {
                    if (strCurrPresetNameTitle != "Bladder Meas.")
                    {
                        pictureBox_screenShot.Visible = true;
                    }
                }
                // Created lazily from the probe id; every later mUIFeature call in this branch
                // depends on it. The C and PD branches call isLinear() without this guard, so they
                // need it to exist already.
                if (mUIFeature == null) {
                    mUIFeature = new UIFeature(LibManager.libGetProbeRealId());
                }
                // Convex THI, micro-convex, micro-convex THI SL and endo probes always get the THI
                // button; linear probes get it only when the FPGA revision is at least 0x85D0.
                if(mUIFeature.isConvexTHI() || mUIFeature.isMicroConvex() || mUIFeature.isMicroConvexTHISL() || mUIFeature.isEndo())
                {
                    button_THI.Visible = true;
                }
                else if(mUIFeature.isLinear() && (LibManager.libGetFpgaRev() >= 0x85D0)) 
                { 
                    button_THI.Visible = true;
                }
                else
                    button_THI.Visible = false;

                // With multi-focus on, only the compound button's color changes; its Visible stays
                // false from the reset. Otherwise it shows only for a linear probe on FPGA
                // revision 0x85D0 or later.
                if (mUIFeature != null && mUIFeature.isMultiFocus() && nMultiFocus >= 1)
                {
                    button_Spatial_Compd.ForeColor = Color.Gray;
                }
                else
                {
                    if (LibManager.libGetFpgaRev() >= 0x85D0)
                    {
                        button_Spatial_Compd.Visible = mUIFeature.isLinear();
                    }
                    else
                    {
                        button_Spatial_Compd.Visible = false;
                    }
                }
                // The advanced set differs per mode: B adds Mirror and Voltage, M drops those two,
                // C and PD drop GrayMap as well, and PW keeps only the freeze timer.
                if (isAdvOn) {
                    button_GrayMap.Visible = true;
                    button_Freeze_Timer.Visible = true;
                    button_Mirror.Visible = true;
                    button_Persistence.Visible = true;
                    button_Voltage.Visible = true;
                    // The engineering set (register R/W, fps label and timer, socket port, line
                    // density) is the same in every mode.
                    if (bEngMode == true) {
                        button_RegRW.Visible = true;
                        label_fps.Visible = true;
                        timer_fps.Enabled = true;
                        label_socketPort.Visible = true;
                        button_lineDensity.Visible = true;
                    }
                }
                // From B, the user can select M, CF and PD, but PW is disabled; PW is reached only
                // from the color modes.
                button_B.SetModeControlEnabled(button_B, true, FontStyle.Bold, Color.FromArgb(92, 172, 0), Color.FromArgb(92, 172, 0));
                button_M.SetModeControlEnabled(button_M, true, FontStyle.Regular, Color.FromArgb(90, 90, 90), Color.FromArgb(200, 200, 200));
                button_CF.SetModeControlEnabled(button_CF, true, FontStyle.Regular, Color.FromArgb(90, 90, 90), Color.FromArgb(200, 200, 200));
                button_PD.SetModeControlEnabled(button_PD, true, FontStyle.Regular, Color.FromArgb(90, 90, 90), Color.FromArgb(200, 200, 200));
                button_PW.SetModeControlEnabled(button_PW, false, FontStyle.Regular, Color.FromArgb(90, 90, 90), Color.Gray);
                if (bIsFreeze == false) {
                    if (strCurrPresetNameTitle != "Bladder Meas.") {
                        pictureBox_screenShot.Visible = true;
                    }
                }
            }
            else if (enumMode == Listner.EnumMode.MODE_M) {
                button_Gain.Visible = true;
                button_m_prf.Visible = true;
                button_Enhance.Visible = true;
                button_FPS.Visible = true;
                button_Dynamic_Range.Visible = true;
                button_Adv_Setting.Visible = true;
                // M mode hides the center line. Besides M itself, only B stays selectable.
                pictureBox_CenterLine.Visible = false;
                if (isAdvOn) {
                    button_GrayMap.Visible = true;
                    button_Freeze_Timer.Visible = true;
                    button_Persistence.Visible = true;
                    if (bEngMode == true) {
                        button_RegRW.Visible = true;
                        label_fps.Visible = true;
                        timer_fps.Enabled = true;
                        label_socketPort.Visible = true;
                        button_lineDensity.Visible = true;
                    }
                }
                button_B.SetModeControlEnabled(button_B, true, FontStyle.Regular, Color.FromArgb(90, 90, 90), Color.FromArgb(200, 200, 200));
                button_M.SetModeControlEnabled(button_M, true, FontStyle.Bold, Color.FromArgb(92, 172, 0), Color.FromArgb(92, 172, 0));
                button_CF.SetModeControlEnabled(button_CF, false, FontStyle.Regular, Color.FromArgb(90, 90, 90), Color.Gray);
                button_PD.SetModeControlEnabled(button_PD, false, FontStyle.Regular, Color.FromArgb(90, 90, 90), Color.Gray);
                button_PW.SetModeControlEnabled(button_PW, false, FontStyle.Regular, Color.FromArgb(90, 90, 90), Color.Gray);
                if (bIsFreeze == false) {
                    pictureBox_screenShot.Visible = true;
                }
            }
            else if (enumMode == Listner.EnumMode.MODE_C) {
                // nIsPWmode 0 is plain color. 1 means a PW gate is being placed on the color
                // image, set by button_PW_Click.
                if (nIsPWmode == 0) {
                    // This is the second half of a PD switch started from B. button_PD_Click first
                    // moves to C and sets isPDmode, so when this runs for C the flag is cleared
                    // and PD is requested. The panel stays fully hidden for this call.
                    if (isPDmode) {
                        isPDmode = false;
                        LibManager.libSwitchToPDMode();
                    }
                    else {
                        button_Gain.Visible = true;
                        button_Color_PRF.Visible = true;
                        button_Color_Gain.Visible = true;
                        button_Color_Wall_Filter.Visible = true;
                        button_Color_Threshold.Visible = true;
                        button_Adv_Setting.Visible = true;
                        pictureBox_CenterLine.Visible = true;
                        // The steering angle is offered only for linear probes. This needs
                        // mUIFeature to be non-null, since this branch never creates it.
                        if (mUIFeature.isLinear()) {
                            button_Steering_Angle.Visible = true;
                        }
                        if (isAdvOn) {
                            button_Freeze_Timer.Visible = true;
                            button_Persistence.Visible = true;
                            if (bEngMode == true) {
                                button_RegRW.Visible = true;
                                label_fps.Visible = true;
                                timer_fps.Enabled = true;
                                label_socketPort.Visible = true;
                                button_lineDensity.Visible = true;
                            }
                        }
                        button_B.SetModeControlEnabled(button_B, true, FontStyle.Regular, Color.FromArgb(90, 90, 90), Color.FromArgb(200, 200, 200));
                        button_M.SetModeControlEnabled(button_M, false, FontStyle.Regular, Color.FromArgb(90, 90, 90), Color.Gray);
                        button_CF.SetModeControlEnabled(button_CF, true, FontStyle.Bold, Color.FromArgb(92, 172, 0), Color.FromArgb(92, 172, 0));
                        button_PD.SetModeControlEnabled(button_PD, true, FontStyle.Regular, Color.FromArgb(90, 90, 90), Color.FromArgb(200, 200, 200));
                        button_PW.SetModeControlEnabled(button_PW, true, FontStyle.Regular, Color.FromArgb(90, 90, 90), Color.FromArgb(200, 200, 200));
                        if (bIsFreeze == false) {
                            pictureBox_screenShot.Visible = true;
                        }
                    }
                }
                else if (nIsPWmode == 1) {
                    // Gate-placement panel: gain, Enter, angle and gate, with PW bold and CF still
                    // selectable so the user can go back to plain color. M and PD are disabled.
                    button_Gain.Visible = true;
                    button_PW_Enter.Visible = true;
                    button_PW_Angle.Visible = true;
                    button_PW_Gate.Visible = true;
                    pictureBox_CenterLine.Visible = false;
                    button_B.SetModeControlEnabled(button_B, true, FontStyle.Regular, Color.FromArgb(90, 90, 90), Color.FromArgb(200, 200, 200));
                    button_M.SetModeControlEnabled(button_M, false, FontStyle.Regular, Color.FromArgb(90, 90, 90), Color.Gray);
                    button_CF.SetModeControlEnabled(button_CF, true, FontStyle.Regular, Color.FromArgb(90, 90, 90), Color.FromArgb(200, 200, 200));
                    button_PD.SetModeControlEnabled(button_PD, false, FontStyle.Regular, Color.FromArgb(90, 90, 90), Color.Gray);
                    button_PW.SetModeControlEnabled(button_PW, true, FontStyle.Bold, Color.FromArgb(92, 172, 0), Color.FromArgb(92, 172, 0));
                    // While live, the label is reset to "Enter" so the text-based Enter/Exit
                    // toggle in button_PW_Enter_Click starts from entering.
                    if (bIsFreeze == false) {
                        button_PW_Enter.Text = "Enter";
                    }
                }
            }

            else if (enumMode == Listner.EnumMode.MODE_PW) {
                // Full spectral Doppler set: gate, angle, baseline, reverse, PRF, gain, wall
                // filter and the auto envelope/measure buttons.
                button_PW_Enter.Visible = true;
                button_PW_Angle.Visible = true;
                button_PW_Baseline.Visible = true;
                button_PW_Reverse.Visible = true;
                button_PW_Gate.Visible = true;
                button_PW_PRF.Visible = true;
                button_PW_Gain.Visible = true;
                button_PW_Wall_Filter.Visible = true;
                button_PW_Auto_Envelope.Visible = true;
                button_PW_Auto_Measure.Visible = true;
                button_Adv_Setting.Visible = true;
                pictureBox_CenterLine.Visible = false;
                if (isAdvOn) {
                    button_Freeze_Timer.Visible = true;
                    if (bEngMode == true) {
                        button_RegRW.Visible = true;
                        label_fps.Visible = true;
                        timer_fps.Enabled = true;
                        label_socketPort.Visible = true;
                        button_lineDensity.Visible = true;
                    }
                }
                button_B.SetModeControlEnabled(button_B, true, FontStyle.Regular, Color.FromArgb(90, 90, 90), Color.FromArgb(200, 200, 200));
                button_M.SetModeControlEnabled(button_M, false, FontStyle.Regular, Color.FromArgb(90, 90, 90), Color.Gray);
                button_CF.SetModeControlEnabled(button_CF, true, FontStyle.Regular, Color.FromArgb(90, 90, 90), Color.FromArgb(200, 200, 200));
                button_PD.SetModeControlEnabled(button_PD, false, FontStyle.Regular, Color.FromArgb(90, 90, 90), Color.Gray);
                button_PW.SetModeControlEnabled(button_PW, true, FontStyle.Bold, Color.FromArgb(92, 172, 0), Color.FromArgb(92, 172, 0));
                if (bIsFreeze == false) {
                    pictureBox_screenShot.Visible = true;
                }
            }
            else if (enumMode == Listner.EnumMode.MODE_PD) {
                // PD shows the color controls without the wall filter; M and PW are disabled while
                // PD is active.
                button_Gain.Visible = true;
                button_Color_PRF.Visible = true;
                button_Color_Gain.Visible = true;
                button_Color_Threshold.Visible = true;
                button_Adv_Setting.Visible = true;
                pictureBox_CenterLine.Visible = true;
                if (mUIFeature.isLinear()) {
                    button_Steering_Angle.Visible = true;
                }
                if (isAdvOn) {
                    button_Freeze_Timer.Visible = true;
                    button_Persistence.Visible = true;
                    if (bEngMode == true) {
                        button_RegRW.Visible = true;
                        label_fps.Visible = true;
                        timer_fps.Enabled = true;
                        label_socketPort.Visible = true;
                        button_lineDensity.Visible = true;
                    }
                }
                button_B.SetModeControlEnabled(button_B, true, FontStyle.Regular, Color.FromArgb(90, 90, 90), Color.FromArgb(200, 200, 200));
                button_M.SetModeControlEnabled(button_M, false, FontStyle.Regular, Color.FromArgb(90, 90, 90), Color.Gray);
                button_CF.SetModeControlEnabled(button_CF, true, FontStyle.Regular, Color.FromArgb(90, 90, 90), Color.FromArgb(200, 200, 200));
                button_PD.SetModeControlEnabled(button_PD, true, FontStyle.Bold, Color.FromArgb(92, 172, 0), Color.FromArgb(92, 172, 0));
                button_PW.SetModeControlEnabled(button_PW, false, FontStyle.Regular, Color.FromArgb(90, 90, 90), Color.Gray);
                if (bIsFreeze == false) {
                    pictureBox_screenShot.Visible = true;
                }
            }
        }

        /// <summary>
        /// One-shot: clicks Freeze once, which toggles the freeze state whichever it is, then
        /// disables itself so it won't fire again until re-enabled.
        /// </summary>
        private void timer_Gsensor_freeze_Tick(object sender, EventArgs e) {
            button_Freeze.PerformClick();
            timer_Gsensor_freeze.Enabled = false;
        }

        /// <summary>
        /// Each mode button follows the same order: show loading, clear the PW state to 0, close
        /// the overlays the new mode doesn't use, then ask the library to switch. B closes both the
        /// ROI box and the sample line.
        /// </summary>
        private void button_B_Click(object sender, EventArgs e) {
	        ShowLoading();
            nIsPWmode = 0;
            mUsImgVList[0].StopRoi();
            mUsImgVList[0].StopUsLine();
            LibManager.libSwitchToBMode();
        }

        private void button_M_Click(object sender, EventArgs e) {
            ShowLoading();
            nIsPWmode = 0;
            mUsImgVList[0].StopRoi();
            mUsImgVList[0].StopUsLine();
            LibManager.libSwitchToMMode();
        }

        private void button_CF_Click(object sender, EventArgs e) {
            ShowLoading();
            nIsPWmode = 0;
            // Color mode opens the ROI box on the first view and closes the sample line.
            mUsImgVList[0].OpenRoi();
            mUsImgVList[0].StopUsLine();
            LibManager.libSwitchToCMode();
        }

        /// <summary>
        /// PW doesn't switch the library mode here. It moves state 0 to 1 (1 or 2 stay as they
        /// are), refreshes the UI, seeds the sample line from the current ROI, and starts the line
        /// overlay in PW mode.
        /// </summary>
        private void button_PW_Click(object sender, EventArgs e) {
            if (nIsPWmode == 0) {
                nIsPWmode = 1;
            }
            mUsImgVList[0].UpdateUsLineGateRatio();
            UIOnModeSwitched();
            // When libGetRPx() returns 0, the line gets the ROI center plus the ROI's bounding
            // box. Otherwise it gets the ROI's middle R value plus the center, and no boundary.
            if (LibManager.libGetRPx() == 0) {
                mUsImgVList[0].usLineView.SetFirstMiddleX(
                    mUsImgVList[0].roiView.GetRoiCenterX());
                mUsImgVList[0].usLineView.SetFirstMiddleY(
                    mUsImgVList[0].roiView.GetRoiCenterY());
                float ball0X = mUsImgVList[0].roiView.GetBallX(0);
                float ball3X = mUsImgVList[0].roiView.GetBallX(3);
                // The bounding box takes the minimum of balls 0 and 3 for the low edges and the
                // maximum of balls 1 and 2 for the high edges. For example, ball X values 10, 90,
                // 95, 12 for balls 0–3 give minX = min(10,12) = 10 and maxX = max(90,95) = 95.
                float minX = Math.Min(ball0X, ball3X);
                float ball0Y = mUsImgVList[0].roiView.GetBallY(0);
                float ball3Y = mUsImgVList[0].roiView.GetBallY(3);
                float minY = Math.Min(ball0Y, ball3Y);
                float ball1X = mUsImgVList[0].roiView.GetBallX(1);
                float ball2X = mUsImgVList[0].roiView.GetBallX(2);
                float maxX = Math.Max(ball1X, ball2X);
                float ball1Y = mUsImgVList[0].roiView.GetBallY(1);
                float ball2Y = mUsImgVList[0].roiView.GetBallY(2);
                float maxY = Math.Max(ball1Y, ball2Y);
                mUsImgVList[0].usLineView.SetROIBoundary(
                    minX, maxX, minY, maxY);
            }
            else {
                mUsImgVList[0].usLineView.SetFirstMiddleR(
                    mUsImgVList[0].roiView.GetRoiMidR());
                mUsImgVList[0].usLineView.SetFirstMiddleX(
                    mUsImgVList[0].roiView.GetRoiCenterX());
                mUsImgVList[0].usLineView.SetFirstMiddleY(
                    mUsImgVList[0].roiView.GetRoiCenterY());
            }
            mUsImgVList[0].StartUsLine(Listner.EnumMode.MODE_PW);
        }

        /// <summary>
        /// PD has no direct path from B: it switches to C first and sets isPDmode, so that the C
        /// panel update goes on to PD. From C it switches directly. From any other mode only
        /// loading, the state reset and the overlay changes happen.
        /// </summary>
        private void button_PD_Click(object sender, EventArgs e) {
            ShowLoading();
            nIsPWmode = 0;
            mUsImgVList[0].OpenRoi();
            mUsImgVList[0].StopUsLine();
            if (LibManager.libGetMode() == Listner.EnumMode.MODE_B) {
                LibManager.libSwitchToCMode();
                isPDmode = true;
            }
            else if (LibManager.libGetMode() == Listner.EnumMode.MODE_C) {
                LibManager.libSwitchToPDMode();
            }
        }

        /// <summary>
        /// The toggle is keyed on the button text. "Enter" moves to state 2, commits the gate and
        /// switches the library to PW, with bIsDuplex passed through. "Exit" returns to state 1 and
        /// color mode.
        /// </summary>
        private void button_PW_Enter_Click(object sender, EventArgs e) {
            if (button_PW_Enter.Text.Contains("Enter")) {
                button_PW_Enter.Text = "Exit";
                nIsPWmode = 2;

                float pwGateAngle = LibManager.libLelGetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_GATE_ANGLE_PW);
                float pwGateNum = LibManager.libLelGetParam((int)Listner.EnumMode.MODE_PW, (int)Listner.ParamId.PARAM_GATE_NUM_PW);
                // Copies the nine values of the current transform matrix into matrixValues for the
                // touch event below.
                for (int i = 0; i < 9; i++)
                {
                    this.matrixValues[i] = Utils.Matrix.getValues(i);
                }
                // A synthetic left-button up at (0,0) is sent to the line view with that matrix,
                // so the line view handles a release, as after a drag, before the mode switch.
                MouseEventArgs motionEvent = new MouseEventArgs(MouseButtons.Left, 0, 0, 0, 0);
                mUsImgVList[0].usLineView.OnTouchEvent(motionEvent, Constant.AppConstant.MotionEvent.Up, matrixValues);
                LibManager.libSwitchToPWMode(bIsDuplex);
                
            }
            else if (button_PW_Enter.Text.Contains("Exit")) {
                nIsPWmode = 1;
                button_PW_Enter.Text = "Enter";
                LibManager.libSwitchToCMode();
            }
        }

        /// <summary>
        /// Lets callers freeze or unfreeze to a fixed state instead of toggling. With isForceSet
        /// true, isForceFreeze becomes the target, and button_Freeze_Click consumes and clears both
        /// flags.
        /// </summary>
        public void button_Freeze_Param_Set_Click(
            object sender, EventArgs e, bool isForceSet, bool isForceFreeze) {
            bIsForceFreezeSet = isForceSet;
            if (bIsForceFreezeSet) {
                bIsForceFreeze = isForceFreeze;
            }
            button_Freeze_Click(sender, e);
        }

        /// <summary>
        /// Toggles between frozen and live, or goes to the forced state. Going frozen stops
        /// scanning, waits for frames to settle for B/C/PD and shows the cine frame; going live
        /// restarts scanning and clears measurements, annotations and AI results.
        /// </summary>
        public void button_Freeze_Click(object sender, EventArgs e) {
            if (bIsFreeze == false) {
                // In bladder dual layout, a freeze from live is intercepted: the second-image save
                // view is shown and nothing else changes.
                if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_BLADDER_DUAL) {
                    mBladderMeasSave2ndImage.Show();
                    mBladderMeasSave2ndImage.BringToFront();
                    return;
                }
            }
            // The force flags are cleared right after use, so the next plain click toggles again.
            if (bIsForceFreezeSet) {
                bIsFreeze = bIsForceFreeze;
            }
            else {
                bIsFreeze = !bIsFreeze;
            }
            bIsForceFreezeSet = false;
            bIsForceFreeze = false;

            // Both image views get the new state together with their zoom objects.
            mUsImgVList[0].SetFreezeState(bIsFreeze, mZoomList[0]);
            mUsImgVList[1].SetFreezeState(bIsFreeze, mZoomList[1]);
            if (bIsFreeze) {
                LibManager.StopScan();
                mFreezeLeftView.Show();
                mFreezeLeftView.BringToFront();
                button_Freeze.Text = "Live";
                comboBox_depth.Visible = false;
                pictureBox_screenShot.Visible = false;
                if (LibManager.libGetMode() == Listner.EnumMode.MODE_B ||
                    LibManager.libGetMode() == Listner.EnumMode.MODE_C ||
                    LibManager.libGetMode() == Listner.EnumMode.MODE_PD)
                {
                    // Waits for the incoming-frame counter to settle, checking every 100 ms and
                    // ending after three checks where the counter matched the stored value.
                    // sameCount is not reset on a change, so the matches need not be consecutive.
                    // The counter can change here only if other code updates it while this thread
                    // sleeps.
                    if (bIsFreeze)
                    {
                        imageInCounterFreeze = imageInCounter;

                        int sameCount = 0;
                        while (sameCount < 3)
                        {
                            if (imageInCounterFreeze == imageInCounter)
                            {
                                sameCount++;
                            }
                            else
                            {
                                imageInCounterFreeze = imageInCounter;
                            }

                            Thread.Sleep(100);
                        }
                    }
                    else
                    {
                        imageInCounter = 0;
                        imageInCounterFreeze = 0;
                    }
                    // Shows the current cine-buffer frame of the first view, then hides both
                    // views' BP picture boxes and the bladder measure button while frozen.
                    CineBufShowUltrasoundImage(
                               mUsImgVList[0].GetCurrCinbufferIndex(), true, false, false);
                    mUsImgVList[0].mUsImageFull.pictureBox_BP.Visible = false;
                    mUsImgVList[1].mUsImageFull.pictureBox_BP.Visible = false;
                    pictureBox_bladder_meas.Visible = false;
                }
                // In entered PW with auto-measure on, freezing shows the VFM and diameter labels,
                // starts the PW diameter measurement and fills in the volume data.
                if (nIsPWmode == 2) {
                    if (bAutoMeasurePWmode) {
                        label_RP_VFM.Visible = true;
                        label_RP_VFM_Max.Visible = true;
                        label_RP_Diam.Visible = true;
                        mUsImgVList[0].StartDistancePWDiam();
                        UISetPWVolumeMeasureData();
                    }
                }
                mUsImgVList[0].scanOn = false;
	            
                // The body mark shows on the frozen image only when BodymarkView.isLoadedInFreeze
                // is set; otherwise it is hidden.
                if (BodymarkView.isLoadedInFreeze) {
                    mUsImgVList[0].mUsImageFull.mBodymarkView.SetBitmap("");
                    mUsImgVList[0].mUsImageFull.mBodymarkView.Show();
                }
                else {
                    mUsImgVList[0].mUsImageFull.mBodymarkView.Hide();
                }
            }
            else {
                // Going live restarts scanning and hides the freeze, measure and AI views.
                // Annotations and measurements are cleared, and the AI measure button is reset to
                // its off icon and text.
                LibManager.StartScan();
                mFreezeLeftView.Hide();
                mGeneralMeasureView.Hide();
                mMeasureWindowView.Hide();
                mAIMeasureView.Hide();
                button_Freeze.Text = "Freeze";
                comboBox_depth.Visible = true;
                if (strCurrPresetNameTitle != "Bladder Meas.") {
                    pictureBox_screenShot.Visible = true;
                }
                ClearAnnotate();
                ClearMeasurement();
                showMeasureWindow = false;
                mFreezeLeftView.pictureBox_ai_measure.BackgroundImage = Image.FromFile("Resource/AI/ic_AIMeasure_off.png");
                mFreezeLeftView.label_ai_measure.Text = "AI Measure (OFF)";
                mAIMeasureView.ClearAIMeasure(Listner.AIModeTag.aiMeasureViewItem_none_measure);
                mAIMode.Clear();
                // In entered PW the Enter button reads "Exit", so clicking it leaves PW back to
                // state 1 and color mode.
                if (nIsPWmode == 2) {
                    button_PW_Enter.PerformClick();
                }
                // In B mode, the layout decides which view shows its BP picture box: the first in
                // single, bladder-single and unfolded dual, the second in dual.
                if (LibManager.libGetMode() == Listner.EnumMode.MODE_B) {
                    if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_SINGLE ||
                        mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_BLADDER_SINGLE) {
                        mUsImgVList[0].mUsImageFull.pictureBox_BP.Visible = true;
                        mUsImgVList[1].mUsImageFull.pictureBox_BP.Visible = false;
                    }
                    else if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_DUAL) {
                        mUsImgVList[0].mUsImageFull.pictureBox_BP.Visible = false;
                        mUsImgVList[1].mUsImageFull.pictureBox_BP.Visible = true;
                    }
                    else if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_DUAL_UNFOLD) {
                        mUsImgVList[0].mUsImageFull.pictureBox_BP.Visible = true;
                        mUsImgVList[1].mUsImageFull.pictureBox_BP.Visible = false;
                    }
                    else if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_BLADDER_FREEZE) {
                        // Forcing BLADDER_FREEZE into split_screen_Click advances the cycle to
                        // BLADDER_SINGLE. Both views then have their zoom scrolled to 0, and the
                        // track bar is set to match.
                        split_screen_Click(false, true,
                            UIFeature.ScreenMode.MODE_BLADDER_FREEZE);
                        mUsImgVList[0].mUsImageFull.pictureBox_BP.Visible = true;
                        mUsImgVList[1].mUsImageFull.pictureBox_BP.Visible = false;
                        mZoomList[0].bMouseDownScroll = true;
                        mUsImgVList[0].trackBar_zoom_Scroll(mZoomList[0], 0, mUIFeature);
                        mZoomList[1].bMouseDownScroll = true;
                        mUsImgVList[1].trackBar_zoom_Scroll(mZoomList[1], 0, mUIFeature);
                        trackBar_zoom.Value = 0;
                    }
                }
                else if (LibManager.libGetMode() == Listner.EnumMode.MODE_C) {
                    mUsImgVList[0].mUsImageFull.pictureBox_BP.Visible = true;
                }
                else if (LibManager.libGetMode() == Listner.EnumMode.MODE_PD) {
                    mUsImgVList[0].mUsImageFull.pictureBox_BP.Visible = true;
                }
                mPanelPreset.Hide();
                mUsImgVList[0].scanOn = true;
                mBodymarkSelectView.Hide();
                mBodymarkView.Hide();
                mUsImgVList[0].mUsImageFull.mBodymarkView.Hide();

                // Both bladder layouts bring back the bladder measure button. In the "Bladder
                // Meas." preset, a toast asks for the view to capture next.
                if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_BLADDER_SINGLE ||
		            mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_BLADDER_DUAL) {
                    pictureBox_bladder_meas.Visible = true;
                }
                if (strCurrPresetNameTitle == "Bladder Meas.") {
                    if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_BLADDER_SINGLE) {
                        AddToastLabel("Please capture the image of Transverse view");
                    }
                    else if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_BLADDER_DUAL) {
                        AddToastLabel("Please capture the image of Longitudinal view");
                    }
                }
            }
        }

        /// <summary>
        /// Toggles the gain slider. If it's hidden, it is filled with the steps 0 to 100 and opened
        /// at the current gain of the active mode; if it's shown, it is hidden. isInitial is
        /// cleared on every click and set only after the bar is configured, so it stays false after
        /// a hide.
        /// </summary>
        private void button_Gain_Click(object sender, EventArgs e)
        {
            CSBar.isInitial = false; insertButtonName("button_Gain");


            float mMax_Gain = 100;
            // 101 entries where each index equals its value, e.g. chgVal[37] = 37.
            float[] chgVal = new float[(int)mMax_Gain + 1];
            for (int i = 0; i <= (int)mMax_Gain; i++)
            {
                chgVal[i] = i;
            }
            float getGain = LibManager.libLelGetParam(
                (int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_GAIN);


            if (CSBar.Visible == false)
            {
                CSBar.SetParam("Gain : ", getGain, chgVal, false, "", getGain, 1);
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
        /// Advances the layout one step without forcing, then refreshes the AI-related UI.
        /// </summary>
        private void pictureBox_split_screen_Click(object sender, EventArgs e) {
            split_screen_Click(false, false,
                mUIFeature.GetScreenMode());
            UIShowForAI();
        }

        /// <summary>
        /// With isUnfoldControl false, the layout moves one step: SINGLE→DUAL, DUAL or
        /// DUAL_UNFOLD→SINGLE, BLADDER_FREEZE→BLADDER_SINGLE, BLADDER_SINGLE→BLADDER_DUAL,
        /// BLADDER_DUAL→BLADDER_FREEZE, and anything else→SINGLE. isForceSet sets the starting mode
        /// first, so forcing X lands on the mode after X. It dereferences mUIFeature before the
        /// null check.
        /// </summary>
        private void split_screen_Click(bool isUnfoldControl, bool isForceSet,
            UIFeature.ScreenMode forceScrMode) {
            if (isForceSet) {
                this.mUIFeature.SetScreenMode(forceScrMode);
            }
            if (isUnfoldControl == false) {
                if (mUIFeature == null) {
                    return;
                }
                isScreenModeClicked = true;
                if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_SINGLE) {
                    this.mUIFeature.SetScreenMode(UIFeature.ScreenMode.MODE_DUAL);
                    UIOnModeSwitched();
                }
                else if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_DUAL
                    || mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_DUAL_UNFOLD) {
                    // Leaving dual clears the copied/loaded second-screen flags and redraws the
                    // image, so the single layout doesn't keep that content.
                    if (UsImageView.isCopiedToSplit2Screen
                        || UsImageView.isLoadedToSplit2Screen) {
                        UsImageView.isCopiedToSplit2Screen = false;
                        UsImageView.isLoadedToSplit2Screen = false;
                        ShowUltraSoundImage(false, true, false, false, true, false, false, false);
                    }
                    this.mUIFeature.SetScreenMode(UIFeature.ScreenMode.MODE_SINGLE);
                    UIOnModeSwitched();
                }
                else if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_BLADDER_FREEZE) {
                    this.mUIFeature.SetScreenMode(UIFeature.ScreenMode.MODE_BLADDER_SINGLE);
                    UIOnModeSwitched();
                }
                else if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_BLADDER_SINGLE) {
                    this.mUIFeature.SetScreenMode(UIFeature.ScreenMode.MODE_BLADDER_DUAL);
                    UIOnModeSwitched();
                    mUsImgVList[1].SetUsImgType("BLADDER");
                }
                else if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_BLADDER_DUAL) {
                    this.mUIFeature.SetScreenMode(UIFeature.ScreenMode.MODE_BLADDER_FREEZE);
                    UIOnModeSwitched();
                    // Entering BLADDER_FREEZE also forces a freeze. The bladder-dual intercept in
                    // button_Freeze_Click doesn't apply, since the mode has already changed.
                    button_Freeze_Param_Set_Click(null, null, true, true);
                }
                else {
                    // This fallback sets SINGLE without calling UIOnModeSwitched.
                    this.mUIFeature.SetScreenMode(UIFeature.ScreenMode.MODE_SINGLE);
                }
                // Any layout but dual leaves the unfolded state behind; dual keeps it, so that the
                // return from review into the unfolded layout unfolds again.
                if (mUIFeature.GetScreenMode() != UIFeature.ScreenMode.MODE_DUAL) {
                    UsImageView.isDualScrUnfolded = false;
                }

                // The icon shows the layout the next click leads to, e.g. single shows the dual
                // icon. Images load from paths relative to the working directory on every call.
                if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_SINGLE) {
                    pictureBox_split_screen.BackgroundImage = Image.FromFile("Resource/icon - Dual.png");
                }
                else if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_DUAL) {
                    pictureBox_split_screen.BackgroundImage = Image.FromFile("Resource/icon - Single.png");
                }
                else if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_BLADDER_SINGLE) {
                    pictureBox_bladder_meas.BackgroundImage = Image.FromFile("Resource/Bladder Meas/btn_screenshotForBladder1_0.png");
                }
                else if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_BLADDER_DUAL) {
                    pictureBox_bladder_meas.BackgroundImage = Image.FromFile("Resource/Bladder Meas/btn_screenshotForBladder2_0.png");
                }
                else if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_BLADDER_FREEZE) {
                    pictureBox_bladder_meas.BackgroundImage = Image.FromFile("Resource/Bladder Meas/btn_screenshotForBladder2_0.png");
                }
                // After any layout change, the images are reset and both views update their screen
                // state. isScreenModeClicked stays true until these calls finish.
                ResetUsImage(false, true);
                mUsImgVList[0].SetScreenState();
                mUsImgVList[1].SetScreenState();
                isScreenModeClicked = false;
            }
            else {
                if (mUIFeature == null) {
                    return;
                }
                isScreenModeClicked = true;
                // Unfold control returns to dual and restores the unfolded form if
                // isDualScrUnfolded was kept.
                if (UsImageView.isDualScrUnfolded == true) {
                    mUIFeature.SetScreenMode(UIFeature.ScreenMode.MODE_DUAL_UNFOLD);
                    UIOnModeSwitched();
                }
                else {
                    mUIFeature.SetScreenMode(UIFeature.ScreenMode.MODE_DUAL);
                    UIOnModeSwitched();
                }
                ResetUsImage(false, true);
                mUsImgVList[0].SetScreenState();
                mUsImgVList[1].SetScreenState();
                isScreenModeClicked = false;
            }

        }

        /// <summary>
        /// Sends a new depth to B mode only when the combo text differs from the library value's
        /// string form, and updates the depth label with " cm". For example, library 8 and text
        /// "12" set 12 and show "12 cm". Text "8.0" against 8 also counts as a difference.
        /// float.Parse uses the current culture.
        /// </summary>
        private void comboBox_depth_SelectedIndexChanged(object sender, EventArgs e)
        {
            float depth = LibManager.libLelGetParam((int)Listner.EnumMode.MODE_B, (int)Listner.ParamId.PARAM_DEPTH);
            if (depth.ToString() == comboBox_depth.Text)
            {

            }
            else
            {
                LibManager.LelSetParam((int)Listner.EnumMode.MODE_B, (int)Listner.ParamId.PARAM_DEPTH, float.Parse(comboBox_depth.Text), 0);
                label_RP_Depth.Text = comboBox_depth.Text + " cm";
            }
         }
    }
}
