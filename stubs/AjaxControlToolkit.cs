// Stand-in for AjaxControlToolkit.dll (the AutoCompleteExtender only), which is not served here.
// The extender renders a <datalist> for its target TextBox and a script that, as the user types, asks the same page
// for the completions: a GET of the page with ?__acx=<extender id>&prefixText=...&count=... The extender answers
// that request itself, after the page and its master have loaded (so the login and page checks have run and the
// session is there), by calling the page's static ServiceMethod(prefixText, count) and writing its list as JSON.
using System;
using System.Collections;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.UI;

namespace AjaxControlToolkit
{
    public class AutoCompleteExtender : Control
    {
        public string TargetControlID { get; set; }
        public string ServiceMethod { get; set; }
        public string ServicePath { get; set; }
        public string ContextKey { get; set; }
        public bool UseContextKey { get; set; }
        public int MinimumPrefixLength { get; set; } = 1;
        public int CompletionInterval { get; set; } = 300;
        public int CompletionSetCount { get; set; } = 10;
        public bool EnableCaching { get; set; }
        public bool FirstRowSelected { get; set; }
        public string CompletionListCssClass { get; set; }
        public string CompletionListItemCssClass { get; set; }
        public string CompletionListHighlightedItemCssClass { get; set; }
        public string DelimiterCharacters { get; set; }
        public bool ShowOnlyCurrentWordInCompletionListItem { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            HttpContext ctx = HttpContext.Current;
            if (ctx == null || ctx.Request.QueryString["__acx"] != UniqueID) return;
            string prefix = ctx.Request.QueryString["prefixText"] ?? "";
            int count;
            if (!int.TryParse(ctx.Request.QueryString["count"], out count)) count = CompletionSetCount;
            MethodInfo m = Page.GetType().GetMethod(ServiceMethod,
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.FlattenHierarchy);
            if (m == null) throw new HttpException(404, "No page method " + ServiceMethod);
            object[] args = m.GetParameters().Length == 3
                ? new object[] { prefix, count, ContextKey }
                : new object[] { prefix, count };
            object result = m.Invoke(null, args);
            ctx.Response.Clear();
            ctx.Response.ContentType = "application/json";
            ctx.Response.Write(new JavaScriptSerializer().Serialize(result ?? new string[0]));
            ctx.Response.End();
        }

        protected override void Render(HtmlTextWriter writer)
        {
            Control target = NamingContainer.FindControl(TargetControlID);
            if (target == null) return;
            string list = ClientID + "_list";
            StringBuilder js = new StringBuilder();
            js.Append("(function(){var t=document.getElementById('").Append(target.ClientID).Append("');if(!t)return;");
            js.Append("var l=document.getElementById('").Append(list).Append("');t.setAttribute('list',l.id);t.setAttribute('autocomplete','off');var h;");
            js.Append("t.addEventListener('input',function(){clearTimeout(h);var v=t.value;if(v.length<").Append(MinimumPrefixLength).Append(")return;");
            js.Append("h=setTimeout(function(){var u=location.pathname+location.search+(location.search?'&':'?')+'__acx=").Append(HttpUtility.UrlEncode(UniqueID));
            js.Append("&count=").Append(CompletionSetCount).Append("&prefixText='+encodeURIComponent(v);");
            js.Append("var x=new XMLHttpRequest();x.open('GET',u);x.onload=function(){try{var a=JSON.parse(x.responseText);}catch(e){return;}");
            js.Append("l.innerHTML='';for(var i=0;i<a.length;i++){var o=document.createElement('option');o.value=a[i];l.appendChild(o);}};x.send();},");
            js.Append(CompletionInterval).Append(");});})();");
            writer.Write("<datalist id=\"" + list + "\"></datalist><script type=\"text/javascript\">" + js + "</script>");
        }
    }
}
