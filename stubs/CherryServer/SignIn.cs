// Stand-in for the sign-in and bookmark services the app binds (Sina, Tencent, Renren, DouBan,
// YouDao, Evernote/YinXiang, Google Reader, Instapaper, Pocket, HuaBan): it grants a fresh token
// to any non-empty account and keeps what is bookmarked with it. Routes: see Program.cs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace CherryServer
{
    /// <summary>
    /// Grants OAuth-style tokens and keeps bookmarks per provider and account. Handle reads the
    /// provider and action from the path, with youdao's share pages mapping to authorize and
    /// callback. Authorize and token call Issue, which numbers each grant and draws its strings
    /// from a Random built on the seed, so the same requests in the same order give the same
    /// tokens. A refresh drops the old grant from both lookups and marks its token revoked. Save
    /// puts each entry first in its account's list with the next id.
    /// </summary>
    sealed class Grant { public string Provider, Account, Token, Secret, Refresh, Uid; }

    sealed class SignIn
    {
        static readonly string[] providers = { "sina", "tencent", "renren", "douban", "youdao", "evernote", "yinxiang", "google", "instapaper", "pocket", "huaban" };
        readonly Dictionary<string, Grant> tokens = new Dictionary<string, Grant>();
        readonly Dictionary<string, Grant> refreshes = new Dictionary<string, Grant>();
        readonly HashSet<string> revoked = new HashSet<string>();
        readonly Dictionary<string, List<object>> saved = new Dictionary<string, List<object>>();
        readonly Random random;
        int issued;

        public SignIn(int seed)
        {
            random = new Random(seed);
        }

        string Hex() => random.Next().ToString("x8") + random.Next(0x10000).ToString("x4");

        public Grant Live(string token) => token != null && tokens.TryGetValue(token, out var g) ? g : null;

        public bool Revoked(string token) => token != null && revoked.Contains(token);

        /// <summary>Keeps a bookmark or note under the token's (or the account's) list.</summary>
        public void Save(string provider, string account, Dictionary<string, object> entry)
        {
            string key = provider + "/" + account;
            if (!saved.TryGetValue(key, out var list))
                saved[key] = list = new List<object>();
            entry["id"] = (list.Count + 1).ToString();
            entry["time"] = Store.Now().ToString();
            list.Insert(0, entry);
        }

        Grant Issue(string provider, string account)
        {
            int n = ++issued;
            var g = new Grant
            {
                Provider = provider, Account = string.IsNullOrEmpty(account) ? provider + "_user" + n : account,
                Token = "tok" + n + Hex(), Secret = "sec" + Hex(), Refresh = "ref" + n + Hex(), Uid = (20000 + n).ToString()
            };
            tokens[g.Token] = g;
            refreshes[g.Refresh] = g;
            return g;
        }

        public Reply Handle(Req q)
        {
            string provider, action;
            if (q.Path.StartsWith("/static/share/youdao/"))
            {
                provider = "youdao";
                action = q.Path.EndsWith("/index.php") ? "authorize" : "callback";
            }
            else
            {
                var parts = q.Path.Split('/');
                provider = parts.Length > 3 ? parts[2].ToLowerInvariant() : "";
                action = parts.Length > 3 ? parts[3] : "";
            }
            if (!providers.Contains(provider))
                return Reply.Json(Store.O("error", "unknown provider"), 404);
            string user = q.First("username", "account", "email", "x_auth_username"), password = q.First("password", "x_auth_password");
            bool hasCredentials = user != null || password != null, goodCredentials = !string.IsNullOrEmpty(user) && !string.IsNullOrEmpty(password);
            string token = q.First("access_token", "oauth_token", "code");
            switch (action)
            {
                case "authorize":
                    string callback = q.First("redirect_uri", "callback", "oauth_callback");
                    string back = callback ?? (provider == "youdao" ? "http://" + q.Host + "/static/share/youdao/callback.php" : "http://" + q.Host + "/oauth/" + provider + "/callback");
                    string join = back.Contains("?") ? "&" : "?";
                    // Any non-empty name and password pass, and a request with no credentials at
                    // all passes too, unlike the real services, which check the account.
                    if (hasCredentials && !goodCredentials)
                        return callback != null ? Reply.Redirect(back + join + "error=access_denied&error_code=21330")
                                                : Reply.Html("refused", "<p>account and password required</p>", 401);
                    var g = Issue(provider, user);
                    string state = q.Text("state");
                    return Reply.Redirect(back + join + "access_token=" + g.Token + "&oauth_token=" + g.Token + "&oauth_token_secret=" + g.Secret +
                        "&oauth_verifier=" + g.Token + "&code=" + g.Token + "&refresh_token=" + g.Refresh + "&expires_in=86400&token_type=bearer&uid=" + g.Uid +
                        "&screen_name=" + Uri.EscapeDataString(g.Account) + (state != null ? "&state=" + Uri.EscapeDataString(state) : ""));
                case "token":
                case "access_token":
                    Grant old = null;
                    string refresh = q.Text("refresh_token");
                    if (refresh != null && refreshes.TryGetValue(refresh, out old) && old.Provider == provider)
                    {
                        refreshes.Remove(refresh);
                        tokens.Remove(old.Token);
                        revoked.Add(old.Token);
                    }
                    else
                        old = null;
                    var grant = old != null ? Issue(provider, old.Account) : goodCredentials ? Issue(provider, user) : refresh == null && !hasCredentials ? Live(token) : null;
                    if (grant == null || grant.Provider != provider)
                        return Reply.Json(Store.O("error", "invalid_grant", "error_code", "21330"), 401);
                    return Reply.Json(Store.O("access_token", grant.Token, "oauth_token", grant.Token, "oauth_token_secret", grant.Secret,
                        "refresh_token", grant.Refresh, "token_type", "bearer", "expires_in", "86400", "uid", grant.Uid, "screen_name", grant.Account));
                case "add":
                case "list":
                    string account;
                    if (token != null)
                    {
                        var live = Live(token);
                        if (live == null || live.Provider != provider)
                            return Reply.Json(Store.O("error", "invalid_token", "error_code", "10001"), 401);
                        account = live.Account;
                    }
                    else if (goodCredentials)
                        account = user;
                    else
                        return Reply.Json(Store.O("error", "invalid_credentials", "error_code", "21330"), 401);
                    if (action == "list")
                        return Reply.Json(saved.TryGetValue(provider + "/" + account, out var list) ? list : new List<object>());
                    string url = q.Text("url");
                    if (string.IsNullOrEmpty(url) && q.First("image", "picurl") == null)
                        return Reply.Json(Store.O("error", "url required", "error_code", "400"), 400);
                    var entry = Store.O("url", url, "title", q.Text("title"), "description", q.First("description", "content", "text"), "image", q.First("image", "picurl"));
                    Save(provider, account, entry);
                    return Reply.Json(Store.O("result", true, "id", entry["id"]));
                case "callback":
                case "callback.php":
                    // The page shows the grant it was given (read from the HTML by GoogleReaderAuthorize).
                    string granted = q.Text("access_token");
                    return Reply.Html(granted != null ? "Success access_token=" + granted : "done", "<p>authorized</p>");
            }
            return Reply.Json(Store.O("error", "unknown route"), 404);
        }
    }
}
