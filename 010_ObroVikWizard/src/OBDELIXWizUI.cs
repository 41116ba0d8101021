// The new-project wizard's dialog: the project's language, the Office version it targets, the
// options NewProject reads after the dialog closes, and the host applications the add-in supports.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObroVik.Wizard
{
	/// <summary>
	/// Every control is built in the constructor; callers read the choices from the public controls
	/// and the properties below, and the form keeps no separate result object.
	/// </summary>
	internal class OBDELIXWizUI : Form
	{
		public RadioButton CSharp, VB, CPP, JSharp, Chrome, Rb2000, RbCurrent;
		// How the project is loaded by Office: through mscoree.dll, a shim, the loader or the VSTO loader.
		public RadioButton ChkMscoree, ChkShim, ChkLoader, ChkVSTOLoader;
		public CheckBox ChkSN, ChkSetup, ChkUser, ChkUAC, ChkPIAs, ChkSign, ChkOldSyntax;
		public Label LbNote;
		private CheckedListBox lstApps = new CheckedListBox();
		private OBDELIXNewProjectType projectType;
		/// <summary>
		/// Set only through CanShimed; ChkSN's handler also reads it, so the shim radio stays
		/// disabled while it is false, whatever ChkSN shows.
		/// </summary>
		private bool canShimed;

		public OBDELIXWizUI(string vsVersion)
		{
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new Size(560, 400);
			LbNote = new Label();
			LbNote.SetBounds(12, 8, 536, 36);
			Controls.Add(LbNote);
			// Group adds each box to the form itself, so only the radios and check boxes need
			// adding to the box.
			GroupBox lang = Group("Language", 12, 48, 170, 150);
			CSharp = Radio(lang, "Visual C#", 0); VB = Radio(lang, "Visual Basic", 1); CPP = Radio(lang, "Visual C++", 2);
			JSharp = Radio(lang, "Visual J#", 3); Chrome = Radio(lang, "Chrome", 4);
			GroupBox office = Group("Office version", 12, 204, 170, 70);
			Rb2000 = Radio(office, "Office 2000 and higher", 0); RbCurrent = Radio(office, "Installed Office version", 1);
			RbCurrent.Checked = true;
			GroupBox loader = Group("Loading", 190, 48, 170, 126);
			ChkMscoree = Radio(loader, "mscoree.dll", 0); ChkShim = Radio(loader, "Shim", 1);
			ChkLoader = Radio(loader, "Loader", 2); ChkVSTOLoader = Radio(loader, "VSTO loader", 3);
			// Radios in one group box exclude each other, so Loader is the loading default and
			// RbCurrent the Office default until the user or ChkSN's handler changes them.
			ChkLoader.Checked = true;
			GroupBox options = Group("Options", 190, 178, 358, 172);
			ChkSN = Check(options, "Strong name key", 0, 0); ChkSign = Check(options, "Sign interop assemblies", 0, 1);
			ChkPIAs = Check(options, "Reference host PIAs", 0, 2); ChkOldSyntax = Check(options, "Old C++ syntax", 0, 3);
			ChkSetup = Check(options, "Setup project", 1, 0); ChkUser = Check(options, "Install per user", 1, 1);
			ChkUAC = Check(options, "UAC support", 1, 2);
			ChkPIAs.Checked = ChkUser.Checked = ChkUAC.Checked = true;
			// Visual Studio .NET 2002/2003 know only the old C++ syntax.
			ChkOldSyntax.Checked = true;
			// A version string such as "7.1" leaves the box checked and greyed out; "8.0" leaves
			// it editable. A null vsVersion throws here.
			ChkOldSyntax.Enabled = !vsVersion.StartsWith("7.");
			GroupBox apps = Group("Supported applications", 368, 48, 180, 126);
			lstApps.SetBounds(8, 18, 164, 100);
			lstApps.CheckOnClick = true;
			// Every value of the wizard's host-app enum except ohaUnknown becomes a row; the rows
			// hold the enum values themselves, which SupportedApps casts back.
			foreach (OBDELIXOfficeHostApp app in Enum.GetValues(typeof(OBDELIXOfficeHostApp)))
				if (app != OBDELIXOfficeHostApp.ohaUnknown)
					lstApps.Items.Add(app);
			apps.Controls.Add(lstApps);
			// A shim needs the strong name key; per-user installs and UAC need the setup project.
			ChkSN.CheckedChanged += delegate { ChkShim.Enabled = canShimed && ChkSN.Checked; if (!ChkShim.Enabled && ChkShim.Checked) ChkLoader.Checked = true; };
			// Clearing ChkSetup disables ChkUser and ChkUAC; UAC also needs ChkUser checked.
			ChkSetup.CheckedChanged += delegate { ChkUser.Enabled = ChkSetup.Checked; ChkUAC.Enabled = ChkSetup.Checked && ChkUser.Checked; };
			ChkUser.CheckedChanged += delegate { ChkUAC.Enabled = ChkSetup.Checked && ChkUser.Checked; };
			// Set after the handlers are attached: the change from false to true fires ChkSetup's
			// handler, which enables ChkUser and, since ChkUser is already checked, ChkUAC.
			ChkSetup.Checked = true;
			Button ok = new Button(), cancel = new Button();
			ok.Text = "OK"; ok.DialogResult = DialogResult.OK; ok.SetBounds(384, 362, 78, 26);
			cancel.Text = "Cancel"; cancel.DialogResult = DialogResult.Cancel; cancel.SetBounds(470, 362, 78, 26);
			Controls.Add(ok); Controls.Add(cancel);
			AcceptButton = ok; CancelButton = cancel;
		}

		/// <summary>
		/// Only the add-in and XLL modules name their host applications.
		/// </summary>
		public OBDELIXNewProjectType ProjectType
		{
			get { return projectType; }
			// The setter also enables the host list only for Addin and XLLAddin, which decides
			// whether SupportedApps reads it.
			set { projectType = value; lstApps.Enabled = value == OBDELIXNewProjectType.Addin || value == OBDELIXNewProjectType.XLLAddin; }
		}

		public bool CanShimed
		{
			get { return canShimed; }
			// Recomputes the shim's enabled state from the current ChkSN value; only ChkSN's
			// handler moves a checked shim back to Loader.
			set { canShimed = value; ChkShim.Enabled = value && ChkSN.Checked; }
		}

		public bool VSTOSupportEnabled
		{
			get { return ChkVSTOLoader.Enabled; }
			set { ChkVSTOLoader.Enabled = value; }
		}

		public TargetApplications SupportedApps
		{
			get
			{
				// ORs the checked rows together; with the list disabled, or nothing checked, the
				// result is 0.
				TargetApplications apps = 0;
				if (lstApps.Enabled)
					foreach (OBDELIXOfficeHostApp app in lstApps.CheckedItems)
						apps |= app;
				return apps;
			}
		}

		private GroupBox Group(string text, int x, int y, int width, int height)
		{
			GroupBox group = new GroupBox();
			group.Text = text;
			group.SetBounds(x, y, width, height);
			Controls.Add(group);
			return group;
		}

		private RadioButton Radio(GroupBox group, string text, int row)
		{
			RadioButton radio = new RadioButton();
			radio.Text = text;
			// Rows sit 25 px apart from y 18, so Chrome in row 4 lands at y 118 inside the
			// language box.
			radio.SetBounds(8, 18 + row * 25, group.Width - 16, 22);
			group.Controls.Add(radio);
			return radio;
		}

		private CheckBox Check(GroupBox group, string text, int column, int row)
		{
			CheckBox check = new CheckBox();
			check.Text = text;
			// Two columns 175 px apart: column 1, row 2 (UAC support) sits at (183, 68).
			check.SetBounds(8 + column * 175, 18 + row * 25, 170, 22);
			group.Controls.Add(check);
			return check;
		}
	}
}
