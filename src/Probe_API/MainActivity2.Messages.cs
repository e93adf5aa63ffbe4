/*
 * Holds MainActivity2's shared static state and a few of its helpers, plus two standalone types: a
 * Yes/No dialog and a patient record. The public static flags and fields are initialized here; the
 * form's instance methods show a toast message, read probe properties, and compose a split-screen
 * capture. The toast relies on timer_toast to fade it later, and the capture hands its bitmap to
 * saveImage. CustomMessageBox sizes itself from the message text before laying out its controls,
 * and Patient is a plain field bag.
 */
using System;
using System.Management;
using System.Runtime.InteropServices;
using System.Security.Policy;
using System.Security.Principal;
using System.Windows;
using System.Windows.Forms;
using static System.Net.Mime.MediaTypeNames;
using static Probe_API.MainActivity2;
using static System.Collections.Specialized.BitVector32;
using static System.Runtime.CompilerServices.RuntimeHelpers;

namespace Probe_API
{
    public partial class MainActivity2 : Form, UsImageView.CommonCallback
    {
        /// <summary>
        /// Static, so one set of flags is shared by every MainActivity2 instance; each starts false
        /// when the type is initialized.
        /// </summary>
        public static bool bOnConnectionSuccessNotification = false;
        public static bool bDevice_connected = false;
        public static bool bPause_on = false;
        public static bool bOnScanStartedNotification = false;
        public static bool bOnScanStoppedNotification = false;

        public static bool bOnNewRawImageReadyNotification = false;
        public static bool bOnNewPWImageReadyNotification = false;

        public static bool bOnPresetApplyNotification = false;
        public static bool bOnModeSwitchedNotification = false;
        public static bool bOnDepthSetNotification = false;
        public static bool bOnColorAngleSetNotification = false;
        public static bool bOnThihSetNotification = false;
        public static bool bOnSpatialCompoundSetNotification = false;
        public static bool bOnMultiFocusSetNotification = false;
        public static bool bOnMultiFocusPointSetNotification = false;

        public static bool bOnFreezeButtonPressedNotification = false;

        public static bool bOnGsensorReceiveNotification = false;

        /// <summary>
        /// Each buffer is 20,000,000 bytes, allocated once with the type and shared by all
        /// instances, so about 60 MB is held for the life of the process.
        /// </summary>
        private static byte[] p_uchDisplayBuffer = new byte[20000000];
        private static byte[] p_uchDisplayBuffer_M = new byte[20000000];
        private static byte[] p_uchDisplayBuffer_PW = new byte[20000000];

        private static int nARGB_size = 4;
        private static string btn_Name = "";

        public static int nIsPWmode = 0;

        private static bool isPDmode = false;
        public static string strCurrPresetNameTitle = "Abodomen";

        public static PatientActivity mPatientActivity = null;
        public static SavedExamDetailActivity mSavedExamDetailActivity = null;

        public static int nGsensorFreeze = 0;

        public static int mPresetId = 0;
        public static int mSettingId = 0;
        public static string strSelectedImportDisplayImageFilePath = "";

        public static Listner.AIMode mAIMode = default(Listner.AIMode);


        /// <summary>
        /// Sequential layout keeps the four ints in declared order (Left, Top, Right, Bottom), so
        /// the struct can be marshalled as a native rectangle.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        /// <summary>
        /// Shows message in the toast label, which timer_toast then fades out.
        /// </summary>
        public void AddToastLabel(string message)
        {
            // Resetting alpha to 255 makes a new message start fully opaque, even when an earlier
            // toast was partway through fading.
            alpha_ToastLabel = 255;
            toastLabel.Text = message;
            // Sized to its text at the current width, as ToastLabel.ShowToast does.
            toastLabel.Height = toastLabel.GetPreferredSize(new System.Drawing.Size(toastLabel.Width, 0)).Height;
            toastLabel.Visible = true;
            // Raises the label above sibling controls so the toast is not hidden behind the image
            // views.
            toastLabel.BringToFront();
            timer_toast.Start();
        }

        public void GetProbeProperties()
        {
            // The library fills the probeProperties field in place through the ref argument, and
            // nothing is returned.
            LibManager.libGetProbeProperty_Ex(ref probeProperties);
        }

