/*
 * Checks the client script that SlidingMenu pages emit for uplevel browsers, first as served HTML
 * and then as run in headless Chromium. Both tests use the one SiteHost shared by the "site"
 * collection, so the server starts once for all of them.
 */
using System.Text.RegularExpressions;
using Xunit;

// SlidingMenu's embedded client scripts, on pages served by Mono's ASP.NET.
[Collection("site")]
public class ClientScriptTests
{
    readonly SiteHost site;

    public ClientScriptTests(SiteHost site)
    {
        this.site = site;
    }

    // The script block that defines the client API, or null.
    static string ClientApi(string page)
    {
        // Group 1 is the body of the first javascript block that defines wm_3_GetOpenGroup before
        // any closing script tag, cut lazily at the next </script>. The lookahead stops the match
        // from spanning an earlier block.
        Match m = Regex.Match(page, "<script language=\"javascript\">((?:(?!</script>)[\\s\\S])*function wm_3_GetOpenGroup[\\s\\S]*?)</script>");
        return m.Success ? m.Groups[1].Value : null;
    }

    [Fact]
    public void UplevelPagesHoldTheScriptsAndArraysAndTheClientApiModesDiffer()
    {
        string collapsed = site.Get("Scripts.aspx?mode=Collapsed", true);
        foreach (string declared in new[] { "function wm_3_StartSlide", "function wm_3_Layout", "var wm_3_n_GCs", "var wm_3_GToOpen",
            "var wm_3_slideDelay", "var wm_3_slideSmootheness", "var wm_3_rememberOpenGroup", "var wm_3_isSliding", "var wm_3_timer" })
            Assert.Contains(declared, collapsed);
        // Collapsed mode emits the whole client API on one line, with no debug calls.
        Assert.DoesNotContain("\n", ClientApi(collapsed));
        Assert.DoesNotContain("wm_3_Debug", ClientApi(collapsed));

        string expanded = ClientApi(site.Get("Scripts.aspx?mode=Expanded", true));
        Assert.Contains("\n", expanded);
        Assert.DoesNotContain("wm_3_Debug", expanded);
        Assert.DoesNotContain("//", expanded);

        string development = ClientApi(site.Get("Scripts.aspx?mode=ExpandedWithDevelopmentInfo", true));
        Assert.Contains("function wm_3_Debug", development);
        // Development mode puts each debug call on its own line, tagged with a trailing //DEBUG
        // info comment.
        Assert.Matches("\n\\s*wm_3_Debug\\([^\n]*; //DEBUG info", development);

        Assert.Null(ClientApi(site.Get("Scripts.aspx?mode=NotIncluded", true)));
    }

    [Fact]
    public void InChromiumTheStartupGroupIsOpenAndAClickedGroupSlidesOpen()
    {
        string dom = site.DumpDom("Scripts.aspx");
        Match start = Regex.Match(dom, "start 0,0,(\\d+),0 wm_GH_Menu1\\$ctl01\\$ctl00 wm_GH_Menu1\\$ctl01\\$ctl00");
        Assert.True(start.Success, dom);
        // The third value of the start entry must be nonzero, and it must come back as the second
        // value of the end entry for the first group.
        Assert.NotEqual("0", start.Groups[1].Value);
        Assert.Contains("end 0," + start.Groups[1].Value + ",0,0 wm_GH_Menu1$ctl00$ctl00 wm_GH_Menu1$ctl00$ctl00", dom);
    }
}
