#pragma warning disable 1591

namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// Word document interface, matched to the COM type by its GUID. TypeIdentifier makes it
    /// type-equivalent with any other interface carrying the same GUID, so no separate interop
    /// assembly has to be referenced at run time. With no InterfaceType attribute it is treated as
    /// dual, and declaration order sets the vtable slot each member calls. Reordering or inserting
    /// members therefore changes which COM method runs. DefaultMember("Name") makes Name the
    /// reflection default member.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImport]
    [global::System.Runtime.InteropServices.Guid("0002096B-0000-0000-C000-000000000046")]
    [global::System.Reflection.DefaultMember("Name")]
    [global::System.Runtime.InteropServices.TypeIdentifier]
    public interface _Document
    {
        /// <summary>
        /// DispId 0 is the COM default-value dispatch ID, consistent with the DefaultMember
        /// attribute on the interface.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(0)]
        string Name
        {
            // InternalCall means the runtime supplies the body by forwarding to the COM object.
            // The BStr return marshaling turns the returned BSTR into a managed string.
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispId(0)]
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// Marshaled as a COM interface pointer, so callers get a runtime-callable wrapper over the
        /// Word application object, not a managed instance.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(1)]
        Application Application
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispId(1)]
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// Path and FullName are separate BSTR getters with their own dispatch IDs (3 and 29). Keep
        /// each DispId paired with its property when editing.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(3)]
        string Path
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispId(3)]
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }

        [global::System.Runtime.InteropServices.DispId(29)]
        string FullName
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispId(29)]
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// A plain int getter needs no MarshalAs, because a 32-bit integer marshals directly.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(59)]
        int SaveFormat
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispId(59)]
            get;
        }

        /// <summary>
        /// Read-write property; both accessors must carry the same DispId (70) so late-bound gets
        /// and sets reach the same COM property.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(70)]
        bool GrammarChecked
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispId(70)]
            get;
            // The [In] attribute on the setter value marks it as passed into COM only.
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispId(70)]
            [param: global::System.Runtime.InteropServices.In]
            set;
        }

        /// <summary>
        /// Same get/set layout as GrammarChecked, under DispId 71.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(71)]
        bool SpellingChecked
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispId(71)]
            get;
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispId(71)]
            [param: global::System.Runtime.InteropServices.In]
            set;
        }

        /// <summary>
        /// All three parameters are optional ref objects marshaled as VARIANT
        /// (UnmanagedType.Struct). C# lets callers omit them or drop the ref keyword on a COM
        /// import. Omitted optional object arguments reach COM as Type.Missing, leaving the choice
        /// to Word.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispId(1105)]
        void Close([global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.Optional][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] ref object SaveChanges, [global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.Optional][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] ref object OriginalFormat, [global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.Optional][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] ref object RouteDocument);

        /// <summary>
        /// Takes no arguments and returns nothing; any COM failure HRESULT surfaces as an
        /// exception, because PreserveSig is not set.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispId(113)]
        void Activate();

        /// <summary>
        /// Sixteen optional VARIANT ref parameters whose order must match the COM signature
        /// exactly, because they are matched by position. A caller setting only FileName and
        /// FileFormat can omit the other fourteen, which then pass as missing.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispId(376)]
        void SaveAs([global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.Optional][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] ref object FileName, [global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.Optional][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] ref object FileFormat, [global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.Optional][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] ref object LockComments, [global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.Optional][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] ref object Password, [global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.Optional][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] ref object AddToRecentFiles, [global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.Optional][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] ref object WritePassword, [global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.Optional][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] ref object ReadOnlyRecommended, [global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.Optional][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] ref object EmbedTrueTypeFonts, [global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.Optional][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] ref object SaveNativePictureFormat, [global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.Optional][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] ref object SaveFormsData, [global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.Optional][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] ref object SaveAsAOCELetter, [global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.Optional][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] ref object Encoding, [global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.Optional][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] ref object InsertLineBreaks, [global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.Optional][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] ref object AllowSubstitutions, [global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.Optional][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] ref object LineEnding, [global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.Optional][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] ref object AddBiDiMarks);
    }
}

