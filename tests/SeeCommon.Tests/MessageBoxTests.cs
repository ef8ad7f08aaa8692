using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using SeeCommon.SeeMessageBox;
using Xunit;

namespace SeeCommon.Tests
{
    /// <summary>
    /// SeeCommon's message box: the buttons of each kind with their captions and answers, the
    /// default button, and the answer when the box is closed without a button.
    /// </summary>
    public class MessageBoxTests
    {
        public MessageBoxTests()
        {
            WpfEnumShim.Install();
        }

        [Fact]
        public void Buttons_AnswersAndCloseResult_FollowTheButtonKind()
        {
            Check();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Check()
        {
            var yesNoCancel = SeeMessageBoxHelper.GetButtons(MessageBoxButton.YesNoCancel);
            Assert.Equal(new[] { 6, 7, 2 }, yesNoCancel.Select(b => (int)b.Value).ToArray());
            Assert.Equal(new[] { "Yes", "No", "Cancel" }, yesNoCancel.Select(b => b.Key).ToArray());

            Assert.Equal(MessageBoxResult.Cancel, SeeMessageBoxHelper.GetCloseResult(MessageBoxButton.YesNoCancel));
            Assert.Equal(MessageBoxResult.No, SeeMessageBoxHelper.GetCloseResult(MessageBoxButton.YesNo));
            Assert.Equal(MessageBoxResult.OK, SeeMessageBoxHelper.GetCloseResult(MessageBoxButton.OK));

            // An index past the last button falls back to the first.
            Assert.Equal(1, SeeMessageBoxHelper.GetDefaultIndex(MessageBoxButton.OKCancel, 1));
            Assert.Equal(0, SeeMessageBoxHelper.GetDefaultIndex(MessageBoxButton.OKCancel, 5));
        }
    }
}
