/*
 * Supplies one editable property-grid row per language for a OBDELIXLocalizedList, reading and
 * writing list entries keyed by Windows LCID. Each descriptor holds a culture, used only for the
 * row's caption and description, and a name, which GetValue, SetValue and ResetValue turn into an
 * LCID through GetLCIDForDelphiSupport before indexing the list. That lookup has two steps: a
 * shared static Hashtable maps the name to a sequential index, and a switch maps that index to the
 * LCID. A name outside the table yields -1, and the accessors then leave the list alone. The table
 * is built on the first lookup by any instance and then reused by all of them.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;

namespace ObroVik.SmartTag
{
	/// <summary>
	/// Property-grid entry for one language of a OBDELIXLocalizedList. The text shown comes from
	/// the culture, while the list slot is chosen by turning the descriptor's Name into a Windows
	/// LCID. Every read and write goes through that lookup, so a Name missing from the table makes
	/// the row read as "" and ignore edits.
	/// </summary>
	internal class OBDELIXGlobalizedPropertyDescriptor : System.ComponentModel.PropertyDescriptor
	{
		/// <summary>
		/// Source of DisplayName and Description only; it is never consulted when picking the list
		/// slot, so a culture that disagrees with name shows one language while editing another
		/// language's entry.
		/// </summary>
		private System.Globalization.CultureInfo culture;
		/// <summary>
		/// Key looked up in langcodes with the Hashtable's default string equality, which is exact
		/// and case-sensitive, so "english" or "English " finds nothing and the row reads "".
		/// </summary>
		private string name;
		/// <summary>
		/// Null until the first GetLCIDForDelphiSupport call from any instance fills it; every
		/// descriptor shares it afterwards.
		/// </summary>
		private static Hashtable langcodes;

		/// <summary>
		/// One row per language: culture gives the caption, name the list slot.
		/// </summary>
		public OBDELIXGlobalizedPropertyDescriptor(CultureInfo culture, string name) : base(name, null)
		{
			// Culture is not checked here; a null culture only surfaces later, when DisplayName or
			// Description dereference it.
			this.culture = culture;
			this.name = name;
		}

		/// <summary>
		/// Always true, so the grid offers Reset on every row; ResetValue below clears the entry to
		/// "" rather than restoring an earlier value.
		/// </summary>
		public override bool CanResetValue(object component)
		{
			return true;
		}

		/// <summary>
		/// Declares which object type the descriptor applies to; GetValue, SetValue and ResetValue
		/// still test the type themselves and ignore any other object.
		/// </summary>
		public override System.Type ComponentType
		{
			get
			{
				return typeof(OBDELIXLocalizedList);
			}
		}

		public override string DisplayName
		{
			get
			{
				// The caption comes from the culture's display name, not from name.
				return culture.DisplayName;
			}
		}

		public override string Description
		{
			get
			{
				// For a culture named "en-US" with LCID 1033 this gives "en-US (LCID=1033)"; the
				// LCID shown is the culture's own, which need not be the slot that name selects.
				return culture.ToString() + " (LCID=" + culture.LCID.ToString() + ")";
			}
		}

		/// <summary>
		/// Returns the list's text for this language. A component that is not a
		/// OBDELIXLocalizedList, an unknown Name, or any exception thrown by the lookup or the
		/// indexer all give "".
		/// </summary>
		public override object GetValue(object component)
		{
			try
			{
				// The is-test is false for null, so a null component goes straight to the final
				// return of "".
				if (component is OBDELIXLocalizedList)
				{
					// After the is-test this cast cannot yield null; the pair only narrows the
					// type.
					OBDELIXLocalizedList list = component as OBDELIXLocalizedList;
					// The lookup runs on every call; once the table exists it costs one hashtable
					// probe plus a switch.
					int LID = GetLCIDForDelphiSupport(this.Name);
					// Every LCID the switch returns is positive and a miss is -1, so this is the
					// success test.
					if (LID > -1)
					{
						// Whatever the list's indexer returns is passed back unchanged; an
						// exception from it falls into the empty catch and becomes "".
						return list[LID];
					}
				}
			}
			catch
			{
			}
			// Reached for a non-list component, an unknown name, or any swallowed exception; for
			// an unknown name the row shows "" and edits to it are dropped as well.
			return "";
		}

		public override bool IsReadOnly
		{
			get
			{
				// Always editable; SetValue does the work and silently drops edits it cannot
				// apply.
				return false;
			}
		}

		public override string Name
		{
			get
			{
				// Returns the string given to the base constructor; it doubles as the lookup key,
				// so changing it changes which list slot the row reads and writes.
				return name;
			}
		}

		public override System.Type PropertyType
		{
			get
			{
				// Declaring string lets the grid use its plain text editor, and SetValue relies on
				// it when casting value to string.
				return typeof(String);
			}
		}

		/// <summary>
		/// Writes "" into the slot rather than removing it; unknown names and non-list components
		/// are left untouched, and any exception from the lookup or the indexer is dropped without
		/// notice.
		/// </summary>
		public override void ResetValue(object component)
		{
			try
			{
				if (component is OBDELIXLocalizedList)
				{
					OBDELIXLocalizedList list = component as OBDELIXLocalizedList;
					int LID = GetLCIDForDelphiSupport(this.Name);
					if (LID > -1)
					{
						list[LID] = "";
					}
				}
			}
			catch
			{
			}
		}

		public override bool ShouldSerializeValue(object component)
		{
			// Returning false reports that nothing needs persisting through this descriptor,
			// whatever text the slot holds.
			return false;
		}

		/// <summary>
		/// Follows the same path as GetValue but stores instead of reading; a value that is neither
		/// a string nor null makes the cast throw, the catch swallows it, and the edit is lost with
		/// no error shown.
		/// </summary>
		public override void SetValue(object component, object value)
		{
			try
			{
				if (component is OBDELIXLocalizedList)
				{
					OBDELIXLocalizedList list = component as OBDELIXLocalizedList;
					int LID = GetLCIDForDelphiSupport(this.Name);
					if (LID > -1)
					{
						// A null value passes the cast and is stored as null, unlike ResetValue,
						// which stores "".
						list[LID] = (string)value;
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Maps a language name to its Windows LCID, or -1 when the name is null or not in the
		/// table. Example: "EnglishUnitedKingdom" finds index 42 in the hashtable, case 42 returns
		/// 2057, and the caller indexes the list with 2057.
		/// </summary>
		private int GetLCIDForDelphiSupport(string name)
		{
			// Only the first call builds the table; later calls see a non-null reference and go
			// straight to the lookup.
			if (langcodes == null) 
			{
				// 201 names (indexes 0 through 200) go in; capacity 404 at load factor 0.5 gives
				// enough buckets that the table does not need to grow while it is being filled.
				Hashtable LangCodesTemp = new Hashtable(404, (float)0.5);
				// Add throws on a repeated key, so each name may appear only once; if it threw,
				// langcodes would stay null, the caller's catch would hide the error, and the
				// build would be retried on every call.
				LangCodesTemp.Add("Arabic", 0);
				LangCodesTemp.Add("ArabicSaudiArabia", 1);
				LangCodesTemp.Add("ArabicIraq", 2);
				LangCodesTemp.Add("ArabicEgypt", 3);
				LangCodesTemp.Add("ArabicLibya", 4);
				LangCodesTemp.Add("ArabicAlgeria", 5);
				LangCodesTemp.Add("ArabicMorocco", 6);
				LangCodesTemp.Add("ArabicTunisia", 7);
				LangCodesTemp.Add("ArabicOman", 8);
				LangCodesTemp.Add("ArabicYemen", 9);
				LangCodesTemp.Add("ArabicSyria", 10);
				LangCodesTemp.Add("ArabicJordan", 11);
				LangCodesTemp.Add("ArabicLebanon", 12);
				LangCodesTemp.Add("ArabicKuwait", 13);
				LangCodesTemp.Add("ArabicUAE", 14);
				LangCodesTemp.Add("ArabicBahrain", 15);
				LangCodesTemp.Add("ArabicQatar", 16);
				LangCodesTemp.Add("Bulgarian", 17);
				LangCodesTemp.Add("BulgarianBulgaria", 18);
				LangCodesTemp.Add("Catalan", 19);
				LangCodesTemp.Add("CatalanCatalan", 20);
				LangCodesTemp.Add("ChineseSimplified", 21);
				LangCodesTemp.Add("ChineseTaiwan", 22);
				LangCodesTemp.Add("ChinesePeopleRepublicChina", 23);
				LangCodesTemp.Add("ChineseHongKongSAR", 24);
				LangCodesTemp.Add("ChineseSingapore", 25);
				LangCodesTemp.Add("ChineseMacauSAR", 26);
				LangCodesTemp.Add("ChineseTraditional", 27);
				LangCodesTemp.Add("Czech", 28);
				LangCodesTemp.Add("CzechCzechRepublic", 29);
				LangCodesTemp.Add("Danish", 30);
				LangCodesTemp.Add("DanishDenmark", 31);
				LangCodesTemp.Add("German", 32);
				LangCodesTemp.Add("GermanGermany", 33);
				LangCodesTemp.Add("GermanSwitzerland", 34);
				LangCodesTemp.Add("GermanAustria", 35);
				LangCodesTemp.Add("GermanLuxembourg", 36);
				LangCodesTemp.Add("GermanLiechtenstein", 37);
				LangCodesTemp.Add("Greek", 38);
				LangCodesTemp.Add("GreekGreece", 39);
				LangCodesTemp.Add("English", 40);
				LangCodesTemp.Add("EnglishUnitedStates", 41);
				LangCodesTemp.Add("EnglishUnitedKingdom", 42);
				LangCodesTemp.Add("EnglishAustralia", 43);
				LangCodesTemp.Add("EnglishCanada", 44);
				LangCodesTemp.Add("EnglishNewZealand", 45);
				LangCodesTemp.Add("EnglishIreland", 46);
				LangCodesTemp.Add("EnglishSouthAfrica", 47);
				LangCodesTemp.Add("EnglishJamaica", 48);
				LangCodesTemp.Add("EnglishCaribbean", 49);
				LangCodesTemp.Add("EnglishBelize", 50);
				LangCodesTemp.Add("EnglishTrinidadTobago", 51);
				LangCodesTemp.Add("EnglishZimbabwe", 52);
				LangCodesTemp.Add("EnglishRepublicPhilippines", 53);
				LangCodesTemp.Add("Spanish", 54);
				LangCodesTemp.Add("SpanishMexico", 55);
				LangCodesTemp.Add("SpanishSpain", 56);
				LangCodesTemp.Add("SpanishGuatemala", 57);
				LangCodesTemp.Add("SpanishCostaRica", 58);
				LangCodesTemp.Add("SpanishPanama", 59);
				LangCodesTemp.Add("SpanishDominicanRepublic", 60);
				LangCodesTemp.Add("SpanishVenezuela", 61);
				LangCodesTemp.Add("SpanishColombia", 62);
				LangCodesTemp.Add("SpanishPeru", 63);
				LangCodesTemp.Add("SpanishArgentina", 64);
				LangCodesTemp.Add("SpanishEcuador", 65);
				LangCodesTemp.Add("SpanishChile", 66);
				LangCodesTemp.Add("SpanishUruguay", 67);
				LangCodesTemp.Add("SpanishParaguay", 68);
				LangCodesTemp.Add("SpanishBolivia", 69);
				LangCodesTemp.Add("SpanishElSalvador", 70);
				LangCodesTemp.Add("SpanishHonduras", 71);
				LangCodesTemp.Add("SpanishNicaragua", 72);
				LangCodesTemp.Add("SpanishPuertoRico", 73);
				LangCodesTemp.Add("Finnish", 74);
				LangCodesTemp.Add("FinnishFinland", 75);
				LangCodesTemp.Add("French", 76);
				LangCodesTemp.Add("FrenchFrance", 77);
				LangCodesTemp.Add("FrenchBelgium", 78);
				LangCodesTemp.Add("FrenchCanada", 79);
				LangCodesTemp.Add("FrenchSwitzerland", 80);
				LangCodesTemp.Add("FrenchLuxembourg", 81);
				LangCodesTemp.Add("FrenchPrincipalityMonaco", 82);
				LangCodesTemp.Add("Hebrew", 83);
				LangCodesTemp.Add("HebrewIsrael", 84);
				LangCodesTemp.Add("Hungarian", 85);
				LangCodesTemp.Add("HungarianHungary", 86);
				LangCodesTemp.Add("Icelandic", 87);
				LangCodesTemp.Add("IcelandicIceland", 88);
				LangCodesTemp.Add("Italian", 89);
				LangCodesTemp.Add("ItalianItaly", 90);
				LangCodesTemp.Add("ItalianSwitzerland", 91);
				LangCodesTemp.Add("Japanese", 92);
				LangCodesTemp.Add("JapaneseJapan", 93);
				LangCodesTemp.Add("Korean", 94);
				LangCodesTemp.Add("KoreanKorea", 95);
				LangCodesTemp.Add("Dutch", 96);
				LangCodesTemp.Add("DutchNetherlands", 97);
				LangCodesTemp.Add("DutchBelgium", 98);
				LangCodesTemp.Add("Norwegian", 99);
				LangCodesTemp.Add("NorwegianBokmalNorway", 100);
				LangCodesTemp.Add("NorwegianNynorskNorway", 101);
				LangCodesTemp.Add("Polish", 102);
				LangCodesTemp.Add("PolishPoland", 103);
				LangCodesTemp.Add("Portuguese", 104);
				LangCodesTemp.Add("PortugueseBrazil", 105);
				LangCodesTemp.Add("PortuguesePortugal", 106);
				LangCodesTemp.Add("Romanian", 107);
				LangCodesTemp.Add("RomanianRomania", 108);
				LangCodesTemp.Add("Russian", 109);
				LangCodesTemp.Add("RussianRussia", 110);
				LangCodesTemp.Add("Croatian", 111);
				LangCodesTemp.Add("CroatianCroatia", 112);
				LangCodesTemp.Add("SerbianLatinSerbia", 113);
				LangCodesTemp.Add("SerbianCyrillicSerbia", 114);
				LangCodesTemp.Add("Slovak", 115);
				LangCodesTemp.Add("SlovakSlovakia", 116);
				LangCodesTemp.Add("Albanian", 117);
				LangCodesTemp.Add("AlbanianAlbania", 118);
				LangCodesTemp.Add("Swedish", 119);
				LangCodesTemp.Add("SwedishSweden", 120);
				LangCodesTemp.Add("SwedishFinland", 121);
				LangCodesTemp.Add("Thai", 122);
				LangCodesTemp.Add("ThaiThailand", 123);
				LangCodesTemp.Add("Turkish", 124);
				LangCodesTemp.Add("TurkishTurkey", 125);
				LangCodesTemp.Add("Urdu", 126);
				LangCodesTemp.Add("UrduIslamicRepublicofPakistan", 127);
				LangCodesTemp.Add("Indonesian", 128);
				LangCodesTemp.Add("IndonesianIndonesia", 129);
				LangCodesTemp.Add("Ukrainian", 130);
				LangCodesTemp.Add("UkrainianUkraine", 131);
				LangCodesTemp.Add("Belarusian", 132);
				LangCodesTemp.Add("BelarusianBelarus", 133);
				LangCodesTemp.Add("Slovenian", 134);
				LangCodesTemp.Add("SlovenianSlovenia", 135);
				LangCodesTemp.Add("Estonian", 136);
				LangCodesTemp.Add("EstonianEstonia", 137);
				LangCodesTemp.Add("Latvian", 138);
				LangCodesTemp.Add("LatvianLatvia", 139);
				LangCodesTemp.Add("Lithuanian", 140);
				LangCodesTemp.Add("LithuanianLithuania", 141);
				LangCodesTemp.Add("Farsi", 142);
				LangCodesTemp.Add("FarsiIran", 143);
				LangCodesTemp.Add("Vietnamese", 144);
				LangCodesTemp.Add("VietnameseVietNam", 145);
				LangCodesTemp.Add("Armenian", 146);
				LangCodesTemp.Add("ArmenianArmenia", 147);
				LangCodesTemp.Add("Azeri", 148);
				LangCodesTemp.Add("AzeriLatinAzerbaijan", 149);
				LangCodesTemp.Add("AzeriCyrillicAzerbaijan", 150);
				LangCodesTemp.Add("Basque", 151);
				LangCodesTemp.Add("BasqueBasque", 152);
				LangCodesTemp.Add("FYROMacedonian", 153);
				LangCodesTemp.Add("FYROMacedonianFormerYugoslavRepublicMacedonia", 154);
				LangCodesTemp.Add("Afrikaans", 155);
				LangCodesTemp.Add("AfrikaansSouthAfrica", 156);
				LangCodesTemp.Add("Georgian", 157);
				LangCodesTemp.Add("GeorgianGeorgia", 158);
				LangCodesTemp.Add("Faeroese", 159);
				LangCodesTemp.Add("FaroeseFaroeIslands", 160);
				LangCodesTemp.Add("Hindi", 161);
				LangCodesTemp.Add("HindiIndia", 162);
				LangCodesTemp.Add("Malay", 163);
				LangCodesTemp.Add("MalayMalaysia", 164);
				LangCodesTemp.Add("MalayBruneiDarussalam", 165);
				LangCodesTemp.Add("Kazakh", 166);
				LangCodesTemp.Add("KazakhKazakhstan", 167);
				LangCodesTemp.Add("Kyrgyz", 168);
				LangCodesTemp.Add("KyrgyzKyrgyzstan", 169);
				LangCodesTemp.Add("Swahili", 170);
				LangCodesTemp.Add("SwahiliKenya", 171);
				LangCodesTemp.Add("Uzbek", 172);
				LangCodesTemp.Add("UzbekLatinUzbekistan", 173);
				LangCodesTemp.Add("UzbekCyrillicUzbekistan", 174);
				LangCodesTemp.Add("Tatar", 175);
				LangCodesTemp.Add("TatarRussia", 176);
				LangCodesTemp.Add("Punjabi", 177);
				LangCodesTemp.Add("PunjabiIndia", 178);
				LangCodesTemp.Add("Gujarati", 179);
				LangCodesTemp.Add("GujaratiIndia", 180);
				LangCodesTemp.Add("Tamil", 181);
				LangCodesTemp.Add("TamilIndia", 182);
				LangCodesTemp.Add("Telugu", 183);
				LangCodesTemp.Add("TeluguIndia", 184);
				LangCodesTemp.Add("Kannada", 185);
				LangCodesTemp.Add("KannadaIndia", 186);
				LangCodesTemp.Add("Marathi", 187);
				LangCodesTemp.Add("MarathiIndia", 188);
				LangCodesTemp.Add("Sanskrit", 189);
				LangCodesTemp.Add("SanskritIndia", 190);
				LangCodesTemp.Add("Mongolian", 191);
				LangCodesTemp.Add("MongolianMongolia", 192);
				LangCodesTemp.Add("Galician", 193);
				LangCodesTemp.Add("GalicianGalician", 194);
				LangCodesTemp.Add("Konkani", 195);
				LangCodesTemp.Add("KonkaniIndia", 196);
				LangCodesTemp.Add("Syriac", 197);
				LangCodesTemp.Add("SyriacSyria", 198);
				LangCodesTemp.Add("Divehi", 199);
				LangCodesTemp.Add("DivehiMaldives", 200);

				// Assigned only after all 201 entries are in, so a non-null langcodes always holds
				// the full table.
				langcodes = LangCodesTemp;
			}
			object nameObj = name;
			object switchVal = nameObj; //a convertible type [string]
			if (nameObj != null) //if not, there is no match
			{
				// The Hashtable indexer returns null for a missing key instead of throwing, which
				// the next test relies on; the earlier null check matters because a null key would
				// throw.
				switchVal = langcodes[switchVal];
				// Stored values are boxed ints, so the unboxing cast below succeeds for any found
				// key.
				if (switchVal != null)
				switch ((int) switchVal)
				{
					// Bare language names return the primary language number alone, and regional
					// names add a multiple of 1024 to it: ArabicSaudiArabia gives 1 + 1024 = 1025,
					// and ArabicIraq gives 1 + 2×1024 = 2049.
					case 0: //Arabic
						return 1;
					case 1: //ArabicSaudiArabia
						return 1025;
					case 2: //ArabicIraq
						return 2049;
					case 3: //ArabicEgypt
						return 3073;
					case 4: //ArabicLibya
						return 4097;
					case 5: //ArabicAlgeria
						return 5121;
					case 6: //ArabicMorocco
						return 6145;
					case 7: //ArabicTunisia
						return 7169;
					case 8: //ArabicOman
						return 8193;
					case 9: //ArabicYemen
						return 9217;
					case 10: //ArabicSyria
						return 10241;
					case 11: //ArabicJordan
						return 11265;
					case 12: //ArabicLebanon
						return 12289;
					case 13: //ArabicKuwait
						return 13313;
					case 14: //ArabicUAE
						return 14337;
					case 15: //ArabicBahrain
						return 15361;
					case 16: //ArabicQatar
						return 16385;
					case 17: //Bulgarian
						return 2;
					case 18: //BulgarianBulgaria
						return 1026;
					case 19: //Catalan
						return 3;
					case 20: //CatalanCatalan
						return 1027;
					// ChineseSimplified returns the bare 4, and ChineseTraditional in case 27
					// returns 31748, which is 31×1024 + 4 and so shares the same low part.
					case 21: //ChineseSimplified
						return 4;
					case 22: //ChineseTaiwan
						return 1028;
					case 23: //ChinesePeopleRepublicChina
						return 2052;
					case 24: //ChineseHongKongSAR
						return 3076;
					case 25: //ChineseSingapore
						return 4100;
					case 26: //ChineseMacauSAR
						return 5124;
					case 27: //ChineseTraditional
						return 31748;
					case 28: //Czech
						return 5;
					case 29: //CzechCzechRepublic
						return 1029;
					case 30: //Danish
						return 6;
					case 31: //DanishDenmark
						return 1030;
					case 32: //German
						return 7;
					case 33: //GermanGermany
						return 1031;
					case 34: //GermanSwitzerland
						return 2055;
					case 35: //GermanAustria
						return 3079;
					case 36: //GermanLuxembourg
						return 4103;
					case 37: //GermanLiechtenstein
						return 5127;
					case 38: //Greek
						return 8;
					case 39: //GreekGreece
						return 1032;
					case 40: //English
						return 9;
					case 41: //EnglishUnitedStates
						return 1033;
					case 42: //EnglishUnitedKingdom
						return 2057;
					case 43: //EnglishAustralia
						return 3081;
					case 44: //EnglishCanada
						return 4105;
					case 45: //EnglishNewZealand
						return 5129;
					case 46: //EnglishIreland
						return 6153;
					case 47: //EnglishSouthAfrica
						return 7177;
					case 48: //EnglishJamaica
						return 8201;
					case 49: //EnglishCaribbean
						return 9225;
					case 50: //EnglishBelize
						return 10249;
					case 51: //EnglishTrinidadTobago
						return 11273;
					case 52: //EnglishZimbabwe
						return 12297;
					case 53: //EnglishRepublicPhilippines
						return 13321;
					case 54: //Spanish
						return 10;
					case 55: //SpanishMexico
						return 2058;
					case 56: //SpanishSpain
						return 3082;
					case 57: //SpanishGuatemala
						return 4106;
					case 58: //SpanishCostaRica
						return 5130;
					case 59: //SpanishPanama
						return 6154;
					case 60: //SpanishDominicanRepublic
						return 7178;
					case 61: //SpanishVenezuela
						return 8202;
					case 62: //SpanishColombia
						return 9226;
					case 63: //SpanishPeru
						return 10250;
					case 64: //SpanishArgentina
						return 11274;
					case 65: //SpanishEcuador
						return 12298;
					case 66: //SpanishChile
						return 13322;
					case 67: //SpanishUruguay
						return 14346;
					case 68: //SpanishParaguay
						return 15370;
					case 69: //SpanishBolivia
						return 16394;
					case 70: //SpanishElSalvador
						return 17418;
					case 71: //SpanishHonduras
						return 18442;
					case 72: //SpanishNicaragua
						return 19466;
					case 73: //SpanishPuertoRico
						return 20490;
					case 74: //Finnish
						return 11;
					case 75: //FinnishFinland
						return 1035;
					case 76: //French
						return 12;
					case 77: //FrenchFrance
						return 1036;
					case 78: //FrenchBelgium
						return 2060;
					case 79: //FrenchCanada
						return 3084;
					case 80: //FrenchSwitzerland
						return 4108;
					case 81: //FrenchLuxembourg
						return 5132;
					case 82: //FrenchPrincipalityMonaco
						return 6156;
					case 83: //Hebrew
						return 13;
					case 84: //HebrewIsrael
						return 1037;
					case 85: //Hungarian
						return 14;
					case 86: //HungarianHungary
						return 1038;
					case 87: //Icelandic
						return 15;
					case 88: //IcelandicIceland
						return 1039;
					case 89: //Italian
						return 16;
					case 90: //ItalianItaly
						return 1040;
					case 91: //ItalianSwitzerland
						return 2064;
					case 92: //Japanese
						return 17;
					case 93: //JapaneseJapan
						return 1041;
					case 94: //Korean
						return 18;
					case 95: //KoreanKorea
						return 1042;
					case 96: //Dutch
						return 19;
					case 97: //DutchNetherlands
						return 1043;
					case 98: //DutchBelgium
						return 2067;
					// The two regional forms in cases 100 and 101 build on this 20: 1044 = 20 +
					// 1024 and 2068 = 20 + 2×1024.
					case 99: //Norwegian
						return 20;
					case 100: //NorwegianBokmalNorway
						return 1044;
					case 101: //NorwegianNynorskNorway
						return 2068;
					case 102: //Polish
						return 21;
					case 103: //PolishPoland
						return 1045;
					case 104: //Portuguese
						return 22;
					case 105: //PortugueseBrazil
						return 1046;
					case 106: //PortuguesePortugal
						return 2070;
					case 107: //Romanian
						return 24;
					case 108: //RomanianRomania
						return 1048;
					case 109: //Russian
						return 25;
					case 110: //RussianRussia
						return 1049;
					case 111: //Croatian
						return 26;
					case 112: //CroatianCroatia
						return 1050;
					// There is no bare Serbian key; 2074 here is 26 + 2×1024, the same low part as
					// Croatian's 26 in case 111, and 3098 in case 114 is 26 + 3×1024.
					case 113: //SerbianLatinSerbia
						return 2074;
					case 114: //SerbianCyrillicSerbia
						return 3098;
					case 115: //Slovak
						return 27;
					case 116: //SlovakSlovakia
						return 1051;
					case 117: //Albanian
						return 28;
					case 118: //AlbanianAlbania
						return 1052;
					case 119: //Swedish
						return 29;
					case 120: //SwedishSweden
						return 1053;
					case 121: //SwedishFinland
						return 2077;
					case 122: //Thai
						return 30;
					case 123: //ThaiThailand
						return 1054;
					case 124: //Turkish
						return 31;
					case 125: //TurkishTurkey
						return 1055;
					case 126: //Urdu
						return 32;
					case 127: //UrduIslamicRepublicofPakistan
						return 1056;
					case 128: //Indonesian
						return 33;
					case 129: //IndonesianIndonesia
						return 1057;
					case 130: //Ukrainian
						return 34;
					case 131: //UkrainianUkraine
						return 1058;
					case 132: //Belarusian
						return 35;
					case 133: //BelarusianBelarus
						return 1059;
					case 134: //Slovenian
						return 36;
					case 135: //SlovenianSlovenia
						return 1060;
					case 136: //Estonian
						return 37;
					case 137: //EstonianEstonia
						return 1061;
					case 138: //Latvian
						return 38;
					case 139: //LatvianLatvia
						return 1062;
					case 140: //Lithuanian
						return 39;
					case 141: //LithuanianLithuania
						return 1063;
					case 142: //Farsi
						return 41;
					case 143: //FarsiIran
						return 1065;
					case 144: //Vietnamese
						return 42;
					case 145: //VietnameseVietNam
						return 1066;
					case 146: //Armenian
						return 43;
					case 147: //ArmenianArmenia
						return 1067;
					case 148: //Azeri
						return 44;
					case 149: //AzeriLatinAzerbaijan
						return 1068;
					case 150: //AzeriCyrillicAzerbaijan
						return 2092;
					case 151: //Basque
						return 45;
					case 152: //BasqueBasque
						return 1069;
					case 153: //FYROMacedonian
						return 47;
					case 154: //FYROMacedonianFormerYugoslavRepublicMacedonia
						return 1071;
					case 155: //Afrikaans
						return 54;
					case 156: //AfrikaansSouthAfrica
						return 1078;
					case 157: //Georgian
						return 55;
					case 158: //GeorgianGeorgia
						return 1079;
					case 159: //Faeroese
						return 56;
					case 160: //FaroeseFaroeIslands
						return 1080;
					case 161: //Hindi
						return 57;
					case 162: //HindiIndia
						return 1081;
					// The regional Malay entries follow the same rule: 1086 = 62 + 1024 and 2110 =
					// 62 + 2×1024.
					case 163: //Malay
						return 62;
					case 164: //MalayMalaysia
						return 1086;
					case 165: //MalayBruneiDarussalam
						return 2110;
					case 166: //Kazakh
						return 63;
					case 167: //KazakhKazakhstan
						return 1087;
					case 168: //Kyrgyz
						return 64;
					case 169: //KyrgyzKyrgyzstan
						return 1088;
					case 170: //Swahili
						return 65;
					case 171: //SwahiliKenya
						return 1089;
					case 172: //Uzbek
						return 67;
					case 173: //UzbekLatinUzbekistan
						return 1091;
					case 174: //UzbekCyrillicUzbekistan
						return 2115;
					case 175: //Tatar
						return 68;
					case 176: //TatarRussia
						return 1092;
					case 177: //Punjabi
						return 70;
					case 178: //PunjabiIndia
						return 1094;
					case 179: //Gujarati
						return 71;
					case 180: //GujaratiIndia
						return 1095;
					case 181: //Tamil
						return 73;
					case 182: //TamilIndia
						return 1097;
					case 183: //Telugu
						return 74;
					case 184: //TeluguIndia
						return 1098;
					case 185: //Kannada
						return 75;
					case 186: //KannadaIndia
						return 1099;
					case 187: //Marathi
						return 78;
					case 188: //MarathiIndia
						return 1102;
					case 189: //Sanskrit
						return 79;
					case 190: //SanskritIndia
						return 1103;
					case 191: //Mongolian
						return 80;
					case 192: //MongolianMongolia
						return 1104;
					case 193: //Galician
						return 86;
					case 194: //GalicianGalician
						return 1110;
					case 195: //Konkani
						return 87;
					case 196: //KonkaniIndia
						return 1111;
					case 197: //Syriac
						return 90;
					case 198: //SyriacSyria
						return 1114;
					// Divehi, index 200, is the last key added, so this is the highest case; every
					// label from 0 to 200 returns, so no found key falls through the switch.
					case 199: //Divehi
						return 101;
					case 200: //DivehiMaldives
						return 1125;
				}
			}
			// Reached for a null name, a name missing from the table, or an index without a case
			// label; every caller tests for -1 before touching the list.
			return -1;
		}
	}
}
