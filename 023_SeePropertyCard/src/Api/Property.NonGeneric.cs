/*
 * Defines the abstract base for document properties. It tracks whether a value differs from its
 * previous and reference values, keeps the user customization flags for show and order, and drives
 * the change pipeline. Subclasses supply the string forms of their values and CompareValues.
 * OnValueChanged, called after a value changes, runs validation, AfterValueChanged scripts and the
 * document's change event, then calls UpdateValueChanged to turn CompareValues into the
 * IsValueChanged and IsReferenceValue flags. Customization flags are kept in two pairs: the loaded
 * pair is edited in design time and written to the definition XML, and the other pair is used in
 * run time and reset from the loaded pair when the document mode changes.
 */
namespace SeePropertyCard.Api
{
    using System;
    using System.ComponentModel;
    using System.Text;
    using System.ComponentModel.DataAnnotations;
    using System.Xml;
    using System.Windows.Markup;

    using Scripts;
    using Extensions;
    using System.Linq.Expressions;
    using DevExpress.Mvvm;

    /// <summary>
    /// Represents a property used as base for all types.
    /// </summary>
    public abstract class Property : PropertyBase
    {
        public static readonly string DefaultMaskValue = ".*";
        public static readonly bool DefaultIsEnabledValue = true;
        public static readonly bool DefaultIsEditableValue = true;

        internal const bool DefaultUserCustomizationShow = true;
        internal const bool DefaultUserCustomizationOrder = true;

        internal Property(ApiDocument document)
            : base(document)
        {

        }

        /// <summary>
        /// Built afresh on each read from resource captions and the current and previous value
        /// strings, one per line with a blank line between the two groups; UpdateValueChanged
        /// raises its change notice so bound views rebuild it.
        /// </summary>
        public virtual string ToolTip
        {
            get
            {
                var toolTip = new StringBuilder();
                toolTip.AppendLine(Properties.Resources.ToolTip_CurrentValue);
                toolTip.AppendLine(this.ValueAsString);
                toolTip.AppendLine();
                toolTip.AppendLine(Properties.Resources.ToolTip_PreviousValue);
                toolTip.AppendLine(this.PreviousValueAsString);
                return toolTip.ToString();
            }
        }

        public abstract string GetStringValue();

        public abstract void SetStringValue(string value);

        public abstract string ValueAsString
        {
            get;
        }

        public abstract string PreviousValueAsString
        {
            get;
        }

        public abstract string ReferenceValueAsString
        {
            get;
        }

        public abstract string DefaultValueAsString
        {
            get;
        }

        /// <summary>
        /// Item1 says whether the value has changed, and Item2 feeds IsReferenceValue in negated
        /// form; UpdateValueChanged is the consumer shown here.
        /// </summary>
        public abstract Tuple<Boolean, Boolean> CompareValues();

        public virtual bool IsReferenceValue
        {
            get { return _IsReferenceValue; }
            set
            {
                _IsReferenceValue = value;
                RaisePropertyChanged(() => this.IsReferenceValue);
            }
        }

        /// <summary>
        /// Recomputes both flags from CompareValues; for example a result of (true, false) gives
        /// IsValueChanged true and IsReferenceValue true. It then raises change notices for
        /// ActualImageIndex, DisplayName and ToolTip so views bound to them refresh after the flags
        /// move.
        /// </summary>
        protected internal void UpdateValueChanged()
        {
            Tuple<Boolean, Boolean> result = CompareValues();
            this.IsValueChanged = result.Item1;
            this.IsReferenceValue = !result.Item2;
            
            RaisePropertyChanged(() => this.ActualImageIndex);
            RaisePropertyChanged(() => this.DisplayName);
            RaisePropertyChanged(() => this.ToolTip);
        }

        private Boolean _IsReferenceValue = false;
        private Boolean _IsValueChanged = false;

        public virtual Boolean IsValueChanged
        {
            get { return _IsValueChanged; }
            set
            {
                _IsValueChanged = value;
                RaisePropertyChanged(() => this.IsValueChanged);
            }
        }

        /// <summary>
        /// Read-only alias of IsValueChanged; it raises no change notice under its own name.
        /// </summary>
        public Boolean ValueChanged
        {
            get { return this.IsValueChanged; }
        }

        public abstract void RestoreDefinitionValue();