namespace SyveTia.Tools
{
    /// <summary>
    /// The standard COM IMessageFilter interface, identified by its well-known IID and derived only
    /// from IUnknown. Its three methods occupy the vtable slots after IUnknown's three, in
    /// declaration order. An object implementing it can be registered with COM to decide how calls
    /// are handled while the thread is busy.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImport]
    [global::System.Runtime.InteropServices.Guid("00000016-0000-0000-C000-000000000046")]
    [global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IOleMessageFilter
    {
        /// <summary>
        /// PreserveSig keeps the raw int result instead of turning HRESULTs into exceptions. Under
        /// COM rules, returning 0 here means the incoming call is handled.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        int HandleInComingCall(int dwCallType, global::System.IntPtr hTaskCaller, int dwTickCount, global::System.IntPtr lpInterfaceInfo);
        /// <summary>
        /// COM reads the int as a retry decision: -1 cancels the call, 0 to 99 retries at once, and
        /// 100 or more waits that many milliseconds first. Returning 100 makes a rejected call
        /// retry after a tenth of a second.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        int RetryRejectedCall(global::System.IntPtr hTaskCallee, int dwTickCount, int dwRejectType);
        /// <summary>
        /// The raw int tells COM what to do with a window message that arrives during an outgoing
        /// call; PreserveSig keeps it from being treated as an HRESULT.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        int MessagePending(global::System.IntPtr hTaskCallee, int dwTickCount, int dwPendingType);
    }
    /// <summary>
    /// Contract each tool integration fulfils: identity and licence flags, configuration, document
    /// analysis, identifier management, duplication and output generation. It extends IDisposable,
    /// so owners must dispose adapters when finished. Most operations report success as a bool;
    /// callers supply the collections that receive results.
    /// </summary>
    public interface IToolAdapter : global::System.IDisposable
    {
        /// <summary>
        /// Raised with a StatusUpdateArgs payload through the delegate declared at the end of this
        /// namespace.
        /// </summary>
        event UpdateStatusEventHandler UpdateStatus;

        string Name { get; }

        string Checksum { get; }

        bool EvaluationLicense { get; }

        bool TemporaryLicense { get; }

        /// <summary>
        /// Stop and Stopped are a pair: one requests a stop, the other queries the state, returning
        /// bool.
        /// </summary>
        void Stop();

        bool Stopped();

        /// <summary>
        /// Receives the host application and a string-to-string configuration and reports success
        /// as a bool.
        /// </summary>
        bool Create(SyveTia.Common.ISyveTiaApplication app, global::System.Collections.Generic.Dictionary<string, string> configuration);

        /// <summary>
        /// Two separate dictionaries: DefaultConfiguration and Configuration. Both are getter-only,
        /// but the dictionaries themselves are mutable.
        /// </summary>
        global::System.Collections.Generic.Dictionary<string, string> DefaultConfiguration { get; }

        global::System.Collections.Generic.Dictionary<string, string> Configuration { get; }

        /// <summary>
        /// Returns the nested DocumentEntry.DocumentType enum for one path and takes a progress
        /// sink for reporting.
        /// </summary>
        DocumentEntry.DocumentType GetDocumentType(SyveTia.Common.Logging.IProgress progress, string documentPath);

        /// <summary>
        /// Takes a list of file paths and a set of caller-owned dictionaries and one list. These
        /// are non-generic, so keys and values are untyped and implementations and callers must
        /// agree on their contents.
        /// </summary>
        bool GetDocumentComponents(SyveTia.Common.Logging.IProgress progress, global::System.Collections.IList filePathList, global::System.Collections.IDictionary conditionsHash, global::System.Collections.IDictionary conditionExpressionsHash, global::System.Collections.IDictionary variablesHash, global::System.Collections.IDictionary paragraphStylesHash, global::System.Collections.IDictionary characterStylesHash, global::System.Collections.IDictionary tableStylesHash, global::System.Collections.IDictionary markerTypesHash, global::System.Collections.IDictionary graphicStylesHash, global::System.Collections.IDictionary pageStylesHash, global::System.Collections.IList xrefsList);

        /// <summary>
        /// Takes a single document string and a caller-supplied list; the bool result is the only
        /// direct outcome.
        /// </summary>
        bool GetBookComponents(SyveTia.Common.Logging.IProgress progress, string document, global::System.Collections.IList filesList);

        bool GetFileIncludes(string documentPath, global::System.Collections.IList includeFiles);

        bool CheckForUniqueId(string filename, string uniqueID);

        /// <summary>
        /// Returns void and works entirely through the passed Hashtable, unlike the single-file
        /// CheckForUniqueId, which returns bool.
        /// </summary>
        void CheckForUniqueIds(global::System.Collections.Hashtable fileUniqueHash);

        /// <summary>
        /// Both results come back as out strings, so they are assigned on every return, whatever
        /// the bool.
        /// </summary>
        bool ReanchorDiscussion(out string uniquePath, out string uniqueID);

        bool NavigateDiscussion(string docPath, string uniqueID);

        bool UpdateUniqueIDs(string docPath, global::System.Collections.Hashtable uniqueIDsHash);

        /// <summary>
        /// The longest adapter call: source and destination paths, a list-template flag, variable,
        /// condition and expression dictionaries, cross-reference formats and a type string.
        /// </summary>
        bool DuplicateDocumentAndApplySettings(SyveTia.Common.Logging.IProgress progress, string documentPath, string duplicateDocumentPath, bool reapplyListTemplates, global::System.Collections.IDictionary variables, global::System.Collections.IDictionary conditions, global::System.Collections.IDictionary conditionExpressions, global::System.Collections.IList xrefFormats, string type);

        /// <summary>
        /// Parameter names here use a Param prefix, unlike the other members; named arguments must
        /// use these exact names.
        /// </summary>
        bool CreatePreviewImages(SyveTia.Common.Logging.IProgress ParamProgress, string ParamDocumentPath, string ParamDocumentWIFPath, string ParamPreviewDirectoryPath, string ParamPreviewImagesInfoPath);

        bool GenerateXML(SyveTia.Common.Logging.IProgress progress, string documentPath, string originalDocumentPath, string xmlPath);

        /// <summary>
        /// Two overloads: this one takes only attributes and output path, the next adds an
        /// effective width and height in pixels as doubles.
        /// </summary>
        bool GeneratePostScriptForImage(SyveTia.Common.Logging.IProgress progress, global::System.Collections.Hashtable attributes, string postScriptPath);

        bool GeneratePostScriptForImage(SyveTia.Common.Logging.IProgress progress, global::System.Collections.Hashtable attributes, string postScriptPath, double effectiveWidthPx, double effectiveHeightPx);

        /// <summary>
        /// The only generation method returning long instead of bool, so its result carries a
        /// number rather than a simple success flag.
        /// </summary>
        long GeneratePostScriptForPDF(SyveTia.Common.Logging.IProgress progress, string originalDocumentPath, string documentPath, int pageNumberOffset, bool singleFile, global::System.Collections.IDictionary tocStyles, global::System.Collections.IDictionary projectFiles, string postScriptFilePath);

        /// <summary>
        /// GeneratePDF and GeneratePDFWithSaveAs share an identical parameter list; only the method
        /// chosen distinguishes them.
        /// </summary>
        bool GeneratePDF(SyveTia.Common.Logging.IProgress progress, string originalDocumentPath, string documentPath, bool singleFile, global::System.Collections.IDictionary tocStyles, global::System.Collections.IDictionary projectFiles, string pdfJobSettings, string pdfFilePath);

        bool GeneratePDFWithSaveAs(SyveTia.Common.Logging.IProgress progress, string originalDocumentPath, string documentPath, bool singleFile, global::System.Collections.IDictionary tocStyles, global::System.Collections.IDictionary projectFiles, string pdfJobSettings, string pdfFilePath);
    }
    /// <summary>
    /// Strongly typed counterpart of ICollection for ToolAdapterExtensionAttribute. It inherits no
    /// System.Collections interface, so LINQ and non-generic APIs do not accept it directly.
    /// </summary>
    public interface IToolAdapterExtensionAttributeCollection
    {
        int Count { get; }

        bool IsSynchronized { get; }

        object SyncRoot { get; }

        /// <summary>
        /// Copies into a typed array starting at arrayIndex, following the ICollection CopyTo
        /// convention.
        /// </summary>
        void CopyTo(ToolAdapterExtensionAttribute[] array, int arrayIndex);

        /// <summary>
        /// Returns a typed enumerator with Current and MoveNext, which is enough for C# foreach
        /// through pattern-based enumeration, even without IEnumerable.
        /// </summary>
        IToolAdapterExtensionAttributeEnumerator GetEnumerator();
    }
    /// <summary>
    /// Enumerator shape for the collection above; Reset restarts the iteration.
    /// </summary>
    public interface IToolAdapterExtensionAttributeEnumerator
    {
        ToolAdapterExtensionAttribute Current { get; }

        bool MoveNext();

        void Reset();
    }
    /// <summary>
    /// Typed IList counterpart layered over the collection interface, adding indexing, insertion
    /// and removal.
    /// </summary>
    public interface IToolAdapterExtensionAttributeList : IToolAdapterExtensionAttributeCollection
    {
        bool IsFixedSize { get; }

        bool IsReadOnly { get; }

        ToolAdapterExtensionAttribute this[int index] { get; set; }

        /// <summary>
        /// Add returns an int, mirroring IList.Add, which returns the position of the new item.
        /// </summary>
        int Add(ToolAdapterExtensionAttribute value);

        void Clear();

        bool Contains(ToolAdapterExtensionAttribute value);

        int IndexOf(ToolAdapterExtensionAttribute value);

        void Insert(int index, ToolAdapterExtensionAttribute value);

        void Remove(ToolAdapterExtensionAttribute value);

        void RemoveAt(int index);
    }
    /// <summary>
    /// Pairs a cross-reference Format with the ReplacementFormat to use for it; both are read-only
    /// strings.
    /// </summary>
    public interface IXRefReplacement
    {
        string Format { get; }

        string ReplacementFormat { get; }
    }

    /// <summary>
    /// Handler shape for IToolAdapter.UpdateStatus: one StatusUpdateArgs argument, no return value.
    /// </summary>
    public delegate void UpdateStatusEventHandler(StatusUpdateArgs args);
}

namespace SyveTia.Tools.FrameMaker
{
    /// <summary>
    /// A struct used only as a holder for a constant; it has no instance state.
    /// </summary>
    public struct Declarations
    {
        /// <summary>
        /// Despite the name, the value is a URN string, not a number. As a const it is copied into
        /// each referencing assembly at build time.
        /// </summary>
        public const string SchemaVersion = "urn:SyveTia-FrameClientList";
    }
    /// <summary>
    /// Three-valued result whose explicit numbers make default(FrameConnectionResult) equal to
    /// Failure, since Failure is 0.
    /// </summary>
    public enum FrameConnectionResult
    {
        /// <summary>
        /// Reset is negative, so code testing the result for greater than zero treats only Success
        /// as positive.
        /// </summary>
        Reset = -1,
        Failure = 0,
        Success = 1
    }
    /// <summary>
    /// Encoding choices whose Description attributes hold encoding names that differ from the
    /// member names. Reading the attribute and calling ToString give different strings.
    /// </summary>
    public enum FrameEncoding
    {
        /// <summary>
        /// Unknown is 0, so an uninitialised FrameEncoding field reads as Unknown.
        /// </summary>
        [global::System.ComponentModel.Description("Unknown")]
        Unknown = 0,
        [global::System.ComponentModel.Description("FrameRoman")]
        FrameRoman = 1,
        /// <summary>
        /// Member ShiftJIS carries a longer description string, so lookups by description must use
        /// the attribute text.
        /// </summary>
        [global::System.ComponentModel.Description("JISX0208.ShiftJIS")]
        ShiftJIS = 2,
        [global::System.ComponentModel.Description("BIG5")]
        BIG5 = 3,
        [global::System.ComponentModel.Description("GB2312-80.EUC")]
        GB2312 = 4,
        [global::System.ComponentModel.Description("KSC5601-1992")]
        KSC5601 = 5
    }
    /// <summary>
    /// Languages with explicit, non-contiguous values declared in a different order from their
    /// numbers. Casting an unlisted int, such as 4, yields a value with no named member;
    /// Enum.IsDefined can detect this. The numbers must stay fixed wherever values are stored or
    /// exchanged.
    /// </summary>
    public enum FrameLanguage
    {
        [global::System.ComponentModel.Description("British")]
        British = 2,
        [global::System.ComponentModel.Description("English")]
        English = 1,
        [global::System.ComponentModel.Description("French")]
        French = 5,
        [global::System.ComponentModel.Description("German")]
        German = 3,
        [global::System.ComponentModel.Description("Italian")]
        Italian = 9,
        /// <summary>
        /// NoLanguage is 0 and thus the default. Its description contains a space, unlike the
        /// member name.
        /// </summary>
        [global::System.ComponentModel.Description("No Language")]
        NoLanguage = 0,
        [global::System.ComponentModel.Description("Spanish")]
        Spanish = 7,
        [global::System.ComponentModel.Description("Swedish")]
        Swedish = 17,
        [global::System.ComponentModel.Description("Japanese")]
        Japanese = 18,
        [global::System.ComponentModel.Description("Traditional Chinese")]
        TraditionalChinese = 19,
        [global::System.ComponentModel.Description("Simplified Chinese")]
        SimplifiedChinese = 20,
        [global::System.ComponentModel.Description("Korean")]
        Korean = 21
    }
    /// <summary>
    /// Typed collection contract for Condition, with the same shape as the extension-attribute
    /// collection. It is foreach-capable through GetEnumerator, but it is not an IEnumerable.
    /// </summary>
    public interface IConditionCollection
    {
        int Count { get; }

