using System;

namespace CydaLin.Cherry.Service.Caching
{
    /// <summary>
    /// Static factory class used to create a new cache object.
    /// </summary>
    public static class Cache
    {

        /// <summary>
        /// Any policy value other than Memory or File returns null. Each call creates a new cache
        /// object.
        /// </summary>
        public static ICache GetCache(CachePolicy policy)
        {
            switch (policy)
            {
                case CachePolicy.Memory:
                    return new MemoryCache();
                case CachePolicy.File:
                    return new FileSystemCache();
                default:
                    return null;
            }
        }


    }
}