        public abstract void RestoreDefinitionPreviousValue();

        protected abstract void OnRestoreValue();

        protected abstract void OnAcceptValue();

        protected internal abstract void OnRestoreDefaultValue();

        /// <summary>
        /// Raises an IsValueChanged notice after the base attachment so bindings reread the flag
        /// once the property sits in a document.
        /// </summary>
        protected internal override void OnDocumentAttached()
        {
            base.OnDocumentAttached();
            RaisePropertyChanged(() => this.IsValueChanged);
        }

        /// <summary>
        /// The plain pair serves run time and the _Loaded_ pair serves design time and the
        /// definition XML; all four start at true, and the getters below choose the loaded pair
        /// only in DesignTime mode.
        /// </summary>
        private bool _UserCustomizationShow = DefaultUserCustomizationShow;
        private bool _UserCustomizationOrder = DefaultUserCustomizationOrder;
        private bool _Loaded_UserCustomizationShow = DefaultUserCustomizationShow;
        private bool _Loaded_UserCustomizationOrder = DefaultUserCustomizationOrder;

        /// <summary>
        /// Before the mode switches, the run-time values are reset to the loaded ones. The setters
        /// run first in the current mode, so in run time the hidden-by-user counter and change
        /// notices follow the reset. In design time those setters return early because the getter
        /// already yields the loaded values, and the direct field writes then bring the run-time
        /// pair into line.
        /// </summary>
        protected internal override void OnDocumentModeChanging(DocumentMode currentMode, DocumentMode newMode)
        {
            this.UserCustomizationOrder = this._Loaded_UserCustomizationOrder;
            this.UserCustomizationShow = this._Loaded_UserCustomizationShow;
            this._UserCustomizationOrder = this._Loaded_UserCustomizationOrder;
            this._UserCustomizationShow = this._Loaded_UserCustomizationShow;
            base.OnDocumentModeChanging(currentMode, newMode);
        }   
        
        public override bool UserCustomizationShow
        {
            get { return this.Document.Mode == DocumentMode.DesignTime ? this._Loaded_UserCustomizationShow : _UserCustomizationShow; }
            set
            {
                // Comparing against the getter checks the pair for the current mode, so a repeated
                // value changes no state and moves no counter.
                if (this.UserCustomizationShow == value)
                    return;

                if (this.Document.Mode == DocumentMode.DesignTime)
                    this._Loaded_UserCustomizationShow = value;
                else
                    _UserCustomizationShow = value;

                // Design-time edits never touch the hidden-by-user counter.
                if (this.Document.Mode == DocumentMode.RunTime) // Update counter of hidden property in RunTime mode only
                    if (!this.IsVisible) // If property already hidden, its hidden count already taken into account
                        if (value) // If user want to Show - counter must be incremented
                            this.Document.Counter_Increment_PropertiesHiddenByUserCounter();
                        else // If user want to Hide - counter must be Decremented
                            this.Document.Counter_Decrement_PropertiesHiddenByUserCounter();

                this.RaisePropertyChanged(() => this.UserCustomizationShow);
            }
        }

        public override bool UserCustomizationOrder
        {
            get
            {
                return this.Document.Mode == DocumentMode.DesignTime ? this._Loaded_UserCustomizationOrder : this._UserCustomizationOrder;
            }
            set
            {
                if (this.UserCustomizationOrder == value)
                    return;

                if (this.Document.Mode == DocumentMode.DesignTime)
                    this._Loaded_UserCustomizationOrder = value;
                else
                    this._UserCustomizationOrder = value;

                this.RaisePropertyChanged(() => this.UserCustomizationOrder);
            }
        }

        /// <summary>
        /// Only the loaded pair is written, and only where it differs from the default true, so a
        /// definition with both flags true carries neither attribute.
        /// </summary>
        internal override void OnSerializeDefinition(ref XmlElement element)
        {
            base.OnSerializeDefinition(ref element);

            if (this._Loaded_UserCustomizationOrder != DefaultUserCustomizationOrder)
                element.XSetAttributeOptional(DefinitionXML.Attribute_UserCustomizationOrder, this._Loaded_UserCustomizationOrder);

            if (this._Loaded_UserCustomizationShow != DefaultUserCustomizationShow)
                element.XSetAttributeOptional(DefinitionXML.Attribute_UserCustomizationShow, this._Loaded_UserCustomizationShow);
        }

