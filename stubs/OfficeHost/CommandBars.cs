// Stands in for Office's command-bar system (CommandBars, CommandBar, CommandBarControls and the
// button, pop-up and combo-box controls) as the runtime declares it. State is real: a bar or a
// control stays until it is deleted; a click raises Click on every button sharing the tag.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ObroVik.MSO;

namespace OfficeHost
{
	public class CommandBars : ConnectionPointContainer, ICommandBars
	{
		public readonly List<CommandBar> Bars = new List<CommandBar>();
		public readonly object Application;

		public CommandBars(object application, params string[] builtInBars)
		{
			Application = application;
			Sources("000C0352-0000-0000-C000-000000000046");
			foreach (string name in builtInBars) Bars.Add(new CommandBar(this, name, OBDELIXMsoBarType.obdelixMsoBarTypeNormal, true));
		}

		static bool Given(object arg) { return arg != null && !(arg is System.Reflection.Missing) && arg != Type.Missing; }

		public ICommandBar ActiveMenuBar { get { return Bars.FirstOrDefault(b => b.Type == OBDELIXMsoBarType.obdelixMsoBarTypeMenuBar) ?? Bars.FirstOrDefault(); } }

		public ICommandBar Add(object Name, object Position, object MenuBar, object Temporary)
		{
			string name = Given(Name) ? Convert.ToString(Name) : "Custom " + (Bars.Count + 1);
			if (Bars.Any(b => b.Name == name)) throw new ArgumentException("Invalid procedure call or argument: a command bar named '" + name + "' exists");
			CommandBar bar = new CommandBar(this, name, Given(MenuBar) && Convert.ToBoolean(MenuBar) ? OBDELIXMsoBarType.obdelixMsoBarTypeMenuBar : OBDELIXMsoBarType.obdelixMsoBarTypeNormal, false);
			if (Given(Position)) bar.Position = (OBDELIXMsoBarPosition)Convert.ToInt32(Position);
			bar.Temporary = Given(Temporary) && Convert.ToBoolean(Temporary);
			Bars.Add(bar);
			return bar;
		}

		public int Count { get { return Bars.Count; } }

		public ICommandBar this[object Index]
		{
			get
			{
				CommandBar bar = Index is string ? Bars.FirstOrDefault(b => b.Name == (string)Index) : Convert.ToInt32(Index) >= 1 && Convert.ToInt32(Index) <= Bars.Count ? Bars[Convert.ToInt32(Index) - 1] : null;
				if (bar == null) throw new ArgumentException("Invalid procedure call or argument: no command bar " + Index);
				return bar;
			}
		}

		public ICommandBarControl FindControl(object Type, object Id, object Tag, object Visible)
		{
			return Bars.Select(b => b.FindControl(Type, Id, Tag, Visible, true)).FirstOrDefault(c => c != null);
		}

		public ICommandBarControls FindControls(object Type, object Id, object Tag, object Visible)
		{
			var found = new CommandBarControls(null);
			foreach (CommandBar b in Bars) found.Items.AddRange(b.AllControls().Where(c => c.Matches(Type, Id, Tag, Visible)));
			return found.Items.Count > 0 ? found : null;
		}

		/// <summary>Every control in every bar and pop-up.</summary>
		public IEnumerable<CommandBarControl> AllControls() { return Bars.SelectMany(b => b.AllControls()); }

		/// <summary>Office saves its custom bars that aren't temporary when it closes and restores them at its next start.</summary>
		public void Restore(CommandBars saved)
		{
			foreach (CommandBar b in saved.Bars.Where(b => !b.BuiltIn && !b.Temporary))
			{
				CommandBar copy = new CommandBar(this, b.Name, b.Type, false) { Visible = b.Visible, Position = b.Position };
				copy.Restore(b);
				Bars.Add(copy);
			}
		}

		internal static bool Match(object want, object have) { return !Given(want) || Convert.ToString(Convert.ToInt32(want is Enum ? (object)Convert.ToInt32(want) : want)) == Convert.ToString(have); }
		internal static bool MatchText(object want, string have) { return !Given(want) || Convert.ToString(want) == have; }
		internal static bool GivenArg(object arg) { return Given(arg); }
	}

	public class CommandBar : ICommandBar
	{
		internal readonly CommandBars Owner;
		internal bool Temporary;
		private readonly CommandBarControls controls;
		private readonly OBDELIXMsoBarType type;
		private readonly bool builtIn;
		internal CommandBarPopup PopupOwner;
		private static int instances;
		private readonly int instanceId = ++instances;

