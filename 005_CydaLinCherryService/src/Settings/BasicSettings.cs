/*
 * Holds display preferences as a data contract whose stored keys are the lowercase names given in
 * each DataMember, so renaming a C# property leaves the stored form unchanged. Each setter writes
 * its field and calls OnPropertyChanged with a lambda picking that property, but only when the new
 * value differs. No setter checks ranges: an int setting keeps whatever number the caller assigns.
 */
using System.Runtime.Serialization;
using CydaLin.Cherry.Framework;

namespace CydaLin.Cherry.Service.Settings
{
    [DataContract]
    public class BasicSettings : ModelBase<BasicSettings>
    {
        /// <summary>
        /// Skin, luminance, font size and font family are int codes that start at 0 until assigned.
        /// </summary>
        private int skin;
        private int luminance;
        private int fontSize;
        private int fontfamily;
        /// <summary>
        /// Both flags start as false until set.
        /// </summary>
        private bool isEnableDoubleTap;
        private bool isEnableTextMode;

        [DataMember(Name = "skin")]
        public int Skin
        {
            get { return this.skin; }
            set
            {
                // The inequality check keeps a repeated assignment from raising a change call;
                // every setter in this class follows the same pattern.
                if (this.skin != value)
                {
                    this.skin = value;
                    this.OnPropertyChanged(m => m.Skin);
                }
            }
        }

        [DataMember(Name = "luminance")]
        public int Luminance
        {
            get { return this.luminance; }
            set
            {
                if (this.luminance != value)
                {
                    this.luminance = value;
                    this.OnPropertyChanged(m => m.Luminance);
                }
            }
        }

        [DataMember(Name = "fontsize")]
        public int FontSize
        {
            get { return this.fontSize; }
            set
            {
                if (this.fontSize != value)
                {
                    this.fontSize = value;
                    this.OnPropertyChanged(m => m.FontSize);
                }
            }
        }

        [DataMember(Name = "fontfamily")]
        public int FontFamily
        {
            get { return this.fontfamily; }
            set
            {
                if (this.fontfamily != value)
                {
                    this.fontfamily = value;
                    this.OnPropertyChanged(m => m.FontFamily);
                }
            }
        }

        [DataMember(Name = "is_enable_double_tap")]
        public bool IsEnableDoubleTap
        {
            get { return this.isEnableDoubleTap; }
            set
            {
                if (this.isEnableDoubleTap != value)
                {
                    this.isEnableDoubleTap = value;
                    this.OnPropertyChanged(m => m.IsEnableDoubleTap);
                }
            }
        }

        [DataMember(Name = "is_enable_text_mode")]
        public bool IsEnableTextMode
        {
            get { return this.isEnableTextMode; }
            set
            {
                if (this.isEnableTextMode != value)
                {
                    this.isEnableTextMode = value;
                    this.OnPropertyChanged(m => m.IsEnableTextMode);
                }
            }
        }
    }
}
