// The short host program that does the host IDE's part (it is not the host): reads a device
// file, asks the plug-in's factory for an editor, shows its pages, reloads it when the file
// changes and prints the parameters it would save.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using _3S.CoDeSys.DeviceEditor;
using _3S.CoDeSys.DeviceObject;
using Seldelio.MappingScallingEditor;

namespace Host
{
    public static class Program
    {
        /// <summary>
        /// Usage: Host.exe DEVICEFILE. Exits 1 where no editor matches the device's connector.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            string sPath = args[0];
            Device device = Read(File.ReadAllLines(sPath), null);
            IConnectorEditor editor = Open(device);
            if (editor == null)
            {
                Console.WriteLine("No editor matches the connector of device " + device.Id);
                return 1;
            }
            Form form = Show(editor);
            DateTime dtRead = File.GetLastWriteTime(sPath);
            Timer timer = new Timer { Interval = 500, Enabled = true };
            timer.Tick += (sender, e) =>
            {
                // A parameter changed elsewhere: read the values again and reload the editor.
                if (File.GetLastWriteTime(sPath) != dtRead)
                {
                    dtRead = File.GetLastWriteTime(sPath);
                    Read(File.ReadAllLines(sPath), device);
                    editor.Reload();
                }
            };
            Application.Run(form);
            Console.Write(Save(device));
            return 0;
        }

        /// <summary>
        /// Reads the lines of a device file into the device (a new one where it is null): lines
        /// Id=, ModuleType= and ConnectorRole= for the device and its one connector, and a line
        /// PARAMETERID=VALUE;VISIBLE NAME for each host parameter; lines starting with # are
        /// comments.
        /// </summary>
        public static Device Read(IEnumerable<string> lines, Device device)
        {
            if (device == null)
            {
                device = new Device();
                device.Connectors.Add(new Connector());
            }
            Connector connector = (Connector)device.Connectors[0];
            foreach (string sLine in lines)
            {
                int iEquals = sLine.IndexOf('=');
                if (sLine.StartsWith("#") || iEquals < 0)
                {
                    continue;
                }
                string sKey = sLine.Substring(0, iEquals).Trim();
                string sValue = sLine.Substring(iEquals + 1).Trim();
                long lId;
                if (sKey == "Id")
                {
                    device.Id = sValue;
                }
                else if (sKey == "ModuleType")
                {
                    connector.ModuleType = int.Parse(sValue);
                }
                else if (sKey == "ConnectorRole")
                {
                    connector.ConnectorRole = (ConnectorRole)Enum.Parse(typeof(ConnectorRole), sValue);
                }
                else if (long.TryParse(sKey, out lId))
                {
                    string[] asValue = sValue.Split(new char[] { ';' }, 2);
                    connector.HostParameterSet[lId] = new Parameter { Value = asValue[0].Trim(), VisibleName = asValue.Length > 1 ? asValue[1].Trim() : "" };
                }
            }
            return device;
        }

        /// <summary>
        /// Asks the factory for an editor of the device's connector and hands it the device;
        /// null where the factory declines.
        /// </summary>
        public static IConnectorEditor Open(Device device)
        {
            IConnectorEditorFactory factory = new SeldelioDeviceSMEditorFactory();
            IConnector connector = device.Connectors[0];
            if (factory.GetMatch(device, connector) < 0)
            {
                return null;
            }
            IConnectorEditor editor = factory.Create(device, connector, null);
            editor.SetDeviceObject(device);
            return editor;
        }

        /// <summary>
        /// A window with the editor's pages as tabs.
        /// </summary>
        public static Form Show(IConnectorEditor editor)
        {
            TabControl tabs = new TabControl { Dock = DockStyle.Fill };
            foreach (IEditorPage page in editor.Pages)
            {
                TabPage tab = new TabPage(page.PageName);
                page.Control.Dock = DockStyle.Fill;
                tab.Controls.Add(page.Control);
                tabs.TabPages.Add(tab);
            }
            Form form = new Form { Text = "Connector editor", Width = 720, Height = 360 };
            form.Controls.Add(tabs);
            return form;
        }

        /// <summary>
        /// Every host parameter as id=value, in id order: what the host would save.
        /// </summary>
        public static string Save(Device device)
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<long, Parameter> parameter in ((Connector)device.Connectors[0]).HostParameterSet)
            {
                sb.AppendLine(parameter.Key + "=" + parameter.Value.Value);
            }
            return sb.ToString();
        }
    }
}
