/*
 * Puts a WPF SeePropertyGrid inside a Windows Forms ElementHost so the grid can be placed on a
 * form, and passes the document, display culture and edit state through to it. The constructor
 * sets the grid as the host's child, hides its main toolbar and shows its description area. It
 * also subscribes to the DevExpress application theme change so the grid takes on each new theme,
 * and disposing the host removes that subscription.
 */
using DevExpress.Xpf.Core;
using SeePropertyCard;
using SeePropertyCard.Api;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows;
using System.Windows.Forms.Integration;

namespace ElvoTor.PanelThermalDissipation.Controls
{
    /// <summary>
    /// These attributes let the Windows Forms designer handle the host as an ordinary control and
    /// write it out as code.
    /// </summary>
    [Designer("System.Windows.Forms.Design.ControlDesigner, System.Design")]
    [DesignerSerializer("System.ComponentModel.Design.Serialization.TypeCodeDomSerializer , System.Design", "System.ComponentModel.Design.Serialization.CodeDomSerializer, System.Design")]
    public class PropertyCardElementHost : ElementHost
    {
        #region Constructors
        public PropertyCardElementHost()
        {
            Child = propertyCardViewer;
            propertyCardViewer.MainToolbarVisible = false;
            propertyCardViewer.DescriptionVisible = true;
            // The event is static, so it keeps this host reachable until the Disposed handler
            // unsubscribes it.
            DevExpress.Xpf.Core.ThemeManager.ApplicationThemeChanged += ThemeManager_ApplicationThemeChanged;
            Disposed += SeeElementHost_Disposed;
        }
        #endregion

        #region Private Methods
        void ThemeManager_ApplicationThemeChanged(DependencyObject sender, ThemeChangedRoutedEventArgs e)
        {
            if (Child != null)
            {
                DevExpress.Xpf.Core.ThemeManager.SetThemeName(Child, e.ThemeName);
            }
        }

        private void SeeElementHost_Disposed(object sender, EventArgs e)
        {
            DevExpress.Xpf.Core.ThemeManager.ApplicationThemeChanged -= ThemeManager_ApplicationThemeChanged;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Inverts the grid's Editable flag, so setting ReadOnly to true makes the grid
        /// non-editable.
        /// </summary>
        public bool ReadOnly
        {
            set => propertyCardViewer.Editable = !value;

            get => !propertyCardViewer.Editable;
        }
        #endregion

        #region API Revision 10

        public ApiDocument Document => propertyCardViewer.Document;

        public CultureID DisplayCulture
        {
            set => propertyCardViewer.DisplayCultureID = value;
            get => propertyCardViewer.DisplayCultureID;
        }

        public void SetDocument(ApiDocument document) => propertyCardViewer.SetDocument(document);

        #endregion

        #region Fields
        /// <summary>
        /// The field initializer runs before the constructor body, so the grid already exists when
        /// it is assigned to Child.
        /// </summary>
        protected SeePropertyGrid propertyCardViewer = new SeePropertyGrid();
        #endregion
    }
}
