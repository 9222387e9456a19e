/*
 * Holds a page of comments as a data contract: the key "comments" fills List and "nextIndex" fills
 * NextIndex, which is kept as a string. Both setters report a change only when the value differs.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CydaLin.Cherry.Framework;

namespace CydaLin.Cherry.Service.Models
{
    [DataContract]
    public class CommentsData : ModelBase<CommentsData>
    {
        /// <summary>
        /// Null when the input lacks a comments key; replacing the collection is reported, but item
        /// changes come through its own CollectionChanged.
        /// </summary>
        private ObservableCollection<Comment> list;

        [DataMember(Name = "comments")]
        public ObservableCollection<Comment> List
        {
            get
            {
                return list;
            }
            set
            {
                if (list != value)
                {
                    list = value;
                    this.OnPropertyChanged(m => m.List);
                }
            }
        }

        private string nextIndex;

        [DataMember(Name = "nextIndex")]
        public string NextIndex
        {
            get
            {
                return nextIndex;
            }
            set
            {
                if (nextIndex != value)
                {
                    nextIndex = value;
                    this.OnPropertyChanged(m => m.NextIndex);
                }
            }
        }
    }
}
