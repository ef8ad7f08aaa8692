/*
 * Binds a SeePropertyGridDataContext to a run-time document. It checks that the context reflects
 * the document's cultures and modified state, and records each PropertyChanged name raised.
 */
using System.Collections.Generic;
using System.Linq;
using SeePropertyCard.Api;
using Xunit;

namespace SeePropertyCard.Tests
{
    public class GridDataContextTests : PropertyCardTestBase
    {
        [Fact]
        public void DataContext_FollowsDocumentCulturesAndModifications()
        {
            ApiDocument document = TestSupport.LoadRunTime();
            var context = new SeePropertyGridDataContext(null) { Document = document };
            var raised = new List<string>();
            context.PropertyChanged += (s, e) => raised.Add(e.PropertyName);

            Assert.False(context.LanguageComboVisible);
            // The language combo stays hidden until cultures are refreshed from the document's two
            // supported cultures.
            context.RefreshCultures();
            Assert.Equal(new[] { "de-DE", "en-GB" }, context.Cultures.Select(c => c.SerializableName).ToArray());
            Assert.True(context.LanguageComboVisible);

            document.AcceptChanges();
            Assert.False(context.IsModified);
            document.GetPropertyById<IntegerProperty>("2").Value = 9;
            // ForceModificationsCheck makes the context re-read the document's state and raise the
            // change.
            context.ForceModificationsCheck();
            Assert.True(context.IsModified);
            Assert.Contains("IsModified", raised);
        }
    }
}
