// The shared helpers (Globals, OBDELIXRegistry, OBDELIXExceptionManager, Win32, MainWindowFinder)
// are PelteLor's; the alias keeps Globals from meaning EnvDTE.Globals in files that import EnvDTE.
global using PelteLor;
global using Globals = PelteLor.Globals;