		public CommandBar(CommandBars owner, string name, OBDELIXMsoBarType type, bool builtIn)
		{
			Owner = owner; Name = NameLocal = name; this.type = type; this.builtIn = builtIn;
			controls = new CommandBarControls(this);
			Enabled = true; Visible = false; RowIndex = Top = Left = 0; Width = 200; Height = 26;
			Position = OBDELIXMsoBarPosition.obdelixMsoBarTop; Context = String.Empty;
		}

		public bool BuiltIn { get { return builtIn; } }
		public ICommandBarControls Controls { get { return controls; } }
		public CommandBarControls Items { get { return controls; } }
		public bool Enabled { get; set; }
		public string Name { get; set; }
		public string NameLocal { get; set; }
		public object Parent { get { return Owner == null ? null : Owner.Application; } }
		public OBDELIXMsoBarPosition Position { get; set; }
		public OBDELIXMsoBarProtection Protection { get; set; }
		public int RowIndex { get; set; }
		public int Top { get; set; }
		public OBDELIXMsoBarType Type { get { return type; } }
		public int Height { get; set; }
		public int Left { get; set; }
		public int Width { get; set; }
		public string Context { get; set; }
		public int InstanceId { get { return instanceId; } }
		public bool Visible { get; set; }
		public bool AdaptiveMenu { get; set; }
		public int Index { get { return Owner == null ? 0 : Owner.Bars.IndexOf(this) + 1; } }

		public void Delete()
		{
			if (builtIn) throw new COMException("A built-in command bar can't be deleted");
			if (Owner != null) Owner.Bars.Remove(this);
		}

		public ICommandBarControl FindControl(object Type, object Id, object Tag, object Visible, object Recursive)
		{
			bool recursive = CommandBars.GivenArg(Recursive) && Convert.ToBoolean(Recursive);
			return (recursive ? AllControls() : controls.Items).FirstOrDefault(c => c.Matches(Type, Id, Tag, Visible));
		}

		internal void Restore(CommandBar saved)
		{
			foreach (CommandBarControl c in saved.controls.Items.Where(c => !c.Temporary))
			{
				CommandBarControl copy = c is CommandBarPopup ? new CommandBarPopup(this, c.BuiltIn, c.Id) : c is CommandBarComboBox ? new CommandBarComboBox(this, c.Type, c.BuiltIn, c.Id) : (CommandBarControl)new CommandBarButton(this, c.BuiltIn, c.Id);
				copy.Caption = c.Caption; copy.Tag = c.Tag; copy.OnAction = c.OnAction; copy.Parameter = c.Parameter;
				copy.Visible = c.Visible; copy.Enabled = c.Enabled; copy.BeginGroup = c.BeginGroup;
				controls.Items.Add(copy);
				if (c is CommandBarPopup) ((CommandBarPopup)copy).Bar.Restore(((CommandBarPopup)c).Bar);
			}
		}

		internal IEnumerable<CommandBarControl> AllControls()
		{
			foreach (CommandBarControl c in controls.Items.ToArray())
			{
				yield return c;
				if (c is CommandBarPopup)
					foreach (CommandBarControl child in ((CommandBarPopup)c).Bar.AllControls()) yield return child;
			}
		}
	}

	public class CommandBarControls : ICommandBarControls
	{
		public readonly List<CommandBarControl> Items = new List<CommandBarControl>();
		private readonly CommandBar bar;
		public CommandBarControls(CommandBar bar) { this.bar = bar; }

		public ICommandBarControl Add(object Type, object Id, object Parameter, object Before, object Temporary)
		{
			MsoControlType type = CommandBars.GivenArg(Type) ? (MsoControlType)Convert.ToInt32(Type) : MsoControlType.msoControlButton;
			int id = CommandBars.GivenArg(Id) ? Convert.ToInt32(Id) : 1;
			CommandBarControl c;
			if (id > 1)
			{
				// A built-in control: a copy of the one the host has under that id.
				CommandBarControl original = bar.Owner.AllControls().FirstOrDefault(x => x.BuiltIn && x.Id == id);
				if (original == null) throw new ArgumentException("Invalid procedure call or argument: no built-in control " + id);
				c = original.Copy(bar);
			}
			else if (type == MsoControlType.msoControlPopup) c = new CommandBarPopup(bar, false, 1);
			else if (type == MsoControlType.msoControlEdit || type == MsoControlType.msoControlDropdown || type == MsoControlType.msoControlComboBox) c = new CommandBarComboBox(bar, type, false, 1);
			else c = new CommandBarButton(bar, false, 1);
			if (CommandBars.GivenArg(Parameter)) c.Parameter = Convert.ToString(Parameter);
			c.Temporary = CommandBars.GivenArg(Temporary) && Convert.ToBoolean(Temporary);
			int before = CommandBars.GivenArg(Before) ? Convert.ToInt32(Before) : 0;
			if (before >= 1 && before <= Items.Count) Items.Insert(before - 1, c); else Items.Add(c);
			return c;
		}

