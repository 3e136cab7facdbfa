/*
 * Drives the running app over HTTP for the tests. Each Client keeps its own cookie jar, so a
 * sign-in carries over to that client's later calls. Posts send form fields and parse JSON answers
 * shaped as Success plus Data. Rows reads the app's MySQL database directly. Tests run one at a
 * time because they share one app and one database.
 */
using System.Net;
using System.Text.Json;
using System.Xml.Linq;
using MySqlConnector;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DalleLia.Tests;

/// <summary>
/// A client of the running app as a browser is one: it keeps its cookies and follows no redirect.
/// </summary>
public class Client
{
    /// <summary>
    /// DALLELIA_URL picks the app to test, and without it the local default below is used.
    /// </summary>
    static readonly Uri Url = new(Environment.GetEnvironmentVariable("DALLELIA_URL") ?? "http://127.0.0.1:8080");
    readonly CookieContainer cookies = new();
    readonly HttpClient http;

    public Client()
    {
        // AllowAutoRedirect is off so tests can assert the 302 that refuses a signed-out request
        // instead of landing on the logon page.
        http = new HttpClient(new HttpClientHandler { CookieContainer = cookies, AllowAutoRedirect = false }) { BaseAddress = Url };
    }

    /// <summary>The user that run.sh seeds.</summary>
    public static Task<Client> Tester() => SignedIn("tester", "tester-password");

    public static async Task<Client> SignedIn(string username, string password)
    {
        var client = new Client();
        Assert.True((await client.Post("/Account/LogOn", ("Username", username), ("Password", password))).GetProperty("Success").GetBoolean());
        return client;
    }

    /// <summary>Adds a user through User/Settings and signs in as that user.</summary>
    public async Task<(Client Client, int Id, string Username)> NewUser()
    {
        // Ten hex characters of a new Guid keep the username unique on each call, so reruns
        // against the same database do not clash.
        var username = "u" + Guid.NewGuid().ToString("N")[..10];
        // The post carries this client's cookie, so it runs as whoever this client signed in as.
        // The new user gets RoleId 2 and the password pw.
        var saved = await Post("/User/Settings", ("Username", username), ("RoleId", "2"), ("NewPassword", "pw"), ("PasswordConfirm", "pw"), ("Firstname", "New"));
        return (await SignedIn(username, "pw"), Data(saved).GetProperty("Id").GetInt32(), username);
    }

    /// <summary>
    /// Authentication cookies are found by a name that contains AUTH, not by an exact name.
    /// </summary>
    public bool HasAuthCookie => cookies.GetCookies(Url).Any(c => c.Name.Contains("AUTH"));

    public Task<HttpResponseMessage> Get(string path) => http.GetAsync(path);

    public async Task<string> GetText(string path)
    {
        var response = await Get(path);
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return await response.Content.ReadAsStringAsync();
    }

    public async Task<XElement> GetXml(string path) => XElement.Parse(await GetText(path));

    public async Task<JsonElement> GetJson(string path) => JsonDocument.Parse(await GetText(path)).RootElement;

    public Task<JsonElement> Post(string path, params (string Name, string Value)[] fields) =>
        Send(path, new FormUrlEncodedContent(fields.Select(f => KeyValuePair.Create(f.Name, f.Value))));

    public async Task<JsonElement> Send(string path, HttpContent content)
    {
        var response = await http.PostAsync(path, content);
        // Every POST must answer 200, and the app reports failure inside the JSON with Success
        // false, as Error expects.
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
    }

    /// <summary>Data of a Success answer.</summary>
    public static JsonElement Data(JsonElement result)
    {
        Assert.True(result.GetProperty("Success").GetBoolean(), result.ToString());
        return result.GetProperty("Data");
    }

    /// <summary>Message of an Error answer.</summary>
    public static string? Error(JsonElement result)
    {
        Assert.False(result.GetProperty("Success").GetBoolean());
        return result.GetProperty("Data").GetProperty("Message").GetString();
    }

    /// <summary>The rows that a query reads from the app's database, for what no action shows.</summary>
    public static List<Dictionary<string, object>> Rows(string sql, params object[] args)
    {
        using var connection = new MySqlConnection(Environment.GetEnvironmentVariable("DALLELIA_DB"));
        connection.Open();
        using var command = new MySqlCommand(sql, connection);
        for (var i = 0; i < args.Length; i++)
            command.Parameters.AddWithValue("@" + i, args[i]);
        using var reader = command.ExecuteReader();
        var rows = new List<Dictionary<string, object>>();
        while (reader.Read())
            rows.Add(Enumerable.Range(0, reader.FieldCount).ToDictionary(reader.GetName, reader.GetValue));
        return rows;
    }
}
