/*
 * Checks the menu's server-side rendering by fetching test pages and matching their HTML with
 * regular expressions. Values and GroupsToOpen turn a page into arrays of captured strings for the
 * tests to compare. Postbacks go through SiteHost.PostBack, which replays the page's hidden fields
 * with a chosen wm_3_submitFields value.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// SlidingMenu's server side, each job through a test page served by Mono's ASP.NET. Every page
// runs as freeware: no licence key is stored.
[Collection("site")]
public class SlidingMenuTests
{
    readonly SiteHost site;

    public SlidingMenuTests(SiteHost site)
    {
        this.site = site;
    }

    // Each match's captured groups, joined by a space.
    static string[] Values(string page, string pattern)
    {
        // Group 0 is skipped so that only capture groups are joined. For example, a pattern with
        // two groups yields entries such as "Menu2$ctl00$ctl00 Products".
        return Regex.Matches(page, pattern).Cast<Match>()
            .Select(m => string.Join(" ", m.Groups.Cast<Group>().Skip(1).Select(g => g.Value))).ToArray();
    }

    static string[] GroupsToOpen(string page)
    {
        // Takes the first wm_3_GToOpen assignment, from '=' up to the last ';' on its line, and
        // returns each double-quoted string in it, in order.
        return Values(Regex.Match(page, "var wm_3_GToOpen = (.*);").Value, "\"([^\"]*)\"");
    }

    [Fact]
    public void ManualGroupsRenderInOrderWithMergedStylesAndTheFlaggedGroupOpen()
    {
        string page = site.Get("Manual.aspx", true);
        // The _wm0 header comes before the three declared groups.
        Assert.Equal(new[] { "Menu1$_wm0$_wm0", "Menu1$ctl00$ctl00", "Menu1$ctl01$ctl00", "Menu1$ctl02$ctl00" },
            Values(page, "id=\"wm_GH_(Menu1[^\"]*)\""));
        // Each header's own background colour is followed by border settings that all four headers
        // share.
        Assert.Equal(new[] { "#3366cc;border-style:solid;border-width:1;border-color:#3366cc", "#ffcc00;border-style:solid;border-width:1;border-color:#3366cc",
            "#eeeeee;border-style:solid;border-width:1;border-color:#3366cc", "#eeeeee;border-style:solid;border-width:1;border-color:#3366cc" },
            Values(page, "id=\"wm_GH_Menu1[^>]*background:([^;]*;[^;]*;[^;]*;[^;]*)"));
        Assert.Equal("wm_GH_Menu1$ctl01$ctl00", GroupsToOpen(page)[0]);
        Assert.Contains("valign=\"middle\"><i>Header3</i>", page);
        // Binding the menu with bind=1 must render the same header ids as the plain page.
        Assert.Equal(Values(page, "id=\"wm_GH_([^\"]*)\""), Values(site.Get("Manual.aspx?bind=1", true), "id=\"wm_GH_([^\"]*)\""));
    }

    [Fact]
    public void DownlevelRendersATableWithTheOpenCanvasAndPostedHeadersOpenTheirGroups()
    {
        string page = site.Get("TwoMenus.aspx", false);
        Assert.Matches("<table id=\"Menu1\"", page);
        Assert.Contains("CanvasB", page);
        Assert.DoesNotContain("CanvasA", page);

        // Downlevel, the open group follows the posted wm_3_submitFields, so naming Menu1's first
        // header swaps CanvasB for CanvasA.
        string clicked = site.PostBack("TwoMenus.aspx", false, page, "wm_GH_Menu1$ctl00$ctl00");
        Assert.Contains("CanvasA", clicked);
        Assert.DoesNotContain("CanvasB", clicked);

        // The field may hold several ids separated by commas and dots. This one must open Menu1's
        // first group and Menu2's Services group.
        clicked = site.PostBack("TwoMenus.aspx", false, page, "wm_GH_Menu1$ctl01$ctl00,wm_GH_Menu2$ctl00$ctl02.wm_GH_Menu1$ctl00$ctl00");
        Assert.Contains("CanvasA", clicked);
        Assert.Contains("All about Services.", clicked);
        Assert.DoesNotContain("All about Contact.", clicked);
    }

    [Fact]
    public void UplevelPostbackReopensTheRememberedGroupsUnlessRememberOpenGroupIsFalse()
    {
        string remembered = "wm_GH_Menu1$ctl00$ctl00,wm_GH_Menu2$ctl00$ctl02";
        string page = site.Get("TwoMenus.aspx", true);
        Assert.Equal(remembered.Split(','), GroupsToOpen(site.PostBack("TwoMenus.aspx", true, page, remembered)));

        page = site.Get("TwoMenus.aspx?forget=1", true);
        // With forget=1 the posted ids are ignored and each menu opens its default group.
        Assert.Equal(new[] { "wm_GH_Menu1$ctl01$ctl00", "wm_GH_Menu2$ctl00$ctl04" },
            GroupsToOpen(site.PostBack("TwoMenus.aspx?forget=1", true, page, remembered)));
    }

    [Fact]
    public void DataBoundTemplatesBindEachItemRaiseGroupDataBoundOnceAndRebuildOnPostback()
    {
        string page = site.Get("TwoMenus.aspx", true);
        // Captures each Menu2 header id and the first text that follows any tags opening inside
        // the header.
        string headers = "id=\"wm_GH_(Menu2\\$ctl00\\$[^\"]*)\"[^>]*>(?:<[^>]*>)*([^<]*)";
        string[] bound = Values(page, headers);
        Assert.Equal(new[] { "Menu2$ctl00$ctl00 Products", "Menu2$ctl00$ctl02 Services", "Menu2$ctl00$ctl04 Contact" }, bound);
        Assert.Contains("All about Products.", page);
        // The span holds one index=text entry per bound item, which shows that the event fired
        // once for each item.
        Assert.Contains("<span id=\"Raised\">0=Products;1=Services;2=Contact;</span>", page);

        Assert.Contains("All about Contact.", site.Get("TwoMenus.aspx?plain=1", true));

        string postBack = site.PostBack("TwoMenus.aspx", true, page, "");
        Assert.Equal(bound, Values(postBack, headers));

        // A block that is never bound, or bound to no items, renders a menu without groups.
        foreach (string query in new[] { "unbound=1", "empty=1" })
            Assert.Empty(Values(site.Get("TwoMenus.aspx?" + query, true), "id=\"wm_G_(Menu2[^\"]*)\""));
    }

    [Fact]
    public void GroupToOpenSetInCodeWinsOverTheFlagAndTheLastGroupOpensOtherwise()
    {
        Assert.Equal("wm_GH_Menu1$ctl02$ctl00", GroupsToOpen(site.Get("Manual.aspx?open=wm_GH_Menu1$ctl02$ctl00", true))[0]);
        // On TwoMenus, Menu1's last group, ctl01, is the one that opens.
        Assert.Equal("wm_GH_Menu1$ctl01$ctl00", GroupsToOpen(site.Get("TwoMenus.aspx", true))[0]);
    }

    [Fact]
    public void FreewareShowsTheNoticeGroupOnlyInMenusOfMoreThanOneGroup()
    {
        string page = site.Get("Manual.aspx", true);
        // The notice appears only once, although the page holds more than one menu. Menu1 starts
        // with the notice group, while Menu3 starts with its own first group.
        Assert.Single(Regex.Matches(page, "SlidingMenu Freeware version"));
        Assert.Matches("<div id=\"Menu1\"[^>]*>\\s*<div id=\"wm_G_Menu1\\$\\$_wm0\"", page);
        Assert.Matches("<div id=\"Menu3\"[^>]*>\\s*<div id=\"wm_G_Menu3\\$ctl00\"", page);
    }

    [Fact]
    public void GroupsHoldsEveryGroupInOrderAfterLoadAndThrowsBeforeItIsPopulated()
    {
        string page = site.Get("Manual.aspx", false);
        // Before holds the message written when Groups is read too early. After lists each group's
        // index and id once the groups are loaded.
        Assert.Contains("<span id=\"Before\">Groups not yet populated</span>", page);
        Assert.Contains("<span id=\"After\">0=Menu1$ctl00$ctl00;1=Menu1$ctl01$ctl00;2=Menu1$ctl02$ctl00;</span>", page);
    }
}
