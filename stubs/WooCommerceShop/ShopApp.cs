// Stands in for the WooCommerce shop (WordPress with the WooCommerce plug-in): the REST routes the
// WooCommerceNET client calls, over an in-memory store; on stop it prints what it holds as JSON.
using System.Net.Http.Headers;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Text.Json.Nodes;

namespace WooCommerceShop;

public static class ShopApp
{
    // Builds the shop; args as for any ASP.NET Core app, e.g. --urls http://127.0.0.1:5080
    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        var app = builder.Build();
        var shop = new Shop();
        const string wc = "/wp-json/wc/v3/";

        shop.MapCrud(app, wc + "products", shop.Products, null, true);
        shop.MapCrud(app, wc + "products/{pid:int}/variations", shop.Variations, shop.Products, true);
        // Attribute slugs are stored and answered just as sent, whereas WooCommerce answers an
        // attribute's slug with a pa_ prefix.
        shop.MapCrud(app, wc + "products/attributes", shop.Attributes, null, false);
        shop.MapCrud(app, wc + "products/attributes/{pid:int}/terms", shop.Terms, shop.Attributes, true);
        shop.MapCrud(app, wc + "products/categories", shop.Categories, null, true);
        app.MapGet(wc + "taxes/classes", (HttpRequest c) => Results.Json(Page(shop.TaxClasses, c)));
        app.MapPost("/wp-json/wp/v2/media", (HttpRequest c) => shop.Upload(c));
        app.MapDelete("/wp-json/wp/v2/media/{id:int}", (int id) => shop.DeleteMedia(id));

        app.Lifetime.ApplicationStopping.Register(() => Console.WriteLine(shop.Dump()));
        return app;
    }

    internal static IResult NotFound(string message) =>
        Results.Json(new { code = "rest_invalid_id", message }, statusCode: 404);

    // One page of a list: query page (default 1) and per_page (default 10).
    internal static JsonArray Page(IEnumerable<JsonObject> items, HttpRequest c)
    {
        int page = int.TryParse(c.Query["page"], out var p) && p > 0 ? p : 1;
        int perPage = int.TryParse(c.Query["per_page"], out var pp) && pp > 0 ? pp : 10;
        // This stub sends no X-WP-Total or X-WP-TotalPages headers and puts no upper bound on
        // per_page. The WordPress REST API sends both headers and rejects a per_page above 100.
        return new JsonArray(items.Skip((page - 1) * perPage).Take(perPage).Select(i => (JsonNode)i.DeepClone()).ToArray());
    }
}

// The items of one kind; each row knows its parent (0 for top-level items). Ids from 1 up, from a
// counter that kinds may share: products, variations and media are all WordPress posts.
internal class Table(int[] counter)
{
    public readonly SortedDictionary<int, (int Parent, JsonObject Data)> Rows = new();
    public Table() : this(new int[1]) { }

    public JsonObject Add(int parent, JsonObject data)
    {
        int id = ++counter[0];
        var row = new JsonObject { ["id"] = id };
        foreach (var (key, value) in data)
            if (key != "id") row[key] = value?.DeepClone();
        Rows[id] = (parent, row);
        return row;
    }

    public JsonObject? Find(int parent, int id) =>
        Rows.TryGetValue(id, out var row) && row.Parent == parent ? row.Data : null;

    public IEnumerable<JsonObject> All(int parent) =>
        Rows.Values.Where(r => r.Parent == parent).Select(r => r.Data);
}

internal class Shop
{
    public readonly Table Products, Variations, Media, Attributes = new(), Terms = new(), Categories = new();
    private readonly Dictionary<int, byte[]> _mediaBytes = new();
    public readonly List<JsonObject> TaxClasses = new()
    {
        new JsonObject { ["slug"] = "standard", ["name"] = "Standard" },
        new JsonObject { ["slug"] = "reduced-rate", ["name"] = "Reduced rate" },
        new JsonObject { ["slug"] = "zero-rate", ["name"] = "Zero rate" }
    };
    private readonly object _lock = new();

    public Shop()
    {
        var posts = new int[1];
        (Products, Variations, Media) = (new(posts), new(posts), new(posts));
    }

