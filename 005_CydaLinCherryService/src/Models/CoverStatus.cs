/*
 * Carries an id, a text content and an original image URL, each read from the same-named key of a
 * data contract. ID and Content report a change only when the value differs, while
 * OriginalImageUrl reports every assignment, even of the same string.
 */
using System.Runtime.Serialization;
using CydaLin.Cherry.Framework;

namespace CydaLin.Cherry.Service.Models
{
    [DataContract]
    public class CoverStatus : ModelBase<CoverStatus>
    {
        private string id;

        [DataMember(Name = "id")]
        public string ID
        {
            get
            {
                return id;
            }
            set
            {
                if (id != value)
                {
                    id = value;
                    this.OnPropertyChanged(m => m.ID);
                }
            }
        }

        private string content;

        [DataMember(Name = "content")]
        public string Content
        {
            get
            {
                return content;
            }
            set
            {
                if (content != value)
                {
                    content = value;
                    this.OnPropertyChanged(m => m.Content);
                }
            }
        }


        private string originalImageUrl;

        [DataMember(Name = "originalImageUrl")]
        public string OriginalImageUrl
        {
            get
            {
                return originalImageUrl;
            }
            set
            {
                // With no equality check, setting the same URL again still reports a change, so
                // listeners may run twice for one value.
                originalImageUrl = value;
                this.OnPropertyChanged(m => m.OriginalImageUrl);
            }
        }
    }
}
