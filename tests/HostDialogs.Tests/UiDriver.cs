using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace HostDialogs.Tests
{
    /// <summary>
    /// Drives WinForms windows from a test: finds controls by name and closes the modal windows
    /// (message boxes, dialogs) that open while an action runs, recording their titles.
    /// </summary>
    internal static class UiDriver
    {
        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// The message of Mono's message box window (which draws it itself), as ": text".
        /// </summary>
        private static string MessageText(Form form)
        {
            System.Reflection.FieldInfo field = form.GetType().GetField("msgbox_text",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            return field == null ? "" : ": " + field.GetValue(form);
        }

        /// <summary>
        /// Runs the action; every window opened meanwhile is handed to onModal (which may look at
        /// it) and then closed. Returns the titles of those windows (with a message box's text); a
        /// failure inside onModal is thrown after the action.
        /// </summary>
        public static List<string> CloseModals(Action action, Action<Form> onModal = null)
        {
            HashSet<Form> before = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            List<string> titles = new List<string>();
            Exception failure = null;
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!before.Contains(form) && form.Visible)
                    {
                        titles.Add(form.Text + MessageText(form));
                        try
                        {
                            onModal?.Invoke(form);
                        }
                        catch (Exception ex)
                        {
                            failure = failure ?? ex;
                        }
                        form.Close();
                    }
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            if (failure != null)
            {
                throw new InvalidOperationException("check in a modal window failed", failure);
            }
            return titles;
        }
    }
}
