// The shared helpers (OBDELIXRegistry, GACInstall, TypelibExporter, ...) stand once, in PelteLor.
global using PelteLor;

// 004 subclasses OBDELIXTaskPane and uses its internal members.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("ObroVik.MSO.OfficeTools")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("ObroVik.Tests")]
