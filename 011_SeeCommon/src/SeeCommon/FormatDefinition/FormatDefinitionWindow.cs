using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace SeeCommon.FormatDefinition
{
    /// <summary>
    /// The format definition editor: the format is the row of block buttons (each button's Tag is
    /// its block), and the example line shows what the blocks give in their order.
    /// </summary>
    class FormatDefinitionWindow : Window
    {
        private readonly WrapPanel formatPanel = new WrapPanel();
        private readonly TextBlock exampleText = new TextBlock { Margin = new Thickness(BaseBlock.FormatButtonMargin) };

        public FormatDefinitionWindow()
        {
            Width = 600;
            Height = 200;
            DockPanel panel = new DockPanel();
            DockPanel.SetDock(exampleText, Dock.Bottom);
            panel.Children.Add(exampleText);
            panel.Children.Add(formatPanel);
            Content = panel;
        }

        /// <summary>
        /// The blocks of the format in their order.
        /// </summary>
        public IEnumerable<BaseBlock> FormatBlocks
        {
            get { return formatPanel.Children.OfType<Button>().Select(b => (BaseBlock)b.Tag); }
        }

        /// <summary>
        /// Adds the block to the format at the position (-1 or past the end: last), as a new use of
        /// the block or, with useExistingBlock, as the block itself.
        /// </summary>
        public void AddNewFormatElement(BaseBlock block, int position, bool useExistingBlock)
        {
            if (block.MaxUse > 0 && block.UseCount >= block.MaxUse && !useExistingBlock)
                return;
            Button formatButton = block.CreateFormatButton(useExistingBlock);
            ((BaseBlock)formatButton.Tag).SetParentWindow(this);
            if (position < 0 || position > formatPanel.Children.Count)
                formatPanel.Children.Add(formatButton);
            else
                formatPanel.Children.Insert(position, formatButton);
            UpdateExample();
        }

        /// <summary>
        /// Removes the block's button from the format.
        /// </summary>
        public void RemoveFormatElement(Button formatButton)
        {
            formatPanel.Children.Remove(formatButton);
            UpdateExample();
        }

        /// <summary>
        /// Shows the example of the whole format: each block's example in order.
        /// </summary>
        public void UpdateExample()
        {
            StringBuilder example = new StringBuilder();
            foreach (BaseBlock block in FormatBlocks)
                example.Append(block.GetExampleString());
            exampleText.Text = example.ToString();
        }
    }
}
