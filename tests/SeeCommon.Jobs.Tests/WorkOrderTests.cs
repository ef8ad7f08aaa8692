using System.Xml.Linq;
using SeeCommon;
using SeeWOSelection;
using Xunit;

namespace SeeCommon.Jobs.Tests
{
    /// <summary>
    /// Work-order selection job, under TWOSelectionStarter (whose dialog is WPF): the 4800 client the
    /// starter creates connects to the SPM/PLM server stand-in, runs the EQL query the dialog
    /// sends (wrapped by TEQLHelper), checks a work order and promotes/demotes it.
    /// </summary>
    public class WorkOrderTests
    {
        [Fact]
        public void Client_ConnectsQueriesAndCommandsWorkOrders()
        {
            string query = TEQLHelper.WrapEQLQuery("SELECT WO WHERE Name = 'A&B'", "CTX", TEQLHelper.DynamicOrStatic.Static);
            XElement q = XElement.Parse(query).Element("QueryList").Element("Query");
            Assert.Equal("SELECT WO WHERE Name = 'A&B'", (string)q.Attribute("Query"));
            Assert.Equal("CTX", (string)q.Attribute("QueryContext"));
            Assert.Equal("Static", (string)q.Attribute("DynamicOrStatic"));
            Assert.Null(XElement.Parse(TEQLHelper.WrapEQLQuery("x")).Element("QueryList").Element("Query").Attribute("QueryContext"));

            var client = new TSeeSPMPLMClient4800();
            string data;
            Assert.False(client.ExecuteEQLQuery(query, SeeSPMPLMDomain.ePLMDC_LH, out data));
            bool registered;
            Assert.False(client.Connect(0, out registered));
            Assert.True(client.Connect(7, out registered));
            Assert.True(registered);
            Assert.False(client.Connect(7, out registered));

            Assert.True(client.ExecuteEQLQuery(query, SeeSPMPLMDomain.ePLMDC_LH, out data));
            Assert.Equal("EQL_RESULT", XElement.Parse(data).Name.LocalName);
            bool inUse;
            Assert.True(client.IsWorkOrderInUse("WO-1", out inUse));
            Assert.False(inUse);
            Assert.True(client.PromoteWorkOrder("WO-1"));
            Assert.True(client.DemoteWorkOrder("WO-1"));
            Assert.True(client.Disconnect());
        }
    }
}
