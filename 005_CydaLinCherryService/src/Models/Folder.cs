/*
 * Describes a folder with an id, a title and a collection of Section items read from the key
 * "SubFolder", whose capitalisation differs from the other keys. FolderID and SubFolder report a
 * change only when the value differs, and Title reports on every set.
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using CydaLin.Cherry.Framework;
using CydaLin.Cherry.Service.Models;

namespace CydaLin.Cherry.Service.Models
{
    [DataContract]
    public class Folder : ModelBase<Folder>
    {
        private string folderid;

        [DataMember(Name = "folderid")]
        public string FolderID
        {
            get
            {
                return folderid;
            }
            set
            {
                if (folderid != value)
                {
                    folderid = value;
                    this.OnPropertyChanged(m => m.FolderID);
                }
            }
        }


        private string title;

        [DataMember(Name = "title")]
        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
                this.OnPropertyChanged(m => m.Title);
            }
        }


        /// <summary>
        /// Plain flags with no DataMember and no change report, so input never fills them and
        /// callers must set them.
        /// </summary>
        public bool IsFirstItem { get; set; }
        public bool IsLastItem { get; set; }

        private ObservableCollection<Section> subFolder;

        [DataMember(Name = "SubFolder")]
        public ObservableCollection<Section> SubFolder
        {
            get
            {
                return subFolder;
            }
            set
            {
                if (subFolder != value)
                {
                    subFolder = value;
                    this.OnPropertyChanged(m => m.SubFolder);
                }
            }
        }

    }
}
