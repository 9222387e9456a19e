/*
 * Carries a video's source address and cover image as a data-contract model. Both setters skip the
 * store and the OnPropertyChanged call when the new string equals the current one.
 */
using System.Runtime.Serialization;
using CydaLin.Cherry.Framework;

namespace CydaLin.Cherry.Service.Models
{
    [DataContract]
    public class Video : ModelBase<Video>
    {
        [DataMember(Name = "originalurl")]
        public string OriginalUrl
        {
            get { return originalurl; }
            set
            {
                if(originalurl !=value)
                {
                    originalurl = value;
                    OnPropertyChanged(m => m.OriginalUrl);
                }
            }
        }
        /// <summary>
        /// These private, unattributed fields are not serialized directly; only the OriginalUrl and
        /// CoverImage properties are.
        /// </summary>
        private string originalurl;

        [DataMember(Name = "coverimage")]
        public string CoverImage
        {
            get { return coverimage; }
            set
            {
                if(coverimage !=value)
                {
                   coverimage = value;
                   OnPropertyChanged(m => m.CoverImage);
                }
            }
        }
        private string coverimage;
    }
}
