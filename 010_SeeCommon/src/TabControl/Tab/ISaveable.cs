namespace SeeCommon.TabControl.Tab 
{
    public interface ISaveable
    {
        /// <summary>
        /// Save reports success as a bool. SaveNotify and Discard return nothing.
        /// </summary>
        bool Save();

        bool CanSave();

        void Discard();

        // indicates whether save notify is running - similar to IsBusy
        bool IsSaveNotifying { get; set; }
        
        void SaveNotify();

        bool RequireSaveToProceed();
    }
}
