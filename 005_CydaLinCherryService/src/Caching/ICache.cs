/*
 * Contract for a string-keyed cache of typed values, with one add overload taking a save-as-XML
 * flag.
 */
namespace CydaLin.Cherry.Service.Caching
{
    public interface ICache
    {
        void Add<T>(string key, T value);
        void Add<T>(string key, T value, bool isSaveAsXml);
        T Get<T>(string key);
        void Remove(string key);
        void Clear();
        bool Exist(string key);
    }
}
