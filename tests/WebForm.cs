using System.Net;
using System.Net.Http.Headers;
using System.Text.RegularExpressions;
using Npgsql;

namespace ReconSS.Tests;

// A browser of the running site: gets a page and posts its form back as WebForms does
// (__VIEWSTATE, __EVENTVALIDATION and the control values; __EVENTTARGET/__EVENTARGUMENT for links and grid commands).
public class WebForm
{
    public const string Site = "http://127.0.0.1:8080/ReconSS/";
    private readonly HttpClient http;
    public string Html { get; private set; } = "";
    public Uri Url { get; private set; }
    // A file the last request answered with (Content-Disposition), and its body; the page stays as it was.
    public string Disposition { get; private set; } = "";
    public string Download { get; private set; }

    public WebForm()
    {
        http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { Timeout = TimeSpan.FromMinutes(5) };
    }

    // another tab of the same browser: the same cookies (and session), a page of its own
    private WebForm(HttpClient http) { this.http = http; }
    public WebForm Tab() => new WebForm(http);

    public static WebForm LoggedIn(string user = "ADMIN", string password = "Admin@123")
    {
        var w = new WebForm();
        w.Get("Security/LoginPage.aspx");
        w.Post("btnLogin", new() { ["txtUserID"] = user, ["txtPass1"] = password });
        w.Post("btn_agree");
        return w;
    }

    public string Get(string path) => Send(new HttpRequestMessage(HttpMethod.Get, new Uri(new Uri(Site), path)));

    // Clicks a button (by the end of its name), after setting the given controls (by the end of their names; a null value
    // leaves the field out) and choosing a file to upload (the file input's name, the file's name and its content).
    public string Post(string button, Dictionary<string, string> values = null, (string field, string name, string content)? upload = null) =>
        Submit(values, button, "", "", upload);

    // Calls a page method (POST <page>/<method>, JSON) in this session, as a page's script does; returns the answer.
    public string Call(string path, string json) =>
        http.PostAsync(new Uri(new Uri(Site), path), new StringContent(json, System.Text.Encoding.UTF8, "application/json")).Result
            .Content.ReadAsStringAsync().Result;

    // Raises a postback event: a LinkButton, a grid command ("u$0"), a list's AutoPostBack...
    public string Event(string target, string argument = "", Dictionary<string, string> values = null) => Submit(values, null, target, argument);

    // Clicks an ImageButton.
    public string Image(string button, Dictionary<string, string> values = null)
    {
        values = values == null ? new() : new(values);
        values[Name(button) + ".x"] = "1";
        values[Name(button) + ".y"] = "1";
        return Submit(values, null, "", "");
    }

    private string Submit(Dictionary<string, string> values, string button, string target, string argument,
        (string field, string name, string content)? upload = null)
    {
        var form = Fields();
        form["__EVENTTARGET"] = target.Contains('$') ? target : (target == "" ? "" : Name(target));
        form["__EVENTARGUMENT"] = argument;
        foreach (var kv in values ?? new())
        {
            var name = kv.Key.Contains('$') || kv.Key.StartsWith("__") ? kv.Key : Name(kv.Key);
            if (kv.Value == null) form.Remove(name); else form[name] = kv.Value;
        }
        if (button != null) form[Name(button)] = Value(button) ?? button;
        var action = WebUtility.HtmlDecode(Regex.Match(Html, "<form[^>]*action=\"([^\"]*)\"").Groups[1].Value);
        HttpContent content = new FormUrlEncodedContent(form);
        if (upload != null)
        {
            var multipart = new MultipartFormDataContent();
            foreach (var kv in form) multipart.Add(new StringContent(kv.Value), kv.Key);
            var file = new ByteArrayContent(System.Text.Encoding.UTF8.GetBytes(upload.Value.content));
            file.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")    // an empty name: no file chosen
                { Name = "\"" + Name(upload.Value.field) + "\"", FileName = "\"" + upload.Value.name + "\"" };
            multipart.Add(file);
            content = multipart;
        }
        return Send(new HttpRequestMessage(HttpMethod.Post, new Uri(Url, action)) { Content = content });
    }

