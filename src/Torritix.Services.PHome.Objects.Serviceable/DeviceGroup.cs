namespace Torritix.Services.PHome.Objects.Serviceable
{
    /// <summary>
    /// A device group of the management console.
    /// </summary>
    public class DeviceGroup
    {
        /// <summary>
        /// Gets or sets the id of the group.
        /// </summary>
        public int Id { get; set; }
    }
}
