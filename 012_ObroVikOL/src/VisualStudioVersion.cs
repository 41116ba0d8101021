using System;

namespace ObroVik.OL
{
    #region VisualStudioVersion
    /// <summary>
    /// Enumerates the supported versions of the Visual Studio environment.
    /// </summary>
    [Flags()]
    public enum VisualStudioVersion
    {
        /// <summary>
        /// The version is unknown.
        /// </summary>
        vUnknown = 0,
        /// <summary>
        /// Visual Studio v2003 is supported.
        /// </summary>
        v2003 = 2,
        /// <summary>
        /// Visual Studio v2005 is supported.
        /// </summary>
        v2005 = 4,
        /// <summary>
        /// Visual Studio v2008 is supported.
        /// </summary>
        v2008 = 8,
        /// <summary>
        /// Visual Studio v2010 is supported.
        /// </summary>
        v2010 = 16,
    }

    #endregion
}
