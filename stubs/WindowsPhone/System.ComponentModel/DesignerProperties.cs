// Stands in for the phone platform type System.ComponentModel.DesignerProperties (never in a designer here).
namespace System.ComponentModel
{
    public static class DesignerProperties
    {
        public static bool IsInDesignTool
        {
            get { return false; }
        }
    }
}
