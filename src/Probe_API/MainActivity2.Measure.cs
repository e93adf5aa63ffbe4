/*
 * Implements the measurement side of the main form. A timer polls AI inference results and turns
 * any coordinates it receives into distance or bladder-volume overlays on the image views.
 * Measurement-menu taps are routed to drawing tools on those views. A save action composes the
 * frozen views and the right panel into one bitmap and stores it in a per-patient folder. The
 * views are reached by slot in mUsImgVList (0, 1, 4 and 5). The showMeasureWindow flag is shared
 * between the toggle handler and every item handler, which reset it to false when they hide the
 * window. FreezeLeftView_MeasureClick must call StartMeasureWindowView before showing the window,
 * so the item set matches the current mode.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.IO;
using static Probe_API.Listner;
using Probe_API.CustomView.BladderMeas;
using Microsoft.Win32;

namespace Probe_API
{
    public partial class MainActivity2 : Form, UsImageView.CommonCallback
    {
        /// <summary>
        /// Runs on each tick of timer_inference while an AI job is pending. Returning early keeps
        /// the timer running so the next tick polls again. Reaching the final line stops polling. A
        /// finished job, a failed job, or no AI mode set all end there.
        /// </summary>
        private void timer_inference_Tick(object sender, EventArgs e)
        {
            // Only the first set flag is served, in the order FAT_MEASURE, IMT_MEASURE,
            // BLADDER_MEASURE. If none is set, the tick goes straight to disabling the timer.
            if (mAIMode.FAT_MEASURE)
            {
                // A fresh result object is made on every tick, so nothing carries over between
                // polls. GetResult fills it for the "MSK" job, and this branch reads slot 0 of
                // each coordinate array.
                Listner.AiInferenceResult aiResult = new Listner.AiInferenceResult();
                // The return code has three cases. Zero means still running, a negative value
                // means the job failed, and any positive value is treated as a finished result
                // here.
                int result = LibManager.aiResult.GetResult(aiResult, "MSK");

                // No result yet
                if (result == 0)
                {
                    // Leaving before the last line keeps the timer enabled, so the job is polled
                    // again on the next tick.
                    return;
                }

                // Inference with error ... process completed
                if (result < 0)
                {
                    System.Console.WriteLine("AI processed completedly with error = {0}", result);
                    AddToastLabel("AI: AI processed with error: " + result);
                    // The loading overlay is closed and polling stops right here. The return then
                    // skips all mask handling, because a failed job leaves nothing to load.
                    CloseLoadingNoMouseHook();
                    timer_inference.Enabled = false;
                    return;
                }

                // Only slot 0 is logged. It holds the upper and lower points this branch later
                // imports as a distance.
                System.Console.WriteLine(string.Format("UpperPoint col: {0}, row: {1}", aiResult.col_up[0], aiResult.row_up[0]));
                System.Console.WriteLine(string.Format("LowerPoint col: {0}, row: {1}", aiResult.col_down[0], aiResult.row_down[0]));
                // The previous AI mask bitmap is released before the field is reassigned below, so
                // repeated runs don't pile up GDI handles.
                if (bimage_AI != null)
                {
                    bimage_AI.Dispose();
                }

                // The mask is read from "mask.png", resolved against the process working
                // directory. If the file is missing, FileStream throws, and nothing in this
                // handler catches it.
                using (var bmpTemp = new System.IO.FileStream("mask.png", System.IO.FileMode.Open))
                {
                    // Opening a PNG image returns the
                    // Image type which is the parent
                    // class of Bitmap

                    // Retrieve the image associated with the PNG file
                    using (System.Drawing.Image img = System.Drawing.Image.FromStream(bmpTemp))
                    {
                        // Create a new Bitmap and define its resolution
                        // Bitmap is the child class of Image
                        bimage_AI = new System.Drawing.Bitmap(img.Width, img.Height, img.PixelFormat);
                        // The PNG is copied into a new Bitmap instead of being kept as loaded. An
                        // image made with Image.FromStream needs its stream open for its whole
                        // lifetime. The copy lets the stream close and lets the file be deleted
                        // just below.
                        using (System.Drawing.Graphics gr = System.Drawing.Graphics.FromImage(bimage_AI))
                        {
                            // Draw img onto the non-indexed Bitmap
                            gr.DrawImage(img, System.Drawing.Point.Empty);
                            gr.Flush();  // Ensure all drawing operations are flushed to the Bitmap
                            gr.Dispose();  // Dispose of the Graphics object
                        }

                        bmpTemp.Flush();
                        bmpTemp.Dispose();
                    }
                }


                // Delete the image and mask
                try
                {
                    // File.Delete does nothing when a file is absent. Only IOException is caught
                    // and logged, so other failures, such as access denied, propagate out of the
                    // tick.
                    System.IO.File.Delete("image.png");
                    System.IO.File.Delete("mask.png");
                }
                catch (System.IO.IOException iox)
                {
                    System.Console.WriteLine("An error occurred when deleting: " + iox.Message);
                }

                // This runs only after a positive result. The view is redrawn and the loading
                // overlay is closed before the coordinates are judged, so each of the three toasts
                // below appears with the overlay already gone.
                ShowUltraSoundImage(false, UsImageView.isShowTrackerBar, false, false, false, false, false, false);
                CloseLoadingNoMouseHook();

                // A coordinate of -1 marks a missing point. If any of the four slot-0 values
                // equals -1, the result counts as nothing detected. For example, col_up[0] = -1
                // with the other three valid gives "AI: Nothing detected".
                if (!(aiResult.col_up[0] != -1 &&
                      aiResult.row_up[0] != -1 &&
                      aiResult.col_down[0] != -1 &&
                      aiResult.row_down[0] != -1))
                {
                    AddToastLabel("AI: Nothing detected");
                }
                else
                {
                    // Reached only when no value is -1. A value below -1, for example row_down[0]
                    // = -2, fails the >= -1 test and is reported as no license. Only all-valid
                    // coordinates reach the import.
                    if (!(aiResult.col_up[0] >= -1 &&
                          aiResult.row_up[0] >= -1 &&
                          aiResult.col_down[0] >= -1 &&
                          aiResult.row_down[0] >= -1))
                    {
                        AddToastLabel("AI: No license");
                    }
                    else
                    {
                        // Distance slot 0 is selected before the import so the AI line is placed
                        // in that slot. The points then pass in col/row order, upper point first,
                        // and the last two arguments are fixed values.
                        mUsImgVList[0].SetDistanceIndex(0);
                        mUsImgVList[0].StartImportDistance(0, aiResult.col_up[0], aiResult.row_up[0], aiResult.col_down[0], aiResult.row_down[0], -1, 8715357);

                    }

                }

            }
            else if (mAIMode.IMT_MEASURE)
            {
                // Same flow as the MSK branch, but for the "IMT" job. Every coordinate read in
                // this branch comes from slot 1 of the result arrays.
                Listner.AiInferenceResult aiResult = new Listner.AiInferenceResult();
                int result = LibManager.aiResult.GetResult(aiResult, "IMT");

                // No result yet
                if (result == 0)
                {
                    return;
                }

                // Inference with error ... process completed
                if (result < 0)
                {
                    // As in the MSK branch, an error closes the overlay and stops the timer. The
                    // return skips the mask file, which is left in place on disk.
                    System.Console.WriteLine("AI processed completedly with error = {0}", result);
                    AddToastLabel("AI: AI processed with error: " + result);
                    CloseLoadingNoMouseHook();
                    timer_inference.Enabled = false;
                    return;
                }

                // Slot 1 is logged because it is the slot this branch imports. Slot 0 belongs to
                // the MSK job.
                System.Console.WriteLine(string.Format("UpperPoint col: {0}, row: {1}", aiResult.col_up[1], aiResult.row_up[1]));
                System.Console.WriteLine(string.Format("LowerPoint col: {0}, row: {1}", aiResult.col_down[1], aiResult.row_down[1]));
                // The bitmap is shared with the MSK branch. It is released before it is replaced,
                // since only one AI mask is kept at a time.
                if (bimage_AI != null)
                {
                    bimage_AI.Dispose();
                }

                // The mask file name is the same as in the MSK branch, so the two jobs must not
                // leave overlapping files. Each branch deletes it once it has been read.
                using (var bmpTemp = new System.IO.FileStream("mask.png", System.IO.FileMode.Open))
                {
                    // Opening a PNG image returns the
                    // Image type which is the parent
                    // class of Bitmap

                    // Retrieve the image associated with the PNG file
                    using (System.Drawing.Image img = System.Drawing.Image.FromStream(bmpTemp))
                    {
                        // Create a new Bitmap and define its resolution
                        // Bitmap is the child class of Image
                        bimage_AI = new System.Drawing.Bitmap(img.Width, img.Height, img.PixelFormat);
                        using (System.Drawing.Graphics gr = System.Drawing.Graphics.FromImage(bimage_AI))
                        {
                            // Draw img onto the non-indexed Bitmap
                            gr.DrawImage(img, System.Drawing.Point.Empty);
                            gr.Flush();  // Ensure all drawing operations are flushed to the Bitmap
                            gr.Dispose();  // Dispose of the Graphics object
                        }

                        bmpTemp.Flush();
                        bmpTemp.Dispose();
                    }
                }

                // Delete the image and mask
                try
                {
                    // Deletion works the same way as in the MSK branch: a missing file is silently
                    // ignored, and an IOException is only logged.
                    System.IO.File.Delete("image.png");
                    System.IO.File.Delete("mask.png");
                }
                catch (System.IO.IOException iox)
                {
                    System.Console.WriteLine("An error occurred when deleting: " + iox.Message);
                }

                // The view is redrawn and the overlay is closed before any outcome toast,
                // mirroring the MSK branch.
                ShowUltraSoundImage(false, UsImageView.isShowTrackerBar, false, false, false, false, false, false);
                CloseLoadingNoMouseHook();

                // The -1 sentinel rule from the MSK branch applies, here to slot 1. Any single -1
                // among the four values means nothing was detected.
                if (!(aiResult.col_up[1] != -1 &&
                      aiResult.row_up[1] != -1 &&
                      aiResult.col_down[1] != -1 &&
                      aiResult.row_down[1] != -1))
                {
                    AddToastLabel("AI: Nothing detected");
                }
                else
                {
                    // A value below -1 in slot 1 leads to the no-license toast. Otherwise the
                    // slot-1 points become distance 0 on view 0.
                    if (!(aiResult.col_up[1] >= -1 &&
                          aiResult.row_up[1] >= -1 &&
                          aiResult.col_down[1] >= -1 &&
                          aiResult.row_down[1] >= -1))
                    {
                        AddToastLabel("AI: No license");
                    }
                    else
                    {
                        // The distance index is reset to 0 before the import, so the AI line
                        // always takes the first distance slot. This overwrites any manual
                        // distance held there.
                        mUsImgVList[0].SetDistanceIndex(0);
                        mUsImgVList[0].StartImportDistance(0, aiResult.col_up[1], aiResult.row_up[1], aiResult.col_down[1], aiResult.row_down[1], -1, 8715357);

                    }

                }
            }
            else if(mAIMode.BLADDER_MEASURE)
            {
                // The bladder job reports two results, "BladderT" and "BladderL", into one result
                // object. The T lines go to view 1 and the L line goes to view 0.
                Listner.AiInferenceResult aiResult = new Listner.AiInferenceResult();
                int result_T = LibManager.aiResult.GetResult(aiResult, "BladderT");
                // A return code is handed back once, so L is left for the next tick while T is
                // drawn. The L result is checked before T.
                int result_L = result_T == 1 ? 0 : LibManager.aiResult.GetResult(aiResult, "BladderL");
                // A finished L result is handled first and ends the job. For example, T = 0 and L
                // = 1 draws the L mask, closes the overlay and reaches the final timer stop.
                if (result_L == 1)
                {
                    System.Console.WriteLine("BladderL AI processed completedly with result = {0}", result_L);
                    // The L mask and the T mask use separate files and separate bitmap fields, so
                    // both overlays can exist together once the job finishes.
                    using (var bmpTemp = new System.IO.FileStream("maskL.png", System.IO.FileMode.Open))
                    {
                        // Opening a PNG image returns the
                        // Image type which is the parent
                        // class of Bitmap

                        // Retrieve the image associated with the PNG file
                        using (System.Drawing.Image img = System.Drawing.Image.FromStream(bmpTemp))
                        {
                            // Create a new Bitmap and define its resolution
                            // Bitmap is the child class of Image
                            bimage_bladder_L = new System.Drawing.Bitmap(img.Width, img.Height, img.PixelFormat);
                            using (System.Drawing.Graphics gr = System.Drawing.Graphics.FromImage(bimage_bladder_L))
                            {
                                // Draw img onto the non-indexed Bitmap
                                gr.DrawImage(img, System.Drawing.Point.Empty);
                                gr.Flush();  // Ensure all drawing operations are flushed to the Bitmap
                                gr.Dispose();  // Dispose of the Graphics object
                            }
                            bmpTemp.Flush();
                            bmpTemp.Dispose();
                        }
                    }
                    // Delete the image and mask
                    try
                    {
                        // Only the L image and mask are removed here. The T files are removed in
                        // their own branch when the T result arrives.
                        System.IO.File.Delete("imageL.png");
                        System.IO.File.Delete("maskL.png");
                    }
                    catch (System.IO.IOException iox)
                    {
                        System.Console.WriteLine("An error occurred when deleting: " + iox.Message);
                    }

                    // The last flag differs from the MSK and IMT calls. Both bladder results
                    // redraw with this same flag set.
                    ShowUltraSoundImage(false, false, false, false, false, false, false, true);
                    // The overlay is closed only on the L result or an L error. A finished T
                    // result alone leaves it open.
                    CloseLoadingNoMouseHook();

                    // Nothing is imported unless slot 2 (both the first and the second line sets)
                    // and slot 3 all hold values other than -1. A single -1 anywhere among these
                    // twelve values gives the nothing-detected toast.
                    if (!(aiResult.col_up[2] != -1 &&
                    aiResult.row_up[2] != -1 &&
                    aiResult.col_down[2] != -1 &&
                    aiResult.row_down[2] != -1 &&
                    aiResult.col_up2[2] != -1 &&
                    aiResult.row_up2[2] != -1 &&
                    aiResult.col_down2[2] != -1 &&
                    aiResult.row_down2[2] != -1 &&
                    aiResult.col_up[3] != -1 &&
                    aiResult.row_up[3] != -1 &&
                    aiResult.col_down[3] != -1 &&
                    aiResult.row_down[3] != -1))
                    {
                        AddToastLabel("AI: Nothing detected");
                    }
                    else
                    {
                        // The license test looks at the first line set of slots 2 and 3. Any of
                        // those values below -1 gives the no-license toast.
                        if (!(aiResult.col_up[2] >= -1 &&
                              aiResult.row_up[2] >= -1 &&
                              aiResult.col_down[2] >= -1 &&
                              aiResult.row_down[2] >= -1 &&
                              aiResult.col_up[3] >= -1 &&
                              aiResult.row_up[3] >= -1 &&
                              aiResult.col_down[3] >= -1 &&
                              aiResult.row_down[3] >= -1))
                        {
                            AddToastLabel("AI: No license");
                        }
                        else
                        {
                            // Slot 3 becomes the right volume line on view 0. This is the view
                            // that ClearMeasurement later stops with StopVolumeRight.
                            mUsImgVList[0].SetVolumeRightIndex(0);
                            mUsImgVList[0].StartImportVolumeRight(0, aiResult.col_up[3], aiResult.row_up[3], aiResult.col_down[3], aiResult.row_down[3], null, 16776960, true);
                            // The bladder volume display is switched on in both views.
                            // canShowBladder is then set only on this success path, after both
                            // views have their volume lines.
                            mUsImgVList[0].ToggleBladderVolume(true);
                            mUsImgVList[1].ToggleBladderVolume(true);
                            canShowBladder = true;
                        }
                    }
                }
                else
                {
                    // This branch runs only when T finished, because result_L is forced to 0 in
                    // that case. The L result is therefore picked up on a later tick.
                    if (result_T == 1)
                    {
                        System.Console.WriteLine("BladderT AI processed completedly with result = {0}", result_T);
                        // The T mask is copied into its own bitmap field for the same
                        // stream-lifetime reason as the other branches. The file is then deleted
                        // just below.
                        using (var bmpTemp = new System.IO.FileStream("maskT.png", System.IO.FileMode.Open))
                        {
                            // Opening a PNG image returns the
                            // Image type which is the parent
                            // class of Bitmap

                            // Retrieve the image associated with the PNG file
                            using (System.Drawing.Image img = System.Drawing.Image.FromStream(bmpTemp))
                            {
                                // Create a new Bitmap and define its resolution
                                // Bitmap is the child class of Image
                                bimage_bladder_T = new System.Drawing.Bitmap(img.Width, img.Height, img.PixelFormat);
                                using (System.Drawing.Graphics gr = System.Drawing.Graphics.FromImage(bimage_bladder_T))
                                {
                                    // Draw img onto the non-indexed Bitmap
                                    gr.DrawImage(img, System.Drawing.Point.Empty);
                                    gr.Flush();  // Ensure all drawing operations are flushed to the Bitmap
                                    gr.Dispose();  // Dispose of the Graphics object
                                }
                                bmpTemp.Flush();
                                bmpTemp.Dispose();
                            }
                        }
                        // Delete the image and mask
                        try
                        {
                            System.IO.File.Delete("imageT.png");
                            System.IO.File.Delete("maskT.png");
                        }
                        catch (System.IO.IOException iox)
                        {
                            System.Console.WriteLine("An error occurred when deleting: " + iox.Message);
                        }

                        // The view is redrawn, but the loading overlay stays open while the L
                        // result is still outstanding.
                        ShowUltraSoundImage(false, false, false, false, false, false, false, true);

                        // View 1 receives two left volume lines. Index 0 comes from slot 2's first
                        // set and index 1 from slot 2's second set. Each index is set before its
                        // import so the lines land in separate slots.
                        mUsImgVList[1].SetVolumeLeftIndex(0);
                        mUsImgVList[1].StartImportVolumeLeft(0, aiResult.col_up[2], aiResult.row_up[2], aiResult.col_down[2], aiResult.row_down[2], null, 16776960, true);
                        mUsImgVList[1].SetVolumeLeftIndex(1);
                        mUsImgVList[1].StartImportVolumeLeft(1, aiResult.col_up2[2], aiResult.row_up2[2], aiResult.col_down2[2], aiResult.row_down2[2], null, 8715357, true);
                        // The return keeps the timer running, so the next tick can poll BladderL.
                        // Without it, the final line would stop polling before the L result
                        // arrives.
                        return;
                    }
                    else if (result_L < 0)
                    {
                        System.Console.WriteLine("AI processed completedly with error = {0}", result_L);
                        AddToastLabel("AI: AI processed with error: " + result_L);
                        CloseLoadingNoMouseHook();
                        timer_inference.Enabled = false;
                    }
                    else if (result_T < 0)
                    {
                        System.Console.WriteLine("AI processed completedly with error = {0}", result_T);
                        AddToastLabel("AI: AI processed with error: " + result_T);
                        // A pending L result is still polled; it closes the loading overlay.
                        if (result_L == 0)
                        {
                            return;
                        }
                    }
                    else
                    {
                        // Neither side has failed, and L did not finish here. A still-pending L
                        // (0) keeps polling, even when T returned some value other than 0 or 1.
                        if (result_L == 0)
                        {
                            System.Console.WriteLine("AI processed completedly with error = {0}", result_L);
                            return;
                        }
                        // Reached when L returned a code above 1. A pending T still keeps polling,
                        // and any other combination falls through and stops the timer.
                        if (result_T == 0)
                        {
                            System.Console.WriteLine("AI processed completedly with error = {0}", result_T);
                            return;
                        }
                    }
                }
            }
            // Stops polling. Every path that reaches this line has consumed a final result or
            // error, or found no AI mode set.
            timer_inference.Enabled = false;
        }

        /// <summary>
        /// Routes a measurement-menu item's tag to its action. Every branch except clear and the
        /// six general tools hides the window and resets showMeasureWindow itself. The general tool
        /// handlers do the same inside their own methods. A tag that matches no key does nothing,
        /// and the window stays open.
        /// </summary>
        private void MeasureWindowView_Click(string tag)
        {
            // Tags are matched by substring in this order, and the first hit wins. A new tag that
            // contains an earlier key would be routed to that earlier branch. A null tag throws
            // here.
            if (tag.Contains("measureViewItem_clear"))
            {
                // View 5 is notified before the full clear. ClearMeasurement then hides and resets
                // view 5 as part of its work.
                mUsImgVList[5].OnPWSlideStarted();
                GeneralMeasureViewClearAll_Click();
            }
            else if (tag.Contains("measureViewItem_ellipse"))
            {
                GeneralMeasureViewEllipse_Click();
            }
            else if (tag.Contains("measureViewItem_distance"))
            {
                GeneralMeasureViewDist_Click();
            }
            else if (tag.Contains("measureViewItem_arrow"))
            {
                GeneralMeasureViewArrow_Click();
            }
            else if (tag.Contains("measureViewItem_mark"))
            {
                GeneralMeasureViewStar_Click();
            }
            else if (tag.Contains("measureViewItem_angle"))
            {
                GeneralMeasureViewAngle_Click();
            }
            else if (tag.Contains("measureViewItem_polygon"))
            {
                GeneralMeasureViewPolygon_Click();
            }
            else if (tag.Contains("measureViewItem_pwMeasureSTHR"))
            {
                // Each PW measurement branch first stops the manual-diameter tool on view 0. It
                // then clears view 5's previous PW measurement, so only one PW measurement type is
                // active at a time.
                mUsImgVList[0].StopDistancePWManualDiam();

                mUsImgVList[5].ClearPWMeasure();
                // Scale-value index 0 is selected before StartPWScaleValue. ClearMeasurement
                // resets it to -1, so the scale value always restarts from the first slot.
                mUsImgVList[5].SetPwScaleValueIndex(0);
                mUsImgVList[5].StartPWMeasure();
                mUsImgVList[5].StartPWScaleValue();
                // This is the only PW branch that keeps view 5 visible. The RPE, PI, VTI and E/A
                // branches hide it before starting.
                mUsImgVList[5].SetVisible(true);
                mUsImgVList[5].OnPWSlideClosed();
                showMeasureWindow = false;
                mMeasureWindowView.Hide();
            }
            else if (tag.Contains("measureViewItem_pwMeasureRPE"))
            {
                mUsImgVList[0].StopDistancePWManualDiam();

                mUsImgVList[5].SetVisible(false);
                mUsImgVList[5].ClearPWMeasure();
                mUsImgVList[5].StartPWMeasureRPE();
                mUsImgVList[5].OnPWSlideClosed();
                showMeasureWindow = false;
                mMeasureWindowView.Hide();
            }
            else if (tag.Contains("measureViewItem_pwMeasurePI"))
            {
                // PI is the only PW branch that restarts the manual-diameter tool after stopping
                // it. It then reads the diameter from view 0, so the PI measurement on view 5
                // starts from that view's current diameter value.
                mUsImgVList[0].StopDistancePWManualDiam();
                mUsImgVList[0].StartDistancePWManualDiam();

                mUsImgVList[5].SetVisible(false);
                mUsImgVList[5].ClearPWMeasure();
                mUsImgVList[5].StartPWMeasurePI();
                // This copy happens once. Changing the diameter on view 0 afterwards does not
                // update view 5 through this code.
                mUsImgVList[5].SetDiameter(mUsImgVList[0].GetDiameter());
                mUsImgVList[5].OnPWSlideClosed();
                showMeasureWindow = false;
                mMeasureWindowView.Hide();
            }
            else if (tag.Contains("measureViewItem_pwMeasureVTI"))
            {
                mUsImgVList[0].StopDistancePWManualDiam();

                mUsImgVList[5].SetVisible(false);
                mUsImgVList[5].ClearPWMeasure();
                mUsImgVList[5].StartPWMeasureVTI();
                mUsImgVList[5].OnPWSlideClosed();
                showMeasureWindow = false;
                mMeasureWindowView.Hide();
            }
            else if (tag.Contains("measureViewItem_pwMeasureEARatio"))
            {
                mUsImgVList[0].StopDistancePWManualDiam();

                mUsImgVList[5].SetVisible(false);
                mUsImgVList[5].ClearPWMeasure();
                mUsImgVList[5].StartPWMeasureEARatio();
                mUsImgVList[5].OnPWSlideClosed();
                showMeasureWindow = false;
                mMeasureWindowView.Hide();
            }
            else if (tag.Contains("measureViewItem_mMeasure"))
            {
                // M-mode measurement runs on view 4, not view 5. Unlike the PW branches, it clears
                // nothing first and leaves view 0's tools untouched.
                mUsImgVList[4].StartPWMeasure();
                mUsImgVList[4].SetVisible(true);
                showMeasureWindow = false;
                mMeasureWindowView.Hide();
            }

        }

        /// <summary>
        /// Toggles whichever measurement panel fits the current state. showMeasureWindow is flipped
        /// first, and the chosen panel is shown or hidden to match it. A second click therefore
        /// closes the panel the first click opened.
        /// </summary>
        private void FreezeLeftView_MeasureClick(object sender, EventArgs e)
        {
            // The AI measurement panel is hidden on every click, so it never overlaps either
            // measurement panel.
            mAIMeasureView.Hide();
            // The bladder panel is used only when the preset title is exactly "Bladder Meas." and
            // the screen is in bladder-freeze mode. Any other combination falls to the general
            // measurement window.
            if (strCurrPresetNameTitle == "Bladder Meas." && mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_BLADDER_FREEZE)
            {
                mBladderMeasView.BringToFront();
                showMeasureWindow = !showMeasureWindow;
                if (showMeasureWindow)
                {
                    mBladderMeasView.Show();
                }
                else
                {
                    mBladderMeasView.Hide();
                }
            }
            else
            {
                mMeasureWindowView.BringToFront();
                showMeasureWindow = !showMeasureWindow;

                if (showMeasureWindow)
                {
                    // The menu contents are chosen by mode before the window is shown. A PW mode
                    // flag of 2 selects the PW items, M mode selects the M items, and all other
                    // modes get the general tools.
                    if (MainActivity2.nIsPWmode == 2)
                    {
                        // With PW auto-measurement on, manual PW measurement is refused. The flag
                        // is set back to false, so the next click tries to open the window again.
                        if (bAutoMeasurePWmode)
                        {
                            AddToastLabel("Auto-measurement function has already been turned ON");
                            mMeasureWindowView.Hide();
                            showMeasureWindow = false;
                            return;
                        }
                        else
                        {
                            StartMeasureWindowView(Probe_API.Constant.AppConstant.MeasureType.PWMEASURE, "");
                        }
                    }
                    else if (LibManager.libGetMode() == EnumMode.MODE_M)
                    {
                        StartMeasureWindowView(Probe_API.Constant.AppConstant.MeasureType.MMEASURE, "");
                    }
                    else
                    {
                        StartMeasureWindowView(Probe_API.Constant.AppConstant.MeasureType.MEASURE, "");
                    }
                    mMeasureWindowView.Show();
                }
                else
                {
                    mMeasureWindowView.Hide();
                }
            }
        }

        /// <summary>
        /// Captures the frozen screen as one bitmap and saves it in the current patient's folder.
        /// Overlay pictures are hidden first so they are left out of the capture, and their
        /// visibility is restored by mode afterwards.
        /// </summary>
        private void FreezeLeftView_SaveImageClick(object sender, EventArgs e)
        {
            System.Console.WriteLine("FreezeLeftView_SaveImageClick is called");
            pictureBox_CenterLine.Visible = false;
            pictureBox_screenShot.Visible = false;
            pictureBox_split_screen.Visible = false;
            mUsImgVList[0].mUsImageFull.pictureBox_BP.Visible = false;
            // The current cine frame is redrawn with capture flags before the controls are drawn
            // into the bitmap. The final line redraws it again with a different flag set.
            CineBufShowUltrasoundImage(mUsImgVList[0].GetCurrCinbufferIndex(), false, true, false);
            System.Drawing.Bitmap bitmap;

            // In dual and bladder-freeze modes, three controls are placed side by side: view 1,
            // then view 0, then the right panel. With widths of 800, 800 and 200, the bitmap is
            // 1800 wide, view 0 starts at x = 800 and the panel starts at x = 1600.
            if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_DUAL)  // Save as an image if it's the Dual screen mode.
            {
                bitmap = new System.Drawing.Bitmap(mUsImgVList[1].Width + mUsImgVList[0].Width + flowLayoutPanel_Right_Panel.Width, mUsImgVList[0].Height);
                mUsImgVList[1].DrawToBitmap(bitmap, new Rectangle(0, 0, mUsImgVList[1].Width, mUsImgVList[1].Height));
                mUsImgVList[0].DrawToBitmap(bitmap, new Rectangle(mUsImgVList[1].Width, 0, mUsImgVList[1].Width + mUsImgVList[0].Width, mUsImgVList[0].Height));
                flowLayoutPanel_Right_Panel.DrawToBitmap(bitmap, new Rectangle(mUsImgVList[1].Width + mUsImgVList[0].Width, 0, (mUsImgVList[1].Width + mUsImgVList[0].Width + flowLayoutPanel_Right_Panel.Width), flowLayoutPanel_Right_Panel.Height));
            }
            else if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_DUAL_UNFOLD)  // Save as an image if it's the Dual screen mode.
            {
                // In dual-unfold mode, only view 0 and the right panel are captured, side by side.
                // View 1 is left out.
                bitmap = new System.Drawing.Bitmap(mUsImgVList[0].Width + flowLayoutPanel_Right_Panel.Width, mUsImgVList[0].Height);
                mUsImgVList[0].DrawToBitmap(bitmap, new Rectangle(0, 0, mUsImgVList[0].Width, mUsImgVList[0].Height));
                flowLayoutPanel_Right_Panel.DrawToBitmap(bitmap, new Rectangle(mUsImgVList[0].Width, 0, flowLayoutPanel_Right_Panel.Width, flowLayoutPanel_Right_Panel.Height));
            }
            else if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_BLADDER_FREEZE)
            {
                bitmap = new System.Drawing.Bitmap(mUsImgVList[1].Width + mUsImgVList[0].Width + flowLayoutPanel_Right_Panel.Width, mUsImgVList[0].Height);
                mUsImgVList[1].DrawToBitmap(bitmap, new Rectangle(0, 0, mUsImgVList[1].Width, mUsImgVList[1].Height));
                mUsImgVList[0].DrawToBitmap(bitmap, new Rectangle(mUsImgVList[1].Width, 0, mUsImgVList[1].Width + mUsImgVList[0].Width, mUsImgVList[0].Height));
                flowLayoutPanel_Right_Panel.DrawToBitmap(bitmap, new Rectangle(mUsImgVList[1].Width + mUsImgVList[0].Width, 0, (mUsImgVList[1].Width + mUsImgVList[0].Width + flowLayoutPanel_Right_Panel.Width), flowLayoutPanel_Right_Panel.Height));
            }
            else if (LibManager.libGetMode() == EnumMode.MODE_B || LibManager.libGetMode() == EnumMode.MODE_C || LibManager.libGetMode() == EnumMode.MODE_PD)  // Save the single image view for B, C and PD modes.
            {
                // B, C and PD modes capture view 0 next to the right panel. The bitmap height
                // comes from view 0.
                bitmap = new System.Drawing.Bitmap(mUsImgVList[0].Width + flowLayoutPanel_Right_Panel.Width, mUsImgVList[0].Height);
                mUsImgVList[0].DrawToBitmap(bitmap, new Rectangle(0, 0, mUsImgVList[0].Width, mUsImgVList[0].Height));
                flowLayoutPanel_Right_Panel.DrawToBitmap(bitmap, new Rectangle(mUsImgVList[0].Width, 0, flowLayoutPanel_Right_Panel.Width, flowLayoutPanel_Right_Panel.Height));
            }
            else
            {
                // The remaining modes stack view 0 above a strip view. This bitmap takes its
                // height from the right panel rather than view 0, so the stacked views must fit
                // within the panel's height.
                bitmap = new System.Drawing.Bitmap(mUsImgVList[0].Width + flowLayoutPanel_Right_Panel.Width, flowLayoutPanel_Right_Panel.Height);
                if (LibManager.libGetMode() == EnumMode.MODE_M)
                {
                    mUsImgVList[0].DrawToBitmap(bitmap, new Rectangle(0, 0, mUsImgVList[0].Width, mUsImgVList[0].Height));
                    // M mode places view 4 under view 0. Any other mode reaching here, such as PW,
                    // places view 5 there instead.
                    mUsImgVList[4].DrawToBitmap(bitmap, new Rectangle(0, mUsImgVList[0].Height, mUsImgVList[4].Width, mUsImgVList[4].Height));
                }
                else
                {
                    mUsImgVList[0].DrawToBitmap(bitmap, new Rectangle(0, 0, mUsImgVList[0].Width, mUsImgVList[0].Height));
                    mUsImgVList[5].DrawToBitmap(bitmap, new Rectangle(0, mUsImgVList[0].Height, mUsImgVList[5].Width, mUsImgVList[5].Height));
                }
                flowLayoutPanel_Right_Panel.DrawToBitmap(bitmap, new Rectangle(mUsImgVList[0].Width, 0, flowLayoutPanel_Right_Panel.Width, flowLayoutPanel_Right_Panel.Height));
            }

            // The folder is built from the current patient model. If the patient's name parts
            // contain characters not allowed in paths, directory creation fails.
            Probe_API.Model.PatientModel curPatientModel = DeviceConnActivity.curPM;  // get the current patient model
            // Folder name is MRN_last_first_middle with a trailing slash. An MRN of 42, names
            // A and B and an empty middle name give "42_A_B_/". A null current patient throws
            // here.
            string savePath = curPatientModel.get_MRN() + "_" +
                              curPatientModel.get_lastName() + "_" +
                              curPatientModel.get_firstName() + "_" +
                              curPatientModel.get_middleName() + "/";
            // The patient folder is joined to DBDestDir with a forward slash. Together with the
            // trailing slash from savePath, a base of D gives "D/42_A_B_/".
            var folderPath = DeviceConnActivity.DBDestDir + "/" + savePath;

            // A folder-creation failure is only logged. saveImage is still called with the same
            // path afterwards.
            try
            {
                // Create the folder
                System.IO.Directory.CreateDirectory(folderPath);

                System.Console.WriteLine("Folder created successfully.");
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("An error occurred: " + ex.Message);
            }

            // The first argument and the "bmp" format string are passed through to saveImage
            // unchanged. How it names and writes the file is decided there.
            saveImage(false, folderPath, bitmap, "bmp");

            // Visibility is restored according to LibManager.GetMode(), which is a different call
            // from the libGetMode() used when the bitmap was laid out.
            if (LibManager.GetMode() == EnumMode.MODE_B)
            {
                pictureBox_split_screen.Visible = true;
                panel_zoom.Visible = true;
                pictureBox_CenterLine.Visible = true;

                // In all three bladder screen modes, the split-screen button stays hidden even
                // though B mode showed it on the line above.
                if (mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_BLADDER_SINGLE ||
                    mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_BLADDER_DUAL ||
                    mUIFeature.GetScreenMode() == UIFeature.ScreenMode.MODE_BLADDER_FREEZE)
                {
                    pictureBox_split_screen.Visible = false;
                }
            }
            else if (LibManager.GetMode() == EnumMode.MODE_M)
            {
                pictureBox_CenterLine.Visible = true;
            }
            else if (LibManager.GetMode() == EnumMode.MODE_C)
            {
                panel_zoom.Visible = true;
                pictureBox_CenterLine.Visible = true;
            }
            else if (LibManager.GetMode() == EnumMode.MODE_PW)
            {
                // The PW result labels come back only when auto-measurement is on. In manual PW,
                // they keep whatever visibility they had.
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
                panel_zoom.Visible = true;
                pictureBox_CenterLine.Visible = true;
            }
            // M and PW modes skip this second redraw and keep the frame drawn for the capture.
            if (LibManager.GetMode() != EnumMode.MODE_M && LibManager.GetMode() != EnumMode.MODE_PW)
            {
                CineBufShowUltrasoundImage(mUsImgVList[0].GetCurrCinbufferIndex(), true, false, false);
            }
        }

        /// <summary>
        /// Clears every measurement on all views, then closes both measurement menus and resets the
        /// shared open flag.
        /// </summary>
        private void GeneralMeasureViewClearAll_Click()
        {
            ClearMeasurement();
            showMeasureWindow = false;
            mGeneralMeasureView.Hide();
            mMeasureWindowView.Hide();
        }

        /// <summary>
        /// Starts the next distance slot. The index is one past view 0's current index, so after
        /// ClearMeasurement sets it to -1 the next slot is 0. If distanceMaxNum is 4 and the
        /// current index is 3, then 4 is not below 4, so no new distance starts, yet the menus
        /// still close.
        /// </summary>
        private void GeneralMeasureViewDist_Click()
        {
            // The field keeps the computed value even when it is out of range. It is only pushed
            // to the view when it passes the limit test.
            distanceIndex = mUsImgVList[0].GetDistanceIndex() + 1;
            if (distanceIndex < mUsImgVList[0].distanceMaxNum)
            {
                mUsImgVList[0].SetDistanceIndex(distanceIndex);
                mUsImgVList[0].StartDistance();
            }
            showMeasureWindow = false;
            mGeneralMeasureView.Hide();
            mMeasureWindowView.Hide();
        }

        private void GeneralMeasureViewEllipse_Click()
        {
            // Same slot rule as distance, bounded by ellipseMaxNum. Once that limit is reached,
            // the click only closes the menus.
            ellipseIndex = mUsImgVList[0].GetEllipseIndex() + 1;
            if (ellipseIndex < mUsImgVList[0].ellipseMaxNum)
            {
                mUsImgVList[0].SetEllipseIndex(ellipseIndex);
                mUsImgVList[0].StartEllipse();
            }
            showMeasureWindow = false;
            mGeneralMeasureView.Hide();
            mMeasureWindowView.Hide();
        }

        private void GeneralMeasureViewStar_Click()
        {
            // Marks are bounded by the number of mark image names, not by a max-number field. For
            // example, three names allow mark indices 0, 1 and 2.
            markIndex = mUsImgVList[0].GetMarkIndex() + 1;
            if (markIndex < mUsImgVList[0].markImageName.Length)
            {
                mUsImgVList[0].SetMarkIndex(markIndex);
                mUsImgVList[0].StartMark();
            }
            showMeasureWindow = false;
            mGeneralMeasureView.Hide();
            mMeasureWindowView.Hide();
        }

        private void GeneralMeasureViewArrow_Click()
        {
            // Same slot rule, bounded by arrowMaxNum. The next arrow index comes from view 0 only.
            arrowIndex = mUsImgVList[0].GetArrowIndex() + 1;
            if (arrowIndex < mUsImgVList[0].arrowMaxNum)
            {
                mUsImgVList[0].SetArrowIndex(arrowIndex);
                mUsImgVList[0].StartArrow();
            }
            showMeasureWindow = false;
            mGeneralMeasureView.Hide();
            mMeasureWindowView.Hide();
        }

        private void GeneralMeasureViewAngle_Click()
        {
            // Same slot rule, bounded by angleMaxNum. Only view 0 gets the new angle.
            angleIndex = mUsImgVList[0].GetAngleIndex() + 1;
            if (angleIndex < mUsImgVList[0].angleMaxNum)
            {
                mUsImgVList[0].SetAngleIndex(angleIndex);
                mUsImgVList[0].StartAngle();
            }
            showMeasureWindow = false;
            mGeneralMeasureView.Hide();
            mMeasureWindowView.Hide();
        }

        private void GeneralMeasureViewPolygon_Click()
        {
            // Same slot rule, bounded by polygonMaxNum. Clicks past the limit start nothing.
            polygonIndex = mUsImgVList[0].GetPolygonIndex() + 1;
            if (polygonIndex < mUsImgVList[0].polygonMaxNum)
            {
                mUsImgVList[0].SetPolygonIndex(polygonIndex);
                mUsImgVList[0].StartPolygon();
            }
            showMeasureWindow = false;
            mGeneralMeasureView.Hide();
            mMeasureWindowView.Hide();
        }

        /// <summary>
        /// Stops every tool on views 0 and 1 and sets each tool index to -1. The next Start click
        /// computes index 0 from that. The fields are reset twice, once per view, and both end at
        /// -1.
        /// </summary>
        private void ClearMeasurement()
        {
            mUsImgVList[0].StopDistance();
            distanceIndex = -1;
            mUsImgVList[0].SetDistanceIndex(distanceIndex);

            mUsImgVList[0].StopEllipse();
            ellipseIndex = -1;
            mUsImgVList[0].SetEllipseIndex(ellipseIndex);

            mUsImgVList[0].StopMark();
            markIndex = -1;
            mUsImgVList[0].SetMarkIndex(markIndex);

            mUsImgVList[0].StopArrow();
            arrowIndex = -1;
            mUsImgVList[0].SetArrowIndex(arrowIndex);

            mUsImgVList[0].StopAngle();
            angleIndex = -1;
            mUsImgVList[0].SetAngleIndex(angleIndex);

            mUsImgVList[0].StopPolygon();
            polygonIndex = -1;
            mUsImgVList[0].SetPolygonIndex(polygonIndex);

            // Both the automatic and the manual PW diameter tools are stopped on view 0, and the
            // same is done for view 1 further down.
            mUsImgVList[0].StopDistancePWDiam();
            mUsImgVList[0].StopDistancePWManualDiam();

            mUsImgVList[1].StopDistance();
            distanceIndex = -1;
            mUsImgVList[1].SetDistanceIndex(distanceIndex);

            mUsImgVList[1].StopEllipse();
            ellipseIndex = -1;
            mUsImgVList[1].SetEllipseIndex(ellipseIndex);

            mUsImgVList[1].StopMark();
            markIndex = -1;
            mUsImgVList[1].SetMarkIndex(markIndex);

            mUsImgVList[1].StopArrow();
            arrowIndex = -1;
            mUsImgVList[1].SetArrowIndex(arrowIndex);

            mUsImgVList[1].StopAngle();
            angleIndex = -1;
            mUsImgVList[1].SetAngleIndex(angleIndex);

            mUsImgVList[1].StopPolygon();
            polygonIndex = -1;
            mUsImgVList[1].SetPolygonIndex(polygonIndex);

            // The left volume lives on view 1 and the right volume on view 0, matching where the
            // bladder AI result imports them. Bladder volume display is then switched off through
            // OnCanShowBladderVol.
            mUsImgVList[1].StopVolumeLeft();
            mUsImgVList[0].StopVolumeRight();
            volumeLeftIndex = -1;
            mUsImgVList[1].SetVolumeLeftIndex(volumeLeftIndex);
            volumeRightIndex = -1;
            mUsImgVList[0].SetVolumeRightIndex(volumeRightIndex);
            OnCanShowBladderVol(false);

            mUsImgVList[1].StopDistancePWDiam();
            mUsImgVList[1].StopDistancePWManualDiam();

            // View 5 is hidden, its scale-value index is set to -1, and its PW measurement is
            // stopped and cleared. View 4 is then hidden and stopped, so no measurement strip
            // stays on screen.
            mUsImgVList[5].SetVisible(false);
            mUsImgVList[5].SetPwScaleValueIndex(-1);
            mUsImgVList[5].StopPWScaleValue();
            mUsImgVList[5].StopPWMeasure();
            mUsImgVList[5].ClearPWMeasure();

            mUsImgVList[4].SetVisible(false);
            mUsImgVList[4].StopPWMeasure();
        }

        /// <summary>
        /// Sets which menu items the measurement window offers. All fourteen items are hidden
        /// first, so switching types never leaves items from the previous type showing. A type
        /// outside the three handled here leaves the menu empty.
        /// </summary>
        public void StartMeasureWindowView(Probe_API.Constant.AppConstant.MeasureType type, string presetName)
        {
            mMeasureWindowView.measureViewItem_clear.Visible = false;
            mMeasureWindowView.measureViewItem_ellipse.Visible = false;
            mMeasureWindowView.measureViewItem_distance.Visible = false;
            mMeasureWindowView.measureViewItem_arrow.Visible = false;
            mMeasureWindowView.measureViewItem_mark.Visible = false;
            mMeasureWindowView.measureViewItem_angle.Visible = false;
            mMeasureWindowView.measureViewItem_polygon.Visible = false;
            mMeasureWindowView.measureViewItem_mMeasure.Visible = false;
            mMeasureWindowView.measureViewItem_ventricleMeasure.Visible = false;
            mMeasureWindowView.measureViewItem_pwMeasureSTHR.Visible = false;
            mMeasureWindowView.measureViewItem_pwMeasureRPE.Visible = false;
            mMeasureWindowView.measureViewItem_pwMeasurePI.Visible = false;
            mMeasureWindowView.measureViewItem_pwMeasureVTI.Visible = false;
            mMeasureWindowView.measureViewItem_pwMeasureEARatio.Visible = false;
            // The general type shows seven items: clear plus the six drawing tools.
            if (type == Probe_API.Constant.AppConstant.MeasureType.MEASURE)
            {
                mMeasureWindowView.measureViewItem_clear.Visible = true;
                mMeasureWindowView.measureViewItem_ellipse.Visible = true;
                mMeasureWindowView.measureViewItem_distance.Visible = true;
                mMeasureWindowView.measureViewItem_arrow.Visible = true;
                mMeasureWindowView.measureViewItem_mark.Visible = true;
                mMeasureWindowView.measureViewItem_angle.Visible = true;
                mMeasureWindowView.measureViewItem_polygon.Visible = true;
            }
            else if (type == Probe_API.Constant.AppConstant.MeasureType.MMEASURE)
            {
                // The M type shows five items: clear, ellipse, distance, the M measurement, and
                // the ventricle item.
                mMeasureWindowView.measureViewItem_clear.Visible = true;
                mMeasureWindowView.measureViewItem_ellipse.Visible = true;
                mMeasureWindowView.measureViewItem_distance.Visible = true;
                mMeasureWindowView.measureViewItem_mMeasure.Visible = true;
                mMeasureWindowView.measureViewItem_ventricleMeasure.Visible = true;
            }
            else if (type == Probe_API.Constant.AppConstant.MeasureType.PWMEASURE)
            {
                // The PW type shows clear and the five PW measurements, and none of the general
                // drawing tools.
                mMeasureWindowView.measureViewItem_clear.Visible = true;
                mMeasureWindowView.measureViewItem_pwMeasureSTHR.Visible = true;
                mMeasureWindowView.measureViewItem_pwMeasureRPE.Visible = true;
                mMeasureWindowView.measureViewItem_pwMeasurePI.Visible = true;
                mMeasureWindowView.measureViewItem_pwMeasureVTI.Visible = true;
                mMeasureWindowView.measureViewItem_pwMeasureEARatio.Visible = true;
            }
        }

    }
}
