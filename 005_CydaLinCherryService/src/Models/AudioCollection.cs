/*
 * Lets XmlSerializer read or write a list of Audio items under an "audios" root element.
 */
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace CydaLin.Cherry.Service.Models
{
    [XmlRootAttribute("audios")]
    public class AudioCollection : ObservableCollection<Audio>
    {
    }
}
