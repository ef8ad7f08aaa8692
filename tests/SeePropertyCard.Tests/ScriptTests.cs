/*
 * Runs the definition's action and validation scripts as properties change. It checks how their
 * effects and failures reach the document's events.
 */
using System.Collections.Generic;
using SeePropertyCard.Api;
using Xunit;

namespace SeePropertyCard.Tests
{
    public class ScriptTests : PropertyCardTestBase
    {
        [Fact]
        public void ValidationAndActionScripts_RunThroughIronPython()
        {
            ApiDocument document = TestSupport.LoadRunTime();
            var executed = new List<string>();
            document.PropertyScriptExecuted += (s, e) => executed.Add(e.Property.Id);

            // Setting count "2" runs its action script. The script writes into comment "7", and
            // PropertyScriptExecuted is raised once, for "2" only.
            document.GetPropertyById<IntegerProperty>("2").Value = 6;
            Assert.Equal("count is 6", document.GetPropertyById<StringProperty>("7").Value);
            Assert.Equal(new[] { "2" }, executed);

            StringProperty comment = document.GetPropertyById<StringProperty>("7");
            comment.Value = "this comment is far too long";
            // The validation script on "7" rejects the long text and accepts the short one.
            Assert.Equal(EValidationStatus.eError_ValidationScript, comment.ValidationStatus);
            comment.Value = "short";
            Assert.Equal(EValidationStatus.eSucceeded, comment.ValidationStatus);
        }

        [Fact]
        public void FailingScript_IsReportedNotThrown()
        {
            ApiDocument document = TestSupport.LoadRunTime();
            string error = null;
            document.PropertyScriptError += (s, e) => error = e.Message;
            IntegerProperty count = document.GetPropertyById<IntegerProperty>("2");
            // The replaced script fails on an undefined name. The error goes to
            // PropertyScriptError, and the new value is still kept.
            count.ActionScripts[0].Script = "undefined_name + 1";
            count.Value = 3;
            Assert.Contains("undefined_name", error);
            Assert.Equal(3, count.Value);
        }
    }
}
