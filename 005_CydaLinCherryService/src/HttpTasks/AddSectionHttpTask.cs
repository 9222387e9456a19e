/*
 * Requests the add-section endpoint with the bundle's string form as the query and parses the JSON
 * reply into a collection of sections.
 */
using System;
using System.Collections.ObjectModel;
using CydaLin.Cherry.Framework.Utils;
using CydaLin.Cherry.Service;
using CydaLin.Cherry.Service.Async;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Service.Params;
using CydaLin.Cherry.Service.Caching;

namespace CydaLin.Cherry.Service.HttpTasks
{
    public class AddSectionHttpTask : AsyncHttpTask<ObservableCollection<Section>>
    {
        private AddSectionBundle param;

        public AddSectionHttpTask(AddSectionBundle param)
            : base(Constants.Url_Add_Section)
        {
            this.param = param;
        }

        protected override string GetParameter()
        {
            return this.param.ToString();
        }

        protected override ObservableCollection<Section> GetResult(String value)
        {
            // An empty reply yields a null collection, and this reaches Completed, not Faulted; a
            // malformed reply throws in JsonHelper and becomes Faulted.
            if (String.IsNullOrEmpty(value))
                return null;
            ObservableCollection<Section> result = JsonHelper.Deserialize<ObservableCollection<Section>>(value);
            return result;
        }
    }
}
