using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using ObroVik.PP.Design;

namespace ObroVik.PP
{
	/// <summary>
	/// The sides of the PowerPoint window a task pane may be docked to; Top 1, Bottom 2, Right 4,
	/// Left 8, as the convertor and the editor read them.
	/// </summary>
	[Flags]
	public enum OBDELIXPowerPointAllowedDropPositions
	{
		obdelixPowerPointTop = 1,
		obdelixPowerPointBottom = 2,
		obdelixPowerPointRight = 4,
		obdelixPowerPointLeft = 8
	}

	/// <summary>
	/// The component placed on the add-in module that holds the add-in's PowerPoint task panes. The
	/// generated code fills Items and then calls SetOwner(this) with the module.
	/// </summary>
	[Designer(typeof(OBDELIXPowerPointTaskPanesManagerDesigner))]
	[DesignerSerializer(typeof(OBDELIXPowerPointTaskPanesManagerCodeDomSerializer), typeof(CodeDomSerializer))]
	public class OBDELIXPowerPointTaskPanesManager : Component
	{
		private OBDELIXPowerPointTaskPanesCollection items = new OBDELIXPowerPointTaskPanesCollection();
		private object owner = null;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor(typeof(OBDELIXPowerPointTaskPanesCollectionEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(OBDELIXPowerPointTaskPanesCollectionConverter))]
		public OBDELIXPowerPointTaskPanesCollection Items
		{
			get { return items; }
		}

		/// <summary>
		/// The add-in module the panes belong to.
		/// </summary>
		[Browsable(false)]
		public object Owner
		{
			get { return owner; }
		}

		public void SetOwner(object owner)
		{
			this.owner = owner;
		}
	}

	/// <summary>
	/// The task panes of a manager. An item added with no id gets the next free one.
	/// </summary>
	public class OBDELIXPowerPointTaskPanesCollection : CollectionBase
	{
		public OBDELIXPowerPointTaskPanesCollectionItem this[int index]
		{
			get { return (OBDELIXPowerPointTaskPanesCollectionItem)List[index]; }
		}

		public int Add(OBDELIXPowerPointTaskPanesCollectionItem item)
		{
			return List.Add(item);
		}

		protected override void OnInsert(int index, object value)
		{
			OBDELIXPowerPointTaskPanesCollectionItem item = (OBDELIXPowerPointTaskPanesCollectionItem)value;
			if (item.ItemId == 0)
			{
				int max = 0;
				foreach (OBDELIXPowerPointTaskPanesCollectionItem other in List)
					max = Math.Max(max, other.ItemId);
				item.ItemId = max + 1;
			}
		}
	}

	/// <summary>
	/// One task pane: the class of the pane (a subclass of OBDELIXPowerPointTaskPane) and where it
	/// may be docked. ItemId names the pane's settings in the registry.
	/// </summary>
	[Designer(typeof(OBDELIXPowerPointTaskPanesItemDesigner))]
	[DesignerSerializer(typeof(OBDELIXPowerPointTaskPanesCollectionItemCodeDomSerializer), typeof(CodeDomSerializer))]
	public class OBDELIXPowerPointTaskPanesCollectionItem : Component
	{
		private int itemId = 0;
		private string taskPaneClassName = string.Empty;
		private OBDELIXPowerPointAllowedDropPositions allowedDropPositions = OBDELIXPowerPointAllowedDropPositions.obdelixPowerPointTop
			| OBDELIXPowerPointAllowedDropPositions.obdelixPowerPointBottom | OBDELIXPowerPointAllowedDropPositions.obdelixPowerPointRight
			| OBDELIXPowerPointAllowedDropPositions.obdelixPowerPointLeft;

		[Browsable(false)]
		public int ItemId
		{
			get { return itemId; }
			set { itemId = value; }
		}

		[DefaultValue("")]
		[Editor(typeof(OBDELIXWdProgIdEditor), typeof(UITypeEditor))]
		public string TaskPaneClassName
		{
			get { return taskPaneClassName; }
			set { taskPaneClassName = value; }
		}

		[DefaultValue(OBDELIXPowerPointAllowedDropPositions.obdelixPowerPointTop | OBDELIXPowerPointAllowedDropPositions.obdelixPowerPointBottom
			| OBDELIXPowerPointAllowedDropPositions.obdelixPowerPointRight | OBDELIXPowerPointAllowedDropPositions.obdelixPowerPointLeft)]
		[Editor(typeof(OBDELIXPowerPointAllowedDropPositionsEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(OBDELIXPowerPointAllowedDropPositionsConvertor))]
		public OBDELIXPowerPointAllowedDropPositions AllowedDropPositions
		{
			get { return allowedDropPositions; }
			set { allowedDropPositions = value; }
		}
	}

	/// <summary>
	/// The base class of the add-in's task panes; the item designer lists the project's classes
	/// derived from it.
	/// </summary>
	public class OBDELIXPowerPointTaskPane : System.Windows.Forms.Form
	{
	}
}
