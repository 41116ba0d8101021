using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Security;
using System.Security.Permissions;
using System.Security.Policy;

namespace PelteLor
{
	/// <summary>
	/// Grants an add-in's assembly full trust in the code-access security policy, as caspol does:
	/// a code group under the policy level's All_Code group for the add-in's folder, and inside it
	/// a full-trust group for the add-in's assembly (by its strong name when it has one, else by
	/// its path). The machine level serves all users, the user level the current one.
	/// </summary>
	internal class CaspolSecurityPolicyCreator
	{
		public static void AddSecurityPolicy(object addin, bool machine, string groupName, string groupDescription,
			string assemblyPath, string assemblyName, string assemblyDescription)
		{
			PolicyLevel level = GetLevel(machine);
			RemoveGroup(level, groupName);
			string folder = new Uri(Path.GetDirectoryName(Path.GetFullPath(assemblyPath)) + Path.DirectorySeparatorChar).AbsoluteUri;
			UnionCodeGroup group = new UnionCodeGroup(new UrlMembershipCondition(folder + "*"),
				new PolicyStatement(new PermissionSet(PermissionState.None)));
			group.Name = groupName;
			group.Description = groupDescription;

			IMembershipCondition condition = new UrlMembershipCondition(new Uri(Path.GetFullPath(assemblyPath)).AbsoluteUri);
			AssemblyName name = addin == null ? null : addin.GetType().Assembly.GetName();
			byte[] key = name == null ? null : name.GetPublicKey();
			if (key != null && key.Length > 0)
				condition = new StrongNameMembershipCondition(new StrongNamePublicKeyBlob(key), name.Name, null);
			UnionCodeGroup assemblyGroup = new UnionCodeGroup(condition,
				new PolicyStatement(new PermissionSet(PermissionState.Unrestricted)));
			assemblyGroup.Name = assemblyName;
			assemblyGroup.Description = assemblyDescription;
			group.AddChild(assemblyGroup);

			level.RootCodeGroup.AddChild(group);
			SecurityManager.SavePolicyLevel(level);
		}

		public static void RemoveSecurityPolicy(bool machine, string groupName)
		{
			PolicyLevel level = GetLevel(machine);
			if (RemoveGroup(level, groupName))
				SecurityManager.SavePolicyLevel(level);
		}

		private static PolicyLevel GetLevel(bool machine)
		{
			string label = machine ? "Machine" : "User";
			IEnumerator levels = SecurityManager.PolicyHierarchy();
			while (levels.MoveNext())
			{
				PolicyLevel level = (PolicyLevel)levels.Current;
				if (level.Label == label)
					return level;
			}
			throw new SecurityException("The " + label + " policy level is not found.");
		}

		private static bool RemoveGroup(PolicyLevel level, string groupName)
		{
			bool removed = false;
			foreach (CodeGroup child in level.RootCodeGroup.Children)
			{
				if (child.Name == groupName)
				{
					level.RootCodeGroup.RemoveChild(child);
					removed = true;
				}
			}
			return removed;
		}
	}
}
