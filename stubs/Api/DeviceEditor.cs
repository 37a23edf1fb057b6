// Stand-in for the host IDE's API (not the host itself): the connector editor contract, with the
// members the host program calls.
using System.Windows.Forms;
using _3S.CoDeSys.DeviceObject;

namespace _3S.CoDeSys.DeviceEditor
{
    public delegate bool HideParameterDelegate(long lParameterId);

    public interface IEditorPage
    {
        string PageName { get; }
        Control Control { get; }
    }

    public interface IConnectorEditor
    {
        /// <summary>
        /// Hands the editor its device, for reading and to modify.
        /// </summary>
        void SetDeviceObject(IDeviceObject deviceObject);

        /// <summary>
        /// The pages the host shows as tabs.
        /// </summary>
        IEditorPage[] Pages { get; }

        /// <summary>
        /// Called by the host when the device's parameters were changed elsewhere.
        /// </summary>
        void Reload();
    }

    public interface IConnectorEditorFactory
    {
        int GetMatch(IDeviceObject deviceObject, IConnector connector);
        IConnectorEditor Create(IDeviceObject deviceObject, IConnector connector, HideParameterDelegate paramFilter);
    }
}
