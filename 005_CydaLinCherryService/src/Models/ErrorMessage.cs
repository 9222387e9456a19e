/*
 * Carries an error text serialized under the data-contract name "error".
 */
using System.Runtime.Serialization;

namespace CydaLin.Cherry.Service.Models
{
    [DataContract]
    public class ErrorMessage
    {
        [DataMember(Name = "error")]
        public string Error { get; set; }
    }
}
