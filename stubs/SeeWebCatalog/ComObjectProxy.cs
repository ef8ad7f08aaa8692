// Stand-in for the COM runtime side of the web catalogue component (DBWC.dll): one object
// answering for every interface the component implements, as QueryInterface does. The program
// holds its own local copies of the interfaces (IDBWebImport, IGUISettings); a cast to one of them
// is accepted by its GUID and the call is handed to the same-named member of the component.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Activation;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Remoting.Services;
using System.Runtime.Serialization;

namespace SeeWebCatalog
{
    [AttributeUsage(AttributeTargets.Class)]
    internal sealed class ComObjectAttribute : ProxyAttribute
    {
        public override MarshalByRefObject CreateInstance(Type serverType)
        {
            return (MarshalByRefObject)new ComObjectProxy(serverType).GetTransparentProxy();
        }
    }

    internal sealed class ComObjectProxy : RealProxy, IRemotingTypeInfo
    {
        private readonly object _server;
        private readonly HashSet<Guid> _interfaces = new HashSet<Guid>();

        public ComObjectProxy(Type serverType) : base(serverType)
        {
            _server = FormatterServices.GetUninitializedObject(serverType);
            serverType.GetConstructor(Type.EmptyTypes).Invoke(_server, null);
            foreach (ImplementsAttribute a in serverType.GetCustomAttributes(typeof(ImplementsAttribute), false))
                _interfaces.Add(new Guid(a.Iid));
        }

        public string TypeName
        {
            get { return GetProxiedType().FullName; }
            set { }
        }

        public bool CanCastTo(Type fromType, object o)
        {
            return fromType.IsAssignableFrom(GetProxiedType()) || (fromType.IsInterface && _interfaces.Contains(fromType.GUID));
        }

        public override IMessage Invoke(IMessage msg)
        {
            IConstructionCallMessage ctor = msg as IConstructionCallMessage;
            if (ctor != null)
                return EnterpriseServicesHelper.CreateConstructionReturnMessage(ctor, (MarshalByRefObject)GetTransparentProxy());

            IMethodCallMessage call = (IMethodCallMessage)msg;
            MethodInfo method = _server.GetType().GetMethod(call.MethodName, BindingFlags.Public | BindingFlags.Instance);
            if (method == null)
                return new ReturnMessage(new MissingMethodException(_server.GetType().Name, call.MethodName), call);
            try
            {
                object ret = method.Invoke(_server, call.Args);
                return new ReturnMessage(ret, null, 0, call.LogicalCallContext, call);
            }
            catch (TargetInvocationException e)
            {
                return new ReturnMessage(e.InnerException, call);
            }
        }
    }

    /// <summary>An interface (by IID) the component answers for besides its own class.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    internal sealed class ImplementsAttribute : Attribute
    {
        public ImplementsAttribute(string iid) { Iid = iid; }
        public string Iid { get; }
    }
}
