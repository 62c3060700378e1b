/*
 * Acts as a browser against the site at Root. Each request stores its final URI, status and body
 * in Location, Status and Html, and later calls read that state. Post rebuilds the form from the
 * hidden inputs of the last Html, so a page must be fetched before it is posted back. Cookies stay
 * in one container for the life of the instance, which keeps a server session across calls. Ajax
 * sends its arguments as a JSON array to ajax.axd and unwraps the error/value answer. The HTML
 * helpers use regular expressions, not a parser, so they expect double-quoted attributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;

namespace CAP.Tests
{
    /// <summary>Drives the started site as a browser would: cookies kept, forms posted back with their hidden fields.</summary>
    public class Browser
    {
        /// <summary>
        /// Page names are appended straight after the trailing slash, so callers pass them without
        /// a leading slash.
        /// </summary>
        public const string Root = "http://127.0.0.1:8080/";
        private readonly HttpClient client;
        /// <summary>
        /// Starts empty, so a Post before any request sends only the given fields.
        /// </summary>
        public string Html = "";
        public Uri Location;
        public HttpStatusCode Status;

        public Browser()
        {
            // Each Browser gets its own cookie container, so a new instance starts a new session.
            // Redirects are followed, so Location holds the page where the request finally landed,
            // such as logout.html.
            client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = true });
        }

        public string Get(string page)
        {
            return Send(new HttpRequestMessage(HttpMethod.Get, Root + page));
        }

        /// <summary>Posts the page's form back: its hidden fields, the given fields, and the button pressed (an image button sends name.x and name.y).</summary>
        public string Post(string page, IDictionary<string, string> fields, string imageButton = null)
        {
            // Hidden fields are read first and the given fields then overwrite any with the same
            // name.
            Dictionary<string, string> form = HiddenFields();
            foreach (var f in fields) form[f.Key] = f.Value;
            if (imageButton != null)
            {
                // The coordinate values are arbitrary. ASP.NET treats the presence of name.x as a
                // click on that image button.
                form[imageButton + ".x"] = "5";
                form[imageButton + ".y"] = "5";
            }
            var request = new HttpRequestMessage(HttpMethod.Post, Root + page) { Content = new FormUrlEncodedContent(form) };
            return Send(request);
        }

        public HttpResponseMessage PostContent(string page, HttpContent content)
        {
            // This path skips form building but records the same Location, Html and Status. It
            // returns the response so that Ajax can read the body itself.
            var response = client.PostAsync(Root + page, content).Result;
            Location = response.RequestMessage.RequestUri;
            Html = response.Content.ReadAsStringAsync().Result;
            Status = response.StatusCode;
            return response;
        }

        /// <summary>Calls an Ajax method as the page's script does; gives the answer's value, or throws with its error.</summary>
        public object Ajax(string type, string method, params object[] args)
        {
            var serializer = new JavaScriptSerializer();
            var content = new StringContent(serializer.Serialize(args), Encoding.UTF8, "application/json");
            // The type is qualified with the CAP assembly and escaped because it contains a comma
            // and a space. The method name is appended as it is.
            string url = "ajax.axd?t=" + Uri.EscapeDataString(type + ", CAP") + "&m=" + method;
            // The cast assumes the answer is a JSON object. Numbers come back as deserialized
            // values, for example -1 as an int.
            var answer = (Dictionary<string, object>)serializer.DeserializeObject(PostContent(url, content).Content.ReadAsStringAsync().Result);
            // A non-null error becomes an exception carrying its text, so a failing server method
            // fails the test at this call.
            if (answer["error"] != null) throw new Exception(answer["error"].ToString());
            return answer["value"];
        }

        private string Send(HttpRequestMessage request)
        {
            // .Result blocks until the whole response has been read.
            var response = client.SendAsync(request).Result;
            Location = response.RequestMessage.RequestUri;
            Status = response.StatusCode;
            Html = response.Content.ReadAsStringAsync().Result;
            return Html;
        }

        public Dictionary<string, string> HiddenFields()
        {
            var fields = new Dictionary<string, string>();
            // type="hidden" may sit anywhere in the tag, but only double-quoted attributes are
            // recognised.
            foreach (Match m in Regex.Matches(Html, "<input[^>]*type=\"hidden\"[^>]*>"))
            {
                string name = Attr(m.Value, "name");
                // Inputs without a name are skipped, and a missing value becomes an empty string.
                // If a name repeats, the later input wins.
                if (name != null) fields[name] = WebUtility.HtmlDecode(Attr(m.Value, "value") ?? "");
            }
            return fields;
        }

        /// <summary>The inner text of the element with that id, tags left in.</summary>
        public string Element(string id)
        {
            // The lazy match ends at the first closing tag with the same name. Singleline lets the
            // text span several lines. For example, <span id="lblMessage">text</span> gives
            // "text".
            Match m = Regex.Match(Html, "<(\\w+)[^>]*id=\"" + Regex.Escape(id) + "\"[^>]*>(.*?)</\\1>", RegexOptions.Singleline);
            return m.Success ? m.Groups[2].Value : null;
        }

        private static string Attr(string tag, string name)
        {
            // Returns the first double-quoted value found, still HTML-encoded, or null when the
            // attribute is absent.
            Match m = Regex.Match(tag, name + "=\"([^\"]*)\"");
            return m.Success ? m.Groups[1].Value : null;
        }
    }
}
