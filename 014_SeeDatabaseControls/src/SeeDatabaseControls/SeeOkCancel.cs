/*
 * A bottom-docked button strip whose four buttons each forward their Click to a parameterless
 * event of their own. Layout is not done by docking: PlaceButtons sets positions by hand. It runs
 * again on every resize and after each visibility change, so hidden buttons leave no gap.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SeeDatabaseControls
{
    /// <summary>
    /// The button bar at the bottom of the database dialogs: OK, Cancel, Close and Settings, each
    /// raising its own event. Which buttons show is set by the Set...Visibility calls.
    /// </summary>
    public class SeeOkCancel : DevExpress.XtraEditors.XtraUserControl
    {
        public delegate void OnOkEventHandler();
        public delegate void OnCancelEventHandler();
        public delegate void OnCloseEventHandler();
        public delegate void OnSettingsEventHandler();

        public event OnOkEventHandler OnOkCancelDialogOK;
        public event OnCancelEventHandler OnOkCancelDialogCancel;
        public event OnCloseEventHandler OnOkCancelDialogClose;
        public event OnSettingsEventHandler OnOkCancelDialogSettings;

        private readonly DevExpress.XtraEditors.SimpleButton okCtrl = new DevExpress.XtraEditors.SimpleButton();
        private readonly DevExpress.XtraEditors.SimpleButton cancelCtrl = new DevExpress.XtraEditors.SimpleButton();
        private readonly DevExpress.XtraEditors.SimpleButton closeCtrl = new DevExpress.XtraEditors.SimpleButton();
        private readonly DevExpress.XtraEditors.SimpleButton settingsCtrl = new DevExpress.XtraEditors.SimpleButton();

        public SeeOkCancel()
        {
            // The 36-pixel height leaves room for a 25-pixel button with a 6-pixel margin above
            // it.
            Dock = DockStyle.Bottom;
            Height = 36;
            okCtrl.Text = "OK";
            cancelCtrl.Text = "Cancel";
            closeCtrl.Text = "Close";
            settingsCtrl.Text = Properties.Resources.DialogSettings;
            okCtrl.Name = "okCtrl";
            cancelCtrl.Name = "cancelCtrl";
            closeCtrl.Name = "closeCtrl";
            settingsCtrl.Name = "settingsCtrl";
            // Close and Settings start hidden, while OK and Cancel show until a Set...Visibility
            // call changes them.
            closeCtrl.Visible = false;
            settingsCtrl.Visible = false;

            // When no handler is attached, a click does nothing.
            okCtrl.Click += (s, e) => OnOkCancelDialogOK?.Invoke();
            cancelCtrl.Click += (s, e) => OnOkCancelDialogCancel?.Invoke();
            closeCtrl.Click += (s, e) => OnOkCancelDialogClose?.Invoke();
            settingsCtrl.Click += (s, e) => OnOkCancelDialogSettings?.Invoke();

            foreach (Button b in new Button[] { settingsCtrl, okCtrl, cancelCtrl, closeCtrl })
            {
                b.Size = new Size(85, 25);
                Controls.Add(b);
            }
            PlaceButtons();
        }

        public void SetOkVisibility(bool visible) { okCtrl.Visible = visible; PlaceButtons(); }
        public void SetCancelVisibility(bool visible) { cancelCtrl.Visible = visible; PlaceButtons(); }
        public void SetCloseVisibility(bool visible) { closeCtrl.Visible = visible; PlaceButtons(); }
        public void SetSettingsVisibility(bool visible) { settingsCtrl.Visible = visible; PlaceButtons(); }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            PlaceButtons();
        }

        /// <summary>
        /// Settings sits on the left; OK, Cancel and Close are right-aligned in that order.
        /// </summary>
        private void PlaceButtons()
        {
            // Walks right to left from a 6-pixel margin, taking each visible button's width plus a
            // 6-pixel gap. Example: at width 400 with Close hidden, Cancel goes to x 309 and OK to
            // x 218.
            int x = ClientSize.Width - 6;
            foreach (Button b in new Button[] { closeCtrl, cancelCtrl, okCtrl })
            {
                if (!b.Visible) continue;
                x -= b.Width;
                b.Location = new Point(x, 6);
                x -= 6;
            }
            // Settings is placed at the left edge whether or not it is visible.
            settingsCtrl.Location = new Point(6, 6);
        }
    }
}
