using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Probe_API.Utils;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Probe_API.Tests
{
    /// <summary>
    /// Runs the program's forms the way its users start them: on one UI thread, with the probe
    /// library's stand-in answering, pumping the message loop while the timers work.
    /// </summary>
    static class ProgramDriver
    {
        public static void OnUiThread(Action body)
        {
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                try
                {
                    body();
                }
                catch (Exception e)
                {
                    error = e;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null)
            {
                throw new Exception(error.Message, error);
            }
        }

        /// <summary>
        /// Pumps messages until done() holds; false when it still does not after the timeout.
        /// </summary>
        public static bool PumpUntil(Func<bool> done, int timeoutMs = 15000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (!done())
            {
                if (DateTime.Now > end)
                {
                    return false;
                }
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }

        public static void Pump(int ms)
        {
            PumpUntil(() => false, ms);
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(owner);
        }

        public static void Click(Control owner, string name)
        {
            Control control = owner.Controls.Find(name, true).Single();
            control.GetType().GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// Start exam on the device connection screen; returns the scan screen once its first
        /// live frame is shown.
        /// </summary>
        public static MainActivity2 StartExam(DeviceConnActivity connection)
        {
            connection.Show();
            Click(connection, "button_start");
            MainActivity2 scan = Application.OpenForms.OfType<MainActivity2>().Last();
            Assert.True(PumpUntil(() => ShownImage(scan, 0) != null), "no frame reached the scan screen");
            return scan;
        }

        public static UsImageView View(MainActivity2 scan, int index)
        {
            return Field<System.Collections.Generic.List<UsImageView>>(scan, "mUsImgVList")[index];
        }

        public static System.Drawing.Bitmap ShownImage(MainActivity2 scan, int index)
        {
            return Field<System.Drawing.Bitmap>(View(scan, index), "mBitmap");
        }

        /// <summary>
        /// The control that a click at <paramref name="screenPoint"/> reaches: at each level the
        /// topmost visible child there.
        /// </summary>
        public static Control TopmostAt(Control parent, System.Drawing.Point screenPoint)
        {
            Control child = parent.GetChildAtPoint(parent.PointToClient(screenPoint), GetChildAtPointSkip.Invisible);
            return child == null ? parent : TopmostAt(child, screenPoint);
        }

        /// <summary>
        /// Whether two frames differ anywhere on a 16 x 16 grid of points.
        /// </summary>
        public static bool Differ(System.Drawing.Bitmap a, System.Drawing.Bitmap b)
        {
            for (int i = 1; i < 16; i++)
            {
                for (int j = 1; j < 16; j++)
                {
                    if (a.GetPixel(a.Width * i / 16, a.Height * j / 16) != b.GetPixel(b.Width * i / 16, b.Height * j / 16))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Closes the scan screen as the monitor closes its forms, so the test process goes on.
        /// </summary>
        public static void Close(MainActivity2 scan)
        {
            ActivityMonitorControl.isRemoveAllActivity = true;
            scan.Close();
            ActivityMonitorControl.isRemoveAllActivity = false;
        }
    }
}
