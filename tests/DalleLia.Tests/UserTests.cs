/*
 * Exercises the user endpoints over HTTP: phone types, roles and paged user lists, creating users
 * with a role and stored password, updating settings, refusing bad input and saving departments.
 * Tests act through the tester client or through a new user's own client from NewUser. They check
 * the JSON or XML replies and, where needed, read the users and userroles tables directly.
 */
using Xunit;

namespace DalleLia.Tests;

public class UserTests
{
    [Fact]
    public async Task Phone_types_roles_and_users_are_listed()
    {
        var client = await Client.Tester();
        Assert.Equal(new[] { "Work", "Mobile", "Home" }, (await client.GetXml("/User/PhoneTypes")).Descendants("Name").Select(n => n.Value));
        Assert.Contains("Administrator", (await client.GetXml("/User/ListRoles")).Descendants("Name").Select(n => n.Value));
        // One more user guarantees a second page at limit 1, since the tester and this user both
        // exist.
        await client.NewUser();
        var page = await client.GetXml("/User/List?limit=1&page=2");
        Assert.Single(page.Descendants("User"));
        Assert.True(int.Parse(page.Element("TotalItems")!.Value) >= 2);
    }

    [Fact]
    public async Task A_new_user_gets_a_hashed_password_and_the_role_and_can_be_updated()
    {
        var tester = await Client.Tester();
        var (user, id, username) = await tester.NewUser();
        // The new user must have exactly one role row, with role id 2.
        Assert.Equal(2, Assert.Single(Client.Rows("select RoleId from userroles where UserId=@0", id))["RoleId"]);
        // The stored password differs from the plain "pw" that new users sign in with.
        Assert.NotEqual("pw", Client.Rows("select Password from users where Id=@0", id)[0]["Password"]);

        // Only a few fields are posted with the id; PhoneType1 is sent as text "2" and is expected
        // stored as the integer 2.
        var updated = Client.Data(await tester.Post("/User/Settings", ("Id", id.ToString()), ("Firstname", "Renamed"), ("City", "Oslo"), ("PhoneType1", "2")));
        // The reply carries an empty password rather than the stored value, and so does the later
        // read.
        Assert.Equal("", updated.GetProperty("Password").GetString());
        var saved = Client.Data(await tester.GetJson("/User/Settings/" + id));
        Assert.Equal(("Renamed", ""), (saved.GetProperty("Firstname").GetString(), saved.GetProperty("Password").GetString()));
        var row = Client.Rows("select City, PhoneType1 from users where Id=@0", id)[0];
        Assert.Equal(("Oslo", 2), ((string)row["City"], (int)row["PhoneType1"]));
        // Without an id in the path, the user's own client reads its own record.
        Assert.Equal(username, Client.Data(await user.GetJson("/User/Settings")).GetProperty("Username").GetString());
    }

    [Fact]
    public async Task A_user_changes_only_its_own_settings()
    {
        var tester = await Client.Tester();
        var (user, id, _) = await tester.NewUser();
        var (_, otherId, otherName) = await tester.NewUser();
        Client.Data(await user.Post("/User/Settings", ("Id", id.ToString()), ("Firstname", "Self")));
        // Changing another user's password is refused.
        Assert.Equal("You can only change your own settings.",
            Client.Error(await user.Post("/User/Settings", ("Id", otherId.ToString()), ("NewPassword", "x"), ("PasswordConfirm", "x"))));
        // The other user still signs in with the original password, so the refused request changed
        // nothing.
        await Client.SignedIn(otherName, "pw");
    }

    /// <summary>
    /// A null username is replaced by a fresh unique one; the rows cover a blank name, a duplicate
    /// of the existing tester, a missing role, a mismatched confirmation and a non-numeric phone
    /// type.
    /// </summary>
    [Theory]
    [InlineData("", "2", "pw", "pw", "", "Username cannot be blank!")]
    [InlineData("tester", "2", "pw", "pw", "", "A user with tester does already exists.")]
    [InlineData(null, "", "pw", "pw", "", "Need to set role for the user.")]
    [InlineData(null, "2", "pw", "other", "", "Passwords does not match.")]
    [InlineData(null, "2", "pw", "pw", "two", "Is not a number")]
    public async Task Settings_refuses_bad_input(string? username, string roleId, string password, string confirm, string phoneType, string message)
    {
        var client = await Client.Tester();
        // The fresh name is "u" plus the first ten hex digits of a new GUID, so reruns do not
        // collide.
        username ??= "u" + Guid.NewGuid().ToString("N")[..10];
        var result = await client.Post("/User/Settings", ("Username", username),
            ("RoleId", roleId), ("NewPassword", password), ("PasswordConfirm", confirm), ("PhoneType1", phoneType));
        Assert.Equal(message, Client.Error(result));
        // Only the pre-existing tester row may match; in every other case a refused request must
        // leave no user with that name.
        Assert.Equal(username == "tester" ? 1 : 0, Client.Rows("select Id from users where Username=@0", username).Count);
    }

    [Fact]
    public async Task Departments_are_saved_updated_and_listed()
    {
        var client = await Client.Tester();
        // A department without Responsible is refused.
        Assert.Equal("Need to set responsible for the department.", Client.Error(await client.Post("/User/SaveDepartment", ("Name", "Nobody's"))));
        var id = Client.Data(await client.Post("/User/SaveDepartment", ("Name", "Sales"), ("Responsible", "1"))).GetProperty("Id").GetInt32();
        // A second department ensures more than one exists for the paged list.
        Client.Data(await client.Post("/User/SaveDepartment", ("Name", "Support"), ("Responsible", "1")));
        // A unique name lets the Contains check find this run's update and not a leftover from an
        // earlier run.
        var name = "Sales " + Guid.NewGuid().ToString("N");
        // Posting with the id updates the first department in place.
        Client.Data(await client.Post("/User/SaveDepartment", ("Id", id.ToString()), ("Name", name), ("Responsible", "1")));

        Assert.Equal(name, Client.Data(await client.GetJson("/User/GetDepartment/" + id)).GetProperty("Name").GetString());
        Assert.Contains(name, (await client.GetXml("/User/Departments")).Descendants("Name").Select(n => n.Value));
        var page = await client.GetXml("/User/DepartmentsList?limit=1&page=1");
        Assert.Single(page.Descendants("Department"));
        // With one department per page, the page count must equal the item count.
        Assert.Equal(page.Element("TotalItems")!.Value, page.Element("TotalPages")!.Value);
    }
}
