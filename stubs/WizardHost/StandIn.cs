// Stand-in for Visual Studio's automation objects (the EnvDTE and VSLangProj COM interfaces): a
// proxy plays the interfaces its object names with [Plays] and answers each call with the object's
// member of the same name (method, property or field), the IDE's own objects among the arguments
// passed as themselves. A member the object lacks fails as an unimplemented automation call.
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace WizardHost
{
	[AttributeUsage(AttributeTargets.Class)]
	public class PlaysAttribute : Attribute
	{
		public readonly Type[] Interfaces;
		public PlaysAttribute(params Type[] interfaces) { Interfaces = interfaces; }
	}

	public class StandIn : RealProxy, IRemotingTypeInfo
	{
		static readonly ConditionalWeakTable<object, object> proxies = new ConditionalWeakTable<object, object>();
		readonly object target;
		readonly Type[] plays;

		StandIn(object target, Type[] plays) : base(plays[0]) { this.target = target; this.plays = plays; }

		/// <summary>The one proxy of an object marked [Plays] (so that the wizard's == compares it rightly); other values pass unchanged.</summary>
		public static object Of(object target)
		{
			PlaysAttribute plays = target == null ? null : (PlaysAttribute)Attribute.GetCustomAttribute(target.GetType(), typeof(PlaysAttribute));
			return plays == null ? target : proxies.GetValue(target, t => new StandIn(t, plays.Interfaces).GetTransparentProxy());
		}

		public static T Of<T>(object target) { return (T)Of(target); }

		public string TypeName { get { return plays[0].FullName; } set { } }

		public bool CanCastTo(Type type, object o) { return Array.Exists(plays, t => type.IsAssignableFrom(t)); }

		public override IMessage Invoke(IMessage msg)
		{
			IMethodCallMessage call = (IMethodCallMessage)msg;
			try
			{
				// An argument that is one of the IDE's own objects reaches the object's member as itself.
				object[] args = Array.ConvertAll(call.Args, a => RemotingServices.IsTransparentProxy(a) && RemotingServices.GetRealProxy(a) is StandIn s ? s.target : a);
				return new ReturnMessage(Of(Call(call.MethodName, args)), null, 0, call.LogicalCallContext, call);
			}
			catch (TargetInvocationException e) { return new ReturnMessage(e.InnerException, call); }
			catch (Exception e) { return new ReturnMessage(e, call); }
		}

		object Call(string name, object[] args)
		{
			Type type = target.GetType();
			foreach (MethodInfo method in type.GetMethods())
				if (method.Name == name && method.GetParameters().Length == args.Length)
					return method.Invoke(target, args);
			string member = name.Length > 4 && (name.StartsWith("get_") || name.StartsWith("set_")) ? name.Substring(4) : null;
			PropertyInfo property = member == null ? null : type.GetProperty(member);
			FieldInfo field = member == null ? null : type.GetField(member);
			if (property != null && name[0] == 'g') return property.GetValue(target, null);
			if (property != null) { property.SetValue(target, args[args.Length - 1], null); return null; }
			if (field != null && name[0] == 'g') return field.GetValue(target);
			if (field != null) { field.SetValue(target, args[args.Length - 1]); return null; }
			throw new NotImplementedException("The development environment does not implement " + plays[0].Name + "." + name + ".");
		}
	}
}
