/*
 * Contract that turns a file name into a local file path.
 */
namespace Fenmenix.Plugin.Storage.SQLite.Interfaces
{
    public interface ILocalFileHelper
    {
        string GetLocalFilePath(string filename);
    }
}
