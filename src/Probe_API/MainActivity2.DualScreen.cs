/*
 * Handles the main form's dual-screen actions, redraws after a cine trackbar release, lays out the
 * imaging-mode buttons after a mode switch, and shows or hides the AI measure control. Copy,
 * upload, import and import-confirm each set the static UsImageView flags isCopiedToSplit2Screen
 * and isLoadedToSplit2Screen before they redraw. Import and its preview work in two steps. The
 * import handler stores the chosen path in strSelectedImportDisplayImageFilePath and shows a
 * bordered preview with close and confirm icons, then confirm or close reads or clears that path.
 * UIOnModeSwitched places buttons relative to button_Freeze, picks which to show from
 * bFeatureEnable, the screen mode and the preset, and then calls UIShowForAI and updates every
 * image view.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Probe_API.CustomView.AI_Measure;
using Probe_API.Model;
using Probe_API.Tools;
using Image = System.Drawing.Image;

namespace Probe_API
{
    public partial class MainActivity2 : Form, UsImageView.CommonCallback
    {
        /// <summary>
        /// Runs when the cine trackbar is released. Measurements are cleared first, then AI
        /// inference is re-run for the newly shown frame. The fat check comes first, so if both the
        /// fat and IMT flags are set, only the fat measurement is redone.
        /// </summary>
        private void UsImageViewCineBufTrackerBarMouseDownToUp_Click()
        {
            // This runs before either branch, so measurements are removed even when neither AI
            // measure is on.
            ClearMeasurement();
            if (CustomView.AI_Measure.AIMeasureViewItem.isFatMeasureON)
            {
                PrepareAIImage();
                ShowAIInferenceResult(Listner.AIModeTag.aiMeasureViewItem_fat_measure.ToString(), AIMeasureViewItem.isFatMeasureON);

            }
            else if (CustomView.AI_Measure.AIMeasureViewItem.isImtMeasureON)
            {
                PrepareAIImage();
                ShowAIInferenceResult(Listner.AIModeTag.aiMeasureViewItem_imt_measure.ToString(), AIMeasureViewItem.isImtMeasureON);
            }
        }

        private void UsImageViewDualScrUnfold_Click()
        {
            // Passes the current screen mode with the flag pair true, false; the bladder cancel
            // handler passes false, true instead.
            split_screen_Click(true, false, mUIFeature.GetScreenMode());
        }

        private void UsImageViewDualScrCopy_Click()
        {
            // The copy flag is set and the load flag cleared before the redraw calls, so a
            // previous import does not stay marked as loaded.
            UsImageView.isCopiedToSplit2Screen = true;
            UsImageView.isLoadedToSplit2Screen = false;

            // Only the third flag is true here, whereas the import-confirm handler sets the
            // fourth.
            ShowUltraSoundImage(false, true, true, false, false, false, false, false);
            ResetUsImage(false, true);

        }

        private void UsImageViewDualScrUpload_Click()
        {
            // Only the copy flag is cleared here, and isLoadedToSplit2Screen is left as it was.
            UsImageView.isCopiedToSplit2Screen = false;


            PatientModel curPatientModel = DeviceConnActivity.curPM;

            // The folder is MRN_last_first_middle with a trailing separator. For example, MRN
            // "42", last "L", first "F" and middle "M" give "42_L_F_M/".
            var FolderName = curPatientModel.get_MRN() + "_" +
                                      curPatientModel.get_lastName() + "_" +
                                      curPatientModel.get_firstName() + "_" +
                                      curPatientModel.get_middleName() + "/";

            // The folder name already ends in "/", so with DBDestDir "D" the path becomes
            // "D/42_L_F_M/", which ends with a separator.
            string filePath = DeviceConnActivity.DBDestDir + "/" + FolderName;

            // A failure to create the folder is logged and shown, and nothing is saved.
            try
            {
                // Directory.CreateDirectory does not fail if the folder already exists, so
                // repeated uploads for the same patient reuse the folder.
                System.IO.Directory.CreateDirectory(filePath);
                System.Console.WriteLine("Folder created successfully.");
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("An error occurred: " + ex.Message);
                AddToastLabel("An error occurred: " + ex.Message);
                return;
            }

            // The screen mode enum is passed as an int, along with the target folder and the "bmp"
            // format.
            saveImageMultipleScreen((int)mUIFeature.GetScreenMode(), filePath, null, "bmp"); 
        

            AddToastLabel("Saved to: " + filePath);
        }

        private void UsImageViewDualScrImport_Click()
        {
            // The load flag is set before the dialog opens and is cleared again in the cancel
            // branch below.
            UsImageView.isLoadedToSplit2Screen = true;

            OpenFileDialog openFileDialog = new OpenFileDialog();

            // Set the filter options and initial directory
            openFileDialog.Filter = "PNG files (*.png)|*.png|All files (*.*)|*.*";

            PatientModel curPatientModel = DeviceConnActivity.curPM;
            // The folder name comes from the user settings XML at GetUserSetXmlPath, read with an
            // empty default.
            string APIKEY_folderName = SharedPreferences.prefs.ReadXML("APIKEY_FOLDER_NAME", "", SharedPreferences.prefs.GetUserSetXmlPath());

            string updatedImageFolder = curPatientModel.get_MRN() + "_" +
                                     curPatientModel.get_lastName() + "_" +
                                     curPatientModel.get_firstName() + "_" +
                                     curPatientModel.get_middleName() + "/";

            // Get the UserProfile folder path
            string userProfileFolder = System.Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);

            // For example, profile "U", settings folder "A" and patient folder "42_L_F_M/" give
            // "U/Documents/A/42_L_F_M/". Unlike upload, a failure to create either folder here is
            // only logged, and the dialog still opens.
            string filePath = userProfileFolder + "/Documents/" + APIKEY_folderName + "/" + updatedImageFolder;
            try
            {
                System.IO.Directory.CreateDirectory(filePath);
                System.Console.WriteLine("Folder created successfully.");
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("An error occurred: " + ex.Message);
            }

            string DualScreenImportImage_folder = "DualScreenImportImage/";
            // The import subfolder name must stay in this path, because the confirm handler swaps
            // it for the raw folder name.
            string dest_dualscreen_filepath = filePath + DualScreenImportImage_folder;
            try
            {
                System.IO.Directory.CreateDirectory(dest_dualscreen_filepath);
                System.Console.WriteLine("Folder created successfully.");
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("An error occurred: " + ex.Message);
            }

            openFileDialog.InitialDirectory = dest_dualscreen_filepath;

            // Show the dialog and check if a file was selected
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                string selectedFilePath = openFileDialog.FileName;
                // Stored so the confirm and close handlers of the preview can use or clear it.
                strSelectedImportDisplayImageFilePath = selectedFilePath;
                using (FileStream fs = new FileStream(selectedFilePath, FileMode.Open))
                {
                    // A Bitmap built from a stream depends on that stream, so the pixels are drawn
                    // into an independent bitmap of the same size and pixel format. That copy can
                    // outlive the stream.
                    Bitmap img = new Bitmap(fs);

                    // Any earlier preview bitmap is disposed before it is replaced.
                    bimage_dual_import_smallImage?.Dispose();
                    bimage_dual_import_smallImage = new Bitmap(img.Width, img.Height, img.PixelFormat);
                    using (Graphics sg = Graphics.FromImage(bimage_dual_import_smallImage))
                    {
                        sg.DrawImage(img, Point.Empty);
                        sg.Flush();
                        pictureBox_dual_screen_import_smallImage.Image = bimage_dual_import_smallImage;
                        fs.Flush();
                    }

                    // The border is drawn onto the same bitmap the picture box already shows.
                    Graphics gra = Graphics.FromImage(bimage_dual_import_smallImage);
                    Pen penDraw1 = new Pen(Color.FromArgb(255, 255, 255));
                    penDraw1.Width = 20;
                    // Each line runs along an edge with a 20-pixel pen centred on it, so only the
                    // inner half, about 10 pixels, falls inside the image.
                    gra.DrawLine(penDraw1, 0, 0, bimage_dual_import_smallImage.Width, 0);
                    gra.DrawLine(penDraw1, bimage_dual_import_smallImage.Width, 0, bimage_dual_import_smallImage.Width, bimage_dual_import_smallImage.Height);
                    gra.DrawLine(penDraw1, bimage_dual_import_smallImage.Width, bimage_dual_import_smallImage.Height, 0, bimage_dual_import_smallImage.Height);
                    gra.DrawLine(penDraw1, 0, bimage_dual_import_smallImage.Height, 0, 0);
                    penDraw1.Dispose();
                    gra.Dispose();

                    // For an 800x600 image the ratio is 1.333. With a form Height of 1000, the
                    // preview becomes 1066x800 and is centred on the form.
                    float aspect_ratio = (float)img.Width / img.Height;
                    pictureBox_dual_screen_import_smallImage.Visible = true;
                    pictureBox_dual_screen_import_smallImage.Size = new Size((int)(Height * 0.8 * aspect_ratio), (int)(Height * 0.8));
                    pictureBox_dual_screen_import_smallImage.Location = new Point(this.Width / 2 - pictureBox_dual_screen_import_smallImage.Width / 2, this.Height / 2 - pictureBox_dual_screen_import_smallImage.Height / 2);
                    pictureBox_dual_screen_import_smallImage.BringToFront();

                    pictureBox_dual_screen_import_smallImage_close.Image?.Dispose();
                    pictureBox_dual_screen_import_smallImage_close.Image = Image.FromFile("Resource/close_icon45_45.png");
                    // The close icon is square at 8% of the preview height, which is 64 for a
                    // height of 800. Its X of 1066 - 64 = 1002 is worked out from the preview's
                    // width alone, not from its Location.
                    pictureBox_dual_screen_import_smallImage_close.Size = new Size((int)(pictureBox_dual_screen_import_smallImage.Height * 0.08), (int)(pictureBox_dual_screen_import_smallImage.Height * 0.08));
                    pictureBox_dual_screen_import_smallImage_close.Location = new Point(pictureBox_dual_screen_import_smallImage.Width - pictureBox_dual_screen_import_smallImage_close.Width, 0);
                    pictureBox_dual_screen_import_smallImage_close.BringToFront();

                    pictureBox_dual_screen_import_smallImage_confirm.Image?.Dispose();
                    pictureBox_dual_screen_import_smallImage_confirm.Image = Image.FromFile("Resource/ic_done_black.png");
                    // The confirm icon is square at 10% of the preview height, which is 80. It is
                    // centred horizontally at 1066/2 - 40 = 493, and its Y is 0.85 * 800 = 680.
                    pictureBox_dual_screen_import_smallImage_confirm.Size = new Size((int)(pictureBox_dual_screen_import_smallImage.Height * 0.1), (int)(pictureBox_dual_screen_import_smallImage.Height * 0.1));
                    pictureBox_dual_screen_import_smallImage_confirm.Location = new Point(pictureBox_dual_screen_import_smallImage.Width / 2 - pictureBox_dual_screen_import_smallImage_confirm.Width / 2, (int)(pictureBox_dual_screen_import_smallImage.Height * 0.85));
                    pictureBox_dual_screen_import_smallImage_confirm.BringToFront();
                    // The source bitmap is released, because the preview now draws from its own
                    // copy.
                    img.Dispose();

                }

                Console.WriteLine("Selected file path: " + selectedFilePath);
            }
            else
            {
                // Cancelling the dialog undoes the load flag set at the start of the handler.
                UsImageView.isLoadedToSplit2Screen = false;
                Console.WriteLine("No file selected.");
            }

            // This toast appears whether or not a file was chosen.
            AddToastLabel("UsImageViewDualScrImport_Click is called");
        }

        private void pictureBox_dual_screen_import_smallImage_close_MouseClick(object sender, MouseEventArgs e)
        {
            // The preview is hidden and the stored path emptied, so a later confirm has no
            // previewed path to load.
            pictureBox_dual_screen_import_smallImage.Visible = false;
            strSelectedImportDisplayImageFilePath = "";
            UsImageView.isLoadedToSplit2Screen = false;
        }

        private void pictureBox_dual_screen_import_smallImage_confirm_MouseClick(object sender, MouseEventArgs e)
        {
            // Confirm loads a different file from the one previewed. It opens the same name under
            // a DualScreenImportImageRaw folder, and Replace changes every occurrence of the
            // folder name in the path. If the path does not contain it, or no such raw file
            // exists, the previewed file itself is opened. This relies on a preceding successful
            // import, because the close handler empties the path.
            string selectedFilePath = strSelectedImportDisplayImageFilePath.Replace("DualScreenImportImage", "DualScreenImportImageRaw");
            if (!File.Exists(selectedFilePath))
                selectedFilePath = strSelectedImportDisplayImageFilePath;
            // The preview is hidden before the full image is read.
            pictureBox_dual_screen_import_smallImage.Visible = false;
            using (FileStream fss = new FileStream(selectedFilePath, FileMode.Open))
            {
                Bitmap img1 = new Bitmap(fss);
                bimage_dual_import?.Dispose();
                // The image is copied into bimage_dual_import, and any earlier import is disposed,
                // so it stays valid after the stream closes.
                bimage_dual_import = new Bitmap(img1.Width, img1.Height, img1.PixelFormat);
                using (Graphics gg = Graphics.FromImage(bimage_dual_import))
                {
                    gg.DrawImage(img1, Point.Empty);
                    gg.Flush();
                }
                img1.Dispose();
                // The freeze state chooses the second argument, and the fourth, set in both calls,
                // goes with the loaded image.
                if (bIsFreeze)
                {
                    ShowUltraSoundImage(false, true, false, true, false, false, false, false);
                }
                else
                {
                    ShowUltraSoundImage(false, false, false, true, false, false, false, false);
                }
                fss.Flush();
            }
            // The reset runs after the stream is closed, with the same arguments as the copy
            // handler.
            ResetUsImage(false, true);
        }

        private void UsImageViewBladderCancel_Click()
        {
            // The screen mode is read again after this call, so the prompt below reflects whatever
            // mode split_screen_Click has left.
            split_screen_Click(false, true, UIFeature.ScreenMode.MODE_BLADDER_FREEZE);
            if (strCurrPresetNameTitle == "Bladder Meas.")
            {
                // With the bladder preset, a single screen asks for the transverse view and a dual
                // screen asks for the longitudinal one. Any other mode shows no prompt.
                if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_BLADDER_SINGLE)
                {
                    AddToastLabel("Please capture the image of Transverse view");
                }
                else if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_BLADDER_DUAL)
                {
                    AddToastLabel("Please capture the image of Longitudinal view");
                }
            }
        }

        private void UIOnModeSwitched()
        {
            // Update Size&Position
            button_B.Size = new Size((int)(button_Freeze.Width / 3.5), button_Freeze.Height);
            button_B.Location = new Point(button_Freeze.Location.X,
                button_Freeze.Location.Y + button_Freeze.Height + (int)(button_Freeze.Height / 4.375));
            button_M.Size = new Size(button_B.Size.Width, button_B.Size.Height);
            button_M.Location = new Point(button_Freeze.Location.X +
                                          button_Freeze.Width - button_M.Width, button_B.Location.Y);
            button_CF.Size = new Size(button_B.Size.Width, button_B.Size.Height);
            button_CF.Location = new Point(
                button_B.Location.X + button_B.Width +
                (button_Freeze.Width - button_B.Width - button_CF.Width - button_M.Width) / 2,
                button_B.Location.Y);
            // PW and PD are 159 wide (350 / 2.2) on a second row, 12 pixels (70 / 5.83) below B,
            // at the left and right edges.
            button_PW.Size = new Size((int)(button_Freeze.Width / 2.2), button_B.Size.Height);
            button_PW.Location = new Point(button_Freeze.Location.X,
                button_B.Location.Y + button_B.Height + (int)(button_Freeze.Height / 5.83));
            button_PD.Size = new Size(button_PW.Width, button_PW.Height);
            button_PD.Location = new Point(button_Freeze.Location.X +
                                           button_Freeze.Width - button_PD.Width, button_PW.Location.Y);

            // The control panel starts at 95% of the mode panel's height. Some branches below move
            // it up instead.
            flowLayoutPanel_Controls.Location = new Point(flowLayoutPanel_Controls.Location.X, panel_Modes.Location.Y +
                                                                                               (int)(panel_Modes.Height *
                                                                                                     0.95));
            // Only these five library modes pick control panel items, and any other mode leaves
            // the panel as it was.
            if (LibManager.libGetMode() == Listner.EnumMode.MODE_B)
                SetControlPanelItemsByMode(Listner.EnumMode.MODE_B, bAdv_Setting);
            else if (LibManager.libGetMode() == Listner.EnumMode.MODE_M)
                SetControlPanelItemsByMode(Listner.EnumMode.MODE_M, bAdv_Setting);
            else if (LibManager.libGetMode() == Listner.EnumMode.MODE_C)
                SetControlPanelItemsByMode(Listner.EnumMode.MODE_C, bAdv_Setting);
            else if (LibManager.libGetMode() == Listner.EnumMode.MODE_PD)
                SetControlPanelItemsByMode(Listner.EnumMode.MODE_PD, bAdv_Setting);
            else if (LibManager.libGetMode() == Listner.EnumMode.MODE_PW)
                SetControlPanelItemsByMode(Listner.EnumMode.MODE_PW, bAdv_Setting);

            // B & M
            if (bFeatureEnable[0] && bFeatureEnable[1] && !bFeatureEnable[2] && !bFeatureEnable[3] &&
                !bFeatureEnable[4])
            {
                // This branch needs entries 0 and 1 of bFeatureEnable true and entries 2 to 4
                // false. B and M are widened to 45% of the Freeze width.
                button_B.Show();
                button_M.Show();
                button_CF.Hide();
                button_PW.Hide();
                button_PD.Hide();
                button_B.Size = new Size((int)(button_Freeze.Width * 0.45), button_Freeze.Height);
                button_B.Location = new Point(button_Freeze.Location.X,
                    button_Freeze.Location.Y + button_Freeze.Height + (int)(button_Freeze.Height / 4.375));
                button_M.Size = new Size(button_B.Size.Width, button_B.Size.Height);
                button_M.Location = new Point(button_Freeze.Location.X +
                                              button_Freeze.Width - button_M.Width, button_B.Location.Y);
                // The panel is moved to the PW row's Y even though PW is hidden, so it fills the
                // space the second row would use.
                flowLayoutPanel_Controls.Location = new Point(flowLayoutPanel_Controls.Location.X,
                    panel_Modes.Location.Y + button_PW.Location.Y);

                // In dual and unfold modes only B shows, at the full Freeze size. Screen modes
                // other than these and single keep the visibility set just above.
                if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_DUAL ||
                    mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_DUAL_UNFOLD)
                {
                    button_B.Show();
                    button_M.Hide();
                    button_CF.Hide();
                    button_PW.Hide();
                    button_PD.Hide();
                    button_B.Size = new Size(button_Freeze.Width, button_Freeze.Height);
                }
                else if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_SINGLE)
                {
                    button_B.Show();
                    button_M.Show();
                    button_CF.Hide();
                    button_PW.Hide();
                    button_PD.Hide();
                }
            }

            // B & M & CF
            else if (bFeatureEnable[0] && bFeatureEnable[1] && bFeatureEnable[2] && !bFeatureEnable[3] &&
                     bFeatureEnable[4])
            {
                // This branch needs entries 0, 1, 2 and 4 true and entry 3 false. PD takes the
                // whole PW row at full Freeze size.
                button_B.Show();
                button_M.Show();
                button_CF.Show();
                button_PW.Hide();
                button_PD.Show();
                button_PD.Size = new Size(button_Freeze.Width, button_Freeze.Height);
                button_PD.Location = new Point(button_Freeze.Location.X, button_PW.Location.Y);

                if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_DUAL ||
                    mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_DUAL_UNFOLD)
                {
                    button_B.Show();
                    button_M.Hide();
                    button_CF.Hide();
                    button_PW.Hide();
                    button_PD.Hide();

                    button_B.Size = new Size(button_Freeze.Width, button_Freeze.Height);
                    flowLayoutPanel_Controls.Location = new Point(flowLayoutPanel_Controls.Location.X,
                        panel_Modes.Location.Y + button_PW.Location.Y);
                }
                else if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_SINGLE)
                {
                    button_B.Show();
                    button_M.Show();
                    button_CF.Show();
                    button_PW.Hide();
                    button_PD.Show();
                }
            }
            //B & M & CF & PW & PD
            else
            {
                // Every other combination of flags comes here, not only the one with all five
                // enabled. Screen modes other than dual, unfold and single leave visibility as set
                // before this method.
                if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_DUAL ||
                    mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_DUAL_UNFOLD)
                {
                    button_B.Show();
                    button_M.Hide();
                    button_CF.Hide();
                    button_PW.Hide();
                    button_PD.Hide();

                    button_B.Size = new Size(button_Freeze.Width, button_Freeze.Height);
                    flowLayoutPanel_Controls.Location = new Point(flowLayoutPanel_Controls.Location.X,
                        panel_Modes.Location.Y + button_PW.Location.Y);
                }
                else if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_SINGLE)
                {
                    button_B.Show();
                    button_M.Show();
                    button_CF.Show();
                    button_PW.Show();
                    button_PD.Show();
                }
            }
            // The bladder preset overrides all of the above and leaves only B. Its width spans
            // from B's left edge to M's right edge. In the B and M branch that is 350, the full
            // Freeze width.
            if (strCurrPresetNameTitle == "Bladder Meas.")
            {
                button_B.Show();
                button_M.Hide();
                button_CF.Hide();
                button_PW.Hide();
                button_PD.Hide();

                button_B.Size = new Size(button_M.Location.X - button_B.Location.X + button_M.Width, button_Freeze.Height);
                button_B.Location = new Point(button_Freeze.Location.X, button_Freeze.Location.Y + button_Freeze.Height + (int)(button_Freeze.Height / 4.375));
                flowLayoutPanel_Controls.Location = new Point(flowLayoutPanel_Controls.Location.X, panel_Modes.Location.Y + button_PW.Location.Y);
            }

            // Update Setting & Set UI In Each Screen
            if (!bIsFreeze)
            {
                // Settings are applied only while live, so a frozen image keeps its parameters.
                SetParamAfterPresetOrMode();
            }

            
            // The AI control is updated first, and then each image view gets the PW flag and the
            // freeze state.
            UIShowForAI();
            mUsImgVList.ForEach(usImgV =>
            {
                usImgV.UIOnModeSwitched(nIsPWmode, bIsFreeze);
            });

            // Z-order: view 0 always comes front for these modes. B in dual mode adds view 1, M
            // adds view 4 and PW adds view 5, so the list needs at least six views. The depth box
            // stays on top in B, C and PD.
            if (LibManager.libGetMode() == Listner.EnumMode.MODE_B)
            {
                mUsImgVList[0].BringToFront();
                if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_DUAL)
                    mUsImgVList[1].BringToFront();
                comboBox_depth.BringToFront();
            }
            else if (LibManager.libGetMode() == Listner.EnumMode.MODE_C)
            {
                mUsImgVList[0].BringToFront();
                comboBox_depth.BringToFront();
            }
            else if (LibManager.libGetMode() == Listner.EnumMode.MODE_PD)
            {
                mUsImgVList[0].BringToFront();
                comboBox_depth.BringToFront();
            }
            else if (LibManager.libGetMode() == Listner.EnumMode.MODE_M)
            {
                mUsImgVList[0].BringToFront();
                mUsImgVList[4].BringToFront();
            }
            else if (LibManager.libGetMode() == Listner.EnumMode.MODE_PW)
            {
                mUsImgVList[0].BringToFront();
                mUsImgVList[5].BringToFront();
            }
            // The loading indicator is closed only after layout and redraw are done.
            CloseLoading();
        }

        /// <summary>
        /// The AI measure icon and label are hidden first, and are shown only for a matching
        /// licence, probe, preset, B mode and screen mode. In B mode with a screen mode that does
        /// not match, AI is also turned off: the icon and label are set to OFF, the measure view is
        /// cleared and hidden, and mAIMode is cleared. If the licence or preset does not match, or
        /// the mode is not B, the control is only hidden.
        /// </summary>
        private void UIShowForAI()
        {
            mFreezeLeftView.pictureBox_ai_measure.Visible = false;
            mFreezeLeftView.label_ai_measure.Visible = false;
            // Licence 0 with a linear probe covers MSK. The branches are tried in order, and the
            // preset must match the label text exactly.
            if (LibManager.libGetSoftwareLicenceAvailable(0) && mUIFeature.isLinear() && label_RP_Curr_Preset.Text == "MSK") // MSK
            {
                if (LibManager.GetMode() == Listner.EnumMode.MODE_B)
                {
                    if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_SINGLE)
                    {
                        mFreezeLeftView.pictureBox_ai_measure.Visible = true;
                        mFreezeLeftView.label_ai_measure.Visible = true;
                    }
                    else
                    {
                        if (mAIMode.FAT_MEASURE || mAIMode.IMT_MEASURE)
                        {
                            // If a fat or IMT measurement is active, the current cine frame of
                            // view 0 is redrawn before the AI state is cleared.
                            CineBufShowUltrasoundImage(mUsImgVList[0].GetCurrCinbufferIndex(), true, false, false);
                        }
                        // The icon path is relative, so it resolves against the process's current
                        // directory.
                        mFreezeLeftView.pictureBox_ai_measure.BackgroundImage = Image.FromFile("Resource/AI/ic_AIMeasure_off.png");
                        mFreezeLeftView.label_ai_measure.Text = "AI Measure (OFF)";
                        mAIMeasureView.ClearAIMeasure(Listner.AIModeTag.aiMeasureViewItem_none_measure);
                        mAIMeasureView.Visible = false;
                        mAIMode.Clear();
                    }
                        
                }
            }
            else if (LibManager.libGetSoftwareLicenceAvailable(1) && mUIFeature.isLinear() && label_RP_Curr_Preset.Text == "Carotid") // Carotid
            {
                // Same as the MSK branch, but gated by licence 1 and the Carotid preset.
                if (LibManager.GetMode() == Listner.EnumMode.MODE_B)
                {
                    if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_SINGLE)
                    {
                        mFreezeLeftView.pictureBox_ai_measure.Visible = true;
                        mFreezeLeftView.label_ai_measure.Visible = true;
                    }
                    else
                    {
                        if (mAIMode.FAT_MEASURE || mAIMode.IMT_MEASURE)
                        {
                            CineBufShowUltrasoundImage(mUsImgVList[0].GetCurrCinbufferIndex(), true, false, false);
                        }
                        mFreezeLeftView.pictureBox_ai_measure.BackgroundImage = Image.FromFile("Resource/AI/ic_AIMeasure_off.png");
                        mFreezeLeftView.label_ai_measure.Text = "AI Measure (OFF)";
                        mAIMeasureView.ClearAIMeasure(Listner.AIModeTag.aiMeasureViewItem_none_measure);
                        mAIMeasureView.Visible = false;
                        mAIMode.Clear();
                    }
                }
            }
            else if (LibManager.libGetSoftwareLicenceAvailable(1) && mUIFeature.isConvex() && label_RP_Curr_Preset.Text == "Bladder Meas.") // Bladder
            {
                // The bladder branch needs a convex probe, and it shows the control only in the
                // bladder freeze screen mode.
                if (LibManager.GetMode() == Listner.EnumMode.MODE_B)
                {
                    if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_BLADDER_FREEZE)
                    {
                        mFreezeLeftView.pictureBox_ai_measure.Visible = true;
                        mFreezeLeftView.label_ai_measure.Visible = true;
                    }
                    else
                    {
                        // Unlike the other two branches, turning AI off here does not redraw the
                        // cine frame first.
                        mFreezeLeftView.pictureBox_ai_measure.BackgroundImage = Image.FromFile("Resource/AI/ic_AIMeasure_off.png");
                        mFreezeLeftView.label_ai_measure.Text = "AI Measure (OFF)";
                        mAIMeasureView.ClearAIMeasure(Listner.AIModeTag.aiMeasureViewItem_none_measure);
                        mAIMeasureView.Visible = false;
                        mAIMode.Clear();
                    }
                        
                }
            }
        }
    }
}
