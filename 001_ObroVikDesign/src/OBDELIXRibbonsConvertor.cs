/*
 * Converts OBDELIXRibbons flags to and from text for a property grid. ConvertTo tests 24 named
 * flags one at a time in a fixed order and joins the name of each set flag with a trailing
 * semicolon. It then drops the last semicolon, or shows "(None)" when no name was added.
 * ConvertFrom splits the typed text at semicolons, trims each piece and compares it through
 * Globals.CompareOBDELIXStrings with the same 24 names written in upper case, ORing in the flag of
 * the name that matches. Both methods claim every type and pass non-string cases to the base
 * TypeConverter.
 */
using ObroVik.MSO;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;

namespace ObroVik.Design
{
    /// <summary>
    /// Shows an OBDELIXRibbons flag set in a property grid as a semicolon-separated list of flag names,
    /// and parses such a list back. Unnamed bits are neither shown nor kept.
    /// </summary>
    [ComVisible(false)]
    public class OBDELIXRibbonsConvertor : TypeConverter
    {
        /// <summary>
        /// Claims every destination type. The string case is built below, and all other types go to
        /// the base class.
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, System.Type sourceType)
        {
            return true;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destinationType)
        {
            // Only string output is built here. Any other destination type is left to the base
            // TypeConverter.
            if (destinationType == typeof(string))
            {
                // Reads the flags from the value argument, which may be the enum or an integer.
                int result = System.Convert.ToInt32(value);
                // Each term checks that all bits of one flag are set, so one value can add several
                // names. The order of the chain fixes the order of the text: with OutlookTask and
                // ExcelWorkbook set, the text is "OutlookTask;ExcelWorkbook;" whatever their bit
                // values are.
                string stringResult = ((result & (int)OBDELIXRibbons.OutlookMailRead) == (int)OBDELIXRibbons.OutlookMailRead ? "OutlookMailRead;" : "") +
                    ((result & (int)OBDELIXRibbons.OutlookMailCompose) == (int)OBDELIXRibbons.OutlookMailCompose ? "OutlookMailCompose;" : "") +
                    ((result & (int)OBDELIXRibbons.OutlookMeetingRequestRead) == (int)OBDELIXRibbons.OutlookMeetingRequestRead ? "OutlookMeetingRequestRead;" : "") +
                    ((result & (int)OBDELIXRibbons.OutlookMeetingRequestSend) == (int)OBDELIXRibbons.OutlookMeetingRequestSend ? "OutlookMeetingRequestSend;" : "") +
                    ((result & (int)OBDELIXRibbons.OutlookAppointment) == (int)OBDELIXRibbons.OutlookAppointment ? "OutlookAppointment;" : "") +
                    ((result & (int)OBDELIXRibbons.OutlookContact) == (int)OBDELIXRibbons.OutlookContact ? "OutlookContact;" : "") +
                    ((result & (int)OBDELIXRibbons.OutlookJournal) == (int)OBDELIXRibbons.OutlookJournal ? "OutlookJournal;" : "") +
                    ((result & (int)OBDELIXRibbons.OutlookTask) == (int)OBDELIXRibbons.OutlookTask ? "OutlookTask;" : "") +
                    ((result & (int)OBDELIXRibbons.OutlookDistributionList) == (int)OBDELIXRibbons.OutlookDistributionList ? "OutlookDistributionList;" : "") +
                    ((result & (int)OBDELIXRibbons.OutlookReport) == (int)OBDELIXRibbons.OutlookReport ? "OutlookReport;" : "") +
                    ((result & (int)OBDELIXRibbons.OutlookResend) == (int)OBDELIXRibbons.OutlookResend ? "OutlookResend;" : "") +
                    ((result & (int)OBDELIXRibbons.OutlookResponseRead) == (int)OBDELIXRibbons.OutlookResponseRead ? "OutlookResponseRead;" : "") +
                    ((result & (int)OBDELIXRibbons.OutlookResponseCompose) == (int)OBDELIXRibbons.OutlookResponseCompose ? "OutlookResponseCompose;" : "") +
                    ((result & (int)OBDELIXRibbons.OutlookResponseCounterPropose) == (int)OBDELIXRibbons.OutlookResponseCounterPropose ? "OutlookResponseCounterPropose;" : "") +
                    ((result & (int)OBDELIXRibbons.OutlookRSS) == (int)OBDELIXRibbons.OutlookRSS ? "OutlookRSS;" : "") +
                    ((result & (int)OBDELIXRibbons.OutlookPostRead) == (int)OBDELIXRibbons.OutlookPostRead ? "OutlookPostRead;" : "") +
                    ((result & (int)OBDELIXRibbons.OutlookPostCompose) == (int)OBDELIXRibbons.OutlookPostCompose ? "OutlookPostCompose;" : "") +
                    ((result & (int)OBDELIXRibbons.OutlookSharingRead) == (int)OBDELIXRibbons.OutlookSharingRead ? "OutlookSharingRead;" : "") +
                    ((result & (int)OBDELIXRibbons.OutlookSharingCompose) == (int)OBDELIXRibbons.OutlookSharingCompose ? "OutlookSharingCompose;" : "") +
                    ((result & (int)OBDELIXRibbons.OutlookExplorer) == (int)OBDELIXRibbons.OutlookExplorer ? "OutlookExplorer;" : "") +
                    ((result & (int)OBDELIXRibbons.ExcelWorkbook) == (int)OBDELIXRibbons.ExcelWorkbook ? "ExcelWorkbook;" : "") +
                    ((result & (int)OBDELIXRibbons.WordDocument) == (int)OBDELIXRibbons.WordDocument ? "WordDocument;" : "") +
                    ((result & (int)OBDELIXRibbons.AccessDatabase) == (int)OBDELIXRibbons.AccessDatabase ? "AccessDatabase;" : "") +
                    ((result & (int)OBDELIXRibbons.PowerPointPresentation) == (int)OBDELIXRibbons.PowerPointPresentation ? "PowerPointPresentation;" : "");
                // Empty means no listed flag is set, as for 0 or for a null value, which
                // Convert.ToInt32 reads as 0. The grid then shows "(None)".
                if (stringResult.Length > 0)
                {
                    // Every name added ends with ';', so the last character is always a semicolon
                    // here. Removing it leaves semicolons only between names.
                    if (stringResult[stringResult.Length - 1] == ';')
                        stringResult = stringResult.Remove(stringResult.Length - 1, 1);
                }
                else
                    stringResult = "(None)";
                // ConvertFrom splits at the same separator and tests the same 24 names, so this
                // text can be typed back into the grid.
                return stringResult;
            }
            else
                return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Claims every source type, but only strings are parsed here.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType)
        {
            return true;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Non-string values go to the base TypeConverter.
            if (value is string)
            {
                // Starts with no bits set. Pieces that match no name leave the result unchanged,
                // and text with no known name gives 0.
                OBDELIXRibbons result = 0;
                // The cast needs no null check, because the is-test above is false for null.
                string stringValue = (string)value;
                // Names are separated only at ';', so commas or spaces alone do not separate them.
                // For "OutlookTask; WordDocument" the pieces are "OutlookTask" and "
                // WordDocument", and the second is trimmed to "WordDocument" before it is
                // compared.
                string[] valueNames = stringValue.Split(new char[] { ';' });
                // Split returns at least one element, even for an empty string. The else-if chain
                // ORs in at most one flag per piece, and a name given twice sets the same bit
                // again with no further effect.
                if (valueNames.Length > 0)
                    for (int i = 0; i < valueNames.Length; i++)
                        if (Globals.CompareOBDELIXStrings(valueNames[i].Trim(), "OUTLOOKMAILREAD"))
                            result |= OBDELIXRibbons.OutlookMailRead;
                        else if (Globals.CompareOBDELIXStrings(valueNames[i].Trim(), "OUTLOOKMAILCOMPOSE"))
                            result |= OBDELIXRibbons.OutlookMailCompose;
                        else if (Globals.CompareOBDELIXStrings(valueNames[i].Trim(), "OUTLOOKMEETINGREQUESTREAD"))
                            result |= OBDELIXRibbons.OutlookMeetingRequestRead;
                        else if (Globals.CompareOBDELIXStrings(valueNames[i].Trim(), "OUTLOOKMEETINGREQUESTSEND"))
                            result |= OBDELIXRibbons.OutlookMeetingRequestSend;
                        else if (Globals.CompareOBDELIXStrings(valueNames[i].Trim(), "OUTLOOKAPPOINTMENT"))
                            result |= OBDELIXRibbons.OutlookAppointment;
                        else if (Globals.CompareOBDELIXStrings(valueNames[i].Trim(), "OUTLOOKCONTACT"))
                            result |= OBDELIXRibbons.OutlookContact;
                        else if (Globals.CompareOBDELIXStrings(valueNames[i].Trim(), "OUTLOOKJOURNAL"))
                            result |= OBDELIXRibbons.OutlookJournal;
                        else if (Globals.CompareOBDELIXStrings(valueNames[i].Trim(), "OUTLOOKTASK"))
                            result |= OBDELIXRibbons.OutlookTask;
                        else if (Globals.CompareOBDELIXStrings(valueNames[i].Trim(), "OUTLOOKDISTRIBUTIONLIST"))
                            result |= OBDELIXRibbons.OutlookDistributionList;
                        else if (Globals.CompareOBDELIXStrings(valueNames[i].Trim(), "OUTLOOKREPORT"))
                            result |= OBDELIXRibbons.OutlookReport;
                        else if (Globals.CompareOBDELIXStrings(valueNames[i].Trim(), "OUTLOOKRESEND"))
                            result |= OBDELIXRibbons.OutlookResend;
                        else if (Globals.CompareOBDELIXStrings(valueNames[i].Trim(), "OUTLOOKRESPONSEREAD"))
                            result |= OBDELIXRibbons.OutlookResponseRead;
                        else if (Globals.CompareOBDELIXStrings(valueNames[i].Trim(), "OUTLOOKRESPONSECOMPOSE"))
                            result |= OBDELIXRibbons.OutlookResponseCompose;
                        else if (Globals.CompareOBDELIXStrings(valueNames[i].Trim(), "OUTLOOKRESPONSECOUNTERPROPOSE"))
                            result |= OBDELIXRibbons.OutlookResponseCounterPropose;
                        else if (Globals.CompareOBDELIXStrings(valueNames[i].Trim(), "OUTLOOKRSS"))
                            result |= OBDELIXRibbons.OutlookRSS;
                        else if (Globals.CompareOBDELIXStrings(valueNames[i].Trim(), "OUTLOOKPOSTREAD"))
                            result |= OBDELIXRibbons.OutlookPostRead;
                        else if (Globals.CompareOBDELIXStrings(valueNames[i].Trim(), "OUTLOOKPOSTCOMPOSE"))
                            result |= OBDELIXRibbons.OutlookPostCompose;
                        else if (Globals.CompareOBDELIXStrings(valueNames[i].Trim(), "OUTLOOKSHARINGREAD"))
                            result |= OBDELIXRibbons.OutlookSharingRead;
                        else if (Globals.CompareOBDELIXStrings(valueNames[i].Trim(), "OUTLOOKSHARINGCOMPOSE"))
                            result |= OBDELIXRibbons.OutlookSharingCompose;
                        else if (Globals.CompareOBDELIXStrings(valueNames[i].Trim(), "OUTLOOKEXPLORER"))
                            result |= OBDELIXRibbons.OutlookExplorer;
                        else if (Globals.CompareOBDELIXStrings(valueNames[i].Trim(), "EXCELWORKBOOK"))
                            result |= OBDELIXRibbons.ExcelWorkbook;
                        else if (Globals.CompareOBDELIXStrings(valueNames[i].Trim(), "WORDDOCUMENT"))
                            result |= OBDELIXRibbons.WordDocument;
                        else if (Globals.CompareOBDELIXStrings(valueNames[i].Trim(), "ACCESSDATABASE"))
                            result |= OBDELIXRibbons.AccessDatabase;
                        else if (Globals.CompareOBDELIXStrings(valueNames[i].Trim(), "POWERPOINTPRESENTATION"))
                            result |= OBDELIXRibbons.PowerPointPresentation;
                // Returns the enum type rather than int, so the property setter receives an
                // OBDELIXRibbons value.
                return result;
            }
            else
                return base.ConvertFrom(context, culture, value);
        }
    }
}
