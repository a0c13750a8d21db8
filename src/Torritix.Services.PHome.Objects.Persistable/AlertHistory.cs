namespace Torritix.Services.PHome.Objects.Persistable
{
    /// <summary>
    /// An alert received from a device.
    /// </summary>
    public class AlertHistory : IPhomeEntity
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        public long Id { get; set; }
    }
}
