/*
 * Wraps the development environment's automation object, obtained through
 * ADXXFormsItemDesigner.GetDTE, and uses it to read the open solution and the active document's
 * project. It also walks project code for classes, rewrites a project file on disk and looks up
 * project references. The constructor caches the solution and current project once, and the
 * instance methods then work from those cached objects through late-bound InvokeMember calls. The
 * static walkers start from the first active solution project, go down through project items, file
 * code models and namespaces, and pass each class element to an OnProcessClass callback. COM
 * objects fetched during the walk are released in finally blocks as soon as each step ends.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Text;

namespace ObroVik.Extensions.Design
{
	internal class OBDELIXSolutionUtilites
	{
		/// <summary>
		/// With PreserveSig set to false, a failing HRESULT from these oleaut32 calls is raised as
		/// an exception instead of being returned.
		/// </summary>
		[DllImport( "oleaut32.dll", CharSet = CharSet.Unicode, PreserveSig = false )]
		public static extern void RegisterTypeLib( System.Runtime.InteropServices.UCOMITypeLib ptlib, 
			[MarshalAs(UnmanagedType.LPWStr)]string szFullPath, [MarshalAs(UnmanagedType.LPWStr)]string szHelpDir );

		[DllImport( "oleaut32.dll", CharSet = CharSet.Unicode, PreserveSig = false )]
		public static extern void UnRegisterTypeLib( ref Guid g, ushort wVerMajor, ushort wVerMinor, int LCID, 
			System.Runtime.InteropServices.SYSKIND  syskind );
		/// <summary>
		/// These ole32 imports return their HRESULT as the int result, so the caller has to check
		/// it.
		/// </summary>
		[DllImport("ole32.dll")]
		public static extern int GetRunningObjectTable ( int reserved,
			out System.Runtime.InteropServices.UCOMIRunningObjectTable prot);
		[DllImport("ole32.dll")]
		public static extern int CreateBindCtx ( int reserved , out UCOMIBindCtx ppbc ) ;

		/// <summary>
		/// Receives each class code element found by the walkers. The element is released once the
		/// callback returns, so it should not be kept.
		/// </summary>
		internal delegate void OnProcessClass(object processedClass);

		#region members
		private object solution = null;
		private string solutionFile = string.Empty;

		private object OBDELIXSetupProject = null;
		/// <summary>
		/// Path of the project file that OBDELIXSetupToStringBuilder reads and that
		/// OBDELIXSetupAddNew overwrites and adds back to the solution.
		/// </summary>
		private string OBDELIXSetupProjectFile = string.Empty;

		private string currentProjectName = string.Empty;
		private object currentProject = null;
		private object currentProjectObject = null;
		
		private object dteObj = null;
		#endregion

		/// <summary>
		/// The solution and current-project fields are filled only when an automation object is
		/// available. Otherwise they keep their null or empty defaults.
		/// </summary>
		public OBDELIXSolutionUtilites()
		{
			ADXXFormsItemDesigner.GetDTE( out dteObj );
			if (dteObj!=null)
			{
				SetSolution();
				SetCurrentProject();
			}
		}

		#region properties
		public string CurrentProjectName
		{
			get { return currentProjectName; }
		}
		public object CurrentProject
		{
			get { return currentProject; }
		}
		public object CurrentProjectObject
		{
			get { return currentProjectObject; }
		}
		#endregion

		/// <summary>
		/// Looks up the File.SaveAll command and runs it only when the command reports IsAvailable.
		/// A failed lookup is traced and leaves cToSave null, so nothing runs.
		/// </summary>
		private void SolutionSave()
		{
			if (DTEObj==null) 
				return;
			object cToSave = null;
			object commands = null;
			try
			{
				commands = DTEObj.GetType().InvokeMember("Commands", System.Reflection.BindingFlags.GetProperty, null, DTEObj, new object[0]);
				if (commands != null)
					cToSave = commands.GetType().InvokeMember("Item", System.Reflection.BindingFlags.InvokeMethod, null, commands, new object[]{"File.SaveAll", -1});
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine(e.Message, GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
			}
			if (cToSave!=null)
			{
				if(Convert.ToBoolean(cToSave.GetType().InvokeMember("IsAvailable", System.Reflection.BindingFlags.GetProperty, null, cToSave, new object[0])))
					DTEObj.GetType().InvokeMember("ExecuteCommand", System.Reflection.BindingFlags.InvokeMethod, null, DTEObj, new object[]{"File.SaveAll", ""});
			}
		}
		/// <summary>
		/// Caches the Solution object and its FileName. If Solution returns null, solutionFile
		/// stays empty.
		/// </summary>
		private void SetSolution()
		{
			if (DTEObj!=null)
			{
				solution = DTEObj.GetType().InvokeMember("Solution",  BindingFlags.GetProperty, null, DTEObj, new object [] {});
				if (solution != null)
					solutionFile = Convert.ToString(solution.GetType().InvokeMember("FileName",
						BindingFlags.GetProperty, null, solution, new object [] {}));
			}
		}
		/// <summary>
		/// Follows ActiveDocument to its ProjectItem and then to its ContainingProject. A null at
		/// any link stops the chain and leaves the three current-project fields unchanged.
		/// </summary>
		private void SetCurrentProject()
		{
			object activeDocument = null;
			object currentProjectItem = null;
			EnvDTE.Project p = null;

			if (dteObj!=null)
				activeDocument = dteObj.GetType().InvokeMember("ActiveDocument", System.Reflection.BindingFlags.GetProperty, null, dteObj, new object[0]);
			if (activeDocument!=null)
				currentProjectItem = activeDocument.GetType().InvokeMember("ProjectItem", System.Reflection.BindingFlags.GetProperty, null, activeDocument, new object[0]);
			if (currentProjectItem!=null)
				p = (currentProjectItem as EnvDTE.ProjectItem).ContainingProject;
			if (p!=null)
			{
				currentProject = p;
				currentProjectName = (p as EnvDTE.Project).Name;
				currentProjectObject = (p as EnvDTE.Project).Object;
			}
			
		}

		/// <summary>
		/// Returns the project's FileName with ".vdproj" appended, so a FileName of Setup gives
		/// Setup.vdproj. A null project, a failed read or an empty name all give an empty string.
		/// </summary>
		private string GetSetupProjectFile( object project)
		{
			string sSetupPrjFile = string.Empty;

			if (project == null) 
				return string.Empty;
			try
			{
				sSetupPrjFile = Convert.ToString(project.GetType().InvokeMember("FileName", 
					BindingFlags.GetProperty, null, project, new object [] {}));
			}
			catch(Exception e)
			{
				System.Diagnostics.Trace.WriteLine(e.Message, GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
				sSetupPrjFile = string.Empty;
			}
			if (sSetupPrjFile != string.Empty) 
				sSetupPrjFile += ".vdproj";
			return sSetupPrjFile;
		}

		/// <summary>
		/// Clears the cached references and names by assignment only; no COM object is released
		/// here.
		/// </summary>
		public void Dispose()
		{
			currentProject = null;
			solution = null;
			OBDELIXSetupProject = null;
			dteObj = null;
			currentProjectName = string.Empty;
			OBDELIXSetupProjectFile = string.Empty;
		}

		public object DTEObj
		{
			get { return dteObj; }
		}	
	
		/// <summary>
		/// Reads the AssemblyName property of the first active solution project. No automation
		/// object or a failed property read gives an empty string, and the project is released in
		/// finally even after a successful return.
		/// </summary>
		internal static string GetAssemblyName()
		{
			object dteObj = null;
			ADXXFormsItemDesigner.GetDTE( out dteObj );
			if (dteObj!=null)
			{
				Array activeSolutionProjects = dteObj.GetType().InvokeMember("ActiveSolutionProjects", BindingFlags.GetProperty, null, dteObj, null) as Array;
				if (activeSolutionProjects.Length == 0) 
					return string.Empty;
				object project = null;
				try
				{
					project = activeSolutionProjects.GetValue(0);
					try
					{
						return Convert.ToString(((EnvDTE.Project)project).Properties.Item("AssemblyName").Value);
						
					}
					catch{ return  string.Empty;}
				}
				finally
				{
					if (project != null)
						Marshal.ReleaseComObject(project);
				}
			}
			return string.Empty;
		}

		#region Setup Project
		/// <summary>
		/// Walks only the first entry of ActiveSolutionProjects and passes the classes it finds to
		/// method. With no active project, nothing runs.
		/// </summary>
		internal static void ProcessClasses(OnProcessClass method)
		{
			object dteObj = null;
			ADXXFormsItemDesigner.GetDTE( out dteObj );
			if (dteObj!=null)
			{
				Array activeSolutionProjects = dteObj.GetType().InvokeMember("ActiveSolutionProjects", BindingFlags.GetProperty, null, dteObj, null) as Array;
				if (activeSolutionProjects.Length == 0) 
					return;
				object project = null;
				try
				{
					project = activeSolutionProjects.GetValue(0);
					ProcessItems( project, method);
				}
				finally
				{
					if (project != null)
						Marshal.ReleaseComObject(project);
				}
			}
		}

		/// <summary>
		/// Access is read before the callback is invoked, so an element whose Access read fails
		/// throws before method runs.
		/// </summary>
		internal static void ProcessClass(object _class, OnProcessClass method)
		{
			object comObject = null;
			ADXXFormsItemDesigner.vsCMAccess access = (ADXXFormsItemDesigner.vsCMAccess)Convert.ToInt32(_class.GetType().InvokeMember("Access",
				BindingFlags.GetProperty, null, _class, new object [] {}));
			try
			{
				method( _class);
			}
			finally
			{
				if (comObject != null) 
					Marshal.ReleaseComObject(comObject);
			}
		}

		/// <summary>
		/// Recurses into nested namespaces and forwards classes to ProcessClass. All other member
		/// kinds are skipped.
		/// </summary>
		internal static void ProcessNamespace(object _namespace, OnProcessClass method)
		{
			object item = null;
			object members = null;
				
			string name = (_namespace as EnvDTE.CodeNamespace).FullName;

			try
			{
				members = (_namespace as EnvDTE.CodeNamespace).Members;
				int n = (members as EnvDTE.CodeElements).Count;
				// Automation collections are 1-based, so the loop runs from 1 to Count inclusive.
				for(int i=1; i<=n; i++)
				{
					item = null;
					try
					{
						item = members.GetType().InvokeMember("Item",  BindingFlags.InvokeMethod, null,
							members, new object [] {i});

						switch((ADXXFormsItemDesigner.vsCMElement) Convert.ToInt32( item.GetType().InvokeMember("Kind",
							BindingFlags.GetProperty, null, item, new object [] {})))
						{
							case ADXXFormsItemDesigner.vsCMElement.vsCMElementNamespace:
								ProcessNamespace(item, method);
								break;
							case ADXXFormsItemDesigner.vsCMElement.vsCMElementClass:
								ProcessClass(item, method);
								break;
						}
					}
					finally
					{
						if (item!=null && Marshal.IsComObject(item)) Marshal.ReleaseComObject( item );
					}
				}
			}
			finally
			{
				if (members!=null && Marshal.IsComObject(members)) Marshal.ReleaseComObject( members );
			}
		}
		
		/// <summary>
		/// Walks ProjectItems recursively. An item with a FileCodeModel has its top-level code
		/// elements scanned for namespaces and classes. An item without one is searched
		/// recursively, and any exception from that sub-walk is ignored.
		/// </summary>
		internal static void ProcessItems(object rootObj, OnProcessClass method)
		{
			int itemIndex, elementIndex, elementCount, itemCount;
			object item = null;
			object element = null;
			object codeElements = null;
			object codeModel = null;
			object projectItems = null;

			try
			{
				if (rootObj == null) 
					return;

				projectItems = rootObj.GetType().InvokeMember("ProjectItems",  BindingFlags.GetProperty, null, rootObj, new object [] {});

				if (projectItems == null) 
					return;
				itemCount = Convert.ToInt32( projectItems.GetType().InvokeMember("Count",  BindingFlags.GetProperty, null, projectItems, new object [] {}));

				for(itemIndex=1; itemIndex <= itemCount; itemIndex++)
				{
					item = null;
					codeModel = null;
					codeElements = null;
					try
					{
						item = projectItems.GetType().InvokeMember("Item",  BindingFlags.InvokeMethod, null,
							projectItems, new object [] {itemIndex});

						// A null item ends the entire walk, not just this iteration; the finally
						// blocks still release what was already fetched.
						if (item == null) return;
                            					
						codeModel = item.GetType().InvokeMember("FileCodeModel", BindingFlags.GetProperty, null, item, new object [] {});

						if (codeModel == null)
						{
							try
							{
								ProcessItems( item, method);
							}
							catch
							{
							}
							continue;
						}

						if (codeModel != null)
						{
							codeElements = codeModel.GetType().InvokeMember("CodeElements",  BindingFlags.GetProperty, null, codeModel, new object [] {});
							elementCount = Convert.ToInt32(codeElements.GetType().InvokeMember("Count",  BindingFlags.GetProperty, null, codeElements, new object [] {}));

							// Only the file's top-level elements are read here; anything nested is
							// reached through ProcessNamespace.
							for(elementIndex=1; elementIndex <= elementCount; elementIndex++)
							{
								element = null;
								try
								{
									element = codeElements.GetType().InvokeMember("Item",  BindingFlags.InvokeMethod, null,
										codeElements, new object [] {elementIndex});

									switch((ADXXFormsItemDesigner.vsCMElement) Convert.ToInt32( element.GetType().InvokeMember("Kind",
										BindingFlags.GetProperty, null, element, new object [] {})))
									{
										case ADXXFormsItemDesigner.vsCMElement.vsCMElementNamespace:
											ProcessNamespace(element, method);
											break;
										case ADXXFormsItemDesigner.vsCMElement.vsCMElementClass:
											ProcessClass(element, method);
											break;
									}
								}
								finally
								{
									if (element!=null && Marshal.IsComObject(element)) Marshal.ReleaseComObject( element );
								}
							}
						}
						else
							ProcessItems( item, method);
					}
					finally
					{
						// Released in the reverse order of acquisition, and each only if it is a
						// COM object.
						if (codeElements!=null && Marshal.IsComObject(codeElements)) Marshal.ReleaseComObject( codeElements );
						if (codeModel!=null && Marshal.IsComObject(codeModel)) Marshal.ReleaseComObject( codeModel );
						if (item!=null && Marshal.IsComObject(item)) Marshal.ReleaseComObject( item );
					}
				}
			}
			finally
			{
				if (projectItems!=null && Marshal.IsComObject(projectItems)) Marshal.ReleaseComObject( projectItems );
			}
		}

		/// <summary>
		/// Parses the project's Kind string as a GUID and compares it with a fixed GUID. A Kind
		/// that is not a GUID string makes the Guid constructor throw.
		/// </summary>
		private bool IsSetupProject(object project)
		{
			if (project == null) return false;
			Guid setupGuid = new Guid( "{54435603-DBB4-11D2-8724-00A0C9A8B90C}" );
			object obj = null ; 
			Guid modelGuid ;
			obj = project.GetType().InvokeMember("Kind",
				BindingFlags.GetProperty, null, project, new object [] {});
			modelGuid = new Guid ( obj.ToString() ) ;
			if(setupGuid == modelGuid) 
				return true;
			return false;
		}

		/// <summary>
		/// Reads the whole project file line by line into a StringBuilder. Each line is rewritten
		/// with WriteLine, so the text ends with a newline even if the file did not. A missing file
		/// throws from the FileStream constructor before the try block is entered.
		/// </summary>
		internal StringBuilder OBDELIXSetupToStringBuilder()
		{
			StringBuilder retStringBuilder = null;
            FileStream fs = null;
            fs = new System.IO.FileStream( this.OBDELIXSetupProjectFile, FileMode.Open, 
			  FileAccess.ReadWrite, FileShare.ReadWrite);
			try
			{
				if (fs != null)
				{
					System.IO.StreamReader sr = new System.IO.StreamReader(fs);
					System.IO.StringWriter sw = new System.IO.StringWriter(); 
					try
					{
						sr.BaseStream.Seek(0, SeekOrigin.Begin);
						// Peek returns -1 at the end of the stream, which ends the loop.
						while( sr.Peek() > -1 )
						{
	                        sw.WriteLine( sr.ReadLine() );
						}
						retStringBuilder = sw.GetStringBuilder();
					}
					finally
					{
						if (sr != null) sr.Close();
						if (sw != null) sw.Close();
					}
				}
			}
			finally
			{
				if (fs != null) fs.Close();
			}
			return retStringBuilder;
		}
		
		/// <summary>
		/// Removes the cached project object from the solution through Solution.Remove, then drops
		/// the reference to it.
		/// </summary>
		internal void OBDELIXSetupRemove()
		{
			this.solution.GetType().InvokeMember("Remove", BindingFlags.InvokeMethod, null, 
				this.solution, new object[]{this.OBDELIXSetupProject});
			this.OBDELIXSetupProject = null;
		}
		
		/// <summary>
		/// Writes the given text over the project file (FileMode.Create creates or truncates it).
		/// It then adds that file back to the solution with AddFromFile, passing false as the
		/// second argument.
		/// </summary>
		internal void OBDELIXSetupAddNew(StringBuilder SetupProject)
		{
			FileStream fs = null;
			fs = new System.IO.FileStream( this.OBDELIXSetupProjectFile, FileMode.Create, 
				FileAccess.ReadWrite, FileShare.ReadWrite); 
			System.IO.StreamWriter sw;
			try
			{
				sw = new System.IO.StreamWriter(fs);
				sw.Write( SetupProject.ToString());
				// Closing the writer flushes its buffered text into the stream before fs is closed
				// in finally.
				sw.Close();
			}
			finally
			{
				if (fs != null) fs.Close();
			}
			this.solution.GetType().InvokeMember("AddFromFile", BindingFlags.InvokeMethod, null, 
				this.solution, new object[]{this.OBDELIXSetupProjectFile, false});
		}

		#endregion

		#region Project References
		/// <summary>
		/// Finds the named reference in the current project's References collection and, when it
		/// exists, writes its Path and Version into the ref arguments. If References cannot be read
		/// or Find returns null, both arguments keep the caller's values.
		/// </summary>
		internal void CurrentProjectGetReferenceFile(string ReferenceDisplayName, ref string Path, 
			ref string Version)
		{
			object projReferences = null;
			object projReference = null;

			if (this.CurrentProjectObject != null)
			{
				try
				{
					projReferences = this.CurrentProjectObject.GetType().InvokeMember("References", 
						BindingFlags.GetProperty, null, this.CurrentProjectObject, new object[]{});
				}
				catch
				{
					projReferences = null;
				}
			
			}
			if (projReferences != null)
			{
				projReference = projReferences.GetType().InvokeMember("Find", 
					BindingFlags.InvokeMethod, null, projReferences, new object[]{ReferenceDisplayName});
				if (projReference != null)
				{
					Path = Convert.ToString(projReference.GetType().InvokeMember( "Path",
							BindingFlags.GetProperty, null, projReference, new object [] {}));
					Version = Convert.ToString(projReference.GetType().InvokeMember( "Version",
						BindingFlags.GetProperty, null, projReference, new object [] {}));
				}
				else
					return;
			}
			else
				return;
		}
		#endregion

		/// <summary>
		/// The same trimmed, case-insensitive, invariant-culture comparison as
		/// OBDELIXProgIdEditor.CompareOBDELIXStrings; a null argument throws from Trim.
		/// </summary>
		public static bool CompareOBDELIXStrings(string str1, string str2)
		{   
			if( string.Compare(str1.Trim(), str2.Trim(), true, System.Globalization.CultureInfo.InvariantCulture) == 0 )
				return true;
			return false;
		} 
	}
}
