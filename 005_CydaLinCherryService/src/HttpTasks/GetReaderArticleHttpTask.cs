/*
 * Requests reader articles with the bundle's string form as the parameter. Each deserialized
 * Article is converted into a Status, so reader content uses the same model as the other status
 * lists. The order is kept one-to-one.
 */
namespace CydaLin.Cherry.Service.HttpTasks
{
    using System.Collections.ObjectModel;
    using CydaLin.Cherry.Framework.Phone;
    using CydaLin.Cherry.Framework.Utils;
    using CydaLin.Cherry.Service;
    using CydaLin.Cherry.Service.Async;
    using CydaLin.Cherry.Service.Models;
    using CydaLin.Cherry.Service.Params;

    public class GetReaderArticleHttpTask : AsyncHttpTask<ObservableCollection<Status>>
    {
        private GetReaderArticleBundle bundle;

        public GetReaderArticleHttpTask(GetReaderArticleBundle bundle)
            : base(Constants.Url_Get_Reader_Articles)
        {
            this.bundle = bundle;
        }

        protected override string GetParameter()
        {
            return bundle.ToString();
        }

        protected override ObservableCollection<Status> GetResult(string value)
        {
            // An empty reply gives null, while a reply that deserializes to null gives an empty
            // collection, so callers see both outcomes.
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            ObservableCollection<Status> rlt = new ObservableCollection<Status>();
            ObservableCollection<Article> articles = JsonHelper.Deserialize<ObservableCollection<Article>>(value);
            if (articles != null)
            {
                Status statusItem;
                foreach (Article articleItem in articles)
                {
                    // FeedName becomes the user name. Title, Content, ImageList and OriginalUrl go
                    // into LinkContent. ThumbnailUrl becomes Image.OriginalUrl and Url becomes
                    // Image.Url, so the thumbnail sits in the image's OriginalUrl slot.
                    // Continuation is copied onto each Status.
                    statusItem = new Status
                    {
                        ID = articleItem.ArticleID,
                        User = new Models.User { UserName = articleItem.FeedName },
                        Time = articleItem.CreateTime,
                        Description = articleItem.Description,
                        IsFav = articleItem.IsFav,
                        LinkContent = new Models.LinkContent()
                        {
                            Title = articleItem.Title,
                            Content = articleItem.Content,
                            ImageList = articleItem.ImageList,
                            OriginalUrl = articleItem.OriginalUrl
                        },
                        Image = new Models.Image
                        {
                            OriginalUrl = articleItem.ThumbnailUrl,
                            Url = articleItem.Url
                        },
                        Continuation = articleItem.Continuation
                    };
                    rlt.Add(statusItem);
                }
            }

            return rlt;
        }
    }
}
