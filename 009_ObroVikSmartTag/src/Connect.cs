/*
 * Declares the COM interfaces through which a host drives smart-tag recognizers and actions, plus
 * the enum that tells a recognizer what kind of text it is given. A recognizer receives text in
 * Recognize or Recognize2 and reports results through the site interface passed with it. To
 * report, it takes an ISmartTagProperties bag from GetNewPropertyBag and passes it to
 * CommitSmartTag together with a start and length. Actions map a smart-tag name to verb IDs, and
 * InvokeVerb later receives a bag of the same type along with the text and XML. Every interface is
 * IDispatch-based, so calls are routed by DispId, and those numbers must match the host's.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Configuration.Install;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.Runtime.CompilerServices;

namespace ObroVik.SmartTag
{
    /// <summary>
    /// Each value is a single distinct bit from 0x1 to 0x20, so values can be tested with a bitwise
    /// AND. The enum crosses IDispatch as its underlying int in the dataType parameter of Recognize
    /// and Recognize2.
    /// </summary>
    [ComVisible(false)]
    public enum IF_TYPE
    {
        IF_TYPE_CHAR = 0x1,
        IF_TYPE_SINGLE_WD = 0x2,
        IF_TYPE_REGEXP = 0x4,
        IF_TYPE_PARA = 0x8,
        IF_TYPE_CELL = 0x10,
        IF_TYPE_RUN = 0x20
    }

    /// <summary>
    /// ComVisible(false) keeps this and the other declarations here out of the assembly's own COM
    /// exports. ComImport together with the Guid ties the type to the interface identity that the
    /// host already defines.
    /// </summary>
    [ComVisible(false)]
    [Guid("3B744D8F-B8A5-11D3-B2CF-00500489D6A3")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ISmartTagAction
    {
        [DispId(1)]
        string ProgId
        {
            [DispId(1)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// Members that take arguments, such as a locale ID, cannot be C# properties. They are
        /// therefore declared as get_ methods that carry the property's DispId.
        /// </summary>
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_Name(int localeID);

        [DispId(3)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_Desc(int localeID);

        [DispId(4)]
        int SmartTagCount { [DispId(4)] get; }

        [DispId(5)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_SmartTagName(int smartTagID);

        [DispId(6)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_SmartTagCaption(int smartTagID, int localeID);

        /// <summary>
        /// Verbs are looked up per smart-tag name: get_VerbCount gives how many verbs a name has,
        /// and get_VerbID turns an index into an ID. The caption, name and invoke calls take that
        /// ID, not the index.
        /// </summary>
        [DispId(7)]
        int get_VerbCount([MarshalAs(UnmanagedType.BStr)] string smartTagName);

        [DispId(8)]
        int get_VerbID([MarshalAs(UnmanagedType.BStr)] string smartTagName, int verbIndex);

        [DispId(9)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_VerbCaptionFromID(int verbID, [MarshalAs(UnmanagedType.BStr)] string applicationName, int localeID);

        [DispId(10)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_VerbNameFromID(int verbID);

        /// <summary>
        /// The target arrives as a late-bound IDispatch object. The properties argument has the
        /// same ISmartTagProperties type that the recognizer site commits, and text and xml come in
        /// as BSTRs.
        /// </summary>
        [DispId(11)]
        void InvokeVerb(int verbID, [MarshalAs(UnmanagedType.BStr)] string applicationName, [MarshalAs(UnmanagedType.IDispatch)] object target, [MarshalAs(UnmanagedType.Interface)] ISmartTagProperties properties, [MarshalAs(UnmanagedType.BStr)] string text, [MarshalAs(UnmanagedType.BStr)] string xml);
    }

    /// <summary>
    /// ISmartTagAction2 does not derive from ISmartTagAction. Its DispIds start at 12, after the 1
    /// to 11 used there, so an object exposing both interfaces keeps every number distinct.
    /// </summary>
    [ComVisible(false)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("5073BDEB-E480-4024-887E-22923C004444")]
    [ComImport]
    public interface ISmartTagAction2
    {
        /// <summary>
        /// Unlike the plain get_VerbCaptionFromID, this variant receives the same properties, text,
        /// xml and target that InvokeVerb gets.
        /// </summary>
        [DispId(12)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_VerbCaptionFromID2(int verbID, [MarshalAs(UnmanagedType.BStr)] string applicationName, int localeID, [MarshalAs(UnmanagedType.Interface)] ISmartTagProperties properties, [MarshalAs(UnmanagedType.BStr)] string text, [MarshalAs(UnmanagedType.BStr)] string xml, [MarshalAs(UnmanagedType.IDispatch)] object target);

        [DispId(13)]
        void InvokeVerb2(int verbID, [MarshalAs(UnmanagedType.BStr)] string applicationName, [MarshalAs(UnmanagedType.IDispatch)] object target, [MarshalAs(UnmanagedType.Interface)] ISmartTagProperties properties, [MarshalAs(UnmanagedType.BStr)] string text, [MarshalAs(UnmanagedType.BStr)] string xml, int localeID);

        [DispId(14)]
        bool get_IsCaptionDynamic(int verbID, [MarshalAs(UnmanagedType.BStr)] string applicationName, int localeID);

        [DispId(15)]
        bool get_ShowSmartTagIndicator(int verbID, [MarshalAs(UnmanagedType.BStr)] string applicationName, int localeID);

        [DispId(16)]
        void SmartTagInitialize([MarshalAs(UnmanagedType.BStr)] string applicationName);
    }

    [ComVisible(false)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("54F37842-CDD7-11D3-B2D4-00500489D6A3")]
    [ComImport]
    public interface ISmartTagProperties
    {
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_Read([MarshalAs(UnmanagedType.BStr)] string key);

        /// <summary>
        /// Together with Count, the index accessors let a caller walk every key and value pair
        /// without knowing the keys in advance.
        /// </summary>
        [DispId(2)]
        void Write([MarshalAs(UnmanagedType.BStr)] string key, [MarshalAs(UnmanagedType.BStr)] string value);

        [DispId(3)]
        int Count { [DispId(3)] get; }

        [DispId(4)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_KeyFromIndex(int index);

        [DispId(5)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_ValueFromIndex(int index);
    }

    [ComVisible(false)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("3C6C0440-A27D-11D3-BD33-D80C46980A07")]
    [ComImport]
    public interface ISmartTagRecognizer
    {
        [DispId(1)]
        string ProgId
        {
            [DispId(1)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_Name(int localeID);

        [DispId(3)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_Desc(int localeID);

        [DispId(4)]
        int SmartTagCount { [DispId(4)] get; }

        [DispId(5)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_SmartTagName(int smartTagID);

        [DispId(6)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_SmartTagDownloadURL(int smartTagID);

        /// <summary>
        /// Recognize is void, so results do not come back as a return value. The recognizer reports
        /// each match through the recognizerSite callback passed in with the text.
        /// </summary>
        [DispId(7)]
        void Recognize([MarshalAs(UnmanagedType.BStr)] string text, IF_TYPE dataType, int localeID, [MarshalAs(UnmanagedType.Interface)] ISmartTagRecognizerSite recognizerSite);
    }

    /// <summary>
    /// Recognize2 adds an application name and a token list, and takes the extended
    /// ISmartTagRecognizerSite2. Its DispIds 8 to 10 continue after the 1 to 7 used by
    /// ISmartTagRecognizer.
    /// </summary>
    [ComVisible(false)]
    [ComImport]
    [Guid("D4C62D17-6162-41DE-BE24-5B1D3F529CC3")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ISmartTagRecognizer2
    {
        [DispId(8)]
        void Recognize2([MarshalAs(UnmanagedType.BStr)] string text, IF_TYPE dataType, int localeID, [MarshalAs(UnmanagedType.Interface)] ISmartTagRecognizerSite2 recognizerSite2, [MarshalAs(UnmanagedType.BStr)] string applicationName, [MarshalAs(UnmanagedType.Interface)] ISmartTagTokenList tokenList);

        [DispId(9)]
        bool get_PropertyPage(int smartTagID, int localeID);

        [DispId(10)]
        void DisplayPropertyPage(int smartTagID, int localeID);

        /// <summary>
        /// SmartTagInitialize uses DispId 16 here, as it does in ISmartTagAction2, so the same
        /// member name maps to the same number on both interfaces.
        /// </summary>
        [DispId(16)]
        void SmartTagInitialize([MarshalAs(UnmanagedType.BStr)] string applicationName);
    }

    [ComVisible(false)]
    [ComImport]
    [Guid("9BF068D0-B735-11D3-B2CF-00500489D6A3")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ISmartTagRecognizerSite
    {
        /// <summary>
        /// GetNewPropertyBag returns the ISmartTagProperties type that CommitSmartTag takes. This
        /// gives a recognizer a bag to fill before it commits a span given by start and length.
        /// </summary>
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ISmartTagProperties GetNewPropertyBag();

        [DispId(2)]
        void CommitSmartTag([MarshalAs(UnmanagedType.BStr)] string smartTagName, int start, int length, [MarshalAs(UnmanagedType.Interface)] ISmartTagProperties properties);
    }

    /// <summary>
    /// The site2 interface inherits both base members and adds CommitSmartTag2, which returns an
    /// int where CommitSmartTag returns nothing. Its DispId 3 follows the base's 1 and 2.
    /// </summary>
    [ComVisible(false)]
    [Guid("347958C0-E86F-4865-97C8-BED31E4C28E0")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ISmartTagRecognizerSite2 : ISmartTagRecognizerSite
    {
        [DispId(3)]
        int CommitSmartTag2([MarshalAs(UnmanagedType.BStr)] string smartTagName, int start, int length, [MarshalAs(UnmanagedType.Interface)] ISmartTagProperties properties);
    }

    /// <summary>
    /// Only getters are declared here: the token's start, length, text and its own property view.
    /// </summary>
    [ComVisible(false)]
    [Guid("9BF068D0-B736-11D3-B2CF-00500489D6A5")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ISmartTagToken
    {

        [DispId(1)]
        int Start
        {
            [DispId(1)]
            get;
        }

        [DispId(2)]
        int Length
        {
            [DispId(2)]
            get;
        }

        [DispId(3)]
        string Text
        {
            [DispId(3)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(4)]
        ISmartTagTokenProperties Properties
        {
            [DispId(4)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }

    /// <summary>
    /// The indexer is exposed to IDispatch under DispId 1, so Index is forwarded as the argument of
    /// that property get. Count bounds how many tokens the list holds.
    /// </summary>
    [ComVisible(false)]
    [Guid("9BF068D0-B736-11D3-B2CF-00500489D6A4")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ISmartTagTokenList
    {
        [DispId(1)]
        ISmartTagToken this[int Index]
        {
            [DispId(1)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(2)]
        int Count
        {
            [DispId(2)]
            get;
        }
    }

    /// <summary>
    /// This interface mirrors ISmartTagProperties with the same Count, KeyFromIndex and
    /// ValueFromIndex DispIds 3, 4 and 5. It replaces get_Read with a string-keyed indexer and
    /// declares no Write or setter.
    /// </summary>
    [ComVisible(false)]
    [Guid("9BF068D0-B736-11D3-B2CF-00500489D6A6")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ISmartTagTokenProperties
    {
        [DispId(1)]
        string this[string Key]
        {
            [DispId(1)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(3)]
        int Count
        {
            [DispId(3)]
            get;
        }

        [DispId(4)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_KeyFromIndex(int index);

        [DispId(5)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_ValueFromIndex(int index);
    }
}
