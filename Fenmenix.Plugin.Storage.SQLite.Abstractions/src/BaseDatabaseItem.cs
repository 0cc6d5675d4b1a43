/*
 * Base for stored records that gives them a SQLite auto-incremented integer primary key.
 */
using SQLite;
using Fenmenix.Plugin.Storage.SQLite.Interfaces;

namespace Fenmenix.Plugin.Storage.SQLite
{
    public class BaseDatabaseItem : IDatabaseItem
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
    }
}
