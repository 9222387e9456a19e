/*
 * Model holding one boolean read from JSON key "result" into the Results property. It is false
 * until set, and it notifies on every assignment.
 */
using System.Runtime.Serialization;
using CydaLin.Cherry.Framework;

namespace CydaLin.Cherry.Service.Models
{
    [DataContract]
    public class Result:ModelBase<Result>
    {
        private bool result;
        [DataMember(Name="result")]
        public bool Results
        {
            get { return result; }
            set
            {
                result = value;
                OnPropertyChanged(m => m.Results);
            }
        }
    }
}
