// Stands in for WooCommerceNET.RestAPI: the shop's REST address, the credentials and the JSON-over-HTTP calls.
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace WooCommerceNET;

public class RestAPI
{
    private static readonly HttpClient Http = new();

    internal static readonly JsonSerializerOptions Json = new()
    {
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
        NumberHandling = JsonNumberHandling.AllowReadingFromString
    };

    private readonly AuthenticationHeaderValue _auth;

    // WooCommerce REST base, e.g. http://host/wp-json/wc/v3/
    internal string Url { get; }

    // WordPress REST base, e.g. http://host/wp-json/wp/v2/
    internal string WpUrl { get; }

    public RestAPI(string url, string key, string secret)
    {
        Url = url.EndsWith('/') ? url : url + "/";
        WpUrl = Url.Replace("wc/v3", "wp/v2");
        _auth = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(key + ":" + secret)));
    }

    internal static string Query(string url, Dictionary<string, string>? parms) =>
        parms == null || parms.Count == 0 ? url
            : url + "?" + string.Join("&", parms.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));

    // Sends body as JSON (when given) and reads the answer as T.
    internal Task<T> Send<T>(HttpMethod method, string url, object? body = null) =>
        Send<T>(method, url, body == null ? null : JsonContent(body));

    internal static HttpContent JsonContent(object body) =>
        new StringContent(JsonSerializer.Serialize(body, body.GetType(), Json), Encoding.UTF8, "application/json");

    // A non-2xx answer is thrown with the shop's message (its JSON "message" field, or the body).
    internal async Task<T> Send<T>(HttpMethod method, string url, HttpContent? content)
    {
        using var request = new HttpRequestMessage(method, url) { Content = content };
        request.Headers.Authorization = _auth;
        using var response = await Http.SendAsync(request);
        var text = await response.Content.ReadAsStringAsync();
        if (!response.IsSuccessStatusCode)
        {
            string message = text;
            try { message = JsonNode.Parse(text)?["message"]?.GetValue<string>() ?? text; } catch (Exception) { }
            throw new HttpRequestException($"{method} {url}: {(int)response.StatusCode} {message}", null, response.StatusCode);
        }
        return JsonSerializer.Deserialize<T>(text, Json)!;
    }
}
