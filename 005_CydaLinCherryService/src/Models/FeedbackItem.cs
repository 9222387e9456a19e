/*
 * Represents one feedback entry whose replies are themselves FeedbackItem objects, so a thread can
 * nest to any depth. None of the setters compare values; each one stores and reports every
 * assignment. Setting Time also fills ShowTime through TimeHelper.ConvertToShow. ShowTime and
 * IsFirst have no DataMember, so serializers skip them.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using CydaLin.Cherry.Framework;
using CydaLin.Cherry.Framework.Utils;

namespace CydaLin.Cherry.Service.Models
{
    [DataContract]
    public class FeedbackItem : ModelBase<FeedbackItem>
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
                id = value;
                this.OnPropertyChanged(m => m.ID);
            }
        }


        private User user;
        [DataMember(Name = "user")]
        public User User
        {
            get
            {
                return user;
            }
            set
            {
                user = value;
                this.OnPropertyChanged(m => m.User);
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
                content = value;
                this.OnPropertyChanged(m => m.Content);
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
                time = value;
                // Computed before Time is reported, so listeners on Time see a matching ShowTime;
                // because a data contract serializer calls this setter, loaded items get ShowTime
                // too.
                ShowTime = TimeHelper.ConvertToShow(time);
                this.OnPropertyChanged(m => m.Time);
            }
        }

        /// <summary>
        /// Has a public setter, so callers can overwrite it, but the next Time assignment replaces
        /// it again.
        /// </summary>
        public string ShowTime { get; set; }


        /// <summary>
        /// A List rather than an ObservableCollection, so adding replies raises no collection
        /// notification; only replacing the whole list is reported.
        /// </summary>
        private List<FeedbackItem> reply;
        [DataMember(Name = "reply")]
        public List<FeedbackItem> Reply
        {
            get
            {
                return reply;
            }
            set
            {
                reply = value;
                this.OnPropertyChanged(m => m.Reply);
            }
        }

        private bool isFirst;
        public bool IsFirst
        {
            get
            {
                return isFirst;
            }
            set
            {
                isFirst = value;
                this.OnPropertyChanged(m => m.IsFirst);
            }
        }

    }
}
