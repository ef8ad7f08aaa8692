/*
 * Loads assemblies from file paths or names and, through reflection, looks up types, invokes
 * methods, creates instances, reads and writes properties and public fields, and attaches event
 * handlers. The path-based entry points resolve the path with FindAssemblyPath, load the assembly
 * with Assembly.LoadFrom, get the type by full name and hand it to the matching Type-based
 * overload. Apart from TryAddEventHandler, the Try methods share one failure scheme. A null type
 * or unusable path produces a resource message that goes to the OnFailHandler, or is thrown as an
 * exception when no handler is given. Exceptions raised in the body go to the handler together
 * with the exception, or are rethrown when there is no handler.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace ElvoTor.CommonTools
{
    using ElvoTor.CommonTools.Properties;

    public static class ReflectionEx
    {
        /// <summary>
        /// Receives the failure message. The exception argument is null for validation failures
        /// such as a null type or an empty path, and is set when an exception was caught.
        /// </summary>
        public delegate void OnFailHandler(string aMessage, Exception ex = null);

        #region Assembly and Type Search

        /// <summary>
        /// if is the path is relative, will find the assembly on the current executing dir
        /// </summary>
        static string FindAssemblyPath(string aAssemblyPath)
        {
            // test if file exists
            var rc = aAssemblyPath;
            // Null or empty input is returned as it is, and callers treat it as no path.
            if (!string.IsNullOrEmpty(rc))
            {
                // Only a bare file name that is not found relative to the working directory is
                // redirected to the folder of the assembly containing this class. For example,
                // "Plugin.dll" becomes that folder plus "Plugin.dll", while "libs\Plugin.dll" or
                // an existing file is returned unchanged.
                if (!File.Exists(rc) && string.IsNullOrEmpty(Path.GetDirectoryName(rc)))
                {
                    rc = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), rc);
                }
            }
            return rc;
        }

        /// <summary>
        /// Loads a method of a class, defined on an external assembly
        /// </summary>
        public static MethodInfo LoadMethodFromAssembly(string aAssemblyPath, string aClassName, string aMethodName)
        {
            MethodInfo rc = null;
            var assemblyPath = FindAssemblyPath(aAssemblyPath);
            // Every exception is swallowed, so a missing file, a bad image or an overloaded method
            // name all yield null; GetMethod throws AmbiguousMatchException for an overloaded
            // name.
            try
            {
                if (!string.IsNullOrEmpty(assemblyPath))
                {
                    // LoadFrom returns the already loaded assembly when the same file is loaded
                    // again, so repeated calls do not load duplicates.
                    Assembly ass = Assembly.LoadFrom(assemblyPath);
                    if (ass != null)
                    {
                        // The class name must be the full name including its namespace. An unknown
                        // name gives null rather than an exception, and so does a name with no
                        // public method.
                        var type = ass.GetType(aClassName);
                        if (type != null)
                        {
                            rc = type.GetMethod(aMethodName);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return rc;
        }

        /// <summary>
        /// Tries to return a Type whose name is in @typeName and is defined in a external assembly ( assemblyPath )
        /// </summary>
        /// <returns>The type found or null otherwise</returns>
        public static Type LoadTypeFromAssembly(string assemblyPath, string typeName)
        {
            Type rc = null;
            var assemblyPathFound = FindAssemblyPath(assemblyPath);
            // Same lookup as LoadMethodFromAssembly without the method step. A failure of any kind
            // gives null.
            try
            {
                if (!string.IsNullOrEmpty(assemblyPathFound))
                {
                    Assembly ass = Assembly.LoadFrom(assemblyPathFound);
                    if (ass != null)
                    {
                        rc = ass.GetType(typeName);
                    }
                }
            }
            catch (Exception)
            {
            }
            return rc;
        }
        #endregion

        #region Invoke methods
        /// <summary>
        /// see TryInvokeMethod(Type aType, string aMethodName, object aInstance, out object aReturnResult,
        ///          OnFailHandler aOnFail, params object[] aMethodParameters) 
        /// </summary>
        public static bool TryInvokeMethod(
            string aAssemblyPath, string aClassName, string aMethodName, object aInstance, out object aReturnResult, OnFailHandler aOnFail, params object[] aMethodParameters)
        {
            // The out value is set first so that it is null on every failure path.
            aReturnResult = null;
            var assemblyPath = FindAssemblyPath(aAssemblyPath);
            try
            {
                // An empty resolved path is reported instead of being passed to LoadFrom. With a
                // handler, the method then reaches the final return false.
                if (!String.IsNullOrEmpty(assemblyPath))
                {
                    Assembly ass = Assembly.LoadFrom(assemblyPath);
                    // GetType returns null for an unknown class, and the Type overload then
                    // reports InvalidTypeRequestedMessage through the same handler.
                    return TryInvokeMethod(ass.GetType(aClassName), aMethodName, aInstance,
                                           out aReturnResult, aOnFail, aMethodParameters);
                }
                else
                {
                    string message = string.Format(Resources.ErrorOnInvokingFromAssemblyMessage,
                                                    aMethodName, assemblyPath, String.Empty);
                    if (aOnFail != null)
                    {
                        aOnFail(message);
                    }
                    else
                    {
                        // This throw is caught by the catch below, which rethrows it because no
                        // handler exists, so the caller receives this exception.
                        throw new Exception(message);
                    }
                }
            }
            catch (Exception ex)
            {
                if (aOnFail != null)
                {
                    // The handler message combines the exception's stack trace with the exception
                    // itself.
                    string message = string.Format(Resources.ErrorSimpleMessage, ex.StackTrace, ex);
                    aOnFail(message, ex);
                }
                else
                {
                    // throw; keeps the original stack trace for the caller.
                    throw;
                }
                // With a handler, the handler is called and false is returned.
                return false;
            }

            // Reached only after an empty path was reported to a handler.
            return false;
        }

        /// <summary>
        /// try to invoke a method on class instance ( may be null for static classes)
        /// </summary>
        /// <param name="aType">Class Type</param>
        /// <param name="aMethodName">Method Name</param>
        /// <param name="aInstance">Instened of the Class</param>
        /// <param name="aOnFail">OnFail Handler</param>
        /// <param name="aMethodParameters">Method Parameters</param>
        /// <returns></returns>
        public static bool TryInvokeMethod(
            Type aType, string aMethodName, object aInstance, out object aReturnResult, OnFailHandler aOnFail, params object[] aMethodParameters)
        {
            aReturnResult = null;
            try
            {
                if (aType != null)
                {
                    // get methodinfo from the method
                    var mi = aType.GetMethod(aMethodName);

                    //populate the return object if theres a return type.
                    if (mi != null)
                    {
                        // GetMethod matches a public method by name alone, so an overloaded name
                        // throws AmbiguousMatchException and lands in the catch. aInstance is
                        // ignored for static methods and otherwise must be an instance of aType.
                        // Exceptions thrown by the target method arrive wrapped in
                        // TargetInvocationException.
                        aReturnResult = mi.Invoke(aInstance, aMethodParameters);
                    }

                    // Returns true even when no public method of that name exists. aReturnResult
                    // then stays null, as it also does for void methods.
                    return true;
                }
                else
                {
                    string message = Resources.InvalidTypeRequestedMessage;
                    if (aOnFail != null)
                    {
                        aOnFail(message);
                    }
                    else
                    {
                        throw new Exception(message);
                    }

                    return false;
                }
            }
            catch (Exception ex)
            {
                if (aOnFail != null)
                {
                    // The message names the method and either the assembly of aType or placeholder
                    // text when the type is null.
                    string message = string.Format(
                        Resources.ErrorOnInvokingFromAssemblyMessage, aMethodName, (aType != null) ? (object)aType.Assembly : "NullTypeInfo", ex);
                    aOnFail(message, ex);
                }
                else
                {
                    throw;
                }
            }
            // Reached only after a handler has been notified in the catch.
            return false;
        }

        public static bool TryInvokeMethod(Type aType, string aMethodName, object aInstance, out object aReturnResult, OnFailHandler aOnFail,
                                          System.Reflection.ParameterModifier[] aParameterModifiers, params object[] aMethodParameters)
        {
            aReturnResult = null;
            try
            {
                if (aType != null)
                {
                    // GetMethod serves only to check that a public method with this name exists.
                    // The call itself goes through InvokeMember, which chooses the method from the
                    // argument values and applies aParameterModifiers.
                    if (aType.GetMethod(aMethodName) != null)
                    {
                        aReturnResult = aType.InvokeMember(aMethodName, BindingFlags.InvokeMethod,
                            null, aInstance, aMethodParameters, aParameterModifiers, null, null);
                    }

                    return true;
                }
                else
                {
                    string message = Resources.InvalidTypeRequestedMessage;
                    if (aOnFail != null)
                    {
                        aOnFail(message);
                    }
                    else
                    {
                        throw new Exception(message);
                    }

                    return false;
                }
            }
            catch (Exception ex)
            {
                if (aOnFail != null)
                {
                    string message = string.Format(
                        Resources.ErrorOnInvokingFromAssemblyMessage, aMethodName, (aType != null) ? (object)aType.Assembly : "NullTypeInfo", ex);
                    aOnFail(message, ex);
                }
                else
                {
                    throw;
                }
            }
            return false;
        }

        public static bool TryInvokeMethod(Type type, string methodName, object instance, out object returnResult, OnFailHandler onFail,
                                           Type[] methodParameterTypes, params object[] methodParameters)
        {
            returnResult = null;
            try
            {
                if (type != null)
                {
                    // Matching on methodParameterTypes selects one overload. For example, new[] {
                    // typeof(string), typeof(int) } picks Foo(string, int) over Foo(string), so
                    // overloaded names work here. No match leaves returnResult null and still
                    // returns true.
                    var method = type.GetMethod(methodName, methodParameterTypes);
                    if (method != null)
                    {
                        returnResult = method.Invoke(instance, methodParameters);
                    }
                    return true;
                }
                else
                {
                    string message = Resources.InvalidTypeRequestedMessage;
                    if (onFail != null)
                    {
                        onFail(message);
                    }
                    else
                    {
                        throw new Exception(message);
                    }
                    return false;
                }
            }
            catch (Exception ex)
            {
                if (onFail != null)
                {
                    string message = string.Format(Resources.ErrorOnInvokingFromAssemblyMessage, methodName, (type != null) ? (object)type.Assembly : "NullTypeInfo", ex);
                    onFail(message, ex);
                }
                else
                {
                    throw;
                }
            }
            return false;
        }

        /// <summary>
        /// Tries to create an instance from an external assembly ( assemblyPath )
        /// </summary>
        public static bool TryCreateInstance(
                    string aAssemblyPath, string aClassName, out object aInstance, OnFailHandler aOnFail, params object[] aContructorParameters)
        {
            aInstance = null;
            var assemblyPath = FindAssemblyPath(aAssemblyPath);
            try
            {
                // Unlike the other path-based methods, this one requires the resolved path to
                // exist as a file. A null or missing path takes the
                // UnableToLoadAssemblyPathMessage branch.
                if (File.Exists(assemblyPath))
                {
                    // An unknown class name gives a null Type, which the Type overload reports as
                    // an invalid type.
                    return TryCreateInstance(
                        Assembly.LoadFrom(assemblyPath).GetType(aClassName), out aInstance, aOnFail, aContructorParameters);
                }
                else
                {
                    string message = String.Format(
                                    Resources.UnableToLoadAssemblyPathMessage, assemblyPath);
                    if (aOnFail != null)
                    {
                        aOnFail(message);
                    }
                    else
                    {
                        throw new Exception(message);
                    }
                }
            }
            catch (Exception ex)
            {
                if (aOnFail != null)
                {
                    string message = string.Format(
                        Resources.ErrorOnInvokingFromAssemblyMessage, aAssemblyPath, ex, "");
                    aOnFail(message, ex);
                }
                else
                {
                    throw;
                }
            }
            // Reached after a missing file or a caught exception has been reported to a handler.
            return false;
        }


        /// <summary>
        /// Tries to create an instance from an Assembly already loaded
        /// </summary>
        public static bool TryCreateInstance(
                    Type aType, out object aInstance, OnFailHandler aOnFail, params object[] aContructorParameters)
        {
            aInstance = null;
            try
            {
                if (aType != null)
                {
                    // The constructor is looked up from the runtime types of the arguments. For
                    // example, ("a", 5) searches for a public constructor taking (string, int),
                    // and no arguments or a null array select the public parameterless
                    // constructor. A null element throws while its type is read and goes to the
                    // catch.
                    var parametersTypes = new List<Type>();
                    if(aContructorParameters != null && aContructorParameters.Length > 0)
                    {
                        foreach (var parameter in aContructorParameters)
                        {
                            parametersTypes.Add(parameter.GetType());
                        }
                    }
                    var constructor = aType.GetConstructor(parametersTypes.ToArray());
                    if (constructor != null)
                    {
                        aInstance = constructor.Invoke(aContructorParameters);
                    }

                    // False here means no matching constructor was found, and no handler is called
                    // in that case.
                    return aInstance != null;
                }
                else
                {
                    string message = Resources.InvalidTypeRequestedMessage;
                    if (aOnFail != null)
                    {
                        aOnFail(message);
                    }
                    else
                    {
                        throw new Exception(message);
                    }
                }
            }
            catch (Exception ex)
            {
                if (aOnFail != null)
                {
                    string message = string.Format(Resources.ErrorOnInvokingFromAssemblyMessage, aType.Name,
                        aType != null ? (object)aType.Assembly : "NullTypeInfo", "\nException: " + ex);
                    aOnFail(message, ex);
                }
                else
                {
                    throw;
                }
            }
            // Reached after a handler was notified about a null type or a caught exception.
            return false;
        }

        /// <summary>
        /// Path-based form of TryGetParameter. It resolves and loads the assembly, finds aClassName
        /// and reads aPropertyName from aInstance, with failure handling that matches the
        /// path-based TryInvokeMethod.
        /// </summary>
        public static bool TryGetParameter(
            string aAssemblyPath, string aClassName, string aPropertyName, object aInstance, out object aReturnResult, OnFailHandler aOnFail, params object[] aMethodParameters)
        {
            aReturnResult = null;
            var assemblyPath = FindAssemblyPath(aAssemblyPath);
            try
            {
                if (!String.IsNullOrEmpty(assemblyPath))
                {
                    Assembly ass = Assembly.LoadFrom(assemblyPath);
                    return TryGetParameter(ass.GetType(aClassName), aPropertyName, aInstance,
                                           out aReturnResult, aOnFail);
                }
                else
                {
                    string message = string.Format(Resources.ErrorOnInvokingFromAssemblyMessage,
                                                    aPropertyName, assemblyPath, String.Empty);
                    if (aOnFail != null)
                    {
                        aOnFail(message);
                    }
                    else
                    {
                        throw new Exception(message);
                    }
                }
            }
            catch (Exception ex)
            {
                if (aOnFail != null)
                {
                    string message = string.Format(Resources.ErrorSimpleMessage, ex.StackTrace, ex);
                    aOnFail(message, ex);
                }
                else
                {
                    throw;
                }
                // With a handler, false is returned after notifying, as in the assembly-path invoke
                // overload.
                return false;
            }

            return false;
        }

        public static bool TryGetParameter(Type aType, string aPropertyName, object aInstance, out object aReturnResult, OnFailHandler aOnFail)
        {
            aReturnResult = null;
            try
            {
                if (aType != null)
                {
                    // get the property info
                    var property = aType.GetProperty(aPropertyName);

                    //populate the return object if the property can be read.
                    if (property != null && property.CanRead)
                    {
                        // aInstance may be null for a static property. An indexed property throws
                        // here because no index is passed, and the catch reports it.
                        aReturnResult = property.GetValue(aInstance, null);
                    }

                    // True whenever the type is non-null and nothing threw. A missing or
                    // write-only property leaves aReturnResult null.
                    return true;
                }
                else
                {
                    string message = Resources.InvalidTypeRequestedMessage;
                    if (aOnFail != null)
                    {
                        aOnFail(message);
                    }
                    else
                    {
                        throw new Exception(message);
                    }
                }
            }
            catch (Exception ex)
            {
                if (aOnFail != null)
                {
                    string message = string.Format(Resources.ErrorSimpleMessage, ex.StackTrace, ex);
                    aOnFail(message, ex);
                }
                else
                {
                    throw;
                }
            }
            return false;
        }

        /// <summary>
        /// This overload does not read the property value. It creates a new instance of the
        /// property's type through its public parameterless constructor and reports that type in
        /// ParameterType. For example, a string property yields false, because string has no such
        /// constructor, while ParameterType is still typeof(string).
        /// </summary>
        public static bool TryGetParameter(Type aType, string aPropertyName, object aInstance, out object aReturnResult, out Type ParameterType, OnFailHandler aOnFail)
        {
            aReturnResult = null;
            ParameterType = null;
            try
            {
                if (aType != null)
                {
                    // get the property info
                    var property = aType.GetProperty(aPropertyName);

                    //create an instance of the property type if the property can be read.
                    if (property != null && property.CanRead)
                    {
                        var objClassType = property.PropertyType;
                        // This ensures the property type's static constructor has run, if it has one.
                        RuntimeHelpers.RunClassConstructor(objClassType.TypeHandle);
                        ParameterType = objClassType as Type;

                        // The result is TryCreateInstance's, so false means no public
                        // parameterless constructor was found.
                        return TryCreateInstance(objClassType, out aReturnResult, aOnFail);
                    }
                    else
                    {
                        // A missing or unreadable property returns true with both outputs null.
                        return true;
                    }
                }
                else
                {
                    string message = Resources.InvalidTypeRequestedMessage;
                    if (aOnFail != null)
                    {
                        aOnFail(message);
                    }
                    else
                    {
                        throw new Exception(message);
                    }
                }
            }
            catch (Exception ex)
            {
                if (aOnFail != null)
                {
                    string message = string.Format(Resources.ErrorSimpleMessage, ex.StackTrace, ex);
                    aOnFail(message, ex);
                }
                else
                {
                    throw;
                }
            }
            return false;
        }
        #endregion

        #region Get Set Property Info

        public static bool TrySetParameter(Type aType, string aPropertyName, object aPropertyValue, object aInstance, OnFailHandler aOnFail, object[] index = null)
        {
            try
            {
                if (aType != null)
                {
                    var property = aType.GetProperty(aPropertyName);

                    if (property != null && property.CanWrite)
                    {
                        // index is forwarded for indexed properties and stays null for ordinary
                        // ones. A value not assignable to the property type makes SetValue throw
                        // ArgumentException, which the catch reports.
                        property.SetValue(aInstance, aPropertyValue, index);
                    }

                    // A missing or read-only property is skipped and still yields true.
                    return true;
                }
                else
                {
                    string message = Resources.InvalidTypeRequestedMessage;
                    if (aOnFail != null)
                    {
                        aOnFail(message);
                    }
                    else
                    {
                        throw new Exception(message);
                    }
                }
            }
            catch (Exception ex)
            {
                if (aOnFail != null)
                {
                    string message = string.Format(Resources.ErrorSimpleMessage, ex.StackTrace, ex);
                    aOnFail(message, ex);
                }
                else
                {
                    throw;
                }
            }
            return false;
        }
        
        public static bool TrySetField(Type aType, string aPropertyName, object aPropertyValue, object aInstance, OnFailHandler aOnFail, object[] index = null)
        {
            try
            {
                if (aType != null)
                {
                    // Only public fields are found and written, and aInstance may be null for a
                    // static field. A missing field is skipped and the method still returns true.
                    var field = aType.GetField(aPropertyName);

                    if (field != null && field.IsPublic)
                    {
                        field.SetValue(aInstance, aPropertyValue);
                    }

                    return true;
                }
                else
                {
                    string message = Resources.InvalidTypeRequestedMessage;
                    if (aOnFail != null)
                    {
                        aOnFail(message);
                    }
                    else
                    {
                        throw new Exception(message);
                    }
                }
            }
            catch (Exception ex)
            {
                if (aOnFail != null)
                {
                    string message = string.Format(Resources.ErrorSimpleMessage, ex.StackTrace, ex);
                    aOnFail(message, ex);
                }
                else
                {
                    throw;
                }
            }
            return false;
        }

        #endregion

        #region Event Handling

        public static void TryAddEventHandler(Type assemblyType, string eventName, object assemblyInstance, object handlingClass, string handlingMethodName, OnFailHandler onFail)
        {
            try
            {
                // An unknown event name leaves ei null, so the next line throws and control goes
                // to the catch.
                EventInfo ei = assemblyType.GetEvent(eventName);
                // Binds the instance method handlingMethodName of handlingClass to the event's
                // delegate type. The method's signature must match that delegate, for example
                // (object, EventArgs) for EventHandler.
                Delegate d = Delegate.CreateDelegate(ei.EventHandlerType, handlingClass, handlingMethodName);
                // assemblyInstance is the object that raises the event, and it is null for a
                // static event.
                ei.AddEventHandler(assemblyInstance, d);
            }
            catch (Exception ex)
            {
                // Without a handler, failures are dropped and the caller gets no signal.
                if (onFail != null)
                {
                    var message = String.Format(Resources.ErrorOnAdditionOfEventHandlerMessage, eventName, ex);
                    onFail(message, ex);
                }
            }
        }
        #endregion

        #region Assembly Information

        public static bool GetAssemblyPath(string aAssemblyName, out string aAssemblyPath, OnFailHandler aOnFail)
        {
            aAssemblyPath = "";
            try
            {
                // An empty name returns false without calling the handler, and aAssemblyPath stays
                // empty.
                if (!string.IsNullOrEmpty(aAssemblyName))
                {
                    // Assembly.Load takes an assembly name such as "System.Xml" or a full display
                    // name, not a file path. Location is the file the assembly was loaded from.
                    var ass = Assembly.Load(aAssemblyName);
                    if (ass != null)
                    {
                        aAssemblyPath = ass.Location;
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                if (aOnFail != null)
                {
                    string message = string.Format(Resources.ErrorOnInvokingFromAssemblyMessage,
                                                    aAssemblyPath, ex, "");
                    aOnFail(message, ex);
                }
                else
                {
                    throw;
                }
            }
            return false;
        }

        #endregion     

    }
}
