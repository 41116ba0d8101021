namespace ObroVik.OL.Design
{
	/// <summary>
	/// This assembly's Globals: the shared design helpers' CompareOBDELIXStrings (trims, ignores
	/// case). Standing in this namespace, it wins over EnvDTE.Globals in the files that import both.
	/// </summary>
	internal class Globals : ObroVik.Extensions.Design.Globals
	{
	}
}
