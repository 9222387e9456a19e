/*
 * Wraps the comment payload under the key "data", so input shaped as {"data": {"comments": [...],
 * "nextIndex": ...}} fills Data with a CommentsData. The setter has no equality check and reports
 * every assignment.
 */
using System.Runtime.Serialization;
using CydaLin.Cherry.Framework;

namespace CydaLin.Cherry.Service.Models
{
    [DataContract]
    public class Comments : ModelBase<Comments>
    {
        private CommentsData data;

        [DataMember(Name = "data")]
        public CommentsData Data
        {
            get
            {
                return data;
            }
            set
            {
                data = value;
                this.OnPropertyChanged(m => m.Data);
            }
        }
    }
}
