namespace Probe_API.Tools
{
    /// <summary>
    /// The brand key of this installation. It picks the window title and icon.
    /// </summary>
    public static class APIKey
    {
        /// <summary>
        /// The application setting "APIKey" (Probe_API.exe.config); empty when none is set.
        /// </summary>
        public static string GetAPIKey()
        {
            return Properties.Settings.Default.APIKey ?? "";
        }
    }
}
