/*
 * Exposes an attached property that, on a ButtonEdit, switches the editor's first actual button on
 * or off, and reads that button's enabled state back instead of a stored value.
 */
using DevExpress.Xpf.Editors;
using System;
using System.Windows;

namespace SeePropertyCard
{
    public class DisableActualButton
    {
        /// <summary>
        /// Registered with ButtonEdit as owner and a default of false; the accessors below work on
        /// the button directly.
        /// </summary>
        public static readonly DependencyProperty IsDefaultButtonEnabledProperty =
            DependencyProperty.RegisterAttached("IsDefaultButtonEnabled", typeof(bool), typeof(ButtonEdit), new PropertyMetadata(false));

        public static void SetIsDefaultButtonEnabled(UIElement element, Boolean value)
        {
            try
            {
                ButtonEdit btnEdit = element as ButtonEdit;
                // Non-ButtonEdit elements and editors without buttons are left untouched; any
                // exception is swallowed, leaving the button unchanged.
                if (btnEdit != null && btnEdit.ActualButtons.Count > 0)
                {
                    ButtonInfo defaultBtn = btnEdit.ActualButtons[0] as ButtonInfo;
                    if (defaultBtn != null)
                    {
                        defaultBtn.IsEnabled = value;
                    }
                }
            }
            catch (Exception) { }
        }

        public static Boolean GetIsDefaultButtonEnabled(UIElement element)
        {
            try
            {
                ButtonEdit btnEdit = element as ButtonEdit;
                if (btnEdit != null && btnEdit.ActualButtons.Count > 0)
                {
                    ButtonInfo defaultBtn = btnEdit.ActualButtons[0] as ButtonInfo;
                    if (defaultBtn != null)
                    {
                        return defaultBtn.IsEnabled;
                    }
                }
            }
            catch (Exception) { }
            // Reached when no first ButtonInfo is found, so such elements report enabled.
            return true;
        }
    }
}
