/*
 * Defines the bindable items produced by HtmlAnalysisHelper. An HtmlItem is either a text block
 * made of TextItem runs or an image holding a Url and a weakly held bitmap, and it also carries a
 * speech playback state. TextItem normalizes its text on assignment. Property changes raise
 * notifications through ModelBase, except for Type and the image.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows.Resources;
using CydaLin.Cherry.Framework;
using CydaLin.Cherry.Framework.Utils;
using CydaLin.Cherry.Phone.TTS;

namespace CydaLin.Cherry.Phone.Helper
{
    //文字集合项
    public class HtmlItem:ModelBase<HtmlItem>
    {
        /// <summary>
        /// New items default to text with an empty run list, which AnalysisHtmlNode and SpltString
        /// rely on when they append runs.
        /// </summary>
        public HtmlItem()
        {
            this.Type = HtmlItemType.TextLable;
            this.TextItems = new ObservableCollection<TextItem>();
        }       

        private string url;
        public string Url 
        { 
            get
            { 
                return url; 
            } 
            set
            {
                url = value;
                OnPropertyChanged(m => m.Url);
            }
        }

        /// <summary>
        /// A weak reference, so the garbage collector can reclaim a loaded bitmap and callers must
        /// then load it again. ImgSource or SetImgSource creates it on first use.
        /// </summary>
        private WeakReferenceGeneric<BitmapSource> bitmapImage;

        /// <summary>
        /// Returns null when no image was set or the image has been collected; no change
        /// notification is raised.
        /// </summary>
        public ImageSource ImgSource
        {
            get
            {
                if (bitmapImage == null)
                {
                    bitmapImage = new WeakReferenceGeneric<BitmapSource>(null);
                }

                if (bitmapImage.Target != null && bitmapImage.IsAlive)
                {
                    return bitmapImage.Target;
                }
                return null;
            }
        }

        public void SetImgSource(BitmapSource source)
        {
            if (bitmapImage == null)
            {
                bitmapImage = new WeakReferenceGeneric<BitmapSource>(null);
            }
            bitmapImage.Target = source;
        }

        /// <summary>
        /// True only when the bitmap is still alive and has non-zero pixel height and width, so a
        /// zero-sized bitmap reads as not loaded.
        /// </summary>
        public bool IsImageLoaded
        {
            get
            {
                if (bitmapImage != null &&  
                    bitmapImage.Target != null && bitmapImage.IsAlive 
                    && bitmapImage.Target.PixelHeight != 0 && bitmapImage.Target.PixelWidth != 0)
                {
                    return true;
                }
                return false;
            }
        }

        private ObservableCollection<TextItem> textItems;
        /// <summary>
        /// 文本块集合
        /// </summary>
        public ObservableCollection<TextItem> TextItems 
        {
            get
            {   
                return textItems;
            }
            set
            {
                textItems = value;
                OnPropertyChanged(m => m.TextItems);
            }
        }

        public HtmlItemType Type { get; set; }

        private TTSPlayState playState;

        public TTSPlayState PlayState
        {
            get
            {
                return playState;
            }
            set
            {
                playState = value;
                OnPropertyChanged(m => m.PlayState);
            }
        }
    }

    public class TextItem : ModelBase<TextItem>
    {
        private string text;
        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                if (value != null)
                {
                    // Newlines and carriage returns are removed and curly single quotes become
                    // straight before entities are decoded, so characters produced by decoding are
                    // left as they are. Null is stored as null.
                    text = value.Replace("\n", "").Replace("\r", "").Replace("’", "'").Replace("‘", "'");
                    text = HttpUtility.HtmlDecode(text);
                }
                else
                {
                    text = value;
                }
                OnPropertyChanged(m => m.Text);
            }
        } //html附带文字

        private string url;
        public string Url //连接地址
        {
            get
            {
                return url;
            }
            set
            {
                url = value;
                OnPropertyChanged(m => m.Url);
            }
        }
    }
}
