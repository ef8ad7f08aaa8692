/*
 * Keeps a process-wide stack of EventHandler callbacks and runs them when the application domain
 * unloads or the process exits. The static constructor creates the single instance, and its
 * private constructor subscribes one method to both AppDomain.DomainUnload and ProcessExit.
 * AddHandler pushes callbacks, and the unload method enumerates them, both under the same static
 * lock, so a registration cannot interleave with a run. Stack enumerates from the top, so handlers
 * run in reverse order of registration.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System;

namespace Microsoft.VisualC
{
	[Serializable]
	internal class OpenMPWithMultipleAppdomainsException : Exception
	{
		protected OpenMPWithMultipleAppdomainsException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
	{
	}

		public OpenMPWithMultipleAppdomainsException()
	{
	}
	}

	internal class ModuleUninitializer : Stack
	{
		/// <summary>
		/// Static, so every caller of AddHandler and the unload method share one lock.
		/// </summary>
		private static object @lock = new object();

		internal static Microsoft.VisualC.ModuleUninitializer _ModuleUninitializer;

		[SecuritySafeCritical]
		internal void AddHandler(EventHandler handler)
		{
			bool lockTaken = false;
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
				RuntimeHelpers.PrepareConstrainedRegions();
				// This Monitor.Enter overload sets lockTaken only once the lock is held, so the
				// finally block releases only a lock that was actually acquired.
				System.Threading.Monitor.Enter(@lock, ref lockTaken);
				// Prepares the delegate ahead of time so it can be called from the constrained
				// region when the domain unloads.
				RuntimeHelpers.PrepareDelegate(handler);
				Push(handler);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(@lock);
				}
			}
		}
        
		[SecurityCritical]
		static ModuleUninitializer()
		{
		_ModuleUninitializer = new ModuleUninitializer();
	}

		[SecuritySafeCritical]
		private ModuleUninitializer()
	{
	EventHandler value = new EventHandler(this.SingletonDomainUnload);
	// The same delegate is attached to both events, so each event runs the whole stack.
	AppDomain.CurrentDomain.DomainUnload += value;
	AppDomain.CurrentDomain.ProcessExit += value;
	}

		[PrePrepareMethod]
		[SecurityCritical]
		private void SingletonDomainUnload(object source, EventArgs arguments)
		{
		        bool lockTaken = false;
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
				RuntimeHelpers.PrepareConstrainedRegions();
				System.Threading.Monitor.Enter(@lock, ref lockTaken);
				IEnumerator enumerator = GetEnumerator();
			

				try
				{
					// The stack is not popped, so the handlers stay registered after they run.
					while (enumerator.MoveNext())
				{
					EventHandler eventHandler = (EventHandler)enumerator.Current;
					eventHandler(source, arguments);
				}
				}
				finally
				{
					IDisposable disposable = enumerator as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
				}

			
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(@lock);
				}
			}
		}
	}
}
