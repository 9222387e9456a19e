/*
 * Requests a topic's detail and deserializes the JSON reply into a Section, so a topic detail
 * shares the section model.
 */
namespace CydaLin.Cherry.Service.HttpTasks
{
    using CydaLin.Cherry.Framework.Phone;
    using CydaLin.Cherry.Framework.Utils;
    using CydaLin.Cherry.Service;
    using CydaLin.Cherry.Service.Async;
    using CydaLin.Cherry.Service.Models;

    public class GetTopicDetailHttpTask : AsyncHttpTask<Section>
    {
        /// <summary>
        /// The bundle type is reached through the Params namespace prefix because this file has no
        /// using directive for it.
        /// </summary>
        private Params.GetTopicDetailBundle param;

        public GetTopicDetailHttpTask(Params.GetTopicDetailBundle param)
            : base(Constants.Url_Get_TopicDetail)
        {
            this.param = param;
        }

        protected override string GetParameter()
        {
            return param.ToString();
        }

        protected override Section GetResult(string value)
        {
            // Null or empty reply text returns null before deserialization.
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            var rlt = JsonHelper.Deserialize<Section>(value);
            return rlt;
        }
    }
}
