/*
 * Tests for loading, querying, building and saving the property card definition. Definition.xml is
 * loaded, queried by id, type, name pattern and mode, then saved and reloaded to check that a
 * second save gives identical text. Select with a null predicate is checked on a category. A
 * document built in code is saved and loaded back. Duplicate ids are rejected both by
 * TryCheckConsistency, which returns false, and by OnDocumentAttached, which throws.
 */
using System.Linq;
using System.Xml;
using SeePropertyCard.Api;
using Xunit;

namespace SeePropertyCard.Tests
{
    public class DocumentTests : PropertyCardTestBase
    {
        [Fact]
        public void DefinitionXml_LoadQuerySave_RoundTrips()
        {
            ApiDocument document = new ApiDocument();
            document.LoadDefinition(TestSupport.DefinitionXml);

            Assert.Equal("Panel", document.Name);
            Assert.Equal(new[] { "General", "Extra" }, document.Items.Select(i => i.Name).ToArray());
            Assert.Equal(7, document.SelectAllProperties().Count());
            Assert.Equal(2, document.SelectAllCategories().Count());
            Assert.Equal("Count", document.GetPropertyById<IntegerProperty>("2").Name);
            // The one-argument and two-argument lookups with an empty second argument are used
            // interchangeably across these tests.
            Assert.Equal(5, document.GetPropertyById<IntegerProperty>("2", "").Value);
            Assert.Same(document.GetCategoryById("100"), document.GetPropertyById("1", "").Parent);
            Assert.Equal("Steel", document.GetPropertyById<StringProperty>("5").Value);
            // String properties come back in document order: 1 and 5 from General, then 7 from
            // Extra.
            Assert.Equal(new[] { "1", "5", "7" }, document.SelectAll<StringProperty>().Select(p => p.Id).ToArray());
            Assert.Equal("Name", document.SelectSingle<PropertyBase>(By.RegexName("^Na")).Name);
            // The object returned by EnterMode is disposed right after this one assertion, which
            // expects category 200 collapsed in run time.
            using (document.EnterMode(DocumentMode.RunTime))
                Assert.False(document.GetCategoryById("200", "").IsExpanded);

            string saved;
            document.SaveDefinition(out saved);
            ApiDocument reloaded = new ApiDocument();
            reloaded.LoadDefinition(saved);
            string savedAgain;
            reloaded.SaveDefinition(out savedAgain);
            // Saving, reloading and saving again must give the same text, so the saved form is
            // stable.
            Assert.Equal(saved, savedAgain);
            Assert.Equal("Name is required", reloaded.GetPropertyById("1", "").MandatoryMessages.Single(m => m.Language == CultureID.en_GB).Value);
            Assert.Equal(XmlDefinitionRoot(saved), "ELVOTOR_PROPERTY_CARD_DEFINITION");
        }

        [Fact]
        public void Category_SelectWithNullPredicate_SelectsAll()
        {
            ApiDocument document = new ApiDocument();
            document.LoadDefinition(TestSupport.DefinitionXml);
            Category general = document.GetCategoryById("100");
            // A null predicate selects every property of the category, and SelectSingle returns
            // the first, id "1".
            Assert.Equal(new[] { "1", "2", "3", "4", "5" }, general.SelectAll<Property>(null).Select(p => p.Id).ToArray());
            Assert.Equal("1", general.SelectSingle<Property>(null).Id);
        }

        [Fact]
        public void DocumentBuiltInCode_SavesDefinitionThatLoads()
        {
            ApiDocument document = new ApiDocument();
            // Ids are given as items are added; the first category gets "100", the same numbering
            // Definition.xml uses, and its two properties get different ids.
            Category category = document.Items.AddProperty<Category>("Dimensions");
            DoubleProperty width = category.Items.AddProperty<DoubleProperty>("Width");
            StringProperty note = category.Items.AddProperty<StringProperty>("Note");
            note.IsMandatory = true;
            // Width is a decimal value, hence the m suffix.
            width.Value = 2.5m;

            Assert.Equal("100", category.Id);
            Assert.NotEqual(width.Id, note.Id);

            string saved;
            document.SaveDefinition(out saved);
            ApiDocument loaded = new ApiDocument();
            loaded.LoadDefinition(saved);
            Assert.Equal("Note", loaded.GetPropertyById<StringProperty>(note.Id, "").Name);
            Assert.True(loaded.GetPropertyById<StringProperty>(note.Id, "").IsMandatory);
        }

        [Fact]
        public void DuplicateIds_FailConsistencyCheck()
        {
            ApiDocument document = new ApiDocument();
            // Both ids are overwritten after adding, so the document holds two items with id "1".
            document.Items.AddProperty<StringProperty>("A").Id = "1";
            document.Items.AddProperty<StringProperty>("B").Id = "1";
            Assert.False(document.TryCheckConsistency());
            // OnDocumentAttached throws InvalidOperationException where TryCheckConsistency
            // returned false.
            Assert.Throws<System.InvalidOperationException>(() => document.OnDocumentAttached());
        }

        private static string XmlDefinitionRoot(string xml)
        {
            // LoadXml throws XmlException on malformed text, so a bad save would fail the caller's
            // assertion here.
            XmlDocument document = new XmlDocument();
            document.LoadXml(xml);
            return document.DocumentElement.Name;
        }
    }
}
