using _3S.CoDeSys.DeviceObject;

namespace Seldelio.MappingScallingEditor
{
    /// <summary>
    /// Gives the mapping page the connector it shows.
    /// </summary>
    public interface ISMDeviceContext
    {
        /// <summary>
        /// Returns the connector, to read or to modify.
        /// </summary>
        IConnector GetConnector(bool bToModify);
    }
}
