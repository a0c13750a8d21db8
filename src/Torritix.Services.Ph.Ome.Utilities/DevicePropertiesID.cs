namespace Torritix.Services.Ph.Ome.Utilities
{
    /// <summary>
    /// The names of the device properties.
    /// </summary>
    public class DevicePropertiesID
    {
        /// <summary>
        /// The WS-Man port of a device.
        /// </summary>
        public const string WSMAN_PORT = "WSMAN_PORT";
    }
}
