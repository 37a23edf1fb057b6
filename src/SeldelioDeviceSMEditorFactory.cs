using _3S.CoDeSys.Core.Components;
using _3S.CoDeSys.DeviceObject;
using _3S.CoDeSys.DeviceEditor;

namespace Seldelio.MappingScallingEditor
{
    /// <summary>
    /// Defines the type guid for the SoftMotionEditorBaseFactory.
    /// </summary>
    [TypeGuid("{EB976E47-BE27-4CAD-8659-16CF82EF2DF9}")]
    public class SeldelioDeviceSMEditorFactory : IConnectorEditorFactory
    {
        /// <summary>
        /// Creates a SoftMotion Editor for the given device object and connector if the device object is a Seldelio Soft-/Performance-CNC device.
        /// </summary>
        /// <param name="deviceObject">The IDeviceObject to create an editor for.</param>
        /// <param name="connector">The IConnector to create an editor for.</param>
        /// <param name="paramFilter">Not used.</param>
        /// <returns></returns>
        public IConnectorEditor Create(IDeviceObject deviceObject, IConnector connector, HideParameterDelegate paramFilter)
        {
            IConnectorEditor edo = null;
            bool bPSC = IsSeldelioSMDevice(deviceObject.DeviceIdentification.Id);

            // Only child connectors of the two recognised devices get this editor; parent
            // connectors or other devices get null.
            if (connector.ConnectorRole == ConnectorRole.Child && bPSC)
            {
                // The module type is passed to the editor so that it is created for this
                // connector's module.
                edo = new SeldelioSoftMotionEditor(connector.ModuleType);
            }

            return edo;
        }

        /// <summary>
        /// Returns how well the create can create an editor for the given device object and connector.
        /// </summary>
        /// <param name="deviceObject">IDeviceObject to test if an editor can be created for.</param>
        /// <param name="connector">IConnector to test if an editor can be created for.</param>
        /// <returns>An integer from 0 up to 100 that indicates how much suitable this factory is for the given device object and its connector. 0 meaning not 
        /// suitable at all and 100 meaning most suitable. Returns " -1" if no editor for device could be created by this factory. </returns>
        public int GetMatch(IDeviceObject deviceObject, IConnector connector)
        {
            bool bPSC = IsSeldelioSMDevice(deviceObject.DeviceIdentification.Id);

            if (connector.ConnectorRole == ConnectorRole.Child && bPSC)
            {
                // A match of 100 is the highest suitability, so this factory is preferred over
                // others for these devices; -1 declines them entirely.
                return 100;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Checks if the Id string matches one that is related to a Seldelio Soft- /Performance-CNC device. In the case it does this will return "true", else it shall
        /// return "false".
        /// </summary>
        /// <param name="stId">String to identify a Soft-/PerformanceCNC device by.</param>
        /// <returns></returns>
        private bool IsSeldelioSMDevice(string stId)
        {
            // A null or empty id never matches, so devices without an identification are declined
            // instead of throwing.
            if (string.IsNullOrEmpty(stId)) return false;

            // The comparison is exact and case sensitive, including the single space inside each
            // id.
            return stId == "1629 0007"  // Soft-CNC
                || stId == "1629 0008"; // Performance-CNC
        }
    }
}
