using System;
using System.IO;

namespace Fenmenix.Plugin.Storage.SQLite
{
  internal static class Utils
  {
    /// <summary>
    /// Gets the database base path depending on the platform-specifiy.
    /// </summary>
    /// <returns>The base path.</returns>
    /// <param name="filename">Name of the database file.</param>
    public static string GetBasePath(string filename)
    {
      if (string.IsNullOrWhiteSpace(filename))
        throw new ArgumentException("You must set a file name for the Fenmenix.Plugin.Storage.SQLite database.");

      // Only path characters are checked, so a name containing directory separators still resolves
      // to a subfolder of the files directory.
      if (filename.IndexOfAny(Path.GetInvalidPathChars()) != -1)
        throw new ArgumentException("File name has invalid characters");

      var basepath = string.Empty;
      basepath = Android.App.Application.Context.FilesDir.AbsolutePath;

      // For example, "app.db" becomes the files path followed by "/app.db".
      return Path.Combine(basepath, filename);
    }
  }
}
