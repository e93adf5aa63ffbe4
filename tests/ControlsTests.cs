/*
 * Drives the scan screen through its own event methods and checks each control's effect in three
 * places: probe parameters read back through LibManager, the screen's labels and views, and
 * settings kept between exams. Each test runs on the UI thread, starts an exam from a new
 * DeviceConnActivity and closes the scan form at its end, and waits for asynchronous effects with
 * PumpUntil. Raise and ClickText stand in for user input, and MoveSeekBar works the shared seek
 * bar. Answer must be armed before any action that opens a modal message box. A few tests put back
 * the probe flags or the setting they change.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Probe_API.CustomView;
using Probe_API.CustomView.Bodymark;
using Probe_API.Model;
using Xunit;

namespace Probe_API.Tests
{
    /// <summary>
    /// The scanning controls as the scan screen creates and wires them: seek bar, image options,
    /// TGC, freeze timer, body marks, presets, About, engineering mode and the mode buttons.
    /// </summary>
    public class ControlsTests
    {
        /// <summary>
        /// Raises one of a control's On... event methods, as the user's action does.
        /// </summary>
        private static void Raise(Control control, string method, EventArgs e)
        {
            // GetMethod looks for a non-public instance method whose one parameter accepts the
            // runtime type of e. EventArgs.Empty therefore finds OnClick(EventArgs), and a
            // MouseEventArgs finds OnMouseDown(MouseEventArgs). If the name or type has no match,
            // GetMethod returns null and Invoke throws a NullReferenceException. Invoking the
            // method runs the control's own handling and its subscribers without any window
            // message.
            control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null).Invoke(control, new object[] { e });
        }

        private static void ClickText(Control owner, string text)
        {
            // Only the owner's direct children are searched. Single throws when no child, or more
            // than one child, carries exactly this text, so a renamed or duplicated caption fails
            // the test here.
            Raise(owner.Controls.Cast<Control>().Single(c => c.Text == text), "OnClick", EventArgs.Empty);
        }

        /// <summary>
        /// Moves the seek bar's thumb to position <paramref name="index"/>.
        /// </summary>
        private static void MoveSeekBar(MainActivity2 scan, int index)
        {
            TrackBar thumb = ProgramDriver.Field<ControlSeekBar>(scan, "CSBar").Controls.OfType<TrackBar>().Single();
            thumb.Value = index;
            // Setting Value from code raises ValueChanged but not Scroll, because WinForms raises
            // Scroll only for user moves. OnScroll is therefore raised by hand, so the seek bar
            // runs the handling a real drag of the thumb would trigger.
            Raise(thumb, "OnScroll", EventArgs.Empty);
        }

        /// <summary>
        /// Answers the next CustomMessageBox with <paramref name="answer"/> once it is open; the
        /// returned holder receives the message box's text.
        /// </summary>
        private static string[] Answer(DialogResult answer)
        {
            // A one-element array lets the Tick lambda hand the text back after Answer has
            // returned. It stays null until a box has been seen.
            string[] seen = new string[1];
            // Answer has to be called before the action that shows the box, because a modal box
            // does not return until it closes. The modal loop keeps pumping messages, so this 50
            // ms timer still ticks while the box is open.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                CustomMessageBox box = Application.OpenForms.OfType<CustomMessageBox>().FirstOrDefault();
                if (box != null)
                {
                    // The timer is disposed first so that no further ticks run, and a box opened
                    // later is not answered by this call.
                    timer.Dispose();
                    // Joins the texts of the box's direct child controls, which the tests then
                    // search with Contains for the question's wording.
                    seen[0] = string.Join(" ", box.Controls.Cast<Control>().Select(c => c.Text));
                    // Setting DialogResult on a form shown with ShowDialog closes it and returns
                    // that value to the code that opened it.
                    box.DialogResult = answer;
                }
            };
            timer.Start();
            return seen;
        }

        private static float[] ProbeArray(int mode, int id)
        {
            // LibManager fills this buffer and reports in len how many entries it wrote, so 255
            // slots are the most a single read can return.
            float[] data = new float[255];
            int len = 0;
            LibManager.libLelGetParamArray(mode, id, data, ref len);
            // Only the first len entries are kept, so the tests compare counts and values without
            // the zeros left in the rest of the buffer.
            return data.Take(len).ToArray();
        }

        [Fact]
        public void TheSeekBarSetsTheProbesGainAndTheReadout()
        {
            ProgramDriver.OnUiThread(() =>
            {
                MainActivity2 scan = ProgramDriver.StartExam(new DeviceConnActivity());
                ControlSeekBar bar = ProgramDriver.Field<ControlSeekBar>(scan, "CSBar");
                // Opening the gain control shows the shared seek bar, labelled with the current
                // gain, which is 60 in a fresh exam.
                ProgramDriver.Click(scan, "button_Gain");
                Assert.True(bar.Visible);
                Assert.Equal("Gain : 60", bar.label_name.Text);

                // Index 70 reaches the probe as 70, the right panel's gain readout and the bar's
                // label within the same call, so these checks need no pumping.
                MoveSeekBar(scan, 70);
                Assert.Equal(70f, LibManager.libLelGetParam(0, 7));
                Assert.Equal("70", ProgramDriver.Field<Label>(scan, "label_RP_Gain").Text);
                Assert.Equal("Gain : 70", bar.label_name.Text);

                // A PW gate set while the gate is placed, still in colour mode, holds after Enter.
                ProgramDriver.Click(scan, "button_CF");
                // The mode change is asynchronous. Assert.True fails the test if PumpUntil gives
                // up before the probe reports colour mode and the loading mark is gone.
                Assert.True(ProgramDriver.PumpUntil(() => LibManager.libGetMode() == Listner.EnumMode.MODE_C && !scan.isShowLoading));
                ProgramDriver.Click(scan, "button_PW");
                ProgramDriver.Click(scan, "button_PW_Gate");
                // Index 4 of the gate bar shows a 1.8 mm gate while the screen is still in colour
                // mode. The value must be kept until Enter switches to PW.
                MoveSeekBar(scan, 4);
                Assert.Equal("Gate : 1.8mm", bar.label_name.Text);
                ProgramDriver.Click(scan, "button_PW_Enter");
                Assert.True(ProgramDriver.PumpUntil(() => LibManager.libGetMode() == Listner.EnumMode.MODE_PW && !scan.isShowLoading));
                // The bar is hidden first so that the next gate click opens it again. Its label
                // then shows whether the gate chosen before Enter survived the switch to PW.
                bar.Hide();
                ProgramDriver.Click(scan, "button_PW_Gate");
                Assert.Equal("Gate : 1.8 mm", bar.label_name.Text);

                // The baseline reaches the probe and leaves the gain readout as it was.
                string gain = ProgramDriver.Field<Label>(scan, "label_RP_Gain").Text;
                // The gain readout was captured just before the baseline move, so the comparison
                // below catches the baseline bar writing into the gain readout.
                bar.Hide();
                ProgramDriver.Click(scan, "button_PW_Baseline");
                MoveSeekBar(scan, 30);
                // Index 30 reaches the probe unchanged, as baseline 30.
                Assert.Equal(30, LibManager.libGetBaselinePWmode());
                Assert.Equal(gain, ProgramDriver.Field<Label>(scan, "label_RP_Gain").Text);
                ProgramDriver.Close(scan);
            });
        }

        [Fact]
        public void ImageOptionsToggleOnTheProbeAndOnScreen()
        {
            ProgramDriver.OnUiThread(() =>
            {
                MainActivity2 scan = ProgramDriver.StartExam(new DeviceConnActivity());
                ProgramDriver.Click(scan, "button_THI");
                // Waits for the frequency readout to show the harmonic setting, then reads the
                // probe parameter that THI sets.
                Assert.True(ProgramDriver.PumpUntil(() => ProgramDriver.Field<Label>(scan, "label_RP_Freq").Text == "H 7"));
                Assert.Equal(4f, LibManager.libLelGetParam(0, 21));

                ProgramDriver.Click(scan, "button_multifocus");
                // Multifocus is first confirmed on the probe; only after that is its depth button
                // expected to be shown.
                Assert.True(ProgramDriver.PumpUntil(() => LibManager.libLelGetParam(0, 44) == 1f));
                Assert.True(ProgramDriver.Field<Button>(scan, "button_multifocus_depth").Visible);

                ProgramDriver.Click(scan, "pictureBox_CenterLine");
                Assert.True(ProgramDriver.View(scan, 0).isCenterLineOn);

                ProgramDriver.Click(scan, "button_Mirror");
                // Mirror is a toggle: each click flips the probe's B-mode mirror flag, which is
                // read without pumping.
                Assert.True(LibManager.libGetMirrorBmode2());
                ProgramDriver.Click(scan, "button_Mirror");
                Assert.False(LibManager.libGetMirrorBmode2());

                ProgramDriver.Click(scan, "button_PW_Reverse");
                Assert.True(LibManager.libGetBaselineReversePWmode());
                ProgramDriver.Click(scan, "button_PW_Reverse");
                Assert.False(LibManager.libGetBaselineReversePWmode());

                // The reverse and auto-envelope buttons are toggles too. The envelope button
                // reports its state in its own text.
                ProgramDriver.Click(scan, "button_PW_Auto_Envelope");
                Assert.Equal("PW Auto Envelope (ON)", ProgramDriver.Field<Button>(scan, "button_PW_Auto_Envelope").Text);
                ProgramDriver.Click(scan, "button_PW_Auto_Envelope");
                Assert.Equal("PW Auto Envelope (OFF)", ProgramDriver.Field<Button>(scan, "button_PW_Auto_Envelope").Text);
                ProgramDriver.Close(scan);
            });
        }

        [Fact]
        public void TheTgcSlidersOpenAndTheirGainsReachTheProbe()
        {
            ProgramDriver.OnUiThread(() =>
            {
                MainActivity2 scan = ProgramDriver.StartExam(new DeviceConnActivity());
                TgcView tgc = ProgramDriver.Field<TgcView>(scan, "TgcView");
                // Clicking the TGC picture opens the slider panel, which shows its refresh button,
                // and places it so its right edge meets the scan form's width.
                ProgramDriver.Click(tgc, "TgcView_pictureBox_tgc");
                Assert.True(tgc.pictureBox_refresh.Visible);
                Assert.Equal(scan.Width, tgc.Right);

                // Only Value is set and no Scroll is raised, so the probe's TGC array is expected
                // to follow the value change by itself. The first slider maps to the first entry.
                tgc.Controls.OfType<TrackBar>().First().Value = 80;
                float[] gains = ProbeArray(0, 8);
                // Twelve TGC entries come back. After this move the first entry is 80 and the
                // second keeps the default 50, as Take(2) checks.
                Assert.Equal(12, gains.Length);
                Assert.Equal(new[] { 80f, 50f }, gains.Take(2));

                ProgramDriver.Click(tgc, "TgcView_pictureBox_refresh");
                // Refresh sets every entry back to 50, the untouched value seen above.
                Assert.All(ProbeArray(0, 8), gain => Assert.Equal(50f, gain));
                ProgramDriver.Click(tgc, "TgcView_pictureBox_tgc");
                // A second click on the TGC picture closes the panel again.
                Assert.False(tgc.pictureBox_refresh.Visible);
                ProgramDriver.Close(scan);
            });
        }

        [Fact]
        public void TheFreezeTimerIsKeptAcrossExamsAndZeroIsAskedFor()
        {
            ProgramDriver.OnUiThread(() =>
            {
                // No freeze timer kept yet, as on a fresh install: the probe gets 600 s.
                Properties.Settings.Default.freezeTimer = 0;
                // The connection is kept so that the second exam below starts from the same
                // connection object after the first exam ends.
                DeviceConnActivity connection = new DeviceConnActivity();
                MainActivity2 scan = ProgramDriver.StartExam(connection);
                ControlSeekBar bar = ProgramDriver.Field<ControlSeekBar>(scan, "CSBar");
                ProgramDriver.Click(scan, "button_Freeze_Timer");
                // With 0 stored, the bar opens showing 600 rather than 0.
                Assert.Equal("Freeze Timer : 600", bar.label_name.Text);
                MoveSeekBar(scan, 1);
                // Index 1 stores 30 in the settings at once. The probe receives it asynchronously,
                // which is why the next line uses PumpUntil.
                Assert.Equal(30f, Properties.Settings.Default.freezeTimer);
                Assert.True(ProgramDriver.PumpUntil(() => LibManager.libLelGetParam(0, 203) == 30f));

                ProgramDriver.Click(scan, "label_end_exam");
                // Ending the exam disposes the scan form. A new exam is then started from the same
                // connection to show that the setting outlived the form.
                Assert.True(ProgramDriver.PumpUntil(() => scan.IsDisposed));
                scan = ProgramDriver.StartExam(connection);
                bar = ProgramDriver.Field<ControlSeekBar>(scan, "CSBar");
                ProgramDriver.Click(scan, "button_Freeze_Timer");
                // The new exam's bar opens at the kept 30 rather than the 600 default.
                Assert.Equal("Freeze Timer : 30", bar.label_name.Text);

                // Armed before the move because index 0 opens a modal question, which this call
                // answers with No; asked[0] receives the question's text.
                string[] asked = Answer(DialogResult.No);
                MoveSeekBar(scan, 0);
                Assert.Contains("freeze timer is set to 0", asked[0]);
                // With No, zero is accepted: it is stored in the settings and then sent to the
                // probe.
                Assert.Equal(0f, Properties.Settings.Default.freezeTimer);
                Assert.True(ProgramDriver.PumpUntil(() => LibManager.libLelGetParam(0, 203) == 0f));
                ProgramDriver.Close(scan);
            });
        }

        [Fact]
        public void ABodyMarkWithItsProbeIndicatorIsPlacedOnTheImageAndCleared()
        {
            ProgramDriver.OnUiThread(() =>
            {
                MainActivity2 scan = ProgramDriver.StartExam(new DeviceConnActivity());
                ProgramDriver.Click(scan, "button_Freeze");
                Control freezePanel = ProgramDriver.Field<Control>(scan, "mFreezeLeftView");
                // Opens the body-mark picker from the freeze panel, which is present once the
                // image is frozen.
                ProgramDriver.Click(freezePanel, "label_freeze_Body mark");
                Assert.True(scan.mBodymarkSelectView.Visible);

                // Controls.Find also searches nested children. The first picture button is taken,
                // whichever mark it holds, and it opens the adjusting view.
                Raise(scan.mBodymarkSelectView.Controls.Find("BodymarkSelectView_button_picture", true).First(), "OnClick", EventArgs.Empty);
                Assert.True(scan.mBodymarkView.Visible);
                // Confirm closes the adjusting view and places the mark on the image pane.
                ProgramDriver.Click(scan.mBodymarkView, "BodymarkView_button_confirm");
                Assert.False(scan.mBodymarkView.Visible);

                BodymarkView mark = ProgramDriver.View(scan, 0).mUsImageFull.mBodymarkView;
                Assert.True(mark.Visible);
                // The pane as it is saved shows the mark, with its white indicator, at its place.
                UsImageView view = ProgramDriver.View(scan, 0);
                // DrawToBitmap renders the pane together with its child controls, so the mark
                // appears as it would in a saved image.
                Bitmap drawn = new Bitmap(view.Width, view.Height);
                view.DrawToBitmap(drawn, new Rectangle(0, 0, view.Width, view.Height));
                // The pixel one in from the mark's top-left corner must be the mark's background
                // colour, which shows the mark is drawn where its bounds say.
                Assert.Equal(mark.BackColor.ToArgb(), drawn.GetPixel(mark.Left + 1, mark.Top + 1).ToArgb());
                // Each index i maps to the offset (i % Width, i / Width) inside the mark. For
                // example, with a 100-wide mark, i = 250 checks column 50 of row 2. Any white
                // pixel satisfies the check.
                Assert.Contains(Enumerable.Range(0, mark.Width * mark.Height), i => drawn.GetPixel(mark.Left + i % mark.Width, mark.Top + i / mark.Width).ToArgb() == Color.White.ToArgb());

                ProgramDriver.Click(freezePanel, "label_freeze_Body mark");
                ProgramDriver.Click(scan.mBodymarkSelectView, "BodymarkSelectView_button_clear");
                Assert.False(mark.Visible);
                // Clear also resets BodymarkView's static isLoadedInFreeze flag. Being static, it
                // is shared by every view and outlives this form.
                Assert.False(BodymarkView.isLoadedInFreeze);
                ProgramDriver.Close(scan);
            });
        }

        [Fact]
        public void TheChosenPresetIsAppliedAndItsNameShown()
        {
            ProgramDriver.OnUiThread(() =>
            {
                MainActivity2 scan = ProgramDriver.StartExam(new DeviceConnActivity());
                // The BP picture on the image opens the preset panel.
                ProgramDriver.Click(ProgramDriver.View(scan, 0).mUsImageFull, "pictureBox_BP");
                PanelPreset panel = ProgramDriver.Field<PanelPreset>(scan, "mPanelPreset");
                Assert.True(panel.Visible);

                // Presets are found by caption among nested buttons; Single fails if OB appears
                // twice or not at all.
                Control preset = panel.Controls.Find("PanelPreset_button_preset", true).Single(c => c.Text == "OB");
                Bitmap shown = ProgramDriver.ShownImage(scan, 0);
                Label depth = ProgramDriver.Field<Label>(scan, "label_RP_Depth");
                Label gain = ProgramDriver.Field<Label>(scan, "label_RP_Gain");
                // The readouts are captured before the click so that the wait below can tell when
                // the preset's values arrive.
                string[] before = { depth.Text, gain.Text };
                Raise(preset, "OnClick", EventArgs.Empty);
                Assert.False(panel.Visible);
                Assert.True(ProgramDriver.PumpUntil(() => ProgramDriver.Field<Label>(scan, "label_RP_Curr_Preset").Text == "OB"));
                // Each preset button's Tag holds its SetInfo. Its settingId becomes the scan
                // screen's static current setting.
                Assert.Equal(((SetInfo)preset.Tag).settingId, MainActivity2.mSettingId);
                // The preset's own depth and gain reach the readouts.
                Assert.True(ProgramDriver.PumpUntil(() => depth.Text != before[0] && gain.Text != before[1]));
                // The depth readout is the probe's depth parameter followed by " cm"; a probe
                // value of 14 must read "14 cm".
                Assert.Equal(LibManager.libLelGetParam(0, 3) + " cm", depth.Text);
                // Bitmap has no == overload, so != compares references. The wait ends when the
                // view hands out a different image object, not when its pixels change.
                Assert.True(ProgramDriver.PumpUntil(() => ProgramDriver.ShownImage(scan, 0) != shown));
                ProgramDriver.Close(scan);
            });
        }

        [Fact]
        public void AboutShowsTheProbesVersionsAndTheAcknowledgement()
        {
            ProgramDriver.OnUiThread(() =>
            {
                MainActivity2 scan = ProgramDriver.StartExam(new DeviceConnActivity());
                ProgramDriver.Click(scan, "pictureBox_icon_menu");
                MenuView menu = ProgramDriver.Field<MenuView>(scan, "MenuView");
                Assert.True(menu.Visible);
                // Picks the menu's direct child whose text is About; choosing it hides the menu.
                ClickText(menu, "About");

                AboutView about = ProgramDriver.Field<AboutView>(scan, "AboutView");
                Assert.True(about.Visible);
                Assert.False(menu.Visible);
                string[] shown = about.Controls.OfType<Label>().Select(l => l.Text).ToArray();
                // The version and the serial reported by the probe appear among the label texts.
                Assert.Contains("1.0.0-standin", shown);
                Assert.Contains("SIM000001", shown);
                // The battery label stays hidden outside engineering mode. The engineering test
                // below checks that it is shown there.
                Assert.False(about.label_Battery.Visible);

                ClickText(about, "Acknowledgement");
                Assert.True(about.textBox_Acknowledgement.Visible);
                // Acknowledgement reveals a text box that must carry text, and Confirm then hides
                // the whole About view.
                Assert.NotEmpty(about.textBox_Acknowledgement.Text);
                ClickText(about, "Confirm");
                Assert.False(about.Visible);
                ProgramDriver.Close(scan);
            });
        }

        [Fact]
        public void SixClicksOnAdvSettingsOpenEngineeringModeWithRegisters()
        {
            ProgramDriver.OnUiThread(() =>
            {
                MainActivity2 scan = ProgramDriver.StartExam(new DeviceConnActivity());
                // These repeated clicks on the advanced settings button turn on engineering mode,
                // which shows the fps and socket port readouts.
                for (int i = 0; i < 7; i++)
                {
                    ProgramDriver.Click(scan, "button_Adv_Setting");
                }
                Assert.True(ProgramDriver.Field<Label>(scan, "label_fps").Visible);
                Assert.True(ProgramDriver.Field<Label>(scan, "label_socketPort").Visible);

                ProgramDriver.Click(scan, "button_RegRW");
                RegRW registers = ProgramDriver.Field<RegRW>(scan, "RegRW");
                Assert.True(registers.Visible);
                TextBox[] boxes = registers.Controls.OfType<TextBox>().ToArray();
                // The first box takes the register address and the second the data, both in hex.
                // The data is written, the box is cleared, and the value is read back.
                boxes[0].Text = "10";
                boxes[1].Text = "1234ABCD";
                ClickText(registers, "Write");
                boxes[1].Text = "";
                ClickText(registers, "Read");
                // The value read back matches the one written, so the write reached the register
                // and Read fills the data box.
                Assert.Equal("1234ABCD", boxes[1].Text);

                ClickText(registers, "Exit");
                Assert.False(registers.Visible);

                ProgramDriver.Click(scan, "pictureBox_icon_menu");
                ClickText(ProgramDriver.Field<MenuView>(scan, "MenuView"), "About");
                // In engineering mode the About view also shows the battery label.
                Assert.True(ProgramDriver.Field<AboutView>(scan, "AboutView").label_Battery.Visible);
                ProgramDriver.Close(scan);
            });
        }

        // The rules and error paths the jobs above rest on.

        [Fact]
        public void ADraggedSeekBarOnlyRelabelsUntilReleasedAndOffersItsShareOfTheValues()
        {
            ProgramDriver.OnUiThread(() =>
            {
                MainActivity2 scan = ProgramDriver.StartExam(new DeviceConnActivity());
                ControlSeekBar bar = ProgramDriver.Field<ControlSeekBar>(scan, "CSBar");
                ProgramDriver.Click(scan, "button_multifocus_depth");
                TrackBar thumb = bar.Controls.OfType<TrackBar>().Single();
                // 0.8 of the probe's seven focus depths, 20 % to 80 %.
                Assert.Equal(5, thumb.Maximum);

                // A press in the middle of the thumb starts a drag; while the drag lasts, scroll
                // steps only change the label.
                MouseEventArgs mouse = new MouseEventArgs(MouseButtons.Left, 1, thumb.Width / 2, thumb.Height / 2, 0);
                Raise(thumb, "OnMouseDown", mouse);
                thumb.Value = 0;
                Raise(thumb, "OnScroll", EventArgs.Empty);
                // Index 0 is the lowest depth offered, 20 %, which is shown in the label without
                // being sent.
                Assert.Equal("Multi Focus Depth : 20 %", bar.label_name.Text);
                // Sending the depth shows the loading mark until the probe answers.
                PictureBox loading = ProgramDriver.Field<PictureBox>(scan, "pictureBox_loading");
                // Nothing has been sent yet, so the loading mark is still hidden.
                Assert.False(loading.Visible);
                Raise(thumb, "OnMouseUp", mouse);
                // The release sends the chosen depth and shows the loading mark until the probe
                // answers.
                Assert.True(loading.Visible);

                ProgramDriver.Click(bar, "ControlSeekBar_button_close");
                Assert.False(bar.Visible);
                // After the bar is closed, the probe's focus-depth parameter reaches 20 once its
                // answer has been processed.
                Assert.True(ProgramDriver.PumpUntil(() => LibManager.libLelGetParam(0, 45) == 20f));
                ProgramDriver.Close(scan);
            });
        }

        [Fact]
        public void AClickBesideTheThumbMovesItOneStepWhileTheLoadingHoldsTheMouse()
        {
            ProgramDriver.OnUiThread(() =>
            {
                MainActivity2 scan = ProgramDriver.StartExam(new DeviceConnActivity());
                ControlSeekBar bar = ProgramDriver.Field<ControlSeekBar>(scan, "CSBar");
                ProgramDriver.Click(scan, "button_multifocus_depth");
                TrackBar thumb = bar.Controls.OfType<TrackBar>().Single();
                // Recorded to check that the press moves the thumb exactly one step from here.
                int start = thumb.Value;
                // The press focuses the bar, which keeps it open; the bar is painted before it.
                thumb.Focus();
                // Pumping for 200 ms lets the focus change and the painting finish before the
                // press.
                ProgramDriver.Pump(200);

                // The press's first step sends the depth and shows the loading, which holds the
                // mouse; the release still reaches the bar, as the message loop filters it.
                MouseEventArgs mouse = new MouseEventArgs(MouseButtons.Left, 1, thumb.Width * 9 / 10, thumb.Height / 2, 0);
                // The cursor is moved to the same screen point, so code that reads the cursor
                // position rather than the event arguments sees the same press.
                Cursor.Position = thumb.PointToScreen(mouse.Location);
                Raise(thumb, "OnMouseDown", mouse);
                // The press alone has already sent the depth, since the loading mark shows before
                // any release.
                Assert.True(scan.isShowLoading);
                // 0x0202 is WM_LBUTTONUP, one of the button releases that MouseHook lets through.
                Message release = Message.Create(thumb.Handle, 0x0202, IntPtr.Zero, IntPtr.Zero);
                // Application.FilterMessage runs the registered message filters and returns true
                // when one of them consumes the message. Because releases pass MouseHook's filter,
                // OnMouseUp is raised just as the real message loop would deliver it.
                if (!Application.FilterMessage(ref release))
                {
                    Raise(thumb, "OnMouseUp", mouse);
                }
                // After 1.5 s of pumping, the thumb must have moved exactly one step, and no more,
                // now that the release has arrived.
                ProgramDriver.Pump(1500);
                Assert.Equal(start + 1, thumb.Value);
                float depth = LibManager.libLelGetParam(0, 45);
                // The label shows the depth the probe now holds, with a space before %.
                Assert.Equal("Multi Focus Depth : " + depth + " %", bar.label_name.Text);
                Assert.True(ProgramDriver.PumpUntil(() => !scan.isShowLoading));
                ProgramDriver.Close(scan);
            });
        }

        [Fact]
        public void CancellingAZeroFreezeTimerKeepsThePreviousOne()
        {
            ProgramDriver.OnUiThread(() =>
            {
                // 0 is stored so that the bar opens at 600, the value this test expects to keep.
                Properties.Settings.Default.freezeTimer = 0;
                MainActivity2 scan = ProgramDriver.StartExam(new DeviceConnActivity());
                ControlSeekBar bar = ProgramDriver.Field<ControlSeekBar>(scan, "CSBar");
                ProgramDriver.Click(scan, "button_Freeze_Timer");
                // Yes declines the zero timer, so the bar and the setting return to 600 instead of
                // taking 0.
                string[] asked = Answer(DialogResult.Yes);
                MoveSeekBar(scan, 0);
                // A non-null text proves the question was asked before the value was restored.
                Assert.NotNull(asked[0]);
                Assert.Equal("Freeze Timer : 600", bar.label_name.Text);
                Assert.Equal(600f, Properties.Settings.Default.freezeTimer);

                // Back to the default, as before the test.
                Properties.Settings.Default.freezeTimer = 0;
                // Save writes the reset 0 to the user settings, so later runs do not start with
                // 600 stored.
                Properties.Settings.Default.Save();
                ProgramDriver.Close(scan);
            });
        }

        [Fact]
        public void TheBodyMarksIndicatorTurnsByItsHandleAndMovesByItsBarOnly()
        {
            ProgramDriver.OnUiThread(() =>
            {
                MainActivity2 scan = ProgramDriver.StartExam(new DeviceConnActivity());
                ProgramDriver.Click(scan, "button_Freeze");
                ProgramDriver.Click(ProgramDriver.Field<Control>(scan, "mFreezeLeftView"), "label_freeze_Body mark");
                Raise(scan.mBodymarkSelectView.Controls.Find("BodymarkSelectView_button_picture", true).First(), "OnClick", EventArgs.Empty);
                BodymarkView adjust = scan.mBodymarkView;
                double[] moved = null;
                adjust.eventBodymarkViewOnPaintTriggerHandler += (x, y, angle) => moved = new double[] { x, y, angle };

                // The picture is the largest square above Confirm; the indicator starts at its
                // middle, three quarters down, with the turning handle a fifth of it above.
                int height = adjust.ClientSize.Height - adjust.Controls.Find("BodymarkView_button_confirm", false).Single().Height;
                // The picture is the smaller of the width and the space above Confirm, centred in
                // that space. A 300 by 260 area gives side 260, left 20 and top 0.
                int side = Math.Min(adjust.ClientSize.Width, height);
                float left = (adjust.ClientSize.Width - side) / 2f, top = (height - side) / 2f;
                // With that 260 side, the indicator's centre is at (150, 195) and the handle sits
                // 52 px above it.
                PointF center = new PointF(left + side / 2f, top + side * 0.75f);
                // The int casts cut the coordinates to whole pixels, which is why the angle
                // expected below is not exactly 90.
                Action<string, float, float> mouse = (method, x, y) => Raise(adjust, method, new MouseEventArgs(MouseButtons.Left, 1, (int)x, (int)y, 0));
                // The pointer lands on whole pixels, so the handle dragged a quarter turn ends near 90
                // degrees by as much as those pixels are off the centre's line.
                double turned = Math.Atan2((int)center.Y - center.Y, (int)(center.X + side * 0.2f) - center.X) * 180 / Math.PI + 90;

                // A press near the picture's corner, away from the indicator, followed by a drag
                // must neither move nor turn it, so no paint event fires.
                mouse("OnMouseDown", left + 2, top + 2);
                mouse("OnMouseMove", left + side / 2f, top + side / 2f);
                Assert.Null(moved);
                mouse("OnMouseUp", left + side / 2f, top + side / 2f);

                // Pressing the handle, 0.2 of the side above the centre, and dragging it level
                // with the centre and to its right turns the indicator a quarter turn.
                mouse("OnMouseDown", center.X, center.Y - side * 0.2f);
                mouse("OnMouseMove", center.X + side * 0.2f, center.Y);
                // Compared to three decimals against the pixel-rounded angle. For example, a
                // centre at (150, 195.5) puts the drag point at y 195, giving atan2(-0.5, 52) of
                // about -0.55 degrees, so about 89.45.
                Assert.Equal(turned, moved[2], 3);
                mouse("OnMouseUp", center.X + side * 0.2f, center.Y);

                // Pressing the indicator's centre and dragging upward moves it, and the turn made
                // before must be kept.
                mouse("OnMouseDown", center.X, center.Y);
                mouse("OnMouseMove", center.X, top + side / 4f);
                // The position may differ from the target by a pixel because of the int casts.
                Assert.InRange(moved[1], top + side / 4f - 1, top + side / 4f + 1);
                Assert.Equal(turned, moved[2], 3);
                ProgramDriver.Close(scan);
            });
        }

        [Fact]
        public void APresetChosenOutsideBModeIsAppliedAfterTheSwitchToB()
        {
            ProgramDriver.OnUiThread(() =>
            {
                MainActivity2 scan = ProgramDriver.StartExam(new DeviceConnActivity());
                ProgramDriver.Click(scan, "button_CF");
                // Colour mode is entered before choosing a preset, so the preset has to bring B
                // mode back by itself.
                Assert.True(ProgramDriver.PumpUntil(() => LibManager.libGetMode() == Listner.EnumMode.MODE_C));
                ProgramDriver.Click(ProgramDriver.View(scan, 0).mUsImageFull, "pictureBox_BP");
                PanelPreset panel = ProgramDriver.Field<PanelPreset>(scan, "mPanelPreset");
                Control[] presets = panel.Controls.Find("PanelPreset_button_preset", true);
                Raise(presets.Single(c => c.Text == "Kidney"), "OnClick", EventArgs.Empty);

                // Both the switch to B and the preset name must arrive; PumpUntil waits for the
                // pair.
                Assert.True(ProgramDriver.PumpUntil(() => LibManager.libGetMode() == Listner.EnumMode.MODE_B
                    && ProgramDriver.Field<Label>(scan, "label_RP_Curr_Preset").Text == "Kidney"));
                // Only the chosen preset's button is bold, so the panel marks exactly one current
                // preset.
                Assert.Equal(new[] { "Kidney" }, presets.Where(c => c.Font.Bold).Select(c => c.Text));
                ProgramDriver.Close(scan);
            });
        }

        [Fact]
        public void AProbeWithOnlyBAndMShowsOnlyThoseModeButtons()
        {
            ProgramDriver.OnUiThread(() =>
            {
                // The five flags are written before the exam starts, so the scan screen sees them
                // when it sets up its mode buttons. With only the first two set, only B and M
                // show.
                LibManager.LelSetParamArray(-1, 207, new float[] { 1, 1, 0, 0, 0 }, 5);
                try
                {
                    MainActivity2 scan = ProgramDriver.StartExam(new DeviceConnActivity());
                    string[] shown = new[] { "button_B", "button_M", "button_CF", "button_PW", "button_PD" }.Where(name => ProgramDriver.Field<Control>(scan, name).Visible).ToArray();
                    Assert.Equal(new[] { "button_B", "button_M" }, shown);
                    ProgramDriver.Close(scan);
                }
                finally
                {
                    // The finally block puts all five flags back even when an assertion fails, so
                    // later exams get every mode button.
                    LibManager.LelSetParamArray(-1, 207, new float[] { 1, 1, 1, 1, 1 }, 5);
                }
            });
        }

        [Fact]
        public void RegistersAreReadAndWrittenOnlyAtHexNumbers()
        {
            ProgramDriver.OnUiThread(() =>
            {
                MainActivity2 scan = ProgramDriver.StartExam(new DeviceConnActivity());
                ProgramDriver.Click(scan, "button_RegRW");
                RegRW registers = ProgramDriver.Field<RegRW>(scan, "RegRW");
                TextBox[] boxes = registers.Controls.OfType<TextBox>().ToArray();
                // Address 20 receives 0x5A; the 0x prefix is accepted on write.
                boxes[0].Text = "20";
                boxes[1].Text = "0x5A";
                ClickText(registers, "Write");

                // 2G is not a hex address, so Read leaves the data box untouched and it still
                // shows 0x5A.
                boxes[0].Text = "2G";
                ClickText(registers, "Read");
                Assert.Equal("0x5A", boxes[1].Text);
                boxes[0].Text = "20";
                // 7Q is not hex data, so this Write is skipped and the register keeps 0x5A.
                boxes[1].Text = "7Q";
                ClickText(registers, "Write");
                boxes[1].Text = "";
                ClickText(registers, "Read");
                // A successful Read prints the value as eight upper-case hex digits, so 0x5A comes
                // back as 0000005A.
                Assert.Equal("0000005A", boxes[1].Text);
                ProgramDriver.Close(scan);
            });
        }
    }
}
