// Stands in for Akavache's BlobCache: the user, machine and secure caches, each kept as a file in the data folder.
using System;

namespace Akavache
{
    public static class BlobCache
    {
        private static readonly Lazy<FileBlobCache> _userAccount = new Lazy<FileBlobCache>(() => new FileBlobCache("UserAccount"));
        private static readonly Lazy<FileBlobCache> _localMachine = new Lazy<FileBlobCache>(() => new FileBlobCache("LocalMachine"));
        private static readonly Lazy<FileBlobCache> _secure = new Lazy<FileBlobCache>(() => new FileBlobCache("Secure"));

        /// <summary>
        /// Names the cache files; set it before the first cache is used.
        /// </summary>
        public static string ApplicationName { get; set; }

        public static IBlobCache UserAccount => _userAccount.Value;
        public static IBlobCache LocalMachine => _localMachine.Value;
        public static ISecureBlobCache Secure => _secure.Value;
    }
}
