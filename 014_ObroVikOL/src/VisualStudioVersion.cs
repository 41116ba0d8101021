/*
 * Defines bit flags that can be OR-combined so one value records several versions.
 */
using System;

namespace ObroVik.OL
{
    /// <summary>
    /// Each nonzero member is a distinct power of two, so v2010 | v11 gives 16 + 2048 = 2064, and
    /// each bit can still be tested on its own.
    /// </summary>
    [Flags] public enum VisualStudioVersion
    {
        /// <summary>
        /// Zero sets no bit, so HasFlag(vUnknown) is true for every value; test it with equality
        /// instead.
        /// </summary>
        vUnknown              = 0,
        v2010                 = 16,
        vVCSExpress2005       = 32,
        vVBExpress2005        = 64,
        vVCSExpress2008       = 128,
        vVBExpress2008        = 256,
        vVCSExpress2010       = 512,
        vVBExpress2010        = 1024,
        v11                   = 2048,
        vVCSExpress11         = 4096,
        vVBExpress11          = 8192,
        v12                   = 16384,
        vVCSExpress12         = 32768,
        vVBExpress12          = 65536,
        v14                   = 131072,
        vVCSExpress14         = 262144,
        vVBExpress14          = 524288,
        v15                   = 1048576,
        vVCSExpress15         = 2097152,
        vVBExpress15          = 4194304,
        v16                   = 8388608,
        v17                   = 16777216
    }

}
