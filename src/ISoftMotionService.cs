/*
 * Declares what the mapping page asks of its service: the connector, a request for a writable one,
 * and transfers of mapping entries between the connector's parameters and DataGridView tables,
 * each set of entries given by a count and a parameter id base.
 */
using System.Windows.Forms;
using _3S.CoDeSys.DeviceObject;

namespace Seldelio.MappingScallingEditor
{
    /// <summary>
    /// Moves the connector's mapping parameters into the page's tables and back.
    /// </summary>
    internal interface ISoftMotionService
    {
        IConnector Connector { get; }
        void RequestWritableConnector();
        int SetMappingTable(string sTableName, uint uiParamBase, DataGridView dgv);
        void UpdateMappingTable(DataGridView dgvInputs, DataGridView dgvOutputs, ref int iNumberInputs, ref int iNumberOutputs);
        void ReadParamsFromMappingTable(int iNumberParams, uint uiParamBase, DataGridView dgv);
        void ReadMappingParamsFromConfig(int iNumberParams, uint uiParamBase, DataGridView dgv);
    }
}
