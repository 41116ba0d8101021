/*
 * Each object leads to the next through its return types. A project's ConfigurationManager yields
 * IVSConfiguration objects, whose Properties yield named IVSProperty values to read or write. A
 * solution's SolutionBuild gives the active configuration's Name, which BuildProject takes
 * together with a project's UniqueName. No state is held here: every call goes straight to the
 * host object.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroVik.MSO
{
	// The Visual Studio automation objects the design-time registration reaches late-bound (the
	// project, the solution and its build, the configurations and their properties). They are
	// dispatch interfaces with the host's interface ids and dispatch ids, so only the members the
	// designers call are declared.

	[ComVisible(false)]
	public enum vsBuildScope
	{
		/// <summary>
		/// Numbering starts at 1, so default(vsBuildScope), which is 0, matches no named member.
		/// </summary>
		vsBuildScopeSolution = 1,
		vsBuildScopeBatch = 2,
		vsBuildScopeProject = 3,
	}

	[ComVisible(false)]
	public enum vsBuildAction
	{
		/// <summary>
		/// This enum also starts at 1, so a zero value is not a valid action.
		/// </summary>
		vsBuildActionBuild = 1,
		vsBuildActionRebuildAll = 2,
		vsBuildActionClean = 3,
		vsBuildActionDeploy = 4,
	}

	[Guid("866311E6-C887-4143-9833-645F5B93F6F1"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), ComImport]
	public interface IVSProject
	{
		/// <summary>
		/// On a dispatch interface the DispId selects the member, not its name or its order. The
		/// ids here must match the host's, or the call reaches the wrong member or fails.
		/// </summary>
		[DispId(0)] string Name { [DispId(0)] [return: MarshalAs(UnmanagedType.BStr)] get; }
		[DispId(109)] string FileName { [DispId(109)] [return: MarshalAs(UnmanagedType.BStr)] get; }
		[DispId(200)] object DTE { [DispId(200)] [return: MarshalAs(UnmanagedType.Interface)] get; }
		[DispId(201)] string Kind { [DispId(201)] [return: MarshalAs(UnmanagedType.BStr)] get; }
		[DispId(203)] IVSProperties Properties { [DispId(203)] [return: MarshalAs(UnmanagedType.Interface)] get; }
		[DispId(204)] string UniqueName { [DispId(204)] [return: MarshalAs(UnmanagedType.BStr)] get; }
		[DispId(205)] object Object { [DispId(205)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }
		[DispId(209)] string FullName { [DispId(209)] [return: MarshalAs(UnmanagedType.BStr)] get; }
		[DispId(213)] IVSConfigurationManager ConfigurationManager { [DispId(213)] [return: MarshalAs(UnmanagedType.Interface)] get; }
		[DispId(215)] void Save([Optional][MarshalAs(UnmanagedType.BStr)] string FileName);
	}

	[Guid("4CC8CCF5-A926-4646-B17F-B4940CAED472"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), ComImport]
	public interface IVSProperties
	{
		/// <summary>
		/// The index is marshalled as a VARIANT, so the caller can pass either a property name or a
		/// numeric position.
		/// </summary>
		[DispId(0)] [return: MarshalAs(UnmanagedType.Interface)] IVSProperty Item([In][MarshalAs(UnmanagedType.Struct)] object index);
		[DispId(40)] int Count { [DispId(40)] get; }
	}

	[Guid("7B988E06-2581-485E-9322-04881E0600D0"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), ComImport]
	public interface IVSProperty
	{
		/// <summary>
		/// Value is read and written as a VARIANT. Setting it writes straight to the host's
		/// property rather than to a local copy.
		/// </summary>
		[DispId(0)] object Value { [DispId(0)] [return: MarshalAs(UnmanagedType.Struct)] get; [DispId(0)] [param: In][param: MarshalAs(UnmanagedType.Struct)] set; }
		[DispId(40)] string Name { [DispId(40)] [return: MarshalAs(UnmanagedType.BStr)] get; }
	}

	[Guid("9043FDA1-345B-4364-900F-BC8598EB8E4F"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), ComImport]
	public interface IVSConfigurationManager
	{
		/// <summary>
		/// The index is a VARIANT, like in IVSProperties.Item. Platform is optional, for picking
		/// one platform when a configuration name has several.
		/// </summary>
		[DispId(0)] [return: MarshalAs(UnmanagedType.Interface)] IVSConfiguration Item([In][MarshalAs(UnmanagedType.Struct)] object index, [Optional][MarshalAs(UnmanagedType.BStr)] string Platform);
		[DispId(3)] int Count { [DispId(3)] get; }
		[DispId(13)] IVSConfiguration ActiveConfiguration { [DispId(13)] [return: MarshalAs(UnmanagedType.Interface)] get; }
	}

	[Guid("90813589-FE21-4AA4-A2E5-053FD274E980"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), ComImport]
	public interface IVSConfiguration
	{
		[DispId(3)] string ConfigurationName { [DispId(3)] [return: MarshalAs(UnmanagedType.BStr)] get; }
		[DispId(4)] string PlatformName { [DispId(4)] [return: MarshalAs(UnmanagedType.BStr)] get; }
		[DispId(7)] IVSProperties Properties { [DispId(7)] [return: MarshalAs(UnmanagedType.Interface)] get; }
	}

	[Guid("26F6CC4B-7A48-4E4D-8AF5-9E960232E05F"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), ComImport]
	public interface IVSSolution
	{
		[DispId(38)] IVSSolutionBuild SolutionBuild { [DispId(38)] [return: MarshalAs(UnmanagedType.Interface)] get; }
	}

	[Guid("A3C1C40C-9218-4D4C-9DAA-075F64F6922C"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), ComImport]
	public interface IVSSolutionBuild
	{
		[DispId(3)] IVSSolutionConfiguration ActiveConfiguration { [DispId(3)] [return: MarshalAs(UnmanagedType.Interface)] get; }
		/// <summary>
		/// The first two arguments are strings that the caller builds: a solution configuration
		/// name such as ActiveConfiguration.Name, and the project's UniqueName. Passing true for
		/// WaitForBuildToFinish makes the call return only after the build ends.
		/// </summary>
		[DispId(14)] void BuildProject([MarshalAs(UnmanagedType.BStr)] string SolutionConfiguration, [MarshalAs(UnmanagedType.BStr)] string ProjectUniqueName, [In] bool WaitForBuildToFinish);
	}

	[Guid("60AAAD75-CB8D-4C62-9959-24D6A6A50DE7"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), ComImport]
	public interface IVSSolutionConfiguration
	{
		/// <summary>
		/// Name is the default member (DispId 0), so reading the object's default value returns it.
		/// </summary>
		[DispId(0)] string Name { [DispId(0)] [return: MarshalAs(UnmanagedType.BStr)] get; }
	}
}
