using System;
using System.Xml.Schema;
using SeeCommon.Properties;

namespace SeeCommon.SeeAPIRightCheck
{
    /// <summary>
    /// Implements description both for general method (without detail argument) and detailed method (<code><MethodGeneral></code>
    /// and <code><MethodDetailed></code> definition in API authorization template xml). Indicates if there is defined right
    /// for execution of the specified method (command).
    /// </summary>
    class MethodDescription
    {
        /// <summary>
        /// Method (command) name (e.g. getTheCatalogObjectUserAttrList).
        /// </summary>
        public string Name { get; private set; }
        /// <summary>
        /// Name of argument (e.g. class, attribute).
        /// </summary>
        public string Argument { get; private set; }
        /// <summary>
        /// Value of specified argument (e.g. for argument 'attribute' with name 'CATIA V5-6R2012' could be considered as argument value).
        /// </summary>
        public string ArgumentValue { get; private set; }
        /// <summary>
        /// True if the required role for the command is included in the Right definition of the current user, otherwise - false.
        /// </summary>
        public bool HasDefinedRight { get; private set; }
        /// <summary>
        /// True if this is statement for general method (without arguments), otherwise - false.
        /// </summary>
        public bool IsGeneralDefinition { get; private set; }
        /// <summary>
        /// Created description is for general method, which doesn't have any arguments.
        /// </summary>
        public MethodDescription(string name, bool definedRight)
        {
            // A general definition keeps empty argument fields; the rights lookup never compares
            // them because IsGeneralDefinition is checked first.
            Name = name;
            Argument = String.Empty;
            ArgumentValue = String.Empty;
            HasDefinedRight = definedRight;
            IsGeneralDefinition = true;
        }
        /// <summary>
        /// Created description is for detailed method with the specified arguments.
        /// </summary>
        public MethodDescription(string name, string arg, string argValue, bool definedRight)
        {
            // A detailed definition matches only on its argument name and value, compared without
            // regard to case in the rights lookup.
            Name = name;
            Argument = arg;
            ArgumentValue = argValue;
            HasDefinedRight = definedRight;
            IsGeneralDefinition = false;
        }
    }
}
