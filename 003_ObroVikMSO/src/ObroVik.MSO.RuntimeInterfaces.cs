using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace ObroVik.MSO
{
	/// <summary>
	/// What the add-in module and the ribbon XML writer need from every ribbon component: the
	/// ribbons it belongs to, its ids and insert positions, its XML element and attributes, its
	/// children and the callbacks it answers.
	/// </summary>
	public interface IADXRibbonComponent
	{
		OBDELIXRibbons Ribbons { get; set; }
		string Id { get; set; }
		string IdMso { get; set; }
		string InsertAfterIdMso { get; set; }
		string InsertAfterId { get; set; }
		string InsertBeforeIdMso { get; set; }
		string InsertBeforeId { get; set; }
		string Caption { get; set; }
		bool Visible { get; set; }
		bool Enabled { get; set; }
		bool ShowCaption { get; set; }
		string KeyTip { get; set; }
		string SuperTip { get; set; }
		string ScreenTip { get; set; }
		OBDELIXRibbonCustomControl Root { get; }
		string XmlType { get; }
		SortedList Attributes { get; }
		OBDELIXRibbonControlCollection Controls { get; }
		OBDELIXRibbonControlCollection Items { get; }
		void DoAction(OBDELIXRibbonOnActionEventArgs e);
		void DoCreateMenu(OBDELIXRibbonOnCreateMenuEventArgs e);
		int Image { get; set; }
		Color ImageTransparentColor { get; set; }
		ImageList ImageList { get; set; }
		string ImageMso { get; set; }
		string Description { get; set; }
		OBDELIXRibbonXControlSize Size { get; set; }
		bool Pressed { get; set; }
		string Text { get; set; }
		string Title { get; set; }
		OBDELIXAddinModule OBDELIXModule { get; set; }
		int SelectedItemIndex { get; set; }
		string SelectedItemId { get; set; }
		int ItemHeight { get; set; }
		int ItemWidth { get; set; }
		string Context { get; set; }
		string WrappedXmlType { get; }
		SortedList WrappedAttributes { get; }
		bool IsValid { get; }
		int ControlsRestricted { get; }
		void SetCollection(OBDELIXRibbonControlCollection collection);
		bool IsControlAllowed(IADXRibbonComponent control);
		OBDELIXRibbonControlCollection Collection { get; }
		int Tag { get; set; }
	}

	/// <summary>
	/// The add-in module's view of a task pane component: its module, the keys (window handles)
	/// of its live instances, and the flag that stops visibility updates while they are reapplied.
	/// </summary>
	public interface ICustomTaskPane
	{
		OBDELIXAddinModule AddinModule { get; set; }
		int[] InstancesList { get; }
		bool LockUpdates { get; set; }
	}
}