        bool IsSynchronized { get; }

        object SyncRoot { get; }

        void CopyTo(Condition[] array, int arrayIndex);

        IConditionEnumerator GetEnumerator();
    }
    /// <summary>
    /// Enumerator for Condition items; Current is typed, so no cast is needed during iteration.
    /// </summary>
    public interface IConditionEnumerator
    {
        Condition Current { get; }

        bool MoveNext();

        void Reset();
    }
    /// <summary>
    /// Same collection shape for ConditionExpression items.
    /// </summary>
    public interface IConditionExpressionCollection
    {
        int Count { get; }

        bool IsSynchronized { get; }

        object SyncRoot { get; }

        void CopyTo(ConditionExpression[] array, int arrayIndex);

        IConditionExpressionEnumerator GetEnumerator();
    }
    /// <summary>
    /// Typed enumerator for ConditionExpression items.
    /// </summary>
    public interface IConditionExpressionEnumerator
    {
        ConditionExpression Current { get; }

        bool MoveNext();

        void Reset();
    }
    /// <summary>
    /// Mutable typed list over ConditionExpression; Add returns the new item's index as IList does.
    /// </summary>
    public interface IConditionExpressionList : IConditionExpressionCollection
    {
        bool IsFixedSize { get; }

        bool IsReadOnly { get; }

