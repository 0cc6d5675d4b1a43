using SQLite;

namespace Fenmenix.Plugin.Storage.SQLite.Interfaces
{
    /// <summary>
    /// The new() constraint on every IStorageService method requires implementers to have a
    /// parameterless constructor.
    /// </summary>
    public interface IDatabaseItem
    {
        // This property will be auto incremented by the database, and represent the primary key
        [AutoIncrement, PrimaryKey]
        int Id { get; set; }
    }
}
