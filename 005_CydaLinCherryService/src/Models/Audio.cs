/*
 * Describes one audio entry that either a data contract serializer or XmlSerializer can read,
 * since both attribute sets give the same lower-case keys. Setters store and report a change only
 * when the new string differs from the stored one.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;
using CydaLin.Cherry.Framework;

namespace CydaLin.Cherry.Service.Models
{
    /// <summary>
    /// XmlRoot applies when an Audio is serialized on its own; the element names on the properties
    /// match the DataMember names.
    /// </summary>
    [XmlRootAttribute("audio")]
    [DataContract]
    public class Audio : ModelBase<Audio>
    {
        private string originalurl;

        [DataMember(Name = "originalurl")]
        [XmlElement("originalurl")]
        public string OriginalUrl
        {
            get
            {
                return originalurl;
            }
            set
            {
                if (originalurl != value)
                {
                    originalurl = value;
                    this.OnPropertyChanged(m => m.OriginalUrl);
                }
            }
        }

        private string name;

        [XmlElement("name")]
        [DataMember(Name = "name")]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                if (name != value)
                {
                    name = value;
                    this.OnPropertyChanged(m => m.Name);
                }
            }
        }
    }
}
