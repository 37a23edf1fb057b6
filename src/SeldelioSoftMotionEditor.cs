using _3S.CoDeSys.DeviceEditor;
using _3S.CoDeSys.DeviceObject;
using _3S.CoDeSys.DeviceEditorSoftMotion;

namespace Seldelio.MappingScallingEditor
{
    /// <summary>
    /// The connector editor the factory creates for one module type; it is the device context of
    /// its mapping page.
    /// </summary>
    public class SeldelioSoftMotionEditor : IConnectorEditor, ISMDeviceContext
    {
        #region Fields

        int             m_iModuleType;
        IDeviceObject   m_deviceObject;
        ISMEditorPage   m_page;

        #endregion

        public SeldelioSoftMotionEditor(int iModuleType)
        {
            m_iModuleType = iModuleType;
        }

        #region IConnectorEditor Implementation

        /// <summary>
        /// Takes the device and creates the mapping page for its connector.
        /// </summary>
        public void SetDeviceObject(IDeviceObject deviceObject)
        {
            m_deviceObject = deviceObject;
            m_page = new SeldelioMappingControl(this);
        }

        /// <summary>
        /// The mapping page, where the connector has mappings.
        /// </summary>
        public IEditorPage[] Pages
        {
            get { return m_page.HasMappings() ? new IEditorPage[] { m_page } : new IEditorPage[0]; }
        }

        public void Reload()
        {
            m_page.ReadParams();
        }

        #endregion

        #region ISMDeviceContext Implementation

        /// <summary>
        /// Returns the device's connector of this editor's module type; the host hands one device
        /// for reading and to modify.
        /// </summary>
        public IConnector GetConnector(bool bToModify)
        {
            foreach (IConnector connector in m_deviceObject.Connectors)
            {
                if (connector.ModuleType == m_iModuleType)
                {
                    return connector;
                }
            }
            return null;
        }

        #endregion
    }
}
