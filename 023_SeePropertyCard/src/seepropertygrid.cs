namespace SeePropertyCard
{
    using DevExpress.Mvvm;
    using DevExpress.Xpf.Bars;
    using DevExpress.Xpf.Core;
    using DevExpress.Xpf.Core.Serialization;
    using DevExpress.Xpf.Editors;
    using DevExpress.Xpf.Editors.Settings;
    using DevExpress.Xpf.Grid;
    using DevExpress.Xpf.Grid.LookUp;
    using DevExpress.Xpf.Grid.TreeList;
    using DevExpress.Xpf.LayoutControl;
    using Microsoft.Win32;
    using SeeCommon.SeeMessageBox;
    using SeePropertyCard;
    using SeePropertyCard.Api;
    using SeePropertyCard.Controls;
    using SeePropertyCard.PropertyGrid.Editors;
    using SeePropertyCard.PropertyGrid.Views;
    using System;
    using System.CodeDom.Compiler;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Navigation;
    using System.Windows.Threading;
    using System.Xml;
    using System.Xml.Linq;

    public partial class SeePropertyGrid: UserControl, INotifyPropertyChanged, IComponentConnector, IStyleConnector
    {
        private SeePropertyGridDataContext _DataContext;
        private bool _CanReportUIException = false;
        private IPropertyCardEventTrace _EventTrace;
        private CultureID _DisplayCultureID = CultureID.Default;
        private CultureID _ValuesCultureID = CultureID.Default;
        private bool _EnableToolTipsOnChangedProperties = true;
        private bool _EnableContextMenu = true;
        private bool _EditableEditors = true;
        private InternalMessageBoxProviderImplementation _MessageBoxProvider;
        private HorizontalCellAlignment _ValueCellContentAlignment = HorizontalCellAlignment.Default;
        internal bool alreadyHandled = false;
        private bool _ExpandCollapseLock = false;
        private AutoBoolean _ShowIconColumn = AutoBoolean.Auto;
        private AutoBoolean _ShowCategoryExpander = AutoBoolean.Auto;

        internal SeePropertyGrid PropertyCardControl;
        internal DockPanel barPropertyCard;
        internal ToolBarControl barMain;
        internal BarButtonItem barButtonItemExpandAll;
        internal BarButtonItem barButtonItemCollapseAll;
        internal BarButtonItem barButtonItemSave;
        internal BarButtonItem barButtonItemCancel;
        internal BarEditItem barComboItemLanguage;
        internal BarButtonItem barButtonItemCustomize;
        internal CaptionBar notification_CaptionBar;
        internal TreeListControl treeListProperties;
        internal TreeListView treeListViewProperties;
        internal LayoutGroup descriptionLayoutGriup;
        internal Label labelPropertyName;
        internal Label labelPropertyDescription;
        private bool _contentLoaded;

        public SeePropertyGrid()
        {
            this._DataContext = new SeePropertyGridDataContext(this);
            base.DataContext = this._DataContext;
            this.InitializeComponent();

            this._MessageBoxProvider = new InternalMessageBoxProviderImplementation(this);

            this.DetectLanguage();
        }

        private class InternalMessageBoxProviderImplementation : PythonScriptMessageBoxProvider
        {
            private SeePropertyGrid _Parent = null;

            internal InternalMessageBoxProviderImplementation(SeePropertyGrid parent)
            {
                this._Parent = parent;
            }

            protected override MessageBoxResult InternalShow(
                string message, string caption, MessageBoxImage iconType, MessageBoxButton button, uint defaultButtonIndex)
            {
                if (this._Parent != null)
                {
                    var messageBoxResult = SeeMessageBoxHelper.Show(
                        Window.GetWindow(this._Parent), message, caption,
                        button, ConvertIconType(iconType), defaultButtonIndex);
                    switch (messageBoxResult)
                    {
                        case 1:
                            return MessageBoxResult.OK;
                        case 2:
                            return MessageBoxResult.Cancel;
                        case 6:
                            return MessageBoxResult.Yes;
                        case 7:
                            return MessageBoxResult.No;
                    }
                }
                return MessageBoxResult.None;
            }

            private static EIconType ConvertIconType(MessageBoxImage image)
            {
                switch (image)
                {
                    case MessageBoxImage.Asterisk:
                    default:
                        return EIconType.Info;
                    case MessageBoxImage.Hand:
                        return EIconType.Error;
                    case MessageBoxImage.Question:
                        return EIconType.Question;
                    case MessageBoxImage.Exclamation:
                        return EIconType.Warning;
                }
            }
        }

        public event SeePropertyValueChangedEventHandler SeePropertyValueChanged;

        public event SeePropertyValueValidateEventHandler SeePropertyValueValidate;

        public event SeePropertyGridPopUpShowingEventHandler SeePopUpShowing;

        public event SeePropertyGridAcceptValuesFinishEventHandler AcceptValuesFinished;

        public event SeePropertyLinkClickedEventHandler SeePropertyLinkClicked;

        public event SeeStringPropertyButtonClickedEventHandler SeeStringPropertyButtonClicked;

        public event SeePropertyGridDocumentValuesLoadedEventHandler DocumentValuesLoaded;

        public event PropertyScriptErrorEventHandler PropertyScriptError;

        public event DocumentScriptErrorEventHandler DocumentScriptError;

        public event PropertyScriptExecutedEventHandler PropertyScriptExecuted;

        public event DocumentScriptExecutedEventHandler DocumentScriptExecuted;

        public event AcceptModificationsEventHandler AcceptModificationsWarningsOccured;

        public event AcceptModificationsEventHandler AcceptModificationsErrorsOccured;

        public event SelectedPropertyChangedEventHandler SelectedPropertyChanged;

        public event UIExceptionCatchedEventHandler UIExceptionCatched;

        public event UserHiddenPropertiesChangedEventHandler UserHiddenPropertiesChanged;

        private void value_CategoryExpandedCollapsed(object sender, CategoryEventArgs e)
        {
            var node = this.treeListViewProperties.GetNodeByContent(e.Category);
            if (node != null)
                node.IsExpanded = e.Category.IsExpanded;
        }        

        private void value_CategoryVisibilityChanged(object sender, CategoryEventArgs e)
        {
            var category = e.Category;
            category.ApplyActualIsVisibleState(category.IsVisible, category.IsVisible);

            if (category.IsVisible)
                treeListProperties.RefreshData();
        }

        private void value_DocumentStateLoaded(object sender, EventArgs e)
        {
            // Update categories expand/collapse state
            this.UpdateCategoriesState();
        }

        private void UpdateCategoryState(PropertyBase property)
        {
            var category = property as Category;
            if (category != null)
            {
                var node = this.treeListViewProperties.GetNodeByContent(property);
                if (node != null)
                {
                    node.IsExpanded = category.IsExpanded;
                }
                foreach (var item in category.Items)
                {
                    if (item.IsCategory)
                        this.UpdateCategoryState(item);
                }
            }
        }

        private void UpdateCategoriesState()
        {
            if (this.Document != null)
            {
                foreach (var item in this.Document.Items)
                {
                    this.UpdateCategoryState(item);
                }
            }
        }

        private void value_EndDocumentUpdate(object sender, EventArgs e)
        {
            this.treeListProperties.EndDataUpdate();
        }

        private void value_BeginDocumentUpdate(object sender, EventArgs e)
        {
            this.treeListProperties.BeginDataUpdate();
        }

        internal void OnUIExceptionCatched(Exception exception)
        {
            bool bHandled = false;
            var eventHandler = this.UIExceptionCatched;

            if (eventHandler != null)
            {
                var e = new UIExceptionCatchedEventArgs(exception);
                eventHandler(this, e);
                bHandled = e.Handled;
            }

            if (this.EventTrace != null)
            {
                this.EventTrace.ReportException(exception);
            }

            if (this.CanReportUIException && !bHandled)
            {
                SeeMessageBoxHelper.Show(Window.GetWindow(this), exception.Message,
                    SeePropertyCard.Properties.Resources.Warning, MessageBoxButton.OK, EIconType.Warning, 0);
            }
        }

        public bool CanReportUIException
        {
            get
            {
                return this._CanReportUIException;
            }
            set
            {
                this._CanReportUIException = value;
            }
        }

        public ApiDocument Document
        {
            get
            {
                return this._DataContext.Document;
            }
            internal set
            {
                this._DataContext.Document = value;
            }
        }

        public void SetDocument(ApiDocument document)
        {
            this.SetDocument(document, true);
        }

        public void SetDocument(ApiDocument document, bool reload)
        {
            try
            {
                this.treeListProperties.BeginDataUpdate();
                var oldDocument = this._DataContext.Document;

                if (oldDocument == document)
                {
                    return;
                }

                // Detach old document
                if (oldDocument != null)
                {
                    oldDocument.PropertyScriptError -= this.value_ActionScriptError;
                    oldDocument.DocumentScriptError -= this.value_DocumentScriptError;
                    oldDocument.PropertyScriptExecuted -= this.value_ActionScriptExecuted;
                    oldDocument.DocumentScriptExecuted -= this.value_DocumentScriptExecuted;
                    oldDocument.DocumentValuesLoaded -= this.value_DocumentValuesLoaded;
                    oldDocument.ValidationScriptError -= this.value_ValidationScriptError;
                    oldDocument.PropertyVisibilityChanged -= this.value_PropertyVisibilityChanged;
                    oldDocument.StringPropertyLinkClicked -= this.value_StringPropertyLinkClicked;
                    oldDocument.StringPropertyButtonClicked -= this.value_StringPropertyButtonClicked;
                    oldDocument.PropertyValueChanged -= this.value_PropertyValueChanged;
                    oldDocument.BeginDocumentUpdate -= this.value_BeginDocumentUpdate;
                    oldDocument.EndDocumentUpdate -= this.value_EndDocumentUpdate;
                    oldDocument.DocumentStateLoaded -= this.value_DocumentStateLoaded;
                    oldDocument.CategoryExpandedCollapsed -= this.value_CategoryExpandedCollapsed;
                    oldDocument.CategoryVisibilityChanged -= this.value_CategoryVisibilityChanged;
                    oldDocument.DetectViewChanges -= this.value_DetectViewChanges;
                    oldDocument.EventTrace = null;
                    oldDocument.OnDocumentDetached();
                    oldDocument.EventTrace = null;
                    oldDocument.ActualContentAlignment = HorizontalCellAlignment.Default;
                    oldDocument.MessageBoxProvider = null;
                    oldDocument.PropertyCardControl = null;
                }

                this._DataContext.Document = null;
                this._DataContext.Document = document;

                // Attach new document
                if (document != null)
                {
                    document.PropertyCardControl = this;
                    document.MessageBoxProvider = this.MessageBoxProvider;
                    document.ActualContentAlignment = this.ValueCellContentAlignment;
                    document.EventTrace = this._EventTrace;
                    document.OnDocumentAttached();
                    document.PropertyScriptError += this.value_ActionScriptError;
                    document.DocumentScriptError += this.value_DocumentScriptError;
                    document.PropertyScriptExecuted += this.value_ActionScriptExecuted;
                    document.DocumentScriptExecuted += this.value_DocumentScriptExecuted;
                    document.DocumentValuesLoaded += this.value_DocumentValuesLoaded;
                    document.ValidationScriptError += this.value_ValidationScriptError;
                    document.PropertyVisibilityChanged += this.value_PropertyVisibilityChanged;
                    document.StringPropertyLinkClicked += this.value_StringPropertyLinkClicked;
                    document.StringPropertyButtonClicked += this.value_StringPropertyButtonClicked;
                    document.PropertyValueChanged += this.value_PropertyValueChanged;
                    document.BeginDocumentUpdate += this.value_BeginDocumentUpdate;
                    document.EndDocumentUpdate += this.value_EndDocumentUpdate;
                    document.DocumentStateLoaded += this.value_DocumentStateLoaded;
                    document.CategoryExpandedCollapsed += this.value_CategoryExpandedCollapsed;
                    document.CategoryVisibilityChanged += this.value_CategoryVisibilityChanged;
                    document.DetectViewChanges += this.value_DetectViewChanges;

                    try
                    {
                        document.BeginBatchOperation(BatchOperationType.PresentationUpdate);

                        this.DetectLanguage(false);
                        this.ValuesCultureID = this._ValuesCultureID;
                    }
                    finally
                    {
                        document.EndBatchOperation();
                    }

                    document.Rebind();
                    this._DataContext.ForceModificationsCheck();
                    this._DataContext.RefreshCultures();

                    if (reload)
                    {
                        this._DataContext.RefreshIsExpandedForCategories();
                        this.ExpandCategories();
                        if (document.SelectedPropertyId == null && document.SelectedPropertyGroupId == null)
                        {
                            Property firstVisibleProperty = document.SelectSingle<Property>(By.All());
                            if (document.EventTrace != null)
                            {
                                if (firstVisibleProperty != null)
                                {
                                    document.EventTrace.ReportMessage(document, "Selected property in view: (First Visible: GroupId: '{0}', Id: '{1}')",
                                        firstVisibleProperty.GroupId, firstVisibleProperty.Id);
                                }
                                else
                                {
                                    document.EventTrace.ReportMessage(document, "No property to select");
                                }
                            }
                            this.SelectProperty(firstVisibleProperty);
                        }
                        else
                        {
                            if (document.EventTrace != null)
                            {
                                document.EventTrace.ReportMessage(document, "Selected property in view: (Specified: GroupId: '{0}', Id: '{1}')",
                                    document.SelectedPropertyGroupId, document.SelectedPropertyId);
                            }
                            this.SelectProperty(document.SelectedPropertyId, document.SelectedPropertyGroupId);
                        }
                    }
                    else
                    {
                        if (oldDocument != null)
                        {
                            using (oldDocument.EnterMode(DocumentMode.RunTime))
                            {
                                ApiDocument.ApplyState<Category>(this.Document, oldDocument, (target, source) =>
                                {
                                    target.IsExpanded = source.IsExpanded;
                                });
                            }
                        }

                        this._DataContext.RefreshIsExpandedForCategories();
                        this.ExpandCategories();
                    }

                    this.ApplyViewCustomizationSettings(document);

                    // Update Actual Visible for all loaded (e.g. after saving 
                    // changed state after loading the previously saved one)
                    foreach (var p in document.SelectAll<PropertyBase>(By.All()))
                    {
                        p.ActualIsVisible = p.IsVisible;
                    }

                    if (this.Document != null)
                    {
                        this.Document.Counter_Reset_PropertiesHiddenByUser();

                        if (this.Document.ActualShowHiddenPropertiesNotification)
                        {
                            this.NotifyHiddenPropertiesCounter(this.Document);
                        }
                    }
                }
                this.RaisePropertyChanged(() => Document);
            }
            finally
            {
                this.treeListProperties.EndDataUpdate();
            }
        }

        private void value_DetectViewChanges(object sender, EventArgs e)
        {
            if (this.Document != null)
            {
                this.ApplyViewCustomizationSettings(this.Document);
            }
        }

        private void ApplyViewCustomizationSettings(ApiDocument document)
        {
            if (document.CustomizationSettings.ShowCategoryExpander != null)
            {
                this.ShowCategoryExpander = document.CustomizationSettings.ShowCategoryExpander.Value;
            }
            if (document.CustomizationSettings.ShowIconColumn != null)
            {
                this.ShowIconColumn = document.CustomizationSettings.ShowIconColumn.Value;
            }
            if (document.CustomizationSettings.ShowRowSelector != null)
            {
                this.ShowRowSelector = document.CustomizationSettings.ShowRowSelector.Value;
            }
            if (document.CustomizationSettings.ShowColumnHeaders != null)
            {
                this.ShowColumnHeaders = document.CustomizationSettings.ShowColumnHeaders.Value;
            }

            var modifiedBackColor = SystemColors.MenuBarBrush;
            var modifiedForeColor = SystemColors.MenuTextBrush;
            var referenceBackColor = SystemColors.MenuBarBrush;
            var referenceForeColor = SystemColors.MenuTextBrush;
            var mandatoryFieldBackColor = SystemColors.MenuBarBrush;
            var mandatoryFieldForeColor = SystemColors.MenuTextBrush;
            if (document.CustomizationSettings.ModifiedFieldsHighlight.TextBackground != null)
            {
                modifiedBackColor = new SolidColorBrush(document.CustomizationSettings.ModifiedFieldsHighlight.TextBackground.Value);
            }
            if (document.CustomizationSettings.ModifiedFieldsHighlight.TextColor != null)
            {
                modifiedForeColor = new SolidColorBrush(document.CustomizationSettings.ModifiedFieldsHighlight.TextColor.Value);
            }
            if (document.CustomizationSettings.ReferenceFieldsHighlight.TextBackground != null)
            {
                referenceBackColor = new SolidColorBrush(document.CustomizationSettings.ReferenceFieldsHighlight.TextBackground.Value);
            }
            if (document.CustomizationSettings.ReferenceFieldsHighlight.TextColor != null)
            {
                referenceForeColor = new SolidColorBrush(document.CustomizationSettings.ReferenceFieldsHighlight.TextColor.Value);
            }
            if (document.CustomizationSettings.MandatoryFieldsHighlight.TextBackground != null)
            {
                mandatoryFieldBackColor = new SolidColorBrush(document.CustomizationSettings.MandatoryFieldsHighlight.TextBackground.Value);
            }
            if (document.CustomizationSettings.MandatoryFieldsHighlight.TextColor != null)
            {
                mandatoryFieldForeColor = new SolidColorBrush(document.CustomizationSettings.MandatoryFieldsHighlight.TextColor.Value);
            }

            this.treeListProperties.Resources["brushCellStyleModifiedBackground"] = modifiedBackColor;
            this.treeListProperties.Resources["brushCellStyleModifiedForeground"] = modifiedForeColor;
            this.treeListProperties.Resources["brushCellStyleReferenceBackground"] = referenceBackColor;
            this.treeListProperties.Resources["brushCellStyleReferenceForeground"] = referenceForeColor;
            this.treeListProperties.Resources["brushCellStyleMandatoryBackground"] = mandatoryFieldBackColor;
            this.treeListProperties.Resources["brushCellStyleMandatoryForeground"] = mandatoryFieldForeColor;

            if (this.EventTrace != null)
            {
                this.EventTrace.ReportEvent(this.Document, "Apply view customization settings: ", "Category Expander: {0}, Icon: {1}, Row Selector: {2}, Column Headers: {3}",
                    this.treeListViewProperties.ShowNodeImages, this.treeListViewProperties.ShowRootIndent,
                    this.ShowRowSelector, this.ShowColumnHeaders);
            }
        }

        public bool IsIconColumnVisible
        {
            get
            {
                return this.treeListViewProperties.ShowNodeImages;
            }
        }

        public bool IsCategoryExpanderColumnVisible
        {
            get
            {
                return this.treeListViewProperties.ShowRootIndent;
            }
        }

        [DefaultValue(true)]
        [Browsable(true)]
        public bool DescriptionVisible
        {
            get
            {
                return Visibility.Visible == this.descriptionLayoutGriup.Visibility;
            }
            set
            {
                var Visibility = value ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

                this.descriptionLayoutGriup.Visibility = Visibility;
                this.RaisePropertyChanged(() => DescriptionVisible);
            }
        }

        [DefaultValue(true)]
        [Browsable(true)]
        public bool MainToolbarVisible
        {
            get
            {
                return this._DataContext.IsMainToolbarVisible;
            }
            set
            {
                this._DataContext.IsMainToolbarVisible = value;
            }
        }

        [DefaultValue(true)]
        [Browsable(true)]
        public bool ExpandAllButtonVisible
        {
            get
            {
                return this._DataContext.IsExpandAllButtonVisible;
            }
            set
            {
                this._DataContext.IsExpandAllButtonVisible = value;
            }
        }

        [DefaultValue(true)]
        [Browsable(true)]
        public bool CollapseAllButtonVisible
        {
            get
            {
                return this._DataContext.IsCollapseAllButtonVisible;
            }
            set
            {
                this._DataContext.IsCollapseAllButtonVisible = value;
            }
        }

        [DefaultValue(true)]
        [Browsable(true)]
        public bool SaveButtonVisible
        {
            get
            {
                return this._DataContext.IsSaveButtonVisible;
            }
            set
            {
                this._DataContext.IsSaveButtonVisible = value;
            }
        }

        [DefaultValue(true)]
        [Browsable(true)]
        public bool CancelButtonVisible
        {
            get
            {
                return this._DataContext.IsCancelButtonVisible;
            }
            set
            {
                this._DataContext.IsCancelButtonVisible = value;
            }
        }

        public bool AllowUserCustomization
        {
            get
            {
                return this._DataContext.AllowUserCustomization;
            }
            set
            {
                this._DataContext.AllowUserCustomization = value;
            }
        }

        [DefaultValue(false)]
        [Browsable(true)]
        public bool LanguagesComboVisible
        {
            get
            {
                return this._DataContext.LanguageComboVisible;
            }
        }

        public CultureID DisplayCultureID
        {
            get
            {
                return this._DisplayCultureID;
            }
            set
            {
                var cultureID = value.AsPresentationCulture;
                this._DisplayCultureID = cultureID;

                if (this.Document != null)
                {
                    this.Document.DisplayCultureID = cultureID;
                }

                if (this.EventTrace != null)
                {
                    this.EventTrace.ReportMessage(Document, "Forced ValueCultureID = '{0}'", cultureID.ToString());
                }
                this.RaisePropertyChanged(() => DisplayCultureID);
            }
        }

        public CultureID ValuesCultureID
        {
            get
            {
                return this._ValuesCultureID;
            }
            set
            {
                this._ValuesCultureID = value;
                if (this.Document != null)
                {
                    this.Document.ValuesCultureID = value;
                }
                this.RaisePropertyChanged(() => ValuesCultureID);
            }
        }

        public IPropertyCardEventTrace EventTrace
        {
            get
            {
                return this._EventTrace;
            }
            set
            {
                this._EventTrace = value;
                this.RaisePropertyChanged(() => EventTrace);
            }
        }

        [DefaultValue(true)]
        [Browsable(true)]
        public bool EnableToolTipsOnChangedProperties
        {
            get
            {
                return this._EnableToolTipsOnChangedProperties;
            }
            set
            {
                this._EnableToolTipsOnChangedProperties = value;
                this.RaisePropertyChanged(() => EnableToolTipsOnChangedProperties);
            }
        }

        [DefaultValue(true)]
        [Browsable(true)]
        public bool EnableContextMenu
        {
            get
            {
                return this._EnableContextMenu;
            }
            set
            {
                this._EnableContextMenu = value;
                this.RaisePropertyChanged(() => EnableContextMenu);
            }
        }

        [DefaultValue(true)]
        [Browsable(true)]
        public bool Editable
        {
            get
            {
                return this._EditableEditors;
            }
            set
            {
                this._EditableEditors = value;
                this.RaisePropertyChanged(() => Editable);
            }
        }

        [Browsable(true)]
        public HorizontalCellAlignment ValueCellContentAlignment
        {
            get
            {
                return this._ValueCellContentAlignment;
            }
            set
            {
                if (value != this._ValueCellContentAlignment)
                {
                    this._ValueCellContentAlignment = value;
                    if (this.Document != null)
                    {
                        this.Document.ActualContentAlignment = value;
                    }
                    this.RaisePropertyChanged(() => ValueCellContentAlignment);
                }
            }
        }

        public void DetectLanguage()
        {
            this.DetectLanguage(true);
        }

        public void DetectLanguage(bool includeValuesLanguage)
        {
            var cultureID = new CultureID(System.Threading.Thread.CurrentThread.CurrentUICulture);
            this.DisplayCultureID = cultureID;

            if (includeValuesLanguage)
            {
                this.ValuesCultureID = cultureID;
            }
        }

        public void Refresh()
        {
            this.treeListProperties.RefreshData();
        }

        public EAcceptModificationStatus AcceptCurrentModifications()
        {
            var ae = this.treeListViewProperties.ActiveEditor;
            if (ae != null)
            {
                this.treeListViewProperties.PostEditor();
                this.treeListViewProperties.CommitEditing(true, false);
                this.treeListViewProperties.ValidateEditor();
                this.treeListViewProperties.CloseEditor();
                if (ae != null && ae.ValidationError != null)
                {
                    this.treeListViewProperties.PostEditor();
                    this.treeListViewProperties.CommitEditing(true, true);
                    this.treeListViewProperties.CloseEditor();
                    return EAcceptModificationStatus.eErrorsExists;
                }
            }

            var status = EAcceptModificationStatus.eSucceeded;
            var document = this._DataContext.Document;

            var p = this.SelectedProperty;
            if (document != null && p != null)
            {
                if (document.EventTrace != null)
                {
                    document.EventTrace.RegionBegin(this, "AcceptModifications", string.Empty);
                }

                status = document.AcceptPropertyModifications(p, bForceWarningsIgnoring: false);

                if (status == EAcceptModificationStatus.eWaringsExist)
                {
                    var eventHandler = this.AcceptModificationsWarningsOccured;
                    var e = new AcceptModificationsEventArgs(document, EAcceptModificationStatus.eWaringsExist);

                    if (eventHandler != null)
                        eventHandler(this, e);

                    if (this.EventTrace != null)
                    {
                        this.EventTrace.ReportEvent(this.Document, "Validation-Warning", 
                            "event AcceptModificationsWarningsOccured [Handled: {0}, IsValid: {1}]", e.Handled, e.IsValid);
                    }

                    if (!e.Handled)
                    {
                        var result = SeeMessageBoxHelper.Show(Window.GetWindow(this),
                            SeePropertyCard.Properties.Resources.WarningDuringValidation,
                            SeePropertyCard.Properties.Resources.Warning,
                            MessageBoxButton.YesNo,
                            EIconType.Question);
                        e.IsValid = (result == (int)MessageBoxResult.Yes);
                    }

                    if (e.IsValid)
                    {
                        status = document.AcceptPropertyModifications(p, bForceWarningsIgnoring: true);
                    }
                }

                if (status == EAcceptModificationStatus.eErrorsExists)
                {
                    var eventHandler = this.AcceptModificationsErrorsOccured;
                    var e = new AcceptModificationsEventArgs(document, EAcceptModificationStatus.eErrorsExists);

                    e.Handled = true;
                    e.IsValid = false;
                    if (eventHandler != null)
                        eventHandler(this, e);

                    if (this.EventTrace != null)
                    {
                        this.EventTrace.ReportEvent(this.Document, "Validation-Error", 
                            "event AcceptModificationsErrorsOccured [Handled: {0}, IsValid: {1}]", e.Handled, e.IsValid);
                    }

                    if (!e.Handled)
                    {
                        SeeMessageBoxHelper.Show(Window.GetWindow(this),
                            SeePropertyCard.Properties.Resources.ErrorDuringValidation,
                            SeePropertyCard.Properties.Resources.Error, MessageBoxButton.OK, EIconType.Error);
                    }
                }

                if (this.Document.EventTrace != null)
                {
                    this.Document.EventTrace.ReportMessage("Status: {0}", status);
                }

                this.MoveToFirstInvalid();
                this.treeListProperties.RefreshData();
                this.OnAcceptValuesFinished(status == EAcceptModificationStatus.eSucceeded);

                if (document.EventTrace != null)
                {
                    document.EventTrace.RegionEnd(this, "AcceptModifications", string.Empty);
                }
            }
            return status;
        }

        public EAcceptModificationStatus AcceptModifications()
        {
            if (this.treeListViewProperties.ActiveEditor != null)
            {
                if (this.Document.EventTrace != null)
                {
                    this.Document.EventTrace.ReportMessage("Accept Modifications: Validate Editor");
                }

                this.treeListViewProperties.CommitEditing();
                this.treeListViewProperties.ValidateEditor();

                var ae = this.treeListViewProperties.ActiveEditor;
                if (ae != null && ae.ValidationError != null)
                {
                    return EAcceptModificationStatus.eErrorsExists;
                }
            }

            var document = this._DataContext.Document;
            var status = EAcceptModificationStatus.eSucceeded;
            if (document != null)
            {
                if (document.EventTrace != null)
                {
                    document.EventTrace.RegionBegin(this, "AcceptModifications", string.Empty);
                }

                status = document.AcceptModifications(bForceWarningsIgnoring: false);

                if (status == EAcceptModificationStatus.eWaringsExist)
                {
                    var eventHandler = this.AcceptModificationsWarningsOccured;
                    var e = new AcceptModificationsEventArgs(document, EAcceptModificationStatus.eWaringsExist);

                    if (eventHandler != null)
                        eventHandler(this, e);

                    if (this.EventTrace != null)
                    {
                        this.EventTrace.ReportEvent(this.Document, "Validation-Warning", 
                            "event AcceptModificationsWarningsOccured [Handled: {0}, IsValid: {1}]", e.Handled, e.IsValid);
                    }

                    if (!e.Handled)
                    {
                        var result = SeeMessageBoxHelper.Show(Window.GetWindow(this),
                            SeePropertyCard.Properties.Resources.WarningDuringValidation,
                            SeePropertyCard.Properties.Resources.Warning,
                            MessageBoxButton.YesNo,
                            EIconType.Question);
                        e.IsValid = (result == (int)MessageBoxResult.Yes);
                    }

                    if (e.IsValid)
                    {
                        status = document.AcceptModifications(bForceWarningsIgnoring: true);
                    }
                }

                if (status == EAcceptModificationStatus.eErrorsExists)
                {
                    var eventHandler = this.AcceptModificationsErrorsOccured;
                    var e = new AcceptModificationsEventArgs(document, EAcceptModificationStatus.eErrorsExists);

                    e.Handled = true;
                    e.IsValid = false;
                    if (eventHandler != null)
                        eventHandler(this, e);

                    if (this.EventTrace != null)
                    {
                        this.EventTrace.ReportEvent(this.Document, "Validation-Error", 
                            "event AcceptModificationsErrorsOccured [Handled: {0}, IsValid: {1}]", e.Handled, e.IsValid);
                    }

                    if (!e.Handled)
                    {
                        SeeMessageBoxHelper.Show(Window.GetWindow(this), SeePropertyCard.Properties.Resources.ErrorDuringValidation,
                            SeePropertyCard.Properties.Resources.Error, MessageBoxButton.OK, EIconType.Error);
                    }
                }

                if (this.Document.EventTrace != null)
                {
                    this.Document.EventTrace.ReportMessage("Status: {0}", status);
                }

                this.MoveToFirstInvalid();
                this.treeListProperties.RefreshData();
                this.OnAcceptValuesFinished(status == EAcceptModificationStatus.eSucceeded);

                if (document.EventTrace != null)
                {
                    document.EventTrace.RegionEnd(this, "AcceptModifications", string.Empty);
                }
            }
            return status;
        }

        public void CancelModifications()
        {
            var document = this._DataContext.Document;
            if (document != null)
            {
                if (document.EventTrace != null)
                {
                    document.EventTrace.RegionBegin(this, "CancelModifications", string.Empty);
                }

                this.treeListViewProperties.CancelRowEdit();
                this.treeListViewProperties.CloseEditor();

                document.CancelModifications();
                this.treeListProperties.RefreshData();

                if (document.EventTrace != null)
                {
                    document.EventTrace.RegionEnd(this, "CancelModifications", string.Empty);
                }
            }
        }

        private void OnAcceptValuesFinished(bool success)
        {
            var eventHandler = this.AcceptValuesFinished;
            if (eventHandler != null)
            {
                eventHandler(this, new SeePropertyGridAcceptValuesFinishEventArgs(success));
            }
        }

        private void ExpandCategories()
        {
            // Expands/collapse treenodes based on current document categories. 
            // Used during document initialization only!
            var nodes = this.treeListViewProperties.Nodes;
            this.treeListViewProperties.CollapseAllNodes();
            ExpandCategories(nodes);
        }
        private static void ExpandCategories(TreeListNodeCollection nodes)
        {
            foreach (TreeListNode node_ in nodes)
            {
                var category = node_.Content as Category;

                if (category != null && category.IsExpanded)
                {
                    node_.IsExpanded = category.IsExpanded;
                    ExpandCategories(node_.Nodes);
                }
            }
        }

        private void SetTreeNodeExpand(TreeListNode node, bool expand)
        {
            if (node == null)
                return;

            foreach (TreeListNode cNode in node.Nodes)
            {
                this.SetTreeNodeExpand(cNode, expand);
            }

            if (expand)
            {
                node.ExpandAll();
            }
            else
            {
                node.CollapseAll();
            }
        }

        private bool GetNodeVisible(PropertyBase node)
        {
            if (node == null)
            {
                return true;
            }

            if (node.ActualIsVisible)
            {
                return this.GetNodeVisible(node.Parent);
            }

            return false;
        }

        public bool ExpandToProperty(string path, bool localized)
        {
            if (this.treeListViewProperties.Nodes != null && this.treeListViewProperties.Nodes.Count > 0)
            {
                this.treeListViewProperties.FocusedRowHandle = this.treeListViewProperties.Nodes[0].RowHandle;
                this.treeListProperties.SelectedItem = this.treeListViewProperties.Nodes[0].Content;

                return this.ExpandToPropertyHelper(this.treeListViewProperties.Nodes, path, localized);
            }
            return false;
        }

        private bool ExpandToPropertyHelper(TreeListNodeCollection nodes, string path, bool localized)
        {
            if (path != string.Empty)
            {
                foreach (TreeListNode childNode in nodes)
                {
                    var property = childNode.Content as PropertyBase;
                    if (property != null && string.Equals(property.GetFullPathNonCached(localized), path, StringComparison.InvariantCultureIgnoreCase) && property.ActualIsVisible)
                    {
                        this.treeListViewProperties.FocusedRowHandle = childNode.RowHandle;
                        this.treeListProperties.SelectedItem = property;

                        this.treeListViewProperties.FocusedRowHandle = childNode.RowHandle;
                        this.treeListProperties.SelectedItem = property;

                        return true;
                    }

                    if (childNode.Nodes != null && childNode.Nodes.Count > 0)
                    {
                        if (this.ExpandToPropertyHelper(childNode.Nodes, path, localized))
                            return true;
                    }
                }
            }
            return false;
        }

        private void value_StringPropertyLinkClicked(object sender, StringPropertyLinkClickedEventArgs e)
        {
            var eventHandler = this.SeePropertyLinkClicked;
            if (eventHandler != null)
            {
                eventHandler(this, new SeePropertyLinkClickedEventArgs(e.Property));
            }
        }

        private void value_StringPropertyButtonClicked(object sender, StringPropertyButtonClickedEventArgs e)
        {
            var eventHandler = this.SeeStringPropertyButtonClicked;
            if (eventHandler != null)
            {
                eventHandler(this, e);
            }
        }

        private void value_PropertyVisibilityChanged(object sender, PropertyVisibilityChangedEventArgs e)
        {
            try
            {
                this._ExpandCollapseLock = true;
                this.treeListProperties.RefreshData();
                this._ExpandCollapseLock = false;

                var node = treeListViewProperties.GetNodeByContent(e.Property);
                if (node != null)
                {
                    var category = node.Content as Category;
                    if (category != null)
                    {
                        ApplyExpandStateForSubcategories(category, this.treeListViewProperties);
                    }
                }
                if (e.Property.UserCustomizationShow)
                {
                    this.NotifyHiddenPropertiesCounter(this.Document);
                }
            }
            catch (Exception exception)
            {
                this.OnUIExceptionCatched(exception);
            }
            finally
            {
                this._ExpandCollapseLock = false;
            }
        }

        private void value_ValidationScriptError(object sender, ValidationScriptErrorEventArgs e)
        {
            string errorString = string.Format(SeePropertyCard.Properties.Resources.Validation_Script_Error_Content, e.Property.Name, e.Error);
            SeeMessageBoxHelper.Show(Window.GetWindow(this), errorString,
                SeePropertyCard.Properties.Resources.Validation_Script_Error, MessageBoxButton.OK, EIconType.Warning);
        }

        private void value_DocumentValuesLoaded(object sender, DocumentValuesLoadedEventArgs e)
        {
            var eventHandler = this.DocumentValuesLoaded;
            if (eventHandler != null)
            {
                eventHandler(this, new SeePropertyGridDocumentValuesLoadedEventArgs());
            }
        }

        private void value_ActionScriptError(object sender, PropertyScriptErrorEventArgs e)
        {
            var eventHandler = this.PropertyScriptError;
            if (eventHandler != null)
            {
                eventHandler(this, e);
            }

            string errorString = string.Format(SeePropertyCard.Properties.Resources.Action_Script_Error_Content, e.Property.Name, e.Message);
            SeeMessageBoxHelper.Show(Window.GetWindow(this), errorString,
                SeePropertyCard.Properties.Resources.Action_Script_Error, MessageBoxButton.OK, EIconType.Warning);
        }

        private void value_DocumentScriptError(object sender, DocumentScriptErrorEventArgs e)
        {
            var eventHandler = this.DocumentScriptError;
            if (eventHandler != null)
            {
                eventHandler(this, e);
            }

            string errorString = string.Format(SeePropertyCard.Properties.Resources.Action_Script_Error_Content, e.Document.Name, e.Message);
            SeeMessageBoxHelper.Show(Window.GetWindow(this), errorString,
                SeePropertyCard.Properties.Resources.Action_Script_Error, MessageBoxButton.OK, EIconType.Warning);
        }

        private void value_ActionScriptExecuted(object sender, PropertyScriptExecutedEventArgs e)
        {
            var eventHandler = this.PropertyScriptExecuted;
            if (eventHandler != null)
            {
                eventHandler(this, e);
            }
        }

        private void value_DocumentScriptExecuted(object sender, DocumentScriptExecutedEventArgs e)
        {
            var eventHandler = this.DocumentScriptExecuted;
            if (eventHandler != null)
            {
                eventHandler(this, e);
            }
        }

        private void value_PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
            this.NotifyPropertyValueChanged(e.Property);
        }

        public void MoveToFirst()
        {
            this.treeListViewProperties.MoveFirstRow();
        }

        public void MoveToLast()
        {
            this.treeListViewProperties.MoveLastRow();
        }

        public void MoveToNext()
        {
            this.treeListViewProperties.MoveNextRow();
        }

        public void MoveToPrev()
        {
            this.treeListViewProperties.MovePrevRow(false);
        }

        public bool MoveToFirstInvalid()
        {
            if (this.Document != null)
            {
                var firstWithError = this.Document.SelectSingle<Property>(item => (item.ValidationStatus != EValidationStatus.eSucceeded));
                if (firstWithError != null)
                {
                    this.SelectProperty(firstWithError);
                    return true;
                }
            }
            return false;
        }

        public void SelectProperty(string id, string groupId)
        {
            if (this.Document != null)
            {
                var property = this.Document.GetPropertyById(id, groupId);
                this.SelectProperty(property);
            }
        }

        public void SelectProperty(string id)
        {
            if (this.Document != null)
            {
                var property = this.Document.GetPropertyById(id, string.Empty);
                this.SelectProperty(property);
            }
        }

        public void SelectProperty(Property property)
        {
            if (property != null)
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.ExpandPathToProperty(property);

                    TreeListNode node = this.treeListViewProperties.GetNodeByContent(property);
                    if (node != null)
                    {
                        this.treeListViewProperties.MoveFirstRow();
                        this.treeListViewProperties.FocusedNode = node;
                        this.treeListProperties.SelectedItem = property;
                        this.treeListProperties.CurrentItem = property;
                        this.treeListViewProperties.TopRowIndex = node.RowHandle;
                        this.treeListViewProperties.FocusedRowHandle = node.RowHandle;
                        this.treeListViewProperties.FocusedNode = node;

                        if (property.Document.AutoEditMode)
                        {
                            this.treeListProperties.CurrentColumn = this.treeListProperties.Columns[1];
                            this.treeListViewProperties.ShowEditor();
                        }
                        this.RaisePropertyChanged(() => SelectedProperty);
                    }
                }), DispatcherPriority.Loaded);
            }
        }

        private void ExpandPathToProperty(Property property)
        {
            if (property != null)
            {
                Category parent1 = (property.Parent as Category);
                Stack<Category> stack1 = new Stack<Category>();

                while (parent1 != null)
                {
                    stack1.Push(parent1);

                    parent1 = parent1.Parent as Category;
                }

                foreach (Category item1 in stack1)
                {
                    TreeListNode node = this.treeListViewProperties.GetNodeByContent(item1);
                    if (node != null)
                    {
                        node.IsExpanded = true;
                    }
                }
            }
        }

        public void ShowEditor()
        {
            this.treeListViewProperties.ShowEditor();
        }

        public Property SelectedProperty
        {
            get
            {
                return this.treeListProperties.SelectedItem as Property;
            }
            set
            {
                this.SelectProperty(value);
            }
        }

        public PropertyBase FocusedPropertyBase
        {
            get
            {
                var node = this.treeListViewProperties.FocusedNode;
                if (node != null)
                {
                    return node.Content as PropertyBase;
                }

                return null;
            }
            internal set
            {
                this.treeListViewProperties.FocusedNode = this.treeListViewProperties.Nodes.FirstOrDefault(x => x.Content == value);
            }
        }

        public void SelectFirstNodeWithErrorOrWarning()
        {
            this.MoveToFirstInvalid();
        }

        public void SaveLayoutXml(out string output)
        {
            output = null;
            string path = Path.GetTempFileName();
            try
            {
                DXSerializer.Serialize(this, path, Assembly.GetEntryAssembly().ManifestModule.Name, new DXOptionsLayout
                {
                    AcceptNestedObjects = AcceptNestedObjects.Default,
                });

                XDocument xdoc = XDocument.Load(path);
                xdoc.Declaration = new XDeclaration("1.0", "UTF-8", "yes");

                XmlWriterSettings settings = new XmlWriterSettings
                {
                    Indent = true,          // Whether to write individual nodes on new lines.
                    IndentChars = "\t",     // The character string to use when indenting.
                    Encoding = Encoding.UTF8,
                    OmitXmlDeclaration = false
                };

                var strWriter = new StringWriter();
                using (var writer = XmlWriter.Create(strWriter, settings))
                {
                    xdoc.WriteTo(writer);
                    writer.Flush();
                }
                output = strWriter.ToString();
            }
            catch (Exception exception)
            {
                this.OnUIExceptionCatched(exception);
            }
            finally
            {
                try
                {
                    File.Delete(path);
                }
                catch
                {
                }
            }
        }

        public void LoadLayoutXml(string input)
        {
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllText(path, input);
                DXSerializer.Deserialize(this, path, Assembly.GetEntryAssembly().ManifestModule.Name, new DXOptionsLayout
                {
                    AcceptNestedObjects = AcceptNestedObjects.Default,
                });
                return;
            }
            catch (Exception exception)
            {
                this.OnUIExceptionCatched(exception);
            }
            finally
            {
                try
                {
                    File.Delete(path);
                }
                catch
                {
                }
            }
        }

        private void barButtonItemExpandAll_ItemClick(object sender, ItemClickEventArgs args)
        {
            try
            {
                foreach (TreeListNode node in this.treeListViewProperties.Nodes)
                {
                    this.SetTreeNodeExpand(node, expand: true);
                }
            }
            finally
            {
                args.Handled = true;
            }
        }

        private void barButtonItemCollapseAll_ItemClick(object sender, ItemClickEventArgs args)
        {
            try
            {
                foreach (TreeListNode node in this.treeListViewProperties.Nodes)
                {
                    this.SetTreeNodeExpand(node, expand: false);
                }
            }
            finally
            {
                args.Handled = true;
            }
        }

        private void barButtonItemSave_ItemClick(object sender, ItemClickEventArgs args)
        {
            try
            {
                this.AcceptModifications();
                return;
            }
            catch (Exception exception)
            {
                this.OnUIExceptionCatched(exception);
            }
            finally
            {
                args.Handled = true;
            }
        }

        private void barButtonItemCancel_ItemClick(object sender, ItemClickEventArgs args)
        {
            try
            {
                this.CancelModifications();
                return;
            }
            catch (Exception exception)
            {
                this.OnUIExceptionCatched(exception);
            }
            finally
            {
                args.Handled = true;
            }
        }

        private void barComboItemLanguage_EditValueChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.treeListProperties != null)
                {
                    this.treeListProperties.RefreshData();
                }

                if (this.labelPropertyDescription != null)
                {
                    if (this.labelPropertyDescription.Content is TextBlock && (labelPropertyDescription.Content as TextBlock).GetBindingExpression(TextBlock.TextProperty) is BindingExpression)
                        (this.labelPropertyDescription.Content as TextBlock).GetBindingExpression(TextBlock.TextProperty).UpdateTarget();
                }

                if (this.labelPropertyName != null)
                {
                    if (this.labelPropertyName.GetBindingExpression(ContentProperty) is BindingExpression)
                        this.labelPropertyName.GetBindingExpression(ContentProperty).UpdateTarget();
                }
            }
            catch (Exception exception)
            {
                this.OnUIExceptionCatched(exception);
            }
            finally
            {
                e.Handled = true;
            }
        }

        private void treeListViewProperties_ShowingEditor(object sender, TreeListShowingEditorEventArgs e)
        {
            var property = e.Node.Content as PropertyBase;
            if (property != null)
            {
                e.Cancel = property.IsReadOnly || !this.Editable;
            }
            else
            {
                e.Cancel = true;
            }
        }

        private void treeListViewProperties_CustomNodeFilter(object sender, TreeListNodeFilterEventArgs e)
        {
            var property = e.Node.Content as PropertyBase;
            if (property != null)
            {
                bool parentIsVisible = true;
                if (property.Parent != null)
                {
                    parentIsVisible = property.ActualIsVisible;
                }

                e.Visible = property.ActualIsVisible && parentIsVisible;
                e.Handled = true;
            }
        }

        private void ButtonFileEditor_Click(object sender, RoutedEventArgs e)
        {
            if (this.treeListViewProperties.FocusedNode != null)
            {
                try
                {
                    var fileProperty = this.treeListViewProperties.FocusedNode.Content as FilePathProperty;
                    if ((fileProperty != null) && !fileProperty.IsReadOnly)
                    {
                        FileDialog dialog;
                        switch (fileProperty.Action)
                        {
                            case FilePathAction.Open:
                                dialog = new OpenFileDialog();
                                break;
                            default:
                                dialog = new SaveFileDialog();
                                break;
                        }

                        dialog.FileName = fileProperty.ReferenceValue;
                        dialog.FilterIndex = fileProperty.FilterIndex;
                        dialog.Filter = fileProperty.Filter;
                        var result = dialog.ShowDialog();

                        if (result.HasValue && result.Value)
                        {
                            fileProperty.Value = dialog.FileName;
                        }
                    }
                    return;
                }
                catch (Exception exception)
                {
                    this.OnUIExceptionCatched(exception);
                }
                finally
                {
                    e.Handled = true;
                }
            }
        }

        private void ButtonFolderEditor_Click(object sender, RoutedEventArgs e)
        {
            if (this.treeListViewProperties.FocusedNode != null)
            {
                try
                {
                    var propertyFolderPath = this.treeListViewProperties.FocusedNode.Content as FolderPathProperty;
                    if ((propertyFolderPath != null) && !propertyFolderPath.IsReadOnly)
                    {
                        var dialog = new System.Windows.Forms.FolderBrowserDialog();

                        var selectedPath = propertyFolderPath.Value;
                        if (!string.IsNullOrEmpty(selectedPath))
                        {
                            dialog.SelectedPath = selectedPath;
                        }
                        dialog.ShowNewFolderButton = propertyFolderPath.EnableFolderCreation;
                        var result = dialog.ShowDialog();

                        if (result == System.Windows.Forms.DialogResult.OK)
                        {
                            propertyFolderPath.Value = dialog.SelectedPath;
                        }
                    }
                    return;
                }
                catch (Exception exception)
                {
                    this.OnUIExceptionCatched(exception);
                }
                finally
                {
                    e.Handled = true;
                }
            }
        }

        protected internal void NotifyPropertyValueChanged(Property property)
        {
            var eventHandler = this.SeePropertyValueChanged;
            if (eventHandler != null)
                eventHandler(this, new SeePropertyValueChangedEventArgs(property));
        }

        private void treeListViewProperties_ValidateCell(object sender, TreeListCellValidationEventArgs e)
        {
            try
            {
                var property = (e.Node != null) ? (e.Node.Content as Property) : null;
                if (property != null)
                {
                    var editValue = property.TranslateValueForValidation(e.Value);
                    var result = property.CheckValue(editValue, true);
                    if (result == EValidationStatus.eSucceeded)
                    {
                        result = this.ValidatePropertyByEvent(property, editValue, e.IsValid);
                    }

                    if (property.Document.EventTrace != null)
                    {
                        property.Document.EventTrace.ReportEvent(property, "Validation result", "Result: {0}", result);
                    }

                    switch (result)
                    {
                        case EValidationStatus.eError_IncorrectValue:
                            e.ErrorContent = SeePropertyCard.Properties.Resources.Incorrect_Value;
                            e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
                            e.IsValid = false;
                            e.Handled = true;
                            break;

                        case EValidationStatus.eError_MandatoryField:
                            var message = property.MandatoryMessages.FirstOrDefault(m => m.Language == property.Document.DisplayCultureID);

                            e.ErrorContent = SeePropertyCard.Properties.Resources.PropertyIsMandatory;
                            if (message != null)
                            {
                                e.ErrorContent = message.Value;
                            }

                            e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
                            e.IsValid = false;

                            e.Handled = true;
                            break;

                        case EValidationStatus.eError_ValidationScript:
                            e.ErrorContent = property.ValidationScript.Messages.LocalizedValue;
                            e.ErrorType = (property.ValidationScript.Type == SeePropertyCard.Api.ValidationType.Error)
                                    ? DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical
                                    : DevExpress.XtraEditors.DXErrorProvider.ErrorType.Warning;
                            e.IsValid = false;
                            e.Handled = true;
                            break;

                        case EValidationStatus.eError_UserCustomValidation:
                            e.ErrorContent = "User custom validation failed";
                            e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
                            e.IsValid = false;
                            e.Handled = true;
                            break;

                        case EValidationStatus.eSucceeded:
                            e.IsValid = true;
                            e.Handled = true;
                            break;
                    }
                }
            }
            catch (Exception exception)
            {
                this.OnUIExceptionCatched(exception);
            }
        }

        private EValidationStatus ValidatePropertyByEvent(Property property, object newValue, bool isValid)
        {
            var eventHandler = this.SeePropertyValueValidate;
            if (eventHandler != null)
            {
                var args = new SeePropertyValueValidateEventArgs(property, newValue, isValid);
                eventHandler(this, args);
                if (!args.Valid)
                {
                    return EValidationStatus.eError_IncorrectValue;
                }
                return EValidationStatus.eSucceeded;
            }
            return EValidationStatus.eSucceeded;
        }

        private void treeListViewProperties_CellValueChanging(object sender, TreeListCellValueChangedEventArgs e)
        {
            var property = (e.Node != null) ? (e.Node.Content as PropertyBase) : null;
            if ((property != null) && property.IsEditorValueImmediateCommitRequired)
            {
                this.treeListViewProperties.CloseEditor();
                e.Handled = true;
            }
            e.Handled = false;
        }

        private void treeListViewProperties_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.Return) && this.treeListViewProperties.ActiveEditor is LookUpEdit && this.treeListViewProperties.FocusedNode != null)
            {
                if (this.treeListViewProperties.FocusedNode.Content is StringProperty)
                {
                    LookUpEdit look = this.treeListViewProperties.ActiveEditor as LookUpEdit;
                    var sProperty = this.treeListViewProperties.FocusedNode.Content as StringProperty;

                    if (e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Alt) || !look.IsPopupOpen || ((sProperty.PredefinedValueSelectedItems != null) && (sProperty.PredefinedValueSelectedItems.Count == 0)))
                    {
                        try
                        {
                            if (sProperty.Value != look.DisplayText)
                            {
                                sProperty.ProcessNewValue(look.DisplayText);
                            }
                        }
                        catch (Exception exception)
                        {
                            this.OnUIExceptionCatched(exception);
                        }

                        if (e.Key != Key.Return)
                        {
                            this.HandleEnterKey(e);
                        }
                    }
                    else if (look.IsPopupOpen)
                    {
                        if (sProperty.PredefinedValueSelectedItems != null && sProperty.PredefinedValueSelectedItems.Any())
                        {
                            look.EditValue = sProperty.PredefinedValueSelectedItems.First().Id;
                        }
                    }
                }

                if (this.treeListViewProperties.FocusedNode.Content is SectionProperty)
                {
                    LookUpEdit look = this.treeListViewProperties.ActiveEditor as LookUpEdit;
                    var sProperty = this.treeListViewProperties.FocusedNode.Content as SectionProperty;

                    if (e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Alt) || !look.IsPopupOpen || ((sProperty.StringSelectedItems != null) && (sProperty.StringSelectedItems.Count == 0)))
                    {
                        if (e.Key != Key.Return)
                        {
                            this.HandleEnterKey(e);
                        }
                    }
                    else
                        if (look.IsPopupOpen)
                        {
                            if (sProperty.StringSelectedItems != null && sProperty.StringSelectedItems.Any())
                            {
                                look.EditValue = sProperty.StringSelectedItems.First();
                            }
                        }
                }

                if (this.treeListViewProperties.FocusedNode.Content is MultilanguageStringProperty)
                {
                    LookUpEdit look = this.treeListViewProperties.ActiveEditor as LookUpEdit;
                    var sProperty = this.treeListViewProperties.FocusedNode.Content as MultilanguageStringProperty;

                    if (e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Alt) || !look.IsPopupOpen || ((sProperty.StringPredefinedValueSelectedItems != null) && (sProperty.StringPredefinedValueSelectedItems.Count == 0)))
                    {
                        try
                        {
                            if (sProperty.Value != look.DisplayText)
                            {
                                sProperty.ProcessNewValue(look.DisplayText);
                            }
                        }
                        catch (Exception exception)
                        {
                            this.OnUIExceptionCatched(exception);
                        }

                        if (e.Key != Key.Return)
                        {
                            this.HandleEnterKey(e);
                        }
                    }
                    else
                        if (look.IsPopupOpen)
                        {
                            if (sProperty.StringPredefinedValueSelectedItems != null && sProperty.StringPredefinedValueSelectedItems.Any())
                            {
                                look.EditValue = sProperty.StringPredefinedValueSelectedItems.First().Item1;
                            }
                        }
                }
            }

            if (e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Alt) && this.treeListViewProperties.FocusedNode != null
                && this.treeListViewProperties.FocusedNode.Content is MultilineStringProperty)
            {
                if (Keyboard.IsKeyDown(Key.Return))
                {
                    TextEdit look = this.treeListViewProperties.ActiveEditor as TextEdit;
                    if (look != null)
                    {
                        if (look.EditValue == null)
                            look.EditValue = string.Empty;
                        var currentCaretPos = look.CaretIndex;
                        look.EditValue = look.EditValue.ToString().Insert(look.CaretIndex, Environment.NewLine);
                        look.CaretIndex = currentCaretPos + Environment.NewLine.Length;
                    }
                    e.Handled = true;
                    return;
                }
                else
                {
                    if (Keyboard.IsKeyDown(Key.Down))
                    {
                        TextEdit look = this.treeListViewProperties.ActiveEditor as TextEdit;
                        if (look != null)
                        {
                            var CurrCaretIndex = look.CaretIndex;
                            var CurrContentLineIndex = look.GetLineIndexFromCharacterIndex(CurrCaretIndex);
                            if (CurrContentLineIndex + 1 == look.LineCount)
                                return;
                            var currLineStartIndex = look.GetCharacterIndexFromLineIndex(CurrContentLineIndex);
                            var delPos = CurrCaretIndex - currLineStartIndex;
                            var newPos = look.GetCharacterIndexFromLineIndex(CurrContentLineIndex + 1) + delPos;
                            //Если мы находимся в самом конце строки, каретка переносит в конец следующей строки, а не включая следующую строку в конец текущей строки
                            if (CurrCaretIndex == (currLineStartIndex - Environment.NewLine.Length + look.GetLineLength(CurrContentLineIndex)) && look.GetLineLength(CurrContentLineIndex + 1) < look.GetLineLength(CurrContentLineIndex)
                                && CurrContentLineIndex < look.LineCount - 2)
                            { newPos = look.GetCharacterIndexFromLineIndex(CurrContentLineIndex + 1) + look.GetLineLength(CurrContentLineIndex + 1) - Environment.NewLine.Length; }
                            newPos = Math.Min(newPos, look.EditValue.ToString().Length);
                            look.CaretIndex = newPos;
                        }
                        e.Handled = true;
                        return;
                    }
                    else
                    {
                        if (Keyboard.IsKeyDown(Key.Up))
                        {
                            TextEdit look = this.treeListViewProperties.ActiveEditor as TextEdit;
                            if (look != null)
                            {
                                var CurrCaretIndex = look.CaretIndex;
                                var CurrContentLineIndex = look.GetLineIndexFromCharacterIndex(CurrCaretIndex);
                                if (CurrContentLineIndex == 0)
                                    return;
                                var currLineStartIndex = look.GetCharacterIndexFromLineIndex(CurrContentLineIndex);
                                var delPos = CurrCaretIndex - currLineStartIndex;
                                var newPos = look.GetCharacterIndexFromLineIndex(CurrContentLineIndex - 1) + delPos;
                                //Если мы находимся в самой последней строке
                                if (CurrContentLineIndex == (look.LineCount - 1) && look.GetLineLength(CurrContentLineIndex - 1) - Environment.NewLine.Length < look.GetLineLength(CurrContentLineIndex) && CurrCaretIndex == (currLineStartIndex + look.GetLineLength(CurrContentLineIndex)))
                                { newPos = look.GetCharacterIndexFromLineIndex(CurrContentLineIndex - 1) + look.GetLineLength(CurrContentLineIndex - 1) - Environment.NewLine.Length; }
                                //Если на нижележащей строке имеется меньшее количство символов, чем на текущей и в конце текущей строки, нажата стрелка влево
                                //Каретка переносит на предыдущую строку курсор так, чтобы курсор остался в конце строки
                                if (look.GetLineLength(CurrContentLineIndex - 1) < look.GetLineLength(CurrContentLineIndex) && CurrCaretIndex <= (currLineStartIndex - Environment.NewLine.Length + look.GetLineLength(CurrContentLineIndex)))
                                { newPos = look.GetCharacterIndexFromLineIndex(CurrContentLineIndex - 1) + look.GetLineLength(CurrContentLineIndex - 1) - Environment.NewLine.Length; }
                                newPos = Math.Max(newPos, 0);
                                look.CaretIndex = newPos;
                            }
                            e.Handled = true;
                            return;
                        }
                        else
                        {
                            if (Keyboard.IsKeyDown(Key.Right))
                            {
                                TextEdit look = this.treeListViewProperties.ActiveEditor as TextEdit;
                                if (look != null)
                                {
                                    int pos = look.CaretIndex + 1;
                                    pos = Math.Min(pos, look.EditValue.ToString().Length);
                                    look.CaretIndex = pos;
                                }
                                e.Handled = true;
                                return;
                            }
                            else
                            {
                                if (Keyboard.IsKeyDown(Key.Left))
                                {
                                    TextEdit look = this.treeListViewProperties.ActiveEditor as TextEdit;
                                    if (look != null)
                                    {
                                        int pos = look.CaretIndex;
                                        var CurrContentLineIndex = look.GetLineIndexFromCharacterIndex(pos);
                                        var currLineStartIndex = look.GetCharacterIndexFromLineIndex(CurrContentLineIndex);
                                        if (pos == currLineStartIndex)
                                            pos -= Environment.NewLine.Length;
                                        else
                                            pos -= 1;
                                        pos = Math.Max(pos, 0);
                                        look.CaretIndex = pos;
                                    }
                                    e.Handled = true;
                                    return;
                                }
                            }
                        }
                    }
                }
            }
            if (e.Key == Key.Return)
            {
                this.HandleEnterKey(e);
            }
        }

        private void HandleEnterKey(KeyEventArgs e)
        {
            bool bFocusedNodefound = false;
            var oldFocusedNode = this.treeListViewProperties.FocusedNode;

            if (oldFocusedNode != null)
            {
                while (!bFocusedNodefound)
                {
                    int oldRowHandle = this.treeListViewProperties.FocusedNode.RowHandle;
                    if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                    {
                        this.treeListViewProperties.MovePrevRow();
                    }
                    else
                    {
                        this.treeListViewProperties.MoveNextRow();
                    }

                    // Check for boundaries
                    if (oldRowHandle == this.treeListViewProperties.FocusedNode.RowHandle)
                        break;

                    if (this.treeListViewProperties.FocusedNode != null && this.treeListViewProperties.FocusedNode.Content != null)
                    {
                        var property = this.treeListViewProperties.FocusedNode.Content as PropertyBase;
                        if (property != null && !property.IsReadOnly)
                        {
                            this.treeListProperties.SelectedItem = null;
                            this.treeListProperties.SelectItem(this.treeListViewProperties.FocusedNode);
                            bFocusedNodefound = true;
                        }
                    }
                }

                if (!bFocusedNodefound)
                    this.treeListViewProperties.FocusedNode = oldFocusedNode;
            }

            e.Handled = bFocusedNodefound;
        }

        private void ButtonEditorWithImage_ButtonInfoClick1(object sender, RoutedEventArgs e)
        {
            this.HandleStringWithButtonsPropertyButtonClickInternal(e, 0);
        }

        private void ButtonEditorWithImage_ButtonInfoClick2(object sender, RoutedEventArgs e)
        {
            this.HandleStringWithButtonsPropertyButtonClickInternal(e, 1);
        }

        private void ButtonEditorWithImage_ButtonInfoClick3(object sender, RoutedEventArgs e)
        {
            this.HandleStringWithButtonsPropertyButtonClickInternal(e, 2);
        }

        private void HandleStringWithButtonsPropertyButtonClickInternal(RoutedEventArgs e, int buttonIndex)
        {
            try
            {
                var buttonProperty = this.treeListViewProperties.FocusedNode.Content as StringWithButtonsProperty;
                if (buttonProperty != null)
                {
                    buttonProperty.DoButtonClick(buttonIndex);
                    this.treeListViewProperties.CloseEditor();
                    this.treeListViewProperties.ShowEditor();
                }
            }
            finally
            {
                e.Handled = true;
            }
        }

        #region Multilanguage string editor dialog

        private void editor_MultilanguageStringPropertyValue_DefaultButtonClick(object sender, RoutedEventArgs e)
        {
            MultilanguageStringProperty property = (this.treeListViewProperties.FocusedNode.Content as MultilanguageStringProperty);
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.treeListProperties.View.CloseEditor();

                if (property != null)
                {
                    try
                    {
                        var viewModel =
                            new MultilanguageStringPropertyEditorViewModel(property);

                        var view =
                            new MultilanguageStringPropertyEditor()
                            {
                                Owner = Window.GetWindow(this),
                                DataContext = viewModel
                            };

                        ThemeManager.SetThemeName(view, ApplicationThemeHelper.ApplicationThemeName);

                        bool? result = view.ShowDialog();

                        if (result.HasValue && result.Value)
                        {
                            foreach (MultilanguageStringPropertyEditorViewModel.EditorItem item in viewModel.Items)
                            {
                                if (property.PredefinedValues.CanBeSerialized && !item.IsValueExternal)
                                {
                                    property.SetValue(item.CultureID, item.Value, item.ValueID);
                                }
                                else
                                {
                                    property.SetValue(item.CultureID, item.Value);
                                }
                            }

                            property.OnPredefinedValuesUpdated();
                            property.OnValueChanged(true, true, true, true);
                        }
                        return;
                    }
                    catch (Exception exception)
                    {
                        this.OnUIExceptionCatched(exception);
                    }
                    finally
                    {
                        e.Handled = true;
                    }
                }
            }));
        }

        #endregion Multilanguage string editor dialog

        #region Multiline string editor dialog

        private void editor_MultilineStringProperty_DefaultButtonClick(object sender, RoutedEventArgs e)
        {
            if (this.treeListViewProperties.FocusedNode.Content is MultilineStringProperty)
            {
                MultilineStringProperty mlsp = this.treeListViewProperties.FocusedNode.Content as MultilineStringProperty;

                //saving results
                if (this.AcceptCurrentModifications() != EAcceptModificationStatus.eSucceeded)
                {
                    return;
                }

                MultilineStringPropertyEditorView view = new MultilineStringPropertyEditorView();
                MultilineStringPropertyEditorViewModel viewModel =
                    new MultilineStringPropertyEditorViewModel()
                    {
                        ThemeName = ApplicationThemeHelper.ApplicationThemeName,
                        TextEditContent = mlsp.Value,
                    };

                view.Owner = Window.GetWindow(this);
                if (Math.Abs(Properties.Settings.Default.MultilineStringPropertyEditor_Left - -1) < 0.0001
                    && Math.Abs(Properties.Settings.Default.MultilineStringPropertyEditor_Top - -1) < 0.0001)
                {
                    view.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                }

                view.DataContext = viewModel;
                view.ShowDialog();

                if (viewModel.DialogResult)
                {
                    mlsp.Value = viewModel.TextEditContent;

                    //saving result
                    this.AcceptCurrentModifications();
                }
            }
        }

        #endregion Multiline string editor dialog

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                (this.treeListViewProperties.FocusedNode.Content as StringProperty).DoLinkClick();
                return;
            }
            catch (Exception exception)
            {
                this.OnUIExceptionCatched(exception);
            }
            finally
            {
                e.Handled = true;
            }
        }

        #region Editor popup shows / context menus

        private void PART_Editor_ProcessNewValue(DependencyObject sender, ProcessNewValueEventArgs e)
        {
            e.Handled = true;
        }

        internal void PropertyCardControl_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            var eventHandler = SeePopUpShowing;
            if (eventHandler != null && !this.alreadyHandled)
            {
                var focusedProperty = this.PropertyCardControl.FocusedPropertyBase;
                var clickedColumn = GetClickedColumn(sender);
                switch (GetClickedColumnContextMenuMode(clickedColumn, focusedProperty))
                {
                    case ContextMenuMode.None:
                        e.Handled = true;
                        break;
                    case ContextMenuMode.Standard:
                        this.alreadyHandled = true;
                        break;
                    case ContextMenuMode.Custom:
                        eventHandler(this, new SeePropertyGridPopUpShowingEventArgs(focusedProperty, this.Parent, e.GetPosition(this), clickedColumn));
                        e.Handled = true;
                        break;
                }
            }

            if (this.alreadyHandled && GetClickedColumn(sender) == SeePropertyGridPopUpShowingEventArgs.Column.Outside)
            {
                this.alreadyHandled = false;
            }
        }

        internal SeePropertyGridPopUpShowingEventArgs.Column GetClickedColumn(object sender)
        {
            BaseEdit be = (sender as BaseEdit);
            TextBlock tb = (sender as TextBlock);
            GridCellContentPresenter gcp = (sender as GridCellContentPresenter);
            TreeListControl gc = (sender as TreeListControl);

            SeePropertyGridPopUpShowingEventArgs.Column clickedColumn = SeePropertyGridPopUpShowingEventArgs.Column.None;

            if (be != null || tb != null)
            {
                clickedColumn = SeePropertyGridPopUpShowingEventArgs.Column.Value;
            }
            else if (gcp != null)
            {
                clickedColumn = SeePropertyGridPopUpShowingEventArgs.Column.Name;
            }
            else if (gc != null)
            {
                clickedColumn = SeePropertyGridPopUpShowingEventArgs.Column.Outside;
            }
            return clickedColumn;
        }

        internal ContextMenuMode GetClickedColumnContextMenuMode(SeePropertyGridPopUpShowingEventArgs.Column clickedColumn, PropertyBase focusedProperty)
        {
            ContextMenuMode contextMenuMode;

            switch (clickedColumn)
            {
                case SeePropertyGridPopUpShowingEventArgs.Column.Value:
                    contextMenuMode = focusedProperty?.ValueContextMenuMode ?? ContextMenuMode.None;
                    break;
                case SeePropertyGridPopUpShowingEventArgs.Column.Name:
                    contextMenuMode = focusedProperty?.NameContextMenuMode ?? ContextMenuMode.None;
                    break;
                case SeePropertyGridPopUpShowingEventArgs.Column.Outside:
                    contextMenuMode = this.Document?.CustomizationSettings?.OutsideContextMenuMode ?? ContextMenuMode.None;
                    break;
                default:
                    contextMenuMode = ContextMenuMode.None;
                    break;
            }

            return contextMenuMode;
        }

        #endregion Editor popup shows / context menus

        #region Expand/Collapse handlers

        private void treeListViewProperties_NodeCollapsed(object sender, TreeListNodeEventArgs e)
        {
            var category = e.Row as Category;

            if (category != null)
            {
                if (this._ExpandCollapseLock)
                    return;

                try
                {
                    this._ExpandCollapseLock = true;
                    MarkExpandState(category, false);

                    // Update expand state for subcategories
                    foreach (var c in category.Items)
                    {
                        var subcategory = c as Category;
                        if (subcategory != null)
                        {
                            ApplyExpandStateForSubcategories(subcategory, e.Source as TreeListView);
                        }
                    }
                }
                finally
                {
                    this._ExpandCollapseLock = false;
                    e.Handled = true;
                }
            }
        }

        private void treeListViewProperties_NodeExpanded(object sender, TreeListNodeEventArgs e)
        {
            var category = e.Row as Category;

            if (category != null)
            {
                if (this._ExpandCollapseLock)
                    return;

                try
                {
                    this._ExpandCollapseLock = true;
                    MarkExpandState(category, true);

                    // Update expand state for subcategories
                    foreach (var c in category.Items)
                    {
                        var subcategory = c as Category;
                        if (subcategory != null)
                        {
                            ApplyExpandStateForSubcategories(subcategory, e.Source as TreeListView);
                        }
                    }
                }
                finally
                {
                    this._ExpandCollapseLock = false;
                    e.Handled = true;
                }
            }
        }

        private static void ApplyExpandStateForSubcategories(Category category, TreeListView view)
        {
            var node = view.GetNodeByContent(category);
            if (node != null)
            {
                node.IsExpanded = category.IsExpanded;
            }

            // Update expand state for subcategories
            foreach (var c in category.Items)
            {
                var subcategory = c as Category;
                if (subcategory != null)
                {
                    ApplyExpandStateForSubcategories(subcategory, view);
                }
            }
        }

        private static void MarkExpandState(Category category, bool newState)
        {
            if (category != null)
            {
                category.IsExpanded = newState;
            }
        }

        #endregion Expand/Collapse handlers

        #region debug

        private void debugGetAllPropertiesWorker(PropertyBase propertyBase,
            ref List<string> list, bool categories, bool properties, bool localized)
        {
            var c = propertyBase as Category;

            if (c != null)
            {
                if (categories)
                {
                    list.Add(c.GetFullPathNonCached(localized));
                }

                foreach (var o in c.Items)
                {
                    debugGetAllPropertiesWorker(o, ref list, categories, properties, localized);
                }
            }
            else
            {
                if (properties)
                {
                    list.Add(propertyBase.GetFullPathNonCached(localized));
                }
            }
        }

        protected string[] debugGetAllPropertiesPaths(bool categories, bool properties, bool localized)
        {
            var list = new List<string>();

            if (this.Document != null)
            {
                foreach (var c in this.Document.Items)
                {
                    this.debugGetAllPropertiesWorker(c, ref list, categories, properties, localized);
                }
            }
            return list.ToArray();
        }

        private void treeListViewProperties_CopyingToClipboard(object sender, TreeListCopyingToClipboardEventArgs e)
        {
            var treeView = sender as TreeListControl;

            IEnumerable<Property> copyingRows = e.RowHandles
                .Select(rowHandle => treeView.View.GetNodeByRowHandle(rowHandle).Content)
                .OfType<Property>()
                .Where(item => item != null);

            var textToCopy = copyingRows.Count() > 1
                ? copyingRows.Select(property => $"{property.DisplayName}: {property.ValueAsString}")
                : copyingRows.Select(property => property.GetStringValue());

            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    Clipboard.SetText(string.Join(Environment.NewLine, textToCopy), TextDataFormat.UnicodeText);
                }
                catch (Exception exception)
                {
                    this.OnUIExceptionCatched(exception);
                }
            }));

            e.Handled = true;
        }

        private void PART_Editor_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
        }

        #endregion debug

        private void treeListViewProperties_ShownEditor(object sender, TreeListEditorEventArgs e)
        {
            BaseEdit editor = (sender as TreeListView).ActiveEditor;
            if (editor != null)
            {
                editor.ContextMenu = (EnableContextMenu) ? null : new ContextMenu() { Visibility = Visibility.Hidden };
            }
        }

        #region INotifyPropertyChanged Members

        protected internal void RaisePropertyChanged<T>(Expression<Func<T>> projection)
        {
            var e = (MemberExpression)projection.Body;
            this.RaisePropertyChanged(e.Member.Name);
        }

        protected void RaisePropertyChanged([CallerMemberName]string propertyName = "")
        {
            var eventHandler = this.PropertyChanged;
            if (eventHandler != null)
                eventHandler(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion INotifyPropertyChanged Members

        public PythonScriptMessageBoxProvider MessageBoxProvider
        {
            get
            {
                return this._MessageBoxProvider;
            }
        }

        public AutoBoolean ShowIconColumn
        {
            get
            {
                return this._ShowIconColumn;
            }
            set
            {
                this._ShowIconColumn = value;
                bool newValue = true;
                if (value == AutoBoolean.Auto && this.Document != null)
                {
                    newValue = this.Document.HasPropertyImages;
                }
                else
                {
                    newValue = (value == AutoBoolean.True);
                }
                this.treeListViewProperties.ShowNodeImages = newValue;
                this.RaisePropertyChanged(() => ShowIconColumn);
            }
        }

        public AutoBoolean ShowCategoryExpander
        {
            get
            {
                return this._ShowCategoryExpander;
            }
            set
            {
                this._ShowCategoryExpander = value;
                bool newValue = true;
                if (value == AutoBoolean.Auto && this.Document != null)
                {
                    newValue = this.Document.IsHierarchical;
                }
                else
                {
                    newValue = (value == AutoBoolean.True);
                }
                this.treeListViewProperties.ShowRootIndent = newValue;
                this.RaisePropertyChanged(() => ShowCategoryExpander);
            }
        }

        public bool ShowRowSelector
        {
            get
            {
                return this.treeListViewProperties.ShowIndicator;
            }
            set
            {
                this.treeListViewProperties.ShowIndicator = value;
                this.RaisePropertyChanged(() => ShowRowSelector);
            }
        }

        public bool ShowColumnHeaders
        {
            get
            {
                return this.treeListViewProperties.ShowColumnHeaders;
            }
            set
            {
                this.treeListViewProperties.ShowColumnHeaders = value;
                this.RaisePropertyChanged(() => ShowColumnHeaders);
            }
        }

        private void barButtonItemCustomize_ItemClick(object sender, ItemClickEventArgs args)
        {
            this.ShowCustomizeDialog();
        }

        public void ShowCustomizeDialog()
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    var view = new DocumentLayoutCustomizationView(this);
                    view.Owner = Window.GetWindow(this);
                    var result = view.ShowDialog();

                    if (result.HasValue && result.Value && this.Document != null)
                    {
                        // Layout updated -> Reset counter
                        this.Document.Counter_Reset_PropertiesHiddenByUser();
                    }
                }
                catch (Exception exception)
                {
                    this.OnUIExceptionCatched(exception);
                }
            }));
        }

        private void treeListViewProperties_SelectionChanged(object sender, TreeListSelectionChangedEventArgs e)
        {
            var selectionChangedEventHandler = this.SelectedPropertyChanged;

            if (selectionChangedEventHandler != null)
            {
                selectionChangedEventHandler(this, new SelectedPropertyChangedEventArgs(this.treeListProperties.SelectedItem as PropertyBase));
            }
        }

        private void notification_CaptionBar_Shown(object sender, CaptionBarShowEventArgs e)
        {
            var captionBar = sender as CaptionBar;
            if (captionBar != null)
            {
                if (this.Document != null)
                {
                    captionBar.DontShowAgain = !(this.Document.CustomizationSettings.ShowHiddenPropertiesNotification ?? true);
                }
            }
        }

        private void notification_CaptionBar_Closed(object sender, CaptionBarCloseEventArgs e)
        {
            if (this.Document != null && e.CloseAction == CaptionBarCloseAction.CloseButton)
            {
                // Store the user's choice for the notification
                this.Document.CustomizationSettings.ShowHiddenPropertiesNotification = !e.DontShowAgain;
            }
        }

        internal void NotifyHiddenPropertiesCounter(ApiDocument document)
        {
            if ((document != null) && (document.BatchOperationType != BatchOperationType.UpdateLayout))
            {
                var eventHandler = this.UserHiddenPropertiesChanged;
                if (eventHandler != null)
                {
                    UserHiddenPropertiesChangedEventArgs e = new UserHiddenPropertiesChangedEventArgs(document.UserHiddenPropertiesCounter);
                    eventHandler(this, e);
                }

                if (document.EventTrace != null)
                {
                    document.EventTrace.ReportEvent(document, "ShowHiddenPropertiesNotification", 
                        "Value: {0}, Actual: {1}, DocumentActual: {2}, Counter: {3}, Show CaptionBar: {4}", 
                        document.CustomizationSettings.ShowHiddenPropertiesNotification,
                        document.CustomizationSettings.ActualShowHiddenPropertiesNotification,
                        document.ActualShowHiddenPropertiesNotification,
                        document.UserHiddenPropertiesCounter,
                        document.UserHiddenPropertiesCounter == 0);
                }

                this._DataContext.NotifyShowHiddenPropertiesNotification();

                if (document.ActualShowHiddenPropertiesNotification && this.AllowUserCustomization)
                {
                    this.notification_CaptionBar.Show();
                }
                else
                {
                    this.notification_CaptionBar.Close();
                }
            }
        }

        [DebuggerNonUserCode()]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (this._contentLoaded)
            {
                return;
            }
            this._contentLoaded = true;
            Uri resourceLocater = new Uri("/SeePropertyCard.v3.50;component/propertygrid/seepropertygrid.xaml", UriKind.Relative);
            Application.LoadComponent(this, resourceLocater);
        }
        [DebuggerNonUserCode()]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0"), EditorBrowsable(EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    this.PropertyCardControl = (SeePropertyGrid)target;
                    return;
                case 38:
                    this.barPropertyCard = (DockPanel)target;
                    return;
                case 39:
                    this.barMain = (ToolBarControl)target;
                    return;
                case 40:
                    this.barButtonItemExpandAll = (BarButtonItem)target;
                    this.barButtonItemExpandAll.ItemClick += new ItemClickEventHandler(this.barButtonItemExpandAll_ItemClick);
                    return;
                case 41:
                    this.barButtonItemCollapseAll = (BarButtonItem)target;
                    this.barButtonItemCollapseAll.ItemClick += new ItemClickEventHandler(this.barButtonItemCollapseAll_ItemClick);
                    return;
                case 42:
                    this.barButtonItemSave = (BarButtonItem)target;
                    this.barButtonItemSave.ItemClick += new ItemClickEventHandler(this.barButtonItemSave_ItemClick);
                    return;
                case 43:
                    this.barButtonItemCancel = (BarButtonItem)target;
                    this.barButtonItemCancel.ItemClick += new ItemClickEventHandler(this.barButtonItemCancel_ItemClick);
                    return;
                case 44:
                    this.barComboItemLanguage = (BarEditItem)target;
                    this.barComboItemLanguage.EditValueChanged += new RoutedEventHandler(this.barComboItemLanguage_EditValueChanged);
                    return;
                case 45:
                    this.barButtonItemCustomize = (BarButtonItem)target;
                    return;
                case 46:
                    this.notification_CaptionBar = (CaptionBar)target;
                    return;
                case 47:
                    this.treeListProperties = (TreeListControl)target;
                    this.treeListProperties.CopyingToClipboard += new TreeListCopyingToClipboardEventHandler(this.treeListViewProperties_CopyingToClipboard);
                    this.treeListProperties.SelectionChanged += new TreeListSelectionChangedEventHandler(this.treeListViewProperties_SelectionChanged);
                    this.treeListProperties.MouseRightButtonUp += this.PropertyCardControl_MouseRightButtonUp;
                    return;
                case 50:
                    this.treeListViewProperties = (TreeListView)target;
                    this.treeListViewProperties.ShowingEditor += new TreeListShowingEditorEventHandler(this.treeListViewProperties_ShowingEditor);
                    this.treeListViewProperties.CustomNodeFilter += new TreeListNodeFilterEventHandler(this.treeListViewProperties_CustomNodeFilter);
                    this.treeListViewProperties.CellValueChanging += new TreeListCellValueChangedEventHandler(this.treeListViewProperties_CellValueChanging);
                    this.treeListViewProperties.ValidateCell += new TreeListCellValidationEventHandler(this.treeListViewProperties_ValidateCell);
                    this.treeListViewProperties.PreviewKeyDown += new KeyEventHandler(this.treeListViewProperties_PreviewKeyDown);
                    this.treeListViewProperties.NodeCollapsed += new TreeListNodeEventHandler(this.treeListViewProperties_NodeCollapsed);
                    this.treeListViewProperties.NodeExpanded += new TreeListNodeEventHandler(this.treeListViewProperties_NodeExpanded);
                    this.treeListViewProperties.ShownEditor += new TreeListEditorEventHandler(this.treeListViewProperties_ShownEditor);
                    return;
                case 51:
                    this.descriptionLayoutGriup = (LayoutGroup)target;
                    return;
                case 52:
                    this.labelPropertyName = (Label)target;
                    return;
                case 53:
                    this.labelPropertyDescription = (Label)target;
                    return;
            }
            this._contentLoaded = true;
        }

        [GeneratedCode("PresentationBuildTasks", "4.0.0.0"), DebuggerNonUserCode()]
        internal Delegate _CreateDelegate(Type delegateType, string handler)
        {
            return Delegate.CreateDelegate(delegateType, this, handler);
        }
        [DebuggerNonUserCode()]
        [EditorBrowsable(EditorBrowsableState.Never), GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        void IStyleConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 2:
                    ((ButtonEdit)target).PreviewKeyDown += new KeyEventHandler(this.buttonEdit_PreviewKeyDown);
                    ((ButtonEdit)target).MouseRightButtonUp += this.PropertyCardControl_MouseRightButtonUp;
                    break;
                case 3:
                    ((ButtonInfo)target).Click += new RoutedEventHandler(this.ButtonEditorWithImage_ButtonInfoClick1);
                    break;
                case 4:
                    ((ButtonInfo)target).Click += new RoutedEventHandler(this.ButtonEditorWithImage_ButtonInfoClick2);
                    break;
                case 5:
                    ((ButtonInfo)target).Click += new RoutedEventHandler(this.ButtonEditorWithImage_ButtonInfoClick3);
                    break;
                case 6:
                    ((CheckEdit)target).MouseRightButtonUp += this.PropertyCardControl_MouseRightButtonUp;
                    break;
                case 7:
                    ((PopupColorEdit)target).MouseRightButtonUp += this.PropertyCardControl_MouseRightButtonUp;
                    break;
                case 8:
                    ((DateEdit)target).MouseRightButtonUp += this.PropertyCardControl_MouseRightButtonUp;
                    break;
                case 9:
                    ((DateEdit)target).MouseRightButtonUp += this.PropertyCardControl_MouseRightButtonUp;
                    break;
                case 10:
                    ((DateEdit)target).MouseRightButtonUp += this.PropertyCardControl_MouseRightButtonUp;
                    break;
                case 11:
                    ((SpinEdit)target).MouseRightButtonUp += this.PropertyCardControl_MouseRightButtonUp;
                    break;
                case 12:
                    ((SpinEdit)target).MouseRightButtonUp += this.PropertyCardControl_MouseRightButtonUp;
                    break;
                case 13:
                    ((SpinEdit)target).MouseRightButtonUp += this.PropertyCardControl_MouseRightButtonUp;
                    break;
                case 14:
                    ((FontEdit)target).MouseRightButtonUp += this.PropertyCardControl_MouseRightButtonUp;
                    break;
                case 15:
                    ((TextEdit)target).MouseRightButtonUp += this.PropertyCardControl_MouseRightButtonUp;
                    break;
                case 16:
                    ((PasswordBoxEdit)target).MouseRightButtonUp += this.PropertyCardControl_MouseRightButtonUp;
                    break;
                case 17:
                    ((TextBlock)target).MouseRightButtonUp += this.PropertyCardControl_MouseRightButtonUp;
                    break;
                case 18:
                    ((Hyperlink)target).RequestNavigate += new RequestNavigateEventHandler(this.Hyperlink_RequestNavigate);
                    break;
                case 19:
                    ((ComboBoxEdit)target).MouseRightButtonUp += this.PropertyCardControl_MouseRightButtonUp;
                    break;
                case 20:
                    ((LookUpEdit)target).MouseRightButtonUp += this.PropertyCardControl_MouseRightButtonUp;
                    break;
                case 21:
                    ((ComboBoxEdit)target).MouseRightButtonUp += this.PropertyCardControl_MouseRightButtonUp;
                    break;
                case 22:
                    ((ButtonEdit)target).DefaultButtonClick += new RoutedEventHandler(this.ButtonFileEditor_Click);
                    ((ButtonEdit)target).MouseRightButtonUp += this.PropertyCardControl_MouseRightButtonUp;
                    break;
                case 23:
                    ((ButtonEdit)target).DefaultButtonClick += new RoutedEventHandler(this.ButtonFolderEditor_Click);
                    ((ButtonEdit)target).MouseRightButtonUp += this.PropertyCardControl_MouseRightButtonUp;
                    break;
                case 24:
                    ((ComboBoxEdit)target).MouseRightButtonUp += this.PropertyCardControl_MouseRightButtonUp;
                    break;
                case 25:
                    ((ComboBoxEdit)target).MouseRightButtonUp += this.PropertyCardControl_MouseRightButtonUp;
                    break;
                case 26:
                    ((Grid)target).MouseRightButtonUp += this.PropertyCardControl_MouseRightButtonUp;
                    break;
                case 27:
                    ((ComboBoxEdit)target).MouseRightButtonUp += this.PropertyCardControl_MouseRightButtonUp;
                    break;
                case 28:
                    ((ComboBoxEdit)target).MouseRightButtonUp += this.PropertyCardControl_MouseRightButtonUp;
                    break;
                case 29:
                    ((ComboBoxEdit)target).MouseRightButtonUp += this.PropertyCardControl_MouseRightButtonUp;
                    break;
                case 30:
                    ((LookUpEdit)target).ProcessNewValue += new ProcessNewValueEventHandler(this.PART_Editor_ProcessNewValue);
                    ((LookUpEdit)target).MouseRightButtonUp += this.PropertyCardControl_MouseRightButtonUp;
                    break;
                case 31:
                    ((LookUpEdit)target).MouseRightButtonUp += this.PropertyCardControl_MouseRightButtonUp;
                    break;
                case 32:
                    ((TextBlock)target).MouseRightButtonUp += this.PropertyCardControl_MouseRightButtonUp;
                    break;
                case 33:
                    ((ButtonEdit)target).DefaultButtonClick += new RoutedEventHandler(this.editor_MultilanguageStringPropertyValue_DefaultButtonClick);
                    ((ButtonEdit)target).MouseRightButtonUp += this.PropertyCardControl_MouseRightButtonUp;
                    break;
                case 34:
                    ((LookUpEdit)target).MouseRightButtonUp += this.PropertyCardControl_MouseRightButtonUp;
                    break;
                case 35:
                    ((ButtonInfo)target).Click += new RoutedEventHandler(this.editor_MultilanguageStringPropertyValue_DefaultButtonClick);
                    break;
                case 36:
                    ((Grid)target).MouseRightButtonUp += this.PropertyCardControl_MouseRightButtonUp;
                    break;
                case 37:
                    ((Button)target).Click += new RoutedEventHandler(this.editor_MultilineStringProperty_DefaultButtonClick);
                    break;
                case 48:
                case 49:
                    EventSetter eventSetter = new EventSetter();
                    eventSetter.Event = UIElement.MouseRightButtonUpEvent;
                    eventSetter.Handler = new MouseButtonEventHandler(this.PropertyCardControl_MouseRightButtonUp);
                    ((Style)target).Setters.Add(eventSetter);
                    break;
                case 38:
                case 39:
                case 40:
                case 41:
                case 42:
                case 43:
                case 44:
                case 45:
                case 46:
                case 47:
                default:
                    return;
            }
        }

        public delegate void SeePropertyGridAcceptValuesFinishEventHandler(object sender, SeePropertyGridAcceptValuesFinishEventArgs e);

        public delegate void SeePropertyGridDocumentValuesLoadedEventHandler(object sender, SeePropertyGridDocumentValuesLoadedEventArgs e);

        public delegate void SeePropertyGridPopUpShowingEventHandler(object sender, SeePropertyGridPopUpShowingEventArgs e);

        public delegate void SeePropertyLinkClickedEventHandler(object sender, SeePropertyLinkClickedEventArgs e);

        public delegate void SeePropertyValueChangedEventHandler(object sender, SeePropertyValueChangedEventArgs e);

        public delegate void SeePropertyValueValidateEventHandler(object sender, SeePropertyValueValidateEventArgs e);

        public delegate void SeeStringPropertyButtonClickedEventHandler(object sender, StringPropertyButtonClickedEventArgs e);

        public delegate void SelectedPropertyChangedEventHandler(object sender, SelectedPropertyChangedEventArgs e);

        public delegate void UserHiddenPropertiesChangedEventHandler(object sender, UserHiddenPropertiesChangedEventArgs e);
    }
}
