namespace Torritix.Services.PHome.Objects.Persistable
{
    /// <summary>
    /// An error code of the collection tools.
    /// </summary>
    public class CollectionToolErrorCode : IPhomeEntity
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        public string ErrorCode { get; set; }
    }
}
