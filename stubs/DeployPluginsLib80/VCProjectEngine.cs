// Stand-in for the Visual C++ project-engine tool interfaces. The project wizard (010) only tests a
// configuration's tools against them with `is` (the settings themselves are set late-bound), and
// names them without a namespace.
public interface IVCCLCompilerTool { }
public interface IVCCLCompilerTool2 { }
public interface IVCLinkerTool { }
public interface IVCLinkerTool2 { }
public interface IVCPreLinkEventTool { }
public interface IVCPreLinkEventTool2 { }
public interface IVCPostBuildEventTool { }
public interface IVCPostBuildEventTool2 { }
public interface IVCResourceCompilerTool { }
public interface IVCBscMakeTool { }
public interface IVCCustomBuildTool { }
public interface IVCMidlTool { }
