/*
 * Exports an assembly to a COM type library file. It also acts as the converter's callback, so
 * assemblies the export references are exported the same way through ResolveRef. Deriving from
 * MarshalByRefObject lets it be called across application domains.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;
using System.IO;
using ObroVik.ToolbarControls;

namespace PelteLor
{
	internal class TypelibExporter : MarshalByRefObject, System.Runtime.InteropServices.ITypeLibExporterNotifySink,
		System.Runtime.InteropServices.ITypeLibExporterNameProvider
	{

		string tlbName;
		void System.Runtime.InteropServices.ITypeLibExporterNotifySink.ReportEvent(System.Runtime.InteropServices.ExporterEventKind EventKind, int EventCode, string EventMsg)
		{
			
		}

		public string TLBName
		{
			get
			{
				return tlbName;
			}
		}
		
		object System.Runtime.InteropServices.ITypeLibExporterNotifySink.ResolveRef(System.Reflection.Assembly asm)
		{
			System.Runtime.InteropServices.ComTypes.ITypeLib tlib = this.ExportAssembly(asm);
			return tlib;
		}

		/// <summary>
		/// Writes the library as &lt;name&gt;.tlb into a folder named by asm.FullName under Common
		/// Program Files. For example, assembly Foo gets Foo.tlb there. Errors are swallowed.
		/// tlbName is cleared on entry and set to the file path only after SaveAllChanges returns.
		/// </summary>
		public System.Runtime.InteropServices.ComTypes.ITypeLib ExportAssembly(System.Reflection.Assembly asm)						
		{						
			System.Runtime.InteropServices.ComTypes.ITypeLib res = null;			
			tlbName = "";

			if (null != asm)
			{
				try
				{
					string com = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonProgramFiles);
					if (Directory.Exists(Path.Combine(com, "Pelnonia")) == true)
					{
						// Removes the Pelnonia folder and all its contents before exporting.
						Directory.Delete(Path.Combine(com, "Pelnonia"), true);
					}
					com = Path.Combine(com, @"ObroVik\ObroVik .NET\" + asm.FullName);
					if (Directory.Exists(com) == false)
					{
						Directory.CreateDirectory(com);
					}

					com = Path.Combine(com, asm.GetName().Name + ".tlb");
					// Get the ITypeLibConverter interface
                    System.Runtime.InteropServices.ITypeLibConverter tlbConv = new System.Runtime.InteropServices.TypeLibConverter(); 						
					// Convert
                    res = (System.Runtime.InteropServices.ComTypes.ITypeLib)tlbConv.ConvertAssemblyToTypeLib
                        (asm, com, System.Runtime.InteropServices.TypeLibExporterFlags.None, this);
					try
					{
						// The converter builds the library in memory; saving through this
						// interface writes the .tlb file to the path given above.
						UCOMICreateITypeLib iet = (UCOMICreateITypeLib)res;
						iet.SaveAllChanges(); 
						tlbName = com;
					}
					catch
					{
					}
				} //try
				catch
				{
				}
			} //if (null != asm)

			return res;
		}

		string[] System.Runtime.InteropServices.ITypeLibExporterNameProvider.GetNames()
		{
			return new string[0];
		}
	}
}
