// Stand-in for the host IDE's API (not the host itself): the device object model, with plain
// working classes that the host program and the tests build devices from.
using System;
using System.Collections.Generic;

namespace _3S.CoDeSys.DeviceObject
{
    public enum ConnectorRole
    {
        Parent, Child
    }

    public interface IDeviceIdentification
    {
        string Id { get; }
    }

    public interface IDeviceObject
    {
        IDeviceIdentification DeviceIdentification { get; }
        IList<IConnector> Connectors { get; }
    }

    public interface IParameter
    {
        string Value { get; set; }
        string VisibleName { get; }
    }

    public interface IParameterSet
    {
        bool Contains(long lParameterId);
        IParameter GetParameter(long lParameterId);
    }

    public interface IConnector
    {
        int ModuleType { get; }
        ConnectorRole ConnectorRole { get; }
        IParameterSet HostParameterSet { get; }
    }

    public interface IModule
    {
        IDisposable CreateEditorHelper();
    }

    public interface IModuleIterator
    {
        IModule Current { get; }
    }

    public interface IConnector5 : IConnector
    {
        IModuleIterator CreateModuleIterator();
    }

    public interface IDeviceManager
    {
    }

    public interface IDeviceController
    {
    }

    /// <summary>
    /// A device that is its own identification.
    /// </summary>
    public class Device : IDeviceObject, IDeviceIdentification
    {
        public Device()
        {
            Connectors = new List<IConnector>();
        }

        public string Id { get; set; }
        public IDeviceIdentification DeviceIdentification { get { return this; } }
        public IList<IConnector> Connectors { get; private set; }
    }

    public class Connector : IConnector
    {
        public Connector()
        {
            HostParameterSet = new ParameterSet();
        }

        public int ModuleType { get; set; }
        public ConnectorRole ConnectorRole { get; set; }
        public ParameterSet HostParameterSet { get; private set; }
        IParameterSet IConnector.HostParameterSet { get { return HostParameterSet; } }
    }

    /// <summary>
    /// The parameters by id, in id order.
    /// </summary>
    public class ParameterSet : SortedDictionary<long, Parameter>, IParameterSet
    {
        public bool Contains(long lParameterId)
        {
            return ContainsKey(lParameterId);
        }

        public IParameter GetParameter(long lParameterId)
        {
            Parameter parameter;
            return TryGetValue(lParameterId, out parameter) ? parameter : null;
        }
    }

    public class Parameter : IParameter
    {
        public string Value { get; set; }
        public string VisibleName { get; set; }
    }
}
