/*
 * Lets the user choose which sub-sections are marked for offline download. Initialize loads every
 * sub-section from UserSectionHelper and derives the "select all" state from their IsOffline
 * flags. The toggle command flips that state and writes it to every section.
 */
using System.Collections.ObjectModel;
using CydaLin.Cherry.Framework;
using CydaLin.Cherry.Phone.Helper;
using CydaLin.Cherry.Service.Models;

namespace CydaLin.Cherry.Phone.ViewModels
{
    public class OfflineSectionViewModel : ViewModelBase<OfflineSectionViewModel>
    {
        private ObservableCollection<Section> sections;
        public ObservableCollection<Section> Sections
        {
            get
            {
                return sections;
            }
            set
            {
                if (sections != value)
                {
                    sections = value;
                    OnPropertyChanged(m => m.Sections);
                }
            }
        }

        /// <summary>
        /// Must be called before the command is used: it fills Sections, and both InitIsSelectAll
        /// and the toggle enumerate that collection.
        /// </summary>
        public void Initialize()
        {
            Sections = UserSectionHelper.Instance.GetAllSubSections();
            InitIsSelectAll();
        }

        private bool isSelectAll;
        public bool IsSelectAll
        {
            get
            {
                return isSelectAll;
            }
            set
            {
                isSelectAll = value;
                OnPropertyChanged(m => m.IsSelectAll);
            }
        }

        private DelegateCommand setIsSelectAllCommand;
        public DelegateCommand SetIsSelectAllCommand
        {
            get
            {
                return setIsSelectAllCommand ?? (setIsSelectAllCommand = new DelegateCommand(() =>
                {
                    // Flips the flag first and then applies the new value to every section. For
                    // example, when IsSelectAll is false, one tap marks every section offline.
                    IsSelectAll = !IsSelectAll;
                    foreach (Section section in Sections)
                    {
                        section.IsOffline = IsSelectAll;
                    }
                }));
            }
        }

        /// <summary>
        /// True only when every section is marked offline, and it stops at the first unmarked one.
        /// With no sections the loop never runs and IsSelectAll keeps its previous value.
        /// </summary>
        private void InitIsSelectAll()
        {
            foreach (Section section in Sections)
            {
                if (!section.IsOffline)
                {
                    IsSelectAll = false;
                    break;
                }

                IsSelectAll = true;
            }
        }

        /// <summary>
        /// Passes no navigation service to the base class.
        /// </summary>
        public OfflineSectionViewModel()
            : base(null)
        {

        }
    }
}
