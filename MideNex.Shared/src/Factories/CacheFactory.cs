/*
 * Holds a replaceable delegate that callers invoke to get an ICache.
 */
using MideNex.Shared.Interfaces;
using MideNex.Shared.Services;
using System;

namespace MideNex.Shared.Factories
{
    public static class CacheFactory
    {
        public static Func<ICache> Create { get; set; }
    }
}
