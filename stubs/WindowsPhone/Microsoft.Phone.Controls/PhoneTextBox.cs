// Stands in for the Windows Phone Toolkit type Microsoft.Phone.Controls.PhoneTextBox (a TextBox with a hint).
using System.Windows.Controls;

namespace Microsoft.Phone.Controls
{
    public class PhoneTextBox : TextBox
    {
        public string Hint { get; set; }
    }
}
