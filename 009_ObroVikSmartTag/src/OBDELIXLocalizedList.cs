/*
 * Keeps a sorted map of int keys to strings and presents it to the component model as one property
 * per culture named in the lookup at the end. The public members pass straight through to the
 * sorted list. The ICustomTypeDescriptor members send property queries to InvokeGetProperties and
 * every other query back to TypeDescriptor's default reflection. InvokeGetProperties builds its
 * descriptor set on first use by running each installed culture's LCID through
 * GetPropertyNameForDelphiSupport, then keeps that set for the object's lifetime. Dispose clears
 * the list once, and the finalizer marks the object disposed before calling it.
 */
using System;

namespace ObroVik.SmartTag {

	// ************************************************************
	[System.Runtime.InteropServices.ComVisible(false)]
	public sealed class OBDELIXLocalizedList : System.ComponentModel.ICustomTypeDescriptor, System.ICloneable, IDisposable {

		/// <summary>
		/// Backing store. SortedList orders entries by key, so index-based members such as
		/// GetByIndex, GetKey and RemoveAt follow ascending key order; for example, keys 1033 and 7
		/// sit at indexes 1 and 0.
		/// </summary>
		private System.Collections.SortedList	list;
		/// <summary>
		/// Set by the first Dispose call or by the finalizer, and guards the single Clear of the
		/// list.
		/// </summary>
		private bool							disposed = false;
		/// <summary>
		/// Cached property descriptors, null until InvokeGetProperties first runs. Clone does not
		/// copy them, so each instance builds its own.
		/// </summary>
		private System.ComponentModel.PropertyDescriptorCollection props = null;

		//*****************************************************************
		public OBDELIXLocalizedList() {
			// Starts empty with SortedList's default comparer, so all keys must be comparable with
			// each other; keys added through this class's Add overloads and indexer are int.
			list = new System.Collections.SortedList();
		}
		//*****************************************************************
		public OBDELIXLocalizedList(System.Collections.SortedList list) {
			// Wraps the given list without copying it, so later changes through either reference
			// are seen by both; Clone passes in a fresh copy for this reason.
			this.list = list;
		}
		~OBDELIXLocalizedList() {
			// Setting the flag first makes the Dispose call below skip list.Clear, so finalization
			// does not touch the managed list, whose own finalization order is not defined.
			disposed = true;
			Dispose();
		}
		//*****************************************************************
		public void Dispose() {
			// Only the first call clears the list; later calls fall through to SuppressFinalize,
			// which has no further effect.
			if (!disposed) {
				disposed = true;
				list.Clear();
			}
			// After an explicit Dispose the finalizer is not needed, so the object is removed from
			// the finalization queue.
			System.GC.SuppressFinalize(this);
		}

		System.ComponentModel.TypeConverter System.ComponentModel.ICustomTypeDescriptor.GetConverter() {
			// Passing true for noCustomTypeDesc makes TypeDescriptor use plain reflection instead
			// of calling back into this class's descriptor members, which would recurse without
			// end; the same holds for each forwarding member below.
			return System.ComponentModel.TypeDescriptor.GetConverter(this, true);
		}

		System.ComponentModel.EventDescriptorCollection System.ComponentModel.ICustomTypeDescriptor.GetEvents(Attribute[] attributes) {
			return System.ComponentModel.TypeDescriptor.GetEvents(this, attributes, true);
		}

		System.ComponentModel.EventDescriptorCollection System.ComponentModel.ICustomTypeDescriptor.GetEvents() {
			return System.ComponentModel.TypeDescriptor.GetEvents(this, true);
		}

		string System.ComponentModel.ICustomTypeDescriptor.GetComponentName() {
			return System.ComponentModel.TypeDescriptor.GetComponentName(this, true);
		}

		object System.ComponentModel.ICustomTypeDescriptor.GetPropertyOwner(System.ComponentModel.PropertyDescriptor pd) {
			// Descriptors receive this instance as the component they work on, so property values
			// are read from and written to this object.
			return this;
		}

		System.ComponentModel.AttributeCollection System.ComponentModel.ICustomTypeDescriptor.GetAttributes() {
			return System.ComponentModel.TypeDescriptor.GetAttributes(this, true);
		}

