/*
 * Hosts a Windows Forms control as a custom Office command bar control through an adapter object
 * that is reached only by reflection. The adapter is either handed in through SetControlAdapter or
 * built once in UpdateControlObj from the add-in module's ControlAdapterClass. Its CreateInstance
 * result becomes ControlObj, after which the Office tag is refreshed and, while connected, the
 * cached common properties are pushed back. Caption, help, tooltip and action properties return
 * fixed values and ignore writes. Disposing the component also disposes the adapter.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;

namespace ObroVik.MSO
{
	[ToolboxItem(false)]
	[ComVisible(false)]
	[Designer("ObroVik.Design.OBDELIXCommandBarAdvancedControlDesigner, ObroVik.Design")]
	[DesignTimeVisible(false)]
	public sealed class OBDELIXCommandBarAdvancedControl : OBDELIXCommandBarControl
	{
		/// <summary>
		/// Makes sure the adapter is disposed at most once, however often Dispose(true) is called.
		/// </summary>
		private bool disposed = false;
		/// <summary>
		/// A late-bound adapter whose Dispose, GetActiveInstance and CreateInstance members are
		/// called by name through reflection. It stays null until SetControlAdapter or
		/// UpdateControlObj sets it.
		/// </summary>
		private object controlAdapter = null;

		private Control control = null;

		public OBDELIXCommandBarAdvancedControl(IContainer container) : base(container)
		{
			InitializeComponent();
		}

		public OBDELIXCommandBarAdvancedControl() : base()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (!disposed)
				{
					disposed = true;

					if (controlAdapter != null)
						controlAdapter.GetType().InvokeMember("Dispose",
							BindingFlags.InvokeMethod,
							null, controlAdapter, null);
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
		}

		[Browsable(false)]
		public object ControlAdapter
		{
			get
			{
				return controlAdapter;
			}
		}

		/// <summary>
		/// Asks the adapter, through reflection, for its current instance. The result is null when
		/// there is no adapter or when the returned object is not a Control.
		/// </summary>
		[Browsable(false)]
		public Control ActiveInstance
		{
			get
			{
				if (this.controlAdapter != null)
					return this.controlAdapter.GetType().InvokeMember("GetActiveInstance",
						 BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance,
						 null, this.controlAdapter, null) as Control;
				else
					return null;
			}
		}

		public Control Control
		{
			get
			{
				return control;
			}
			set
			{
				// The field is stored first, so the getter returns the new value even when nothing
				// else happens. Assigning null leaves ControlObj as it was.
				control = value;
				if (control != null)
				{
					if (DesignMode)
					{
						// This warning appears only at design time, and the value is kept whatever
						// its size.
						if (control.Width > 600 || control.Height > 480)
							MessageBox.Show("The size of the control is more than 600x480. It may be displayed incorrectly.",
								"ObroVik .NET", MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
					else
					{
						if (controlAdapter != null)
						{
							// At run time, a fresh adapter instance replaces ControlObj. With no
							// adapter yet, only the field changes.
							ControlObj = controlAdapter.GetType().InvokeMember("CreateInstance",
								BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance,
								null, controlAdapter, null);
							UpdateOfficeTag();
						}
					}
				}

			}
		}

		internal override OBDELIXAddinModule AddinModule
		{
			get { return base.AddinModule; }
			set
			{
				base.AddinModule = value;
			}
		}

		protected override object GetSupportedTypeControl()
		{
			return MsoControlType.msoControlCustom;
		}

		[Browsable(false)]
		public override bool BuiltIn
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// This override and the ones after it return fixed values and drop every write.
		/// Browsable(false) hides them from the property grid.
		/// </summary>
		[Browsable(false)]
		public override string Caption
		{
			get
			{
				return string.Empty;
			}
			set
			{
			}
		}

		[Browsable(false)]
		public override int HelpContextID
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}

		[Browsable(false)]
		public override string HelpFile
		{
			get
			{
				return string.Empty;
			}
			set
			{
			}
		}

		[Browsable(false)]
		public override object OLEUsage
		{
			get
			{
				return MsoControlOLEUsage.msoControlOLEUsageNeither;
			}
			set
			{
			}
		}

		[Browsable(false)]
		public override string OnAction
		{
			get
			{
				return string.Empty;
			}
			set
			{
			}
		}

		[Browsable(false)]
		public override string TooltipText
		{
			get
			{
				return string.Empty;
			}
			set
			{
			}
		}

		/// <summary>
		/// If an adapter is set here before UpdateControlObj runs, that method does not build its
		/// own, because it constructs one only while controlAdapter is null.
		/// </summary>
		internal void SetControlAdapter(object adapter)
		{
			controlAdapter = adapter;
		}

		public override void UpdateControlObj(OBDELIXAddinModule addinModule)
		{
			if (addinModule != null)
			{
				this.AddinModule = addinModule;
				// The adapter is built only once, from the module's adapter class. That class must
				// have a constructor taking (OBDELIXCommandBarAdvancedControl, int), or the
				// constructor lookup returns null.
				if (AddinModule.ControlAdapterClass != null && controlAdapter == null)
				{
					ConstructorInfo constructor =
						AddinModule.ControlAdapterClass.GetConstructor(new Type[] { this.GetType(), typeof(int) });
					controlAdapter = constructor.Invoke(new object[] { this, 0 });
				}
			}

			// This runs on every call, even when addinModule is null. Whenever an adapter exists,
			// each update replaces ControlObj with a new CreateInstance result.
			if (ControlAdapter != null)
				ControlObj = ControlAdapter.GetType().InvokeMember("CreateInstance",
						BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance,
						null, ControlAdapter, null);
			
			UpdateOfficeTag();

			// The cached underscore-prefixed values are written back to the live control only
			// while it is connected.
			if (IsConnected)
			{
				BeginGroup = _BeginGroup;
				if (Caption != string.Empty) Caption = _Caption;
				if (DescriptionText != string.Empty) DescriptionText = _DescriptionText;
				HelpContextID = _HelpContextID;
				if (HelpFile != string.Empty) HelpFile = _HelpFile;
				if (Parameter != string.Empty) Parameter = _Parameter;
				Priority = _Priority;
				if (TooltipText != string.Empty) TooltipText = _TooltipText;
				Visible = _Visible;
			}
		}
	}
}
