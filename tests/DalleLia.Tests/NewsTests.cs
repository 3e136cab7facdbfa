/*
 * Checks news through the running app as tester. Save creates and updates items, List pages all of
 * them, the News page shows only the published ones, and GetNewsItem reads one back.
 */
using Xunit;

namespace DalleLia.Tests;

public class NewsTests
{
    [Fact]
    public async Task Saved_news_are_listed_and_the_published_ones_shown_on_the_page()
    {
        var client = await Client.Tester();
        // A fresh Guid tag keeps this run's titles apart from news left by earlier runs in the
        // same database.
        var tag = Guid.NewGuid().ToString("N");
        // A checkbox field posted as on marks the item Published. The draft below omits the field,
        // so it is saved unpublished.
        var published = Client.Data(await client.Post("/News/Save", ("Title", "P" + tag), ("Content", "text"), ("Published", "on")));
        Assert.Equal("tester", published.GetProperty("CreatedBy").GetString());
        Client.Data(await client.Post("/News/Save", ("Title", "D" + tag), ("Content", "text")));

        var titles = (await client.GetXml("/News/List?limit=1000&page=1")).Descendants("Title").Select(t => t.Value).ToList();
        Assert.Contains("P" + tag, titles);
        Assert.Contains("D" + tag, titles);
        var page = await client.GetXml("/News/List?limit=1&page=2");
        Assert.Single(page.Descendants("NewsItem"));
        // With limit 1 each page holds one item, so TotalPages equals TotalItems. For example, 7
        // items give 7 pages, and page 2 exists because two items were just saved.
        Assert.Equal(page.Element("TotalItems")!.Value, page.Element("TotalPages")!.Value);

        var html = await client.GetText("/News?limit=1000");
        Assert.Contains("Tess Tester", html);
        Assert.Contains("P" + tag, html);
        Assert.DoesNotContain("D" + tag, html);

        var item = Client.Data(await client.GetJson("/News/GetNewsItem/" + published.GetProperty("Id").GetInt32()));
        Assert.Equal("P" + tag, item.GetProperty("Title").GetString());
    }

    [Fact]
    public async Task Saving_with_an_id_updates_that_news_and_an_unknown_id_is_an_error()
    {
        var client = await Client.Tester();
        var id = Client.Data(await client.Post("/News/Save", ("Title", "old"))).GetProperty("Id").GetInt32();
        Client.Data(await client.Post("/News/Save", ("Id", id.ToString()), ("Title", "new"), ("Published", "on")));

        var item = Client.Data(await client.GetJson("/News/GetNewsItem/" + id));
        Assert.Equal("new", item.GetProperty("Title").GetString());
        Assert.True(item.GetProperty("Published").GetBoolean());
        // An Id with no matching row makes Save fail with this message instead of inserting a new
        // item.
        Assert.Equal("News does not exists.", Client.Error(await client.Post("/News/Save", ("Id", "999999"), ("Title", "x"))));
    }
}
