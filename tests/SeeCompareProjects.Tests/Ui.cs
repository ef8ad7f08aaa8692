using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace SeeCompareProjects.Tests
{
    /// <summary>
    /// Drives the windows that open while an action runs: a modal window (message box, question) is
    /// answered with the given result, a modeless one (the program's main dialog) is handed to
    /// onShown and then closed. Returns the titles and message texts seen.
    /// </summary>
    internal static class Ui
    {
        public static List<string> Run(Action action, DialogResult answer, Action<Form> onShown = null)
        {
            HashSet<Form> before = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            List<string> seen = new List<string>();
            Exception failure = null;
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                List<Form> open = Application.OpenForms.Cast<Form>().Where(f => !before.Contains(f) && f.Visible).ToList();
                Form modal = open.LastOrDefault(f => f.Modal);
                if (modal != null)
                {
                    seen.Add(modal.Text + MessageText(modal));
                    modal.DialogResult = answer;
                    return;
                }
                foreach (Form form in open)
                {
                    try
                    {
                        onShown?.Invoke(form);
                    }
                    catch (Exception ex)
                    {
                        failure = failure ?? ex;
                    }
                    form.Close();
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
                throw new InvalidOperationException("check in a window failed", failure);
            }
            return seen;
        }

        /// <summary>The text of Mono's message box window (which draws it itself), as ": text".</summary>
        private static string MessageText(Form form)
        {
            FieldInfo field = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            return field == null ? "" : ": " + field.GetValue(form);
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }
    }
}
