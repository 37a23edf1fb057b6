// Stand-in for the host IDE's API (not the host itself): the services that the plug-in's
// environment names but nothing here calls a member of, so they stay empty.

namespace _3S.CoDeSys.Core
{
    public interface IEngine
    {
    }

    public interface IMessageServiceWithKeys
    {
    }
}

namespace _3S.CoDeSys.Core.Objects
{
    public interface IObjectManager
    {
    }
}

namespace _3S.CoDeSys.Core.Online
{
    public interface IOnlineManager5
    {
    }
}

namespace _3S.CoDeSys.Core.Projects
{
    public interface ICompilerVersionManager6
    {
    }
}

namespace _3S.CoDeSys.DeviceEditorSoftMotion
{
    public interface IStaticSoftMotionEditor
    {
    }

    public interface IStaticSoftMotionEditor4 : IStaticSoftMotionEditor
    {
    }
}

namespace _3S.CoDeSys.LanguageModelUtilities
{
    public interface ILanguageModelUtilities
    {
    }
}
