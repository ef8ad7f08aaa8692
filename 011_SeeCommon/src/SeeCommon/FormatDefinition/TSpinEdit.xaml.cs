using System;
using System.Windows;
using System.Windows.Controls;

namespace SeeCommon.FormatDefinition
{
    /// <summary>
    /// Interaction logic for TSpinEdit.xaml
    /// </summary>
    public partial class TSpinEdit : UserControl
    {
        /// <summary>
        /// Parses the text box directly, so the spin buttons and typed edits are both read from the
        /// same text.
        /// </summary>
        public long Value
        {
            get { return Convert.ToInt64(Number.Text); }
            set { Number.Text = value.ToString(); }
        }

        public long SpinValue
        {
            get;
            set;
        }

        public long MaxValue
        {
            get;
            set;
        }

        public long MinValue
        {
            get;
            set;
        }


        /// <summary>
        /// Limits must be set before Value because assigning Value fires TextChanged, which checks
        /// the text against them.
        /// </summary>
        public TSpinEdit()
        {
            InitializeComponent();

            MaxValue = long.MaxValue;
            SpinValue = 1;
            MinValue = 1;

            // Setting the text here also stores the first accepted value in Number.Tag; a later
            // rejected edit restores from that Tag.
            Value = MinValue;
        }

        /// <summary>
        /// Controls number decrement, reaching the minimum
        /// </summary>
        /// <param name="sender"> TSpinEdit </param>
        /// <param name="e"> Button </param>
        private void Decrement_Click(object sender, RoutedEventArgs e)
        {
            long currentNumber = Convert.ToInt64(Number.Text);

            // Only the start value is checked, so a step larger than the distance to MinValue can
            // overshoot; TextChanged then rejects it and restores the last accepted value.
            if (currentNumber > MinValue)
            {
                Number.Text = (currentNumber - SpinValue).ToString();
            };
        }

        /// <summary>
        /// Controls number increment, reaching the maximum
        /// </summary>
        /// <param name="sender"> TSpinEdit </param>
        /// <param name="e"> Button </param>
        private void Increment_Click(object sender, RoutedEventArgs e)
        {
            long currentNumber = Convert.ToInt64(Number.Text);

            // Same as decrement: overshooting MaxValue is undone by the range check in
            // TextChanged.
            if (currentNumber < MaxValue)
            {
                Number.Text = (currentNumber + SpinValue).ToString();
            };
        }

        /// <summary>
        /// Number.Tag holds the last value that parsed and lay within MinValue..MaxValue. Every
        /// change either becomes the new Tag or is replaced by it.
        /// </summary>
        private void Number_TextChanged(object sender, TextChangedEventArgs e)
        {
            long currentNumber = 0;
            bool conversionError = false;

            //Make sure the Number textbox never becomes empty
            if (Number.Text.Length == 0)
            {
                // Assigning Text raises TextChanged again, which then accepts MinValue and stores
                // it in Tag.
                Number.Text = MinValue.ToString();
                return;
            }
            try
            {
                currentNumber = Convert.ToInt64(Number.Text);
            }
            catch (Exception)
            {
                conversionError = true;
            };
            
            //Only allows to introduce values between the minimum and the maxium 
            if (conversionError || currentNumber < MinValue || currentNumber > MaxValue)
            {
                // The caret is kept at the same distance from the end, so after a rejected
                // keystroke it stays beside the same digits.
                int indexFromEnd = Number.Text.Length - Number.CaretIndex;

                Number.Text = Number.Tag.ToString();
                Number.CaretIndex = Math.Max(0, Number.Text.Length - indexFromEnd);
            }
            else
            {
                Number.Tag = currentNumber;
            };
        }

    }
}
