// Stands in for WooCommerceNET.Base: the shared endpoint code (get, list, add, update, delete on a REST path).
namespace WooCommerceNET.Base;

// An endpoint on a top-level path, e.g. "products".
public class WCItem<T>
{
    protected readonly RestAPI API;
    private readonly string _path;

    public WCItem(RestAPI api, string path)
    {
        API = api;
        _path = path;
    }

    protected string Url(int? id = null) => API.Url + _path + (id == null ? "" : "/" + id);

    /// <summary>
    /// This stub's Get takes only the id, whereas the WooCommerceNET Get also accepts an optional
    /// dictionary of query parameters.
    /// </summary>
    public Task<T> Get(int id) => API.Send<T>(HttpMethod.Get, Url(id));

    public Task<List<T>> GetAll(Dictionary<string, string>? parms = null) =>
        API.Send<List<T>>(HttpMethod.Get, RestAPI.Query(Url(), parms));

    public Task<T> Add(T item) => API.Send<T>(HttpMethod.Post, Url(), item);

    public Task<T> Update(int id, T item) => API.Send<T>(HttpMethod.Put, Url(id), item);

    public Task<T> Delete(int id, bool force = false) =>
        API.Send<T>(HttpMethod.Delete, Url(id) + (force ? "?force=true" : ""));
}

// An endpoint under a parent item, e.g. "products/{0}/variations" with {0} the product id.
public class WCSubItem<T>
{
    protected readonly RestAPI API;
    private readonly string _path;

    public WCSubItem(RestAPI api, string path)
    {
        API = api;
        _path = path;
    }

    protected string Url(int? parentId, int? id = null) =>
        API.Url + string.Format(_path, parentId) + (id == null ? "" : "/" + id);

    public Task<T> Get(int id, int parentId) => API.Send<T>(HttpMethod.Get, Url(parentId, id));

    public Task<List<T>> GetAll(int? parentId, Dictionary<string, string>? parms = null) =>
        API.Send<List<T>>(HttpMethod.Get, RestAPI.Query(Url(parentId), parms));

    public Task<T> Add(T item, int parentId) => API.Send<T>(HttpMethod.Post, Url(parentId), item);

    public Task<T> Update(int id, T item, int parentId) => API.Send<T>(HttpMethod.Put, Url(parentId, id), item);

    public Task<T> Delete(int id, int parentId, bool force = false) =>
        API.Send<T>(HttpMethod.Delete, Url(parentId, id) + (force ? "?force=true" : ""));
}