		System.ComponentModel.PropertyDescriptorCollection System.ComponentModel.ICustomTypeDescriptor.GetProperties(Attribute[] attributes) {
			// The attribute filter is not applied, so both overloads return the same cached
			// collection.
			return InvokeGetProperties();
		}

		System.ComponentModel.PropertyDescriptorCollection System.ComponentModel.ICustomTypeDescriptor.GetProperties() {
			return InvokeGetProperties();
		}

		object System.ComponentModel.ICustomTypeDescriptor.GetEditor(Type editorBaseType) {
			return System.ComponentModel.TypeDescriptor.GetEditor(this, editorBaseType, true);
		}

		System.ComponentModel.PropertyDescriptor System.ComponentModel.ICustomTypeDescriptor.GetDefaultProperty() {
			return System.ComponentModel.TypeDescriptor.GetDefaultProperty(this, true);
		}

		System.ComponentModel.EventDescriptor System.ComponentModel.ICustomTypeDescriptor.GetDefaultEvent() {
			return System.ComponentModel.TypeDescriptor.GetDefaultEvent(this, true);
		}

		string System.ComponentModel.ICustomTypeDescriptor.GetClassName() {
			return System.ComponentModel.TypeDescriptor.GetClassName(this, true);
		}

		private System.ComponentModel.PropertyDescriptorCollection InvokeGetProperties() {
			// Built once per instance, so later calls return the cached collection even if the
			// installed cultures change.
			if (props == null) {
				// Built from an empty array so the collection is not read-only and Add works in
				// the loop.
				props = new System.ComponentModel.PropertyDescriptorCollection(new System.ComponentModel.PropertyDescriptor[] { });
				// Asks for neutral, specific and Windows-installed cultures, so which descriptors
				// appear depends on the machine running the code.
				System.Globalization.CultureInfo[] cultures = System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.NeutralCultures | System.Globalization.CultureTypes.SpecificCultures | System.Globalization.CultureTypes.InstalledWin32Cultures);
				for (int i=0; i < cultures.Length; i++) {
					// Translates each culture's LCID to a property name. For example, a culture
					// whose LCID is 1031 yields "GermanGermany", while an LCID missing from the
					// switch yields an empty string.
					string s = GetPropertyNameForDelphiSupport((cultures.GetValue(i) as System.Globalization.CultureInfo).LCID);
					// Skips cultures with no mapped name, so only LCIDs listed in
					// GetPropertyNameForDelphiSupport get a descriptor.
					if (s != string.Empty) {
						props.Add(new OBDELIXGlobalizedPropertyDescriptor(cultures.GetValue(i) as System.Globalization.CultureInfo, s));
					}
				}
			}
			return props;
		}

