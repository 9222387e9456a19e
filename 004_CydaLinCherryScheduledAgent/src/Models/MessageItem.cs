/*
 * A data contract for one JSON message. The JSON keys title, user_name and image are mapped onto
 * the Title, UserName and Image properties.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
namespace CydaLin.Cherry.ScheduledAgent.Models
{
    [DataContractAttribute]
    public class MessageItem
    {
        [DataMemberAttribute(Name = "title")]
        public string Title { get; set; }
        [DataMemberAttribute(Name = "user_name")]
        public string UserName { get; set; }
        [DataMemberAttribute(Name = "image")]
        public string Image { get; set; }
    }
}
