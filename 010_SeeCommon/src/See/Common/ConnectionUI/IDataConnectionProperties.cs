/*
 * Declares a named-property bag for a data connection. Properties can be added, removed, reset,
 * and read or written through a string indexer. The bag can be parsed from a string and rendered
 * in display and full forms. It also has a PropertyChanged event and a Test call, and IsComplete
 * and IsExtensible report its state. A final group adds Windows-authentication and different-user
 * settings.
 */
using System;

namespace See.Common.ConnectionUI
{
    public interface IDataConnectionProperties
    {
        void Add(string propertyName);

        bool Contains(string propertyName);

        bool IsComplete { get; }

        bool IsExtensible { get; }

        void Parse(string s);

        event EventHandler PropertyChanged;

        void Remove(string propertyName);

        void Reset();

        void Reset(string propertyName);

        void Test();

        object this[string propertyName] { get; set; }
        
        string ToDisplayString();

        string ToFullString();

        #region IsSPMPDBConnectionUI properties

        bool UseWindowsAuthentication { get; set; }

        bool UseDifferentUser { get; set; }

        string DifferentUserLogin { get; set; }

        string DifferentUserPassword { get; set; }

        bool DifferentUserSelectionEnabled { get; set; } 

        #endregion
    }
}
