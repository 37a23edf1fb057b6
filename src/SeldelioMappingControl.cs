/*
 * Shows a device's input and output mappings in two grids stacked on one editor page. The
 * constructor builds the grids, wraps the device context in a SoftMotionService and calls
 * Initialize, which sets up each table from its count parameter and fills it from the device
 * configuration. ReadParams refills both tables and hands them to the service for updating, while
 * user edits in either grid go back to the connector through MappingCellValueChanged. The row
 * counts returned by the service are state shared by every later read, write and HasMappings
 * check, and m_bUpdatingData keeps refills from being written back.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using _3S.CoDeSys.DeviceEditor;
using _3S.CoDeSys.DeviceObject;
using _3S.CoDeSys.LanguageModelUtilities;

using _3S.CoDeSys.DeviceEditorSoftMotion;
namespace Seldelio.MappingScallingEditor
{ 
    class SeldelioMappingControl: UserControl, ISMEditorPage
    {
        #region Fields

        ISoftMotionService  m_sms;
        bool                m_bUpdatingData; // Indicates update currently in progress
        /// <summary>
        /// Row counts returned by SetMappingTable; UpdateMappingTable can change both through its
        /// ref arguments.
        /// </summary>
        int                 m_iNumberInputs;
        int                 m_iNumberOutputs;
        private System.ComponentModel.IContainer components = null;
        DataGridView m_dgvInputs;
        DataGridView m_dgvOutputs;
        Label lOutputs;
        Label lInputs;

        #endregion

        #region IEditorPage Implementation

        /// <summary>
        /// The title of the tab layout
        /// </summary>
        public string PageName
        {
            get { return "Mapping Page"; }
        }
        
        /// <summary>
        /// reference to the icon
        /// </summary>
        public Icon Icon { get { return null; } }

        /// <summary>
        /// The Control to display when layout tab is selected
        /// </summary>
        public Control Control { get { return this; } }

        /// <summary>
        /// Identifier for windows layout. It must be unique in the Editor Page context.
        /// </summary>
        public string PageIdentifier
        {
            get { return "SeldelioMappingControl"; }
        }
        #endregion        
        #region Constructors & Destructors
        /// <summary>
        /// InitializeComponent must run first so the grids exist before Initialize fills them. The
        /// CellValueChanged handlers are attached only afterwards, so the initial fill is never
        /// written back to the parameters.
        /// </summary>
        public SeldelioMappingControl(ISMDeviceContext smc) 
        {
            InitializeComponent();

            m_sms = new SoftMotionService(smc);
            m_iNumberInputs = 0;
            m_iNumberOutputs = 0;
            Initialize(m_sms);
            m_dgvInputs.CellValueChanged += MappingCellValueChanged;
            m_dgvOutputs.CellValueChanged += MappingCellValueChanged;
        }

 
        #endregion

  
        #region Control Handling

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // Splits the remaining height between the two grids. With Height 300, iHeight is 256
            // and each grid gets 128. With an odd value such as 257, inputs get 128 and outputs
            // get 129, so the extra pixel goes to outputs.
            int iHeight = Height - 12 - 32;
            // Below 4 pixels the layout is left as it was.
            if (iHeight >= 4)
            {
                m_dgvInputs.Height = iHeight / 2;
                // The output label and grid are moved to sit under the resized input grid, so
                // their positions follow its new height.
                lOutputs.Top = m_dgvInputs.Bottom + 6;
                m_dgvOutputs.Top = lOutputs.Bottom + 3;

                m_dgvOutputs.Height = (iHeight + 1) / 2;
            }
        }

        #endregion

        #region ISMEditorPage functions
        public void Initialize(ISoftMotionService sms)
        {
            // The assertion is checked only in debug builds; release builds go on with a null
            // service.
            System.Diagnostics.Debug.Assert(sms != null);
            m_sms = sms;
            // The returned counts decide how many rows each later read or write of that table
            // covers.
            m_iNumberInputs = m_sms.SetMappingTable("Inputs", DeviceParameter.NUMBEROFINPUTSTANDARDMAPPINGS, m_dgvInputs);
            m_iNumberOutputs = m_sms.SetMappingTable("Outputs", DeviceParameter.NUMBEROFOUTPUTSTANDARDMAPPINGS, m_dgvOutputs);

            // get the information from the parameters in the device
            m_sms.ReadMappingParamsFromConfig(m_iNumberInputs, DeviceParameter.NUMBEROFINPUTSTANDARDMAPPINGS, m_dgvInputs);
            m_sms.ReadMappingParamsFromConfig(m_iNumberOutputs, DeviceParameter.NUMBEROFOUTPUTSTANDARDMAPPINGS, m_dgvOutputs);

        }

        public bool HasMappings()
        {
            // True only when at least one row exists in either table and the connector has all
            // three parameters. For example, 0 inputs and 2 outputs with the parameters present
            // gives true.
            return ((m_iNumberInputs + m_iNumberOutputs) > 0) && ParamsPresent();
        }

        public void ReadParams()
        {
            // Skips the call when an update is already running. While the flag is set, cell
            // changes raised by refilling the grids are not written back.
            if (!m_bUpdatingData && m_sms != null)
            {
                m_bUpdatingData = true;
                if (ParamsPresent())
                {
                    m_sms.ReadMappingParamsFromConfig(m_iNumberInputs, DeviceParameter.NUMBEROFINPUTSTANDARDMAPPINGS, m_dgvInputs);
                    m_sms.ReadMappingParamsFromConfig(m_iNumberOutputs, DeviceParameter.NUMBEROFOUTPUTSTANDARDMAPPINGS, m_dgvOutputs);

                    // update the mapping table and write to the parameters
                    m_sms.UpdateMappingTable(m_dgvInputs, m_dgvOutputs, ref m_iNumberInputs, ref m_iNumberOutputs);

                }
                m_bUpdatingData = false;
            }
        }

        private bool ParamsPresent()
        {
            if (m_sms != null)
            {
                IConnector connector = m_sms.Connector;
                // All three parameters must be present. A null service or null connector gives
                // false.
                return (connector != null && connector.HostParameterSet.Contains(DeviceParameter.NUMBEROFOUTPUTSTANDARDMAPPINGS)
                    && connector.HostParameterSet.Contains(DeviceParameter.NUMBEROFINPUTSTANDARDMAPPINGS)
                    && connector.HostParameterSet.Contains(DeviceParameter.AUTOMATICMAPPING));
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Writes the table a user edited back to the connector's parameters; changes made while
        /// the page fills its tables are not written.
        /// </summary>
        private void MappingCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (!m_bUpdatingData)
            {
                // The connector is made writable before the table's values are copied into its
                // parameters.
                m_sms.RequestWritableConnector();
                // Any sender other than the input grid is treated as the output grid.
                if (sender == m_dgvInputs)
                {
                    m_sms.ReadParamsFromMappingTable(m_iNumberInputs, DeviceParameter.NUMBEROFINPUTSTANDARDMAPPINGS, m_dgvInputs);
                }
                else
                {
                    m_sms.ReadParamsFromMappingTable(m_iNumberOutputs, DeviceParameter.NUMBEROFOUTPUTSTANDARDMAPPINGS, m_dgvOutputs);
                }
            }
        }

        private void AutoMapChanged(object sender, EventArgs e)
        {

        }

        public void BeforeLogin()
        {
        }

        public void AfterLogin()
        {
        }

        public void BeforeLogout()
        {
        }
        #endregion

        #region InitilizeComponent

        /// <summary>
        /// Disposes the designer container when present, then lets the base class dispose the child
        /// grids and labels.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_dgvInputs = new System.Windows.Forms.DataGridView();
            this.m_dgvOutputs = new System.Windows.Forms.DataGridView();
            this.lOutputs = new System.Windows.Forms.Label();
            this.lInputs = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_dgvInputs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dgvOutputs)).BeginInit();
            this.SuspendLayout();
            // 
            // m_dgvInputs
            // 
            this.m_dgvInputs.AllowUserToAddRows = false;
            this.m_dgvInputs.AllowUserToDeleteRows = false;
            this.m_dgvInputs.AllowUserToResizeRows = false;
            this.m_dgvInputs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_dgvInputs.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.m_dgvInputs.BackgroundColor = System.Drawing.SystemColors.Window;
            this.m_dgvInputs.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_dgvInputs.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.m_dgvInputs.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.m_dgvInputs.GridColor = System.Drawing.SystemColors.Control;
            this.m_dgvInputs.Location = new System.Drawing.Point(5, 15);
            this.m_dgvInputs.MultiSelect = false;
            this.m_dgvInputs.Name = "m_dgvInputs";
            this.m_dgvInputs.RowHeadersVisible = false;
            this.m_dgvInputs.RowTemplate.Height = 18;
            this.m_dgvInputs.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.m_dgvInputs.Size = new System.Drawing.Size(641, 87);
            this.m_dgvInputs.TabIndex = 22;
            // 
            // m_dgvOutputs
            // 
            this.m_dgvOutputs.AllowUserToAddRows = false;
            this.m_dgvOutputs.AllowUserToDeleteRows = false;
            this.m_dgvOutputs.AllowUserToResizeRows = false;
            this.m_dgvOutputs.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.m_dgvOutputs.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.m_dgvOutputs.BackgroundColor = System.Drawing.SystemColors.Window;
            this.m_dgvOutputs.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_dgvOutputs.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.m_dgvOutputs.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.m_dgvOutputs.GridColor = System.Drawing.SystemColors.Control;
            this.m_dgvOutputs.Location = new System.Drawing.Point(3, 124);
            this.m_dgvOutputs.MultiSelect = false;
            this.m_dgvOutputs.Name = "m_dgvOutputs";
            this.m_dgvOutputs.RowHeadersVisible = false;
            this.m_dgvOutputs.RowTemplate.Height = 18;
            this.m_dgvOutputs.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.m_dgvOutputs.Size = new System.Drawing.Size(643, 112);
            this.m_dgvOutputs.TabIndex = 25;
            // 
            // lOutputs
            // 
            this.lOutputs.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lOutputs.AutoSize = true;
            this.lOutputs.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lOutputs.Location = new System.Drawing.Point(3, 108);
            this.lOutputs.Name = "lOutputs";
            this.lOutputs.Size = new System.Drawing.Size(47, 13);
            this.lOutputs.TabIndex = 24;
            this.lOutputs.Text = "Outputs:";
            // 
            // lInputs
            // 
            this.lInputs.AutoSize = true;
            this.lInputs.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lInputs.Location = new System.Drawing.Point(3, -1);
            this.lInputs.Name = "lInputs";
            this.lInputs.Size = new System.Drawing.Size(39, 13);
            this.lInputs.TabIndex = 23;
            this.lInputs.Text = "Inputs:";
            // 
            // SeldelioMappingControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_dgvInputs);
            this.Controls.Add(this.m_dgvOutputs);
            this.Controls.Add(this.lOutputs);
            this.Controls.Add(this.lInputs);
            this.Name = "SeldelioMappingControl";
            this.Size = new System.Drawing.Size(703, 300);
            ((System.ComponentModel.ISupportInitialize)(this.m_dgvInputs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dgvOutputs)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        #endregion
    }
}
