using System;
using System.IO;
using System.Windows.Forms;

namespace Probe_API
{
    internal static class Program
    {
        /// <summary>
        /// Opens the device connection screen. The working directory is the exe's folder, since the
        /// code opens Resource/... relative to it.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new DeviceConnActivity());
        }
    }
}
