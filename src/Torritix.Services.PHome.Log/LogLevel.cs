namespace Torritix.Services.PHome.Log
{
    /// <summary>
    /// The level of an event written to the log.
    /// </summary>
    public enum LogLevel
    {
        APPLICATION,
        ERROR
    }
}
