/*
 * Presents a device connector's standard input and output mappings in DataGridView tables and
 * writes grid edits back to the connector's host parameters. Parameters are laid out from a base
 * id: the base holds the entry count, and entry i (counted from 0) uses ids base + (i+1)*10 plus 0
 * to 6. Of these, +0 gives the name, +1 the object number, +5 the address and +6 the type.
 * UpdateMappingTable builds each table with SetMappingTable, then fills the address and type
 * columns with ReadMappingParamsFromConfig. ReadParamsFromMappingTable later copies edited cells
 * back.
 */
using _3S.CoDeSys.DeviceObject;
using System.Data;
using System.Windows.Forms;
using System;
using System.Drawing;
using _3S.CoDeSys.Core.LanguageModel;

namespace Seldelio.MappingScallingEditor
{    internal class SoftMotionService : ISoftMotionService
    {
        /// <summary>
        /// Starts as the connector from GetConnector(false); RequestWritableConnector replaces it,
        /// and every later read through Connector uses the replacement.
        /// </summary>
        private IConnector m_con;
        private ISMDeviceContext m_smc;
        public SoftMotionService(ISMDeviceContext smc)
        {
            m_smc = smc;
            m_con = m_smc.GetConnector(false);
        }

        public void RequestWritableConnector()
        {
            m_con = m_smc.GetConnector(true);
        }

        public IConnector Connector
        {
            get
            {
                return m_con;
            }
        }
        
        /// <summary>
        /// Returns the number of complete entries shown, which can be lower than the stored count;
        /// with no connector the grid gets an empty four-column table and 0 is returned.
        /// </summary>
        public int SetMappingTable(string sTableName, uint uiParamBase, DataGridView dgv)
        {
            int iNumber = 0;

            DataTable mt = new DataTable(sTableName);

            //Define columns
            DataColumn colName = new DataColumn(Properties.Resources.CyclicObject, typeof(System.String));
            // Name and object number are fixed, so only the address and type columns can be edited
            // in the grid.
            colName.ReadOnly = true;
            mt.Columns.Add(colName);

            DataColumn colNumber = new DataColumn(Properties.Resources.ObjectNumber, typeof(System.String));
            colNumber.ReadOnly = true;
            mt.Columns.Add(colNumber);

            DataColumn colVariable = new DataColumn(Properties.Resources.Address, typeof(System.String));
            mt.Columns.Add(colVariable);

            DataColumn colType = new DataColumn(Properties.Resources.Type, typeof(System.String));
            mt.Columns.Add(colType);

            if (Connector != null)
            {
                var lmc = APEnvironment.LanguageModelMgr.GetConverterFromIEC();
                object vtSM = null;
                _3S.CoDeSys.Core.LanguageModel.TypeClass ttSM = default(_3S.CoDeSys.Core.LanguageModel.TypeClass);
                _3S.CoDeSys.DeviceObject.IParameter p = Connector.HostParameterSet.GetParameter(DeviceParameter.AUTOMATICMAPPING);
                bool automatic = false;
                // Any casing of true enables automatic mapping, which later grays the grid.
                if (p != null) automatic = p.Value.ToUpper().Equals("TRUE");

                p = Connector.HostParameterSet.GetParameter(DeviceParameter.LOGICALDEVICE);
                int nLogicalDeviceIndex = 0;
                if (p != null)
                {
                    // Parameter values are IEC literal text, so they go through the IEC converter
                    // before int.Parse; the logical device index stays 0 when the parameter is
                    // absent.
                    lmc.GetInteger(p.Value, ref vtSM, ref ttSM);
                    nLogicalDeviceIndex = int.Parse(vtSM.ToString());
                }
                p = Connector.HostParameterSet.GetParameter(uiParamBase);
                if (p != null)
                {
                    lmc.GetInteger(p.Value, ref vtSM, ref ttSM);
                    iNumber = int.Parse(vtSM.ToString());
                    // The loop stops at the first entry that lacks any of its seven parameters and
                    // cuts the count to the entries read so far. For example, with a count of 3
                    // and entry 1 missing +4, only entry 0 is shown and 1 is returned.
                    for (uint i = 0; i < iNumber; i++)
                    {
                        if (!(Connector.HostParameterSet.GetParameter(uiParamBase + (i + 1) * 10) != null &&
                            Connector.HostParameterSet.GetParameter(uiParamBase + (i + 1) * 10 + 1) != null &&
                            Connector.HostParameterSet.GetParameter(uiParamBase + (i + 1) * 10 + 2) != null &&
                            Connector.HostParameterSet.GetParameter(uiParamBase + (i + 1) * 10 + 3) != null &&
                            Connector.HostParameterSet.GetParameter(uiParamBase + (i + 1) * 10 + 4) != null &&
                            Connector.HostParameterSet.GetParameter(uiParamBase + (i + 1) * 10 + 5) != null &&
                            Connector.HostParameterSet.GetParameter(uiParamBase + (i + 1) * 10 + 6) != null))
                        {
                            iNumber = (int)i;
                            break;
                        }
                        DataRow row = mt.NewRow();
                        p = Connector.HostParameterSet.GetParameter(uiParamBase + (i + 1) * 10);
                        row[0] = p.VisibleName;
                        p = Connector.HostParameterSet.GetParameter(uiParamBase + (i + 1) * 10 + 1);
                        // With logical device 0, a value that already holds a colon after its
                        // first character is shown as is; otherwise it is prefixed, so 5 becomes
                        // "0 : 5".
                        if (nLogicalDeviceIndex == 0)
                        {
                            //old behavior
                            if (p.Value.IndexOf(":") > 0)
                            {
                                row[1] = p.Value;
                            }
                            else
                            {
                                row[1] = nLogicalDeviceIndex + " : " + p.Value;                                
                            }
                        }
                        else
                        {
                            //new behavior
                            int iPoint = p.Value.IndexOf(":");
                            // Both halves around the first colon are parsed, the first is shifted
                            // by 2048 per logical device, and both are shown in hex; with index 1,
                            // 16#10:16#2 gives 16 + 2048 = 2064, shown as 16#810:16#2.
                            if(iPoint > 0)
                            {
                                int v1 = 0;
                                int v2 = 0;
                                // If a half does not parse, the exception is discarded and
                                // whatever v1 or v2 already holds (0 if not yet set) is formatted
                                // instead.
                                try
                                {
                                    lmc.GetInteger(p.Value.Substring(0, iPoint), ref vtSM, ref ttSM);
                                    v1 = int.Parse(vtSM.ToString());
                                    lmc.GetInteger(p.Value.Substring(iPoint+1), ref vtSM, ref ttSM);
                                    v2 = int.Parse(vtSM.ToString());
                                }
                                catch
                                {

                                }
                                v1 += 2048 * nLogicalDeviceIndex;
                                row[1] = "16#" + v1.ToString("X") + ":16#" + v2.ToString("X");
                            }
                            else
                            {
                                row[1] = nLogicalDeviceIndex + " : " + p.Value;
                            }
                            
                        }
                        mt.Rows.Add(row);
                    }                    
                }                
                // The grid is locked when there are no entries or automatic mapping is on; a
                // missing count parameter leaves iNumber at 0 and so locks it too.
                SetDataGridViewGrayed(dgv, iNumber == 0 | automatic);                
            }

            dgv.DataSource = mt;            
            return iNumber;
        }

        public void SetDataGridViewGrayed(DataGridView dgv, bool bGray)
        {
            dgv.ReadOnly = bGray;
            // Besides ReadOnly, gray text and a window-colored selection make a locked grid look
            // inactive; Invalidate then repaints it with the new style.
            dgv.DefaultCellStyle.ForeColor = bGray? SystemColors.GrayText : SystemColors.ControlText;
            dgv.DefaultCellStyle.SelectionBackColor = bGray ? SystemColors.Window : SystemColors.Highlight;
            dgv.DefaultCellStyle.SelectionForeColor = bGray ? SystemColors.GrayText : SystemColors.HighlightText;
            dgv.Invalidate();
        }

        public void UpdateMappingTable(DataGridView dgvInputs, DataGridView dgvOutputs, ref int iNumberInputs, ref int iNumberOutputs)
        {
            // Tables are rebuilt only when there is a connector with the automatic mapping
            // parameter; otherwise the grids and counts are left unchanged.
            if (Connector != null && Connector.HostParameterSet.Contains(DeviceParameter.AUTOMATICMAPPING))
            {
                iNumberInputs = SetMappingTable("Inputs", DeviceParameter.NUMBEROFINPUTSTANDARDMAPPINGS, dgvInputs);
                iNumberOutputs = SetMappingTable("Outputs", DeviceParameter.NUMBEROFOUTPUTSTANDARDMAPPINGS, dgvOutputs);
                // These must follow SetMappingTable, since they cast the grid's DataSource to the
                // DataTable it just assigned and overwrite its address and type columns with the
                // stored values.
                ReadMappingParamsFromConfig(iNumberInputs, DeviceParameter.NUMBEROFINPUTSTANDARDMAPPINGS, dgvInputs);
                ReadMappingParamsFromConfig(iNumberOutputs, DeviceParameter.NUMBEROFOUTPUTSTANDARDMAPPINGS, dgvOutputs);
            }
        }

        /// <summary>
        /// Writes grid edits back: column 1 to offset +1, column 2 to +5, column 3 to +6; unchanged
        /// values are not reassigned, and missing parameters are skipped. Column 1 is written only
        /// where it can be edited: it is read-only and shows the object number converted for the
        /// logical device, so +1 keeps its value. A cleared cell is written as an empty value.
        /// </summary>
        public void ReadParamsFromMappingTable(int iNumberParams, uint uiParamBase, DataGridView dgv)
        {
            string sName;
            string sVar;

            // Expects the DataTable set by SetMappingTable with at least iNumberParams rows;
            // passing the count that SetMappingTable returned keeps the row index in range.
            DataTable mt = (DataTable)dgv.DataSource;
            for (int i = 0; i < iNumberParams; i++)
            {
                _3S.CoDeSys.DeviceObject.IParameter p = Connector.HostParameterSet.GetParameter(uiParamBase + (uint)((i + 1) * 10) + 1);
                if (p != null && !mt.Columns[1].ReadOnly)
                {
                    sName = (string)mt.Rows[i][1];
                    if(!p.Value.Equals(sName))
                        p.Value = sName;
                }

                p = Connector.HostParameterSet.GetParameter(uiParamBase + (uint)((i + 1) * 10) + 5);
                if (p != null)
                {
                    sVar = Convert.ToString(mt.Rows[i][2]);
                    if (!p.Value.Equals(sVar))
                        p.Value = sVar;
                }

                p = Connector.HostParameterSet.GetParameter(uiParamBase + (uint)((i + 1) * 10) + 6);
                if (p != null)
                {
                    sVar = Convert.ToString(mt.Rows[i][3]);
                    if (!p.Value.Equals(sVar))
                        p.Value = sVar;
                }
            }            
        }

        public void ReadMappingParamsFromConfig(int iNumberParams, uint uiParamBase, DataGridView dgv)
        {
            DataTable mt = (DataTable)dgv.DataSource;            
            // Math.Min keeps the row index within the table when the count passed in is larger
            // than the number of rows built; columns 2 and 3 are replaced only where the +5 or +6
            // parameter exists.
            for (int i = 0; i < Math.Min(mt.Rows.Count, iNumberParams); i++)
            {
                _3S.CoDeSys.DeviceObject.IParameter p = Connector.HostParameterSet.GetParameter(uiParamBase + (uint)((i + 1) * 10) + 5);
                if (p != null)
                    mt.Rows[i][2] = p.Value;

                p = Connector.HostParameterSet.GetParameter(uiParamBase + (uint)((i + 1) * 10) + 6);
                if (p != null)
                    mt.Rows[i][3] = p.Value;
            }            
        }

        public void DoAutoMapping()
        {
            // Nothing is done unless there is a connector that carries the automatic mapping
            // parameter and also implements IConnector5.
            if (Connector == null || !Connector.HostParameterSet.Contains(DeviceParameter.AUTOMATICMAPPING) || !(Connector is IConnector5))
            {
                return;
            }

            var iterator = ((IConnector5)Connector).CreateModuleIterator();
            
            // The editor helper is created for the iterator's current module and disposed at once
            // when the using block ends.
            using (var helper = iterator.Current.CreateEditorHelper())
            {
            }
        }       
    }
}
