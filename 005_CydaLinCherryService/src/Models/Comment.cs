/*
 * Holds one comment as a data contract, with the text mapped from the key "comment" and the author
 * held as an Account. Setting Time also recomputes ShowTime through TimeHelper.ConvertToShow.
 * ShowTime and IsRefresh carry no DataMember, so serializers skip them. Setters report a change
 * only when the value differs.
 */
using System.Runtime.Serialization;
using CydaLin.Cherry.Framework;
using CydaLin.Cherry.Framework.Utils;

namespace CydaLin.Cherry.Service.Models
{
    [DataContract]
    public class Comment : ModelBase<Comment>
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

        [DataMember(Name = "comment")]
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

        private string time;

        [DataMember(Name = "time")]
        public string Time
        {
            get
            {
                return time;
            }
            set
            {
                if (time != value)
                {
                    time = value;
                    // Recomputed before Time is reported, so a listener reacting to Time already
                    // sees the matching ShowTime; assigning an unchanged Time leaves ShowTime as
                    // it was.
                    UpdateShowTime();
                    this.OnPropertyChanged(m => m.Time);
                }
            }
        }

        private Account beings;

        [DataMember(Name = "beings")]
        public Account Beings
        {
            get
            {
                return beings;
            }
            set
            {
                if (beings != value)
                {
                    beings = value;
                    this.OnPropertyChanged(m => m.Beings);
                }
            }
        }


        /// <summary>
        /// Only UpdateShowTime writes it, and this class reports no change for ShowTime itself.
        /// </summary>
        public string ShowTime { get; private set; }

        /// <summary>
        /// Public, so callers can rebuild ShowTime from the stored time without setting Time again;
        /// it reads the field, so a null time is passed straight to ConvertToShow.
        /// </summary>
        public void UpdateShowTime()
        {
            ShowTime = TimeHelper.ConvertToShow(time);
        }

        /// <summary>
        /// A plain auto-property with no change report and no DataMember.
        /// </summary>
        public bool IsRefresh { get; set; }

    }
}
