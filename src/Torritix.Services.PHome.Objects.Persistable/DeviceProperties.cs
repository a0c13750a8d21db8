namespace Torritix.Services.PHome.Objects.Persistable
{
    /// <summary>
    /// The properties of a device.
    /// </summary>
    public class DeviceProperties : IPhomeEntity
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        public long DevicePropertyID { get; set; }
    }
}
