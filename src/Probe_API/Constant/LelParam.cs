namespace Probe_API.Constant
{
    /// <summary>
    /// Parameter ids of the PW VTI scene (FeatureSceneType), past the ids the imaging modes use.
    /// </summary>
    public enum LelParam
    {
        PW_VTI_VALUE = 300,
        ONE_ICON_VTI = 301
    }
}
