using _3S.CoDeSys.DeviceEditor;

namespace _3S.CoDeSys.DeviceEditorSoftMotion
{
    /// <summary>
    /// An editor page that shows a connector's mappings.
    /// </summary>
    internal interface ISMEditorPage : IEditorPage
    {
        bool HasMappings();
        void ReadParams();
    }
}
