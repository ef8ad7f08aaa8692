using System.Windows;
using System;

namespace SeeCommon.TabControl.Tab
{
    /// <summary>
    /// Interface for tab with Content property.
    /// </summary>
    /// <typeparam name="T">Type of content.</typeparam>
    public interface ISeeContentTab<T> : IContent, ISeeTab where T : FrameworkElement, new()
    {
        /// <summary>
        /// The main content of the tab.
        /// </summary>
        T Content { get; }
    }
}
