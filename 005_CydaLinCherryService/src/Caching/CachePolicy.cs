/*
 * Two cache storage choices; Memory is 0, the default value.
 */
namespace CydaLin.Cherry.Service.Caching
{
    public enum CachePolicy
    {
        Memory,
        File
    }
}
