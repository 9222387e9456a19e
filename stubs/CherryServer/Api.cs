// Stand-in for the app's backend (Constants.Api_Base_Url + "/i/....json") and the scheduled
// agent's live-tile endpoint: one case per endpoint that a task of the service layer (005) or
// the agent calls, each answer computed from the Store and the request.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using static CherryServer.Store;

namespace CherryServer
{
    sealed class Api
    {
        /// <summary>The secret of UserRegisterBundle's signature (its placeholder, shared with the client).</summary>
        const string ApiSecret = "<api-secret-key>";
        const string HotId = "100";
        readonly Store s;
        readonly SignIn signIn;

        public Api(Store store, SignIn signIn)
        {
            s = store;
            this.signIn = signIn;
        }

        static Reply Ok => Reply.Json(O("result", true));
        static Reply Failed => Reply.Json(O("result", false));
        static Reply Expired => Reply.Json(O("error_code", "10001", "error", "token expired"));
        static readonly List<Item> none = new List<Item>();

        /// <summary>The account the request is for: cydalinaccount, else the device.</summary>
        static string Key(Req q) => string.IsNullOrEmpty(q["cydalinaccount"]) ? "udid:" + q["udid"] : q["cydalinaccount"];
        static bool Full(Req q) => q["isShowContent"] != "0";
        string Version => s.CatalogVersion.ToString();
        Section Find(string id) => id != null && s.Sections.TryGetValue(id, out var x) ? x : null;
        bool Has(string key, Section x) => s.Lists.TryGetValue(key, out var l) && l.List.Any(e => e[0] == x.Id);
        int Subscribers(Section x) => s.Lists.Values.Count(l => l.List.Any(e => e[0] == x.Id));
        Item ItemById(string id) => long.TryParse(id, out long n) && s.Items.TryGetValue(n, out var it) ? it : null;
        Reply Statuses(IEnumerable<Item> items, Req q) => Reply.Json(items.Select(i => s.StatusJson(i, Full(q), Key(q))).ToList());
        Reply Paged(IEnumerable<Item> items, Req q) => Statuses(PageItems(items, q["sinceid"], q["maxid"], q["count"]), q);

