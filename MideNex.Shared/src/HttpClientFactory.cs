/*
 * Holds a settable delegate that creates HttpClient instances; it is null until assigned, and
 * invoking it earlier throws.
 */
using System;
using Newtonsoft.Json;
using Fenmenix.Plugin.Helpers.NetworkConnection;
using MideNex.Shared.Exceptions;
using MideNex.Shared.Helpers;
using System.Net.Http;
using System.Net.Cache;

namespace MideNex.Shared
{
    public class HttpClientFactory
    {
        public static Func<HttpClient> Create { get; set; }
    }
}
