namespace Torritix.Services.PHome.SharedLibrary
{
    /// <summary>
    /// The kind of a discovered device.
    /// </summary>
    public enum DeviceType
    {
        SERVER,
        STORAGE,
        NETWORKINGSWITCH
    }
}
