namespace Torritix.Services.PHome.Objects.Persistable
{
    /// <summary>
    /// Marks an object that is stored in the database.
    /// </summary>
    public interface IPhomeEntity
    {
    }
}
