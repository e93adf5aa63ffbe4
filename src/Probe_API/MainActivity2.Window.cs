/*
 * Sets up and tears down the scanning window of the form. Controls are scaled to the screen
 * resolution, then each panel, overlay and status icon is placed in pixels computed from the
 * form's size and from panels placed earlier. Probe-specific parameters are loaded and window
 * resizing is held to the X:Y ratio. Leaving an exam switches to another form through delay
 * timers. Two static callbacks receive native scan and device events; they only copy frame data
 * and set static flags, which other code reads on its own schedule. InitialLayout reads
 * mUIFeature, and in the SavedExamDetailActivity case InitialParameter leaves it untouched, so in
 * that case an existing instance must already be present.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Management;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Probe_API.Utils;
using Probe_API.Tools;
using Probe_API.Model;
using Probe_API.CustomView;
using Probe_API.CustomView.Bodymark;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Serialization;

namespace Probe_API
{
    public partial class MainActivity2 : Form, UsImageView.CommonCallback
    {
        /// <summary>
        /// Walks the control tree depth first and rescales each control in place. The font comes
        /// from mDictionaryFont keyed by the control's Name, so every visited control needs a
        /// stored base size. Location and size come from its current values multiplied by the X and
        /// Y resolution factors.
        /// </summary>
        public void InitialResize(Control cons)
        {
            foreach (Control c in cons.Controls)
            {
                float newFontSize;
                // The font height in pixels is the stored base size times the vertical factor. For
                // example, a base of 20 with a factor of 0.75 gives 15 px. The style is always set
                // to Bold, whatever the control had before.
                newFontSize = mDictionaryFont[c.Name] * Probe_API.Tools.ScrScaleFactor.GetScrResFactor(ScrScaleFactor.EnumResCtrl.TOP_Y_SCALING); //<=Scale down font Y side
                //Show resized font
                c.Font = new Font(c.Font.FontFamily, newFontSize, FontStyle.Bold, GraphicsUnit.Pixel); 
                // Only the loading picture's size is scaled here. Its location is set later by
                // InitialLayout.
                if (c.Name == "pictureBox_loading")
                    c.Size = new Size((int)(c.Size.Width * ScrScaleFactor.GetScrResFactor(ScrScaleFactor.EnumResCtrl.LEFT_X_SCALING)),
                                      (int)(c.Size.Height * ScrScaleFactor.GetScrResFactor(ScrScaleFactor.EnumResCtrl.TOP_Y_SCALING)));
                else
                {
                    //Top anchors : TL & TR . move coordinates to scale
                    if (c.Anchor == (AnchorStyles.Left | AnchorStyles.Top))
                    {
                        // Only a Left|Top anchor moves the control, for example (100,50) with
                        // factors 0.5 and 0.8 becomes (50,40). Right|Top and Bottom|Left anchors
                        // get only their size scaled, and any other anchor combination is neither
                        // moved nor resized.
                        c.Location = new Point((int)(c.Location.X * ScrScaleFactor.GetScrResFactor(ScrScaleFactor.EnumResCtrl.LEFT_X_SCALING)),
                                               (int)(c.Location.Y * ScrScaleFactor.GetScrResFactor(ScrScaleFactor.EnumResCtrl.TOP_Y_SCALING)));
                        c.Size = new Size((int)(c.Size.Width * ScrScaleFactor.GetScrResFactor(ScrScaleFactor.EnumResCtrl.LEFT_X_SCALING)),
                                          (int)(c.Size.Height * ScrScaleFactor.GetScrResFactor(ScrScaleFactor.EnumResCtrl.TOP_Y_SCALING)));
                    }
                    else if (c.Anchor == (AnchorStyles.Right | AnchorStyles.Top))
                        c.Size = new Size((int)(c.Size.Width * ScrScaleFactor.GetScrResFactor(ScrScaleFactor.EnumResCtrl.LEFT_X_SCALING)),
                                          (int)(c.Size.Height * ScrScaleFactor.GetScrResFactor(ScrScaleFactor.EnumResCtrl.TOP_Y_SCALING)));
                    else if (c.Anchor == (AnchorStyles.Bottom | AnchorStyles.Left))
                        c.Size = new Size((int)(c.Size.Width * ScrScaleFactor.GetScrResFactor(ScrScaleFactor.EnumResCtrl.LEFT_X_SCALING)),
                                          (int)(c.Size.Height * ScrScaleFactor.GetScrResFactor(ScrScaleFactor.EnumResCtrl.TOP_Y_SCALING)));
                }
                // Children are handled after their parent, so their parent-relative coordinates
                // are scaled on top of the parent's new size.
                if (c.Controls.Count > 0)
                {
                    InitialResize(c);
                }
            }
        }

        /// <summary>
        /// Places every overlay in pixels from the current Width and Height. Many positions read
        /// controls placed just before them, so the order of the blocks matters. label_end_exam and
        /// the battery, WiFi and temperature icons are placed twice, and the second placement
        /// further down is the one that stays.
        /// </summary>
        public void InitialLayout(string callingActivityName)
        {
            int locX = 0, locY = 0;

            // The top bar ends 2 px above the modes panel, and later blocks use its height as the
            // top of the working area.
            panel_top_bar.Size = new Size(panel_top_bar.Width, panel_Modes.Location.Y - 2);

            // The right panel takes 10% of the top bar's width, for example 128 px of 1280, and
            // fills the height below the bar. It is anchored to the form's right edge.
            flowLayoutPanel_Right_Panel.Size = new Size((int)(panel_top_bar.Size.Width * 0.1), Height - panel_top_bar.Height);
            locX = Width - flowLayoutPanel_Right_Panel.Width;
            locY = panel_Modes.Location.Y;
            flowLayoutPanel_Right_Panel.Location = new Point(locX, locY);

            locX = 0;
            // The freeze side view starts halfway through the gap between the Freeze button's
            // bottom and the B button's top, offset by the modes panel's Y. For example, Freeze at
            // Y 10 with height 40 and B at 70 gives 50 + 20/2 = 60 plus the panel's Y.
            locY = panel_Modes.Location.Y + button_Freeze.Location.Y + button_Freeze.Height + (button_B.Location.Y - (button_Freeze.Location.Y + button_Freeze.Height)) / 2;
            mFreezeLeftView.Location = new Point(locX, locY);
            mFreezeLeftView.Size = new Size(panel_Modes.Width, Height - locY);
            // The freeze side view starts hidden.
            mFreezeLeftView.Hide();

            locX = panel_Modes.Width;
            locY = panel_Modes.Location.Y;
            mUsImgVList[0].Location = new Point(locX, locY);
            // The main image view fills the column between the modes panel and the right panel,
            // below the top bar.
            mUsImgVList[0].Size = new Size(Width - panel_Modes.Width - flowLayoutPanel_Right_Panel.Width, Height - panel_top_bar.Height);

            locX = panel_Modes.Location.X;
            // The controls panel sits directly under the modes panel and the green line. It keeps
            // its own height but takes the modes panel's width.
            locY = panel_top_bar.Height + panel_Modes.Height + pictureBox_Green_Line.Height;
            flowLayoutPanel_Controls.Location = new Point(locX, locY);
            flowLayoutPanel_Controls.Size = new Size(panel_Modes.Width, flowLayoutPanel_Controls.Height);

            // This first position uses 82.5% of the top bar's width. The block further down
            // replaces it.
            locX = (int)(panel_top_bar.Width * 0.825);
            locY = label_MRN_Top_Title.Location.Y;
            label_end_exam.Location = new Point(locX, locY);

            locX = label_end_exam.Location.X - pictureBox_Battery.Width * 2;
            locY = (panel_top_bar.Height - pictureBox_Battery.Height) / 2;
            pictureBox_Battery.Location = new Point(locX, locY);

            locX = (int)(pictureBox_Battery.Location.X - pictureBox_Battery.Width * 1.1);
            locY = (panel_top_bar.Height - pictureBox_WiFi.Height) / 2;
            pictureBox_WiFi.Location = new Point(locX, locY);

            locX = (int)(pictureBox_WiFi.Location.X - pictureBox_WiFi.Width * 1.1);
            locY = (panel_top_bar.Height - pictureBox_Temperature.Height) / 2;
            pictureBox_Temperature.Location = new Point(locX, locY);

            // The CS bar is centred horizontally over the image view. Its Y is 5/6 of the image
            // height from the top bar's Y, for example 500 px for a 600 px image. It starts
            // hidden.
            locX = mUsImgVList[0].Location.X + (mUsImgVList[0].Width -CSBar.Width) / 2;
            locY = panel_top_bar.Location.Y + (mUsImgVList[0].Height * 5) / 6;
            CSBar.Location = new Point (locX, locY);
            CSBar.Visible = false;

            locX = panel_Modes.Width;
            // The general and window measure views start at 53% of the form height, for example
            // 900 - 423 = 477. Their width is 90% of the image column and their height is one
            // sixth of the form.
            locY = Height - (int)(Height * 0.47);
            mGeneralMeasureView.Location = new Point(locX, locY);
            mGeneralMeasureView.Size = new Size((int)((Width - panel_Modes.Width - flowLayoutPanel_Right_Panel.Width) * 0.9), Height / 6);

            locX = panel_Modes.Width;
            locY = Height - (int)(Height * 0.47);
            mMeasureWindowView.Location = new Point(locX, locY);
            mMeasureWindowView.Size = new Size((int)((Width - panel_Modes.Width - flowLayoutPanel_Right_Panel.Width) * 0.9), Height / 6);

            locX = panel_Modes.Width;
            // The AI measure view sits lower, with its top at 70% of the form height, and has the
            // same size rule.
            locY = Height - (int)(Height * 0.30);
            mAIMeasureView.Location = new Point(locX, locY);
            mAIMeasureView.Size = new Size((int)((Width - panel_Modes.Width - flowLayoutPanel_Right_Panel.Width) * 0.9), Height / 6);
            
            locX = panel_Modes.Width;
            locY = Height - (int)(Height * 0.47);
            mBladderMeasView.Location = new Point(locX, locY);
            // The bladder measure view uses the same top as the general view but only 30% of the
            // image column's width.
            mBladderMeasView.Size = new Size((int)((Width - panel_Modes.Width - flowLayoutPanel_Right_Panel.Width) * 0.3), Height / 6);

            // The image view is brought to front before later overlays call BringToFront, so those
            // overlays stack above it.
            mUsImgVList[0].SetImageBitmap(bimage, false, false);
            mUsImgVList[0].BringToFront();
            mUsImgVList[0].Show();
            // The dual-screen icon is loaded only when the form was not opened from the saved-exam
            // screen.
            if (callingActivityName != "SavedExamDetailActivity")
            {
                pictureBox_split_screen.BackgroundImage = Image.FromFile("Resource/icon - Dual.png");
            }

            // Y: where its Bottom anchor keeps it, 37 px above the client area's bottom as in the
            // Designer (client height 845, combo bottom 808); Mono does not apply that anchor here.
            comboBox_depth.Location = new Point(panel_Modes.Width + (Width - panel_Modes.Width - flowLayoutPanel_Right_Panel.Width) / 20, ClientSize.Height - 37 - comboBox_depth.Height);
            // Brought to front after the image view so the depth selector stays visible over the
            // image.
            comboBox_depth.BringToFront();
            comboBox_depth.Visible = true;

            // Second placement: the end-exam label is 10% of the bar's width and sits flush with
            // its right edge. Each status item then goes immediately left of the previous one by
            // subtracting its own width, vertically centred in the bar.
            label_end_exam.Size = new Size(panel_top_bar.Width / 10, label_end_exam.Height);
            locX = panel_top_bar.Width - label_end_exam.Width;
            locY = label_MRN_Top_Title.Location.Y;
            label_end_exam.Location = new Point(locX, locY);

            locX = label_end_exam.Location.X - label_battery_level.Width;
            locY = (panel_top_bar.Height - label_battery_level.Height) / 2;
            label_battery_level.Location = new Point(locX, locY);

            locX = label_battery_level.Location.X - pictureBox_Battery.Width;
            locY = (panel_top_bar.Height - pictureBox_Battery.Height) / 2;
            pictureBox_Battery.Location = new Point(locX, locY);

            locX = pictureBox_Battery.Location.X - pictureBox_WiFi.Width;
            locY = (panel_top_bar.Height - pictureBox_WiFi.Height) / 2;
            pictureBox_WiFi.Location = new Point(locX, locY);

            locX = pictureBox_WiFi.Location.X - pictureBox_Temperature.Width;
            locY = (panel_top_bar.Height - pictureBox_Temperature.Height) / 2;
            pictureBox_Temperature.Location = new Point(locX, locY);

            locX = pictureBox_Temperature.Location.X - label_temperature.Width;
            locY = (panel_top_bar.Height - label_temperature.Height) / 2;
            label_temperature.Location = new Point(locX, locY);

            locX = label_temperature.Location.X - label_fps.Width;
            locY = (panel_top_bar.Height - label_temperature.Height) / 2;
            label_fps.Location = new Point(locX, locY);
            // The fps and socket-port labels keep their slots in the chain but start hidden.
            label_fps.Visible = false;

            locX = label_fps.Location.X - label_socketPort.Width;
            locY = (panel_top_bar.Height - label_temperature.Height) / 2;
            label_socketPort.Location = new Point(locX, locY);
            label_socketPort.Visible = false;

            // RegRW is right-aligned with the right panel's outer edge, just below the top bar,
            // and starts hidden.
            locX = flowLayoutPanel_Right_Panel.Location.X + flowLayoutPanel_Right_Panel.Size.Width - RegRW.Size.Width;
            locY = panel_top_bar.Location.Y + panel_top_bar.Size.Height;
            RegRW.Location = new Point(locX, locY);
            RegRW.Visible = false;

            // The TGC view must lay itself out first, because its X depends on pictureBox_tgc's
            // resulting width. The left edge ends up 65% of that width in from the form's right
            // edge.
            TgcView.InitialLayout(this.Width, flowLayoutPanel_Right_Panel.Height);
            locX = this.Width - (int)(TgcView.pictureBox_tgc.Width * 0.65);
            locY = flowLayoutPanel_Right_Panel.Location.Y;
            TgcView.Location = new Point(locX, locY);
            TgcView.pictureBox_refresh.Visible = false;
            TgcView.BringToFront();

            locX = 0;
            locY = panel_top_bar.Location.Y + panel_top_bar.Size.Height;
            MenuView.Location = new Point(locX, locY);
            // The menu is Width/6.5 wide, for example 200 px on a 1300 px form, and a quarter of
            // the height tall. It drops down just under the top bar, hidden.
            MenuView.Size = new Size((int)(this.Width / 6.5), this.Height / 4);
            MenuView.InitialLayout();
            MenuView.BringToFront();
            MenuView.Visible = false;

            // The About view is half the bar's width and 90% of the form's height. It is centred
            // horizontally on the top bar and vertically on the form.
            AboutView.Size = new Size(panel_top_bar.Width / 2, (int)(this.Height * 0.9));
            locX = (panel_top_bar.Size.Width - AboutView.Width) / 2;
            locY = (Height - AboutView.Height) / 2;
            AboutView.Location = new Point(locX, locY);
            AboutView.BringToFront();
            AboutView.Visible = false;

            // The preset panel is a square with a side of half the form height, centred on the
            // form.
            mPanelPreset.Size = new Size(Height / 2, Height / 2);
            locX = (Width - mPanelPreset.Width) / 2;
            locY = (Height - mPanelPreset.Height) / 2;
            mPanelPreset.Location = new Point(locX, locY);

            locX = (int)(Width * 0.37);
            locY = (int)(Height * 0.85);
            toastLabel.Location = new Point(locX, locY);

            // The loading indicator is a square 2% of the form width on a side. It is centred in
            // the image column below the top bar.
            pictureBox_loading.Size =  new System.Drawing.Size((int)(this.Width * 0.02), (int)(this.Width * 0.02));
            locX = panel_Modes.Location.X + panel_Modes.Width + (Width - panel_Modes.Width - flowLayoutPanel_Right_Panel.Width - pictureBox_loading.Width) / 2;
            locY = panel_top_bar.Location.Y + panel_top_bar.Height + (Height - panel_top_bar.Height - pictureBox_loading.Height) / 2;
            pictureBox_loading.Location = new Point(locX, locY);

            mBodymarkSelectView.Size = new Size(this.Width / 2, (int)(this.Height * 0.6));
            locX = (this.Width - mBodymarkSelectView.Size.Width) / 2;
            locY = (this.Height - mBodymarkSelectView.Size.Height) / 2;
            mBodymarkSelectView.Location = new Point(locX, locY);
            // Setting and preset ids are reset to 0 before being passed, with the current preset
            // text, to the bodymark selection view's layout.
            mSettingId = 0;
            mPresetId = 0;
            mBodymarkSelectView.InitialLayout(mUIFeature, mSettingId, mPresetId, label_RP_Curr_Preset.Text);

            // The bodymark adjust view is a square 40% of the form height on a side, centred on
            // the form.
            mBodymarkView.Size = new Size((int)(this.Height * 0.4), (int)(this.Height * 0.4));
            locX = (this.Width - mBodymarkView.Size.Width) / 2;
            locY = (this.Height - mBodymarkView.Size.Height) / 2;
            mBodymarkView.Location = new Point(locX, locY);
            mBodymarkView.InitialLayout(BodymarkView.BODYMARK_ADJUST_VIEW);

            mBladderMeasSave2ndImage.Size = new Size((int)(this.Width / 2.5), this.Height / 5);
            mBladderMeasSave2ndImage.Location = new Point((this.Width / 2) - (mBladderMeasSave2ndImage.Width / 2),
                                                          (this.Height / 2) - (mBladderMeasSave2ndImage.Height / 2));

            pictureBox_dual_screen_import_smallImage.Size = new Size((int)(this.Height * 0.8), (int)(this.Height * 0.8));
            pictureBox_dual_screen_import_smallImage.Location = new Point((this.Width / 2) - (pictureBox_dual_screen_import_smallImage.Width / 2),
                                                         (this.Height / 2) - (pictureBox_dual_screen_import_smallImage.Height / 2));
            // Icons load from relative paths, which Image.FromFile resolves against the process's
            // current directory.
            pictureBox_dual_screen_import_smallImage_close.Image = Image.FromFile("Resource/close_icon45_45.png");
            pictureBox_dual_screen_import_smallImage_close.Size = new Size((int)(this.Height * 0.06), (int)(this.Height * 0.06));
            // The close icon's coordinates come from the import picture's size, which puts it at
            // that picture's top-right corner.
            pictureBox_dual_screen_import_smallImage_close.Location = new Point(pictureBox_dual_screen_import_smallImage.Width - pictureBox_dual_screen_import_smallImage_close.Width, 0);

            pictureBox_dual_screen_import_smallImage_confirm.Image = Image.FromFile("Resource/ic_done_black.png");
            pictureBox_dual_screen_import_smallImage_confirm.Size = new Size((int)(this.Height * 0.08), (int)(this.Height * 0.08));
            // The confirm icon is centred horizontally at 85% of the import picture's height.
            pictureBox_dual_screen_import_smallImage_confirm.Location = new Point((pictureBox_dual_screen_import_smallImage.Width / 2) - (pictureBox_dual_screen_import_smallImage_confirm.Width /2),
                                                                                   (int)(pictureBox_dual_screen_import_smallImage.Height * 0.85));

            // Mode-dependent controls are updated only after every position above has been set.
            UIOnModeSwitched();

            // When returning from the saved-exam screen, split_screen_Click is called with a
            // target mode chosen from the current one. Dual goes to single, dual unfold goes to
            // single then back, bladder dual goes to bladder single, and both bladder single and
            // bladder freeze go to bladder freeze. Any other mode goes to dual.
            if (callingActivityName == "SavedExamDetailActivity")
            {
                if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_DUAL)
                    split_screen_Click(false, true, UIFeature.ScreenMode.MODE_SINGLE);
                else if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_DUAL_UNFOLD)
                {
                    split_screen_Click(false, true, UIFeature.ScreenMode.MODE_SINGLE);
                    // GetScreenMode is read again here, after the first call has returned, so this
                    // call passes whatever mode that call left.
                    split_screen_Click(true, false, mUIFeature.GetScreenMode());
                }
                else if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_BLADDER_SINGLE)
                    split_screen_Click(false, true, UIFeature.ScreenMode.MODE_BLADDER_FREEZE);
                else if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_BLADDER_DUAL)
                    split_screen_Click(false, true, UIFeature.ScreenMode.MODE_BLADDER_SINGLE);
                else if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_BLADDER_FREEZE)
                    split_screen_Click(false, true, UIFeature.ScreenMode.MODE_BLADDER_FREEZE);
                else
                    split_screen_Click(false, true, UIFeature.ScreenMode.MODE_DUAL);
            }
            // The loading indicator is shown as the last layout step, once it has been positioned.
            ShowLoading();
        }

        /// <summary>
        /// On the saved-exam path, the current UIFeature, title and frame-rate settings are all
        /// kept. Any other caller disposes the previous UIFeature and rebuilds state for the
        /// connected probe.
        /// </summary>
        public void InitialParameter(string callingActivityName)
        {
            if (callingActivityName == "SavedExamDetailActivity")
            {
                //do nothing.
            }
            else
            {
                if(mUIFeature != null)
                {
                    mUIFeature.Dispose();
                }
                //Initial UIFeature
                mUIFeature = new UIFeature(LibManager.libGetProbeRealId());
                //Initial Form Name
                label_MRN_Top_Title.Text = DeviceConnActivity.curPM.get_MRN();

                // Cleared so the first B-mode image received after this point is treated as the
                // first one again.
                bFirst_B_img_come_in = false;

                //initial FrameRate of Bmode
                frameRateBmodeArray_len = 3;
                // Only three B-mode frame rates are allowed: 15/20/25 for phased-array probes,
                // otherwise 8/12/15.
                if (mUIFeature.isPhaseArray())
                { 
                    frameRateBmodeArray[0] = 15f;
                    frameRateBmodeArray[1] = 20f;
                    frameRateBmodeArray[2] = 25f;
                }
                else
                {
                    frameRateBmodeArray[0] = 8f;
                    frameRateBmodeArray[1] = 12f;
                    frameRateBmodeArray[2] = 15f;
                }
                frameRateBmode = LibManager.libLelGetParam((int)Listner.EnumMode.MODE_B, (int)Listner.ParamId.PARAM_FRAME_RATE);
                // Exact float comparison against the three allowed rates. Any other value reported
                // by the library is replaced by the highest allowed rate and written back, so a
                // linear probe reporting 10 is set to 15.
                if(frameRateBmode != frameRateBmodeArray[0]
                    && frameRateBmode != frameRateBmodeArray[1]
                    && frameRateBmode != frameRateBmodeArray[2])
                {
                    frameRateBmode = frameRateBmodeArray[2];
                    LibManager.libLelSetParam((int)Listner.EnumMode.MODE_B, (int)Listner.ParamId.PARAM_FRAME_RATE, frameRateBmode, 0);
                }
                //initial mPanelPreset
                mPanelPreset.InitPresetInfo(LibManager.libGetProbeRealId());

                //Probe feature validation
                float[] features = new float[32];
                int nCount = 0;
                // The library fills features and sets nCount. Each entry exactly equal to 1
                // enables the feature at that index. bFeatureEnable entries at or beyond nCount
                // keep their previous values.
                LibManager.libLelGetParamArray(-1, (int)Listner.ParamId.SYS_FEATURE_TYPE_ARRAY, features, ref nCount);
                for (int idx = 0; idx < nCount; idx++)
                {
                    bFeatureEnable[idx] = (int)features[idx] == 1 ? true : false;
                }
            }
        }

        /// <summary>
        /// Intercepts WM_SIZING to keep the window at the X:Y ratio while it is dragged. It reads
        /// the proposed rectangle from LParam, adjusts it, writes it back and returns 1 without
        /// calling the base handler. Every other message goes to the base class.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_SIZING)
            {
                RECT lRECT = (RECT)Marshal.PtrToStructure(m.LParam, typeof(RECT));
                int nForm_w = lRECT.Right - lRECT.Left;
                int nForm_h = lRECT.Bottom - lRECT.Top;
                int nForm_side = nForm_w > nForm_h ? nForm_w : nForm_h;
                float fDiffRatio = X / Y;
                // Scale is the proposed size divided by the reference size. For example, with X
                // 1280 and Y 720, dragging the right edge to 1600 gives 1.25, so the height
                // becomes 900.
                newScaleX = nForm_w / X;
                newScaleY = nForm_h / Y;
                switch (m.WParam.ToInt32())
                {
                    // Dragging a side edge keeps the new width and derives the height from it.
                    case WMSZ_LEFT:
                    case WMSZ_RIGHT:
                        newScale = newScaleX;
                        lRECT.Bottom = lRECT.Top + (int)(Y * newScale);
                        lRECT.Right = lRECT.Left + nForm_w;
                        break;
                    // Dragging the top or bottom edge keeps the new height and derives the width
                    // from it.
                    case WMSZ_TOP:
                    case WMSZ_BOTTOM:
                        newScale = newScaleY;
                        lRECT.Bottom = lRECT.Top + nForm_h;
                        lRECT.Right = lRECT.Left + (int)(X * newScale);
                        break;
                    // Edge codes 4, 5 and 7 leave the proposed rectangle unchanged, so those drags
                    // are not ratio-locked.
                    case 4:
                    case 7:
                        break;
                    case 5:
                        break;
                    // Code 8 is handled like a side edge: the width is kept and the height
                    // derived.
                    case 8:
                        newScale = newScaleX;
                        lRECT.Bottom = lRECT.Top + (int)(Y * newScale);
                        lRECT.Right = lRECT.Left + nForm_w;
                        break;
                }
                // Writing the struct back into LParam is what makes Windows use the corrected
                // rectangle.
                Marshal.StructureToPtr(lRECT, m.LParam, false);
                m.Result = (IntPtr)1;
            }
            else
                base.WndProc(ref m);
        }

        /// <summary>
        /// Layout is suspended while all controls are rescaled relative to the reference size X, Y.
        /// The X &gt; 0 and Y &gt; 0 check prevents dividing by zero before the reference size is
        /// known. Measurements, the About view and the image are then reset, and the overlays are
        /// placed again.
        /// </summary>
        private void MainActivity2_Resize(object sender, EventArgs e)
        {
            this.SuspendLayout();
            if (isActivityLoaded == true)
            {
                // Once the form has loaded, the current control geometry is re-recorded before
                // SetControls scales from it.
                mResizeControl.SetTag(this);
            }
            if (X > 0 && Y > 0)
                mResizeControl.SetControls(this.Width / X, this.Height / Y, this);

            ClearMeasurement();
            UIOnModeSwitched();
            AboutView.resetAbout();

            ResetUsImage(true, true);

            // Layout TGC-UI
            if (isActivityLoaded == true)
            {
                int locX = 0, locY = 0;

                TgcView.InitialLayout(this.Width, flowLayoutPanel_Right_Panel.Height);
                // Unlike InitialLayout, the TGC X here is measured from the right panel's outer
                // edge rather than from the form's width.
                locX = flowLayoutPanel_Right_Panel.Location.X + flowLayoutPanel_Right_Panel.Size.Width - (int)(TgcView.pictureBox_tgc.Width * 0.65);
                locY = flowLayoutPanel_Right_Panel.Location.Y;
                TgcView.Location = new Point(locX, locY);
                TgcView.pictureBox_refresh.Visible = false;
                TgcView.BringToFront();
                // The TGC panel is treated as closed after every resize.
                isShowTgc = false;

                // Layout Bodymark View
                mBodymarkView.InitialLayout(BodymarkView.BODYMARK_ADJUST_VIEW);     //mBodymarkView
                mUsImgVList[0].mUsImageFull.mBodymarkView.InitialLayout(BodymarkView.BODYMARK_SMALL_VIEW); //mUsImgVList[0]

                // Both bodymarks are relaid out, reset and hidden, so any bodymark placed before
                // the resize is discarded.
                mBodymarkView.Reset();
                mUsImgVList[0].mUsImageFull.mBodymarkView.Reset();

                mUsImgVList[0].mUsImageFull.mBodymarkView.Hide();
                mBodymarkView.Hide();

                // Layout Menu View
                locX = 0;
                locY = panel_top_bar.Location.Y + panel_top_bar.Size.Height;
                MenuView.Location = new Point(locX, locY);
                MenuView.Size = new Size((int)(this.Width / 6.5), this.Height / 4);
                MenuView.InitialLayout();
                MenuView.BringToFront();
            }

            // The second-image bladder prompt is always hidden after a resize.
            mBladderMeasSave2ndImage.Hide();

            this.ResumeLayout();
        }

        /// <summary>
        /// Paired with ResizeEnd. The Resize handler suspends and resumes layout again, nested
        /// inside this pair.
        /// </summary>
        private void MainActivity2_ResizeBegin(object sender, EventArgs e)
        {
            this.SuspendLayout();
            Console.WriteLine("Form1_ResizeBegin");
        }

        private void MainActivity2_ResizeEnd(object sender, EventArgs e)
        {
            this.ResumeLayout();
            Console.WriteLine("Form1_ResizeEnd");
        }

        /// <summary>
        /// Ends the exam. It stops the timers and the image views, then shuts down the native
        /// library. It then unfreezes and clears measurements, saves the exam's duration and
        /// patient record, and creates the next patient. Finally it goes back to the calling form.
        /// </summary>
        private void label_end_exam_Click(object sender, EventArgs e)
        {
            timer_loop.Stop();
            mUsImgVList.ForEach(usImgV => { usImgV.EndExam(); } );
            timer_PW_Measure.Stop();
            
            LibManager.libTermination();

            bIsFreeze = false;
            button_Freeze.Text = "Freeze";

            // Clear Measure
            ClearMeasurement();

            // Calculate duration of examination
            long curTimeMillis = AndroidSystem.currentTimeMillis();
            long startTime = DeviceConnActivity.curPM.get_startTime();
            // Duration is in milliseconds. For example, a start of 1,000,000 and a current time of
            // 1,180,000 give 180,000, which is three minutes.
            long duration = curTimeMillis - startTime;
            DeviceConnActivity.curPM.set_duration(duration);

            
            // Update table PatientInfo
            PatientInfo patientInfo = new PatientInfo(); //=> new instance
            patientInfo.updatePatientInfo(DeviceConnActivity.curPM.get_patientId(), DeviceConnActivity.curPM);

            // Create New Patient
            patientInfo.createCurrentPatient((DeviceConnActivity.curPM.get_patientId() + 1));

            // Without a calling form the window stays in place and scan mode is left unchanged.
            if(mCallingForm != null)
            {
                SwitchToNextForm(mCallingForm);

                DeviceConnActivity.isScanMode = false;
            }

            mUsImgVList[0].isCenterLineOn = false;

            // Blocks the UI thread for one second before the handler returns.
            Thread.Sleep(1000);
        }
        #region >>>>>>>>>>Form Operation ---Begin
        /// <summary>
        /// next == DeviceConnActivity, PatientActivity, SavedExamDetaliActivity
        /// </summary>
        /// <param name="nextForm"> [IN]Form </param>
        public void SwitchToNextForm(Form nextForm)
        {
            if (nextForm.Name == "DeviceConnActivity")
            {
                InitFormPosScaleControl.UpdateCurrFormPosScale(this.Width, this.Height, this.Location.X, this.Location.Y,
                    (int)(this.WindowState));
                mCallingForm.Show();

                this.Invalidate();
                timer_Delay.Enabled = true;
                timer_Delay.Start();
            }
            else if (nextForm.Name == "PatientActivity")
            {
                InitFormPosScaleControl.UpdateCurrFormPosScale(this.Width, this.Height, this.Location.X, this.Location.Y,
                    (int)(this.WindowState));
                mPatientActivity.FormInitialize();

                this.Invalidate();
                mPatientActivity.Show();//<= Avaid delayed manually invoke dispose()
                timer_Delay_no_close.Enabled = true;
                timer_Delay_no_close.Start();
            }
            else if (nextForm.Name == "SavedExamDetailActivity")
            {
                InitFormPosScaleControl.UpdateCurrFormPosScale(this.Width, this.Height, this.Location.X, this.Location.Y,
                    (int)(this.WindowState));
                mSavedExamDetailActivity.FormInitialize("");

                this.Invalidate();
                mSavedExamDetailActivity.Show();//<= Avaid delayed manually invoke dispose()
                timer_Delay_no_close.Enabled = true;
                timer_Delay_no_close.Start();
            }
        }
        
        /// <summary>
        /// Stops itself on its first tick, so it runs once. isSwitchingFormClosed is set before
        /// Close so that FormClosed does not exit the process. All held bitmaps are disposed before
        /// the form closes.
        /// </summary>
        private void timer_Delay_Tick(object sender, EventArgs e)
        {
            //Stop timerr
            timer_loop.Stop();
            timer_loop_1s.Stop();
            timer_Delay.Stop();
            isSwitchingFormClosed = true;

            //Remove Activity by MonitorControl
            ActivityMonitorControl.RemoveActivity(this);

            if (bimage != null)
            { bimage.Dispose(); }
            if (bimage_AI != null)
            { bimage_AI.Dispose();  }
            if (bimage_dual != null)
            { bimage_dual.Dispose(); }
            if (bimage_dual_import != null)
            { bimage_dual_import.Dispose(); }
            if (bimage_dual_import_smallImage != null)
            { bimage_dual_import_smallImage.Dispose();}
            if(bimage_bladder_T != null)
            { bimage_bladder_T.Dispose();}
            if (bimage_bladder_L != null)
            { bimage_bladder_L.Dispose(); }
            if (bimage_bladder_T_NO_AI != null)
            { bimage_bladder_T_NO_AI.Dispose(); }
            if (bimage_bladder_L_NO_AI != null)
            { bimage_bladder_L_NO_AI.Dispose(); }

            //Close the Form
            Close();
        }
        /// <summary>
        /// Also fires once. It hides the form instead of closing it, so the form and its state stay
        /// available.
        /// </summary>
        private void timer_Delay_no_close_Tick(object sender, EventArgs e)
        {
            //Stop timerr
            timer_loop.Stop();
            timer_loop_1s.Stop();
            timer_Delay_no_close.Stop();
            this.Hide();
            isHide = true;
        }

        /// <summary>
        /// Always closes the loading indicator and shuts down the native library. The process exits
        /// only when this close did not come from a form switch or from removing all activities.
        /// </summary>
        private void MainActivity2_FormClosed(object sender, FormClosedEventArgs e)
        {
            CloseLoading(); //<= enforce terminate, others' Background may lost.
            LibManager.libTermination();

            if (!isSwitchingFormClosed && !ActivityMonitorControl.isRemoveAllActivity)
            {
                 this.Dispose();
                 this.Close();
                System.Environment.Exit(System.Environment.ExitCode);//<=Synchronize: Application == thisForm
            }
        }
        #endregion >>>>>>>>>Form Operation ---end

        #region main key function callback

        /// <summary>
        /// Scan related Info from SWIG
        /// </summary>
        /// <param name="PtrParamScanListener">Parameter returned from SWIG</param>
        /// <param name="unEvent_ID">Parameter returned from SWIG</param>
        public static void ScanListenerCallBackFunction(IntPtr PtrParamScanListener, UInt32 unEvent_ID)
        {
            // Called from the native layer with a struct pointer. The struct is copied into a
            // static field and the event is turned into static notification flags. No UI work
            // happens here, and unknown event ids only update the copied struct.
            mParamScanListener = (Listner.ParamScanListener)Marshal.PtrToStructure(PtrParamScanListener, typeof(Listner.ParamScanListener));

            if (unEvent_ID == Listner.ON_CONNECTION_SUCCESS)
            {
                bOnConnectionSuccessNotification = true;
                // A connection success also clears the pause state. A scan start clears it and a
                // scan stop sets it.
                bDevice_connected = true;
                bPause_on = false;

                Console.WriteLine("Listner.ON_CONNECTION_SUCCESS");
            }
            else if (unEvent_ID == Listner.ON_SCAN_STARTED)
            {
                bOnScanStartedNotification = true;
                bPause_on = false;

                Console.WriteLine("Listner.ON_SCAN_STARTED");
            }
            else if (unEvent_ID == Listner.ON_SCAN_STOPPED)
            {
                bOnScanStoppedNotification = true;
                bPause_on = true;

                Console.WriteLine("Listner.ON_SCAN_STOPPED");
            }
            else if (unEvent_ID == Listner.ON_PRESET_APPLY)
            {
                bOnPresetApplyNotification = true;

                Console.WriteLine("Listner.ON_PRESET_APPLY");
            }
            else if (unEvent_ID == Listner.ON_NEW_RAW_IMAGE_READY)
            {
                // The frame's size is kept so readers of the buffer know how many bytes are valid.
                nDisplayBufferWidth_tmp = mParamScanListener.DisplayBufferWidth;
                nDisplayBufferHeight_tmp = mParamScanListener.DisplayBufferHeight;
                // Copies width × height × nARGB_size bytes into the shared display buffer, which
                // must be at least that large. For example, a 640×480 frame at 4 bytes per pixel
                // copies 1,228,800 bytes.
                Array.Copy(mParamScanListener.GetData(), p_uchDisplayBuffer, nDisplayBufferWidth_tmp * nDisplayBufferHeight_tmp * nARGB_size);

                bOnNewRawImageReadyNotification = true;
            }
            else if (unEvent_ID == Listner.ON_NEW_PW_READY)
            {
                bOnNewPWImageReadyNotification = true;
            }
            else if (unEvent_ID == Listner.ON_MODE_SWITCHED)
            {
                bOnModeSwitchedNotification = true;
            }
            else if (unEvent_ID == Listner.ON_DEPTH_SET)
            {
                bOnDepthSetNotification = true;
            }
            else if (unEvent_ID == Listner.ON_COLORANGLE_SET)
            {
                bOnColorAngleSetNotification = true;
            }
            else if (unEvent_ID == Listner.ON_UI_EVENT_DONE)
            {
                // UI-done events are dispatched again by nUI_Event_Done_ID, and ids not listed
                // here are ignored.
                if (mParamScanListener.nUI_Event_Done_ID == (int)Listner.UIEventCallbackId.UI_EVENT_FOCUS_BMODE)
                {
                    bOnThihSetNotification = true;
                }
                else if (mParamScanListener.nUI_Event_Done_ID == (int)Listner.UIEventCallbackId.UI_EVENT_SPATIAL_COMPOUND)
                {
                    bOnSpatialCompoundSetNotification = true;
                }
                else if (mParamScanListener.nUI_Event_Done_ID == (int)Listner.UIEventCallbackId.UI_EVENT_MULTI_FOCUS)
                {
                    bOnMultiFocusSetNotification = true;
                }
                else if (mParamScanListener.nUI_Event_Done_ID == (int)Listner.UIEventCallbackId.UI_EVENT_MULTI_FOCUS_POINT)
                {
                    bOnMultiFocusPointSetNotification = true;
                }
            }
        }

        /// <summary>
        /// Information from Device including Battery Level ,Freeze Button or other errors
        /// </summary>
        /// <param name="PtrParamInfoListener"> Param returned from SWIG</param>
        /// <param name="unEvent_ID"> Param returned from SWIG</param>
        public static void InfoListenerCallBackFunction(IntPtr PtrParamInfoListener, UInt32 unEvent_ID)
        {
            // Same copy-then-flag pattern as the scan callback. Battery and overheat errors are
            // only logged. A button press raises the freeze flag, and a G-sensor event also stores
            // the sensor value.
            mParamInfoListener = (Listner.ParamInfoListener)Marshal.PtrToStructure(PtrParamInfoListener, typeof(Listner.ParamInfoListener));

            if (unEvent_ID == Listner.ON_BATTERY_LEVEL_TOO_LOW_ERROR)
            {
                Console.WriteLine("Listner.ON_BATTERY_LEVEL_TOO_LOW_ERROR");
            }
            else if (unEvent_ID == Listner.ON_TEMPERATURE_OVERHEAT_ERROR)
            {
                Console.WriteLine("Listner.ON_TEMPERATURE_OVERHEAT_ERROR");
            }
            else if (unEvent_ID == Listner.ON_BUTTON_PRESSED)
            {
                bOnFreezeButtonPressedNotification = true;

                Console.WriteLine("Listner.ON_BUTTON_PRESSED");
            }
            else if (unEvent_ID == Listner.ON_GSENSOR_RECEIVE)
            {
                nGsensorFreeze = mParamInfoListener.uchNewGSensor;
                bOnGsensorReceiveNotification = true;

                Console.WriteLine("Listner.ON_GSENSOR_RECEIVE with Gsensor = {0}", mParamInfoListener.uchNewGSensor);
            }
        }
        #endregion

        /// <summary>
        /// Toggles the menu's visibility. isMenuOn is set to true when the menu is hidden and to
        /// false when it is shown. When shown, the menu is brought to front so it sits above the
        /// image view.
        /// </summary>
        private void pictureBox_icon_menu_Click(object sender, EventArgs e)
        {
            if (MenuView.Visible)
            {
                isMenuOn = true;
                MenuView.Visible = false;
            }
            else
            {
                isMenuOn = false;
                MenuView.Visible = true;
                MenuView.BringToFront();
            }
        }
    }
}
