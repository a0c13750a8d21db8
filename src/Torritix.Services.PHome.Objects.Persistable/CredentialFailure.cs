using System;

namespace Torritix.Services.PHome.Objects.Persistable
{
    /// <summary>
    /// A failed use of a credential.
    /// </summary>
    public class CredentialFailure : IPhomeEntity
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Gets or sets the user name of the credential.
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the time of the failure.
        /// </summary>
        public DateTime FailedTimeStamp { get; set; }
    }
}
