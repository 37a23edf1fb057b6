namespace Seldelio.MappingScallingEditor
{
    /// <summary>
    /// Ids of the connector's host parameters that the mapping page reads.
    /// </summary>
    internal static class DeviceParameter
    {
        /// <summary>
        /// TRUE when the mappings are made automatically.
        /// </summary>
        public const uint AUTOMATICMAPPING = 100;
        /// <summary>
        /// Index of the logical device, folded into the shown object numbers.
        /// </summary>
        public const uint LOGICALDEVICE = 101;
        /// <summary>
        /// Number of input mappings; entry i uses the ids base + (i+1)*10 to base + (i+1)*10 + 6.
        /// </summary>
        public const uint NUMBEROFINPUTSTANDARDMAPPINGS = 1000;
        /// <summary>
        /// Number of output mappings, laid out as the inputs.
        /// </summary>
        public const uint NUMBEROFOUTPUTSTANDARDMAPPINGS = 10000;
    }
}
