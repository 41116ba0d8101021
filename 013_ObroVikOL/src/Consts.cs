/*
 * Holds fixed names, messages and numeric IDs for the add-in product. The main assembly and
 * product names sit at the top, then under ADXX there is one nested class per host (OL, XL, WD,
 * PP) with the same set of members. Each host class pairs a component name and two prompts with
 * assembly and file names for 2003, 2005 and VSTO 2005 builds, a wizard parameter and per-language
 * template IDs. All values are const, so code that uses them compiles them in and has to be
 * rebuilt after a change.
 */
namespace ObroVik.OL {
	/// <summary>
	/// The nested classes only serve as naming scopes; they are declared public, but Consts is
	/// internal, so they can be reached only inside this assembly.
	/// </summary>
	internal class Consts {
		/// <summary>
		/// The 2005 and 2003 main assembly names differ only by the version suffix on the 2005 one.
		/// </summary>
		public const string MainAssemblyName2005 = "ObroVik.MSO.2005";
		public const string MainAssemblyName2003 = "ObroVik.MSO";
		public const string ProductName = "ObroVik 2009 for .NET";
		public const string messageFormCanNotBeAdded = "This item can be added to an ObroVik 2009 for .NET project only.";

		public class ADXX {
			public class OL {
				public const string componentName = "Outlook Forms Manager";
				public const string messageShouldAddComponent = "To add new Outlook forms you should add an Outlook Forms Manager to the add-in module";
				public const string messageShouldAddComponentAfterAddinfForm = "For the form to work, you have to add the Outlook Forms Manager to the add-in module and set it up as described in the product documentation.";

				/// <summary>
				/// Each file name below is its assembly name plus the .dll extension, for example
				/// ObroVik.OL.2005 and ObroVik.OL.2005.dll, so the two lists have to change
				/// together.
				/// </summary>
				public const string AssemblyName2005 = "ObroVik.OL.2005";
				public const string AssemblyName2003 = "ObroVik.OL.2003";
				public const string AssemblyNameVSTO2005 = "ObroVik.OL.VSTO.2005";
				public const string AssemblyFileName2005 = "ObroVik.OL.2005.dll";
				public const string AssemblyFileName2003 = "ObroVik.OL.2003.dll";
				public const string AssemblyFileNameVSTO2005 = "ObroVik.OL.VSTO.2005.dll";

				/// <summary>
				/// Stored as one key = value text line naming the wizard, and the value differs per
				/// host class.
				/// </summary>
				public const string FormWizardParam = "WIZARD_NAME = ADXOLFOLDERFORM";

				/// <summary>
				/// IDs follow one pattern: the thousands digit is the host (5 OL, 6 XL, 7 WD, 8
				/// PP), the hundreds digit is the language (1 C#, 2 VB, 3 J#, 4 C++, 5 C++ header,
				/// 8 Chrome), and every ID ends in 01; for example 6401 is the XL C++ template.
				/// </summary>
				public class Templates {
					public const int IDCSharp = 5101;
					public const int IDVB = 5201;
					public const int IDJSharp = 5301;
					public const int IDCpp = 5401;
					public const int IDCppH = 5501;
					public const int IDChrome = 5801;
				}
			}

			/// <summary>
			/// Has the same members as OL, with Excel text and the 6xxx template range; every host
			/// class keeps this same shape.
			/// </summary>
			public class XL {
				public const string componentName = "Excel Task Manager";
				public const string messageShouldAddComponent = "To add new Excel forms you should add an Excel Forms Manager to the add-in module";
				public const string messageShouldAddComponentAfterAddinfForm = "For the task pane to work, you have to add the Excel Task Manager to the add-in module and set it up as described in the product documentation.";

				public const string AssemblyName2005 = "ObroVik.XL.2005";
				public const string AssemblyName2003 = "ObroVik.XL.2003";
				public const string AssemblyNameVSTO2005 = "ObroVik.XL.VSTO.2005";
				public const string AssemblyFileName2005 = "ObroVik.XL.2005.dll";
				public const string AssemblyFileName2003 = "ObroVik.XL.2003.dll";
				public const string AssemblyFileNameVSTO2005 = "ObroVik.XL.VSTO.2005.dll";

				public const string FormWizardParam = "WIZARD_NAME = ADXXXLFORM";

				public class Templates {
					public const int IDCSharp = 6101;
					public const int IDVB = 6201;
					public const int IDJSharp = 6301;
					public const int IDCpp = 6401;
					public const int IDCppH = 6501;
					public const int IDChrome = 6801;
				}
			}

			/// <summary>
			/// Word host entries, whose template IDs use the 7xxx range.
			/// </summary>
			public class WD {
				public const string componentName = "Word Task Manager";
				public const string messageShouldAddComponent = "To add new Word forms you should add an Word Forms Manager to the add-in module";
				public const string messageShouldAddComponentAfterAddinfForm = "For the task pane to work, you have to add the Word Task Manager to the add-in module and set it up as described in the product documentation.";

				public const string AssemblyName2005 = "ObroVik.WD.2005";
				public const string AssemblyName2003 = "ObroVik.WD.2003";
				public const string AssemblyNameVSTO2005 = "ObroVik.WD.VSTO.2005";
				public const string AssemblyFileName2005 = "ObroVik.WD.2005.dll";
				public const string AssemblyFileName2003 = "ObroVik.WD.2003.dll";
				public const string AssemblyFileNameVSTO2005 = "ObroVik.WD.VSTO.2005.dll";

				public const string FormWizardParam = "WIZARD_NAME = ADXXWDFORM";

				public class Templates {
					public const int IDCSharp = 7101;
					public const int IDVB = 7201;
					public const int IDJSharp = 7301;
					public const int IDCpp = 7401;
					public const int IDCppH = 7501;
					public const int IDChrome = 7801;
				}
			}

			/// <summary>
			/// PowerPoint host entries, the last group, whose template IDs use the 8xxx range.
			/// </summary>
			public class PP {
				public const string componentName = "PowerPoint Task Manager";
				public const string messageShouldAddComponent = "To add new PowerPoint task panes you should add an PowerPoint Task Panes Manager to the add-in module";
				public const string messageShouldAddComponentAfterAddinfForm = "For the task pane to work, you have to add the PowerPoint Task Manager to the add-in module and set it up as described in the product documentation.";

				public const string AssemblyName2005 = "ObroVik.PP.2005";
				public const string AssemblyName2003 = "ObroVik.PP.2003";
				public const string AssemblyNameVSTO2005 = "ObroVik.PP.VSTO.2005";
				public const string AssemblyFileName2005 = "ObroVik.PP.2005.dll";
				public const string AssemblyFileName2003 = "ObroVik.PP.2003.dll";
				public const string AssemblyFileNameVSTO2005 = "ObroVik.PP.VSTO.2005.dll";

				public const string FormWizardParam = "WIZARD_NAME = ADXXPPFORM";

				public class Templates {
					public const int IDCSharp = 8101;
					public const int IDVB = 8201;
					public const int IDJSharp = 8301;
					public const int IDCpp = 8401;
					public const int IDCppH = 8501;
					public const int IDChrome = 8801;
				}
			}
		}
	}
}
