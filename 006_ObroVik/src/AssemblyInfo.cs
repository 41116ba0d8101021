using System.Runtime.CompilerServices;

// 005 (ObroVik.OL.Design) uses Utils, Globals, DesignStorage, OBDELIXSolutionUtilites and
// ADXXFormsItemDesigner.FormType(), which are internal.
[assembly: InternalsVisibleTo("ObroVik.OL.Design")]
[assembly: InternalsVisibleTo("ObroVik.Tests")]
