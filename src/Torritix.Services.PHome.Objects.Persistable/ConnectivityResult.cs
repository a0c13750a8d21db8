using System;

namespace Torritix.Services.PHome.Objects.Persistable
{
    /// <summary>
    /// The result of a connectivity test.
    /// </summary>
    public class ConnectivityResult : IPhomeEntity
    {
        /// <summary>
        /// Gets or sets the name of the test.
        /// </summary>
        public string ConnectivityTestName { get; set; }

        /// <summary>
        /// Gets or sets the status of the test.
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// Gets or sets the error code of the test.
        /// </summary>
        public string ErrorCode { get; set; }

        /// <summary>
        /// Gets or sets the time the test ran.
        /// </summary>
        public DateTime? TestRunDateTime { get; set; }
    }
}
