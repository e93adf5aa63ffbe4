using System.Collections.Generic;
using System.Windows.Forms;

namespace Probe_API.Utils
{
    /// <summary>
    /// The open forms ("activities") besides the first one.
    /// </summary>
    public static class ActivityMonitorControl
    {
        private static readonly List<Form> activities = new List<Form>();

        /// <summary>
        /// True while the monitored forms are being closed together. A form's FormClosed handler
        /// reads it to tell such a close from the user closing the program.
        /// </summary>
        public static bool isRemoveAllActivity = false;

        public static void AddActivity(Form activity)
        {
            if (!activities.Contains(activity))
            {
                activities.Add(activity);
            }
        }

        public static void RemoveActivity(Form activity)
        {
            activities.Remove(activity);
        }
    }
}
