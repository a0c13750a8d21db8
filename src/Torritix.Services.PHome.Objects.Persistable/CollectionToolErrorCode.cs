namespace Torritix.Services.PHome.Objects.Persistable
{
    /// <summary>
    /// An error code of the collection tools.
    /// </summary>
    public class CollectionToolErrorCode : IPhomeEntity
    {
        /// <summary>
        /// Gets or sets the error code.
        /// </summary>
        public string ErrorCode { get; set; }
    }
}
