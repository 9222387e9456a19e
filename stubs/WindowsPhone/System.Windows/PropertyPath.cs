// Stands in for the phone platform type System.Windows.PropertyPath.
namespace System.Windows
{
    public sealed class PropertyPath
    {
        public PropertyPath(string path)
        {
            Path = path;
        }

        public PropertyPath(object parameter)
        {
            Property = parameter as DependencyProperty;
            Path = Property != null ? Property.Name : parameter as string;
        }

        public string Path { get; private set; }
        internal DependencyProperty Property { get; private set; }
    }
}
