namespace Torritix.Services.Ph.Ome.SharedLibrary.Enums
{
    /// <summary>
    /// The kind of a contact of a group.
    /// </summary>
    public enum UserType
    {
        PRIMARY,
        SECONDARY
    }
}
