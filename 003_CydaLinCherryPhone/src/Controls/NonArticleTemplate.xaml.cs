/*
 * Code-behind for a post template that shows an avatar, name and time in its header and a text
 * body. Callers fill the header with PreInitialize and the body with Initialize.
 */
using System.Windows.Media.Imaging;
using System;

namespace CydaLin.Cherry.Phone.Controls
{
    public partial class NonArticleTemplate
    {
        public NonArticleTemplate()
        {
            InitializeComponent();
        }

        public void PreInitialize(string avatar, string name, string time)
        {
            if (!string.IsNullOrEmpty(avatar))
            {
                // The Uri constructor throws on a malformed or relative string. The empty catch
                // absorbs that, so the avatar simply stays blank while the name and time are still
                // set.
                try
                {
                    imageAvatar.Source = new BitmapImage(new Uri(avatar));
                }
                catch (Exception)
                {
                }
            }
            lblName.Text = name;
            lblTime.Text = time;
        }

        public void Initialize(string content)
        {
            lblContent.Text = content;
        }
    }
}
