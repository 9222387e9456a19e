// Stands in for the phone platform type System.Windows.Automation.AutomationProperties (only named by usings).
namespace System.Windows.Automation
{
    public static class AutomationProperties
    {
    }
}
