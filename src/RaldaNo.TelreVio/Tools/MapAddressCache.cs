/*
 * Caches address objects of type T in memory behind one lazily created instance. Each entry is
 * keyed by the long value MapTools.EncodeLocation returns for a location. Lookups and saves both
 * use that encoding, so locations that encode to the same value share one entry.
 */
using System.Collections.Generic;

namespace RaldaNo.TelreVio.Tools
{
    public class MapAddressCache<T> where T : IMapAddress
    {
        //--------------------------------------------------------------------------------------------------------------
        static MapAddressCache<T> m_Instance;
        /// <summary>
        /// Static fields exist once per closed generic type, so each T gets its own instance and
        /// dictionary, created on first access.
        /// </summary>
        public static MapAddressCache<T> Instance => m_Instance ?? (m_Instance = new MapAddressCache<T>());

        //--------------------------------------------------------------------------------------------------------------
        readonly Dictionary<long, T> m_CachedAddresses = new Dictionary<long, T>();

        //--------------------------------------------------------------------------------------------------------------
        MapAddressCache() { }

        //--------------------------------------------------------------------------------------------------------------
        public T TryGetFromCache(IMapLocation location)
        {
            var value = MapTools.EncodeLocation(location);
            // Returns default(T), which is null for reference types, when nothing was saved under
            // the encoded key.
            return m_CachedAddresses.ContainsKey(value) ? m_CachedAddresses[value] : default;
        }

        //--------------------------------------------------------------------------------------------------------------
        public void SaveToCache(T address)
        {
            var value = MapTools.EncodeLocation(address);
            // Indexer assignment overwrites an earlier entry with the same key instead of
            // throwing.
            m_CachedAddresses[value] = address;
        }

        public void ClearCache()
        {
            m_CachedAddresses.Clear();
        }

        //--------------------------------------------------------------------------------------------------------------
    }
}