    // List, add, get, update (merge) and delete on path; items under a parent when parents is given.
    public void MapCrud(WebApplication app, string path, Table table, Table? parents, bool paged)
    {
        int Parent(HttpRequest c) => c.RouteValues["pid"] is string s ? int.Parse(s) : 0;
        bool ParentMissing(HttpRequest c) => parents != null && parents.Find(0, Parent(c)) == null;

        app.MapGet(path, (HttpRequest c) =>
        {
            lock (_lock)
            {
                if (ParentMissing(c)) return ShopApp.NotFound("Invalid parent ID.");
                var all = table.All(Parent(c));
                return Results.Json(paged ? ShopApp.Page(all, c) : new JsonArray(all.Select(i => (JsonNode)i.DeepClone()).ToArray()));
            }
        });
        app.MapPost(path, async (HttpRequest c) =>
        {
            var body = await Body(c);
            if (body == null) return Results.Json(new { code = "rest_invalid_json", message = "Body must be a JSON object." }, statusCode: 400);
            // As WordPress does, an item sent with no slug gets one from its name.
            if (body["slug"] == null && body["name"] is JsonValue name)
                body["slug"] = Regex.Replace(name.ToString().ToLowerInvariant(), @"[^\p{L}\p{Nd}]+", "-").Trim('-');
            lock (_lock)
            {
                if (ParentMissing(c)) return ShopApp.NotFound("Invalid parent ID.");
                // No name is checked against existing items here, unlike WordPress, which refuses
                // a second term with the same name under the same parent.
                var item = table.Add(Parent(c), body);
                FillLinks(item);
                return Results.Json(item.DeepClone(), statusCode: 201);
            }
        });
        app.MapGet(path + "/{id:int}", (HttpRequest c, int id) =>
        {
            lock (_lock)
            {
                var item = table.Find(Parent(c), id);
                return item == null ? ShopApp.NotFound($"Invalid ID {id}.") : Results.Json(item.DeepClone());
            }
        });
        app.MapMethods(path + "/{id:int}", new[] { "PUT", "POST", "PATCH" }, async (HttpRequest c, int id) =>
        {
            var body = await Body(c);
            if (body == null) return Results.Json(new { code = "rest_invalid_json", message = "Body must be a JSON object." }, statusCode: 400);
            lock (_lock)
            {
                var item = table.Find(Parent(c), id);
                if (item == null) return ShopApp.NotFound($"Invalid ID {id}.");
                foreach (var (key, value) in body)
                    if (key != "id") item[key] = value?.DeepClone();
                FillLinks(item);
                return Results.Json(item.DeepClone());
            }
        });
        // Rows go at once whatever the force argument says. WooCommerce instead trashes a product
        // deleted without force=true and refuses such a delete for categories and terms.
        app.MapDelete(path + "/{id:int}", (HttpRequest c, int id) =>
        {
            lock (_lock)
            {
                var item = table.Find(Parent(c), id);
                if (item == null) return ShopApp.NotFound($"Invalid ID {id}.");
                table.Rows.Remove(id);
                // The items under it (variations of a product, terms of an attribute) go with it.
                var children = table == Products ? Variations : table == Attributes ? Terms : null;
                foreach (var child in children?.Rows.Where(r => r.Value.Parent == id).Select(r => r.Key).ToList() ?? new())
                    children!.Rows.Remove(child);
                return Results.Json(item.DeepClone());
            }
        });
    }

    private static async Task<JsonObject?> Body(HttpRequest c)
    {
        try { return await JsonNode.ParseAsync(c.Body) as JsonObject; }
        catch (JsonException) { return null; }
    }

    // Images that name a media id get its src and name, categories their name and slug, as the shop answers them.
    private void FillLinks(JsonObject item)
    {
        foreach (var line in (item["categories"] as JsonArray)?.OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>())
        {
            var category = line["id"] is JsonValue c && c.TryGetValue(out int cid) ? Categories.Find(0, cid) : null;
            if (category == null) continue;
            line["name"] ??= category["name"]?.DeepClone();
            line["slug"] ??= category["slug"]?.DeepClone();
        }
        var images = (item["images"] as JsonArray)?.OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>();
        if (item["image"] is JsonObject image) images = images.Append(image);
        // Only images naming an existing media id are filled. WooCommerce downloads an image given
        // only by src into the media library, but this stub leaves such an entry as sent and
        // creates no media.
        foreach (var img in images)
        {
            var media = img["id"] is JsonValue v && v.TryGetValue(out long id) && id <= int.MaxValue ? Media.Find(0, (int)id) : null;
            if (media == null) continue;
            img["src"] ??= media["source_url"]?.DeepClone();
            img["name"] ??= media["title"]?.DeepClone();
        }
    }

