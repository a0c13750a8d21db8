namespace Torritix.Services.PHome.Objects.Persistable
{
    /// <summary>
    /// A diagnostic collection waiting in the queue.
    /// </summary>
    public class PendingDiagnostics : IPhomeEntity
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Gets or sets the service tag of the device.
        /// </summary>
        public string ServiceTag { get; set; }

        /// <summary>
        /// Gets or sets the diagnostic tool to run.
        /// </summary>
        public string DiagnosticTool { get; set; }

        /// <summary>
        /// Gets or sets the priority of the collection.
        /// </summary>
        public int Priority { get; set; }
    }
}
