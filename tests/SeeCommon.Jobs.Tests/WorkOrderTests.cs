/*
 * Tests the work-order client and its helpers. TEQLHelper wraps an EQL query in XML with an
 * optional query context. The client reads a store file named by the SEE_SPMPLM_STORE environment
 * variable and must be connected before it queries or imports. It answers queries in a form that a
 * schema kept in the resources checks. The variable is set and cleared around the one test that
 * needs the store, and the last test reaches the grid's nested comparer through reflection after
 * installing a WPF type shim.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using SeeCommon;
using SeeWOSelection;
using Xunit;

namespace SeeCommon.Jobs.Tests
{
    /// <summary>
    /// Work-order selection job, under TWOSelectionStarter (whose dialog is WPF): the 4800 client the
    /// starter creates connects to the SPM/PLM server stand-in over a store file, runs the EQL query the
    /// dialog sends (wrapped by TEQLHelper), answered in the form the dialog's grid validates, checks a
    /// work order and is refused demoting it while it is in use.
    /// </summary>
    public class WorkOrderTests
    {
        [Fact]
        public void Client_QueriesWorkOrdersAndIsRefusedDemotingOneInUse()
        {
            // The filter keeps work orders whose attribute 442 is not "Not for work" and whose
            // attribute 101 matches; WO-2 carries that 442 value, so only WO-1 is expected back.
            string query = TEQLHelper.WrapEQLQuery("Select [1000],[1],[97] from workorder where [442]<>'Not for work' and [101]='ann'", "CTX", TEQLHelper.DynamicOrStatic.Static);
            XElement q = XElement.Parse(query).Element("QueryList").Element("Query");
            Assert.Equal("CTX", (string)q.Attribute("QueryContext"));
            // Without a context the attribute is left out, not written empty.
            Assert.Null(XElement.Parse(TEQLHelper.WrapEQLQuery("x")).Element("QueryList").Element("Query").Attribute("QueryContext"));

            string store = Path.GetTempFileName();
            // WO-1 is marked in use, and its escaped ampersand tests that values round-trip.
            File.WriteAllText(store, "<PLMStore StateAttribute='97' States='Created;Active'>" +
                "<Object Class='workorder' Identifier='WO-1' InUse='1'><Attribute ID='1' Value='A&amp;B'/><Attribute ID='97' Value='Active'/><Attribute ID='101' Value='ann'/></Object>" +
                "<Object Class='workorder' Identifier='WO-2'><Attribute ID='97' Value='Active'/><Attribute ID='101' Value='ann'/><Attribute ID='442' Value='Not for work'/></Object></PLMStore>");
            Environment.SetEnvironmentVariable("SEE_SPMPLM_STORE", store);
            try
            {
                var client = new TSeeSPMPLMClient4800();
                string data;
                // A query made before Connect fails.
                Assert.False(client.ExecuteEQLQuery(query, SeeSPMPLMDomain.ePLMDC_Systems, out data));
                bool registered;
                // Connect is refused for 0 and accepted for 7.
                Assert.False(client.Connect(0, out registered));
                Assert.True(client.Connect(7, out registered));

                Assert.True(client.ExecuteEQLQuery(query, SeeSPMPLMDomain.ePLMDC_Systems, out data));
                var result = new XmlDocument();
                result.LoadXml(data);
                // The answer is validated against the objects schema from the resources, and any
                // validation error is rethrown so that the test fails.
                result.Schemas.Add(XmlSchema.Read(new StringReader(SeeCommon.Properties.Resources.ELVOTOR_EDB_Objects_1_01), null));
                result.Validate((s, e) => { throw e.Exception; });
                XElement wo = XElement.Parse(data).Descendants("Object").Single();
                Assert.Equal("WO-1", (string)wo.Attribute("Identifier"));
                // The escaped ampersand comes back as A&B after parsing.
                Assert.Equal("A&B", (string)wo.Elements("Attribute").First().Attribute("Value"));

                bool inUse;
                Assert.True(client.IsWorkOrderInUse("WO-1", out inUse));
                Assert.True(inUse);
                // Demoting a work order in use is refused; the double-quoted form in the next
                // check shows the client has written the store back, yet the state is still
                // Active.
                Assert.False(client.DemoteWorkOrder("WO-1"));
                Assert.Contains("<Attribute ID=\"97\" Value=\"Active\" />", File.ReadAllText(store));
                Assert.True(client.Disconnect());
            }
            finally
            {
                // The variable is cleared and the file deleted whatever the outcome.
                Environment.SetEnvironmentVariable("SEE_SPMPLM_STORE", null);
                File.Delete(store);
            }
        }

        [Fact]
        public void Client_ConnectsAgainAfterDisconnect()
        {
            // A disconnected client can connect again with the same number.
            var client = new TSeeSPMPLMClient4800();
            bool registered;
            Assert.True(client.Connect(7, out registered));
            Assert.True(client.Disconnect());
            Assert.True(client.Connect(7, out registered));
            Assert.True(client.Disconnect());
        }

        [Fact]
        public void Client_ImportBeforeConnect_ReturnsFalse()
        {
            // Import before Connect returns false rather than throwing.
            Assert.False(new TSeeSPMPLMClient4800().ImportChangeManagement("<CM/>"));
        }

        [Fact]
        public void WrapEQLQuery_KeepsADoubleQuoteInTheQuery()
        {
            // A double quote inside the query must come back intact from the Query attribute,
            // which means the XML output escapes it.
            string eql = "Select [1] from workorder where [1]='2\" valve'";
            Assert.Equal(eql, (string)XElement.Parse(TEQLHelper.WrapEQLQuery(eql)).Element("QueryList").Element("Query").Attribute("Query"));
        }

        [Fact]
        public void Grid_SortsLongNumberChunksByValue()
        {
            // Install runs before the reflection lookup of the grid's nested comparer.
            HostStandIn.WpfTypeShim.Install();
            // AlphanumComparator is a nested non-public class, so it is created through reflection
            // with nonPublic set to true.
            var comparer = (System.Collections.Generic.IComparer<object>)Activator.CreateInstance(typeof(TEQLHelper).Assembly.GetType("SeeWOSelection.TEQLDataGrid+AlphanumComparator"), true);
            // Digit runs compare by value, so 9 sorts before 10; the second pair has runs of 11
            // and 12 digits, beyond Int32 range, which must still order by value.
            Assert.True(comparer.Compare("WO-9", "WO-10") < 0);
            Assert.True(comparer.Compare("WO-99999999999", "WO-100000000000") < 0);
        }
    }
}