        ConditionExpression this[int index] { get; set; }

        int Add(ConditionExpression value);

        void Clear();

        bool Contains(ConditionExpression value);

        int IndexOf(ConditionExpression value);

        void Insert(int index, ConditionExpression value);

        void Remove(ConditionExpression value);

        void RemoveAt(int index);
    }
    /// <summary>
    /// Mutable typed list over Condition with the IList-style members.
    /// </summary>
    public interface IConditionList : IConditionCollection
    {
        bool IsFixedSize { get; }

        bool IsReadOnly { get; }

        Condition this[int index] { get; set; }

        int Add(Condition value);

        void Clear();

        bool Contains(Condition value);

        int IndexOf(Condition value);

        void Insert(int index, Condition value);

        void Remove(Condition value);

        void RemoveAt(int index);
    }
    /// <summary>
    /// Collection contract for FrameDocument items, with the same pattern as the others.
    /// </summary>
    public interface IFrameDocumentCollection
    {
        int Count { get; }

        bool IsSynchronized { get; }

        object SyncRoot { get; }

        void CopyTo(FrameDocument[] array, int arrayIndex);

        IFrameDocumentEnumerator GetEnumerator();
    }
    /// <summary>
    /// Typed enumerator for FrameDocument items.
    /// </summary>
    public interface IFrameDocumentEnumerator
    {
        FrameDocument Current { get; }

