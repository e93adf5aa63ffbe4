/*
 * Turns flags raised by the scanning library into UI updates on each tick of timer_loop, and
 * redraws the battery and temperature icons on a one-second timer. Native frame buffers are copied
 * into GDI+ bitmaps and handed to the image views in mUsImgVList, where index 0 is the main view,
 * 1 the second split view, 4 the M-mode view and 5 the PW view. When a probe connects,
 * applyLelDefaultSetting picks default setting and preset ids from the probe type and applies them
 * through setProbeByPresetID. ShowLoading and CloseLoading pair up around long parameter changes,
 * and their mouse-hook timer closes the overlay if no completion flag arrives first.
 */
using System;
using System.Windows.Forms;

using System.Runtime.InteropServices;

using System.Drawing.Imaging;


using Probe_API.CustomView;

using System.Drawing;

using Probe_API.Utils;

namespace Probe_API
{
	public partial class MainActivity2 : Form, UsImageView.CommonCallback
	{
		/// <summary>
		/// Each notification flag is cleared before its handler acts, so a raised flag is handled
		/// once. The handlers run in a fixed order within one tick: connection, scan stop, scan
		/// start, preset, mode switch, raw image, PW image, then parameter updates.
		/// </summary>
		private void timer_loop_Tick(object sender, System.EventArgs e)
		{
			if (CSBar.Visible)
			{
				// Hides the seek bar once focus is on neither the bar nor the button recorded by
				// insertButtonName.
				if (ActiveControl.Name != "ControlSeekBar" && ActiveControl.Name != btn_Name)
				{
					CSBar.Visible = false;
				}
			}
			
			if (bOnConnectionSuccessNotification)
			{
				bOnConnectionSuccessNotification = false;
				// After a connection the probe's default preset is applied, which in turn raises
				// the preset flag handled below.
				applyLelDefaultSetting();
			}
			
			if (bOnScanStoppedNotification)
			{
				bOnScanStoppedNotification = false;
				mUsImgVList.ForEach(usImgV => { usImgV.OnScanStopped(); });
				// After a stop in PW mode, the PW view is made draggable and redrawn from the
				// paused envelope data if bPause_on is set.
				if (LibManager.libGetMode() == Listner.EnumMode.MODE_PW)
				{
					mUsImgVList[5].EnablePWDrag();
					ShowPWmodeImage(bPause_on);
				}

				AddToastLabel("Scan Stopped");
			}

			if (bOnScanStartedNotification)
			{
				bOnScanStartedNotification = false;
				mUsImgVList.ForEach(usImgV => { usImgV.OnScanStarted(); });
				// Bladder screens drive their own prompts, so the generic "Scan Started" toast is
				// suppressed there.
				if (mUIFeature.GetScreenMode() != UIFeature.ScreenMode.MODE_BLADDER_SINGLE && mUIFeature.GetScreenMode() != UIFeature.ScreenMode.MODE_BLADDER_DUAL)
				{
					AddToastLabel("Scan Started");
				}
			}
			
			if (bOnPresetApplyNotification)
			{
				// Order matters: the loading overlay closes first, then ROI, TGC and body marks
				// are reset for the new preset, the split layout is rebuilt, and the scan restarts
				// only as the last step.
				CloseLoading();
				bOnPresetApplyNotification = false;
				mUsImgVList[0].isPhaseArrayMirrorOn = true;
				Console.WriteLine("roiView bOnPresetApplyNotification  libGetRPx:" + LibManager.libGetRPx() + ",libGetOriginXPx:" + LibManager.libGetOriginXPx() + ",libGetOriginYPx:" + LibManager.libGetOriginYPx());
				
				mUsImgVList[0].IsCarotidROI(mUIFeature.isCarotid());
				mUsImgVList[0].StartRoi();
				TgcView.updateTgcArray();
				mBodymarkView.Reset();
				mUsImgVList[0].mUsImageFull.mBodymarkView.Reset();
				mUsImgVList[1].SetUsImgType("");
				
				GetProbeProperties();
				// The "Bladder Meas." preset forces the bladder-freeze layout whatever the current
				// screen mode. Otherwise dual modes keep their layout, bladder-single falls back
				// to dual, and every other mode just refreshes the mode UI.
				if (strCurrPresetNameTitle == "Bladder Meas.")
				{
					split_screen_Click(false, true, UIFeature.ScreenMode.MODE_BLADDER_FREEZE);
				}
				else
				{
				
					if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_DUAL)
						split_screen_Click(false, false, mUIFeature.GetScreenMode());
					else if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_DUAL_UNFOLD)
						split_screen_Click(false, false, mUIFeature.GetScreenMode());
					else if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_BLADDER_SINGLE)
						split_screen_Click(false, true, UIFeature.ScreenMode.MODE_DUAL);
					else
						UIOnModeSwitched();
				}
				