		public int Count { get { return Items.Count; } }

		public ICommandBarControl this[object Index]
		{
			get
			{
				CommandBarControl c = Index is string ? Items.FirstOrDefault(x => x.Caption == (string)Index) : Convert.ToInt32(Index) >= 1 && Convert.ToInt32(Index) <= Items.Count ? Items[Convert.ToInt32(Index) - 1] : null;
				if (c == null) throw new ArgumentException("Invalid procedure call or argument: no control " + Index);
				return c;
			}
		}
	}

	public class CommandBarControl : ICommandBarControl
	{
		internal CommandBar Bar0;
		private readonly bool builtIn;
		private readonly int id;
		private readonly MsoControlType type;

		public CommandBarControl(CommandBar bar, MsoControlType type, bool builtIn, int id)
		{
			Bar0 = bar; this.type = type; this.builtIn = builtIn; this.id = id;
			Caption = DescriptionText = HelpFile = OnAction = Parameter = Tag = TooltipText = String.Empty;
			Enabled = Visible = true; Width = 23; Height = 22;
		}

		/// <summary>
		/// Any built-in copy comes out as a button, whatever the original's type, with only Caption
		/// and OnAction carried over. Office's Controls.Add with a built-in Id adds a control of
		/// that built-in control's own type.
		/// </summary>
		internal virtual CommandBarControl Copy(CommandBar bar) { var c = new CommandBarButton(bar, true, id); c.Caption = Caption; c.OnAction = OnAction; return c; }

		internal bool Matches(object type, object id, object tag, object visible)
		{
			return CommandBars.Match(type, (int)Type) && CommandBars.Match(id, Id) && CommandBars.MatchText(tag, Tag)
				&& (!CommandBars.GivenArg(visible) || !Convert.ToBoolean(visible) || Visible);
		}

		public bool BeginGroup { get; set; }
		public bool BuiltIn { get { return builtIn; } }
		public string Caption { get; set; }
		public string DescriptionText { get; set; }
		public bool Enabled { get; set; }
		public int Height { get; set; }
		public int HelpContextId { get; set; }
		public string HelpFile { get; set; }
		public int Id { get { return id; } }
		public int Index { get { return Bar0.Items.Items.IndexOf(this) + 1; } }
		public string OnAction { get; set; }
		public ICommandBar Parent { get { return Bar0; } }
		public string Parameter { get; set; }
		public int Priority { get; set; }
		/// <summary>
		/// Left and Top are fixed at 0 in this stub. Office reports the control's position on
		/// screen.
		/// </summary>
		public int Left { get { return 0; } }
		/// <summary>
		/// This stub always gives false. In Office it is true when the control is dropped from its
		/// bar for lack of room or by usage.
		/// </summary>
		public bool IsPriorityDropped { get { return false; } }
		public string Tag { get; set; }
		public string TooltipText { get; set; }
		public int Top { get { return 0; } }
		public MsoControlType Type { get { return type; } }
		public bool Visible { get; set; }
		public int Width { get; set; }
		public MsoControlOLEUsage OLEUsage { get; set; }
		internal bool Temporary;

		/// <summary>
		/// The Temporary argument is ignored here, so the control is simply removed. In Office,
		/// true deletes the control only for the current session, and it shows again at the next
		/// start.
		/// </summary>
		public void Delete(object Temporary)
		{
			if (!Bar0.Items.Items.Remove(this)) throw new COMException("The control has been deleted");
		}

		public object Move(object Bar, object Before)
		{
			CommandBar target = CommandBars.GivenArg(Bar) ? (CommandBar)Bar : Bar0;
			Bar0.Items.Items.Remove(this);
			int before = CommandBars.GivenArg(Before) ? Convert.ToInt32(Before) : 0;
			if (before >= 1 && before <= target.Items.Items.Count) target.Items.Items.Insert(before - 1, this); else target.Items.Items.Add(this);
			Bar0 = target;
			return this;
		}

		/// <summary>
		/// Reset does nothing in this stub. In Office it restores a built-in control to its
		/// original action and face.
		/// </summary>
		public void Reset() { }
	}

	public class CommandBarButton : CommandBarControl, ICommandBarButton
	{
		public CommandBarButton(CommandBar bar, bool builtIn, int id) : base(bar, MsoControlType.msoControlButton, builtIn, id) { ShortcutText = String.Empty; }

