/*
 * Defines event arguments for script outcomes: a generic base that holds a script and a message,
 * and four subclasses that add the property or document the script belongs to. Error variants pass
 * their error text through as Message. Executed variants pass string.Empty, so handlers of a
 * success event see an empty Message rather than null.
 */
using SeePropertyCard.Api.Scripts;
using System;

namespace SeePropertyCard.Api
{
    /// <summary>
    /// T is unconstrained; the subclasses here fix it to PropertyActionScript or
    /// DocumentActionScript.
    /// </summary>
    public class ScriptEventArgs<T> : EventArgs
    {
        #region Declaration
        private string _Message;
        private T _Script;

        public string Message { get { return _Message; } }
        public T Script { get { return _Script; } }

        #endregion Declaration

        #region Constructors

        /// <summary>
        /// The error parameter is stored as Message, so the accessor and the argument have
        /// different names for the same value.
        /// </summary>
        public ScriptEventArgs(T script, string error)
        {
            this._Script = script;
            this._Message = error;
        }

        #endregion Constructors
    }

    public class PropertyScriptErrorEventArgs : ScriptEventArgs<PropertyActionScript>
    {
        #region Declaration
        private PropertyBase _Property;

        public PropertyBase Property { get { return _Property; } }

        #endregion Declaration

        #region Constructors

        /// <summary>
        /// Property, script and error come straight from the raiser, and none of them is checked
        /// for null.
        /// </summary>
        public PropertyScriptErrorEventArgs(PropertyBase property, PropertyActionScript script, string error) : base (script, error)
        {
            this._Property = property;
        }

        #endregion Constructors
    }

    public class PropertyScriptExecutedEventArgs : ScriptEventArgs<PropertyActionScript>
    {
        #region Declaration

        private PropertyBase _Property;
        public PropertyBase Property { get { return _Property; } }

        #endregion Declaration

        #region Constructors

        public PropertyScriptExecutedEventArgs(PropertyBase property, PropertyActionScript script)
            : base(script, string.Empty)
        {
            this._Property = property;
        }

        #endregion Constructors
    }

    public class DocumentScriptErrorEventArgs : ScriptEventArgs<DocumentActionScript>
    {
        #region Declaration    
        private ApiDocument _Document;
        public ApiDocument Document { get { return _Document; } }

        #endregion Declaration

        #region Constructors

        /// <summary>
        /// Mirrors PropertyScriptErrorEventArgs but names the ApiDocument instead of a property.
        /// </summary>
        public DocumentScriptErrorEventArgs(ApiDocument document, DocumentActionScript script, string error) : base(script, error)
        {
            this._Document = document;
        }
       
        #endregion Constructors
    }

    public class DocumentScriptExecutedEventArgs : ScriptEventArgs<DocumentActionScript>
    {
        #region Declaration
        private ApiDocument _Document;
        public ApiDocument Document { get { return _Document; } }
        #endregion Declaration

        #region Constructors
        public DocumentScriptExecutedEventArgs(ApiDocument document, DocumentActionScript script)
            : base(script, string.Empty)
        {
            this._Document = document;
        }

        #endregion Constructors
    }
}
