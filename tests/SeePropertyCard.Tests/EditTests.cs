/*
 * Checks editing on a run-time document: change tracking, cancel, accept, reset and clamping on
 * integer property "2". It also checks that two linked SynchronizedObservableCollection lists stay
 * the same length.
 */
using SeePropertyCard.Api;
using Xunit;

namespace SeePropertyCard.Tests
{
    public class EditTests : PropertyCardTestBase
    {
        [Fact]
        public void EditAcceptCancelReset()
        {
            ApiDocument document = TestSupport.LoadRunTime();
            IntegerProperty count = document.GetPropertyById<IntegerProperty>("2");
            StringProperty name = document.GetPropertyById<StringProperty>("1");
            name.Value = "A";
            // This accept sets the baseline that CancelChanges returns to.
            document.AcceptChanges();
            Assert.False(document.IsModified);

            count.Value = 8;
            Assert.True(count.IsValueChanged);
            Assert.True(document.IsModified);
            Assert.True(document.CanRestoreValue);
            document.CancelChanges();
            // 5 is the count from the definition, since nothing changed it before the accept.
            Assert.Equal(5, count.Value);
            Assert.False(document.IsModified);

            count.Value = 9;
            Assert.Equal(EAcceptModificationStatus.eSucceeded, document.AcceptModifications(false));
            Assert.False(document.IsModified);
            // A successful accept makes 9 the PreviousValue, and ResetValue later restores it.
            Assert.Equal(9, count.PreviousValue);

            count.Value = 4;
            count.ResetValue();
            Assert.Equal(9, count.Value);

            // Values outside MinValue/MaxValue are clamped.
            count.Value = 50;
            // 50 lies above the maximum of 10, so 10 is stored.
            Assert.Equal(10, count.Value);
        }

        [Fact]
        public void PairedLists_RemoveLastItem_StayInStep()
        {
            var values = new SynchronizedObservableCollection();
            var ids = new SynchronizedObservableCollection();
            // Each list points at the other, so an add or remove on one is mirrored into its
            // partner.
            values.Other = ids;
            ids.Other = values;
            values.Add("Steel");
            values.Add("Plastic");
            values.RemoveAt(1);
            values.Add("Wood");
            Assert.Equal(2, ids.Count);
            Assert.False(values.IsLocked || ids.IsLocked);
        }
    }
}
