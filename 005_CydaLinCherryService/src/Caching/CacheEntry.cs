/*
 * Wraps one value that MemoryCache holds under a key.
 */
using System.Runtime.Serialization;

namespace CydaLin.Cherry.Service.Caching
{
    [DataContract]
    public class CacheEntry
    {
        public object Value { get; set; }
    }
}
