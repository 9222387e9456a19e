/*
 * Fetches a user's sections for a UserDefinedBundle and deserialises the reply into a collection
 * of Section. After parsing, GetResult reshapes the ID fields according to the bundle's Type. For
 * Type "0" or "51" RssAdapter copies ID into SectionID. For Type "4" or "5" WeiboAdapter swaps the
 * two. Any other type returns the parsed list unchanged. Deserialisation errors are not caught
 * here.
 */
namespace CydaLin.Cherry.Service.HttpTasks
{
    using Async;
    using CydaLin.Cherry.Framework.Phone;
    using Framework.Utils;
    using Params;
    using System;
    using System.Collections.ObjectModel;
    using Models;
    public class UserDefinedHttpTask : AsyncHttpTask<ObservableCollection<Section>>
    {
        private UserDefinedBundle bundle;
        public UserDefinedHttpTask(UserDefinedBundle bundle) : base(Constants.Url_Section_UserDefined)
        {
            this.bundle = bundle;
        }

        protected override string GetParameter()
        {
            return bundle.ToString();
        }
        protected override ObservableCollection<Section> GetResult(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            var result = JsonHelper.Deserialize<ObservableCollection<Section>>(value);

            // Type is compared as a string, so for example " 4" or "04" matches neither branch and
            // is left unchanged.
            if (bundle.Type == "0" || bundle.Type == "51")
            {
                RssAdapter(ref result);
            }
            else if (bundle.Type == "4" || bundle.Type == "5")
            {
                WeiboAdapter(ref result);
            }

            return result;

        }

        private void RssAdapter(ref ObservableCollection<Section> sections)
        {
            if (sections == null)
            {
                return;
            }
            foreach (Section section in sections)
            {
                // After this step ID and SectionID hold the same value, and the old SectionID is
                // lost.
                section.SectionID = section.ID;
            }
        }

        private void WeiboAdapter(ref ObservableCollection<Section> sections)
        {
            if (sections == null)
            {
                return;
            }

            string temp;

            foreach (Section section in sections)
            {
                // Swaps the two fields: a section with ID "a" and SectionID "b" ends with ID "b"
                // and SectionID "a".
                temp = section.SectionID;
                section.SectionID = section.ID;
                section.ID = temp;
            }
        }          
       

        /// <summary>
        /// Marks this task as not long-running for the base class.
        /// </summary>
        protected override bool IsLongRunning
        {
            get
            {
                return false;
            }
        }        
    }
}