        bool MoveNext();

        void Reset();
    }
    /// <summary>
    /// Mutable typed list over FrameDocument.
    /// </summary>
    public interface IFrameDocumentList : IFrameDocumentCollection
    {
        bool IsFixedSize { get; }

        bool IsReadOnly { get; }

        FrameDocument this[int index] { get; set; }

        int Add(FrameDocument value);

        void Clear();

        bool Contains(FrameDocument value);

        int IndexOf(FrameDocument value);

        void Insert(int index, FrameDocument value);

        void Remove(FrameDocument value);

        void RemoveAt(int index);
    }
    /// <summary>
    /// Collection contract for ListStyle items.
    /// </summary>
    public interface IListStyleCollection
    {
        int Count { get; }

        bool IsSynchronized { get; }

        object SyncRoot { get; }

        void CopyTo(ListStyle[] array, int arrayIndex);

        IListStyleEnumerator GetEnumerator();
    }
    /// <summary>
    /// Typed enumerator for ListStyle items.
    /// </summary>
    public interface IListStyleEnumerator
    {
        ListStyle Current { get; }

        bool MoveNext();

        void Reset();
    }
    /// <summary>
    /// Mutable typed list over ListStyle.
    /// </summary>
    public interface IListStyleList : IListStyleCollection
    {
        bool IsFixedSize { get; }

