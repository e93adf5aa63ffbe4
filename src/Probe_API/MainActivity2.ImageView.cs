/*
 * Lays out the ultrasound image views for the current screen mode, sends zoom trackbar and image
 * mouse events to those views, and loads cine buffer frames into the display buffer for drawing.
 * ResetUsImage places entries of mUsImgVList in the area left between panel_Modes,
 * flowLayoutPanel_Right_Panel and panel_top_bar. It has the matching mZoomList entry compute a
 * scaled size and offset through InitZoomSetting, copies those numbers onto the inner image, and
 * passes them to SetInitialUsImageFullInfo. The event handlers always drive view 0 with zoom 0,
 * and also drive view 1 with zoom 1 unless the mode is single, bladder single or dual unfold. Cine
 * handlers move tracker_bar_Value and pass that index to CineBufShowUltrasoundImage, which fills
 * p_uchDisplayBuffer and the shared buffer sizes that the next ResetUsImage also reads.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Windows.Forms;
using static Probe_API.MainActivity2;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using System.Management;

namespace Probe_API
{
    public partial class MainActivity2 : Form, UsImageView.CommonCallback
    {
        /// <summary>
        /// Rebuilds layout and zoom baselines for whichever ScreenMode mUIFeature reports.
        /// isResetAllZoom clears only zoom objects 0 and 1. isResetROI reaches
        /// SetInitialUsImageFullInfo only for views 0 and 1, because views 4 and 5 always get
        /// false. Every InitZoomSetting call here uses nDisplayBufferWidth_tmp and
        /// nDisplayBufferHeight_tmp, except the imported-image case. These are the sizes of the
        /// last cine frame loaded by CineBufShowUltrasoundImage, so that frame decides the zoom
        /// baseline.
        /// </summary>
        private void ResetUsImage(bool isResetAllZoom, bool isResetROI)
        {
            CSBar.Visible = false;//因为setting root临时将source画面重设，钳位的刻度尺将被恢复，所以设定不要显示钳位刻度尺

            // Zoom objects 4 and 5, used by the MODE_M and MODE_PW views, are left as they are
            // even when a full reset is requested.
            if (isResetAllZoom == true)
            {
                mZoomList[0].ResetAll();
                mZoomList[1].ResetAll();
            }
            int initialLeft = 0;
            int initialTop = 0;
            // With no mUIFeature the method stops after hiding CSBar and the optional zoom reset.
            // No view is moved or sized, and the final DrawRuler below does not run.
            if (mUIFeature == null)
            {
                return;
            }

            // Single and bladder single use one view that fills the whole free area. For example,
            // with a 1600x900 form, a 200-wide panel_Modes, a 300-wide right panel and a 60-high
            // top bar, view 0 is placed at (200, panel_Modes.Location.Y) with size 1100x840.
            if ((mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_SINGLE) || (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_BLADDER_SINGLE))
            {
                initialLeft = panel_Modes.Width;
                initialTop = panel_Modes.Location.Y;
                mUsImgVList[0].Location = new Point(initialLeft, initialTop);
                mUsImgVList[0].Size = new Size(this.Width - panel_Modes.Width - flowLayoutPanel_Right_Panel.Width, this.Height - panel_top_bar.Height);

                // When bInitial_flag is false, the baseline is computed from the size just set on
                // the view. In the other branches the view height is first replaced by the stored
                // nInitial_BG_height, or half of it in MODE_M and MODE_PW, and then
                // InitZoomSetting runs again with that height.
                if (mZoomList[0].bInitial_flag == false)
                {
                    // 1. choose a half vlue (BG_width,BG_height)
                    // 2. compute initail_scale_factor: min(BG_width/display_buffer_width, BG_height/display_buffer_height)
                    // 3. scale display buffer using initail_scale_factor
                    // 4. resize source bitmap to fit in the whole scaled image size
                    // 5. draw the whole bitmap using this new (x,y), the total scaled size
                    mZoomList[0].InitZoomSetting(mUsImgVList[0].Width, mUsImgVList[0].Height, nDisplayBufferWidth_tmp, nDisplayBufferHeight_tmp);
                    // In MODE_M and MODE_PW the first computation is repeated with half of the
                    // nInitial_BG_height it produced. The lower half is then free for view 4 or 5,
                    // which is stacked below. For example, an nInitial_BG_height of 840 gives view
                    // 0 a height of 420.
                    if (LibManager.libGetMode() == Listner.EnumMode.MODE_M || LibManager.libGetMode() == Listner.EnumMode.MODE_PW)
                    {
                        mUsImgVList[0].Height = mZoomList[0].nInitial_BG_height / 2;
                        mZoomList[0].InitZoomSetting(mUsImgVList[0].Width, mUsImgVList[0].Height, nDisplayBufferWidth_tmp, nDisplayBufferHeight_tmp);
                    }
                }
                else if ((LibManager.libGetMode() == Listner.EnumMode.MODE_M || LibManager.libGetMode() == Listner.EnumMode.MODE_PW))
                {
                    mUsImgVList[0].Height = mZoomList[0].nInitial_BG_height / 2;
                    mZoomList[0].InitZoomSetting(mUsImgVList[0].Width, mUsImgVList[0].Height, nDisplayBufferWidth_tmp, nDisplayBufferHeight_tmp);
                }
                else
                {
                    mUsImgVList[0].Height = mZoomList[0].nInitial_BG_height;
                    mZoomList[0].InitZoomSetting(mUsImgVList[0].Width, mUsImgVList[0].Height, nDisplayBufferWidth_tmp, nDisplayBufferHeight_tmp);
                }
                // The inner image takes the scaled width, height and x/y offset that
                // InitZoomSetting just computed. It must come after the last InitZoomSetting call,
                // or the image keeps the previous baseline.
                mUsImgVList[0].GetUsImage().Size = new Size(mZoomList[0].nInitial_scaled_src_img_width, mZoomList[0].nInitial_scaled_src_img_height);
                mUsImgVList[0].GetUsImage().Left = mZoomList[0].nInitial_scaled_src_img_x;
                mUsImgVList[0].GetUsImage().Top = mZoomList[0].nInitial_scaled_src_img_y;

                // The zoom slider goes back to 0 so that it matches the zoom state that was just
                // initialised.
                trackBar_zoom.Value = 0;

                // SetInitialUsImageFullInfo reads the view and inner-image sizes set above. It is
                // given the view index, the zoom object, isResetROI and the mirror flag from
                // LibManager.GetMirrorBmode2.
                mUsImgVList[0].DrawRuler(mUIFeature);
                mUsImgVList[0].SetInitialUsImageFullInfo(0, mUsImgVList[0].Width, mUsImgVList[0].Height,
                    mUsImgVList[0].GetUsImage().Width, mUsImgVList[0].GetUsImage().Height, mZoomList[0], isResetROI, LibManager.GetMirrorBmode2());



                // In MODE_M, view 4 sits directly under view 0 and copies its width and its
                // already halved height. With the 420 example, view 4 starts 420 pixels below view
                // 0's top, so together they fill the area.
                if (LibManager.libGetMode() == Listner.EnumMode.MODE_M)
                {
                    mUsImgVList[4].DrawRuler(mUIFeature);
                    mUsImgVList[4].Location = new Point(mUsImgVList[0].Location.X, mUsImgVList[0].Location.Y + mUsImgVList[0].Height);
                    // View 4's size is copied from view 0 after view 0's height has been set, so
                    // the two stay the same size on every reset.
                    mUsImgVList[4].Size = new Size(mUsImgVList[0].Width, mUsImgVList[0].Height);///when initial m mode ultrasound image,first time set image size, but second time it will nag screen mode pw
                    mUsImgVList[4].SetInitialUsImageFullInfo(4, mUsImgVList[4].Width, mUsImgVList[4].Height,
                    mUsImgVList[4].GetUsImage().Width, mUsImgVList[4].GetUsImage().Height, mZoomList[4], false, LibManager.GetMirrorBmode2());
                }
                // MODE_PW follows the same stacking as MODE_M, using view 5 and zoom object 5
                // instead of view 4.
                if (LibManager.libGetMode() == Listner.EnumMode.MODE_PW)
                {
                    mUsImgVList[5].DrawRuler(mUIFeature);
                    mUsImgVList[5].Location = new Point(mUsImgVList[0].Location.X, mUsImgVList[0].Location.Y + mUsImgVList[0].Height);
                    mUsImgVList[5].Size = new Size(mUsImgVList[0].Width, mUsImgVList[0].Height);///when initial m mode ultrasound image,first time set image size, but second time it will nag screen mode pw
                    mUsImgVList[5].SetInitialUsImageFullInfo(5, mUsImgVList[5].Width, mUsImgVList[5].Height,
                    mUsImgVList[5].GetUsImage().Width, mUsImgVList[5].GetUsImage().Height, mZoomList[5], false, LibManager.GetMirrorBmode2());
                }
            }
            else if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_DUAL)
            {
                initialLeft = panel_Modes.Width;
                initialTop = panel_Modes.Location.Y;
                mUsImgVList[1].Location = new Point(initialLeft, initialTop);
                mUsImgVList[1].Size = new Size((this.Width - panel_Modes.Width - flowLayoutPanel_Right_Panel.Width) / 2, this.Height - panel_top_bar.Height);
                // The inner image of view 1 is first put at the view origin and made to fill the
                // view. The zoom values applied further down then set its final size and offset.
                initialLeft = 0; initialTop = 0;
                mUsImgVList[1].GetUsImage().Location = new Point(initialLeft, initialTop);

                mUsImgVList[1].GetUsImage().Width = mUsImgVList[1].Width;
                mUsImgVList[1].GetUsImage().Height = mUsImgVList[1].Height;

                // On the first pass the baseline comes from the half-width view. Later passes
                // reuse nInitial_BG_height as the view height before computing it again.
                if (mZoomList[1].bInitial_flag == false)
                {
                    mZoomList[1].InitZoomSetting(mUsImgVList[1].Width, mUsImgVList[1].Height, nDisplayBufferWidth_tmp, nDisplayBufferHeight_tmp);
                }
                else
                {
                    mUsImgVList[1].Height = mZoomList[1].nInitial_BG_height;
                    // When an image has been loaded into the split screen, view 1 is scaled to
                    // that imported image instead of the live display buffer. Its pixel width and
                    // height are read from a JSON file whose path comes from
                    // strSelectedImportDisplayImageFilePath. For example,
                    // ".../DualScreenImportImage/a.png" becomes
                    // ".../DualScreenImportImageData/a.json", and index 0 with JSON_WIDTHPX and
                    // JSON_HEIGHTPX is read from it.
                    if (UsImageView.isLoadedToSplit2Screen)
                    {
                        string strImportJsonPath = strSelectedImportDisplayImageFilePath.Replace("DualScreenImportImage", "DualScreenImportImageData").Replace(".png", ".json");
                        int nImportImageWidth = (int)LibManager.libLelGetParamFromJsonFile(strImportJsonPath, 0, (int)Listner.ParamId.JSON_WIDTHPX);
                        int nImportImageHeight = (int)LibManager.libLelGetParamFromJsonFile(strImportJsonPath, 0, (int)Listner.ParamId.JSON_HEIGHTPX);

                        mZoomList[1].InitZoomSetting(mUsImgVList[1].Width, mUsImgVList[1].Height, nImportImageWidth, nImportImageHeight);
                    }
                    else
                    {
                        mZoomList[1].InitZoomSetting(mUsImgVList[1].Width, mUsImgVList[1].Height, nDisplayBufferWidth_tmp, nDisplayBufferHeight_tmp);
                    }

                    // The zoom slider and its in/out buttons are made visible only on this
                    // repeat-initialisation path, never on the first pass.
                    trackBar_zoom.Visible = true;
                    pictureBox_zoom_in.Visible = true;
                    pictureBox_zoom_out.Visible = true;
                }
                mUsImgVList[1].GetUsImage().Size = new Size(mZoomList[1].nInitial_scaled_src_img_width, mZoomList[1].nInitial_scaled_src_img_height);
                mUsImgVList[1].GetUsImage().Left = mZoomList[1].nInitial_scaled_src_img_x;
                mUsImgVList[1].GetUsImage().Top = mZoomList[1].nInitial_scaled_src_img_y;

                // View 1 is finished, including its ruler, before view 0 is placed, because view
                // 0's X position depends on view 1's final width.
                mUsImgVList[1].SetInitialUsImageFullInfo(1, mUsImgVList[1].Width, mUsImgVList[1].Height,
                mUsImgVList[1].GetUsImage().Width, mUsImgVList[1].GetUsImage().Height, mZoomList[1], isResetROI, LibManager.GetMirrorBmode2());
                mUsImgVList[1].DrawRuler(mUIFeature);

                // View 0 starts where view 1 ends: panel_Modes.Width plus view 1's width. With the
                // 550 example that is 200 + 550 = 750.
                initialLeft = panel_Modes.Width + mUsImgVList[1].Width;
                initialTop = panel_Modes.Location.Y;
                mUsImgVList[0].Location = new Point(initialLeft, initialTop);
                mUsImgVList[0].Size = new Size((this.Width - panel_Modes.Width - flowLayoutPanel_Right_Panel.Width) / 2, this.Height - panel_top_bar.Height);

                if (mZoomList[0].bInitial_flag == false)
                {
                    mZoomList[0].InitZoomSetting(mUsImgVList[0].Width, mUsImgVList[0].Height, nDisplayBufferWidth_tmp, nDisplayBufferHeight_tmp);
                }
                else
                {
                    mUsImgVList[0].Height = mZoomList[0].nInitial_BG_height;
                    mZoomList[0].InitZoomSetting(mUsImgVList[0].Width, mUsImgVList[0].Height, nDisplayBufferWidth_tmp, nDisplayBufferHeight_tmp);
                    trackBar_zoom.Visible = true;
                    pictureBox_zoom_in.Visible = true;
                    pictureBox_zoom_out.Visible = true;
                }
                mUsImgVList[0].GetUsImage().Size = new Size(mZoomList[0].nInitial_scaled_src_img_width, mZoomList[0].nInitial_scaled_src_img_height);
                mUsImgVList[0].GetUsImage().Left = mZoomList[0].nInitial_scaled_src_img_x;
                mUsImgVList[0].GetUsImage().Top = mZoomList[0].nInitial_scaled_src_img_y;

                // A single shared slider drives both halves, so it is reset once after both zoom
                // objects are initialised.
                trackBar_zoom.Value = 0;

                mUsImgVList[0].SetInitialUsImageFullInfo(0, mUsImgVList[0].Width, mUsImgVList[0].Height,
                mUsImgVList[0].GetUsImage().Width, mUsImgVList[0].GetUsImage().Height, mZoomList[0], isResetROI, LibManager.GetMirrorBmode2());


                //重画的时候让刻度被重绘
                mUsImgVList[0].DrawRuler(mUIFeature);
            }
            else if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_DUAL_UNFOLD)
            {
                // Dual unfold uses one full-area view, like single mode, but without the MODE_M
                // and MODE_PW height split or a second stacked view.
                initialLeft = panel_Modes.Width;
                initialTop = panel_Modes.Location.Y;
                mUsImgVList[0].Location = new Point(initialLeft, initialTop);
                mUsImgVList[0].Size = new Size(this.Width - panel_Modes.Width - flowLayoutPanel_Right_Panel.Width, this.Height - panel_top_bar.Height);

                if (mZoomList[0].bInitial_flag == false)
                {
                    mZoomList[0].InitZoomSetting(mUsImgVList[0].Width, mUsImgVList[0].Height, nDisplayBufferWidth_tmp, nDisplayBufferHeight_tmp);
                }
                else
                {
                    mUsImgVList[0].Height = mZoomList[0].nInitial_BG_height;
                    mZoomList[0].InitZoomSetting(mUsImgVList[0].Width, mUsImgVList[0].Height, nDisplayBufferWidth_tmp, nDisplayBufferHeight_tmp);
                }
                mUsImgVList[0].GetUsImage().Size = new Size(mZoomList[0].nInitial_scaled_src_img_width, mZoomList[0].nInitial_scaled_src_img_height);
                mUsImgVList[0].GetUsImage().Left = mZoomList[0].nInitial_scaled_src_img_x;
                mUsImgVList[0].GetUsImage().Top = mZoomList[0].nInitial_scaled_src_img_y;

                trackBar_zoom.Value = 0;

                // In this mode the ruler is drawn before SetInitialUsImageFullInfo, the same order
                // as the single-mode branch.
                mUsImgVList[0].DrawRuler(mUIFeature);
                mUsImgVList[0].SetInitialUsImageFullInfo(0, mUsImgVList[0].Width, mUsImgVList[0].Height,
                    mUsImgVList[0].GetUsImage().Width, mUsImgVList[0].GetUsImage().Height, mZoomList[0], isResetROI, LibManager.GetMirrorBmode2());
            }
            else if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_QUARTER)
            {
                // Quarter mode is a 2x2 grid of half-width, half-height views: 1 at top left, 0 at
                // top right, 2 at bottom left and 3 at bottom right. No InitZoomSetting runs here.
                // Each inner image simply fills its view, and only view 0 is passed to
                // SetInitialUsImageFullInfo, with zoom 0 in whatever state it already has.
                initialLeft = panel_Modes.Width;
                initialTop = panel_Modes.Location.Y;
                mUsImgVList[1].Location = new Point(initialLeft, initialTop);
                mUsImgVList[1].Size = new Size((this.Width - panel_Modes.Width - flowLayoutPanel_Right_Panel.Width) / 2, (this.Height - panel_top_bar.Height) / 2);

                initialLeft = 0; initialTop = 0;
                mUsImgVList[1].GetUsImage().Location = new Point(initialLeft, initialTop);
                mUsImgVList[1].GetUsImage().Width = mUsImgVList[1].Width;
                mUsImgVList[1].GetUsImage().Height = mUsImgVList[1].Height;

                initialLeft = panel_Modes.Width + mUsImgVList[1].Width;
                // View 0 takes its top from view 1 so the upper row lines up, and its X from
                // panel_Modes.Width plus view 1's width.
                initialTop = mUsImgVList[1].Location.Y;
                mUsImgVList[0].Location = new Point(initialLeft, initialTop);
                mUsImgVList[0].Size = new Size((this.Width - panel_Modes.Width - flowLayoutPanel_Right_Panel.Width) / 2, (this.Height - panel_top_bar.Height) / 2);

                initialLeft = 0; initialTop = 0;
                mUsImgVList[0].GetUsImage().Location = new Point(initialLeft, initialTop);
                mUsImgVList[0].GetUsImage().Width = mUsImgVList[0].Width;
                mUsImgVList[0].GetUsImage().Height = mUsImgVList[0].Height;

                trackBar_zoom.Value = 0;

                mUsImgVList[0].SetInitialUsImageFullInfo(0, mUsImgVList[0].Width, mUsImgVList[0].Height,
                    mUsImgVList[0].GetUsImage().Width, mUsImgVList[0].GetUsImage().Height, mZoomList[0], isResetROI, LibManager.GetMirrorBmode2());

                initialLeft = panel_Modes.Width;
                // The lower row starts at view 1's bottom edge, so view 1 must be sized first.
                initialTop = mUsImgVList[1].Location.Y + mUsImgVList[1].Height;
                mUsImgVList[2].Location = new Point(initialLeft, initialTop);
                mUsImgVList[2].Size = new Size((this.Width - panel_Modes.Width - flowLayoutPanel_Right_Panel.Width) / 2, (this.Height - panel_top_bar.Height) / 2);

                initialLeft = 0; initialTop = 0;
                mUsImgVList[2].GetUsImage().Location = new Point(initialLeft, initialTop);
                mUsImgVList[2].GetUsImage().Width = mUsImgVList[2].Width;
                mUsImgVList[2].GetUsImage().Height = mUsImgVList[2].Height;

                // View 3 sits right of view 2 on the same row, offset by view 2's width.
                initialLeft = panel_Modes.Width + mUsImgVList[2].Width;
                initialTop = mUsImgVList[2].Location.Y;
                mUsImgVList[3].Location = new Point(initialLeft, initialTop);
                mUsImgVList[3].Size = new Size((this.Width - panel_Modes.Width - flowLayoutPanel_Right_Panel.Width) / 2, (this.Height - panel_top_bar.Height) / 2);

                initialLeft = 0; initialTop = 0;
                mUsImgVList[3].GetUsImage().Location = new Point(initialLeft, initialTop);
                mUsImgVList[3].GetUsImage().Width = mUsImgVList[3].Width;
                mUsImgVList[3].GetUsImage().Height = mUsImgVList[3].Height;
            }
            else if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_BLADDER_DUAL)
            {
                // Bladder dual repeats the dual-mode sequence: view 1 on the left with the
                // optional imported-image baseline, then view 0 on the right.
                initialLeft = panel_Modes.Width;
                initialTop = panel_Modes.Location.Y;
                mUsImgVList[1].Location = new Point(initialLeft, initialTop);
                mUsImgVList[1].Size = new Size((this.Width - panel_Modes.Width - flowLayoutPanel_Right_Panel.Width) / 2, this.Height - panel_top_bar.Height);

                initialLeft = 0; initialTop = 0;
                mUsImgVList[1].GetUsImage().Location = new Point(initialLeft, initialTop);

                mUsImgVList[1].GetUsImage().Width = mUsImgVList[1].Width;
                mUsImgVList[1].GetUsImage().Height = mUsImgVList[1].Height;

                if (mZoomList[1].bInitial_flag == false)
                {
                    mZoomList[1].InitZoomSetting(mUsImgVList[1].Width, mUsImgVList[1].Height, nDisplayBufferWidth_tmp, nDisplayBufferHeight_tmp);

                }
                else
                {
                    mUsImgVList[1].Height = mZoomList[1].nInitial_BG_height;
                    // The same JSON-derived import size as in dual mode is used for view 1 here.
                    if (UsImageView.isLoadedToSplit2Screen)
                    {
                        string strImportJsonPath = strSelectedImportDisplayImageFilePath.Replace("DualScreenImportImage", "DualScreenImportImageData").Replace(".png", ".json");
                        int nImportImageWidth = (int)LibManager.libLelGetParamFromJsonFile(strImportJsonPath, 0, (int)Listner.ParamId.JSON_WIDTHPX);
                        int nImportImageHeight = (int)LibManager.libLelGetParamFromJsonFile(strImportJsonPath, 0, (int)Listner.ParamId.JSON_HEIGHTPX);
                        mZoomList[1].InitZoomSetting(mUsImgVList[1].Width, mUsImgVList[1].Height, nImportImageWidth, nImportImageHeight);
                    }
                    else
                    {
                        mZoomList[1].InitZoomSetting(mUsImgVList[1].Width, mUsImgVList[1].Height, nDisplayBufferWidth_tmp, nDisplayBufferHeight_tmp);
                    }

                    trackBar_zoom.Visible = true;
                    pictureBox_zoom_in.Visible = true;
                    pictureBox_zoom_out.Visible = true;
                }
                mUsImgVList[1].GetUsImage().Size = new Size(mZoomList[1].nInitial_scaled_src_img_width, mZoomList[1].nInitial_scaled_src_img_height);
                mUsImgVList[1].GetUsImage().Left = mZoomList[1].nInitial_scaled_src_img_x;
                mUsImgVList[1].GetUsImage().Top = mZoomList[1].nInitial_scaled_src_img_y;

                mUsImgVList[1].SetInitialUsImageFullInfo(1, mUsImgVList[1].Width, mUsImgVList[1].Height,
                mUsImgVList[1].GetUsImage().Width, mUsImgVList[1].GetUsImage().Height, mZoomList[1], isResetROI, LibManager.GetMirrorBmode2());
                mUsImgVList[1].DrawRuler(mUIFeature);

                initialLeft = panel_Modes.Width + mUsImgVList[1].Width;
                initialTop = panel_Modes.Location.Y;
                mUsImgVList[0].Location = new Point(initialLeft, initialTop);
                mUsImgVList[0].Size = new Size((this.Width - panel_Modes.Width - flowLayoutPanel_Right_Panel.Width) / 2, this.Height - panel_top_bar.Height);

                if (mZoomList[0].bInitial_flag == false)
                {
                    mZoomList[0].InitZoomSetting(mUsImgVList[0].Width, mUsImgVList[0].Height, nDisplayBufferWidth_tmp, nDisplayBufferHeight_tmp);
                }
                else
                {
                    mUsImgVList[0].Height = mZoomList[0].nInitial_BG_height;
                    mZoomList[0].InitZoomSetting(mUsImgVList[0].Width, mUsImgVList[0].Height, nDisplayBufferWidth_tmp, nDisplayBufferHeight_tmp);
                    trackBar_zoom.Visible = true;
                    pictureBox_zoom_in.Visible = true;
                    pictureBox_zoom_out.Visible = true;
                }
                mUsImgVList[0].GetUsImage().Size = new Size(mZoomList[0].nInitial_scaled_src_img_width, mZoomList[0].nInitial_scaled_src_img_height);
                mUsImgVList[0].GetUsImage().Left = mZoomList[0].nInitial_scaled_src_img_x;
                mUsImgVList[0].GetUsImage().Top = mZoomList[0].nInitial_scaled_src_img_y;

                trackBar_zoom.Value = 0;

                mUsImgVList[0].SetInitialUsImageFullInfo(0, mUsImgVList[0].Width, mUsImgVList[0].Height,
                mUsImgVList[0].GetUsImage().Width, mUsImgVList[0].GetUsImage().Height, mZoomList[0], isResetROI, LibManager.GetMirrorBmode2());


                //重画的时候让刻度被重绘
                mUsImgVList[0].DrawRuler(mUIFeature);
            }
            else if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_BLADDER_FREEZE)
            {
                // Bladder freeze also repeats the dual-mode sequence, view 1 first and then view
                // 0. That includes the imported-image case for view 1 and the slider reset after
                // both are set.
                initialLeft = panel_Modes.Width;
                initialTop = panel_Modes.Location.Y;
                mUsImgVList[1].Location = new Point(initialLeft, initialTop);
                mUsImgVList[1].Size = new Size((this.Width - panel_Modes.Width - flowLayoutPanel_Right_Panel.Width) / 2, this.Height - panel_top_bar.Height);

                initialLeft = 0; initialTop = 0;
                mUsImgVList[1].GetUsImage().Location = new Point(initialLeft, initialTop);

                mUsImgVList[1].GetUsImage().Width = mUsImgVList[1].Width;
                mUsImgVList[1].GetUsImage().Height = mUsImgVList[1].Height;

                if (mZoomList[1].bInitial_flag == false)
                {
                    mZoomList[1].InitZoomSetting(mUsImgVList[1].Width, mUsImgVList[1].Height, nDisplayBufferWidth_tmp, nDisplayBufferHeight_tmp);

                }
                else
                {
                    mUsImgVList[1].Height = mZoomList[1].nInitial_BG_height;
                    // The imported image's JSON width and height replace the live buffer size as
                    // view 1's zoom baseline, the same as in the other two-view modes.
                    if (UsImageView.isLoadedToSplit2Screen)
                    {
                        string strImportJsonPath = strSelectedImportDisplayImageFilePath.Replace("DualScreenImportImage", "DualScreenImportImageData").Replace(".png", ".json");
                        int nImportImageWidth = (int)LibManager.libLelGetParamFromJsonFile(strImportJsonPath, 0, (int)Listner.ParamId.JSON_WIDTHPX);
                        int nImportImageHeight = (int)LibManager.libLelGetParamFromJsonFile(strImportJsonPath, 0, (int)Listner.ParamId.JSON_HEIGHTPX);
                        mZoomList[1].InitZoomSetting(mUsImgVList[1].Width, mUsImgVList[1].Height, nImportImageWidth, nImportImageHeight);
                    }
                    else
                    {
                        mZoomList[1].InitZoomSetting(mUsImgVList[1].Width, mUsImgVList[1].Height, nDisplayBufferWidth_tmp, nDisplayBufferHeight_tmp);
                    }

                    trackBar_zoom.Visible = true;
                    pictureBox_zoom_in.Visible = true;
                    pictureBox_zoom_out.Visible = true;
                }
                mUsImgVList[1].GetUsImage().Size = new Size(mZoomList[1].nInitial_scaled_src_img_width, mZoomList[1].nInitial_scaled_src_img_height);
                mUsImgVList[1].GetUsImage().Left = mZoomList[1].nInitial_scaled_src_img_x;
                mUsImgVList[1].GetUsImage().Top = mZoomList[1].nInitial_scaled_src_img_y;

                mUsImgVList[1].SetInitialUsImageFullInfo(1, mUsImgVList[1].Width, mUsImgVList[1].Height,
                mUsImgVList[1].GetUsImage().Width, mUsImgVList[1].GetUsImage().Height, mZoomList[1], isResetROI, LibManager.GetMirrorBmode2());
                mUsImgVList[1].DrawRuler(mUIFeature);

                initialLeft = panel_Modes.Width + mUsImgVList[1].Width;
                initialTop = panel_Modes.Location.Y;
                mUsImgVList[0].Location = new Point(initialLeft, initialTop);
                mUsImgVList[0].Size = new Size((this.Width - panel_Modes.Width - flowLayoutPanel_Right_Panel.Width) / 2, this.Height - panel_top_bar.Height);

                if (mZoomList[0].bInitial_flag == false)
                {
                    mZoomList[0].InitZoomSetting(mUsImgVList[0].Width, mUsImgVList[0].Height, nDisplayBufferWidth_tmp, nDisplayBufferHeight_tmp);
                }
                else
                {
                    mUsImgVList[0].Height = mZoomList[0].nInitial_BG_height;
                    mZoomList[0].InitZoomSetting(mUsImgVList[0].Width, mUsImgVList[0].Height, nDisplayBufferWidth_tmp, nDisplayBufferHeight_tmp);
                    trackBar_zoom.Visible = true;
                    pictureBox_zoom_in.Visible = true;
                    pictureBox_zoom_out.Visible = true;
                }
                mUsImgVList[0].GetUsImage().Size = new Size(mZoomList[0].nInitial_scaled_src_img_width, mZoomList[0].nInitial_scaled_src_img_height);
                mUsImgVList[0].GetUsImage().Left = mZoomList[0].nInitial_scaled_src_img_x;
                mUsImgVList[0].GetUsImage().Top = mZoomList[0].nInitial_scaled_src_img_y;

                trackBar_zoom.Value = 0;

                mUsImgVList[0].SetInitialUsImageFullInfo(0, mUsImgVList[0].Width, mUsImgVList[0].Height,
                mUsImgVList[0].GetUsImage().Width, mUsImgVList[0].GetUsImage().Height, mZoomList[0], isResetROI, LibManager.GetMirrorBmode2());


                //重画的时候让刻度被重绘
                mUsImgVList[0].DrawRuler(mUIFeature);
            }
            // This runs after whichever branch was taken, and also when the mode matches none of
            // them. View 0's ruler is therefore redrawn on every call that gets past the null
            // check.
            mUsImgVList[0].DrawRuler(mUIFeature);
        }

        /// <summary>
        /// Each forwarding handler pairs a view with the zoom object of the same index, so each
        /// view keeps its own zoom state. View 1 is included in dual, quarter, bladder dual and
        /// bladder freeze modes, which are all modes other than the three single-image ones.
        /// </summary>
        private void trackBar_zoom_MouseUp(object sender, MouseEventArgs e)
        {
            mUsImgVList[0].trackBar_zoom_MouseUp(mZoomList[0]);

            if ((mUIFeature.GetScreenMode() != UIFeature.ScreenMode.MODE_SINGLE) && (mUIFeature.GetScreenMode() != UIFeature.ScreenMode.MODE_BLADDER_SINGLE) && (mUIFeature.GetScreenMode() != UIFeature.ScreenMode.MODE_DUAL_UNFOLD))
            {
                mUsImgVList[1].trackBar_zoom_MouseUp(mZoomList[1]);
            }
        }

        /// <summary>
        /// A press on the slider is forwarded the same way as the release: always to view 0, and to
        /// view 1 in the multi-view modes.
        /// </summary>
        private void trackBar_zoom_MouseDown(object sender, MouseEventArgs e)
        {
            mUsImgVList[0].trackBar_zoom_MouseDown(mZoomList[0]);

            if ((mUIFeature.GetScreenMode() != UIFeature.ScreenMode.MODE_SINGLE) && (mUIFeature.GetScreenMode() != UIFeature.ScreenMode.MODE_BLADDER_SINGLE) && (mUIFeature.GetScreenMode() != UIFeature.ScreenMode.MODE_DUAL_UNFOLD))
            {
                mUsImgVList[1].trackBar_zoom_MouseDown(mZoomList[1]);
            }
        }
        /// <summary>
        /// Both views get the same slider value, so in two-view modes the halves zoom together from
        /// one control.
        /// </summary>
        private void trackBar_zoom_Scroll(object sender, EventArgs e)
        {
            mUsImgVList[0].trackBar_zoom_Scroll(mZoomList[0], trackBar_zoom.Value, mUIFeature);

            if ((mUIFeature.GetScreenMode() != UIFeature.ScreenMode.MODE_SINGLE) && (mUIFeature.GetScreenMode() != UIFeature.ScreenMode.MODE_BLADDER_SINGLE) && (mUIFeature.GetScreenMode() != UIFeature.ScreenMode.MODE_DUAL_UNFOLD))
            {
                mUsImgVList[1].trackBar_zoom_Scroll(mZoomList[1], trackBar_zoom.Value, mUIFeature);
            }
        }
        /// <summary>
        /// Mouse release on the image is routed through view 0's zoom object, and through view 1's
        /// as well in multi-view modes.
        /// </summary>
        private void UsImageView_MouseUp(object sender, EventArgs e)
        {
            mUsImgVList[0].us_image_MouseUpCallBack(mZoomList[0]);

            if ((mUIFeature.GetScreenMode() != UIFeature.ScreenMode.MODE_SINGLE) && (mUIFeature.GetScreenMode() != UIFeature.ScreenMode.MODE_BLADDER_SINGLE) && (mUIFeature.GetScreenMode() != UIFeature.ScreenMode.MODE_DUAL_UNFOLD))
            {
                mUsImgVList[1].us_image_MouseUpCallBack(mZoomList[1]);
            }
        }

        /// <summary>
        /// Mouse press on the image uses the same routing as release, so the press and release for
        /// a view go to the same zoom object.
        /// </summary>
        private void UsImageView_MouseDown(object sender, EventArgs e)
        {
            mUsImgVList[0].us_image_MouseDownCallBack(mZoomList[0]);

            if ((mUIFeature.GetScreenMode() != UIFeature.ScreenMode.MODE_SINGLE) && (mUIFeature.GetScreenMode() != UIFeature.ScreenMode.MODE_BLADDER_SINGLE) && (mUIFeature.GetScreenMode() != UIFeature.ScreenMode.MODE_DUAL_UNFOLD))
            {
                mUsImgVList[1].us_image_MouseDownCallBack(mZoomList[1]);
            }
        }

        /// <summary>
        /// Move events also pass the current slider value, so each view can handle the move with
        /// the zoom level the slider shows.
        /// </summary>
        private void UsImageView_MouseMove(object sender, EventArgs e)
        {
            mUsImgVList[0].us_image_MouseMoveCallBack(mZoomList[0], trackBar_zoom.Value);

            if ((mUIFeature.GetScreenMode() != UIFeature.ScreenMode.MODE_SINGLE) && (mUIFeature.GetScreenMode() != UIFeature.ScreenMode.MODE_BLADDER_SINGLE) && (mUIFeature.GetScreenMode() != UIFeature.ScreenMode.MODE_DUAL_UNFOLD))
            {
                mUsImgVList[1].us_image_MouseMoveCallBack(mZoomList[1], trackBar_zoom.Value);
            }
        }

        /// <summary>
        /// usImageMode is used directly as an index into mZoomList, so it must be one of the
        /// indices set up above, such as 0, 1, 4 or 5. It returns the initial scale that
        /// InitZoomSetting recorded for that entry.
        /// </summary>
        private float UsImageView_GetInitialZoomScale(int usImageMode)
        {
            return mZoomList[usImageMode].fInitial_Zoom_scale;
        }

        /// <summary>
        /// Callback used by the views to redraw the PW image. It passes the current pause state
        /// bPause_on.
        /// </summary>
        private void UsImageView_ShowPWmodeImage()
        {
            this.ShowPWmodeImage(bPause_on);
        }

        /// <summary>
        /// Loads cine frame index into the display buffer and draws it. The width comes from
        /// libGetCineWidth(index), but the height comes from libGetImageHeightPx, which does not
        /// take the index. The byte count is width × height × nARGB_size; for example, 640 × 480
        /// pixels at 4 bytes each is 1,228,800 bytes.
        /// </summary>
        private void CineBufShowUltrasoundImage(int index, bool isShowTrackerBar, bool isSaveClick, bool isTrackerBarScroll)
        {
            nDisplayBufferWidth_tmp = LibManager.libGetCineWidth(index);
            nDisplayBufferHeight_tmp = LibManager.libGetImageHeightPx();

            // Marshal.Copy copies that many bytes from the unmanaged pointer into a new managed
            // array. The pointer must refer to at least width × height × nARGB_size bytes.
            IntPtr data_array_ref = LibManager.libGetRawImage(index);
            byte[] data_array = new byte[nDisplayBufferWidth_tmp * nDisplayBufferHeight_tmp * nARGB_size];
            Marshal.Copy(data_array_ref, data_array, 0, nDisplayBufferWidth_tmp * nDisplayBufferHeight_tmp * nARGB_size);

            // Array.Copy throws if p_uchDisplayBuffer is shorter than the frame, so that buffer
            // must be sized for the largest frame.
            Array.Copy(data_array, p_uchDisplayBuffer, nDisplayBufferWidth_tmp * nDisplayBufferHeight_tmp * nARGB_size);

            // The committed sizes are updated only after the copy has succeeded. The _tmp sizes
            // set above stay in place and become the baseline for the next ResetUsImage.
            nDisplayBufferWidth = nDisplayBufferWidth_tmp;//compare and redefine
            nDisplayBufferHeight = nDisplayBufferHeight_tmp;

            if ((mAIMode.BLADDER_MEASURE == true) && (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_BLADDER_FREEZE))
            {//此处需要注意，因为listner_native‘IsImgUpdate()’ control ultrasound image update or not,
             //in BLADDER MEASURE show takes much time, list_native will allow to overwrite new source image again,
             //Because of that, we must use true fuction to block overwrite new ultrasound image.
                ShowUltraSoundImage(false, isShowTrackerBar, false, false, false, isSaveClick, isTrackerBarScroll, true);
            }
            else
            {
                ShowUltraSoundImage(false, isShowTrackerBar, false, false, false, isSaveClick, isTrackerBarScroll, false);
            }
        }

        /// <summary>
        /// Refreshes the preset panel from mUIFeature and triggers a Freeze click before showing
        /// the panel and raising it above the other controls.
        /// </summary>
        private void UsImageView_ShowPanelPreset()
        {

            mPanelPreset.updatePreSettingUI(mUIFeature);
            button_Freeze.PerformClick();//按下会键

            mPanelPreset.Show();
            mPanelPreset.BringToFront();

        }


        /// <summary>
        /// Shows the loading indicator, records the set and part ids and the preset title, and
        /// triggers a Freeze click. It then applies the preset with setProbeByPresetID and returns
        /// that call's result.
        /// </summary>
        private bool PanelPreset_SetProbeByPresetID(int setId, int partId, string presetNameTitle)
        {

            ShowLoading();

            // mPresetId stores partId and mSettingId stores setId, while nCurrSetId also gets
            // setId.
            mPresetId = partId;//协助下一次登入时，下拉选项预设填入的id
            mSettingId = setId;  //协助下一次登入下拉选项设定第几个预设

            nCurrSetId = setId;
            strCurrPresetNameTitle = presetNameTitle;
            button_Freeze.PerformClick();//模拟按下freeze键

            return setProbeByPresetID(setId);
        }
        /// <summary>
        /// Does the same bookkeeping and Freeze click as PanelPreset_SetProbeByPresetID, but does
        /// not call setProbeByPresetID. It sets bApplyPresetIfBmodeSwitched instead and always
        /// returns true.
        /// </summary>
        private bool PanelPreset_SetProbeByPresetIDAfterBmode(int setId, int partId, string presetNameTitle)
        {

            ShowLoading();

            mPresetId = partId;//协助下一次登入时，下拉选项预设填入的id
            mSettingId = setId;  //协助下一次登入下拉选项设定第几个预设

            nCurrSetId = setId;
            strCurrPresetNameTitle = presetNameTitle;
            bApplyPresetIfBmodeSwitched = true;
            button_Freeze.PerformClick();//模拟按下freeze键

            return true;
        }
        /// <summary>
        /// Switches from the body mark selection view to the body mark view and brings the latter
        /// to the front.
        /// </summary>
        private void UsImageViewBodymarkView_Click()
        {


            mBodymarkSelectView.Hide();
            mBodymarkView.Show();
            mBodymarkView.BringToFront();
        }
        /// <summary>
        /// Scrolling the tracker bar shows the chosen frame with isTrackerBarScroll true and
        /// isShowTrackerBar true.
        /// </summary>
        private void UsImageViewCineBufShowUltrasoundImage_Scroll(int index)
        {
            CineBufShowUltrasoundImage(index, true, false, true);
        }

        /// <summary>
        /// Steps one frame back only when tracker_bar_Value is above 0, so the index never goes
        /// below 0. For example, at value 0 a click does nothing, and at value 5 it shows frame 4.
        /// ClickedByTrackerBarArrow is called before the frame is drawn.
        /// </summary>
        private void UsImageViewCineBufLeftArrow_Click()
        {
            if (mUsImgVList[0].mUsImageFull.tracker_bar_Value > 0)
            {
                mUsImgVList[0].mUsImageFull.tracker_bar_Value = mUsImgVList[0].mUsImageFull.tracker_bar_Value - 1;
                mUsImgVList[0].ClickedByTrackerBarArrow();
                CineBufShowUltrasoundImage(mUsImgVList[0].mUsImageFull.tracker_bar_Value, true, false, false);
            }
        }

        /// <summary>
        /// Steps one frame forward only while tracker_bar_Value is below tracker_bar_Maximum − 1.
        /// With a maximum of 100 the last frame reachable is index 99, and a click at 99 does
        /// nothing. It calls ClickedByTrackerBarArrow and then draws the new frame, in the same
        /// order as the left arrow.
        /// </summary>
        private void UsImageViewCineBufRightArrow_Click()
        {
            if (mUsImgVList[0].mUsImageFull.tracker_bar_Value < mUsImgVList[0].mUsImageFull.tracker_bar_Maximum-1)
            {
                mUsImgVList[0].mUsImageFull.tracker_bar_Value = mUsImgVList[0].mUsImageFull.tracker_bar_Value + 1;
                mUsImgVList[0].ClickedByTrackerBarArrow();
                CineBufShowUltrasoundImage(mUsImgVList[0].mUsImageFull.tracker_bar_Value, true, false, false);
            }
        }
    }
}