		public event _CommandBarButtonEvents_ClickEventHandler Click;
		public bool BuiltInFace { get; set; }
		public int FaceId { get; set; }
		public string ShortcutText { get; set; }
		public OBDELIXMsoButtonState State { get; set; }
		public OBDELIXMsoButtonStyle Style { get; set; }
		public OBDELIXMsoCommandBarButtonHyperlinkType HyperlinkType { get; set; }
		/// <summary>
		/// PasteFace does nothing here. Office pastes the clipboard's picture onto the button face.
		/// </summary>
		public void PasteFace() { }
		public IPictureDisp Picture { get; set; }
		public IPictureDisp Mask { get; set; }

		/// <summary>
		/// The user clicks the button: Office raises Click on every button with the same tag (each
		/// handler may cancel the default action), then runs the button's own action unless cancelled.
		/// Returns the action that ran ("" when none, "cancelled" when a handler cancelled it).
		/// </summary>
		public string Execute()
		{
			if (!Enabled) return "disabled";
			bool cancel = false;
			var same = String.IsNullOrEmpty(Tag) ? new[] { this } : Bar0.Owner.AllControls().OfType<CommandBarButton>().Where(b => b.Tag == Tag).ToArray();
			foreach (CommandBarButton b in same)
				if (b.Click != null) b.Click(this, ref cancel);
			return cancel ? "cancelled" : BuiltIn ? "built-in action " + Id : OnAction;
		}

	}

	public class CommandBarPopup : CommandBarControl, ICommandBarPopup
	{
		internal readonly CommandBar Bar;
		public CommandBarPopup(CommandBar bar, bool builtIn, int id) : base(bar, MsoControlType.msoControlPopup, builtIn, id)
		{
			Bar = new CommandBar(bar.Owner, String.Empty, OBDELIXMsoBarType.obdelixMsoBarTypePopup, builtIn) { PopupOwner = this };
		}
		public ICommandBar CommandBar { get { return Bar; } }
		public ICommandBarControls Controls { get { return Bar.Items; } }
	}

	public class CommandBarComboBox : CommandBarControl, ObroVik.MSO.ICommandBarComboBox, _ICommandBarComboBoxEvents_Event
	{
		private readonly List<string> list = new List<string>();
		private string text = String.Empty;
		public CommandBarComboBox(CommandBar bar, MsoControlType type, bool builtIn, int id) : base(bar, type, builtIn, id) { ListIndex = 0; }

		private event Microsoft.Office.Core._CommandBarComboBoxEvents_ChangeEventHandler coreChange;
		private event _CommandBarComboBoxEvents_ChangeEventHandler change;
		event Microsoft.Office.Core._CommandBarComboBoxEvents_ChangeEventHandler Microsoft.Office.Core.ICommandBarComboBox.Change { add { coreChange += value; } remove { coreChange -= value; } }
		event _CommandBarComboBoxEvents_ChangeEventHandler _ICommandBarComboBoxEvents_Event.Change { add { change += value; } remove { change -= value; } }

		public void AddItem(string Text, object Index)
		{
			int i = CommandBars.GivenArg(Index) ? Convert.ToInt32(Index) : 0;
			if (i >= 1 && i <= list.Count) list.Insert(i - 1, Text); else list.Add(Text);
		}
		public void Clear() { list.Clear(); ListIndex = 0; text = String.Empty; }
		public int DropDownLines { get; set; }
		public int DropDownWidth { get; set; }
		public string get_List(int Index) { return list[Index - 1]; }
		public void set_List(int Index, string pbstrItem) { list[Index - 1] = pbstrItem; }
		public int ListCount { get { return list.Count; } }
		public int ListHeaderCount { get; set; }
		public int ListIndex { get; set; }
		public void RemoveItem(int Index) { list.RemoveAt(Index - 1); }
		public OBDELIXMsoComboStyle Style { get; set; }
		public string Text { get { return ListIndex > 0 ? list[ListIndex - 1] : text; } set { text = value; int i = list.IndexOf(value); ListIndex = i + 1; } }

		/// <summary>The user picks or types a value: Change reaches every combo box with the same tag.</summary>
		public void UserChange(string value)
		{
			Text = value;
			foreach (CommandBarComboBox c in Bar0.Owner.AllControls().OfType<CommandBarComboBox>().Where(b => b.Tag == Tag).ToArray())
			{
				if (c.change != null) c.change(this);
				if (c.coreChange != null) c.coreChange(this);
			}
		}
	}
}
