// Stand-in for the "Ajax" library that this site was written against, written from the site's
// callers only: the server side. Web.config maps ajax.axd to AjaxHandlerFactory; a request is
//   POST ajax.axd?t=<FullName, AssemblyName>&m=<Method>   body: JSON array of the arguments
// and is answered with application/json {"value":<result>,"error":null|"message"}.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.Compilation;
using System.Web.Script.Serialization;
using System.Web.SessionState;

namespace Ajax
{
    public class AjaxHandlerFactory : IHttpHandlerFactory
    {
        public IHttpHandler GetHandler(HttpContext context, string requestType, string url, string pathTranslated)
        {
            string typeName = context.Request.QueryString["t"];
            string methodName = context.Request.QueryString["m"];
            if (string.IsNullOrEmpty(typeName) || string.IsNullOrEmpty(methodName))
                return new AjaxHandlerNoSession("The query string must give t (the type) and m (the method).");

            Type type = ResolveType(typeName);
            if (type == null)
                return new AjaxHandlerNoSession("Unknown type '" + typeName + "'.");

            MethodInfo method = Utility.AjaxMethods(type).Find(m => m.Name == methodName);
            if (method == null)
                return new AjaxHandlerNoSession("'" + methodName + "' is not an [AjaxMethod] of '" + type.FullName + "'.");

            switch (Utility.GetAjaxAttribute(method).RequireSessionState)
            {
                case HttpSessionStateRequirement.ReadWrite: return new AjaxHandlerReadWriteSession(type, method);
                case HttpSessionStateRequirement.Read: return new AjaxHandlerReadSession(type, method);
                default: return new AjaxHandlerNoSession(type, method);
            }
        }

        public void ReleaseHandler(IHttpHandler handler) { }

        private static Type ResolveType(string typeName)
        {
            Type type = Type.GetType(typeName, false);
            if (type != null) return type;
            // Pages and controls compiled by ASP.NET live in generated assemblies: look the type up
            // by its full name there.
            string fullName = typeName.Split(',')[0].Trim();
            try { type = BuildManager.GetType(fullName, false); } catch (HttpException) { }
            if (type != null) return type;
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = asm.GetType(fullName, false);
                if (type != null) return type;
            }
            return null;
        }
    }

    /// <summary>Calls the method and writes the answer; the subclasses only choose the session access.</summary>
    public abstract class AjaxHandler : IHttpHandler
    {
        private readonly Type _type;
        private readonly MethodInfo _method;
        private readonly string _error;

        protected AjaxHandler(Type type, MethodInfo method) { _type = type; _method = method; }
        protected AjaxHandler(string error) { _error = error; }

        public bool IsReusable { get { return false; } }

        public void ProcessRequest(HttpContext context)
        {
            var serializer = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };
            object value = null;
            string error = _error;
            if (error != null)
            {
                context.Response.StatusCode = 400;
            }
            else
            {
                try
                {
                    value = ToJsonValue(Invoke(context, serializer));
                }
                catch (Exception ex)
                {
                    if (ex is TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
                    error = ex.Message;
                }
            }

            var answer = new Dictionary<string, object>();
            answer["value"] = error == null ? value : null;
            answer["error"] = error;
            context.Response.ContentType = "application/json";
            context.Response.ContentEncoding = Encoding.UTF8;
            context.Response.Cache.SetCacheability(HttpCacheability.NoCache);
            context.Response.Write(serializer.Serialize(answer));
        }

        private object Invoke(HttpContext context, JavaScriptSerializer serializer)
        {
            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                body = reader.ReadToEnd();

            var args = new List<object>();
            if (body.Trim().Length > 0)
            {
                var list = serializer.DeserializeObject(body) as IEnumerable;
                if (list == null || list is string || list is IDictionary)
                    throw new ArgumentException("The request body must be a JSON array of the arguments.");
                foreach (object o in list) args.Add(o);
            }

            ParameterInfo[] parameters = _method.GetParameters();
            if (args.Count != parameters.Length)
                throw new ArgumentException(_method.Name + " takes " + parameters.Length + " argument(s), " + args.Count + " given.");
            var converted = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
                converted[i] = ConvertArgument(args[i], parameters[i].ParameterType);

            object instance = Activator.CreateInstance(_type);
            try
            {
                return _method.Invoke(instance, converted);
            }
            finally
            {
                var disposable = instance as IDisposable;
                if (disposable != null) disposable.Dispose();
            }
        }

        private static object ConvertArgument(object value, Type type)
        {
            if (value == null)
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(char))
            {
                string s = Convert.ToString(value, CultureInfo.InvariantCulture);
                return s.Length > 0 ? s[0] : '\0';
            }
            if (type.IsInstanceOfType(value)) return value;
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        /// <summary>DataSet/DataTable to dictionaries and lists; DBNull to "", DateTime/char/TimeSpan to strings.</summary>
        private static object ToJsonValue(object value)
        {
            if (value == null) return null;
            if (value is DBNull) return "";
            if (value is DateTime) return ((DateTime)value).ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture);
            if (value is char || value is TimeSpan) return Convert.ToString(value, CultureInfo.InvariantCulture);
            var ds = value as DataSet;
            if (ds != null)
            {
                var tables = new List<object>();
                foreach (DataTable t in ds.Tables) tables.Add(ToJsonValue(t));
                var result = new Dictionary<string, object>();
                result["Tables"] = tables;
                return result;
            }
            var dt = value as DataTable;
            if (dt != null)
            {
                var rows = new List<object>();
                foreach (DataRow row in dt.Rows)
                {
                    if (row.RowState == DataRowState.Deleted) continue;
                    var r = new Dictionary<string, object>();
                    foreach (DataColumn c in dt.Columns) r[c.ColumnName] = ToJsonValue(row[c]);
                    rows.Add(r);
                }
                var result = new Dictionary<string, object>();
                result["TableName"] = dt.TableName;
                result["Rows"] = rows;
                return result;
            }
            return value;
        }
    }

    /// <summary>For [AjaxMethod] / [AjaxMethod(HttpSessionStateRequirement.None)], and for error answers.</summary>
    public sealed class AjaxHandlerNoSession : AjaxHandler
    {
        public AjaxHandlerNoSession(Type type, MethodInfo method) : base(type, method) { }
        public AjaxHandlerNoSession(string error) : base(error) { }
    }

    /// <summary>For [AjaxMethod(HttpSessionStateRequirement.Read)].</summary>
    public sealed class AjaxHandlerReadSession : AjaxHandler, IReadOnlySessionState
    {
        public AjaxHandlerReadSession(Type type, MethodInfo method) : base(type, method) { }
    }

    /// <summary>For [AjaxMethod(HttpSessionStateRequirement.ReadWrite)].</summary>
    public sealed class AjaxHandlerReadWriteSession : AjaxHandler, IRequiresSessionState
    {
        public AjaxHandlerReadWriteSession(Type type, MethodInfo method) : base(type, method) { }
    }
}
