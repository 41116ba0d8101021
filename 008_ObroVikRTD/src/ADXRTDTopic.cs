/*
 * Defines a designer-visible component for one real-time data topic. It holds 28 string slots, a
 * default value, flags and a topic ID, adds itself to the shared OBDELIXTopicCollection.Topics
 * list when constructed, and removes itself when disposed. Internal callers drive it through
 * DoConnect, DoRefreshData and DoDisconnect, which raise the Connect, RefreshData and Disconnect
 * events. DoConnect joins the slots into the cached Text value, DoRefreshData gets a value from
 * the RefreshData handler and compares it with the previous one to set IsValueChanged, and
 * DoDisconnect clears the cache. Clone copies the settings, slots and handlers into a new topic
 * that is registered separately.
 */
using System;
using System.ComponentModel;
using System.Collections;

namespace ObroVik.RTD {
	/// <summary>
	///  This class defines the RealTimeData topic. 
	/// </summary>
	[DesignerAttribute("ObroVik.Design.ADXRTDTopicDesigner, ObroVik.Design")]
	[ToolboxItem(false), System.Drawing.ToolboxBitmap(typeof(ADXRTDTopic), "RTDTopic.bmp")]
	[System.Runtime.InteropServices.ComVisible(false)]
	[DesignTimeVisible(true)]
	public sealed class ADXRTDTopic : System.ComponentModel.Component, ICloneable {
		/// <summary>
		/// A handler receives this topic and returns the topic's value; DoRefreshData keeps that
		/// value as oldValue and compares it with the previous one.
		/// </summary>
		[DescriptionAttribute("This event fires on refreshing data of the RTD topic.")]
		public event OBDELIXRefreshData_EventHandler RefreshData;
		[DescriptionAttribute("This event fires before the RTD topic is disconnected.")]
		public event System.EventHandler Disconnect;
		/// <summary>
		/// Raised by DoConnect only after the Text cache has been rebuilt, so handlers read Text
		/// with the current slot values.
		/// </summary>
		[DescriptionAttribute("This event fires after the RTD topic is connected.")]
		public event System.EventHandler Connect;
		