    // POST media: the body is the file, Content-Disposition names it; slug, title, alt_text from the query.
    public async Task<IResult> Upload(HttpRequest c)
    {
        var disposition = ContentDispositionHeaderValue.TryParse(c.Headers.ContentDisposition.ToString(), out var d) ? d : null;
        // As WordPress does, blanks in the file name become '-'.
        var fileName = Regex.Replace(Path.GetFileName((disposition?.FileNameStar ?? disposition?.FileName ?? "").Trim('"')), @"\s+", "-");
        if (fileName == "") return Results.Json(new { code = "rest_upload_no_content_disposition", message = "No Content-Disposition supplied." }, statusCode: 400);
        using var bytes = new MemoryStream();
        await c.Body.CopyToAsync(bytes);
        var q = c.Query;
        lock (_lock)
        {
            // As WordPress does, a name already in use gets a -1, -2, ... suffix.
            var stem = Path.GetFileNameWithoutExtension(fileName);
            var ext = Path.GetExtension(fileName);
            var used = Media.All(0).Select(m => (string?)m["file"]).ToHashSet();
            for (int n = 1; used.Contains(fileName); n++) fileName = $"{stem}-{n}{ext}";
            var slugs = Media.All(0).Select(m => (string?)m["slug"]).ToHashSet();
            var slug = string.IsNullOrEmpty(q["slug"]) ? Path.GetFileNameWithoutExtension(fileName).ToLowerInvariant() : q["slug"].ToString();
            var baseSlug = slug;
            for (int n = 2; slugs.Contains(slug); n++) slug = $"{baseSlug}-{n}";
            var url = $"{c.Scheme}://{c.Host}/wp-content/uploads/{fileName}";
            var media = Media.Add(0, new JsonObject
            {
                ["slug"] = slug,
                ["title"] = string.IsNullOrEmpty(q["title"]) ? stem : q["title"].ToString(),
                ["alt_text"] = q["alt_text"].ToString(),
                ["file"] = fileName,
                ["source_url"] = url,
                ["guid"] = new JsonObject { ["rendered"] = url }
            });
            _mediaBytes[(int)media["id"]!] = bytes.ToArray();
            return Results.Json(media.DeepClone(), statusCode: 201);
        }
    }

    /// <summary>
    /// The force query is not read: WordPress refuses to delete media without force=true, as
    /// attachments cannot be trashed, while this stub always deletes.
    /// </summary>
    public IResult DeleteMedia(int id)
    {
        lock (_lock)
        {
            var media = Media.Find(0, id);
            if (media == null) return ShopApp.NotFound($"Invalid post ID {id}.");
            Media.Rows.Remove(id);
            _mediaBytes.Remove(id);
            return Results.Json(new JsonObject { ["deleted"] = true, ["previous"] = media.DeepClone() });
        }
    }

    // Everything the shop holds: products with their variations, categories, attributes with their terms, media.
    public string Dump()
    {
        lock (_lock)
        {
            JsonArray List(Table t, Func<JsonObject, JsonObject>? extend = null) =>
                new(t.All(0).Select(i => (JsonNode)(extend ?? (x => x))((JsonObject)i.DeepClone())).ToArray());
            JsonArray Children(Table t, JsonObject parent) =>
                new(t.All((int)parent["id"]!).Select(i => (JsonNode)i.DeepClone()).ToArray());
            var dump = new JsonObject
            {
                ["products"] = List(Products, p => { p["variations"] = Children(Variations, p); return p; }),
                ["categories"] = List(Categories),
                ["attributes"] = List(Attributes, a => { a["terms"] = Children(Terms, a); return a; }),
                ["media"] = List(Media, m => { m["bytes"] = _mediaBytes[(int)m["id"]!].Length; return m; })
            };
            return dump.ToJsonString(new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
        }
    }
}
