// Stand-in for the backend's data: the seed (seed.json, embedded) plus everything clients post,
// kept in memory (and in the data folder, see Program.cs), and the JSON shapes of the client's models (member names of its DataMembers).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace CherryServer
{
    sealed class Section
    {
        public string Id, Type, Title, Description, Folder, Owner;
        public bool Recommend;
        public int Order;
        public List<Tag> Tags = new List<Tag>();
        public List<Item> Items = new List<Item>(); // newest first
        public string Avatar => Pictures.Url("s/" + Id, 120, 120);
    }

    sealed class Tag { public string Id, Title, Description; }

    sealed class Person { public string Id, Name; public string Avatar => Pictures.Url("u/" + Id, 50, 50); }

    sealed class Item
    {
        public long Id, Time;
        public Section Section;
        public Person User;
        public string Title, Text, Body, Tag, Shared;
        public List<int[]> Pics = new List<int[]>();
        public List<Comment> Comments = new List<Comment>();
        public string Url => "http://news.feedreader.example/a/" + Id + ".html";
        public string Pic(int i, int width = 0) => Shared ?? Pictures.Url("p/" + Id + "_" + i, width > 0 ? width : Pics[i][0], width > 0 ? Pics[i][1] * width / Pics[i][0] : Pics[i][1]);
    }

    sealed class Comment { public long Id, Time; public string UserId, UserName, Avatar, Text; }

    sealed class Account
    {
        public string Id, Email, Nick, Password, SnsKey;
        public Section Own, Sns;
        public string Avatar => Pictures.Url("u/a" + Id, 50, 50);
    }

    sealed class Fav { public string StatusId, SectionId, SectionType; public long Time; }

    sealed class Feedback { public long Id, Time; public string UserId, UserName, Content; public List<Feedback> Replies = new List<Feedback>(); }

    sealed class Synced { public List<string[]> List = new List<string[]>(); public int Version; }

    sealed partial class Store
    {
        public readonly object Gate = new object();
        public readonly List<Section> Catalog = new List<Section>();
        public readonly Dictionary<string, Section> Sections = new Dictionary<string, Section>();
        public readonly List<KeyValuePair<string, List<Section>>> Groups = new List<KeyValuePair<string, List<Section>>>();
        public readonly List<string[]> Folders = new List<string[]>();
        public readonly Dictionary<long, Item> Items = new Dictionary<long, Item>();
        public readonly Dictionary<string, Person> People = new Dictionary<string, Person>();
        public readonly List<JsonNode> Apps = new List<JsonNode>();
        public readonly List<Account> Accounts = new List<Account>();
        public readonly Dictionary<string, Account> Devices = new Dictionary<string, Account>();
        public readonly Dictionary<string, List<Fav>> Favs = new Dictionary<string, List<Fav>>();
        public readonly List<Feedback> Feedbacks = new List<Feedback>();
        public readonly Dictionary<string, Synced> Lists = new Dictionary<string, Synced>();
        public readonly List<JsonNode> Behaviors = new List<JsonNode>();
        public int CatalogVersion = 1;
        long lastId = 100000;

        /// <summary>The time a kept request was first handled, while it is handled again at start.</summary>
        public static long? Clock;

        public static long Now() => Clock ?? DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        public long NextId() => ++lastId;

        public Store()
        {
            JsonNode seed;
            using (var s = Assembly.GetExecutingAssembly().GetManifestResourceStream("seed.json"))
                seed = JsonNode.Parse(s);
            foreach (var n in seed["sections"].AsArray())
            {
                var sec = AddSection((string)n["id"], (string)n["type"], (string)n["title"], (string)n["description"]);
                sec.Recommend = (bool?)n["recommend"] == true;
                sec.Folder = (string)n["folder"];
                foreach (var t in n["tags"]?.AsArray() ?? new JsonArray())
                    sec.Tags.Add(new Tag { Id = (string)t["id"], Title = (string)t["title"], Description = (string)t["description"] });
                if ((bool?)n["catalog"] != false) // the wizard's built-in channels stay out of the catalogue lists
                    Catalog.Add(sec);
            }
            foreach (var g in seed["groups"].AsArray())
                Groups.Add(new KeyValuePair<string, List<Section>>((string)g["title"], g["sections"].AsArray().Select(x => Sections[(string)x]).ToList()));
            foreach (var f in seed["folders"].AsArray())
                Folders.Add(new[] { (string)f["id"], (string)f["title"] });
            // Oldest first, so that ids grow with time; the times are distinct.
            long now = Now();
            var items = seed["items"].AsArray().OrderByDescending(n => (int)n["age"]).ToList();
            foreach (var n in items)
            {
                var it = new Item
                {
                    Id = NextId(), Section = Sections[(string)n["section"]], User = PersonNamed((string)n["user"]),
                    Title = (string)n["title"], Text = (string)n["text"], Body = (string)n["body"], Tag = (string)n["tag"]
                };
                it.Time = now - (int)n["age"] * 60 - (items.Count - items.IndexOf(n));
                foreach (var p in n["pics"]?.AsArray() ?? new JsonArray())
                    it.Pics.Add(((string)p).Split('x').Select(int.Parse).ToArray());
                foreach (var c in n["comments"]?.AsArray() ?? new JsonArray())
                {
                    var who = PersonNamed((string)c["user"]);
                    it.Comments.Insert(0, new Comment { Id = NextId(), Time = it.Time + 60 * (it.Comments.Count + 1), UserId = who.Id, UserName = who.Name, Avatar = who.Avatar, Text = (string)c["text"] });
                }
                Add(it);
            }
            Apps.AddRange(seed["apps"].AsArray());
            foreach (var a in seed["accounts"].AsArray())
            {
                var account = NewAccount((string)a["email"], (string)a["nickname"], (string)a["password"]);
                // the channels the account keeps ({sectionid, sectiontype, parentid}, as a client syncs them)
                if (a["sections"] is JsonArray mine)
                    Lists[account.Id] = new Synced { List = mine.Select(e => e.AsArray().Select(x => (string)x).ToArray()).ToList(), Version = 1 };
                // the account's earlier feedback, with the team's replies
                foreach (var f in a["feedback"]?.AsArray() ?? new JsonArray())
                    Feedbacks.Add(new Feedback { Id = NextId(), Time = now - (int)f["age"] * 60, UserId = account.Id, UserName = account.Nick, Content = (string)f["text"],
                        Replies = f["replies"].AsArray().Select(r => new Feedback { Id = NextId(), Time = now - (int)r["age"] * 60, UserId = "team", UserName = (string)r["user"], Content = (string)r["text"] }).ToList() });
            }
        }

        public Section AddSection(string id, string type, string title, string description)
        {
            var sec = new Section { Id = id, Type = type, Title = title, Description = description, Order = Sections.Count + 1 };
            Sections[id] = sec;
            return sec;
        }

        public Person PersonNamed(string name)
        {
            if (!People.TryGetValue(name, out var p))
                People[name] = p = new Person { Id = (5001 + People.Count).ToString(), Name = name };
            return p;
        }

        public void Add(Item it)
        {
            Items[it.Id] = it;
            it.Section.Items.Insert(0, it);
        }

        public Account NewAccount(string email, string nick, string password)
        {
            var a = new Account { Id = (10001 + Accounts.Count).ToString(), Email = email, Nick = nick, Password = password };
            a.Own = AddSection((800000 + Accounts.Count + 1).ToString(), "3", nick, "鲜果社区 " + nick);
            a.Own.Owner = a.Id;
            Accounts.Add(a);
            return a;
        }

        public Account AccountById(string id) => Accounts.FirstOrDefault(a => a.Id == id);

        /// <summary>Items newest first, from a since/max value that is a time (unix seconds) or an id.</summary>
        public static List<T> Page<T>(IEnumerable<T> newestFirst, Func<T, long> id, Func<T, long> time, string since, string max, int count)
        {
            Func<long, Func<T, long>> key = v => v >= 1000000000 ? time : id;
            if (long.TryParse(since, out long s) && s > 0)
                newestFirst = newestFirst.Where(x => key(s)(x) > s);
            if (long.TryParse(max, out long m) && m > 0)
                newestFirst = newestFirst.Where(x => key(m)(x) < m);
            return newestFirst.Take(count > 0 ? count : 10).ToList();
        }

        public static List<Item> PageItems(IEnumerable<Item> items, string since, string max, string count)
        {
            int.TryParse(count, out int n);
            return Page(items, i => i.Id, i => i.Time, since, max, n);
        }

        // JSON shapes -------------------------------------------------------------------------

        static readonly JsonSerializerOptions options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static string Write(object o) => JsonSerializer.Serialize(o, options);

        /// <summary>An object from name/value pairs; null values are left out.</summary>
        public static Dictionary<string, object> O(params object[] kv)
        {
            var d = new Dictionary<string, object>();
            for (int i = 0; i < kv.Length; i += 2)
                if (kv[i + 1] != null)
                    d[(string)kv[i]] = kv[i + 1];
            return d;
        }

        public static object ImageJson(Item it, int i)
        {
            int w = it.Pics[i][0], h = it.Pics[i][1];
            return O("url", it.Pic(i, 200), "originalurl", it.Pic(i),
                     "width", w.ToString(), "height", h.ToString(), "size", (w * h / 10).ToString());
        }

        public static object UserJson(Person p) => O("id", p.Id, "username", p.Name, "avatar", p.Avatar, "type", "0",
                                                     "fans_num", "0", "follows_num", "0", "doings_num", "0");

        public bool IsFav(string key, Item it) => key != null && Favs.TryGetValue(key, out var l) && l.Any(f => f.StatusId == it.Id.ToString());

        public object StatusJson(Item it, bool full, string favKey)
        {
            var imgs = Enumerable.Range(0, it.Pics.Count).Select(i => ImageJson(it, i)).ToList();
            string id = it.Id.ToString(), time = it.Time.ToString();
            var tag = it.Section.Tags.FirstOrDefault(t => t.Id == it.Tag);
            return O("id", id, "comment_num", it.Comments.Count.ToString(), "time", time, "user", UserJson(it.User),
                "is_fav", IsFav(favKey, it) ? "1" : "0", "content", it.Text, "title", it.Title, "description", it.Text,
                "url", it.Url, "source", it.Section.Title, "author", it.User.Name, "doings_source", it.Section.Title,
                "section_id", it.Section.Id, "section_type", it.Section.Type, "template_info", "0", "is_read", 0,
                "continuation", time, "prev", id, "next", id, "media_id", id, "owner_id", it.User.Id, "doings_type", 0,
                "image", imgs.FirstOrDefault(),
                "linkcontent", it.Title == null ? null : O("shorturl", it.Url, "originalurl", it.Url, "title", it.Title,
                    "description", it.Text, "content", full ? Html(it) : "", "contentsize", Html(it).Length.ToString(), "imagelist", imgs),
                "topics", tag == null ? null : TopicJson(it.Section));
        }

        public static string Html(Item it) =>
            string.Concat(Enumerable.Range(0, it.Pics.Count).Select(i => "<p><img src=\"" + it.Pic(i) + "\" width=\"" + it.Pics[i][0] + "\" height=\"" + it.Pics[i][1] + "\" /></p>"))
            + (it.Body ?? "<p>" + System.Net.WebUtility.HtmlEncode(it.Text) + "</p>");

        public object ArticleJson(Item it, bool full, string favKey)
        {
            var imgs = Enumerable.Range(0, it.Pics.Count).Select(i => ImageJson(it, i)).ToList();
            string thumb = it.Pics.Count > 0 ? it.Pic(0) : null;
            return O("articleid", it.Id.ToString(), "feedname", it.Section.Title, "title", it.Title ?? it.Text, "createtime", it.Time.ToString(),
                "content", full ? Html(it) : "", "description", it.Text, "isread", "0", "originalurl", it.Url, "imagelist", imgs,
                "thumbnailurl", thumb, "is_fav", IsFav(favKey, it) ? "1" : "0", "section_id", it.Section.Id, "section_type", it.Section.Type,
                "url", thumb, "continuation", it.Time.ToString());
        }

        public static object TagJson(Section s, Tag t) => O("id", t.Id, "title", t.Title, "description", t.Description,
            "avatar", Pictures.Url("t/" + t.Id, 50, 50), "img", Pictures.Url("t/" + t.Id, 480, 320),
            "time", s.Items.Where(i => i.Tag == t.Id).Select(i => i.Time.ToString()).FirstOrDefault() ?? "0", "source", s.Title);

        public static object TopicJson(Section s) => O("section_id", s.Id, "section_type", s.Type, "title", s.Title, "description", s.Description,
            "topic_tags", s.Tags.Select(t => TagJson(s, t)).ToList(), "avatar", s.Avatar, "img", Pictures.Url("s/" + s.Id, 480, 320),
            "time", s.Items.Select(i => i.Time.ToString()).FirstOrDefault() ?? "0", "source", s.Title);

        public static Dictionary<string, object> SectionJson(Section s, bool selected, string id = null) => O(
            "id", id ?? s.Id, "section_id", s.Id, "title", s.Title, "avatar", s.Avatar, "section_type", s.Type, "description", s.Description,
            "unread_num", "0", "template_id", "0", "is_select", selected, "status", 1, "order", s.Order, "is_offline", false,
            "topic_tags", s.Tags.Count == 0 ? null : s.Tags.Select(t => TagJson(s, t)).ToList(), "img", Pictures.Url("s/" + s.Id, 480, 320));

        public static Dictionary<string, object> LiteJson(Section s) => O("sectionid", s.Id, "sectiontype", s.Type, "avatar", s.Avatar,
            "section_title", s.Title, "screen_name", s.Title, "type", s.Type, "description", s.Description,
            "topic_tags", s.Tags.Count == 0 ? null : s.Tags.Select(t => TagJson(s, t)).ToList(), "img", Pictures.Url("s/" + s.Id, 480, 320));

        public static object AccountJson(Account a) => O("id", a.Id, "type", "3", "screen_name", a.Nick, "name", a.Nick,
            "fans_num", "0", "follows_num", "0", "doings_num", a.Own.Items.Count.ToString(), "avatar", a.Avatar,
            "url", "http://www.feedreader.example/u/" + a.Id, "description", "", "is_bind", a.Sns != null ? "1" : "0",
            "section_id", a.Own.Id, "section_type", a.Own.Type, "sns_section_id", a.Sns?.Id, "sns_section_type", a.Sns?.Type);
    }
}