				// The screen mode read here is the one left by split_screen_Click above. The toast
				// tells the user which bladder view to capture next.
				if (strCurrPresetNameTitle == "Bladder Meas.")
				{
					if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_BLADDER_SINGLE)
					{
						AddToastLabel("Please capture the image of Transverse view");
					}
					else if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_BLADDER_DUAL)
					{
						AddToastLabel("Please capture the image of Longitudinal view");
					}
				
				}
				LibManager.libStartScan();
			}
			
			if (bOnModeSwitchedNotification)
			{
				bOnModeSwitchedNotification = false;
				// The PW measure timer is stopped on every switch and restarted only when the new
				// mode is PW.
				timer_PW_Measure.Stop();
				ResetUsImage(false, false);
				mUsImgVList.ForEach(usImgV => { usImgV.InitializeParamForUSMode((int)LibManager.GetMode()); });
				// B, C, PD and unknown modes share the main view, so the M (4) and PW (5) views
				// are pushed behind it. M and PW bring their own view forward instead.
				if (LibManager.libGetMode() == Listner.EnumMode.MODE_B || LibManager.libGetMode() == Listner.EnumMode.MODE_UNKNOWN || LibManager.libGetMode() == Listner.EnumMode.MODE_C || LibManager.libGetMode() == Listner.EnumMode.MODE_PD)
				{
					mUsImgVList[0].BringToFront();
					mUsImgVList[4].SendToBack();
					mUsImgVList[5].SendToBack();
				}
				else if (LibManager.libGetMode() == Listner.EnumMode.MODE_M)
				{
					mUsImgVList[4].BringToFront();
				}
				else if (LibManager.libGetMode() == Listner.EnumMode.MODE_PW)
				{
					mUsImgVList[5].BringToFront();
					timer_PW_Measure.Start();
				}
				UIOnModeSwitched();
				
				// A preset deferred until the switch completes is applied once here, and the flag
				// is cleared first so it is not reapplied.
				if (bApplyPresetIfBmodeSwitched == true)
				{
					bApplyPresetIfBmodeSwitched = false;
					setProbeByPresetID(nCurrSetId);
				}
			}
			
			if (bOnNewRawImageReadyNotification)
			{
				imageInCounter++;
				bOnNewRawImageReadyNotification = false;
				// The first frame always resets the views. Later frames reset them (second
				// argument true) only when the size in the _tmp fields differs from the size drawn
				// last. For example, 640x480 followed by 800x600 triggers a reset before drawing.
				if (bFirst_B_img_come_in == false)
				{
					ResetUsImage(false, false);
					bFirst_B_img_come_in = true;
				}
				else if (nDisplayBufferWidth != nDisplayBufferWidth_tmp || nDisplayBufferHeight != nDisplayBufferHeight_tmp)
				{
					ResetUsImage(false, true);
				}
				nDisplayBufferWidth = nDisplayBufferWidth_tmp;
				nDisplayBufferHeight = nDisplayBufferHeight_tmp;

				// While frozen, new frames still update the stored size but are not drawn.
				if (bIsFreeze == false)
					ShowUltraSoundImage(bIsDuplex, false, false, false, false, false, false, false);
			}

			if (bOnNewPWImageReadyNotification)
			{
				bOnNewPWImageReadyNotification = false;
				// This return leaves the tick early outside PW mode, so the handlers below wait
				// until the next tick.
				if (LibManager.libGetMode() != Listner.EnumMode.MODE_PW)
					return;
				ShowUltraSoundImage(bIsDuplex, false, false, false, false, false, false, false);//it will trigger UI render by  mUsImgVList[5].
			}
			
			if (bOnDepthSetNotification)
			{
				bOnDepthSetNotification = false;

				Listner.EnumMode enMode = LibManager.libGetMode();
				// Only color and power Doppler have a ROI that depends on depth.
				if (enMode == Listner.EnumMode.MODE_C || enMode == Listner.EnumMode.MODE_PD)
				{
					mUsImgVList[0].UpdateRoi();
				}
				
				// Moving focus to the freeze button pulls it away from any depth control that had
				// focus.
				button_Freeze.Focus();
			}
			
			if (bOnColorAngleSetNotification)
			{
				bOnColorAngleSetNotification = false;
				if (mUsImgVList[0] != null)
				{
					mUsImgVList[0].UpdateRoi();
					if (LibManager.libGetMode() == Listner.EnumMode.MODE_PW)
					{
						mUsImgVList[0].UpdateUsLineGateRatio();
					}
				}
			}

			if (bOnThihSetNotification)
			{
				bOnThihSetNotification = false;
				// With harmonic focus the label shows twice the stored frequency, e.g. a stored
				// 3.5 displays "H 7", while the library value is left unchanged.
				if (LibManager.libLelGetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_FOCUS_BMODE) == (int)Listner.EnumMethod.HarmonicFocus)
				{
					label_RP_Freq.Text = "H " + (2.0f * LibManager.libLelGetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_FREQ)).ToString();//It's only for UI displaying. remain same setting value for back-end algorithm
				}
				else
				{
					label_RP_Freq.Text = LibManager.libLelGetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.PARAM_FREQ).ToString();
				}								
				CloseLoading();
			}
			
			if (bOnSpatialCompoundSetNotification)
			{
				bOnSpatialCompoundSetNotification = false;
				CloseLoading();
			}
			
			if (bOnMultiFocusSetNotification)
			{
				bOnMultiFocusSetNotification = false;
				// The multi-focus point is always read from B-mode parameters, whatever the active
				// mode.
				mUsImgVList[0].SetMultiFocusPointPercentage((int)LibManager.libLelGetParam((int)Listner.EnumMode.MODE_B, (int)Listner.ParamId.PARAM_MULTI_FOCUS_POINT));
				CloseLoading();
			}
			
			if (bOnMultiFocusPointSetNotification)
			{
				bOnMultiFocusPointSetNotification = false;
				CloseLoading();
			}

			if (bOnFreezeButtonPressedNotification)
			{
				bOnFreezeButtonPressedNotification = false;
				button_Freeze.PerformClick();
			}

			if (bOnGsensorReceiveNotification)
			{
				bOnGsensorReceiveNotification = false;
				// nGsensorFreeze 2 arms the auto-freeze timer and 1 disarms it. Other values leave
				// the timer as it is.
				if (nGsensorFreeze == 2)
				{
					int freezeTimer = (int)LibManager.libLelGetParam((int)LibManager.libGetMode(), (int)Listner.ParamId.SYS_FREEZE_TIMER);

					if (freezeTimer != 0 && !bIsFreeze)
					{
						// Example: a freeze timer value of 30 gives an interval of (30 - 21) *
						// 1000 = 9000 ms.
						timer_Gsensor_freeze.Interval = (freezeTimer - 21) * 1000;//Only next loop of gsensor check time area
						timer_Gsensor_freeze.Enabled = true;
					}
				}
				else if (nGsensorFreeze == 1)
				{
					timer_Gsensor_freeze.Enabled = false;
				}
			}
		}

		/// <summary>
		/// A value of -1 returns at once, so that tick also skips the temperature refresh.
		/// </summary>
		private void timer_loop_1s_Tick(object sender, System.EventArgs e)
		{
			//pictureBox_battery
			int nBatteryLevel = (int)LibManager.libGetBatteryLevel();
			// The unmodified reading is kept for the engineering-mode label, so a charging reading
			// such as 475 displays as "475%".
			int orignBatteryLevel = nBatteryLevel;
			if (nBatteryLevel == -1)
			{
				//no change
				return;
			}
			else if (nBatteryLevel >= 400)//0x*1**. Charging
			{
				// Example: 475 becomes 75, which is not above 75 but is above 50, so the 75
				// charging icon is shown.
				nBatteryLevel = nBatteryLevel - 400;
				
				pictureBox_Battery.BackgroundImage?.Dispose();
				if (nBatteryLevel > 75)
					pictureBox_Battery.BackgroundImage = Image.FromFile("Resource/icon_battery_100_charging.png");
				else if (nBatteryLevel > 50)
					pictureBox_Battery.BackgroundImage = Image.FromFile("Resource/icon_battery_75_charging.png");
				else if (nBatteryLevel > 25)
					pictureBox_Battery.BackgroundImage = Image.FromFile("Resource/icon_battery_50_charging.png");
				else if (nBatteryLevel > 0)
					pictureBox_Battery.BackgroundImage = Image.FromFile("Resource/icon_battery_25_charging.png");
				else
					pictureBox_Battery.BackgroundImage = Image.FromFile("Resource/icon_battery_0_charging.png");
			}
			else
			{
				// Readings from 200 to 399 drop the 200 offset and use the non-charging icons, but
				// leave the low-voltage flags untouched.
				if (nBatteryLevel >= 200)
				{
					nBatteryLevel = nBatteryLevel - 200;
				}
				else
				{
					//0x*0**. NOT Charging
					if (nBatteryLevel <= 3)
					{
					   // Below 200, each low-voltage flag latches while the level is inside its
					   // band and is cleared once the level rises above that band. Example: level
					   // 8 sets batteryLowVoltage_10 and clears batteryLowVoltage_3. Level 20
					   // clears all three.
					   if (batteryLowVoltage_3 == false)
					   {
							batteryLowVoltage_3 = true;
					   }
					}
					else if (nBatteryLevel <= 10)
					{
					    if (batteryLowVoltage_10 == false)
					    {
							batteryLowVoltage_10 = true;
					    }					
					}
					else if (nBatteryLevel <= 15)
					{
					    if (batteryLowVoltage_15 == false)
					    {
							batteryLowVoltage_15 = true;
					    }
					}
					
					if (nBatteryLevel > 15)
					{
						batteryLowVoltage_15 = false;
						batteryLowVoltage_10 = false;
						batteryLowVoltage_3 = false;
					}
					else if (nBatteryLevel > 10)
					{
						batteryLowVoltage_10 = false;
						batteryLowVoltage_3 = false;
					}
					else if (nBatteryLevel > 3)
					{
						batteryLowVoltage_3 = false;
					}
				}

				// The previous image is disposed before Image.FromFile replaces it, since every
				// tick loads a fresh copy.
				pictureBox_Battery.BackgroundImage?.Dispose();
				if (nBatteryLevel > 75)
					pictureBox_Battery.BackgroundImage = Image.FromFile("Resource/icon_battery_100.png");
				else if (nBatteryLevel > 50)
					pictureBox_Battery.BackgroundImage = Image.FromFile("Resource/icon_battery_75.png");
				else if (nBatteryLevel > 25)
					pictureBox_Battery.BackgroundImage = Image.FromFile("Resource/icon_battery_50.png");
				else if (nBatteryLevel > 0)
					pictureBox_Battery.BackgroundImage = Image.FromFile("Resource/icon_battery_25.png");
				else
					pictureBox_Battery.BackgroundImage = Image.FromFile("Resource/icon_battery_0.png");
			}

			if (bEngMode == true)
			{
				label_battery_level.Visible = true;
				label_battery_level.Text = orignBatteryLevel.ToString() + "%";
			}
			else
			{
				label_battery_level.Visible = false;
			}

			//pictureBox_temperature
			int nTemperature = (int)LibManager.libGetTemperature();

			// Icon bands are below 40, 40–49, 50–59 and 60 or more, matching the °C shown in the
			// engineering label.
			pictureBox_Temperature.BackgroundImage?.Dispose();
			if (nTemperature < 40)
				pictureBox_Temperature.BackgroundImage = Image.FromFile("Resource/temp_lowest.png");
			else if (nTemperature < 50)
				pictureBox_Temperature.BackgroundImage = Image.FromFile("Resource/temp_low.png");
			else if (nTemperature < 60)
				pictureBox_Temperature.BackgroundImage = Image.FromFile("Resource/temp_high.png");
			else
				pictureBox_Temperature.BackgroundImage = Image.FromFile("Resource/temp_highest.png");

			if (bEngMode == true)
			{
				label_temperature.Visible = true;
				label_temperature.Text = nTemperature.ToString()+"°C";
			}
			else
			{
				label_temperature.Visible = false;
			}
		}

		private void insertButtonName(string buttonName)
		{
			// Records the button whose seek bar may keep focus, so timer_loop_Tick does not hide
			// the bar while that button is active.
			btn_Name = buttonName;
		}

		/// <summary>
		/// This is calling by OnConnected
		/// Let Sys configures itself
		/// </summary>
		private void applyLelDefaultSetting()
		{
			// Each probe type, and for some types the real id, selects a setting id, a preset id
			// and a preset label. The two ids can differ, e.g. the fallback sets 47100 and 4700.
			// Unlisted types fall to the default branch.
			int defaultPresetId = 0;
			int defaultSettingId = 0;
			int probetype = LibManager.GetProbeType();
			switch (probetype)
			{
				case 70:
				    if (LibManager.GetProbeRealId() == 32838) {
				        defaultSettingId = 804600;
				        defaultPresetId = 804600;
				        label_RP_Curr_Preset.Text = "VetMiddle";
				    } else if (LibManager.GetProbeRealId() == 326) {
				        defaultSettingId = 14600;
				        defaultPresetId = 14600;
				        label_RP_Curr_Preset.Text = "Abodomen";
				    }else{
				        defaultSettingId = 46100;
				        defaultPresetId = 4600;
				        label_RP_Curr_Preset.Text = "Abodomen";
				    }
				    break;
				      
				case 87:
				    defaultSettingId = 5700;
				    defaultPresetId = 5700;
				    if (LibManager.GetProbeRealId() == 32855) {
				        defaultSettingId = 805711;
				        defaultPresetId = 805711;
				    }else if (LibManager.GetProbeRealId() == 343){
				        defaultSettingId = 15700;
				        defaultPresetId = 15700;				    
				    }
				    label_RP_Curr_Preset.Text = "Pelvis";
				    break;
				      
				case 71:
				    defaultSettingId = 47100;
				    defaultPresetId = 4700;
				    label_RP_Curr_Preset.Text = "Abodomen";
				    break;
				      
				case 72:
				    defaultSettingId = 4817;
				    defaultPresetId = 4817;
				    label_RP_Curr_Preset.Text = "Carotid";
				    break;
				      
				case 73:
				    if (LibManager.GetProbeRealId() == 32841) {
				        defaultSettingId = 804900;
				        defaultPresetId = 804900;
				        label_RP_Curr_Preset.Text = "Small Canine";
				    }else if (LibManager.GetProbeRealId() == 329){
				        defaultSettingId = 14917;
				        defaultPresetId = 14917;
				        label_RP_Curr_Preset.Text = "Carotid";
				    }else{
				        defaultSettingId = 49117;
				        defaultPresetId = 4917;
				        label_RP_Curr_Preset.Text = "Carotid";
				    }
				    
				    break;
				      
				case 1281:
				    defaultSettingId = 50117;
				    defaultPresetId = 5017;
				    label_RP_Curr_Preset.Text = "Carotid";
				    break;
				      
				case 81:
				    defaultSettingId = 5117;
				    defaultPresetId = 5117;
				    label_RP_Curr_Preset.Text = "Carotid";
				    break;
				      
				case 83:
				    defaultSettingId = 5317;
				    defaultPresetId = 5317;
				    label_RP_Curr_Preset.Text = "Carotid";
				    break;
				      
				case 66:
				    defaultSettingId = 4200;
				    defaultPresetId = 4200;
				    label_RP_Curr_Preset.Text = "Abodomen";
				    if (LibManager.GetProbeRealId() == 32834) {
				        defaultSettingId = 804200;
				        defaultPresetId = 804200;
				        label_RP_Curr_Preset.Text = "Large Canine";
				    }
				    break;
				      
				case 67:
				    defaultSettingId = 4300;
				    defaultPresetId = 4300;
				    label_RP_Curr_Preset.Text = "Abodomen";
				    if (LibManager.GetProbeRealId() == 32835) {
				        defaultSettingId = 804300;
				        defaultPresetId = 804300;
				        label_RP_Curr_Preset.Text = "Large Canine";
				    }else if (LibManager.GetProbeRealId() == 327){
				        defaultSettingId = 14700;
				        defaultPresetId = 14700;
				    }else{
				        defaultSettingId = 43100;
				        defaultPresetId = 4300;
				    }
				    break;
				      
				case 1089:
				    defaultSettingId = 44100;
				    defaultPresetId = 4400;
				    label_RP_Curr_Preset.Text = "Cardiac";
				    break;
				      
				case 69:
				    defaultSettingId = 45104;
				    defaultPresetId = 4504;
				    label_RP_Curr_Preset.Text = "Cardiac";
				    break;
				      
				case 33:
				    defaultSettingId = 2104;
				    defaultPresetId = 2104;
				    label_RP_Curr_Preset.Text = "Cardiac";
				    break;
				      
				case 34:
				    defaultSettingId = 2204;
				    defaultPresetId = 2204;
				    label_RP_Curr_Preset.Text = "Cardiac";
				    break;
				      
				case 35:
				    defaultSettingId = 2304;
				    defaultPresetId = 2304;
				    label_RP_Curr_Preset.Text = "Cardiac";
				    if (LibManager.GetProbeRealId() == 32803)
				    { 
				        defaultSettingId = 802310;
				        defaultPresetId = 802310;
				        label_RP_Curr_Preset.Text = "VetMiddle";
				    } else if (LibManager.GetProbeRealId() == 291)
				    {
				        defaultSettingId = 12304;
				        defaultPresetId = 12304;
				        label_RP_Curr_Preset.Text = "Cardiac";
				    }
				    break;
				      
				default:
				    defaultSettingId = 47100;
				    defaultPresetId = 4700;
				    label_RP_Curr_Preset.Text = "Abodomen";
				    break;
			}
			
			// Only the setting id is applied to the probe. The preset id is stored in mPresetId,
			// and the panel is told the preset by its label text.
			mSettingId = defaultSettingId;
			mPresetId = defaultPresetId;
			strCurrPresetNameTitle = label_RP_Curr_Preset.Text;
			setProbeByPresetID(defaultSettingId);
			mPanelPreset.applyLelDefaultSetting(label_RP_Curr_Preset.Text);
		}

		/// <summary>
		/// New Set preset.	param of setid
		/// Will Apply parameters
		/// </summary>
		/// <param name="setId">set id to be switched</param>
		/// <returns>true</returns>
		private bool setProbeByPresetID(int setId)
		{
			int settingParamsLen = 0;
			// Parameters are applied only when the reconnect status is 0. Any other status leaves
			// the probe as it is, yet the method still returns true.
			int reconnectStatus = (int)LibManager.LelGetParam(0, (int)Listner.ParamId.SYS_APP_STATUS_RECONNECT);
			
			if (reconnectStatus == 0)
			{
				LibManager.GetSettingParamsById(setId, ref settingParamsLen);
				// A fresh 100-element array of zeros is passed along with the set id to apply the
				// parameters for all modes.
				float[] setting_param = new float[100];
				LibManager.libApplyParamsOfModes(0, setId, setting_param);
			}
			
			return true;
		}

		

		private void ShowUltraSoundImage(bool isDuplex, bool isShowTrackerBar, bool isDualModeCopy, bool isDualModeLoad,
			bool isClearSPLIT2, bool isSaveClick, bool isTrackerBarScroll, bool isShowBladderAIResult)
		{
			

			// The B-image bitmap is rebuilt from p_uchDisplayBuffer unless the mode is PW without
			// duplex. Its byte count is width × height × nARGB_size, so the managed buffer must
			// hold at least that many bytes.
			if (LibManager.libGetMode() != Listner.EnumMode.MODE_PW || isDuplex == true)
			{
			
				if (bimage != null)
				{
					// A new bitmap is made on every frame, and the previous one is disposed first.
					bimage.Dispose();
				}
				bimage = new Bitmap(nDisplayBufferWidth, nDisplayBufferHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
				Rectangle rect = new Rectangle(0, 0, nDisplayBufferWidth, nDisplayBufferHeight);
				System.Drawing.Imaging.BitmapData bimgData = bimage.LockBits(rect, System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

				IntPtr pNative = bimgData.Scan0;

				// During fat or IMT measurement, pixels are copied only while the tracker bar is
				// scrolled. Otherwise the AI bitmap is shown instead below.
				if (mAIMode.FAT_MEASURE == true || mAIMode.IMT_MEASURE == true)
				{
					if (isTrackerBarScroll == true)
					{
						Marshal.Copy(p_uchDisplayBuffer, 0, pNative, nDisplayBufferWidth * nDisplayBufferHeight * nARGB_size);
					}
				}
				else
				{
					Marshal.Copy(p_uchDisplayBuffer, 0, pNative, nDisplayBufferWidth * nDisplayBufferHeight * nARGB_size);
				}

				bimage.UnlockBits(bimgData);
			}

			
			// M and PW strips are drawn into their own views after the B image.
			if (LibManager.libGetMode() == Listner.EnumMode.MODE_M)
			{
				ShowMmodeImage();
			}
			else if (LibManager.libGetMode() == Listner.EnumMode.MODE_PW)
			{
				ShowPWmodeImage(bPause_on);
			}

			// The main view shows the AI or bladder-L result image unless the tracker bar is being
			// scrolled, in which case it shows the live frame.
			if (mAIMode.FAT_MEASURE == true || mAIMode.IMT_MEASURE == true)
			{
				if (isTrackerBarScroll == true)
				{
					mUsImgVList[0].SetImageBitmap(bimage, isShowTrackerBar, isSaveClick);
				}
				else
				{
					mUsImgVList[0].SetImageBitmap(bimage_AI, isShowTrackerBar, isSaveClick);
				}
			}
			else if (mAIMode.BLADDER_MEASURE == true)
			{
				if (isTrackerBarScroll == true)
				{
					mUsImgVList[0].SetImageBitmap(bimage, isShowTrackerBar, isSaveClick);
				}
				else
				{
					mUsImgVList[0].SetImageBitmap(bimage_bladder_L, isShowTrackerBar, isSaveClick);
				}
			}
			else
			{
				mUsImgVList[0].SetImageBitmap(bimage, isShowTrackerBar, isSaveClick);
			}

			if (isClearSPLIT2)
			{
				// Clearing sets the second view to a null bitmap.
				if (bimage_dual != null)
				{
					bimage_dual.Dispose();
				}
				bimage_dual = null;
				mUsImgVList[1].SetImageBitmap(bimage_dual, true, isSaveClick);
			}
			else
			{
				if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_DUAL)
				{
					if (isDualModeCopy)
					{
						// In dual modes, "copy" clones the current frame into the second view and
						// "load" shows an imported image. Without either flag, the second view
						// keeps what it had.
						bimage_dual = (Bitmap)bimage.Clone();

						mUsImgVList[1].SetImageBitmap(bimage_dual, true, isSaveClick);
					}
					else if (isDualModeLoad)
					{
						mUsImgVList[1].SetImageBitmap(bimage_dual_import, isShowTrackerBar, isSaveClick);
					}
				}
				else if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_DUAL_UNFOLD)
				{
					if (isDualModeCopy)
					{
						bimage_dual = (Bitmap)bimage.Clone();
						
						mUsImgVList[1].SetImageBitmap(bimage_dual, true, isSaveClick);
					}
					else if (isDualModeLoad)
					{
						mUsImgVList[1].SetImageBitmap(bimage_dual_import, isShowTrackerBar, isSaveClick);
					}
				}
				else if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_BLADDER_DUAL)
				{
					if (isDualModeCopy)
					{
						// In bladder dual, the transverse frame is cloned twice: one copy for AI
						// overlays and one kept clean.
						bimage_bladder_T = (Bitmap)bimage.Clone();
						bimage_bladder_T_NO_AI = (Bitmap)bimage.Clone();
						mUsImgVList[1].SetImageBitmap(bimage_bladder_T, true, isSaveClick);
					}
				}
				else if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_BLADDER_FREEZE)
				{
					// In bladder freeze, either both AI result images are shown, or the current
					// frame is cloned into the longitudinal pair, or the clean copies of both
					// views are shown.
					if (isShowBladderAIResult)
					{
						mUsImgVList[1].SetImageBitmap(bimage_bladder_T, true, isSaveClick);
						mUsImgVList[0].SetImageBitmap(bimage_bladder_L, true, isSaveClick);
					}
					else
					{
						if (isDualModeCopy)
						{
							bimage_bladder_L = (Bitmap)bimage.Clone();
							bimage_bladder_L_NO_AI = (Bitmap)bimage.Clone();
							mUsImgVList[0].SetImageBitmap(bimage_bladder_L, true, isSaveClick);
						}
						else
						{
							Console.WriteLine("AI is not shown");
							mUsImgVList[1].SetImageBitmap(bimage_bladder_T_NO_AI, true, isSaveClick);
							mUsImgVList[0].SetImageBitmap(bimage_bladder_L_NO_AI, true, isSaveClick);
						}
					}
				}
			}
			// Counted once per rendered frame.
			fpsCount++;
		}

		private void ShowMmodeImage()
		{
			
			if (Mimage != null)
			{
				Mimage.Dispose();
			}
			// The initial width of 128 is replaced by the library's M-buffer width, while the
			// height stays at 512.
			int nMBufferMax_Width = 128;
			int nMBufferMax_Height = 512;
			
			nMBufferMax_Width = LibManager.libGetMBufferMax() ;
			
			IntPtr intPtrM = LibManager.libGetLineImage();
			// The line image is copied from native memory into the managed buffer first, and then
			// from that buffer into the locked bitmap.
			Marshal.Copy(intPtrM, p_uchDisplayBuffer_M, 0, nMBufferMax_Width * nMBufferMax_Height * nARGB_size);
				
			Mimage = new Bitmap(nMBufferMax_Width, nMBufferMax_Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			Rectangle rect = new Rectangle(0, 0, nMBufferMax_Width, nMBufferMax_Height);
			System.Drawing.Imaging.BitmapData bimgData = Mimage.LockBits(rect, System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

			IntPtr pNative = bimgData.Scan0;

			Marshal.Copy(p_uchDisplayBuffer_M, 0, pNative, nMBufferMax_Width * nMBufferMax_Height * nARGB_size);

			Mimage.UnlockBits(bimgData);
			mUsImgVList[4].SetImageBitmap(Mimage, false, false);
			// The ruler and measure view are refreshed after each new bitmap, so measurements
			// follow the current strip width.
			mUsImgVList[4].DrawRuler(mUIFeature);
			
			mUsImgVList[4].pwMeasureView.SetBitmapBufferWidth(Mimage.Width);
			mUsImgVList[4].pwMeasureView.SetMode(Listner.EnumMode.MODE_M);
		}

		private void ShowPWmodeImage(bool bPause_on)
		{
			
			if (PWimage != null)
			{
				PWimage.Dispose();
			}
			// Width comes from the library, and the height is fixed at 512 rows.
			int nPWBufferMax_Width = 0;
			int nPWBufferMax_Height = 512;
			
			nPWBufferMax_Width = LibManager.libGetPWBufferMax();
			// While paused, pixels come from the PW view's envelope image (auto-envelope selected
			// by bAutoEnvPWmode). Otherwise they come from the live library PW image.
			if (bPause_on == true)
			{
				Marshal.Copy(mUsImgVList[5].GetPWEnvImage(bAutoEnvPWmode), p_uchDisplayBuffer_PW, 0, nPWBufferMax_Width * nPWBufferMax_Height * nARGB_size);
			}
			else
			{
				IntPtr intPtrPW = LibManager.libGetPWImage();
				Marshal.Copy(intPtrPW, p_uchDisplayBuffer_PW, 0, nPWBufferMax_Width * nPWBufferMax_Height * nARGB_size);
			}

			PWimage = new Bitmap(nPWBufferMax_Width,nPWBufferMax_Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			Rectangle rect = new Rectangle(0, 0, nPWBufferMax_Width, nPWBufferMax_Height);
			System.Drawing.Imaging.BitmapData bimgData = PWimage.LockBits(rect, System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

			IntPtr pNative = bimgData.Scan0;

			Marshal.Copy(p_uchDisplayBuffer_PW, 0, pNative, nPWBufferMax_Width * nPWBufferMax_Height * nARGB_size);

			PWimage.UnlockBits(bimgData);
			
			
			if (bPause_on == true)
			{
				// Only paused images may have the front line removed, with arguments 2 and the
				// full height.
				if (mUsImgVList[5].IsNeedRemovePWFrontLine() == true)
				{
					mUsImgVList[5].RemovePWFrontLine(PWimage, 2, nPWBufferMax_Height);
				}
			}
			
			mUsImgVList[5].SetImageBitmap(PWimage, false, false);
			mUsImgVList[5].DrawRuler(mUIFeature);
			mUsImgVList[5].pwMeasureView.SetBitmapBufferWidth(PWimage.Width);
			mUsImgVList[5].pwMeasureView.SetMode(Listner.EnumMode.MODE_PW);
		}

		private void ShowLoading()
		{
			
			// The mouse hook and its timer start only on the transition into loading. Repeat calls
			// only re-show the overlay. When timer_hook_mouse ticks, it calls CloseLoading, which
			// bounds how long the overlay stays up.
			if (isShowLoading == false)
			{
				isShowLoading = true;//true is for MouseHook
				
				MouseHook.Start();
				timer_hook_mouse.Enabled = true;
			}
			pictureBox_loading.Visible = true;
			pictureBox_loading.BringToFront();
			
		}
		private void ShowLoadingNoMouseHook()
		{
			
			if (isShowLoading == false)
			{
				// Sets the same flag as ShowLoading but starts neither the hook nor its timer.
				isShowLoading = true;//true is for MouseHook
			}
			pictureBox_loading.Visible = true;
			pictureBox_loading.BringToFront();
			
		}

		public void CloseLoading()
		{
			
			// Stops the hook and its timer even if only the no-hook variant opened the overlay.
			// The main view's own loading indicator is closed too.
			isShowLoading = false;
			MouseHook.Stop();
			timer_hook_mouse.Enabled = false;
			pictureBox_loading.Visible = false;
			pictureBox_loading.SendToBack();
			mUsImgVList[0].CloseLoading();
		}
		
		public void CloseLoadingNoMouseHook()
		{
			
			// Leaves the mouse hook and its timer running.
			isShowLoading = false;
			pictureBox_loading.Visible = false;
			pictureBox_loading.SendToBack();
			mUsImgVList[0].CloseLoading();
		}
		private void timer_hook_mouse_Tick(object sender, EventArgs e)
		{
			// Closes the overlay when the timer fires, if no completion notification has closed it
			// first.
			CloseLoading();
		}
	}
}
