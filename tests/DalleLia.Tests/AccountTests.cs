/*
 * Checks sign-in against the running app over HTTP. A client that has not signed in is redirected
 * to LogOn. The right password gives a cookie that opens User/PhoneTypes. A wrong one gives an
 * error and no cookie. Each sign-in raises the user's login count.
 */
using System.Net;
using System.Xml.Linq;
using Xunit;

namespace DalleLia.Tests;

public class AccountTests
{
    [Fact]
    public async Task Signing_in_sets_the_cookie_that_opens_authorized_actions()
    {
        var client = new Client();
        var refused = await client.Get("/User/PhoneTypes");
        // A Found (302) to /Account/LogOn is how the app refuses an action before sign-in. The
        // client does not follow redirects, so the test sees the 302 itself.
        Assert.Equal(HttpStatusCode.Found, refused.StatusCode);
        Assert.StartsWith("/Account/LogOn", refused.Headers.Location!.OriginalString);

        var result = await client.Post("/Account/LogOn", ("Username", "tester"), ("Password", "tester-password"));
        Assert.Equal("tester", Client.Data(result).GetString());
        Assert.True(client.HasAuthCookie);
        Assert.Contains("<PhoneType>", await client.GetText("/User/PhoneTypes"));
    }

    [Fact]
    public async Task A_wrong_password_is_refused_and_sets_no_cookie()
    {
        var client = new Client();
        var result = await client.Post("/Account/LogOn", ("Username", "tester"), ("Password", "wrong"));
        Assert.Equal("Wrong username or password.", Client.Error(result));
        Assert.False(client.HasAuthCookie);
        Assert.Equal(HttpStatusCode.Found, (await client.Get("/User/PhoneTypes")).StatusCode);
    }

    [Fact]
    public async Task Each_sign_in_is_recorded_on_the_user()
    {
        var client = await Client.Tester();
        var before = await Tester(client);
        // A second, separate sign-in as tester. The first client then reads the list again and
        // expects NumberOfLogin to be one higher.
        await Client.Tester();
        var after = await Tester(client);
        Assert.Equal(int.Parse(before.Element("NumberOfLogin")!.Value) + 1, int.Parse(after.Element("NumberOfLogin")!.Value));
        Assert.NotNull(after.Element("LastLogin"));
    }

    static async Task<XElement> Tester(Client client) =>
        (await client.GetXml("/User/List?limit=1000&page=1")).Descendants("User").Single(u => u.Element("Username")!.Value == "tester");
}
