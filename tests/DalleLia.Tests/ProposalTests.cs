/*
 * Exercises the proposal endpoints over HTTP, checking the JSON replies, the stored rows queried
 * by SQL and the XML listings. Each test creates its own user through the tester client, so the
 * counts it sees cover only that user's proposals. In these tests a saved draft comes back with
 * deviation type 1 and a submitted one with type 2. The list, paging and tree endpoints are then
 * checked by proposal type.
 */
using System.Net.Http.Headers;
using System.Xml.Linq;
using Xunit;

namespace DalleLia.Tests;

public class ProposalTests
{
    [Fact]
    public async Task A_draft_is_saved_for_the_user_with_its_file()
    {
        // Only the tester client creates the user; the returned client acts as that user, so the
        // single listed draft below cannot be another test's draft.
        var (client, userId, _) = await (await Client.Tester()).NewUser();
        var file = new ByteArrayContent(new byte[] { 1, 2, 3, 4, 5 });
        file.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
        // The form field MySolution is expected back as Solution, so the check covers the field
        // mapping and not just an echo.
        var form = new MultipartFormDataContent
        {
            { new StringContent("Broken door"), "Subject" },
            { new StringContent("Mend it"), "MySolution" },
            { file, "files", "report.bin" }
        };
        var draft = Client.Data(await client.Send("/Proposal/SaveDraft", form));
        Assert.Equal(1, draft.GetProperty("DeviationType").GetInt32());
        Assert.Equal("Mend it", draft.GetProperty("Solution").GetString());
        var id = draft.GetProperty("Id").GetInt32();

        // The upload is found by the new deviation's id; "report.bin" is expected split into name
        // "report" and extension ".bin", with size 5 matching the five bytes sent.
        var stored = Assert.Single(Client.Rows("select * from uploadedfiles where DeviationId=@0", id));
        Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, stored["FileContent"]);
        Assert.Equal(("report", ".bin", "application/octet-stream", 5),
            (stored["Filename"], stored["FileExtension"], stored["FileContentType"], stored["Filesize"]));

        var listed = Assert.Single((await client.GetXml("/Proposal/List?limit=10&page=1&proposaltype=Draft")).Descendants("DeviationsView"));
        Assert.Equal((id.ToString(), userId.ToString(), "Draft"),
            (listed.Element("Id")!.Value, listed.Element("UserId")!.Value, listed.Element("CurrentState")!.Value));
    }

    [Fact]
    public async Task Submitting_a_draft_makes_it_unhandled_without_a_second_binding()
    {
        var (client, _, _) = await (await Client.Tester()).NewUser();
        // Only a Subject is sent, with no Id, so a new draft is created and its id is kept for the
        // steps below.
        var draftId = Client.Data(await client.Post("/Proposal/SaveDraft", ("Subject", "draft"))).GetProperty("Id").GetInt32();
        // A different tester client posting this draft's id is refused, so ownership is checked
        // before anything is saved.
        Assert.Equal("You can only submit your own deviations.",
            Client.Error(await (await Client.Tester()).Post("/Proposal/SaveAndSubmit", ("Id", draftId.ToString()), ("Subject", "taken"))));
        var submitted = Client.Data(await client.Post("/Proposal/SaveAndSubmit", ("Id", draftId.ToString()), ("Subject", "submitted")));
        // Submitting with the draft's id keeps the same id and moves the type from 1 to 2, so no
        // second record is made.
        Assert.Equal((draftId, 2), (submitted.GetProperty("Id").GetInt32(), submitted.GetProperty("DeviationType").GetInt32()));
        // With no Id, SaveAndSubmit creates and submits a new proposal in one step.
        var newId = Client.Data(await client.Post("/Proposal/SaveAndSubmit", ("Subject", "new"))).GetProperty("Id").GetInt32();

        var unhandled = await client.GetXml("/Proposal/List?limit=10&page=1&proposaltype=Unhandled");
        // The ids are sorted before comparing, so the check does not depend on the order the list
        // returns.
        Assert.Equal(new[] { draftId, newId }, unhandled.Descendants("DeviationsView").Select(d => int.Parse(d.Element("Id")!.Value)).Order());
        // The submitted draft no longer counts among drafts.
        Assert.Equal("0", (await client.GetXml("/Proposal/List?limit=10&page=1&proposaltype=Draft")).Element("TotalItems")!.Value);
    }

    [Fact]
    public async Task Lists_and_counts_hold_the_users_own_proposals_by_type()
    {
        var tester = await Client.Tester();
        // The tester's own draft is a foreign proposal that must not appear in the new user's
        // counts.
        Client.Data(await tester.Post("/Proposal/SaveDraft", ("Subject", "someone else's")));
        var (client, _, _) = await tester.NewUser();
        Client.Data(await client.Post("/Proposal/SaveDraft", ("Subject", "a")));
        Client.Data(await client.Post("/Proposal/SaveDraft", ("Subject", "b")));
        Client.Data(await client.Post("/Proposal/SaveAndSubmit", ("Subject", "c")));

        Assert.Equal("3", (await client.GetXml("/Proposal/List?limit=10&page=1&proposaltype=Any")).Element("TotalItems")!.Value);
        // With limit 1, page 2 holds the second of the two drafts, while TotalItems still reports
        // both.
        var drafts = await client.GetXml("/Proposal/List?limit=1&page=2&proposaltype=Draft");
        Assert.Equal("2", drafts.Element("TotalItems")!.Value);
        Assert.Single(drafts.Descendants("DeviationsView"));

        var tree = await client.GetXml("/Proposal/MyProposals");
        // Each tree label carries a count: 3 in all, made up of 2 drafts and 1 unhandled, with
        // none postponed.
        Assert.Equal(new[] { "All deviations (3)", "Drafts (2)", "Unhandled (1)", "Postponed (0)" },
            tree.Element("children")!.Elements().Select(e => e.Element("text")!.Value));
    }
}
