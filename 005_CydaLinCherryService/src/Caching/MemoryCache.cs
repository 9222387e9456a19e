/*
 * Keeps values in one static dictionary, so every MemoryCache instance shares the same entries for
 * the life of the process. Get casts the stored object to T, so reading a key with a different
 * type than was stored throws InvalidCastException.
 */
using System;
using System.Collections.Generic;

namespace CydaLin.Cherry.Service.Caching
{
	public class MemoryCache : ICache
	{
		private static IDictionary<String,CacheEntry> items = new Dictionary<String,CacheEntry>();

		public void Add<T>(string key, T value)
		{
			CacheEntry entry = new CacheEntry{ Value = value };
			if (items.ContainsKey (key))
				items.Remove (key);
			items.Add (key, entry);
		}

        /// <summary>
        /// Everything stays in memory, so the XML flag has no effect here.
        /// </summary>
        public void Add<T>(string key, T value, Boolean isSaveAsXml)
        {
            this.Add<T>(key, value);
        }

		public T Get<T>(string key)
		{
			CacheEntry entry = null;
			if (items.TryGetValue (key, out entry))
				return (T)entry.Value;
			return default(T);
		}

		public void Remove(string key)
		{
			items.Remove (key);
		}

		public void Clear()
		{
			items.Clear ();
		}

		public bool Exist(string key)
		{
			return items.ContainsKey (key);
		}
	}
}
