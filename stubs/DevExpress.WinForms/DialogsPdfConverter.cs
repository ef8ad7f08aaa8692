// Stand-in for DevExpress XtraEditors (WinForms), the members SeePdfConverter's progress dialog
// uses: ProgressBarControl.Properties (RepositoryItemProgressBar) passing its settings on to the bar.
// ProgressBarControl itself is in XtraEditors.cs; Properties is given here as a C# extension
// property so that file stays as it is.
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>Progress bar settings; each one is passed on to the bar that owns them.</summary>
    public class RepositoryItemProgressBar : RepositoryItem
    {
        private readonly ProgressBar owner;

        public RepositoryItemProgressBar(ProgressBar owner)
        {
            this.owner = owner;
        }

        public int Step { get => owner.Step; set => owner.Step = value; }
        public int Maximum { get => owner.Maximum; set => owner.Maximum = value; }
        public int Minimum { get => owner.Minimum; set => owner.Minimum = value; }
        public bool ShowTitle { get; set; }
        public bool PercentView { get; set; } = true;
    }
}

namespace DevExpress.XtraEditors
{
    public static class ProgressBarControlProperties
    {
        private static readonly ConditionalWeakTable<ProgressBarControl, RepositoryItemProgressBar> properties =
            new ConditionalWeakTable<ProgressBarControl, RepositoryItemProgressBar>();

        extension(ProgressBarControl control)
        {
            public RepositoryItemProgressBar Properties => properties.GetValue(control, c => new RepositoryItemProgressBar(c));
        }
    }
}
