/*
 * Tests the products finder against a real repository file and registered products. The
 * constructor finds the repository path and password from the finder's own settings and resources,
 * and it registers three of the four catalogue products. Dispose removes those products, the
 * repository and the scratch folder. WriteRepository creates the repository and optionally adds
 * the catalogue, so each test controls what the finder reads. The tests cover GetInfo3 filtering,
 * the install-location lookup, and the eUndefined result for a missing or unreadable catalogue.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using System.Xml.Linq;
using SeeNativeManagedExchange;
using SeeProductsFinder;
using SeeVRep;
using Xunit;

namespace SeeProductsFinder.Tests
{
    // The catalogue repository lies where the finder looks for it: the common application data
    // folder + the ConfigurationFilePath setting. Installed products are registered in the
    // Windows Installer stand-in. Both are removed after each test.
    public class ProductsFinderTests : IDisposable
    {
        /// <summary>
        /// C1 to C4 are the product codes of the four catalogue entries in order. Only C1, C3 and
        /// C4 are registered as installed; C2 never is.
        /// </summary>
        const string C1 = "{11111111-1111-1111-1111-111111111111}";
        const string C2 = "{22222222-2222-2222-2222-222222222222}";
        const string C3 = "{33333333-3333-3333-3333-333333333333}";
        const string C4 = "{44444444-4444-4444-4444-444444444444}";
        /// <summary>
        /// Every catalogue product shares this upgrade code, and it is also passed when each
        /// product is registered.
        /// </summary>
        const string Upgrade = "{99999999-9999-9999-9999-999999999999}";

        /// <summary>
        /// Four SeeApp products: 8.0 for x64 and for x86, 8.1 for x64, and 9.0 for any
        /// architecture.
        /// </summary>
        static readonly string Catalogue =
            "<ELVOTOR_SEE_PRODUCTS_FINDER_CONFIG>" +
            Product("8.0", "x64", "8.0.1", C1) + Product("8.0", "x86", "8.0.1", C2) +
            Product("8.1", "x64", "8.1.0", C3) + Product("9.0", "any", "9.0.2", C4) +
            "</ELVOTOR_SEE_PRODUCTS_FINDER_CONFIG>";

        static string Product(string version, string arch, string number, string code)
        {
            return "<Product Name=\"App " + version + "\" Version=\"" + version + "\" Architecture=\"" + arch + "\" Family=\"SeeApp\" ProductNumber=\"" +
                   number + "\" ProductCode=\"" + code + "\" UpgradeCode=\"" + Upgrade + "\" />";
        }

        readonly string m_repo;
        /// <summary>
        /// Scratch folder where the catalogue file is written before it is added to the repository.
        /// </summary>
        readonly string m_work = Path.Combine(Path.GetTempPath(), "spftest_" + Guid.NewGuid().ToString("N"));
        readonly string m_password;

        public ProductsFinderTests()
        {
            var asm = typeof(IProductsFinder).Assembly;
            // The repository password comes from the finder assembly's own resources, so a
            // repository written with it is one the finder can open.
            m_password = new ResourceManager("SeeProductsFinder.Resources.Resource", asm).GetString("SeeVRepRepoPassword");
            // Settings.Default and its ConfigurationFilePath value are read through reflection.
            object settings = asm.GetType("SeeProductsFinder.Properties.Settings").GetProperty("Default").GetValue(null);
            string relative = (string)settings.GetType().GetProperty("ConfigurationFilePath").GetValue(settings);
            m_repo = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + relative;
            Directory.CreateDirectory(Path.GetDirectoryName(m_repo));
            Directory.CreateDirectory(m_work);

            // InstallLocation is "/opt/app" plus the code's first digit: C1 gets /opt/app1 and C4
            // gets /opt/app4. C2 stays out, so its x86 entry exists only in the catalogue.
            foreach (string code in new[] { C1, C3, C4 })
                Msi.Installer.InstallProduct(code, Upgrade, new Dictionary<string, string> { { "InstallLocation", "/opt/app" + code.Substring(1, 1) }, { "Publisher", "P" } });
        }

        public void Dispose()
        {
            foreach (string code in new[] { C1, C3, C4 })
                Msi.Installer.RemoveProduct(code);
            if (System.IO.File.Exists(m_repo))
                System.IO.File.Delete(m_repo);
            Directory.Delete(m_work, true);
        }

        void WriteRepository(string catalogue, string password)
        {
            // A null catalogue leaves the new repository without the catalogue, which one invalid
            // case needs.
            ISeeVRep_1 rep = new TSeeVRep();
            Assert.Equal(ESeeVRepErrors.eOK, rep.CreateRepositoryFile(m_repo, password));
            if (catalogue != null)
            {
                string file = Path.Combine(m_work, "SeeProductsFinder.xml");
                System.IO.File.WriteAllText(file, catalogue);
                // The catalogue is written to disk first because the repository adds files by
                // path.
                Assert.Equal(ESeeVRepErrors.eOK, rep.AddToRepositoryFile(file, m_repo, password, null, null, true));
            }
        }

        static string[] Codes(string xml)
        {
            // Returns the product codes in document order, so a test can compare their
            // concatenation with the expected codes.
            return XDocument.Parse(xml).Root.Elements("Product").Select(p => (string)p.Attribute("ProductCode")).ToArray();
        }

        [Fact]
        public void GetInfo3_ReturnsInstalledProductProperties_AndInstallLocationOnTop()
        {
            WriteRepository(Catalogue, m_password);
            IProductsFinder finder = ProductsManager.GetFinderService();

            string xml = null;
            // Version 8.0 on x64 matches only C1, because C2 is x86.
            Assert.Equal(EResult.eOK, finder.GetInfo3("SeeApp", "8.0", ECPUArchitecture.x64, EProdNumberComparison.eIsEqual, ref xml));
            XElement product = XDocument.Parse(xml).Root.Elements("Product").Single();
            Assert.Equal(C1, (string)product.Attribute("ProductCode"));
            Assert.Equal("8.0.1", (string)product.Attribute("ProductNumber"));
            var properties = product.Elements("Property").ToDictionary(p => (string)p.Attribute("Name"), p => (string)p.Attribute("Value"));
            Assert.Equal("/opt/app1", properties["InstallLocation"]);
            Assert.Equal("P", properties["Publisher"]);

            string location = null;
            // This constructor takes family and version and returns EResult as an int. The lookup
            // for 9.0 finds C4, whose architecture is "any".
            Assert.Equal((int)EResult.eOK, new SEEProductFinder("SeeApp", "9.0").GetInstallLocation(ref location));
            Assert.Equal("/opt/app4", location);
            // 018 searches the "any" architecture only, so an x64-only version is not found.
            Assert.Equal((int)EResult.eProductNotFoundInConfigFile, new SEEProductFinder("SeeApp", "8.1").GetInstallLocation(ref location));
            // On failure the location is reset to empty and does not keep /opt/app4.
            Assert.Equal(string.Empty, location);
        }

        /// <summary>
        /// Expected codes follow from the catalogue and the installed set. C2 is never returned, so
        /// a number below 8.1.0 gives only C1. The x86 lowest search matches C2 in the catalogue
        /// but reports it missing from the registry. Version 8.0 with number 8.1.0 matches no
        /// entry. "8.*" matches 8.0.1 and 8.1.0. A number above 9.0.2, or the unparsable "x.1",
        /// still returns eOK with no products.
        /// </summary>
        [Theory]
        [InlineData("8.0", null, EProdNumberComparison.eHigherThan, ECPUArchitecture.Empty, EResult.eOK, C3 + C4)]
        [InlineData(null, "8.1.0", EProdNumberComparison.eHigherThanOrEqual, ECPUArchitecture.Empty, EResult.eOK, C3 + C4)]
        [InlineData(null, "8.1.0", EProdNumberComparison.eLowerThan, ECPUArchitecture.Empty, EResult.eOK, C1)]
        [InlineData("8.1", null, EProdNumberComparison.eLowerThanOrEqual, ECPUArchitecture.x64, EResult.eOK, C1 + C3)]
        [InlineData(null, null, EProdNumberComparison.eHighest, ECPUArchitecture.Empty, EResult.eOK, C4)]
        [InlineData(null, null, EProdNumberComparison.eLowest, ECPUArchitecture.x86, EResult.eProductNotFoundInRegistry, "")]
        [InlineData(null, "8.*", EProdNumberComparison.eIsEqual, ECPUArchitecture.Empty, EResult.eOK, C1 + C3)]
        [InlineData("8.0", "8.1.0", EProdNumberComparison.eIsEqual, ECPUArchitecture.Empty, EResult.eProductNotFoundInConfigFile, "")]
        [InlineData(null, "9.0.2", EProdNumberComparison.eHigherThan, ECPUArchitecture.Empty, EResult.eOK, "")]
        [InlineData(null, "x.1", EProdNumberComparison.eHigherThan, ECPUArchitecture.Empty, EResult.eOK, "")]
        public void GetInfo3_FiltersByVersionNumberAndArchitecture(string version, string number, EProdNumberComparison comparison, ECPUArchitecture arch, EResult expected, string codes)
        {
            WriteRepository(Catalogue, m_password);
            IProductsFinder finder = ProductsManager.GetFinderService();
            // xml is preset so the failing rows can prove it is left untouched.
            string xml = "unchanged";
            Assert.Equal(expected, finder.GetInfo3("SeeApp", version, arch, comparison, ref xml, number));
            if (expected == EResult.eOK)
                Assert.Equal(codes, string.Concat(Codes(xml)));
            else
                Assert.Equal("unchanged", xml);
        }

        [Fact]
        public void MissingOrInvalidCatalogue_LeavesEveryCallUndefined()
        {
            // The empty preparation must come first, because each later one leaves a repository
            // file behind.
            string xml;
            // No repository; a repository without the catalogue; a catalogue its XSD refuses; a
            // repository written with another password.
            foreach (Action prepare in new Action[] {
                () => { },
                () => WriteRepository(null, m_password),
                () => WriteRepository(Catalogue.Replace(" UpgradeCode=\"" + Upgrade + "\"", ""), m_password),
                () => WriteRepository(Catalogue, "other") })
            {
                prepare();
                xml = "unchanged";
                Assert.Equal(EResult.eUndefined, ProductsManager.GetFinderService().GetInfo3("SeeApp", "8.0", ECPUArchitecture.x64, EProdNumberComparison.eIsEqual, ref xml));
                // Unlike a not-found result, which leaves xml as it was, an undefined result
                // resets it to empty.
                Assert.Equal(string.Empty, xml);
            }
        }
    }
}
