// Stands in for the phone platform types System.Windows.Controls.TextBox and TextChangedEventArgs.
namespace System.Windows.Controls
{
    public delegate void TextChangedEventHandler(object sender, TextChangedEventArgs e);

    public class TextChangedEventArgs : RoutedEventArgs
    {
    }

    public class TextBox : Control
    {
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(TextBox),
                new PropertyMetadata("", (d, e) => ((TextBox)d).RaiseTextChanged()));

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value ?? ""); }
        }

        public int SelectionStart { get; set; }
        public event TextChangedEventHandler TextChanged;

        /// <summary>
        /// Does nothing here; the platform selects all the text.
        /// </summary>
        public void SelectAll()
        {
        }

        private void RaiseTextChanged()
        {
            if (TextChanged != null) TextChanged(this, new TextChangedEventArgs { OriginalSource = this });
        }
    }
}
