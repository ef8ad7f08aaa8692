using System.Windows.Input;

namespace SeePropertyCard
{
    public partial class SeePropertyGrid
    {
        /// <summary>
        /// Enter in a button editor commits the value as it does in the tree.
        /// </summary>
        private void buttonEdit_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                this.HandleEnterKey(e);
        }
    }
}
