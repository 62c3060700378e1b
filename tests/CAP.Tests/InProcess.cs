using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;

namespace CAP.Tests
{
    /// <summary>
    /// Runs a page's code in this process, on the test database, with HttpContext.Current and its
    /// session set as the page that leads there would leave them.
    /// </summary>
    public static class InProcess
    {
        public static readonly string SiteRoot = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../src/"));

        private static StringWriter Output;

        /// <summary>What the page's Response wrote, files sent included.</summary>
        public static string Answer()
        {
            HttpContext.Current.Response.Flush();
            return Output.ToString();
        }

        // Read before a page makes System.Web's configuration take over, which reads the runner's
        // .exe.config instead of this assembly's; it is then added there.
        private static readonly ConnectionStringSettings Database = ConfigurationManager.ConnectionStrings["CAP"];

        /// <summary>A request for the page, posting the body when one is given.</summary>
        public static HttpContext Context(string page, string query, IDictionary<string, object> session, System.Net.Http.HttpContent body = null)
        {
            Output = new StringWriter();
            var context = new HttpContext(new SiteRequest(page, query ?? "", Output, body));
            var state = new HttpSessionStateContainer("test", new SessionStateItemCollection(), new HttpStaticObjectsCollection(),
                20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false);
            SessionStateUtility.AddHttpSessionStateToContext(context, state);
            foreach (var item in session) context.Session[item.Key] = item.Value;
            HttpContext.Current = context;
            return context;
        }

        /// <summary>Makes the page's code class with a new control in each control field, bound to the current context.</summary>
        public static T Create<T>() where T : Control, new()
        {
            AppDomain.CurrentDomain.SetData(".appPath", SiteRoot);
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            T control = new T();
            if (ConfigurationManager.ConnectionStrings["CAP"] == null)
                ConfigurationManager.ConnectionStrings.Add(Database);
            HttpContext.Current.Handler = control as Page ?? new Page();
            for (Type t = typeof(T); t != typeof(Control); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Control).IsAssignableFrom(f.FieldType) && f.GetValue(control) == null && !f.FieldType.IsAbstract)
                        f.SetValue(control, Activator.CreateInstance(f.FieldType));
                    else if (f.FieldType == typeof(HttpContext))
                        f.SetValue(control, HttpContext.Current);
                    else if (f.FieldType == typeof(HttpRequest))
                        f.SetValue(control, HttpContext.Current.Request);
                    else if (f.FieldType == typeof(HttpResponse))
                        f.SetValue(control, HttpContext.Current.Response);
                    else if (f.FieldType == typeof(System.Web.Caching.Cache))
                        f.SetValue(control, HttpRuntime.Cache);
                }
            }
            return control;
        }

        /// <summary>A request whose paths map into the site folder and whose answer, files sent included, goes to Output.</summary>
        private class SiteRequest : System.Web.Hosting.SimpleWorkerRequest
        {
            private readonly TextWriter output;
            private readonly byte[] body;
            private readonly string contentType;

            public SiteRequest(string page, string query, TextWriter output, System.Net.Http.HttpContent content) : base("/", SiteRoot, page, query, output)
            {
                this.output = output;
                if (content == null) return;
                body = content.ReadAsByteArrayAsync().Result;
                contentType = content.Headers.ContentType.ToString();
            }

            public override string GetHttpVerbName() { return body == null ? base.GetHttpVerbName() : "POST"; }

            public override string GetKnownRequestHeader(int index)
            {
                if (body != null && index == HeaderContentType) return contentType;
                if (body != null && index == HeaderContentLength) return body.Length.ToString();
                return base.GetKnownRequestHeader(index);
            }

            public override byte[] GetPreloadedEntityBody() { return body; }

            public override bool IsEntireEntityBodyIsPreloaded() { return body != null; }

            public override string MapPath(string virtualPath)
            {
                return Path.Combine(SiteRoot, virtualPath.TrimStart('/'));
            }

            public override void SendResponseFromFile(string filename, long offset, long length)
            {
                output.Write(File.ReadAllText(filename));
            }
        }

        /// <summary>Runs a method of the page's code, such as Page_Load, as the page's life cycle would.</summary>
        public static object Run(object page, string method, params object[] args)
        {
            try
            {
                return page.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                    .Invoke(page, args.Length == 0 ? new object[] { page, EventArgs.Empty } : args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }
    }
}