        static JsonNode Decode(string base64)
        {
            try
            {
                return string.IsNullOrEmpty(base64) ? null : JsonNode.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(base64.Replace(' ', '+'))));
            }
            catch (Exception)
            {
                return null;
            }
        }

        public Reply Handle(Req q)
        {
            string path = q.Path.EndsWith(".json") ? q.Path.Substring(0, q.Path.Length - 5) : q.Path;
            string key = Key(q);
            switch (path)
            {
                // Catalogue ---------------------------------------------------------------------
                case "/i/subscriber/showall":
                    if (q["sectionversion"] == Version)
                        return Reply.Text("\"ok\"");
                    return Reply.Json(O("sectionversion", Version, "data", s.Groups.Select((g, i) => O("id", "g" + (i + 1), "section_id", "g" + (i + 1),
                        "title", g.Key, "avatar", Pictures.Url("c/g" + (i + 1), 120, 120), "section_type", "0", "description", g.Key, "is_select", false, "status", 1, "order", i + 1, "is_offline", false,
                        "SubSection", g.Value.Select(x => SectionJson(x, Has(key, x))).ToList())).ToList()));
                case "/i/subscriber/top":
                    if (q["sectionversion"] == Version)
                        return Reply.Text("\"ok\"");
                    return Reply.Json(O("sectionversion", Version,
                        "top", s.Catalog.OrderByDescending(Subscribers).Take(20).Select(x => SectionJson(x, Has(key, x))).ToList(),
                        "news", s.Catalog.OrderByDescending(x => x.Order).Take(20).Select(x => SectionJson(x, Has(key, x))).ToList()));
                case "/i/subscriber/recommend":
                    if (q["sectionversion"] == Version)
                        return Reply.Text("\"ok\"");
                    return Reply.Json(O("sectionversion", Version,
                        "data", s.Catalog.Where(x => x.Recommend).Select(x => SectionJson(x, Has(key, x))).ToList(),
                        "recommend", s.Catalog.Where(x => !Has(key, x)).OrderByDescending(Subscribers).Select(x => SectionJson(x, false)).ToList()));
                case "/i/user/recommend":
                    return Reply.Json(s.Catalog.Where(x => x.Recommend).Select(LiteJson).ToList());
                case "/i/section/syncsections":
                    return SyncSections(q, key);
                case "/i/section/add":
                    {
                        var who = Social(q["sectiontype"], q["secret"], q["username"], q["password"]);
                        return Reply.Json(who == null ? new List<object>() : new List<object> { SectionJson(who.Item1, true) });
                    }
                case "/i/section/userdefined":
                    return UserDefined(q);
                // Accounts ----------------------------------------------------------------------
                case "/i/user/login":
                    {
                        string user = q["username"], password = q["password"];
                        var a = s.Accounts.FirstOrDefault(x => (x.Email == user || x.Nick == user) && !string.IsNullOrEmpty(password) && x.Password == password);
                        if (a == null)
                            return Reply.Text("null");
                        s.Devices[q["udid"] ?? ""] = a;
                        return Reply.Json(AccountJson(a));
                    }
                case "/i/user/register":
                    return Register(q);
                case "/i/user/snslogin":
                    {
                        var who = Social(q["sectiontype"], string.IsNullOrEmpty(q["secret"]) ? q["secretkey"] : q["secret"], null, null);
                        if (who == null)
                            return Reply.Text("null");
                        var a = s.Accounts.FirstOrDefault(x => x.SnsKey == who.Item1.Owner);
                        if (a == null)
                        {
                            a = s.NewAccount(null, who.Item2, null);
                            a.SnsKey = who.Item1.Owner;
                            a.Sns = who.Item1;
                            // the service's channel is the account's from the start: the first sync hands it back merged
                            s.Lists[a.Id] = new Synced { List = { new[] { who.Item1.Id, who.Item1.Type, "0" } }, Version = 1 };
                        }
                        s.Devices[q["udid"] ?? ""] = a;
                        return Reply.Json(AccountJson(a));
                    }
                case "/i/user/staytime":
                    if (!(Decode(q["behaviorlist"]) is JsonArray behaviors))
                        return Failed;
                    s.Behaviors.AddRange(behaviors);
                    return Ok;
                // Statuses ----------------------------------------------------------------------
                case "/i/status/get":
                    {
                        string type = q["sectiontype"] ?? "";
                        if (type == "41" || type == "51")
                            return Paged(Timeline(q), q);
                        if (!type.StartsWith("1") && !type.StartsWith("2"))
                            return Paged(Find(q["sectionid"])?.Items ?? none, q);
                        var page = PageItems(ReaderItems(q), q["sinceid"] ?? q["timestamp"], q["maxid"] ?? q["continue"], q["count"]);
                        if (type.StartsWith("1"))
                            return Reply.Json(page.Select(i => s.ArticleJson(i, Full(q), key)).ToList());
                        return Statuses(page, q);
                    }
                case "/i/status/hometimeline":
                    return Paged(Timeline(q), q);
                case "/i/trends/hotstatus":
                    // the day's hot posts, with each topic's newest post among them (it opens the topic)
                    return Paged(Find(HotId).Items.Concat(s.Catalog.Where(x => x.Type == "32" && x.Items.Count > 0).Select(x => x.Items[0]))
                        .OrderByDescending(i => i.Time), q);
                case "/i/trends/get":
                    {
                        string tag = q["subtag"];
                        return Paged((Find(q["sectionid"])?.Items ?? none).Where(i => string.IsNullOrEmpty(tag) || i.Tag == tag), q);
                    }
                case "/i/trends/detail":
                    {
                        var topic = Find(q["sectionid"]);
                        return topic == null ? Reply.Text("") : Reply.Json(SectionJson(topic, Has(key, topic)));
                    }
                case "/i/trends/hot":
                    return Reply.Json(Find(HotId).Items.Take(5).Select(i => O("title", i.Title ?? Short(i.Text), "description", i.Text,
                        "img", i.Pics.Count > 0 ? i.Pic(0) : i.User.Avatar, "time", i.Time.ToString())).ToList());
                case "/i/status/update":
                    {
                        var it = ItemById(q["statusid"]);
                        return it == null ? Reply.Text("") : Reply.Json(O("content", Html(it)));
                    }
                case "/i/views/coverpages":
                    {
                        int.TryParse(q["count"], out int count);
                        return Statuses(s.Items.Values.Where(i => i.Pics.Count > 0).OrderByDescending(i => i.Time).Take(count > 0 ? count : 3), q);
                    }
                case "/i/views/apprecommend":
                    {
                        int.TryParse(q["pi"], out int pi);
                        int.TryParse(q["count"], out int count);
                        count = count > 0 ? count : 10;
                        return Reply.Json(s.Apps.Skip(Math.Max(pi, 0) * count).Take(count).Select(a => O("app_id", (string)a["id"], "app_name", (string)a["name"],
                            "description", (string)a["description"], "download_url", (string)a["url"], "avatar", Pictures.Url("app/" + (string)a["id"], 99, 99))).ToList());
                    }
                case "/i/views/livetile":
                    {
                        var it = Find(q["sectionid"])?.Items.FirstOrDefault();
                        return it == null ? Reply.Text("") : Reply.Json(O("title", it.Title ?? it.Text, "user_name", it.User.Name, "image", it.Pics.Count > 0 ? it.Pic(0) : null));
                    }
                // Comments ----------------------------------------------------------------------
                case "/i/comments/show":
                    {
                        var list = ItemById(q["status_id"])?.Comments ?? new List<Comment>();
                        int.TryParse(q["next"], out int from);
                        int.TryParse(q["count"], out int count);
                        count = count > 0 ? count : 10;
                        from = Math.Max(from, 0);
                        return Reply.Json(O("data", O("comments", list.Skip(from).Take(count).Select(c => O("id", c.Id.ToString(), "comment", c.Text, "time", c.Time.ToString(),
                            "beings", O("id", c.UserId, "screen_name", c.UserName, "avatar", c.Avatar))).ToList(),
                            "nextIndex", from + count < list.Count ? (from + count).ToString() : "")));
                    }
                case "/i/statuses/comment":
                    {
                        var it = ItemById(q["status_id"]);
                        string text = q.Text("status");
                        if (it == null || string.IsNullOrWhiteSpace(text))
                            return Failed;
                        var a = s.AccountById(q["cydalinaccount"]) ?? (s.Devices.TryGetValue(q["udid"] ?? "", out var d) ? d : null);
                        string userId = a != null ? a.Id : "udid:" + q["udid"];
                        if (it.Comments.Any(c => c.UserId == userId && c.Text == text))
                            return Reply.Json(O("error_code", "10004", "error", "repeated content"));
                        it.Comments.Insert(0, new Comment
                        {
                            Id = s.NextId(), Time = Now(), UserId = userId, Text = text,
                            UserName = a != null ? a.Nick : "鲜果网友", Avatar = a != null ? a.Avatar : Pictures.Url("u/guest", 50, 50)
                        });
                        return Ok;
                    }
                // Shares ------------------------------------------------------------------------
                case "/i/statuses/update":
                    {
                        var sec = Find(q["sectionid"]);
                        string text = q.Text("status");
                        if (sec == null || sec.Owner == null)
                            return Expired;
                        if (string.IsNullOrWhiteSpace(text))
                            return Failed;
                        var owner = s.AccountById(sec.Owner);
                        var it = new Item { Id = s.NextId(), Time = Now(), Section = sec, User = s.PersonNamed(owner != null ? owner.Nick : sec.Description), Text = text };
                        if (!string.IsNullOrEmpty(q["picurl"]))
                        {
                            it.Shared = q["picurl"];
                            it.Pics.Add(new[] { 460, 345 });
                        }
                        s.Add(it);
                        return Ok;
                    }
                case "/i/share/douban":
                    return Share(q, "douban", q.Text("status"), null, null, q["picurl"]);
                case "/i/share/evernote":
                case "/i/share/yinxiang":
                case "/i/share/youdao":
                    return Share(q, path.Substring(path.LastIndexOf('/') + 1), q["content"], q["title"], q["url"], null);
                // Favourites --------------------------------------------------------------------
                case "/i/favorites/syncfavorite":
                case "/i/favorites/syncdestroyfav":
                    {
                        if (!(Decode(q["idlist"]) is JsonArray ids))
                            return Failed;
                        if (!s.Favs.TryGetValue(key, out var favs))
                            s.Favs[key] = favs = new List<Fav>();
                        foreach (var n in ids)
                        {
                            string id = n?["status_id"]?.ToString();
                            favs.RemoveAll(f => f.StatusId == id);
                            if (path.EndsWith("syncfavorite") && id != null)
                            {
                                long.TryParse(n["time"]?.ToString(), out long time);
                                favs.Add(new Fav { StatusId = id, SectionId = n["sectionid"]?.ToString(), SectionType = n["sectiontype"]?.ToString(), Time = ItemById(id)?.Time ?? (time > 0 ? time : Now()) });
                            }
                        }
                        return Ok;
                    }
                case "/i/favorites/getfavorites":
                    {
                        var favs = s.Favs.TryGetValue(key, out var l) ? l.OrderByDescending(f => f.Time) : Enumerable.Empty<Fav>();
                        int.TryParse(q["count"], out int count);
                        var page = Page(favs, f => long.TryParse(f.StatusId, out long n) ? n : 0, f => f.Time, q["sinceid"], q["maxid"], count > 0 ? count : 30);
                        return Reply.Json(page.Select(f => ItemById(f.StatusId) is Item it ? s.StatusJson(it, Full(q), key)
                            : O("id", f.StatusId, "time", f.Time.ToString(), "section_id", f.SectionId, "section_type", f.SectionType, "is_fav", "1",
                                "comment_num", "0", "content", "", "is_read", 0, "doings_type", 0)).ToList());
                    }
                // Feedback ----------------------------------------------------------------------
                case "/i/feedback/create":
                    {
                        string content = q["content"];
                        if (string.IsNullOrWhiteSpace(content))
                            return Failed;
                        var a = s.AccountById(q["cydalinaccount"]);
                        s.Feedbacks.Add(new Feedback { Id = s.NextId(), Time = Now(), UserId = a != null ? a.Id : key, UserName = a != null ? a.Nick : "鲜果网友", Content = content });
                        return Ok;
                    }
                case "/i/feedback/get":
                    {
                        var mineOnly = s.Feedbacks.Where(f => f.UserId == (s.AccountById(q["cydalinaccount"])?.Id ?? key)).Reverse(); // the account's, else the device's
                        int.TryParse(q["count"], out int count);
                        return Reply.Json(Page(mineOnly, f => f.Id, f => f.Time, q["sinceid"], q["maxid"], count).Select(f => O("id", f.Id.ToString(),
                            "user", O("id", f.UserId, "username", f.UserName, "avatar", Pictures.Url("u/guest", 50, 50)), "content", f.Content,
                            "time", f.Time.ToString(), "reply", f.Replies.Select(r => O("id", r.Id.ToString(), "user", O("id", r.UserId, "username", r.UserName,
                            "avatar", Pictures.Url("u/" + r.UserId, 50, 50)), "content", r.Content, "time", r.Time.ToString())).ToList())).ToList());
                    }
                // Reader ------------------------------------------------------------------------
                case "/i/reader/articlelistwithfolder":
                    return Reply.Json(PageItems(ReaderItems(q), q["sinceid"] ?? q["timestamp"], q["maxid"] ?? q["continue"], q["count"])
                        .Select(i => s.ArticleJson(i, Full(q), key)).ToList());
                case "/i/reader/cydalinfeed":
                    return Reply.Json(Folders("1"));
                case "/i/reader/googlefeed":
                    if (string.IsNullOrEmpty(q["secret"]) || signIn.Revoked(q["secret"]))
                        return Expired;
                    return Reply.Json(Folders("2"));
            }
            return Reply.Json(O("error", "unknown endpoint " + path), 404);
        }

        /// <summary>A user-defined timeline (types 41/51): the client sends the author as sectionid and
        /// the section as userid; its own items and the author's posts, newest first.</summary>
        IEnumerable<Item> Timeline(Req q)
        {
            var person = s.People.Values.FirstOrDefault(p => p.Id == q["sectionid"]);
            var items = (Find(q["userid"])?.Items ?? none).Union(s.Items.Values.Where(i => person != null && i.User == person));
            return items.OrderByDescending(i => i.Time);
        }

        static string Short(string text) => text.Length > 20 ? text.Substring(0, 20) + "…" : text;

        /// <summary>Stores the uploaded list (Base64 JSON of {sectionid, sectiontype, parentid});
        /// without one, hands back the stored list unless the client's version is current. A list
        /// uploaded to an account from another version than its stored one (a log-in that merges
        /// the device's channels) is merged into the stored list, which is handed back.</summary>
        Reply SyncSections(Req q, string key)
        {
            s.Lists.TryGetValue(key, out var synced);
            bool merge = false;
            if (Decode(q["idlist"]) is JsonArray ids)
            {
                var uploaded = ids.Select(n => new[] { n?["sectionid"]?.ToString(), n?["sectiontype"]?.ToString(), n?["parentid"]?.ToString() })
                    .Where(e => !string.IsNullOrEmpty(e[0])).ToList();
                merge = !string.IsNullOrEmpty(q["cydalinaccount"]) && synced != null && synced.List.Count > 0 && q["sectionversion"] != synced.Version.ToString();
                if (synced == null)
                    s.Lists[key] = synced = new Synced();
                synced.List = merge ? synced.List.Concat(uploaded.Where(e => !synced.List.Any(o => o[0] == e[0]))).ToList() : uploaded;
                synced.Version = (int)s.NextId(); // apart from every other list's versions
                s.CatalogVersion++;
                if (!merge)
                    return Reply.Json(O("sectionversion", synced.Version.ToString(), "data", new List<object>()));
            }
            if (synced == null)
                return Reply.Text("null");
            if (!merge && q["sectionversion"] == synced.Version.ToString())
                return Reply.Json(O("sectionversion", synced.Version.ToString(), "data", new List<object>()));
            return Reply.Json(O("sectionversion", synced.Version.ToString(), "data", Tree(synced, null)));
        }

        /// <summary>The stored list as a tree: entries whose parentid names another entry nest under it.</summary>
        List<Dictionary<string, object>> Tree(Synced list, string parent)
        {
            bool top(string[] e) => string.IsNullOrEmpty(e[2]) || e[2] == "0" || !list.List.Any(o => o[0] == e[2]);
            var result = new List<Dictionary<string, object>>();
            foreach (var e in list.List.Where(e => parent == null ? top(e) : e[2] == parent && e[0] != parent))
            {
                var d = LiteJson(Find(e[0]) ?? new Section { Id = e[0], Type = e[1], Title = s.Folders.FirstOrDefault(f => f[0] == e[0])?[1] ?? e[0], Description = "" });
                d["sectiontype"] = e[1];
                var children = parent == null ? Tree(list, e[0]) : new List<Dictionary<string, object>>();
                if (children.Count > 0)
                    d["SubSection"] = O("data", children);
                result.Add(d);
            }
            return result;
        }

        /// <summary>A user-defined search: catalogue channels by keyword, or for Sina/Tencent ("4"/"5")
        /// one timeline section per matching author (id = the author, section_id = the section,
        /// as the client swaps them).</summary>
        Reply UserDefined(Req q)
        {
            string keyword = q.Text("keyword") ?? "", type = q["type"];
            int.TryParse(q["pi"], out int pi);
            int.TryParse(q["count"], out int count);
            count = count > 0 ? count : 20;
            if (type == "4" || type == "5")
                return Reply.Json(s.People.Values.Where(p => p.Name.Contains(keyword)).Skip(Math.Max(pi, 0) * count).Take(count).Select(p =>
                {
                    string id = "w" + type + "_" + p.Id;
                    var sec = Find(id) ?? s.AddSection(id, type + "1", p.Name, p.Name + " 的微博");
                    return SectionJson(sec, false, p.Id);
                }).ToList());
            return Reply.Json(s.Catalog.Where(x => x.Title.Contains(keyword) || x.Description.Contains(keyword))
                .Skip(Math.Max(pi, 0) * count).Take(count).Select(x => SectionJson(x, false)).ToList());
        }

        /// <summary>The social channel of a token (a grant of the sign-in stand-in names its account)
        /// or of an account and password; null without either. Item2 is the name shown.</summary>
        Tuple<Section, string> Social(string type, string secret, string user, string password)
        {
            string title = type == "4" ? "新浪微博" : type == "5" ? "腾讯微博" : type == "9" ? "人人网" : "社交";
            var grant = signIn.Live(secret);
            string who = !string.IsNullOrEmpty(secret) && !signIn.Revoked(secret) ? grant?.Account ?? secret
                       : !string.IsNullOrEmpty(user) && !string.IsNullOrEmpty(password) ? user : null;
            if (who == null)
                return null;
            string name = grant == null && who == secret ? title + "用户" : who, owner = "sns:" + type + ":" + who;
            var sec = s.Sections.Values.FirstOrDefault(x => x.Owner == owner);
            if (sec == null)
            {
                sec = s.AddSection((700001 + s.Sections.Count).ToString(), type ?? "0", title, name);
                sec.Owner = owner;
            }
            return Tuple.Create(sec, name);
        }

        Reply Register(Req q)
        {
            string email = q["email"], nick = q["nickname"], password = q["password"], udid = q.Text("udid");
            string expected = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(udid + q["key"] + q["time"] + q["devicetype"] + q["version"] + ApiSecret)));
            if (!string.Equals(expected, q["securitykey"], StringComparison.OrdinalIgnoreCase))
                return Reply.Json(O("error", "校验失败，请稍后再试"));
            if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(nick) || string.IsNullOrEmpty(password))
                return Reply.Json(O("error", "邮箱、昵称和密码都不能为空"));
            if (s.Accounts.Any(a => a.Email == email))
                return Reply.Json(O("error", "该邮箱已被注册"));
            if (s.Accounts.Any(a => a.Nick == nick))
                return Reply.Json(O("error", "该昵称已被使用"));
            var account = s.NewAccount(email, nick, password);
            s.Devices[udid ?? ""] = account;
            return Reply.Json(AccountJson(account));
        }

        /// <summary>A note or broadcast to a bound service: kept under the token's account, listed by
        /// the sign-in stand-in's /oauth/{p}/list. A token it did not grant (or revoked) has expired.</summary>
        Reply Share(Req q, string provider, string text, string title, string url, string picture)
        {
            var grant = signIn.Live(q["secret"]);
            if (grant == null)
                return Expired;
            if (string.IsNullOrWhiteSpace(text) && string.IsNullOrWhiteSpace(title))
                return Failed;
            signIn.Save(grant.Provider, grant.Account, O("url", url, "title", title, "description", text, "image", picture));
            return Ok;
        }

        /// <summary>Items of a reader section, or of a folder: flag "1" = every feed of folder
        /// folderid, else the feed folderid.</summary>
        IEnumerable<Item> ReaderItems(Req q)
        {
            string folder = q["folderid"];
            if (string.IsNullOrEmpty(folder))
                return Find(q["sectionid"])?.Items ?? none;
            var feeds = q["flag"] == "1" ? s.Catalog.Where(x => x.Folder == folder) : new[] { Find(folder) }.Where(x => x != null);
            return feeds.SelectMany(x => x.Items).OrderByDescending(i => i.Time);
        }

        /// <summary>The reader folder tree; feeds typed digit + "2" (12 CydaLin feed, 22 Google feed).</summary>
        List<object> Folders(string digit) => s.Folders.Select(f => (object)O("folderid", f[0], "title", f[1],
            "SubFolder", s.Catalog.Where(x => x.Folder == f[0]).Select(x => { var d = SectionJson(x, true); d["section_type"] = digit + "2"; return d; }).ToList())).ToList();
    }
}
