namespace Torritix.Services.Ph.Ome.SharedLibrary.Enums
{
    /// <summary>
    /// The ids of the device groups that a device can belong to.
    /// </summary>
    public enum DeviceGroupID
    {
        Servers = 1,
        IDRAC_Group = 2
    }
}
