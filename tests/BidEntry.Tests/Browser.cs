using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using HtmlAgilityPack;

namespace BidEntry.Tests
{
    // A browser for WebForms pages: keeps cookies, does not follow redirects by itself (see Status,
    // Location and Follow), and posts the current page's form back the way a browser does.
    public class Browser
    {
        readonly HttpClient http;
        public Uri Url { get; private set; }
        public HttpStatusCode Status { get; private set; }
        public string Location { get; private set; }
        public string Html { get; private set; }
        public string ContentDisposition { get; private set; } // of the last answer, e.g. "attachment; filename=x.csv"
        public HtmlDocument Doc { get; private set; }

        public Browser(string baseUrl)
        {
            http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false })
            { BaseAddress = new Uri(baseUrl), Timeout = TimeSpan.FromMinutes(2) };
            Url = http.BaseAddress;
        }

        public Browser Get(string url) { return Send(new HttpRequestMessage(HttpMethod.Get, new Uri(Url, url))); }

        // Follows redirects until a page answers.
        public Browser Follow()
        {
            for (int i = 0; Location != null && i < 10; i++) Get(Location);
            return this;
        }

        // Posts the form back. control: the ID or name of the button clicked, or of the control whose
        // autopostback fires (its __doPostBack target is read from its markup), or null. fields: name
        // (or ID of an input) = value; a checkbox is checked by any value but null.
        public Browser Post(string control = null, params string[] fields)
        {
            var values = FormValues();
            for (int i = 0; i + 1 < fields.Length; i += 2)
            {
                string name = NameOf(fields[i]);
                values.RemoveAll(v => v.Key == name);
                if (fields[i + 1] != null) values.Add(new KeyValuePair<string, string>(name, fields[i + 1]));
            }
            string target = "", argument = "";
            if (control != null)
            {
                HtmlNode node = Find(control);
                string type = node.GetAttributeValue("type", "").ToLowerInvariant();
                Match call = Regex.Match(HttpUtility.HtmlDecode(node.GetAttributeValue("href", "") + node.GetAttributeValue("onclick", "") + node.GetAttributeValue("onchange", "")),
                    @"__doPostBack\(\\?'([^'\\]*)\\?',\s*\\?'([^'\\]*)\\?'\)|WebForm_PostBackOptions\(""([^""]*)"",\s*""([^""]*)""");
                if (type == "submit") values.Add(new KeyValuePair<string, string>(node.GetAttributeValue("name", ""), HttpUtility.HtmlDecode(node.GetAttributeValue("value", ""))));
                else if (type == "image") { string n = node.GetAttributeValue("name", ""); values.Add(new KeyValuePair<string, string>(n + ".x", "1")); values.Add(new KeyValuePair<string, string>(n + ".y", "1")); }
                else if (call.Success) { target = call.Groups[1].Value + call.Groups[3].Value; argument = call.Groups[2].Value + call.Groups[4].Value; }
                else target = node.GetAttributeValue("name", "");
            }
            values.RemoveAll(v => v.Key == "__EVENTTARGET" || v.Key == "__EVENTARGUMENT");
            values.Add(new KeyValuePair<string, string>("__EVENTTARGET", target));
            values.Add(new KeyValuePair<string, string>("__EVENTARGUMENT", argument));
            string body = string.Join("&", values.Select(v => HttpUtility.UrlEncode(v.Key) + "=" + HttpUtility.UrlEncode(v.Value)));
            HtmlNode form = Doc.DocumentNode.SelectSingleNode("//form");
            string action = HttpUtility.HtmlDecode(form.GetAttributeValue("action", ""));
            return Send(new HttpRequestMessage(HttpMethod.Post, action == "" ? Url : new Uri(Url, action))
            { Content = new StringContent(body, Encoding.UTF8, "application/x-www-form-urlencoded") });
        }

        public void SignIn(string userId)
        {
            Get("/stubs/SignIn/Login.aspx").Post("btnSignIn", "txtUserId", userId);
            if (Status != HttpStatusCode.Found) throw new InvalidOperationException("Sign-in of " + userId + " failed: " + Status + "\n" + Html);
        }

        // What the user sees of a control: an input's value, a select's chosen option, a
        // checkbox's checked state, a radio list's checked value, or an element's text.
        public string Value(string id)
        {
            HtmlNode node = Doc.GetElementbyId(id);
            if (node == null) throw new ArgumentException("No control " + id + " on " + Url);
            if (node.Name == "select") return SelectedValue(node);
            if (node.SelectSingleNode(".//input[@type='radio']") != null)
            {
                HtmlNode radio = node.SelectSingleNode(".//input[@type='radio'][@checked]");
                return radio == null ? null : HttpUtility.HtmlDecode(radio.GetAttributeValue("value", ""));
            }
            if (node.Name == "input" && node.GetAttributeValue("type", "") == "checkbox") return node.Attributes["checked"] != null ? "on" : null;
            if (node.Name == "input") return HttpUtility.HtmlDecode(node.GetAttributeValue("value", ""));
            return HttpUtility.HtmlDecode(node.InnerText);
        }

        // The messages of the page's error boxes (div.customizederror), "" when none: each item
        // ("<li>") one entry, the entries joined by " | ".
        public string Messages()
        {
            var boxes = Doc.DocumentNode.SelectNodes("//div[contains(@class,'customizederror')]");
            return boxes == null ? "" : string.Join(" | ", boxes.SelectMany(box => Regex.Split(box.InnerHtml, "<li>"))
                .Select(m => HttpUtility.HtmlDecode(Regex.Replace(m, "<[^>]+>", "")).Trim()).Where(m => m != ""));
        }

        // Disabled in the browser: the control (of a radio list its first item) has the disabled attribute.
        public bool Disabled(string id)
        {
            HtmlNode node = Find(id);
            if (node.Name != "input" && node.Name != "select") node = node.SelectSingleNode(".//input") ?? node;
            return node.Attributes["disabled"] != null;
        }

        // The back office's Go: looks up the client of group HO.
        public Browser Go(string clientId) { return Post("btnGo", "ClientIdSearchUC$ddlGroupId", "HO", "ClientIdSearchUC$txtClientId", clientId); }

        // A control by ID, or an input by name.
        public HtmlNode Find(string idOrName)
        {
            HtmlNode node = Doc.GetElementbyId(idOrName) ?? Doc.DocumentNode.SelectSingleNode("//*[@name='" + idOrName + "']");
            if (node == null) throw new ArgumentException("No control " + idOrName + " on " + Url);
            return node;
        }

        // The posted name of a field given by name or ID (a radio list's ID names its items' group).
        string NameOf(string key)
        {
            HtmlNode node = Doc.DocumentNode.SelectSingleNode("//*[@name='" + key + "']") ?? Doc.GetElementbyId(key)
                ?? Doc.DocumentNode.SelectSingleNode("//input[starts-with(@id,'" + key + "_')]");
            if (node != null && node.GetAttributeValue("name", "") == "") node = node.SelectSingleNode(".//input[@name]");
            if (node == null) throw new ArgumentException("No field " + key + " on " + Url);
            return node.GetAttributeValue("name", "");
        }

        List<KeyValuePair<string, string>> FormValues()
        {
            var values = new List<KeyValuePair<string, string>>();
            foreach (HtmlNode node in Doc.DocumentNode.SelectNodes("//input|//select|//textarea") ?? Enumerable.Empty<HtmlNode>())
            {
                string name = node.GetAttributeValue("name", ""), type = node.GetAttributeValue("type", "text").ToLowerInvariant();
                if (name == "" || node.Attributes["disabled"] != null) continue;
                if (node.Name == "select") { if (SelectedValue(node) != null) values.Add(new KeyValuePair<string, string>(name, SelectedValue(node))); } // a select without options posts nothing
                else if (node.Name == "textarea") values.Add(new KeyValuePair<string, string>(name, HttpUtility.HtmlDecode(node.InnerText)));
                else if (type == "checkbox" || type == "radio")
                {
                    if (node.Attributes["checked"] != null) values.Add(new KeyValuePair<string, string>(name, HttpUtility.HtmlDecode(node.GetAttributeValue("value", "on"))));
                }
                else if (type != "submit" && type != "button" && type != "image" && type != "reset" && type != "file")
                    values.Add(new KeyValuePair<string, string>(name, HttpUtility.HtmlDecode(node.GetAttributeValue("value", ""))));
            }
            return values;
        }

        static string SelectedValue(HtmlNode select)
        {
            var options = select.SelectNodes(".//option");
            if (options == null) return null;
            HtmlNode option = options.FirstOrDefault(o => o.Attributes["selected"] != null) ?? options[0];
            return HttpUtility.HtmlDecode(option.GetAttributeValue("value", option.InnerText));
        }

        Browser Send(HttpRequestMessage request)
        {
            using (HttpResponseMessage response = http.SendAsync(request).Result)
            {
                Url = request.RequestUri;
                Status = response.StatusCode;
                Location = response.Headers.Location == null ? null : new Uri(Url, response.Headers.Location).ToString();
                Html = response.Content.ReadAsStringAsync().Result;
                ContentDisposition = response.Content.Headers.ContentDisposition == null ? null : response.Content.Headers.ContentDisposition.ToString();
                Doc = new HtmlDocument();
                Doc.LoadHtml(Html);
            }
            return this;
        }
    }
}
