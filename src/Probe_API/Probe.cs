namespace Probe_API
{
    /// <summary>
    /// The connected probe as seen from the network.
    /// </summary>
    public static class Probe
    {
        /// <summary>
        /// The SSID of the probe's Wi-Fi network (e.g. "X-1234-5678"); set when the probe is
        /// connected over Wi-Fi.
        /// </summary>
        public static string SSID = "";
    }
}
