// The shared helpers (Globals, OBDELIXRegistry, OBDELIXExceptionManager, Win32, MainWindowFinder)
// are PelteLor's; the aliases keep Globals and Win32 from meaning EnvDTE's or the runtime's.
global using PelteLor;
global using Globals = PelteLor.Globals;
global using Win32 = PelteLor.Win32;
