/*
 * Reaches project and reference objects only through late-bound reflection, reading References and
 * calling Find, Add and Name by member name. AddReferenceToProject looks up an existing reference
 * with FindReference before calling Add, so a repeat call returns that entry instead of adding
 * another. Errors are written to Trace and become null or false.
 */
using System;
using EnvDTE;
using System.Diagnostics;

namespace ObroVik.OL {
	internal class SolutionManager {
		/// <summary>
		/// Returns the found or newly added reference, or null when the project is null, lacks
		/// References, or any call throws.
		/// </summary>
		internal static object AddReferenceToProject(object TargetProjectObject, string ReferenceFile, string ReferenceDisplayName, bool IsChrome) {
			try {
				object vsReferences = null;

				if (TargetProjectObject != null) {
					// A failed References lookup is swallowed here, so the method returns null
					// without writing to Trace.
					try {
						if (IsChrome) {
						} else
							vsReferences = TargetProjectObject.GetType().InvokeMember("References", System.Reflection.BindingFlags.GetProperty, null, TargetProjectObject, null);
					} catch {
						vsReferences = null;
					}
				}

				if (vsReferences != null) {
					object vsObdelixReference = null;

					// Find uses the display name while Add takes the file path, so both have to
					// name the same assembly for the duplicate check to work.
					vsObdelixReference = FindReference(vsReferences, ReferenceDisplayName, IsChrome);
					if (vsObdelixReference == null) {
						if (IsChrome) {
						} else {
							vsObdelixReference = vsReferences.GetType().InvokeMember("Add", System.Reflection.BindingFlags.InvokeMethod, null, vsReferences, new object[] {ReferenceFile});
						}
					}

					return vsObdelixReference;
				}
			} catch (Exception ex) {
				Trace.WriteLine(ex.Message);
			}

			return null;
		}

		/// <summary>
		/// Does the same References lookup but only reports whether Find returned an object.
		/// </summary>
		internal static bool ExistsReference(object TargetProjectObject, string ReferenceDisplayName, bool IsChrome) {
			try {
				object vsReferences = null;

				if (TargetProjectObject != null) {
					try {
						if (IsChrome) {
						} else
							vsReferences = TargetProjectObject.GetType().InvokeMember("References", System.Reflection.BindingFlags.GetProperty, null, TargetProjectObject, null);
					} catch {
						vsReferences = null;
					}
				}

				if (vsReferences != null) {
					object vsObdelixReference = null;

					if (IsChrome) {
					} else
						vsObdelixReference = vsReferences.GetType().InvokeMember("Find", System.Reflection.BindingFlags.InvokeMethod, null, vsReferences, new object[] {ReferenceDisplayName});
					
					return (vsObdelixReference != null);
				} else
					return false;
			} catch (Exception ex) {
				Trace.WriteLine(ex.Message);
			}

			return false;
		}

		/// <summary>
		/// Has no try block, so exceptions from Find reach the caller.
		/// </summary>
		internal static object FindReference(object refManager, string bstrIdentity, bool IsChrome) {
			if (refManager == null) return null;

			object reference = null;

			if (IsChrome) {
			} else {
				reference = refManager.GetType().InvokeMember("Find", System.Reflection.BindingFlags.InvokeMethod, null, refManager, new object[]{bstrIdentity});
			}
			return reference;
		}

		/// <summary>
		/// Convert.ToString turns a null Name into an empty string.
		/// </summary>
		internal static string ReferenceName(object adxxReference, bool IsChrome) {
			if (adxxReference == null) return string.Empty;

			string s = string.Empty;

			if (IsChrome) {
			} else {
				s = Convert.ToString(adxxReference.GetType().InvokeMember("Name", System.Reflection.BindingFlags.GetProperty, null, adxxReference, new object[] {}));
			}
			return s;
		}

		/// <summary>
		/// A null vsProject throws NullReferenceException here, and reflection errors propagate.
		/// </summary>
		internal static object GetReferences(object vsProject, bool IsChrome) {
			object vsReferences = null;

			if (IsChrome) {
			} else
				vsReferences = vsProject.GetType().InvokeMember("References", System.Reflection.BindingFlags.GetProperty, null, vsProject, null);

			return vsReferences;
		}
	}
}
