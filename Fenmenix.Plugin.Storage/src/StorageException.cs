using System;

namespace Fenmenix.Plugin.Storage
{
    /// <summary>
    /// An exception wrapper for errors related to cache.
    /// This class wraps the various storage errors that may be thrown when doing cache operations
    /// </summary>
    public class StorageException : Exception
    {
        /// <summary>
        /// Creates a new instance of the <see cref="StorageException"/> class with default values.
        /// </summary>
        public StorageException()
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="StorageException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">Message describing the error condition</param>
        public StorageException(string message) : base(message)
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="StorageException"/> class with a specified error message and
        /// a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">Message describing the error condition</param>
        /// <param name="inner">Exception instance causing this exception</param>
        public StorageException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
