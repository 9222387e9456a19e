/*
 * Defines cache expiry modes and a key-based cache whose Insert overloads match them: no expiry,
 * an absolute time, or a sliding span.
 */
using System;

namespace Hammock.Caching
{
    public enum CacheMode
    {
        NoExpiration = 0,
        AbsoluteExpiration = 1,
        SlidingExpiration = 2,
    }

    public interface ICache
    {
        void Insert(string key, object value);
        void Insert(string key, object value, DateTime absoluteExpiration);
        void Insert(string key, object value, TimeSpan slidingExpiration);
        T Get<T>(string key);
        void Remove(string key);
    }
}
