/*
 * Builds devices from the example SoftCnc.device file with extra lines appended, opens them
 * through the host program's Open as the host does, and checks the factory's match, the page's two
 * tables, reloading, editing and resizing. The helpers Device, Tables and Rows are shared by every
 * test: Device makes the device, Tables finds the page's grids, and Rows turns a grid's bound rows
 * into comparable strings.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using _3S.CoDeSys.DeviceEditor;
using _3S.CoDeSys.DeviceObject;
using Host;
using Seldelio.MappingScallingEditor;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The factory, the editor and its page, joined as the host program joins them, on the
    /// example device with some of its lines changed.
    /// </summary>
    public class EditorTests
    {
        static Device Device(params string[] asLines)
        {
            // Read handles lines in order, so an appended line replaces a parameter or field of
            // the same key from the file; an appended parameter without ";" gets an empty visible
            // name.
            return Program.Read(File.ReadAllLines("SoftCnc.device").Concat(asLines), null);
        }

        /// <summary>
        /// The input and output tables of the editor's page.
        /// </summary>
        static DataGridView[] Tables(IConnectorEditor editor)
        {
            // Single throws unless the editor has exactly one page; the tests take the first grid
            // as the inputs and the second as the outputs.
            return editor.Pages.Single().Control.Controls.OfType<DataGridView>().ToArray();
        }

        static string[] Rows(DataGridView dgv)
        {
            // Each DataRow's cells are joined with "|", so a row reads as
            // "Statusword|16#7041:16#0|%IW0|WORD"; a DBNull cell joins as empty text, which gives
            // the trailing "|" checked in EditIsWrittenToParameters.
            return ((DataTable)dgv.DataSource).Rows.Cast<DataRow>().Select(row => string.Join("|", row.ItemArray)).ToArray();
        }

        /// <summary>
        /// Only a Child connector on the devices "1629 0007" and "1629 0008" matches with 100;
        /// another id, an empty id or the Parent role gives -1.
        /// </summary>
        [Theory]
        [InlineData("1629 0007", "Child", 100)]
        [InlineData("1629 0008", "Child", 100)]
        [InlineData("1629 0009", "Child", -1)]
        [InlineData("", "Child", -1)]
        [InlineData("1629 0007", "Parent", -1)]
        public void FactoryMatchesChildConnectorsOfBothCncDevices(string sId, string sRole, int iMatch)
        {
            Device device = Device("Id=" + sId, "ConnectorRole=" + sRole);
            SeldelioDeviceSMEditorFactory factory = new SeldelioDeviceSMEditorFactory();

            Assert.Equal(iMatch, factory.GetMatch(device, device.Connectors[0]));
            IConnectorEditor editor = factory.Create(device, device.Connectors[0], null);
            // Where the match is -1, Create is expected to return null, so the null-conditional
            // yields a null type.
            Assert.Equal(iMatch == 100 ? typeof(SeldelioSoftMotionEditor) : null, editor?.GetType());
        }

        [Fact]
        public void StartDeclinesAnotherDevice()
        {
            string sPath = Path.GetTempFileName();
            File.WriteAllLines(sPath, File.ReadAllLines("SoftCnc.device").Concat(new[] { "Id=1629 0009" }));

            // The factory declines this id, so Main returns 1 before any form is shown or run.
            int iExit = Program.Main(new[] { sPath });
            File.Delete(sPath);
            Assert.Equal(1, iExit);
        }

        [Fact]
        public void TablesShowEntriesForLogicalDevice()
        {
            // Count 3 in base 2 with only two complete entries, index 2 in base 16, and an object
            // number whose second half is no integer.
            IConnectorEditor editor = Program.Open(Device("1000=2#11", "101=16#2", "1021=16#10:x", "10000=0"));
            DataGridView[] dgvs = Tables(editor);

            Assert.Equal("Mapping Page", editor.Pages.Single().PageName);
            // As these rows show, logical device 2 adds 16#1000 to each object number: 16#10 shows
            // as 16#1010, and 16#6041 as 16#7041. The unreadable second half shows as 16#0.
            Assert.Equal(new[] { "Statusword|16#7041:16#0|%IW0|WORD", "Actual position|16#1010:16#0|%ID1|DINT" }, Rows(dgvs[0]));
            Assert.False(dgvs[0].ReadOnly);
            // The output count is 0, so the output table is empty; it is read-only while the input
            // table stays editable.
            Assert.Empty(Rows(dgvs[1]));
            Assert.True(dgvs[1].ReadOnly);
        }

        [Fact]
        public void TablesShowOldBehaviorAndGreyWhenAutomatic()
        {
            // With automatic mapping TRUE, both tables are read-only, and with logical device 0 an
            // object number without ":" (16#6064) shows as "0 : 16#6064".
            DataGridView[] dgvs = Tables(Program.Open(Device("101=0", "100=TRUE", "1021=16#6064")));

            Assert.Equal(new[] { "Statusword|16#6041:16#0|%IW0|WORD", "Actual position|0 : 16#6064|%ID1|DINT" }, Rows(dgvs[0]));
            Assert.True(dgvs[0].ReadOnly);
            Assert.True(dgvs[1].ReadOnly);
        }

        [Fact]
        public void ReloadReadsChangedParameters()
        {
            Device device = Device();
            IConnectorEditor editor = Program.Open(device);

            // Read into the existing device replaces parameters 1000 and 1015 in place; the page
            // shows them once Reload is called, as the host's timer calls it.
            Program.Read(new[] { "1000=1;Number of inputs", "1015=%IW8;Address" }, device);
            editor.Reload();

            Assert.Equal(new[] { "Statusword|16#7041:16#0|%IW8|WORD" }, Rows(Tables(editor)[0]));

            // Handed a device without a connector of its module type, the editor has no page and
            // its reload reads nothing.
            editor.SetDeviceObject(Device("ModuleType=4097"));
            editor.Reload();
            Assert.Empty(editor.Pages);
        }

        [Fact]
        public void EditIsWrittenToParameters()
        {
            Device device = Device("1011=16#10:16#3");
            IConnectorEditor editor = Program.Open(device);
            using (Form form = Program.Show(editor))
            {
                form.Show();
                // Entry 0 uses ids 1010 to 1016, so the address cell (column 2) writes parameter
                // 1015 and the type cell (column 3) writes 1016, while the object in 1011 stays as
                // it was.
                Tables(editor)[0].Rows[0].Cells[2].Value = "%IW4";
                // A cell the user clears holds a database null.
                Tables(editor)[0].Rows[0].Cells[3].Value = DBNull.Value;

                IParameterSet parameters = device.Connectors[0].HostParameterSet;
                Assert.Equal("%IW4", parameters.GetParameter(1015).Value);
                Assert.Equal("", parameters.GetParameter(1016).Value);
                Assert.Equal("16#10:16#3", parameters.GetParameter(1011).Value);
                Assert.Contains("1015=%IW4", Program.Save(device));
                editor.Reload();
                // After the reload, the cleared type reads back from its empty parameter as empty
                // text.
                Assert.Equal("Statusword|16#1010:16#3|%IW4|", Rows(Tables(editor)[0])[0]);
            }
        }

        [Theory]
        [InlineData(300, 128, 128)]
        [InlineData(301, 128, 129)]
        public void ResizeSplitsHeightBetweenTables(int iHeight, int iInputs, int iOutputs)
        {
            IConnectorEditor editor = Program.Open(Device());
            DataGridView[] dgvs = Tables(editor);

            // At a height of 300 both tables get 128, and at 301 the extra pixel goes to the
            // outputs (128 and 129), so 44 pixels are left outside the tables in both cases.
            editor.Pages.Single().Control.Height = iHeight;

            Assert.Equal(iInputs, dgvs[0].Height);
            Assert.Equal(iOutputs, dgvs[1].Height);
        }
    }
}
