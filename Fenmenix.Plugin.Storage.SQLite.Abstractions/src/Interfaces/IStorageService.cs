/*
 * Generic async storage contract for record types that implement IDatabaseItem and have a
 * parameterless constructor. Setup takes the StorageSettings, and the other async members each act
 * on one record type T: creating its table, reading lists or single items, saving, and deleting.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Fenmenix.Plugin.Storage.SQLite.Interfaces
{
    public interface IStorageService
    {
        void Setup(StorageSettings settings);
        Task CreateTableAsync<T>() where T : IDatabaseItem, new();
        Task<List<T>> GetDataAsync<T>() where T : IDatabaseItem, new();
        /// <summary>
        /// The query is an expression tree rather than a delegate, so an implementation can
        /// translate the predicate instead of running it as compiled code.
        /// </summary>
        Task<List<T>> GetDataAsync<T>(Expression<Func<T, bool>> query) where T : IDatabaseItem, new();
        Task<List<T>> GetDataWithChildrenAsync<T>() where T : IDatabaseItem, new();
        Task<List<T>> GetDataWithChildrenAsync<T>(Expression<Func<T, bool>> query) where T : IDatabaseItem, new();
        Task<T> GetItemAsync<T>(Expression<Func<T, bool>> query) where T : IDatabaseItem, new();
        Task<T> GetItemWithChildrenAsync<T>(int id) where T : IDatabaseItem, new();
        Task<T> GetItemWithChildrenAsync<T>(Expression<Func<T, bool>> query) where T : IDatabaseItem, new();
        Task<int> SaveDataAsync<T>(T instance) where T : IDatabaseItem, new();
        Task SaveDataWithChildrenAsync<T>(T instance) where T : IDatabaseItem, new();
        Task DeleteItemAsync<T>(T instance) where T : IDatabaseItem, new();
        Task DeleteAllDataAsync<T>() where T : IDatabaseItem, new();
        Task Test();
    }
}
