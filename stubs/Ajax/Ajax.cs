// Stand-in for the "Ajax" library that this site was written against, written from the site's
// callers only: the attributes its code-behind uses, Utility.RegisterTypeForAjax, and the client
// script (Ajax.CallBackUtil.CallBack and CAP.<Type>.<Method>) that its pages call.
// The server side that answers the calls is in AjaxHandler.cs.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.UI;

namespace Ajax
{
    /// <summary>What an [AjaxMethod] needs of the session while it runs.</summary>
    public enum HttpSessionStateRequirement
    {
        None,
        Read,
        ReadWrite
    }

    /// <summary>Marks a public instance method of a page or control as callable from the browser.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public sealed class AjaxMethodAttribute : Attribute
    {
        public AjaxMethodAttribute() : this(HttpSessionStateRequirement.None) { }

        public AjaxMethodAttribute(HttpSessionStateRequirement requireSessionState)
        {
            RequireSessionState = requireSessionState;
        }

        public HttpSessionStateRequirement RequireSessionState { get; private set; }
    }

    public static class Utility
    {
        /// <summary>App-relative path of the handler; Web.config maps "ajax.axd" to AjaxHandlerFactory.</summary>
        internal const string HandlerPath = "~/ajax.axd";

        /// <summary>
        /// Writes (once per page) the common client script and (once per type) the
        /// CAP.&lt;Type.Name&gt; object whose functions call the type's [AjaxMethod] methods.
        /// The blocks go out with the page's &lt;form runat="server"&gt;.
        /// </summary>
        public static void RegisterTypeForAjax(Type type)
        {
            if (type == null) throw new ArgumentNullException("type");
            HttpContext context = HttpContext.Current;
            Page page = context == null ? null : context.Handler as Page;
            if (page == null)
                throw new InvalidOperationException("RegisterTypeForAjax must be called while a Page is being processed.");

            ClientScriptManager cs = page.ClientScript;
            cs.RegisterClientScriptBlock(typeof(Utility), "Ajax.Common",
                CommonScript(VirtualPathUtility.ToAbsolute(HandlerPath)), true);

            string typeKey = TypeKey(type);
            cs.RegisterClientScriptBlock(typeof(Utility), "Ajax.Type:" + typeKey, TypeScript(type, typeKey), true);
        }

        /// <summary>The value of the t= query parameter: "FullName, AssemblyName".</summary>
        internal static string TypeKey(Type type)
        {
            return type.FullName + ", " + type.Assembly.GetName().Name;
        }

        internal static AjaxMethodAttribute GetAjaxAttribute(MethodInfo method)
        {
            return (AjaxMethodAttribute)Attribute.GetCustomAttribute(method, typeof(AjaxMethodAttribute), true);
        }

        /// <summary>The public instance [AjaxMethod] methods of a type, the first one per name.</summary>
        internal static List<MethodInfo> AjaxMethods(Type type)
        {
            var list = new List<MethodInfo>();
            var seen = new HashSet<string>();
            foreach (MethodInfo m in type.GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                if (GetAjaxAttribute(m) != null && seen.Add(m.Name))
                    list.Add(m);
            }
            return list;
        }

        private static string Js(string s)
        {
            return HttpUtility.JavaScriptStringEncode(s, true);
        }

        private static string TypeScript(Type type, string typeKey)
        {
            List<MethodInfo> methods = AjaxMethods(type);
            var names = new StringBuilder();
            var funcs = new StringBuilder();
            foreach (MethodInfo m in methods)
            {
                if (names.Length > 0) { names.Append(", "); funcs.Append(",\n"); }
                names.Append(Js(m.Name));
                funcs.Append("  ").Append(Js(m.Name))
                     .Append(": function () { return Ajax.call(").Append(Js(typeKey)).Append(", ")
                     .Append(Js(m.Name)).Append(", arguments); }");
            }
            return "Ajax.types[" + Js(typeKey) + "] = [" + names + "];\n"
                 + "CAP[" + Js(type.Name) + "] = {\n" + funcs + "\n};\n";
        }

        private static string CommonScript(string handlerUrl)
        {
            return @"var Ajax = window.Ajax || {};
var CAP = window.CAP || {};
Ajax.url = " + Js(handlerUrl) + @";
Ajax.types = Ajax.types || {};
// POSTs the arguments (a JSON array) to the handler. With a callback function the call is
// asynchronous and the callback gets {value, error}; without one it is synchronous and
// {value, error} is returned.
Ajax.invoke = function (type, method, args, callback) {
  var async = typeof callback === 'function';
  var xhr = new XMLHttpRequest();
  var answer = function () {
    var res = null;
    try { res = JSON.parse(xhr.responseText); } catch (e) { }
    if (!res || typeof res !== 'object')
      res = { value: null, error: 'HTTP ' + xhr.status + ' ' + xhr.statusText };
    return res;
  };
  xhr.open('POST', Ajax.url + '?t=' + encodeURIComponent(type) + '&m=' + encodeURIComponent(method), async);
  xhr.setRequestHeader('Content-Type', 'application/json; charset=utf-8');
  if (async)
    xhr.onreadystatechange = function () { if (xhr.readyState === 4) callback(answer()); };
  try {
    xhr.send(JSON.stringify(args || []));
  } catch (e) {
    var failed = { value: null, error: String(e && e.message || e) };
    if (async) { xhr.onreadystatechange = null; callback(failed); }
    return failed;
  }
  return async ? undefined : answer();
};
// CAP.<Type>.<Method>(arg1, ..., [callback])
Ajax.call = function (type, method, argsLike) {
  var args = Array.prototype.slice.call(argsLike);
  var callback = args.length && typeof args[args.length - 1] === 'function' ? args.pop() : null;
  return Ajax.invoke(type, method, args, callback);
};
// Ajax.CallBackUtil.CallBack(document.location, 'Method', [args], callback): the method is looked
// up among the types registered on this page.
Ajax.CallBackUtil = {
  CallBack: function (url, method, args, callback) {
    for (var t in Ajax.types) {
      if (Object.prototype.hasOwnProperty.call(Ajax.types, t) && Ajax.types[t].indexOf(method) >= 0)
        return Ajax.invoke(t, method, args, callback);
    }
    var res = { value: null, error: 'No type registered for Ajax on this page has the method ' + method + '.' };
    if (typeof callback === 'function') callback(res);
    return res;
  }
};
";
        }
    }
}
