// Stands in for WooCommerceNET's WordPress v2 client: WPObject with its Media endpoint and the Media model.
using System.Net.Http.Headers;
using System.Text.Json.Serialization;
using WooCommerceNET;

namespace WooCommerce.NET.WordPress.v2;

public class WPObject
{
    public WPObject(RestAPI api)
    {
        Media = new MediaEndpoint(api);
    }

    public MediaEndpoint Media { get; }
}

// The WordPress media library: upload a file, delete an item.
public class MediaEndpoint
{
    private readonly RestAPI _api;

    public MediaEndpoint(RestAPI api)
    {
        _api = api;
    }

    // Uploads the file at path under its own name, with the media's slug, title and alt text.
    public Task<Media> Add(Media media, string path) => Upload(Path.GetFileName(path), path, media);

    // Uploads the file at path under the given file name.
    public Task<Media> Add(string name, string path) => Upload(name, path, null);

    // Uploads the file at path under its own name.
    public Task<Media> Create(string path) => Upload(Path.GetFileName(path), path, null);

    public Task Delete(int id, bool force = false) =>
        _api.Send<Media>(HttpMethod.Delete, _api.WpUrl + "media/" + id + (force ? "?force=true" : ""));

    // POST {wp}/media with the bytes as body; slug, title and alt_text go along as query parameters.
    private async Task<Media> Upload(string fileName, string path, Media? media)
    {
        var parms = new Dictionary<string, string>();
        if (media?.slug != null) parms["slug"] = media.slug;
        if (media?.title != null) parms["title"] = media.title;
        if (media?.alt_text != null) parms["alt_text"] = media.alt_text;
        var content = new ByteArrayContent(await File.ReadAllBytesAsync(path));
        content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
        content.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment") { FileName = fileName };
        return await _api.Send<Media>(HttpMethod.Post, RestAPI.Query(_api.WpUrl + "media", parms), content);
    }
}

public class Media
{
    public int? id { get; set; }
    public string? slug { get; set; }
    public string? title { get; set; }
    public string? alt_text { get; set; }
    public string? source_url { get; set; }
    public MediaGuid? guid { get; set; }
}

public class MediaGuid
{
    [JsonPropertyName("rendered")]
    public string? Rendered { get; set; }
}
