using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;

namespace ObroVik.OL
{
	/// <summary>
	/// The component placed on the add-in module that holds the add-in's Outlook forms. The
	/// generated code fills Items and then calls SetOwner(this) with the module. Its design-time
	/// classes stand in ObroVik.OL.Design.
	/// </summary>
	[Designer("ObroVik.OL.Design.OBDELIXOlFormsManagerDesigner, ObroVik.OL.Design")]
	[DesignerSerializer("ObroVik.OL.Design.OBDELIXOlFormsManagerCodeDomSerializer, ObroVik.OL.Design", "System.ComponentModel.Design.Serialization.CodeDomSerializer, System.Design")]
	public class OBDELIXOlFormsManager : Component
	{
		private OBDELIXOlFormsCollection items = new OBDELIXOlFormsCollection();
		private object owner = null;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor("ObroVik.OL.Design.OBDELIXOlFormsCollectionEditor, ObroVik.OL.Design", typeof(UITypeEditor))]
		[TypeConverter("ObroVik.OL.Design.OBDELIXOlFormsCollectionConverter, ObroVik.OL.Design")]
		public OBDELIXOlFormsCollection Items
		{
			get { return items; }
		}

		/// <summary>
		/// The add-in module the forms belong to.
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
	/// The forms of a manager. An item added with no id gets the next free one.
	/// </summary>
	public class OBDELIXOlFormsCollection : CollectionBase
	{
		public OBDELIXOlFormsCollectionItem this[int index]
		{
			get { return (OBDELIXOlFormsCollectionItem)List[index]; }
		}

		public int Add(OBDELIXOlFormsCollectionItem item)
		{
			return List.Add(item);
		}

		protected override void OnInsert(int index, object value)
		{
			OBDELIXOlFormsCollectionItem item = (OBDELIXOlFormsCollectionItem)value;
			if (item.ItemId == 0)
			{
				int max = 0;
				foreach (OBDELIXOlFormsCollectionItem other in List)
					max = Math.Max(max, other.ItemId);
				item.ItemId = max + 1;
			}
		}
	}

	/// <summary>
	/// One form: its class (a subclass of OBDELIXOlForm), the folders, message classes and item
	/// kinds it is shown for and the regions it may be docked to. ItemId names the form's settings
	/// in the registry.
	/// </summary>
	[Designer("ObroVik.OL.Design.OBDELIXOlFormsItemDesigner, ObroVik.OL.Design")]
	[DesignerSerializer("ObroVik.OL.Design.OBDELIXOlFormsCollectionItemCodeDomSerializer, ObroVik.OL.Design", "System.ComponentModel.Design.Serialization.CodeDomSerializer, System.Design")]
	public class OBDELIXOlFormsCollectionItem : Component
	{
		private const string Design = ", ObroVik.OL.Design";
		private int itemId = 0;
		private string formClassName = string.Empty;
		private StringCollection folderNames = new StringCollection();
		private StringCollection messageClasses = new StringCollection();
		private OBDELIXOlExplorerItemTypes explorerItemTypes = OBDELIXOlExplorerItemTypes.olMailItem;
		private OBDELIXOlExplorerAllowedDropRegions explorerAllowedDropRegions = OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInBottomSubpane;
		private OBDELIXOlInspectorItemTypes inspectorItemTypes = OBDELIXOlInspectorItemTypes.olMail;
		private OBDELIXOlInspectorAllowedDropRegions inspectorAllowedDropRegions = OBDELIXOlInspectorAllowedDropRegions.ach_AllowDropInBottomSubpane;
		private OBDELIXOlInspectorMode inspectorMode = OBDELIXOlInspectorMode.ach_Read;

		[Browsable(false)]
		public int ItemId
		{
			get { return itemId; }
			set { itemId = value; }
		}

		[DefaultValue("")]
		[Editor("ObroVik.OL.Design.OBDELIXOlProgIdEditor" + Design, typeof(UITypeEditor))]
		public string FormClassName
		{
			get { return formClassName; }
			set { formClassName = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor("System.Windows.Forms.Design.StringCollectionEditor, System.Design", typeof(UITypeEditor))]
		[TypeConverter("ObroVik.OL.Design.OBDELIXOlFolderNamesCollectionConverter" + Design)]
		public StringCollection FolderNames
		{
			get { return folderNames; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor("System.Windows.Forms.Design.StringCollectionEditor, System.Design", typeof(UITypeEditor))]
		[TypeConverter("ObroVik.OL.Design.OBDELIXOlMessageClassesCollectionConverter" + Design)]
		public StringCollection MessageClasses
		{
			get { return messageClasses; }
		}

		[DefaultValue(OBDELIXOlExplorerItemTypes.olMailItem)]
		[Editor("ObroVik.OL.Design.OBDELIXOlExplorerItemTypesEditor" + Design, typeof(UITypeEditor))]
		[TypeConverter("ObroVik.OL.Design.OBDELIXOlExplorerItemTypesConvertor" + Design)]
		public OBDELIXOlExplorerItemTypes ExplorerItemTypes
		{
			get { return explorerItemTypes; }
			set { explorerItemTypes = value; }
		}

		[DefaultValue(OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInBottomSubpane)]
		[Editor("ObroVik.OL.Design.OBDELIXOlExplorerAllowedDropRegionsEditor" + Design, typeof(UITypeEditor))]
		[TypeConverter("ObroVik.OL.Design.OBDELIXOlExplorerAllowedDropRegionsConvertor" + Design)]
		public OBDELIXOlExplorerAllowedDropRegions ExplorerAllowedDropRegions
		{
			get { return explorerAllowedDropRegions; }
			set { explorerAllowedDropRegions = value; }
		}

		[DefaultValue(OBDELIXOlInspectorItemTypes.olMail)]
		[Editor("ObroVik.OL.Design.OBDELIXOlInspectorItemTypesEditor" + Design, typeof(UITypeEditor))]
		[TypeConverter("ObroVik.OL.Design.OBDELIXOlInspectorItemTypesConvertor" + Design)]
		public OBDELIXOlInspectorItemTypes InspectorItemTypes
		{
			get { return inspectorItemTypes; }
			set { inspectorItemTypes = value; }
		}

		[DefaultValue(OBDELIXOlInspectorAllowedDropRegions.ach_AllowDropInBottomSubpane)]
		[Editor("ObroVik.OL.Design.OBDELIXOlInspectorAllowedDropRegionsEditor" + Design, typeof(UITypeEditor))]
		[TypeConverter("ObroVik.OL.Design.OBDELIXOlInspectorAllowedDropRegionsConvertor" + Design)]
		public OBDELIXOlInspectorAllowedDropRegions InspectorAllowedDropRegions
		{
			get { return inspectorAllowedDropRegions; }
			set { inspectorAllowedDropRegions = value; }
		}

		[DefaultValue(OBDELIXOlInspectorMode.ach_Read)]
		[Editor("ObroVik.OL.Design.OBDELIXOlInspectorModeEditor" + Design, typeof(UITypeEditor))]
		[TypeConverter("ObroVik.OL.Design.OBDELIXOlInspectorModeConvertor" + Design)]
		public OBDELIXOlInspectorMode InspectorMode
		{
			get { return inspectorMode; }
			set { inspectorMode = value; }
		}
	}

	/// <summary>
	/// The base class of the add-in's Outlook forms (the new-folder-form wizard derives the forms
	/// it generates from it); the item designer lists the project's classes derived from it.
	/// </summary>
	public class OBDELIXOlForm : System.Windows.Forms.Form
	{
	}
}
