// Stand-in for DeployPluginsLib80, the automation interfaces of Visual Studio setup projects
// (plug-ins, folders, files, project outputs, custom actions), with only the members the project
// wizard (010) reads and writes.
using System.Collections;

namespace DeployPluginsLib80
{
	public enum vsdRegisterProjectOutputGroup { vsdRegisterNone, vsdRegisterExplicit }
	public enum vsdRegisterFile { vsdrfDoNotRegister, vsdrfCOM }
	public enum vsdCustomActionFileTypes { vsdCustomActionFileTypesFile, vsdCustomActionFileTypesAssemblyRef }
	public enum vsdCustomActionInstallActions { vsdCustomActionInstallActionsInstall, vsdCustomActionInstallActionsCommit, vsdCustomActionInstallActionsRollback, vsdCustomActionInstallActionsUninstall }

	public interface IVsdPlugIns { object Item(object index); }
	public interface IVsdDeployable { IVsdPlugIns PlugIns { get; } }
	public interface IVsdCollectionPlugIn { IEnumerable Items { get; } }
	public interface IVsdFolderPlugIn : IVsdCollectionPlugIn { }
	public interface IVsdFilePlugIn : IVsdCollectionPlugIn { }
	public interface IVsdProjectOutputPlugIn : IVsdCollectionPlugIn { }
	public interface VsdProjectOutputPlugIn : IVsdProjectOutputPlugIn { }
	public interface IVsdCustomActionPlugIn : IVsdCollectionPlugIn { }
	public interface IVsdProductPlugIn { string PostBuildEvent { get; set; } }
	public interface VsdFolder { }
	public interface IVsdTargetFolder : VsdFolder { string DefaultLocation { get; set; } }
	public interface IVsdProjectOutputGroup { string SourcePath { get; } string OutputProject { get; } vsdRegisterProjectOutputGroup Register { get; set; } }
	public interface IVsdFile { string DisplayName { get; } bool Exclude { get; set; } bool IsDependency { get; } vsdRegisterFile Register { get; set; } }
	public interface IVsdAssembly { string DisplayName { get; } bool Exclude { get; set; } bool IsDependency { get; } vsdRegisterProjectOutputGroup Register { get; set; } }
	public interface IVsdCustomAction
	{
		bool InstallerClass { get; }
		vsdCustomActionFileTypes FileType { get; }
		object Object { get; }
		vsdCustomActionInstallActions InstallAction { get; }
		string CustomActionData { get; set; }
	}
	public interface IVsdFileSystemEditor { }
}
