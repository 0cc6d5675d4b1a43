// Stands in for SQLiteNetExtensionsAsync.Extensions (SQLite-Net Extensions): the "with children" reads and writes on sqlite-net's SQLiteAsyncConnection. No relationship attributes exist here, so an item has no children and each is the plain sqlite-net operation.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using SQLite;

namespace SQLiteNetExtensionsAsync.Extensions
{
    public static class WithChildrenOperations
    {
        public static Task<List<T>> GetAllWithChildrenAsync<T>(this SQLiteAsyncConnection connection, Expression<Func<T, bool>> filter = null)
            where T : new()
        {
            var table = connection.Table<T>();
            return (filter == null ? table : table.Where(filter)).ToListAsync();
        }

        public static Task<T> GetWithChildrenAsync<T>(this SQLiteAsyncConnection connection, object pk) where T : new() =>
            connection.GetAsync<T>(pk);

        public static Task UpdateWithChildrenAsync(this SQLiteAsyncConnection connection, object element) =>
            connection.UpdateAsync(element);

        public static Task InsertWithChildrenAsync(this SQLiteAsyncConnection connection, object element) =>
            connection.InsertAsync(element);
    }
}
