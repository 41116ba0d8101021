using System.Runtime.CompilerServices;

// The parts reach the shared helpers, which are internal, through these.
[assembly: InternalsVisibleTo("ObroVik.MSO")]
[assembly: InternalsVisibleTo("ObroVik.MSO.OfficeTools")]
[assembly: InternalsVisibleTo("ObroVik.Design")]
[assembly: InternalsVisibleTo("ObroVik.OL.Design")]
[assembly: InternalsVisibleTo("ObroVik")]
[assembly: InternalsVisibleTo("adxregaddin")]
[assembly: InternalsVisibleTo("ObroVik.RTD")]
[assembly: InternalsVisibleTo("ObroVik.SmartTag")]
[assembly: InternalsVisibleTo("ObroVik.Wizard")]
[assembly: InternalsVisibleTo("ObroVik.ToolbarControls")]
[assembly: InternalsVisibleTo("ObroVik.OL")]
[assembly: InternalsVisibleTo("VelbeNia.2003")]
[assembly: InternalsVisibleTo("ObroVik.Tests")]
