using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Probe_API.Model;

namespace Probe_API
{
    /// <summary>
    /// The device connection screen, shown before the scan screen (MainActivity2) and again after
    /// End Exam. It holds the exam's shared state: the current patient and the folder the exam's
    /// images go to. Start exam initializes the probe library, connects to the probe and opens
    /// the scan screen.
    /// </summary>
    public class DeviceConnActivity : Form
    {
        public static PatientModel curPM;
        public static string DBDestDir;
        public static bool isScanMode;
        public static bool bWindows_USB_select;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate void ListenerCallBack(IntPtr param, UInt32 unEvent_ID);

        // The library keeps the callbacks' pointers, so the delegates must live as long as it does.
        private static readonly ListenerCallBack sysCallBack = SysListenerCallBackFunction;
        private static readonly ListenerCallBack infoCallBack = MainActivity2.InfoListenerCallBackFunction;
        private static readonly ListenerCallBack scanCallBack = MainActivity2.ScanListenerCallBackFunction;

        private Label label_probe;
        private Button button_start;

        public DeviceConnActivity()
        {
            Name = "DeviceConnActivity";
            Text = "Probe_API";
            BackColor = Color.Black;
            ForeColor = Color.White;
            ClientSize = new Size(480, 240);
            StartPosition = FormStartPosition.CenterScreen;

            label_probe = new Label();
            label_probe.AutoSize = false;
            label_probe.TextAlign = ContentAlignment.MiddleCenter;
            label_probe.Font = new Font(FontFamily.GenericSansSerif, 12f);
            label_probe.SetBounds(20, 30, 440, 60);
            label_probe.Text = "Probe " + Properties.Settings.Default.probeSSID + " at " + Properties.Settings.Default.probeAddress;
            Controls.Add(label_probe);

            button_start = new Button();
            button_start.Name = "button_start";
            button_start.Text = "Start exam";
            button_start.FlatStyle = FlatStyle.Flat;
            button_start.Font = new Font(FontFamily.GenericSansSerif, 12f, FontStyle.Bold);
            button_start.SetBounds(140, 130, 200, 50);
            button_start.Click += button_start_Click;
            Controls.Add(button_start);
        }

        /// <summary>
        /// Starts an exam for the next patient: the library is initialized and connected afresh
        /// (End Exam terminates it), and the scan screen opens on this form's place.
        /// </summary>
        private void button_start_Click(object sender, EventArgs e)
        {
            string userDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Probe_API");
            Directory.CreateDirectory(userDir);
            DBDestDir = userDir;

            LibManager.libInitialize(AppDomain.CurrentDomain.BaseDirectory, userDir,
                Marshal.GetFunctionPointerForDelegate(sysCallBack),
                Marshal.GetFunctionPointerForDelegate(infoCallBack),
                Marshal.GetFunctionPointerForDelegate(scanCallBack));

            if (curPM == null)
            {
                new PatientInfo().createCurrentPatient(1);
            }

            Probe.SSID = Properties.Settings.Default.probeSSID;
            LibManager.libConnect(Properties.Settings.Default.probeAddress, Properties.Settings.Default.probePort1,
                Properties.Settings.Default.probePort2, 0, 0, false, 0, 0, 0, Probe.SSID, 0);

            MainActivity2 scan = new MainActivity2(this);
            scan.FormInitialize(Name);
            scan.Show();
            Hide();
        }

        private static void SysListenerCallBackFunction(IntPtr param, UInt32 unEvent_ID)
        {
            Console.WriteLine("System event " + unEvent_ID);
        }
    }
}
