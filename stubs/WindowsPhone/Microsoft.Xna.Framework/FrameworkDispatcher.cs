// Stands in for the phone platform type Microsoft.Xna.Framework.FrameworkDispatcher: nothing to dispatch here.
namespace Microsoft.Xna.Framework
{
    public static class FrameworkDispatcher
    {
        public static void Update()
        {
        }
    }
}