		private System.ComponentModel.Container components = null;
		// The property variables follow
		bool enabled=true;
		string defaultValue="";
		/// <summary>
		/// Keyed by int 0 to 27 and filled with empty strings in InitializeComponent; the indexer,
		/// the StringNN properties and Text all read it by key, so the keys must stay exactly 0 to
		/// 27.
		/// </summary>
		SortedList strings = null;
		bool useStoredValue=false;
		/// <summary>
		/// Stays -1 until set through InternalTopicID; Clone copies it, so the copy reports the
		/// same ID.
		/// </summary>
		int topicID = -1;
		ArrayList nestedTopics = null;
		string tag="";
		/// <summary>
		/// The value last returned by the RefreshData handler; null before the first refresh.
		/// </summary>
		private object oldValue = null;
		private bool valueChanged = false;
		private bool checkOldValue = false;
		/// <summary>
		/// Cache of all slots joined in key order. Text fills it only when it is empty, DoConnect
		/// rebuilds it and DoDisconnect empties it, so slot changes made while it is nonempty do
		/// not show in Text until the next connect.
		/// </summary>
		private string fullString = string.Empty;
		/// <summary>
		///  Constructor with a specific container.
		/// </summary>
		/// <param name="container">Container for the RealTimeData topic.</param>
		public ADXRTDTopic(System.ComponentModel.IContainer container) {
			// The topic is added to the container before InitializeComponent runs, so a null
			// container throws before the topic reaches the global list.
			container.Add(this);	
			
			// Required by the designer
			InitializeComponent();
		}
		/// <summary>
		/// Constructor with default container.
		/// </summary>
		public ADXRTDTopic() {
			// Required by the designer
			InitializeComponent();
		}
		protected override void Dispose( bool disposing ) {
			// The global list entry, nested topics and slots are handled only when disposing is
			// true; otherwise control goes straight to the base.
			if (disposing) {
				// removing from a global array
				int index = OBDELIXTopicCollection.Topics.IndexOf(this);
				// IndexOf returns -1 when the topic is no longer in the list, so a second Dispose
				// skips the removal.
				if (index>=0) {
					OBDELIXTopicCollection.Topics.RemoveAt(index);
				}
				// Each nested topic is disposed in turn, which removes it and its own nested
				// topics from the global list recursively.
				for (int i = 0; i < nestedTopics.Count; i++) {
					((ADXRTDTopic)nestedTopics[i]).Dispose();
				}
				// Clearing after the loop drops the references to the disposed children.
				nestedTopics.Clear();
				strings.Clear();
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// Create and return a copy of this object.
		/// </summary>
		/// <returns>A copy of this object.</returns>
		public object Clone() {
			// The default constructor registers the copy in OBDELIXTopicCollection.Topics, so each
			// clone is its own entry there and must be disposed on its own.
			ADXRTDTopic topic =new ADXRTDTopic();
			// property variables follow
			topic.Tag = this.Tag;
			// The ID goes through the internal setter because TopicID has no setter.
			topic.InternalTopicID = this.TopicID;
			topic.Enabled = this.Enabled;
			topic.UseStoredValue = this.UseStoredValue;
			topic.DefaultValue = this.DefaultValue;
			// Copying the delegates makes the clone invoke the same handlers; later subscriptions
			// on either topic do not reach the other.
			topic.RefreshData = RefreshData;
			topic.Disconnect = Disconnect;
			topic.Connect = Connect;
			topic.CheckOldValue = this.CheckOldValue;
			// Copies all 28 slots through the indexer. oldValue, IsValueChanged and the Text cache
			// are not copied, so the clone starts with no previous value.
			for (int i = 0; i < 28; i++) {
				topic[i] = this[i];
			}
			return topic;
		}
		/// <summary>
		/// Initializes the topic's strings and registers the topic in the global topic list.
		/// </summary>		
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			strings = new SortedList();
			for (int i = 0; i < 28; i++) {
				strings[i] = string.Empty;
			}
			nestedTopics = new ArrayList();
			// adding to a global array
			OBDELIXTopicCollection.Topics.Add(this);
		}
		[DescriptionAttribute("Enables or disables the RTD topic."),
		DefaultValue(true), Browsable(true)]
		public bool Enabled {
			get { return enabled; }
			set { enabled = value; }
		}
		[DescriptionAttribute("Specifies the default value of the RTD topic."),
		DefaultValue(""), Browsable(true)]
		public string DefaultValue {
			get { return defaultValue; }
			set { defaultValue = value; }
		}
		[DescriptionAttribute("If false, the RTD topic returns the default value when Excel starts. If true, the RTD topic returns the last value shown in the previous session."),
		DefaultValue(false), Browsable(true)]
		public bool UseStoredValue {
			get { return useStoredValue; }
			set { useStoredValue = value; }
		}
		[DescriptionAttribute("ObroVik uses this property to decide if the cell contents should be" +
			"refreshed when the new topic value is equal to the currently displayed one."),
		DefaultValue(false), Browsable(true)]
		public bool CheckOldValue {
			get { return checkOldValue; }
			set { checkOldValue = value; }
		}

		[Browsable(false)]
		public int TopicID {
			get { return topicID; }
		}
		internal int InternalTopicID {
			set { topicID = value; }
		}
		internal object OldValue {
			get { return oldValue; }
		}
		[Browsable(true), DefaultValue(""), DescriptionAttribute("Returns or sets a custom string value associated with the component.")]
		public string Tag {
			get { return tag; }
			set { tag = value; }
		}
		[Browsable(false)]
		public string Text {
			get { 
				// Lazy join: for slots "AB", "C" and 26 empty ones, the first read builds "ABC".
				// If every slot is empty the result stays empty, so the loop runs again on every
				// read.
				if (fullString == string.Empty) {
					for (int i = 0; i < strings.Count; i++) {
						fullString += strings[i];
					}
				}
				return fullString;
			}
		}
		[Browsable(false)]
		public string this[int index] {
			get {
				// Valid indices are 0 to 27, matching String01 to String28; anything else throws
				// System.Exception with the index in the message.
				if (index < 0 || index > 27) {
					throw new Exception(string.Format("List index out of bounds ({0}).", index));
				}
				return (string)strings[index];
			}
			set {
				if (index < 0 || index > 27) {
					throw new Exception(string.Format("List index out of bounds ({0}).", index));
				}
				// Null is stored as an empty string, so Text and the getters never return null for
				// a slot.
				if (value == null) {
					strings[index] = string.Empty;
					return;
				}
				strings[index] = value;
			}
		}
		#region The String properties
		/// <summary>
		/// String01 through String28 each wrap one slot, StringNN using key NN-1. They use the same
		/// null-to-empty rule as the indexer but need no range check because each key is fixed.
		/// </summary>
		[Browsable(true), DefaultValue(""),DescriptionAttribute("Returns or sets the topic's string.")]
		public string String01 {
			get { return (string)strings[0]; }
			set { 
				if (value == null) {
					strings[0] = string.Empty;
					return;
				}
				strings[0] = value; 
			}
			 
		}
		[Browsable(true), DefaultValue(""),DescriptionAttribute("Returns or sets the topic's string.")]
		public string String02 {
			get { return (string)strings[1]; }
			set { 
				if (value == null) {
					strings[1] = string.Empty;
					return;
				}
				strings[1] = value; 
			}
		}
		[Browsable(true), DefaultValue(""),DescriptionAttribute("Returns or sets the topic's string.")]
		public string String03 {
			get { return (string)strings[2]; }
			set { 
				if (value == null) {
					strings[2] = string.Empty;
					return;
				}
				strings[2] = value; 
			}
		}
		[Browsable(true), DefaultValue(""),DescriptionAttribute("Returns or sets the topic's string.")]
		public string String04 {
			get { return (string)strings[3]; }
			set { 
				if (value == null) {
					strings[3] = string.Empty;
					return;
				}
				strings[3] = value; 
			}
		}
		[Browsable(true), DefaultValue(""),DescriptionAttribute("Returns or sets the topic's string.")]
		public string String05 {
			get { return (string)strings[4]; }
			set { 
				if (value == null) {
					strings[4] = string.Empty;
					return;
				}
				strings[4] = value; 
			}
		}
		[Browsable(true), DefaultValue(""),DescriptionAttribute("Returns or sets the topic's string.")]
		public string String06 {
			get { return (string)strings[5]; }
			set { 
				if (value == null) {
					strings[5] = string.Empty;
					return;
				}
				strings[5] = value; 
			}
		}
		[Browsable(true), DefaultValue(""),DescriptionAttribute("Returns or sets the topic's string.")]
		public string String07 {
			get { return (string)strings[6]; }
			set { 
				if (value == null) {
					strings[6] = string.Empty;
					return;
				}
				strings[6] = value; 
			}
		}
		[Browsable(true), DefaultValue(""),DescriptionAttribute("Returns or sets the topic's string.")]
		public string String08 {
			get { return (string)strings[7]; }
			set { 
				if (value == null) {
					strings[7] = string.Empty;
					return;
				}
				strings[7] = value; 
			}
		}
		[Browsable(true), DefaultValue(""),DescriptionAttribute("Returns or sets the topic's string.")]
		public string String09 {
			get { return (string)strings[8]; }
			set { 
				if (value == null) {
					strings[8] = string.Empty;
					return;
				}
				strings[8] = value; 
			}
		}
		[Browsable(true), DefaultValue(""),DescriptionAttribute("Returns or sets the topic's string.")]
		public string String10 {
			get { return (string)strings[9]; }
			set { 
				if (value == null) {
					strings[9] = string.Empty;
					return;
				}
				strings[9] = value; 
			}
		}
		[Browsable(true), DefaultValue(""),DescriptionAttribute("Returns or sets the topic's string.")]
		public string String11 {
			get { return (string)strings[10]; }
			set { 
				if (value == null) {
					strings[10] = string.Empty;
					return;
				}
				strings[10] = value; 
			}
		}
		[Browsable(true), DefaultValue(""),DescriptionAttribute("Returns or sets the topic's string.")]
		public string String12 {
			get { return (string)strings[11]; }
			set { 
				if (value == null) {
					strings[11] = string.Empty;
					return;
				}
				strings[11] = value; 
			}
		}
		[Browsable(true), DefaultValue(""),DescriptionAttribute("Returns or sets the topic's string.")]
		public string String13 {
			get { return (string)strings[12]; }
			set { 
				if (value == null) {
					strings[12] = string.Empty;
					return;
				}
				strings[12] = value; 
			}
		}
		[Browsable(true), DefaultValue(""),DescriptionAttribute("Returns or sets the topic's string.")]
		public string String14 {
			get { return (string)strings[13]; }
			set { 
				if (value == null) {
					strings[13] = string.Empty;
					return;
				}
				strings[13] = value; 
			}
		}
		[Browsable(true), DefaultValue(""),DescriptionAttribute("Returns or sets the topic's string.")]
		public string String15 {
			get { return (string)strings[14]; }
			set { 
				if (value == null) {
					strings[14] = string.Empty;
					return;
				}
				strings[14] = value; 
			}
		}
		[Browsable(true), DefaultValue(""),DescriptionAttribute("Returns or sets the topic's string.")]
		public string String16 {
			get { return (string)strings[15]; }
			set { 
				if (value == null) {
					strings[15] = string.Empty;
					return;
				}
				strings[15] = value; 
			}
		}
		[Browsable(true), DefaultValue(""),DescriptionAttribute("Returns or sets the topic's string.")]
		public string String17 {
			get { return (string)strings[16]; }
			set { 
				if (value == null) {
					strings[16] = string.Empty;
					return;
				}
				strings[16] = value; 
			}
		}
		[Browsable(true), DefaultValue(""),DescriptionAttribute("Returns or sets the topic's string.")]
		public string String18 {
			get { return (string)strings[17]; }
			set { 
				if (value == null) {
					strings[17] = string.Empty;
					return;
				}
				strings[17] = value; 
			}
		}
		[Browsable(true), DefaultValue(""),DescriptionAttribute("Returns or sets the topic's string.")]
		public string String19 {
			get { return (string)strings[18]; }
			set { 
				if (value == null) {
					strings[18] = string.Empty;
					return;
				}
				strings[18] = value; 
			}
		}
		[Browsable(true), DefaultValue(""),DescriptionAttribute("Returns or sets the topic's string.")]
		public string String20 {
			get { return (string)strings[19]; }
			set { 
				if (value == null) {
					strings[19] = string.Empty;
					return;
				}
				strings[19] = value; 
			}
		}
		[Browsable(true), DefaultValue(""),DescriptionAttribute("Returns or sets the topic's string.")]
		public string String21 {
			get { return (string)strings[20]; }
			set { 
				if (value == null) {
					strings[20] = string.Empty;
					return;
				}
				strings[20] = value; 
			}
		}
		[Browsable(true), DefaultValue(""),DescriptionAttribute("Returns or sets the topic's string.")]
		public string String22 {
			get { return (string)strings[21]; }
			set { 
				if (value == null) {
					strings[21] = string.Empty;
					return;
				}
				strings[21] = value; 
			}
		}
		[Browsable(true), DefaultValue(""),DescriptionAttribute("Returns or sets the topic's string.")]
		public string String23 {
			get { return (string)strings[22]; }
			set { 
				if (value == null) {
					strings[22] = string.Empty;
					return;
				}
				strings[22] = value; 
			}
		}
		[Browsable(true), DefaultValue(""),DescriptionAttribute("Returns or sets the topic's string.")]
		public string String24 {
			get { return (string)strings[23]; }
			set { 
				if (value == null) {
					strings[23] = string.Empty;
					return;
				}
				strings[23] = value; 
			}
		}
		[Browsable(true), DefaultValue(""),DescriptionAttribute("Returns or sets the topic's string.")]
		public string String25 {
			get { return (string)strings[24]; }
			set { 
				if (value == null) {
					strings[24] = string.Empty;
					return;
				}
				strings[24] = value; 
			}
		}
		[Browsable(true), DefaultValue(""),DescriptionAttribute("Returns or sets the topic's string.")]
		public string String26 {
			get { return (string)strings[25]; }
			set { 
				if (value == null) {
					strings[25] = string.Empty;
					return;
				}
				strings[25] = value; 
			}
		}
		[Browsable(true), DefaultValue(""),DescriptionAttribute("Returns or sets the topic's string.")]
		public string String27 {
			get { return (string)strings[26]; }
			set { 
				if (value == null) {
					strings[26] = string.Empty;
					return;
				}
				strings[26] = value; 
			}
		}
		/// <summary>
		/// Last slot, key 27, the upper bound checked by the indexer.
		/// </summary>
		[Browsable(true), DefaultValue(""),DescriptionAttribute("Returns or sets the topic's string.")]
		public string String28 {
			get { return (string)strings[27]; }
			set { 
				if (value == null) {
					strings[27] = string.Empty;
					return;
				}
				strings[27] = value; 
			}
		}
		#endregion
		/// <summary>
		/// Exposes the live list that Dispose walks; every element must be an ADXRTDTopic, or the
		/// cast in Dispose throws.
		/// </summary>
		internal ArrayList NestedTopics {
			get { return nestedTopics; }
		}
		/// <summary>
		/// Set by DoRefreshData on each call; the setter lets internal callers reset it or force
		/// it.
		/// </summary>
		internal bool IsValueChanged {
			get { return valueChanged; }
			set { valueChanged = value; }
		}
		internal object DoRefreshData() {
			// Reset first, so a call with no handler, or one that returns an equal value, reports
			// no change.
			this.valueChanged = false;
			if (RefreshData != null) {
				object newValue = RefreshData(this);
				// Change rules: going from null to non-null or from non-null to null is a change,
				// and two nulls are not. For two non-null values, different runtime types count as
				// a change even when the values look equal, for example old int 5 and new double
				// 5.0. Otherwise Equals decides, so old "5" and new "5" is no change.
				if (oldValue == null) {
					if (newValue != null) {
						valueChanged = true;
					}
				} else {
					if (newValue == null) {
						valueChanged = true;
					} else {
						if (!newValue.GetType().Equals(oldValue.GetType())) {
							valueChanged = true;
						} else {
							if (!newValue.Equals(oldValue)) {
								valueChanged = true;
							}
						}
					}
				}
				// The new value becomes the baseline for the next refresh, including when it is
				// null.
				oldValue = newValue;
				return  newValue;
			} else {
				// Without a handler the topic returns this fixed text and leaves oldValue
				// untouched.
				return "Unrecognized";
			}
		}
		internal void DoDisconnect() {
			// Emptying the cache makes the next Text read or DoConnect rebuild it from the current
			// slots.
			fullString = string.Empty;
			if (Disconnect != null) {
				Disconnect(this, EventArgs.Empty);
			}
		}
		internal void DoConnect() {
			fullString = string.Empty;
			// Rebuilt unconditionally, so Text reflects the slot values at connect time.
			for (int i = 0; i < strings.Count; i++) {
				fullString += strings[i];
			}
			if (Connect != null) {
				Connect(this, EventArgs.Empty);
			}
		}
	}
}
