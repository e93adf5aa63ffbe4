namespace Probe_API.Constant
{
    /// <summary>
    /// The image a parameter is set for, passed as the callback id of LibManager.libLelSetParam.
    /// </summary>
    public enum ImageParam
    {
        IMAGE_SINGLE = 0
    }
}
