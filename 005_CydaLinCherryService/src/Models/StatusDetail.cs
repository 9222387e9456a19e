/*
 * Model for a status's body text, read from JSON key "content". Its setter notifies on every
 * assignment, even an unchanged one.
 */
using System.Runtime.Serialization;
using CydaLin.Cherry.Framework;

namespace CydaLin.Cherry.Service.Models
{
    [DataContract]
    public class StatusDetail:ModelBase<StatusDetail>
    {
        private string content;
        [DataMember(Name="content")]
        public string Content
        {
            get { return content; }
            set
            {
                content = value;
                OnPropertyChanged(m => m.Content);
            }
        }
    }
}
