/*
 * Converts the add-in load-behavior flags to a ';'-separated list of four names and parses such a
 * list back; zero shows as "Disconnected".
 */
using System;
using System.ComponentModel;
using System.Globalization;
using ObroVik.MSO;

namespace ObroVik.Design
{
  /// <summary>
  /// Converts the add-in load behavior to and from a string.
  /// </summary>
  [System.Runtime.InteropServices.ComVisible(false)]
	public class OBDELIXLoadBehaviorConvertor : TypeConverter
	{
		/// <summary>
		/// Reports true for any destination type; only string is built here, and other targets go
		/// to the base class.
		/// </summary>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType)
		{
			return true;
		}
		
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				// The text comes from the value argument; the context is not needed.
				int loadBehavior = Convert.ToInt32(value);
				// Each flag counts only when all of its bits are present in loadBehavior; a null
				// value converts to 0.
				bool Connected = (loadBehavior & (int)OBDELIXLoadBehavior.lbConnected) == (int)OBDELIXLoadBehavior.lbConnected;
				bool LoadAtStartUp = (loadBehavior & (int)OBDELIXLoadBehavior.lbLoadAtStartup) == (int)OBDELIXLoadBehavior.lbLoadAtStartup;
				bool LoadOnDemand = (loadBehavior & (int)OBDELIXLoadBehavior.lbLoadOnDemand) == (int)OBDELIXLoadBehavior.lbLoadOnDemand;
				bool ConnectFirstTime = (loadBehavior & (int)OBDELIXLoadBehavior.lbConnectFirstTime) == (int)OBDELIXLoadBehavior.lbConnectFirstTime;
				// Names follow this fixed order, so Connected with LoadAtStartup gives
				// "Connected;LoadAtStartup;" before the trailing ';' is cut.
				string strLoadBehavior = (Connected ? "Connected;" : "") + (LoadAtStartUp ? "LoadAtStartup;" : "") + (LoadOnDemand ? "LoadOnDemand;" : "") + (ConnectFirstTime ? "ConnectFirstTime;" : "");
				// With no flag set the text is "Disconnected", which is not one of the four names
				// ConvertFrom checks.
				if (strLoadBehavior.Length > 0)
				{
					if (strLoadBehavior[strLoadBehavior.Length - 1] == ';')
						strLoadBehavior = strLoadBehavior.Remove(strLoadBehavior.Length - 1, 1);
				}
				else
					strLoadBehavior = "Disconnected";
				
				return strLoadBehavior;
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
		
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return true;
		}
		
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				OBDELIXLoadBehavior resValue = (OBDELIXLoadBehavior)0;
				string strValue = (string)value;
				// Splits on ';' and trims each token, so " LoadOnDemand ; Connected " reads the
				// same as "LoadOnDemand;Connected".
				string[] subStrings = strValue.Split(';');
				if (subStrings.Length > 0)
				{
					for (int i = 0; i < subStrings.Length; i++)
					{
						// Each token adds at most one flag, the first name it matches. Unmatched
						// tokens add nothing, and a repeated name leaves the set unchanged.
						if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "CONNECTED"))
							resValue |= OBDELIXLoadBehavior.lbConnected;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "LOADATSTARTUP"))
							resValue |= OBDELIXLoadBehavior.lbLoadAtStartup;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "LOADONDEMAND"))
							resValue |= OBDELIXLoadBehavior.lbLoadOnDemand;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "CONNECTFIRSTTIME"))
							resValue |= OBDELIXLoadBehavior.lbConnectFirstTime;
					}
				}
				// Returns an OBDELIXLoadBehavior that started from 0, so text with no matching
				// token gives 0.
				return resValue;
			}
			
			return base.ConvertFrom(context, culture, value);
		}
	}
}