		//*****************************************************************
		public object Clone() {
			// SortedList.Clone is shallow: the new instance gets its own list of the same
			// key/value pairs. The string values are shared but immutable, so adding, removing or
			// replacing entries in one instance does not affect the other.
			return new OBDELIXLocalizedList(list.Clone() as System.Collections.SortedList);
		}
		//*****************************************************************
		[System.ComponentModel.BrowsableAttribute(false)]
		public string this[int key] {
			// The getter returns null for a missing key, because SortedList's indexer does, and
			// the cast passes null through. The setter adds a new key or replaces an existing
			// value, unlike Add.
			get { return (string) list[key];  }
			set { list[key] = value; }
		}
		[System.ComponentModel.BrowsableAttribute(false)]
		public int Capacity {
			get { return list.Capacity;  }
			set { list.Capacity = value; }
		}
		[System.ComponentModel.BrowsableAttribute(false)]
		public int Count {
			get { return list.Count; }
		}
		[System.ComponentModel.BrowsableAttribute(false)]
		public bool IsFixedSize {
			get { return list.IsFixedSize; }
		}
		[System.ComponentModel.BrowsableAttribute(false)]
		public bool IsReadOnly {
			get { return list.IsReadOnly; }
		}
		[System.ComponentModel.BrowsableAttribute(false)]
		public bool IsSynchronized {
			get { return list.IsSynchronized; }
		}
		[System.ComponentModel.BrowsableAttribute(false)]
		public System.Collections.ICollection Keys {
			get { return list.Keys; }
		}
		[System.ComponentModel.BrowsableAttribute(false)]
		public object SyncRoot {
			get { return list.SyncRoot; }
		}
		[System.ComponentModel.BrowsableAttribute(false)]
		public System.Collections.ICollection Values {
			get { return list.Values; }
		}
		//*****************************************************************
		public void Clear() {
			list.Clear();
		}
		//*****************************************************************
		public void Add(int key, string value) {
			// Throws ArgumentException if the key already exists; use the indexer to overwrite
			// instead.
			list.Add(key, value);
		}
		public void Add(long key, string value) {
			// Convert.ToInt32 throws OverflowException for keys outside int range, such as
			// 3000000000. A key in range is stored as int, so it matches lookups made with int
			// keys.
			list.Add(System.Convert.ToInt32(key), value);
		}
		//*****************************************************************
		public bool ContainsKey(object key) {
			// The argument goes to SortedList's default comparer, which compares it with the
			// stored int keys through IComparable. Int32 throws ArgumentException when compared
			// with a non-int, so pass an int here, not a long.
			return list.ContainsKey(key);
		}
		//*****************************************************************
		public void CopyTo(Array array, int arrayIndex) {
			list.CopyTo(array, arrayIndex);
		}
		//*****************************************************************
		public string GetByIndex(int index) {
			return (string) list.GetByIndex(index);
		}
		//*****************************************************************
		public int GetKey(int index) {
			// The cast relies on int keys, which holds for entries added through this class; a
			// list passed to the second constructor with other key types fails here with
			// InvalidCastException.
			return (int) list.GetKey(index);
		}
		//*****************************************************************
		public System.Collections.IList GetKeyList() {
			return list.GetKeyList();
		}
		//*****************************************************************
		public System.Collections.IList GetValueList() {
			return list.GetValueList();
		}
		//*****************************************************************
		public int IndexOfKey(int key) {
			// Binary search over the sorted keys that returns -1 when the key is absent.
			return list.IndexOfKey(key);
		}
		//*****************************************************************
		public int IndexOfValue(string value) {
			// Linear search comparing values with Equals that returns the first matching index, or
			// -1 if none matches.
			return list.IndexOfValue(value);
		}
		//*****************************************************************
		public void Remove(int key) {
			// Removing a key that is not present does nothing.
			list.Remove(key);
		}
		//*****************************************************************
		public void RemoveAt(int index) {
			// Indexes follow sorted key order, so removing one shifts each later entry down by
			// one.
			list.RemoveAt(index);
		}
		//*****************************************************************
		public void SetByIndex(int index, string value) {
			list.SetByIndex(index, value);
		}
		//*****************************************************************
		public void TrimToSize() {
			list.TrimToSize();
		}

