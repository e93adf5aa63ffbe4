namespace Probe_API.Constant
{
    /// <summary>
    /// Scenes that are not imaging modes, passed where LibManager.libLelSetParam/libLelGetParam take
    /// a mode. They start past the modes of Listner.EnumMode.
    /// </summary>
    public enum FeatureSceneType
    {
        SCENE_PW_VTI = 100,
        SCENE_PW_VTI_PAGE = 101
    }
}