    private string Send(HttpRequestMessage request)
    {
        var response = http.Send(request);
        var body = response.Content.ReadAsStringAsync().Result;
        Disposition = response.Content.Headers.TryGetValues("Content-Disposition", out var v) ? string.Join("", v) : "";
        Download = Disposition == "" ? null : body;
        if (Disposition != "") return body;
        Url = response.RequestMessage.RequestUri;
        Html = body;
        return Html;
    }

    // The form's fields as a browser would post them (unchecked boxes, buttons and disabled controls left out).
    public Dictionary<string, string> Fields()
    {
        var d = new Dictionary<string, string>();
        foreach (Match m in Regex.Matches(Html, "<input[^>]*>"))
        {
            string tag = m.Value, name = Attr(tag, "name"), type = Attr(tag, "type") ?? "text";
            if (name == null || type is "submit" or "image" or "button" or "file" || Regex.IsMatch(tag, "\\sdisabled")) continue;
            if (type is "checkbox" or "radio" && !tag.Contains("checked")) continue;
            d[name] = Attr(tag, "value") ?? (type is "checkbox" or "radio" ? "on" : "");
        }
        foreach (Match m in Regex.Matches(Html, "<select[^>]*name=\"([^\"]+)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
        {
            if (Regex.IsMatch(m.Value.Substring(0, m.Value.IndexOf('>')), "\\sdisabled")) continue;   // nor a disabled one
            var options = Regex.Matches(m.Groups[2].Value, "<option([^>]*)>");
            if (options.Count == 0) continue;           // a list with no options is not posted
            var chosen = options.FirstOrDefault(o => o.Value.Contains("selected")) ?? options[0];
            d[WebUtility.HtmlDecode(m.Groups[1].Value)] = Attr(chosen.Value, "value") ?? "";
        }
        foreach (Match m in Regex.Matches(Html, "<textarea[^>]*name=\"([^\"]+)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
            d[WebUtility.HtmlDecode(m.Groups[1].Value)] = WebUtility.HtmlDecode(m.Groups[2].Value);
        return d;
    }

    // The full name of the control whose name ends with $suffix (or is suffix).
    public string Name(string suffix)
    {
        foreach (Match m in Regex.Matches(Html, "name=\"([^\"]+)\""))
        {
            var n = WebUtility.HtmlDecode(m.Groups[1].Value);
            if (n == suffix || n.EndsWith("$" + suffix)) return n;
        }
        foreach (Match m in Regex.Matches(Html, "__doPostBack\\(&#39;([^&]+)&#39;"))
            if (m.Groups[1].Value.EndsWith("$" + suffix)) return m.Groups[1].Value;
        throw new KeyNotFoundException(suffix + " not on " + Url + ":\n" + Text);
    }

    // The value of the input named ...$suffix, or null.
    public string Value(string suffix)
    {
        foreach (Match m in Regex.Matches(Html, "<input[^>]*>"))
        {
            var n = Attr(m.Value, "name");
            if (n != null && (n == suffix || n.EndsWith("$" + suffix))) return Attr(m.Value, "value") ?? "";
        }
        return null;
    }

    private static string Attr(string tag, string name)
    {
        var m = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"");
        return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
    }

    // The page as text, white space folded.
    public string Text => Regex.Replace(WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(Html,
        "<(script|style)[^>]*>.*?</\\1>", " ", RegexOptions.Singleline), "<[^>]+>", " ")), "\\s+", " ");
}

public static class Db
{
    public const string Live = "Host=127.0.0.1;Port=5433;Database=reconss;Username=reconss;Password=reconss";
    public const string Archive = "Host=127.0.0.1;Port=5433;Database=reconss_archive;Username=reconss;Password=reconss";

    public static object Scalar(string sql, string conn = Live)
    {
        using var c = new NpgsqlConnection(conn);
        c.Open();
        using var cmd = new NpgsqlCommand(sql, c);
        return cmd.ExecuteScalar();
    }

    public static int Exec(string sql, string conn = Live)
    {
        using var c = new NpgsqlConnection(conn);
        c.Open();
        using var cmd = new NpgsqlCommand(sql, c);
        return cmd.ExecuteNonQuery();
    }
}
