using System.Runtime.CompilerServices;

// The toolbar-controls installer runs this assembly's file and assembly installers.
[assembly: InternalsVisibleTo("ObroVik.ToolbarControls")]
[assembly: InternalsVisibleTo("ObroVik.Tests")]