        bool IsReadOnly { get; }

        ListStyle this[int index] { get; set; }

        int Add(ListStyle value);

        void Clear();

        bool Contains(ListStyle value);

        int IndexOf(ListStyle value);

        void Insert(int index, ListStyle value);

        void Remove(ListStyle value);

        void RemoveAt(int index);
    }
    /// <summary>
    /// Collection contract for StyleInfo items.
    /// </summary>
    public interface IStyleInfoCollection
    {
        int Count { get; }

        bool IsSynchronized { get; }

        object SyncRoot { get; }

        void CopyTo(StyleInfo[] array, int arrayIndex);

        IStyleInfoEnumerator GetEnumerator();
    }
    /// <summary>
    /// Typed enumerator for StyleInfo items.
    /// </summary>
    public interface IStyleInfoEnumerator
    {
        StyleInfo Current { get; }

        bool MoveNext();

        void Reset();
    }
    /// <summary>
    /// Mutable typed list over StyleInfo.
    /// </summary>
    public interface IStyleInfoList : IStyleInfoCollection
    {
        bool IsFixedSize { get; }

        bool IsReadOnly { get; }

        StyleInfo this[int index] { get; set; }

        int Add(StyleInfo value);

        void Clear();

        bool Contains(StyleInfo value);

        int IndexOf(StyleInfo value);

        void Insert(int index, StyleInfo value);

        void Remove(StyleInfo value);

        void RemoveAt(int index);
    }
    /// <summary>
    /// Collection contract for Variable items.
    /// </summary>
    public interface IVariableCollection
    {
        int Count { get; }

        bool IsSynchronized { get; }

        object SyncRoot { get; }

        void CopyTo(Variable[] array, int arrayIndex);

        IVariableEnumerator GetEnumerator();
    }
    /// <summary>
    /// Typed enumerator for Variable items.
    /// </summary>
    public interface IVariableEnumerator
    {
        Variable Current { get; }

        bool MoveNext();

        void Reset();
    }
    /// <summary>
    /// Mutable typed list over Variable.
    /// </summary>
    public interface IVariableList : IVariableCollection
    {
        bool IsFixedSize { get; }

        bool IsReadOnly { get; }

        Variable this[int index] { get; set; }

        int Add(Variable value);

        void Clear();

        bool Contains(Variable value);

        int IndexOf(Variable value);

        void Insert(int index, Variable value);

        void Remove(Variable value);

        void RemoveAt(int index);
    }
    /// <summary>
    /// Collection contract for XRef items.
    /// </summary>
    public interface IXRefCollection
    {
        int Count { get; }

        bool IsSynchronized { get; }

        object SyncRoot { get; }

        void CopyTo(XRef[] array, int arrayIndex);

        IXRefEnumerator GetEnumerator();
    }
    /// <summary>
    /// Typed enumerator for XRef items.
    /// </summary>
    public interface IXRefEnumerator
    {
        XRef Current { get; }

        bool MoveNext();

        void Reset();
    }
    /// <summary>
    /// Mutable typed list over XRef, the last of the typed list interfaces.
    /// </summary>
    public interface IXRefList : IXRefCollection
    {
        bool IsFixedSize { get; }

        bool IsReadOnly { get; }

        XRef this[int index] { get; set; }

        int Add(XRef value);

        void Clear();

        bool Contains(XRef value);

        int IndexOf(XRef value);

        void Insert(int index, XRef value);

        void Remove(XRef value);

        void RemoveAt(int index);
    }

}

namespace SyveTia.Tools.FrameMaker.Fdk
{
    /// <summary>
    /// Internal path kinds. Only the first value is explicit; the rest count up by one, so FDIPath
    /// is 1 and FDosPath is 4. Inserting a member shifts every later value.
    /// </summary>
    internal enum PathEnumT
    {
        FDefaultPath = 0,
        FDIPath,
        FUnixPath,
        FMacPath,
        FDosPath
    }
}