		/// <summary>
		/// Maps a Windows LCID to a fixed property name, covering both the small neutral language
		/// IDs (1 to 101) and the larger specific ones. Any other value returns an empty string,
		/// which InvokeGetProperties treats as no property.
		/// </summary>
		private string GetPropertyNameForDelphiSupport(int lcid) {
			switch (lcid) {
				// For example, lcid 1 gives "Arabic" and lcid 1025 gives "ArabicSaudiArabia"; each
				// case returns at once, so there is no fall-through.
				case 1 :
					return "Arabic";
				case 1025:
					return "ArabicSaudiArabia";
				case 2049:
					return "ArabicIraq";
				case 3073:
					return "ArabicEgypt";
				case 4097:
					return "ArabicLibya";
				case 5121:
					return "ArabicAlgeria";
				case 6145:
					return "ArabicMorocco";
				case 7169:
					return "ArabicTunisia";
				case 8193:
					return "ArabicOman";
				case 9217:
					return "ArabicYemen";
				case 10241:
					return "ArabicSyria";
				case 11265:
					return "ArabicJordan";
				case 12289:
					return "ArabicLebanon";
				case 13313:
					return "ArabicKuwait";
				case 14337:
					return "ArabicUAE";
				case 15361:
					return "ArabicBahrain";
				case 16385:
					return "ArabicQatar";
				case 2 :
					return "Bulgarian";
				case 1026:
					return "BulgarianBulgaria";
				case 3 :
					return "Catalan";
				case 1027:
					return "CatalanCatalan";
				case 4 :
					return "ChineseSimplified";
				case 31748:
					return "ChineseTraditional";
				case 1028:
					return "ChineseTaiwan";
				case 2052:
					return "ChinesePeopleRepublicChina";
				case 3076:
					return "ChineseHongKongSAR";
				case 4100:
					return "ChineseSingapore";
				case 5124:
					return "ChineseMacauSAR";
				case 5 :
					return "Czech";
				case 1029:
					return "CzechCzechRepublic";
				case 6 :
					return "Danish";
				case 1030:
					return "DanishDenmark";
				case 7 :
					return "German";
				case 1031:
					return "GermanGermany";
				case 2055:
					return "GermanSwitzerland";
				case 3079:
					return "GermanAustria";
				case 4103:
					return "GermanLuxembourg";
				case 5127:
					return "GermanLiechtenstein";
				case 8 :
					return "Greek";
				case 1032:
					return "GreekGreece";
				case 9 :
					return "English";
				case 1033:
					return "EnglishUnitedStates";
				case 2057:
					return "EnglishUnitedKingdom";
				case 3081:
					return "EnglishAustralia";
				case 4105:
					return "EnglishCanada";
				case 5129:
					return "EnglishNewZealand";
				case 6153:
					return "EnglishIreland";
				case 7177:
					return "EnglishSouthAfrica";
				case 8201:
					return "EnglishJamaica";
				case 9225:
					return "EnglishCaribbean";
				case 10249:
					return "EnglishBelize";
				case 11273:
					return "EnglishTrinidadTobago";
				case 12297:
					return "EnglishZimbabwe";
				case 13321:
					return "EnglishRepublicPhilippines";
				case 10 :
					return "Spanish";
				case 2058:
					return "SpanishMexico";
				case 3082:
					return "SpanishSpain";
				case 4106:
					return "SpanishGuatemala";
				case 5130:
					return "SpanishCostaRica";
				case 6154:
					return "SpanishPanama";
				case 7178:
					return "SpanishDominicanRepublic";
				case 8202:
					return "SpanishVenezuela";
				case 9226:
					return "SpanishColombia";
				case 10250:
					return "SpanishPeru";
				case 11274:
					return "SpanishArgentina";
				case 12298:
					return "SpanishEcuador";
				case 13322:
					return "SpanishChile";
				case 14346:
					return "SpanishUruguay";
				case 15370:
					return "SpanishParaguay";
				case 16394:
					return "SpanishBolivia";
				case 17418:
					return "SpanishElSalvador";
				case 18442:
					return "SpanishHonduras";
				case 19466:
					return "SpanishNicaragua";
				case 20490:
					return "SpanishPuertoRico";
				case 11 :
					return "Finnish";
				case 1035:
					return "FinnishFinland";
				case 12 :
					return "French";
				case 1036:
					return "FrenchFrance";
				case 2060:
					return "FrenchBelgium";
				case 3084:
					return "FrenchCanada";
				case 4108:
					return "FrenchSwitzerland";
				case 5132:
					return "FrenchLuxembourg";
				case 6156:
					return "FrenchPrincipalityMonaco";
				case 13 :
					return "Hebrew";
				case 1037:
					return "HebrewIsrael";
				case 14 :
					return "Hungarian";
				case 1038:
					return "HungarianHungary";
				case 15 :
					return "Icelandic";
				case 1039:
					return "IcelandicIceland";
				case 16 :
					return "Italian";
				case 1040:
					return "ItalianItaly";
				case 2064:
					return "ItalianSwitzerland";
				case 17 :
					return "Japanese";
				case 1041:
					return "JapaneseJapan";
				case 18 :
					return "Korean";
				case 1042:
					return "KoreanKorea";
				case 19 :
					return "Dutch";
				case 1043:
					return "DutchNetherlands";
				case 2067:
					return "DutchBelgium";
				case 20 :
					return "Norwegian";
				case 1044:
					return "NorwegianBokmalNorway";
				case 2068:
					return "NorwegianNynorskNorway";
				case 21 :
					return "Polish";
				case 1045:
					return "PolishPoland";
				case 22 :
					return "Portuguese";
				case 1046:
					return "PortugueseBrazil";
				case 2070:
					return "PortuguesePortugal";
				case 24 :
					return "Romanian";
				case 1048:
					return "RomanianRomania";
				case 25 :
					return "Russian";
				case 1049:
					return "RussianRussia";
				case 26 :
					return "Croatian";
				case 1050:
					return "CroatianCroatia";
				case 2074:
					return "SerbianLatinSerbia";
				case 3098:
					return "SerbianCyrillicSerbia";
				case 27 :
					return "Slovak";
				case 1051:
					return "SlovakSlovakia";
				case 28 :
					return "Albanian";
				case 1052:
					return "AlbanianAlbania";
				case 29 :
					return "Swedish";
				case 1053:
					return "SwedishSweden";
				case 2077:
					return "SwedishFinland";
				case 30 :
					return "Thai";
				case 1054:
					return "ThaiThailand";
				case 31 :
					return "Turkish";
				case 1055:
					return "TurkishTurkey";
				case 32 :
					return "Urdu";
				case 1056:
					return "UrduIslamicRepublicPakistan";
				case 33 :
					return "Indonesian";
				case 1057:
					return "IndonesianIndonesia";
				case 34 :
					return "Ukrainian";
				case 1058:
					return "UkrainianUkraine";
				case 35 :
					return "Belarusian";
				case 1059:
					return "BelarusianBelarus";
				case 36 :
					return "Slovenian";
				case 1060:
					return "SlovenianSlovenia";
				case 37 :
					return "Estonian";
				case 1061:
					return "EstonianEstonia";
				case 38 :
					return "Latvian";
				case 1062:
					return "LatvianLatvia";
				case 39 :
					return "Lithuanian";
				case 1063:
					return "LithuanianLithuania";
				case 41 :
					return "Farsi";
				case 1065:
					return "FarsiIran";
				case 42 :
					return "Vietnamese";
				case 1066:
					return "VietnameseVietNam";
				case 43 :
					return "Armenian";
				case 1067:
					return "ArmenianArmenia";
				case 44 :
					return "Azeri";
				case 1068:
					return "AzeriLatinAzerbaijan";
				case 2092:
					return "AzeriCyrillicAzerbaijan";
				case 45 :
					return "Basque";
				case 1069:
					return "BasqueBasque";
				case 47 :
					return "FYROMacedonian";
				case 1071:
					return "FYROMacedonianFormerYugoslavRepublicMacedonia)";
				case 54 :
					return "Afrikaans";
				case 1078:
					return "AfrikaansSouthAfrica";
				case 55 :
					return "Georgian";
				case 1079:
					return "GeorgianGeorgia";
				case 56 :
					return "Faeroese";
				case 1080:
					return "FaroeseFaroeIslands";
				case 57 :
					return "Hindi";
				case 1081:
					return "HindiIndia";
				case 62 :
					return "Malay";
				case 1086:
					return "MalayMalaysia";
				case 2110:
					return "MalayBruneiDarussalam";
				case 63 :
					return "Kazakh";
				case 1087:
					return "KazakhKazakhstan";
				case 64 :
					return "Kyrgyz";
				case 1088:
					return "KyrgyzKyrgyzstan";
				case 65 :
					return "Swahili";
				case 1089:
					return "SwahiliKenya";
				case 67 :
					return "Uzbek";
				case 1091:
					return "UzbekLatinUzbekistan";
				case 2115:
					return "UzbekCyrillicUzbekistan";
				case 68 :
					return "Tatar";
				case 1092:
					return "TatarRussia";
				case 70 :
					return "Punjabi";
				case 1094:
					return "PunjabiIndia";
				case 71 :
					return "Gujarati";
				case 1095:
					return "GujaratiIndia";
				case 73 :
					return "Tamil";
				case 1097:
					return "TamilIndia";
				case 74 :
					return "Telugu";
				case 1098:
					return "TeluguIndia";
				case 75 :
					return "Kannada";
				case 1099:
					return "KannadaIndia";
				case 78 :
					return "Marathi";
				case 1102:
					return "MarathiIndia";
				case 79 :
					return "Sanskrit";
				case 1103:
					return "SanskritIndia";
				case 80 :
					return "Mongolian";
				case 1104:
					return "MongolianMongolia";
				case 86 :
					return "Galician";
				case 1110:
					return "GalicianGalician";
				case 87 :
					return "Konkani";
				case 1111:
					return "KonkaniIndia";
				case 90 :
					return "Syriac";
				case 1114:
					return "SyriacSyria";
				case 101 :
					return "Divehi";
				case 1125:
					return "DivehiMaldives";
				// Returns an empty string rather than null because the caller compares the result
				// with string.Empty.
				default:
					return "";
			}
		}
	}
}
