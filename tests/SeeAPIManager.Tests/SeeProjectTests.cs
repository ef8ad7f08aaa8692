/*
 * SeeProject and SeePage reach their host only through events. A property write raises a set event
 * that Host stores in its dictionary, and a read raises a get event that Host answers by filling
 * in the event argument. Host opens a page by creating a SeePage, wiring that page's events and
 * handing it back through the PageOpen argument. Host records each notification in Log, so tests
 * can check the order of calls. When nothing answers, reads give empty text, unlocked and a null
 * page.
 */
using System.Collections.Generic;
using See.API.Manager;
using Xunit;

namespace SeeAPIManager.Tests
{
    /// <summary>
    /// The host's side of SeeProject: it answers the project's events from its own property store
    /// and opens pages whose events it answers as well.
    /// </summary>
    internal class Host
    {
        /// <summary>
        /// The store is keyed by property id. SetLocked writes under id 103, as a test below
        /// checks.
        /// </summary>
        public readonly Dictionary<int, string> Properties = new Dictionary<int, string>();
        public readonly List<string> Log = new List<string>();

        public Host(SeeProject project)
        {
            // Host answers only ids it holds and leaves the argument's text untouched otherwise.
            project.PropertyGetText += e => { string t; if (Properties.TryGetValue(e.Id, out t)) e.Text = t; };
            project.PropertySetText += e => Properties[e.Id] = e.Text;
            // The lock state travels as text through the same dictionary as ordinary properties.
            project.PropertyGetLocked += e => { string t; if (Properties.TryGetValue(e.Id, out t)) e.Text = t; };
            project.PropertySetLocked += e => Properties[e.Id] = e.Text;
            project.ProjectSave += () => Log.Add("save");
            project.AllPagesRefresh += all => Log.Add("refresh " + all);
            project.PageOpen += e =>
            {
                SeePage page = new SeePage(e.PageId);
                page.PropertyGetText += a => a.Text = "page " + page.Id + " property " + a.Id;
                page.ContentRefresh += all => Log.Add("page " + page.Id + " refresh " + all);
                page.TemplateChange += a => Log.Add("page " + a.PageId + " template " + a.PageTemplate + " " + a.DeleteAllEntities);
                page.SymbolLoad += (path, options) => Log.Add("symbol " + path + " [" + options + "]");
                page.PageClose += () => Log.Add("page " + page.Id + " close");
                // The page set here is what OpenPage returns to the caller.
                e.Page = page;
            };
        }
    }

    public class SeeProjectTests
    {
        [Fact]
        public void AddinCallsReachTheHostAndTheAnswersComeBack()
        {
            // The path determines the project name, which is read at the end of the test.
            SeeProject project = new SeeProject("C:\\Work\\Plant.prj");
            Host host = new Host(project);

            project.SetPropertyText(7, "Line 1");
            Assert.Equal("Line 1", project.GetPropertyText(7));

            project.SetLocked(true);
            // The lock is stored as the text True under id 103 and is parsed back on read.
            Assert.Equal("True", host.Properties[103]);
            Assert.True(project.GetLocked());
            project.SetLocked(false);
            Assert.False(project.GetLocked());

            project.Save();
            project.RefreshAllPages(true);

            // OpenPage raises PageOpen and returns the page Host created, so later page calls
            // reach Host's page handlers.
            SeePage page = project.OpenPage(12);
            Assert.Equal(12, page.Id);
            Assert.Equal("page 12 property 5", page.GetPropertyText(5));
            page.RefreshContent(false);
            page.ChangeTemplate("A3", true);
            // SymbolLoad is raised with empty options, which are logged as [].
            page.FireSymbolInserted("sym/relay.sym");
            page.Close();

            // The log entries follow the order of the calls above.
            Assert.Equal(new[] { "save", "refresh True", "page 12 refresh False", "page 12 template A3 True",
                "symbol sym/relay.sym []", "page 12 close" }, host.Log);
            Assert.Equal("Plant", project.Name);
        }

        [Fact]
        public void PageZeroGivesNullWithoutAskingTheHost()
        {
            SeeProject project = new SeeProject();
            Host host = new Host(project);
            int opened = 0;
            project.PageOpen += e => opened++;

            // Page number 0 returns null before PageOpen is raised, so the counter stays at 0.
            Assert.Null(project.OpenPage(0));
            Assert.Equal(0, opened);
        }

        [Fact]
        public void UnansweredOrUnreadableLockStateReadsAsUnlocked()
        {
            SeeProject project = new SeeProject();
            Assert.Equal("", project.GetPropertyText(1));
            Assert.False(project.GetLocked());
            Assert.Null(project.OpenPage(3));

            Host host = new Host(project);
            // Text that is neither True nor False reads as unlocked and does not throw.
            host.Properties[103] = "yes";
            Assert.False(project.GetLocked());
        }

        [Fact]
        public void NameIsTakenFromTheLastPathPartOnly()
        {
            // The name is the text between the last backslash and the last dot, so Plant comes
            // from Plant.prj.
            Assert.Equal("Plant", new SeeProject("C:\\Work\\Plant.prj").Name);
            // The last dot sits in a folder name before the last backslash, so no name is found.
            Assert.Equal("", new SeeProject("C:\\Work.v2\\Plant").Name);
            // Without any backslash no name is found either.
            Assert.Equal("", new SeeProject("Plant.prj").Name);
        }
    }
}
