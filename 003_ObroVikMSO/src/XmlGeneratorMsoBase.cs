/*
 * Exposes an add-in module to late-bound callers that name a method or property as a string. The
 * wrapper finds that member by reflection on the module's runtime type, or failing that on its
 * direct base type, and invokes it. Any failure is shown in a message box and the caller gets
 * null. Because the wrapper is a ContextBoundObject marked with OBDELIXProxyAttribute,
 * construction and every call go through OBDELIXProxy, which runs them synchronously inside its
 * own frozen Context. Each proxy creation also overwrites Globals.CurrentProxy, so it holds the
 * most recently created proxy.
 */
using System;
namespace ObroVik.MSO
{
	/// <summary>
	/// The proxy attribute makes every "new OBDELIXRemoteObject(...)" go through
	/// OBDELIXProxyAttribute.CreateInstance, so callers always hold a proxy.
	/// </summary>
	[OBDELIXProxyAttribute]
	public class OBDELIXRemoteObject : System.ContextBoundObject
	{
		/// <summary>
		/// Target of every reflective call; when it is null, every member below returns null or
		/// does nothing and shows no message.
		/// </summary>
		private OBDELIXAddinModule module = null;

		public OBDELIXRemoteObject(OBDELIXAddinModule module)
		{
			this.module = module;
		}
		/// <summary>
		/// The first lookup already finds public and protected members inherited from any ancestor,
		/// but not private ones. The fallback therefore reaches private methods of the immediate
		/// base type only. If several overloads share the name, GetMethod throws
		/// AmbiguousMatchException, which the callers' try blocks catch and display.
		/// </summary>
		private System.Reflection.MethodInfo GetMethodInfo(string name)
		{
			System.Reflection.MethodInfo methodInfo = module.GetType().GetMethod(name, 
				System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            
			if (methodInfo == null)
			{
				methodInfo = module.GetType().BaseType.GetMethod(name,
					System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			}
			return methodInfo;
		}
		/// <summary>
		/// Null comes back in three cases: no module, a void or null-returning method, or a
		/// failure. Callers cannot tell these apart. The args array goes to Invoke unchanged, so
		/// its length and types must match the target's parameters, or Invoke throws and the
		/// message box appears.
		/// </summary>
		public object CallMethod(string name, object[] args)
		{
            if (module == null) return null;
			try
			{
                
                System.Reflection.MethodInfo methodInfo = GetMethodInfo(name);
				if (methodInfo == null) throw new MissingMethodException(module.GetType().FullName, name);
				// An exception thrown inside the invoked method arrives wrapped in
				// TargetInvocationException, so the message box shows that wrapper's Message and
				// Source rather than the inner one.
				return methodInfo.Invoke(module, args);
			}
			catch (Exception exc)
			{
				System.Windows.Forms.MessageBox.Show(exc.Message, exc.Source, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
			}
			return null;
		}

		/// <summary>
		/// The numbered variants build the argument array from individual parameters so callers
		/// need not pass an array. The number in the name is the arity the target method must have;
		/// CallMethod0 passes null, which Invoke treats as no arguments.
		/// </summary>
		public object CallMethod0(string name)
		{
            if (module == null) return null;
			try
			{
				System.Reflection.MethodInfo methodInfo = GetMethodInfo(name);
				if (methodInfo == null) throw new MissingMethodException(module.GetType().FullName, name);
				return methodInfo.Invoke(module, null);
			}
			catch (Exception exc)
			{
				System.Windows.Forms.MessageBox.Show(exc.Message, exc.Source, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
			}
			return null;
		}

		/// <summary>
		/// A single null arg is still sent as a one-element array, so it matches a one-parameter
		/// method, not a parameterless one.
		/// </summary>
		public object CallMethod1(string name, object arg)
		{
			if (module == null) return null;
			try
			{
				System.Reflection.MethodInfo methodInfo = GetMethodInfo(name);
				if (methodInfo == null) throw new MissingMethodException(module.GetType().FullName, name);
				return methodInfo.Invoke(module, new object[] { arg });
			}
			catch (Exception exc)
			{
				System.Windows.Forms.MessageBox.Show(exc.Message, exc.Source, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
			}
			return null;
		}
		public object CallMethod2(string name, object arg1, object arg2)
		{
			if (module == null) return null;
			try
			{
				System.Reflection.MethodInfo methodInfo = GetMethodInfo(name);
				if (methodInfo == null) throw new MissingMethodException(module.GetType().FullName, name);
				return methodInfo.Invoke(module, new object[] { arg1, arg2 });
			}
			catch (Exception exc)
			{
				System.Windows.Forms.MessageBox.Show(exc.Message, exc.Source, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
			}
			return null;
		}
		public object CallMethod3(string name, object arg1, object arg2, object arg3)
		{
			if (module == null) return null;
			try
			{
				System.Reflection.MethodInfo methodInfo = GetMethodInfo(name);
				if (methodInfo == null) throw new MissingMethodException(module.GetType().FullName, name);
				return methodInfo.Invoke(module, new object[] { arg1, arg2, arg3 });
			}
			catch (Exception exc)
			{
				System.Windows.Forms.MessageBox.Show(exc.Message, exc.Source, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
			}
			return null;
		}
		public object CallMethod4(string name, object arg1, object arg2, object arg3, object arg4)
		{
			if (module == null) return null;
			try
			{
				System.Reflection.MethodInfo methodInfo = GetMethodInfo(name);
				if (methodInfo == null) throw new MissingMethodException(module.GetType().FullName, name);
				return methodInfo.Invoke(module, new object[] { arg1, arg2, arg3, arg4 });
			}
			catch (Exception exc)
			{
				System.Windows.Forms.MessageBox.Show(exc.Message, exc.Source, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
			}
			return null;
		}

		public object CallMethod5(string name, object arg1, object arg2, object arg3, object arg4, object arg5)
		{
			if (module == null) return null;
			try
			{
				System.Reflection.MethodInfo methodInfo = GetMethodInfo(name);
				if (methodInfo == null) throw new MissingMethodException(module.GetType().FullName, name);
				return methodInfo.Invoke(module, new object[] { arg1, arg2, arg3, arg4, arg5 });
			}
			catch (Exception exc)
			{
				System.Windows.Forms.MessageBox.Show(exc.Message, exc.Source, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
			}
			return null;
		}

		/// <summary>
		/// Uses the same two-step lookup as GetMethodInfo, but for properties; a missing property
		/// is reported as MissingFieldException. Passing null as the index means the property is
		/// read as a non-indexed property.
		/// </summary>
		public object GetProperty(string name)
		{
			if (module == null) return null;
			try
			{
				System.Reflection.PropertyInfo propInfo = module.GetType().GetProperty(name,
					System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
				if (propInfo == null)
				{
					propInfo = module.GetType().BaseType.GetProperty(name,
						System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
				}
				if (propInfo == null) throw new MissingFieldException(module.GetType().FullName, name);
				return propInfo.GetValue(module, null);
			}
			catch (Exception exc)
			{
				System.Windows.Forms.MessageBox.Show(exc.Message, exc.Source, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
			}
			return null;
		}

		/// <summary>
		/// The index values must match the property's indexer parameters in count and type; a
		/// non-indexed property expects null here.
		/// </summary>
		public object GetProperty(string name, object[] index)
		{
			if (module == null) return null;
			try
			{
				System.Reflection.PropertyInfo propInfo = module.GetType().GetProperty(name, 
					System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
				if (propInfo == null)
				{
					propInfo = module.GetType().BaseType.GetProperty(name, 
						System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
				}
				if (propInfo == null) throw new MissingFieldException(module.GetType().FullName, name);
				return propInfo.GetValue(module, index);
			}
			catch (Exception exc)
			{
				System.Windows.Forms.MessageBox.Show(exc.Message, exc.Source, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
			}
			return null;
		}

		/// <summary>
		/// Returns nothing, so a failed lookup or setter is visible only through the message box.
		/// </summary>
		public void SetProperty(string name, object value)
		{
            if (module == null) return;
			try
			{
				System.Reflection.PropertyInfo propInfo = module.GetType().GetProperty(name,
					System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
				if (propInfo == null)
				{
					propInfo = module.GetType().BaseType.GetProperty(name, 
						System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
				}
				if (propInfo == null) throw new MissingFieldException(module.GetType().FullName, name);
				// The value must be assignable to the property type; otherwise SetValue throws and
				// the error is displayed.
				propInfo.SetValue(module, value, null);
			}
			catch (Exception exc)
			{
				System.Windows.Forms.MessageBox.Show(exc.Message, exc.Source, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
			}
		}

		public void SetProperty(string name, object value, object[] index)
		{
			if (module == null) return;
			try
			{
				System.Reflection.PropertyInfo propInfo = module.GetType().GetProperty(name, 
					System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
				if (propInfo == null)
				{
					propInfo = module.GetType().BaseType.GetProperty(name, 
						System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
				}
                if (propInfo == null) throw new MissingFieldException(module.GetType().FullName, name);
				propInfo.SetValue(module, value, index);
			}
			catch (Exception exc)
			{
				System.Windows.Forms.MessageBox.Show(exc.Message, exc.Source, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
			}
		}
	}

	/// <summary>
	/// The RealProxy behind each wrapper. It owns one Context, and construction and method messages
	/// for the proxied object are executed inside it.
	/// </summary>
	class OBDELIXProxy : System.Runtime.Remoting.Proxies.RealProxy
	{
		private System.Runtime.Remoting.Contexts.Context _innerContext;

		public OBDELIXProxy(Type targetType) : base(targetType)
		{
			// Freezing the new context locks its property set before any callback runs in it.
			_innerContext = new System.Runtime.Remoting.Contexts.Context();
			_innerContext.Freeze();
		}

		/// <summary>
		/// A construction message creates the real server object; any other message is dispatched
		/// to that object. DoCallBack runs the delegate synchronously, so _returnMessage is already
		/// set when it is returned below.
		/// </summary>
		public override System.Runtime.Remoting.Messaging.IMessage Invoke(System.Runtime.Remoting.Messaging.IMessage message)
		{
			ObjectCall objCall = new ObjectCall(this, message);

			System.Runtime.Remoting.Activation.IConstructionCallMessage ctor = message as System.Runtime.Remoting.Activation.IConstructionCallMessage;

			if (ctor != null)
			{
				this._innerContext.DoCallBack(new System.Runtime.Remoting.Contexts.CrossContextDelegate(objCall.Initialize));
			}
			else
			{
				this._innerContext.DoCallBack(new System.Runtime.Remoting.Contexts.CrossContextDelegate(objCall.Execute));
			}
			return objCall._returnMessage;
		}

		/// <summary>
		/// Carries the message in and the reply out, because CrossContextDelegate takes no
		/// parameters and returns nothing.
		/// </summary>
		private class ObjectCall
		{
			internal OBDELIXProxy _proxy;
			internal System.Runtime.Remoting.Messaging.IMessage _callMessage;
			internal System.Runtime.Remoting.Messaging.IMessage _returnMessage;

			public ObjectCall(OBDELIXProxy proxy, System.Runtime.Remoting.Messaging.IMessage callMessage)
			{
				this._proxy = proxy;
				this._callMessage = callMessage;
			}

			public void Initialize()
			{
				// InitializeServerObject runs the real constructor and binds the resulting object
				// to this proxy, which Execute relies on for later calls.
				this._returnMessage = this._proxy.InitializeServerObject((System.Runtime.Remoting.Activation.IConstructionCallMessage)this._callMessage);
			}

			public void Execute()
			{
				// Dispatches the call to the object behind the transparent proxy and captures
				// either its return value or the thrown exception as the reply message.
				this._returnMessage = System.Runtime.Remoting.RemotingServices.ExecuteMessage((System.MarshalByRefObject)this._proxy.GetTransparentProxy(), (System.Runtime.Remoting.Messaging.IMethodCallMessage)this._callMessage);
			}
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	class OBDELIXProxyAttribute : System.Runtime.Remoting.Proxies.ProxyAttribute
	{
		/// <summary>
		/// Types registered as well-known or client-activated remote types are left to the base
		/// ProxyAttribute behaviour. Both paths assign Globals.CurrentProxy, so each construction
		/// replaces the previously stored proxy.
		/// </summary>
		public override MarshalByRefObject CreateInstance(System.Type serverType)
		{
			if ((System.Runtime.Remoting.RemotingConfiguration.IsWellKnownClientType(serverType) != null) ||
				(System.Runtime.Remoting.RemotingConfiguration.IsRemotelyActivatedClientType(serverType) != null))
			{
				Globals.CurrentProxy = base.CreateInstance(serverType);
				return Globals.CurrentProxy;
			}

			// Local activation path: each new OBDELIXRemoteObject gets its own OBDELIXProxy, and the
			// caller receives the transparent proxy, not the raw object.
			Globals.CurrentProxy = (MarshalByRefObject)new OBDELIXProxy(serverType).GetTransparentProxy();
			return Globals.CurrentProxy;
		}
	}
}
