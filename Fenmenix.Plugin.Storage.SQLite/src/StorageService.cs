/*
 * Wraps one sqlite-net async connection behind the storage interface, for entity types that carry
 * an integer Id. Setup runs either directly or through the settings constructor. It opens the
 * connection to a file under the Android app files folder, and every other method reads or writes
 * through that shared connection, so Setup must run first. Plain calls use sqlite-net tables,
 * while the WithChildren calls go through SQLiteNetExtensions to load or store related objects as
 * well. An Id of zero marks an item not yet stored: saves insert it, and any other Id updates it.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Fenmenix.Plugin.Storage.SQLite.Interfaces;
using SQLite;
using SQLiteNetExtensionsAsync.Extensions;

namespace Fenmenix.Plugin.Storage.SQLite
{
  ///<inheritdoc />
  public class StorageService : IStorageService
  {
    #region Variables

    /// <summary>
    /// Stays null until Setup runs, so with the parameterless constructor every data method fails
    /// until Setup is called.
    /// </summary>
    protected SQLiteAsyncConnection _database;

    #endregion Variables
        
    #region Constructor

    /// <summary>
    /// Leaves the connection unset so that settings can be applied later through Setup.
    /// </summary>
    public StorageService()
    {
    }

    public StorageService(StorageSettings settings)
    {
      Setup(settings);
    }

    #endregion Constructor

    #region IStorage


    public void Setup(StorageSettings settings)
    {
      if (settings == null)
        throw new ArgumentNullException(nameof(settings));

      // Whitespace-only names are rejected here before Utils.GetBasePath sees them, so the error
      // names the settings property.
      if (string.IsNullOrWhiteSpace(settings.DatabaseFileName))
        throw new ArgumentException("DatabaseFileName cannot be empty.", $"{nameof(StorageSettings)}.{nameof(StorageSettings.DatabaseFileName)}");
      
      // The file lands in the app files folder, which the operating system does not clear.
      var basePath = Utils.GetBasePath(settings.DatabaseFileName);

      // The second argument makes sqlite-net store DateTime values as ticks. Calling Setup again
      // replaces the connection held by this instance.
      _database = new SQLiteAsyncConnection (basePath, true);
    }

    ///<inheritdoc />
    public async Task CreateTableAsync<T>() where T : IDatabaseItem, new()
    {
      try
      {
        await _database.CreateTableAsync<T>().ConfigureAwait(false);
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }
        
    ///<inheritdoc />
    public async Task<List<T>> GetDataAsync<T>() where T : IDatabaseItem, new()
    {
      try
      {
        return await _database.Table<T>()
            .ToListAsync()
            .ConfigureAwait(false);
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }
        
    ///<inheritdoc />
    public async Task<List<T>> GetDataAsync<T>(Expression<Func<T, bool>> query) where T : IDatabaseItem, new()
    {
      try
      {
        return await _database.Table<T>()
            .Where(query)
            .ToListAsync()
            .ConfigureAwait(false);
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    ///<inheritdoc />
    public async Task<List<T>> GetDataWithChildrenAsync<T>() where T : IDatabaseItem, new()
    {
      try
      {
        // Reads every row of T, then fills each row's relationship properties through
        // SQLiteNetExtensions.
        return await _database.GetAllWithChildrenAsync<T>()
          .ConfigureAwait(false);
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    ///<inheritdoc />
    public async Task<List<T>> GetDataWithChildrenAsync<T>(Expression<Func<T, bool>> query) where T : IDatabaseItem, new()
    {
      try
      {
        var result = await _database.GetAllWithChildrenAsync(query)
          .ConfigureAwait(false);
        
        return result;
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    ///<inheritdoc />
    public async Task<T> GetItemAsync<T>(Expression<Func<T, bool>> query) where T : IDatabaseItem, new()
    {
      try
      {
        // Returns null, the default of T, when no row matches, rather than throwing.
        return await _database.Table<T>()
          .Where(query)
          .FirstOrDefaultAsync()
          .ConfigureAwait(false);
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }
        
    ///<inheritdoc />
    public async Task<T> GetItemWithChildrenAsync<T>(int id) where T : IDatabaseItem, new()
    {
      try
      {
        return await _database.GetWithChildrenAsync<T>(id)
          .ConfigureAwait(false);
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }
        
    ///<inheritdoc />
    public async Task<T> GetItemWithChildrenAsync<T>(Expression<Func<T, bool>> query) where T : IDatabaseItem, new()
    {
      try
      {
        // Works in two steps: the plain query finds the row, then that row is read again by
        // primary key together with its children. A match whose Id is 0 counts as missing.
        var data = await GetItemAsync(query)
          .ConfigureAwait(false);

        if (data != null && data.Id != 0)
        {
          return await _database.GetWithChildrenAsync<T>(data.Id)
            .ConfigureAwait(false);
        }
      }
      catch (Exception ex)
      {
        throw ex;
      }

      // Reached when nothing matched, so unlike GetItemAsync this overload throws instead of
      // returning null.
      throw new Exception("Not found");
    }

    ///<inheritdoc />
    public async Task<int> SaveDataAsync<T>(T instance) where T : IDatabaseItem, new()
    {
      try
      {
        // For example, a new item with Id 0 is inserted, while an item with Id 5 updates row 5.
        // The returned number is the row count sqlite-net reports for that insert or update.
        if (instance.Id != 0)
        {
          return await _database.UpdateAsync(instance)
            .ConfigureAwait(false);
        }

        return await _database.InsertAsync(instance)
          .ConfigureAwait(false);
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    ///<inheritdoc />
    public async Task SaveDataWithChildrenAsync<T>(T instance) where T : IDatabaseItem, new()
    {
      try
      {
        // Uses the same Id rule as SaveDataAsync, but related children are written along with the
        // item.
        if (instance.Id != 0)
        {
          await _database.UpdateWithChildrenAsync(instance)
            .ConfigureAwait(false);
        }
        else
        {
          await _database.InsertWithChildrenAsync(instance)
            .ConfigureAwait(false);
        }
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    ///<inheritdoc />
    public async Task DeleteItemAsync<T>(T instance) where T : IDatabaseItem, new()
    {
      try
      {
        await _database.DeleteAsync(instance)
          .ConfigureAwait(false);
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }
        
    ///<inheritdoc />
    public async Task DeleteAllDataAsync<T>() where T : IDatabaseItem, new()
    {
      try
      {
        // Dropping and then recreating empties the table but keeps it available. Without the
        // second call, later reads of T would fail on a missing table.
        await _database.DropTableAsync<T>().ConfigureAwait(false);
        await _database.CreateTableAsync<T>().ConfigureAwait(false);
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    ///<inheritdoc />
    public async Task Test()
    {
      var affectedRows = await _database.ExecuteAsync("SELECT * FROM car").ConfigureAwait(false);
    }

    #endregion IStorage
  }
}
