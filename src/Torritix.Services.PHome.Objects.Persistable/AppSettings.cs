namespace Torritix.Services.PHome.Objects.Persistable
{
    /// <summary>
    /// A setting of the application.
    /// </summary>
    public class AppSettings : IPhomeEntity
    {
        /// <summary>
        /// Gets or sets the name of the setting.
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Gets or sets the stored value.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets whether the value is stored encrypted.
        /// </summary>
        public bool IsEncrypeted { get; set; }
    }
}
