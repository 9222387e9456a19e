// Stands in for the phone platform type System.Windows.Controls.PasswordBox.
namespace System.Windows.Controls
{
    /// <summary>
    /// This stub has no PasswordChanged event, unlike the platform PasswordBox.
    /// </summary>
    public sealed class PasswordBox : Control
    {
        public static readonly DependencyProperty PasswordProperty =
            DependencyProperty.Register("Password", typeof(string), typeof(PasswordBox), new PropertyMetadata(""));

        public string Password
        {
            get { return (string)GetValue(PasswordProperty); }
            set { SetValue(PasswordProperty, value ?? ""); }
        }
    }
}