        /// <summary>
        /// Missing attributes fall back to true; the run-time pair is left alone here and takes the
        /// loaded values at the next mode change.
        /// </summary>
        internal override void OnDeserializeDefinition(ref XmlElement element)
        {
            base.OnDeserializeDefinition(ref element);
            this._Loaded_UserCustomizationOrder = element.XGetAttributeOptional(DefinitionXML.Attribute_UserCustomizationOrder, DefaultUserCustomizationOrder).Value;
            this._Loaded_UserCustomizationShow = element.XGetAttributeOptional(DefinitionXML.Attribute_UserCustomizationShow, DefaultUserCustomizationShow).Value;
        }

        /// <summary>
        /// State XML always carries IsValueChanged, unlike the definition attributes, which are
        /// written only when non-default.
        /// </summary>
        internal override void OnSerializeState(ref XmlElement element)
        {
            base.OnSerializeState(ref element);            
            element.XSetAttribute(StateXML.Attribute_IsValueChanged, this.IsValueChanged);
        }

        internal override void OnDeserializeState(ref XmlElement element)
        {
            base.OnDeserializeState(ref element);

            if (this.Document.EventTrace != null)
                this.Document.EventTrace.RegionBegin(this, "OnDeserializeState", "Deserialize state");

            // An element without the attribute leaves the current flag as it is instead of
            // resetting it to false.
            if (element.HasAttribute(StateXML.Attribute_IsValueChanged))
                this.IsValueChanged = element.XGetAttribute(StateXML.Attribute_IsValueChanged, default(Boolean));

            if (this.Document.EventTrace != null)
                this.Document.EventTrace.RegionEnd(this, "OnDeserializeState", "Deserialize state");
        }

        /// <summary>
        /// Called by concrete property when value is changed.
        /// Manages validation, value changed flag and value changed event raise.
        /// Override this method to reset or disable property value changed behavior.
        /// </summary>
        protected internal virtual Boolean OnValueChanged(Boolean validate = true, Boolean scripts = true, Boolean events = true, Boolean updateBindings = true)
        {
            // Validation, scripts and the change event all need interaction unlocked and no
            // serialization batch. Validation runs only outside any batch, while scripts and the
            // event also run during an AcceptRestoreValues batch.
            if (!Document.IsInteractionLocked && Document.BatchOperationType != BatchOperationType.Serialization)
            {
                // Process validations
                if (Document.BatchOperationType == BatchOperationType.None && validate && _ValueValidationStatus != EValidationStatus.NotScripted)
                {
                    ValidateValue();
                }

                // Process after value changed scripts
                if ((Document.BatchOperationType == BatchOperationType.None || Document.BatchOperationType == BatchOperationType.AcceptRestoreValues) 
                    && (scripts && ActionScripts != null && ActionScripts.Count > 0))
                {
                    if (!Document.IsInteractionLocked)
                    {
                        try
                        {
                            // While AfterValueChanged scripts run, the lock makes any nested
                            // OnValueChanged skip validation, scripts and events, since the outer
                            // check fails; finally releases the lock even if a script throws.
                            Document.IsInteractionLocked = true;
                            ActionScripts.ExecuteScripts(this, PropertyScriptType.AfterValueChanged);
                        }
                        finally
                        {
                            Document.IsInteractionLocked = false;
                        }
                    }
                    else
                        Document.EventTrace.ReportEvent(this, "OnInteractionBlocked-AfterValueChanged", "InteractionBlocked: script AfterValueChanged");
                }

                // Process value changed event
                if ((Document.BatchOperationType == BatchOperationType.None || Document.BatchOperationType == BatchOperationType.AcceptRestoreValues) && events)
                    Document.OnPropertyValueChanged(this);
            }
            // Update bindings
            if (Document.BatchOperationType != BatchOperationType.UpdateBindings && updateBindings)
                this.RaisePropertyChanged("BindingProxyValue");

            // These steps run regardless of lock or batch state: view changes are detected, the
            // flags are recomputed, and the document's accept/restore handling is told about this
            // property.
            Document.OnDetectViewChanges();

            this.UpdateValueChanged();
            Document.OnUpdateAcceptRestore(this, false);

            // True is returned on every path here.
            return true;
        }
    }
}
