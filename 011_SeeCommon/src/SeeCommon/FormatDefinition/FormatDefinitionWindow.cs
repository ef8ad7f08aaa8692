using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace SeeCommon.FormatDefinition
{
    /// <summary>
    /// The format definition editor: the format is the row of block buttons (each button's Tag is
    /// its block), beside the palette of block definitions, and the example line shows what the
    /// blocks give in their order. OK closes it with DialogResult true.
    /// </summary>
    class FormatDefinitionWindow : Window
    {
        private readonly WrapPanel formatPanel = new WrapPanel();
        private readonly StackPanel palette = new StackPanel();
        private readonly TextBlock exampleText = new TextBlock { Margin = new Thickness(BaseBlock.FormatButtonMargin) };

        /// <summary>
        /// The editor over the block definitions (double click or "Add to format" on a palette button
        /// adds a use of it) and the blocks of a format, sized, placed and shown as the setting says.
        /// </summary>
        public FormatDefinitionWindow(List<BaseBlock> blockDefinitions, List<BaseBlock> format, FormatWindowSetting setting)
        {
            Width = 600;
            Height = 200;
            Button okButton = new Button { Content = Properties.Resources.OKButton, MinWidth = 75, Margin = new Thickness(BaseBlock.FormatButtonMargin), IsDefault = true };
            okButton.Click += (sender, e) => DialogResult = true;
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(okButton);
            buttons.Children.Add(new Button { Content = Properties.Resources.CancelButton, MinWidth = 75, Margin = new Thickness(BaseBlock.FormatButtonMargin), IsCancel = true });
            DockPanel panel = new DockPanel();
            DockPanel.SetDock(buttons, Dock.Bottom);
            DockPanel.SetDock(exampleText, Dock.Bottom);
            DockPanel.SetDock(palette, Dock.Left);
            panel.Children.Add(buttons);
            panel.Children.Add(exampleText);
            panel.Children.Add(palette);
            panel.Children.Add(formatPanel);
            Content = panel;

            foreach (BaseBlock definition in blockDefinitions)
            {
                definition.SetParentWindow(this);
                // Uses already in the format count against the definition's MaxUse.
                definition.UseCount = format.Count(definition.IsBaseForFormatBlock);
                palette.Children.Add(definition.CreateBlockButton());
            }
            foreach (BaseBlock block in format)
                AddNewFormatElement(block, -1, true);

            if (setting.DialogSize.HasValue)
            {
                Width = setting.DialogSize.Value.Width;
                Height = setting.DialogSize.Value.Height;
            }
            if (setting.DialogPosition.HasValue)
            {
                WindowStartupLocation = WindowStartupLocation.Manual;
                Left = setting.DialogPosition.Value.X;
                Top = setting.DialogPosition.Value.Y;
            }
            if (setting.DialogState.HasValue)
                WindowState = setting.DialogState.Value;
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
            // The use no longer counts against its definition's MaxUse.
            BaseBlock definition = palette.Children.OfType<Button>().Select(b => (BaseBlock)b.Tag).FirstOrDefault(d => d.IsBaseForFormatBlock((BaseBlock)formatButton.Tag));
            if (definition != null)
                definition.UseCount--;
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