        /// <summary>
        /// Saves the screens of a split layout side by side as one image, as saveImage saves one;
        /// with saveBitmap given, that bitmap is saved instead.
        /// </summary>
        private void saveImageMultipleScreen(int screenMode, string mediaDir, System.Drawing.Bitmap saveBitmap, string format)
        {
            // Without a bitmap, the first two image views are drawn into one canvas. For example,
            // views at Left 0 and 400, each 400 wide, give an 800-wide canvas with the second
            // drawn at x 400. Both are drawn at y 0, and mUsImgVList needs at least two entries.
            if (saveBitmap == null)
            {
                UsImageView first = mUsImgVList[0];
                UsImageView second = mUsImgVList[1];
                int left = Math.Min(first.Left, second.Left);
                saveBitmap = new System.Drawing.Bitmap(Math.Max(first.Right, second.Right) - left, Math.Max(first.Height, second.Height));
                first.DrawToBitmap(saveBitmap, new System.Drawing.Rectangle(first.Left - left, 0, first.Width, first.Height));
                second.DrawToBitmap(saveBitmap, new System.Drawing.Rectangle(second.Left - left, 0, second.Width, second.Height));
            }
            // Either the composed bitmap or the caller's is passed on with the same directory and
            // format.
            saveImage(false, mediaDir, saveBitmap, format);
        }

    }

    /// <summary>
    /// A modal Yes/No dialog whose size is computed from the message before its label and buttons
    /// are placed.
    /// </summary>
    public class CustomMessageBox : Form
    {
        private const int Padding = 20;

        private Button btnYes;
        private Button btnNo;

        public CustomMessageBox(string message, string title, string yesButtonText, string noButtonText)
        {
            Text = title;

            // Set the width and height dynamically based on the message content
            this.Width = CalculateWidth(message) + Padding;
            // Both sizes come from the helpers below plus one more Padding (20), so the measured
            // text gets margin twice.
            this.Height = CalculateHeight(message) + Padding;

            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;

            Label lblMessage = new Label
            {
                Text = message,
                Location = new System.Drawing.Point(10, 10),
                AutoSize = true
            };

            // Because DialogResult is set, clicking either button closes the dialog when it is
            // shown with ShowDialog and returns Yes or No.
            btnYes = new Button
            {
                Text = yesButtonText,
                DialogResult = DialogResult.Yes
            };


            // The x value is (form width − button width − 10) / 2; with a 270-wide form and a
            // 75-wide button that is 92, and the No button then sits at x 177.
            btnYes.Location = new System.Drawing.Point((this.Width - btnYes.Width - 10)/2, lblMessage.Bottom + Padding);

            btnNo = new Button
            {
                Text = noButtonText,
                DialogResult = DialogResult.No
            };

            btnNo.Location = new System.Drawing.Point(btnYes.Right + 10, btnYes.Top);

            Controls.Add(lblMessage);
            Controls.Add(btnYes);
            Controls.Add(btnNo);
        }
        private int CalculateWidth(string message)
        {
            int minWidth = 200; // Minimum width for the message box
            // Measured with the form's current font. A 120-pixel message is raised to the 200
            // minimum, plus 50, giving 250, and the constructor adds 20 more.
            int messageWidth = TextRenderer.MeasureText(message, this.Font).Width;
            return Math.Max(messageWidth, minWidth) + 50;
        }

        private int CalculateHeight(string message)
        {
            // One line's height is taken from a single "A", and the line count from '\n' splits.
            // Three lines at 15 px give 45 + 20 + 100 = 165.
            int lineHeight = TextRenderer.MeasureText("A", this.Font).Height;
            int lineCount = message.Split('\n').Length;
            return lineCount * lineHeight + Padding + 100; // +100 for the space occupied by buttons
        }
    }

    /// <summary>
    /// A patient record made of public fields; every field but ID is a string, so dates and times
    /// are stored as text, and nothing here parses or validates them.
    /// </summary>
    public class Patient
    {
        public int ID;
        public string PatientID;
        public string PatientSex;
        public string PatientName;
        public string PatientBirthDate;
        public string ScheduledPerformingPhysicianName;
        public string ReferringPhysicianName;
        public string ReferringRecord;
        public string AccessionNumber;
        public string Indication;
        public string StudyDescription;
        public string ScheduledStationName;
        public string ScheduledProcedureStepStartDate;
        public string ScheduledProcedureStepEndDate;
        public string ScheduledProcedureStepStartTime;
        public string ScheduledProcedureStepEndTime;
        public string StudyInstanceUID;
        public string StudyID;
        public string SpecificCharacterSet;
    }
}
