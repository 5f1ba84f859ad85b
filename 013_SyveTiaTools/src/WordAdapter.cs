namespace SyveTia.Tools

{

/// <summary>
/// The three Word formats share one group name, while .rtf and .txt have their own; each instance
/// keeps at most one Word engine, which is replaced when it dies, when a conversion fails or when
/// the per-session document limit is reached.
/// </summary>
[ToolAdapter("Microsoft Word")]

[XRefOptions(true, true)]

[ToolAdapterExtension(".doc", "MSWordDocs")]

[ToolAdapterExtension(".docx", "MSWordDocs")]

[ToolAdapterExtension(".docm", "MSWordDocs")]

[ToolAdapterExtension(".rtf", "RTFDocs")]

[ToolAdapterExtension(".txt", "TextFiles")]

[System.ComponentModel.LicenseProviderAttribute(typeof(SyveTia.License.SyveTiaLicenseProvider))]

public class WordAdapter : SyveTia.Common.DisposableBase, IToolAdapter, System.IDisposable, SyveTia.License.ISyveTiaLicensedProduct

{

/// <summary>
/// Six cross-reference field patterns, PAGEREF and REF with and without the \h and \p switches;
/// GetDocumentComponents hands each one out as a DocumentXRef whose two arguments are the same
/// string.
/// </summary>
private static string [] XRefFormats = (new string [] {" on page { PAGEREF \\h }" , " on page { PAGEREF }" , "{ PAGEREF \\p \\h }" , "{ PAGEREF \\p }" , "{ REF \\p \\h }" , "{ REF \\p }" });

/// <summary>
/// Raised through OnUpdateStatus with min, max, current step and a two-slot message array; nothing
/// is raised while no handler is attached.
/// </summary>
public event UpdateStatusEventHandler UpdateStatus;

/// <summary>
/// Create copies these defaults when it gets no configuration, and
/// DocumentsPerWordSessionFromConfiguration converts the session entry without a check as its
/// fallback, so that entry must stay an integer string.
/// </summary>
static WordAdapter()

{

smDefaultConfiguration.Add("rd-field-handling", "book");

smDefaultConfiguration.Add("preserve-change-bars-in-pdf", "false");

smDefaultConfiguration.Add(DOCUMENTS_PER_WORD_SESSION, "10");

smDefaultConfiguration.Add(UPDATE_EXTERNAL_REFERENCES, "false");

}

/// <summary>
/// Takes the major version from Word's version string: a comma is turned into a dot so "16,0" from
/// a comma-decimal locale parses like "16.0", the text is parsed with the invariant culture and the
/// float is rounded to an int, giving 16.
/// </summary>
private static int DetermineWordVersion(WordApplication paramWordApplication)

{

int lcWordVersion = 0;

string lcVersionString = paramWordApplication.Application.Version;

if (lcVersionString.Contains(","))

{

lcVersionString = lcVersionString.Replace(',', '.');

}

float lcVersionNumber = 0;

// When parsing fails lcVersionNumber stays 0, so the method returns 0, which DeprecationWarning
// then reports as an unsupported version.
float.TryParse(lcVersionString, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out lcVersionNumber);

lcWordVersion = System.Convert.ToInt32(lcVersionNumber);

return lcWordVersion;

}

/// <summary>
/// Each instance takes one share of the process-wide message filter; only the share that raises the
/// count from 0 to 1 registers it, and OnDispose gives the share back.
/// </summary>
public WordAdapter() :base()

{

mPluginID = 1;

mPluginVersion = 1;

lock (mSyncRoot)

{

// The flag marks that this instance holds a share, so OnDispose decrements the count at most once
// for it.
mMessageFilterActive = true;

lock (smMessageFilterLock)

{

smMessageFilterRefCount += 1;

if (smMessageFilterRefCount == 1)

{

MessageFilter.Register();

}

}

}

}

/// <summary>
/// Releases, in this order, the cached images document, the Word engine (after putting back the
/// default printer and the options it changed), the license and the print copies left by
/// GeneratePostScriptForImage. The finally block closes the named wait handle and returns the
/// message filter share even when one of those steps throws, and the fields are cleared whether or
/// not ParamDisposing is set.
/// </summary>
protected override void OnDispose(bool ParamDisposing)

{

if (ParamDisposing)

{

lock (mSyncRoot)

{

try

{

if (!(mImagesDocument == null))

{

mImagesDocument.Dispose();

}

if (!(mEngineApplication == null))

{

// The printer and options must be restored while Word is still running, so both calls come before
// Dispose; EngineApplication and ResetEngineApplication use the same order.
mEngineApplication.SetDefaultPrinter(mOriginalDefaultPrinter);

mOriginalApplicationOptions.Apply(mEngineApplication);

mEngineApplication.Dispose();

mEngineApplication = null;

}

if (!(mLicense == null))

{

mLicense.Dispose();

}

// Keys are the paths of print copies this adapter created itself; copies it found already on disk
// are not in the table and stay in place.
foreach (string lcPrintDocument in mPrintDocuments.Keys) {

if (SyveTia.Common.LongPathIO.FileExists(lcPrintDocument))

{

SyveTia.Common.LongPathIO.DeleteFile(lcPrintDocument);

}

}

}

finally

{

if (!(mAdapterWaitHandle == null))

{

SyveTia.Common.Windows.WaitHandleClass.CloseWaitHandle(mAdapterWaitHandle);

mAdapterWaitHandle = null;

}

if (mMessageFilterActive)

{

mMessageFilterActive = false;

lock (smMessageFilterLock)

{

smMessageFilterRefCount -= 1;

// The last instance to release its share revokes the filter; a later constructor registers it
// again from a count of 0.
if (smMessageFilterRefCount == 0)

{

MessageFilter.Revoke();

}

}

}

}

}

}

mEngineApplication = null;

mLicense = null;

mImagesDocument = null;

mPrintDocuments = null;

}

public string Name

{

get

{

return TOOL_NAME;

}

}

public string Checksum

{

get

{

if ((mChecksum == null))

{

System.Collections.Generic.List<string> lcConData = new System.Collections.Generic.List<string>();

// The checksum joins the entry and adapter assembly versions, the add-in file's checksum and the
// ordered configuration with "-". It is cached until Create clears it. Without an entry assembly
// (a host that is not a managed program) its part is empty.
lcConData.Add( string.Format("{0}" , System.Reflection.Assembly.GetEntryAssembly()?.GetName().Version) );

lcConData.Add( string.Format("{0}" , System.Reflection.Assembly.GetExecutingAssembly().GetName().Version) );

// The add-in file's checksum is part of the input, so a changed add-in file changes the checksum
// even with the same assemblies and configuration.
lcConData.Add(SyveTia.Common.FileUtil.GetChecksum(WordApplication.AddInFilePath));

// The configuration is copied before the session size is removed, so mConfiguration keeps the
// entry and a change of documents-per-word-session alone leaves the checksum as it was.
System.Collections.Generic.Dictionary<string, string> lcChecksumConfiguration = new System.Collections.Generic.Dictionary<string, string>(mConfiguration);

lcChecksumConfiguration.Remove(DOCUMENTS_PER_WORD_SESSION);

System.Collections.Generic.List<string> lcConfData = ToolAdapterUtilities.ConfigurationToOrderedList(lcChecksumConfiguration);

lcConData.AddRange(lcConfData);

string lcData = string.Join("-" , lcConData.ToArray());

// The joined string is hashed through ToolAdapterUtilities; with no entry assembly the first part
// is empty and the joined string starts with "-".
mChecksum = ToolAdapterUtilities.StringToMD5Checksum(lcData);

}

return mChecksum;

}

}

public bool EvaluationLicense

{

get

{

// Both license flags read false until Validate has stored a license, and again after disposal has
// cleared it.
bool lcEvaluationLicense = false;

if (!(mLicense == null))

{

lcEvaluationLicense = mLicense.IsEvaluationKey;

}

return lcEvaluationLicense;

}

}

public bool TemporaryLicense

{

get

{

bool lcTemporaryLicense = false;

if (!(mLicense == null))

{

lcTemporaryLicense = mLicense.IsTemporary;

}

return lcTemporaryLicense;

}

}

/// <summary>
/// Returns a running engine, starting one when needed: under mSyncRoot an engine whose process is
/// no longer alive is first restored and disposed, then a missing engine is created and prepared,
/// so a dead instance found here is replaced rather than returned.
/// </summary>
private WordApplication EngineApplication

{

get

{

lock (mSyncRoot)

{

if (!(mEngineApplication == null) && !mEngineApplication.Alive)

{

mEngineApplication.SetDefaultPrinter(mOriginalDefaultPrinter);

mOriginalApplicationOptions.Apply(mEngineApplication);

mEngineApplication.Dispose();

mEngineApplication = null;

}

if (mEngineApplication == null)

{

mEngineApplication = new WordApplication();

// A new Word starts a new session, so the count that DuplicateDocumentAndApplySettings compares
// with mDocumentsPerWordSession restarts at 0.
mWordSessionDocumentCount = 0;

// The engine gets the adapter's configuration dictionary itself, not a copy, so later changes
// through the Configuration property reach it.
mEngineApplication.Configuration = mConfiguration;

mEngineApplication.ForceQuitOnDispose = true;

// The user's default printer is read before it is switched to the rasterizer printer;
// ResetEngineApplication, OnDispose and the dead-engine branch above all put this value back.
mOriginalDefaultPrinter = mEngineApplication.GetDefaultPrinter();

mEngineApplication.SetDefaultPrinter("SyveTia Rasterizer");

// A printer that is not usable only produces a warning; Word start-up goes on and the engine is
// still returned.
if (!SyveTia.Common.Windows.Printer.IsPrinterUsable("SyveTia Rasterizer"))

{

SyveTia.Common.Logging.Log.User.Warn(Resources.GetString(Resources.Strings.RasterizerPrinterUnavailable));

}

// The original options are recorded from each new Word before anything is changed;
// lcApplicationOptions starts from the same recorded values and differs only in the alert, save,
// pagination, proofing, background printing, field and link settings set below.
mOriginalApplicationOptions.Record(mEngineApplication);

WordApplicationOptions lcApplicationOptions = new WordApplicationOptions();

lcApplicationOptions.Record(mEngineApplication);

lcApplicationOptions.DisplayAlerts = Microsoft.Office.Interop.Word.WdAlertLevel.wdAlertsNone;

lcApplicationOptions.BackgroundSave = false;

lcApplicationOptions.Pagination = false;

lcApplicationOptions.CheckGrammarAsYouType = false;

lcApplicationOptions.CheckGrammarWithSpelling = false;

lcApplicationOptions.CheckSpellingAsYouType = false;

lcApplicationOptions.SuggestSpellingCorrections = false;

lcApplicationOptions.PrintBackground = false;

lcApplicationOptions.UpdateFieldsAtPrint = false;

lcApplicationOptions.UpdateLinksAtOpen = false;

lcApplicationOptions.UpdateLinksAtPrint = false;

// From here on alerts, background save, pagination, proofing and field and link updates stay off
// in this Word until the recorded originals are applied back.
lcApplicationOptions.Apply(mEngineApplication);

}

return mEngineApplication;

}

}

}

/// <summary>
/// Returns -1 until a version has been read. The version is read only when an engine already
/// exists; with no engine, ResetEngineApplication finds nothing to release and -1 is returned, so
/// this getter does not start Word on its own.
/// </summary>
private int WordVersion

{

get

{

if (mWordVersion == -1)

{

if (!(mEngineApplication == null))

{

mWordVersion = DetermineWordVersion(EngineApplication);

}

else

{

ResetEngineApplication();

}

}

return mWordVersion;

}

}

/// <summary>
/// Used only to choose a warning after a failed step: with no engine, or with an engine that
/// reports its macros never ran, blocked macros are a possible cause.
/// </summary>
private bool WordMacrosMayBeBlocked()

{

lock (mSyncRoot)

{

return ((mEngineApplication == null) || !mEngineApplication.MacrosHaveRun);

}

}

/// <summary>
/// Returns null when no engine exists; the final-attempt report in
/// DuplicateDocumentAndApplySettings treats a non-null title as a blocking Word dialog.
/// </summary>
private string WordBlockingDialogTitle()

{

lock (mSyncRoot)

{

return ((mEngineApplication != null) ? mEngineApplication.BlockingDialogTitle : null);

}

}

private string WordBlockingDialogText()

{

lock (mSyncRoot)

{

return ((mEngineApplication != null) ? mEngineApplication.BlockingDialogText : null);

}

}

/// <summary>
/// True only when an engine exists and its process is gone; with no engine it is false.
/// </summary>
private bool WordStoppedUnexpectedly()

{

lock (mSyncRoot)

{

return ((mEngineApplication != null) && !mEngineApplication.Alive);

}

}

/// <summary>
/// Restores the printer and options and disposes the engine; the next EngineApplication read starts
/// a fresh Word and restarts the session count. Callers use it to get a clean Word between file
/// batches, attempts and image batches.
/// </summary>
private void ResetEngineApplication()

{

lock (mSyncRoot)

{

if (!(mEngineApplication == null))

{

mEngineApplication.SetDefaultPrinter(mOriginalDefaultPrinter);

mOriginalApplicationOptions.Apply(mEngineApplication);

mEngineApplication.Dispose();

mEngineApplication = null;

}

}

}

/// <summary>
/// Subscribed to a progress's AbortChanged for the length of an operation; an abort request calls
/// Stop once, and a change back to false does nothing.
/// </summary>
private void OnAbortChanged(bool abort)

{

lock (mSyncRoot)

{

if ((abort && !mStop))

{

Stop();

}

}

}

/// <summary>
/// Sets the stop flag and passes the abort on to the running engine and to the progress of the
/// operation in flight; holding mSyncRoot keeps both fields from being swapped while they are used.
/// </summary>
public void Stop()

{

lock (mSyncRoot)

{

mStop = true;

if (!(mEngineApplication == null))

{

mEngineApplication.SetAbort(true);

}

if (!(mProgress == null))

{

mProgress.SetAbort(true);

}

}

}

/// <summary>
/// Operations call this at their start so a stop left from an earlier operation does not skip their
/// steps; it does not take back the abort already passed to the engine or progress.
/// </summary>
public void ClearStopped()

{

mStop = false;

}

public bool Stopped()

{

return (mStop);

}

/// <summary>
/// Prepares the adapter for a host: opens the named wait handle, keeps the host as the licensed
/// application (null when the host does not implement that interface), builds mConfiguration and
/// derives the session size and the include-update entry from it. A supplied dictionary replaces
/// the defaults instead of being merged with them, so keys it lacks are absent from mConfiguration.
/// </summary>
public bool Create(SyveTia.Common.ISyveTiaApplication application, System.Collections.Generic.Dictionary<string, string> paramConfiguration)

{

mAdapterWaitHandle = SyveTia.Common.Windows.WaitHandleClass.CreateWaitHandle("SyveTia.ePublisher.Adapter.Word");

mApplication = application as SyveTia.License.ISyveTiaLicensedApplication;

System.Collections.Generic.Dictionary<string, string> lcOverrides;

if (paramConfiguration != null)

{

lcOverrides = paramConfiguration;

}

else

{

lcOverrides = smDefaultConfiguration;

}

// mConfiguration is a new dictionary filled from the source, so later changes by the caller to its
// own dictionary, or to the static defaults, do not reach this adapter.
mConfiguration = new System.Collections.Generic.Dictionary<string, string>();

foreach (System.Collections.Generic.KeyValuePair<string, string> item in lcOverrides)

{

mConfiguration[item.Key] = item.Value;

}

// The session size is read once here; changing mConfiguration after Create does not change it.
mDocumentsPerWordSession = DocumentsPerWordSessionFromConfiguration();

if (UpdateExternalReferences())

{

// The registry policy is looked up only when external references are to be updated, and the result
// is stored as "true" or "false" for RefreshIncludes to compare; otherwise the key is removed, so
// a value supplied by the caller stays neither in the configuration nor in the checksum.
mConfiguration[INCLUDE_FIELDS_UPDATE_ALLOWED] = IncludeFieldsUpdateAllowed() ? "true" : "false";

}

else

{

mConfiguration.Remove(INCLUDE_FIELDS_UPDATE_ALLOWED);

}

mChecksum = null;

return true;

}

/// <summary>
/// Yields the session size: the default from smDefaultConfiguration, replaced by the configured
/// value when it parses as an invariant integer of at least 1. "25" gives 25; "0", "-3" or "ten"
/// log a warning naming the bad value and the default and give 10 with the shipped defaults; a
/// missing key gives the default without a warning.
/// </summary>
private int DocumentsPerWordSessionFromConfiguration()

{

int lcDocumentsPerWordSession = System.Convert.ToInt32(smDefaultConfiguration[DOCUMENTS_PER_WORD_SESSION], System.Globalization.CultureInfo.InvariantCulture);

string lcConfigured;

if (mConfiguration.TryGetValue(DOCUMENTS_PER_WORD_SESSION, out lcConfigured))

{

int lcParsed;

if (int.TryParse(lcConfigured, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out lcParsed) && (lcParsed >= 1))

{

lcDocumentsPerWordSession = lcParsed;

}

else

{

SyveTia.Common.Logging.Log.User.Warn(string.Format(Resources.GetString(Resources.Strings.DocumentsPerWordSessionInvalid), lcConfigured, lcDocumentsPerWordSession));

}

}

return lcDocumentsPerWordSession;

}

private bool UpdateExternalReferences()

{

string lcConfigured;

// True only when the key is present and its value is "true" in any letter case: "TRUE" counts,
// while "1" and "yes" do not.
return mConfiguration.TryGetValue(UPDATE_EXTERNAL_REFERENCES, out lcConfigured) && string.Equals(lcConfigured, "true", System.StringComparison.OrdinalIgnoreCase);

}

// INCLUDE fields may be refreshed only when external references are to be updated and the

// Office policy lets include fields update without a prompt.

private bool RefreshIncludes()

{

string lcConfigured;

// Create writes this entry as exactly "true" or "false", so the ordinal comparison here matches
// its own output.
return (UpdateExternalReferences() && mConfiguration.TryGetValue(INCLUDE_FIELDS_UPDATE_ALLOWED, out lcConfigured) && lcConfigured == "true");

}

// the Office policy that disables the include fields update warning: the policy keys of the

// user and of the machine are read first, then the user's own setting. A key that cannot be

// read counts as not allowed.

private static bool IncludeFieldsUpdateAllowed()

{

bool lcAllowed = false;

try

{

string lcOffice = InstalledWordOfficeVersion();

if (lcOffice != null)

{

string lcDomainPath = "Software\\Policies\\Microsoft\\Office\\" + lcOffice + "\\Word\\Security";

string lcPersonalPath = "Software\\Microsoft\\Office\\" + lcOffice + "\\Word\\Security";

// The three lookups run in order: the user's policy key, the machine's policy key, then the user's
// own Word security key. The first key that holds the value decides, so a policy value of 0 ends
// the search as not allowed even when the user's own setting is 1; no registered Word version
// gives false.
Microsoft.Win32.RegistryKey[] lcHives = new Microsoft.Win32.RegistryKey[] { Microsoft.Win32.Registry.CurrentUser, Microsoft.Win32.Registry.LocalMachine, Microsoft.Win32.Registry.CurrentUser };

string[] lcPaths = new string[] { lcDomainPath, lcDomainPath, lcPersonalPath };

for (int lcPathIndex = 0; lcPathIndex < lcHives.Length; lcPathIndex++)

{

using (Microsoft.Win32.RegistryKey lcKey = lcHives[lcPathIndex].OpenSubKey(lcPaths[lcPathIndex]))

{

object lcValue = (lcKey != null) ? lcKey.GetValue("DisableWarningOnIncludeFieldsUpdate") : null;

if (lcValue != null)

{

// The value is compared as invariant text, so a DWORD 1 and a string "1" both count as allowed,
// and any other value as not allowed.
lcAllowed = (System.Convert.ToString(lcValue, System.Globalization.CultureInfo.InvariantCulture) == "1");

break;

}

}

}

}

}

catch (System.Exception)

{

// an unreadable policy is read as unsuppressed

lcAllowed = false;

}

return lcAllowed;

}

// the Office version of the registered Word, e.g. "16.0"; null when none is registered

private static string InstalledWordOfficeVersion()

{

string lcVersion = null;

// Reads the default value of the Word.Application CurVer key under ClassesRoot.
// "Word.Application.15" gives "15.0"; a missing key, a value without the prefix or a suffix that
// is not an integer gives null.
using (Microsoft.Win32.RegistryKey lcKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("Word.Application\\CurVer"))

{

string lcCurrent = (lcKey != null) ? (lcKey.GetValue(null) as string) : null;

int lcNumber;

if ((lcCurrent != null) && lcCurrent.StartsWith("Word.Application.", System.StringComparison.OrdinalIgnoreCase) && int.TryParse(lcCurrent.Substring("Word.Application.".Length), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out lcNumber))

{

lcVersion = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.0", lcNumber);

}

}

return lcVersion;

}

/// <summary>
/// Returns a document already open in Word when FindOpenDocument finds one, searching the user's
/// running Word too when ParamAllowActiveApplication is set; otherwise opens the file in the
/// engine. If Open throws, the exception is swallowed and the open documents are searched once
/// more, and a match found then gets CloseOnDispose when it was requested. Null comes back when
/// both lookups fail, and every caller here checks for it.
/// </summary>
private WordDocument GetWordDocument(string ParamDocumentPath, bool ParamAllowActiveApplication, bool ParamReadOnly, bool ParamCloseOnDispose)

{

WordDocument lcWordDocument = WordDocument.FindOpenDocument(ParamDocumentPath, ParamAllowActiveApplication);

if ((lcWordDocument == null))

{

// if it doesn't exist in a currently open Word document, open it up.

try

{

lcWordDocument = EngineApplication.Open(ParamDocumentPath, ParamReadOnly, ParamCloseOnDispose);

}

catch

{

lcWordDocument = WordDocument.FindOpenDocument(ParamDocumentPath, ParamAllowActiveApplication);

if ((lcWordDocument != null))

{

if (ParamCloseOnDispose)

{

lcWordDocument.CloseOnDispose = ParamCloseOnDispose;

}

}

}

if ((lcWordDocument != null))

{

// The checked flags are set only on documents reached through this branch; a document that was
// already open before the call keeps its own state.
lcWordDocument.GrammarChecked = true;

lcWordDocument.SpellingChecked = true;

}

}

return lcWordDocument;

}

/// <summary>
/// Returns the static dictionary itself, so a caller that changes it changes the defaults for every
/// adapter in the process.
/// </summary>
public System.Collections.Generic.Dictionary<string, string> DefaultConfiguration

{

get

{

return smDefaultConfiguration;

}

}

/// <summary>
/// Returns the live dictionary that an engine started after Create also holds, so changes made
/// through it reach Word without a new Create; the cached checksum does not follow them.
/// </summary>
public System.Collections.Generic.Dictionary<string, string> Configuration

{

get

{

return mConfiguration;

}

}

// merges key of mergeHash into targetHash if it doesn't already exist

private void MergeStringKeyHashes(System.Collections.IDictionary targetHash, System.Collections.IDictionary mergeHash)

{

// For example, with "Heading 1" already in the target, the value from mergeHash is ignored, so
// across several files the value from the first file that had the key is kept.
foreach (string item in mergeHash.Keys)

{

if ((!targetHash.Contains(item)))

{

targetHash[item] = mergeHash[item];

}

}

}

/// <summary>
/// Opens the file read-only with close on dispose and maps the engine's answer with case-sensitive
/// comparisons: "toc" gives TOC, but "TOC", any unknown string or a file that cannot be opened
/// gives Normal.
/// </summary>
public DocumentEntry.DocumentType GetDocumentType(SyveTia.Common.Logging.IProgress progress, string documentPath)

{

DocumentEntry.DocumentType lcDocType = DocumentEntry.DocumentType.Normal;

using (WordDocument lcWordDocument = GetWordDocument(documentPath, false, true, true))

{

if (lcWordDocument != null)

{

string lcDocType2 = lcWordDocument.GetDocumentType();

if (string.Compare(lcDocType2, "normal", System.StringComparison.Ordinal) == 0)

{

lcDocType = DocumentEntry.DocumentType.Normal;

}

else if (string.Compare(lcDocType2, "toc", System.StringComparison.Ordinal) == 0)

{

lcDocType = DocumentEntry.DocumentType.TOC;

}

else if (string.Compare(lcDocType2, "index", System.StringComparison.Ordinal) == 0)

{

lcDocType = DocumentEntry.DocumentType.Index;

}

else if (string.Compare(lcDocType2, "frontmatter", System.StringComparison.Ordinal) == 0)

{

lcDocType = DocumentEntry.DocumentType.FrontMatter;

}

else if (string.Compare(lcDocType2, "book", System.StringComparison.Ordinal) == 0)

{

lcDocType = DocumentEntry.DocumentType.Book;

}

else

lcDocType = DocumentEntry.DocumentType.Normal;

}

}

return lcDocType;

}

/// <summary>
/// Scans every file and merges the names each found category holds into the given dictionaries,
/// skipping categories whose dictionary is null; the cross-reference list is then refilled with the
/// fixed formats. Returns true only when the scan was not stopped and at least one query succeeded.
/// </summary>
public bool GetDocumentComponents(SyveTia.Common.Logging.IProgress progress, System.Collections.IList filePathList, System.Collections.IDictionary conditionsHash, System.Collections.IDictionary conditionExpressionsHash, System.Collections.IDictionary variablesHash, System.Collections.IDictionary paragraphStylesHash, System.Collections.IDictionary characterStylesHash, System.Collections.IDictionary tableStylesHash, System.Collections.IDictionary markerTypesHash, System.Collections.IDictionary graphicStylesHash, System.Collections.IDictionary pageStylesHash, System.Collections.IList xrefsList)

{

bool lcGotItems = false;

// Counts successful queries, not names: three files where only variables are found give 3, and one
// file with paragraph and character styles gives 2.
int lcFoundItems = 0;

int lcFileCount = filePathList.Count;

int lcStepCount = 0;

ClearStopped();

// The first update carries the scanning message with step 0; each file's update carries only its
// file name, with steps running from 1 to the file count.
OnUpdateStatus(0, lcFileCount, lcStepCount, new string[] {SCANNINGFILE_MSG, null});

System.Collections.Hashtable lcFoundHash = new System.Collections.Hashtable();

for (int lcCount = 0; (lcCount < lcFileCount); lcCount++)

{

// A stop ends the loop early; the cross-reference list is still refilled, but the result is then
// false.
if (Stopped())

break;

string lcFile = (string) filePathList[lcCount];

lcStepCount++;

OnUpdateStatus(0, lcFileCount, lcStepCount, new string[] {null, System.IO.Path.GetFileName(lcFile)});

// Word is reset before the files at indexes 0, 16, 32 and so on, so each batch of 16 files starts
// in a fresh instance; with 40 files that is before the 1st, 17th and 33rd.
if ((lcCount % 16 == 0))

{

ResetEngineApplication();

}

using (WordDocument lcWordDocument = GetWordDocument(lcFile, false, true, true))

{

if (lcWordDocument != null)

{

// GET CONDITIONS

if (conditionsHash != null)

{

if (lcWordDocument.GetMediaTypes(lcFoundHash))

{

string lcState;

foreach (string key in lcFoundHash.Keys) {

if (!conditionsHash.Contains(key))

{

// A condition whose reported value is "false" in any letter case becomes "visible", any other
// value "hidden"; conditions already in conditionsHash keep their state.
lcState = string.Compare(lcFoundHash[key].ToString(), "false", true) == 0 ? "visible" : "hidden";

conditionsHash[key] = lcState;

}

}

lcFoundItems++;

}

}

// GET VARIABLES

if (variablesHash != null)

{

if (lcWordDocument.GetCustomDocumentProperties(lcFoundHash))

{

MergeStringKeyHashes(variablesHash, lcFoundHash);

lcFoundItems++;

}

}

// GET PARAGRAPH STYLES

if (paragraphStylesHash != null)

{

if (lcWordDocument.GetInUseParagraphStyles(lcFoundHash))

{

MergeStringKeyHashes(paragraphStylesHash, lcFoundHash);

lcFoundItems++;

}

}

// GET CHARACTER STYLES

if (characterStylesHash != null)

{

if (lcWordDocument.GetInUseCharacterStyles(lcFoundHash))

{

MergeStringKeyHashes(characterStylesHash, lcFoundHash);

lcFoundItems++;

}

}

// GET TABLE STYLES

if (tableStylesHash != null)

{

if (lcWordDocument.GetInUseTableStyles(lcFoundHash))

{

MergeStringKeyHashes(tableStylesHash, lcFoundHash);

lcFoundItems++;

}

}

// GET MARKER TYPE

if (markerTypesHash != null)

{

if (lcWordDocument.GetInUseMarkerTypes(lcFoundHash))

{

MergeStringKeyHashes(markerTypesHash, lcFoundHash);

lcFoundItems++;

}

}

// GET GRAPHIC STYLES

if (graphicStylesHash != null)

{

if (lcWordDocument.GetInUseGraphicStyles(lcFoundHash))

{

MergeStringKeyHashes(graphicStylesHash, lcFoundHash);

lcFoundItems++;

}

}

// GET PAGE STYLES

if (pageStylesHash != null)

{

if (lcWordDocument.GetInUsePageStyles(lcFoundHash))

{

MergeStringKeyHashes(pageStylesHash, lcFoundHash);

lcFoundItems++;

}

}

}

}

}

// The formats are listed even when no file could be opened, and the list is cleared first so
// repeated calls do not add duplicates.
if ((xrefsList != null))

{

xrefsList.Clear();

for (int i = 0; (i < XRefFormats.Length); i++)

{

xrefsList.Add(new DocumentXRef(XRefFormats[i], XRefFormats[i]));

}

}

if (!Stopped())

{

lcGotItems = (lcFoundItems > 0);

}

return lcGotItems;

}

/// <summary>
/// Returns false both when the ID is absent and when the file cannot be opened.
/// </summary>
public bool CheckForUniqueId(string filename, string uniqueid)

{

bool oldResult = false;

using (WordDocument document = GetWordDocument(filename, false, true, true))

{

if ((document != null))

{

oldResult = document.ContainsUniqueID(uniqueid);

}

}

return oldResult;

}

/// <summary>
/// Each value of the table is a SortedList keyed by position whose values are unique-ID strings;
/// each string is replaced in place by the bool from ContainsUniqueID. A file that cannot be opened
/// keeps its strings. Replacing values by index leaves the keys and count unchanged, so the index
/// loop stays valid.
/// </summary>
public void CheckForUniqueIds(System.Collections.Hashtable fileuniquehash)

{

System.Collections.IDictionaryEnumerator lcEnumerator = fileuniquehash.GetEnumerator();

while (lcEnumerator.MoveNext())

{

string lcFilename = (string) lcEnumerator.Key;

System.Collections.SortedList lcUnqHash = ((System.Collections.SortedList) lcEnumerator.Value);

using (WordDocument lcDocument = GetWordDocument(lcFilename, false, true, true))

{

if ((lcDocument != null))

{

for (int i = 0; (i < lcUnqHash.Count); i++)

{

int lcFoundPos = (int) lcUnqHash.GetKey(i);

string lcUnq = (string) lcUnqHash.GetByIndex(i);

lcUnqHash.SetByIndex(i, lcDocument.ContainsUniqueID(lcUnq));

}

}

}

}

}

/// <summary>
/// Works on the user's running Word, not on the engine. Both out values start empty, and any
/// exception from finding Word or reanchoring is swallowed and gives false.
/// </summary>
public bool ReanchorDiscussion(out string ParamUniquePath, out string ParamUniqueID)

{

bool oldResult = false;

ParamUniqueID = string.Empty;

ParamUniquePath = string.Empty;

try

{

using (WordApplication lcWordApplication = WordApplication.GetActive())

{

oldResult = lcWordApplication.Reanchor(out ParamUniquePath, out ParamUniqueID);

}

}

catch (System.Exception)

{

}

return oldResult;

}

/// <summary>
/// Opens the file writable, allows the user's running Word and does not close the document on
/// disposal, so it stays open after navigation; true means only that the document was reached.
/// </summary>
public bool NavigateDiscussion(string docPath, string commentID)

{

bool oldResult = false;

using (WordDocument lcDocument = this.GetWordDocument(docPath, true, false, false))

{

if ((lcDocument != null))

{

lcDocument.Activate();

lcDocument.Navigate(commentID);

oldResult = true;

}

}

return oldResult;

}

/// <summary>
/// Hands the engine a temporary list of unique IDs, one key of ParamUniques per line; the table's
/// values are not written. A read-only document gives false without starting Word, and the list
/// file is deleted in the finally block whether the engine call succeeds or throws.
/// </summary>
public bool UpdateUniqueIDs(string ParamDocPath, System.Collections.Hashtable ParamUniques)

{

bool oldResult = false;

// cannot be readonly

if (!SyveTia.Common.FileUtil.IsReadOnly(ParamDocPath))

{

string lcUniqueIDFilePath = SyveTia.Common.IO.Path.Unique.GetUniqueTempFilePath();

try

{

// The stream is closed by its using block before the engine call, so Word reads a complete file;
// FileShare.None keeps other writers out while it is written.
using (System.IO.FileStream lcFileStream = new System.IO.FileStream(lcUniqueIDFilePath, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None, 8192))

{

if ((ParamUniques != null))

{

System.Collections.IDictionaryEnumerator lcEnum2 = ParamUniques.GetEnumerator();

// UTF8Encoding(true) only affects GetPreamble, which is not called, so the file holds no
// byte-order mark; with null ParamUniques the file is left empty.
System.Text.UTF8Encoding lcUTF8Encoding = new System.Text.UTF8Encoding(true);

byte[] lcNewlineBytes = lcUTF8Encoding.GetBytes(System.Environment.NewLine);

while (lcEnum2.MoveNext())

{

byte[] lcBytes = lcUTF8Encoding.GetBytes(((string) (lcEnum2.Key)));

lcFileStream.Write(lcBytes, 0, lcBytes.Length);

lcFileStream.Write(lcNewlineBytes, 0, lcNewlineBytes.Length);

}

}

}

oldResult = EngineApplication.UpdateUniqueIDs(ParamDocPath, lcUniqueIDFilePath);

}

finally

{

if (SyveTia.Common.LongPathIO.FileExists(lcUniqueIDFilePath))

{

SyveTia.Common.LongPathIO.DeleteFile(lcUniqueIDFilePath);

}

}

}

return oldResult;

}

public bool GetBookComponents(SyveTia.Common.Logging.IProgress ParmaProgress, string ParamDocPath, System.Collections.IList ParamFiles)

{

bool oldResult = false;

// The list is cleared first, so a caller sees an empty list whenever the result is false; only a
// document of type "book" is asked for its subdocuments.
ParamFiles.Clear();

using (WordDocument lcWordDoc1 = GetWordDocument(ParamDocPath, false, true, true))

{

if (!(lcWordDoc1 == null))

{

string docType1 = lcWordDoc1.GetDocumentType();

if (docType1 == "book")

{

oldResult = lcWordDoc1.GetAllSubDocNames(ParamFiles);

}

}

}

return oldResult;

}

public bool GetFileIncludes(string filePath, System.Collections.IList includes)

{

// Include files are not reported for Word documents; the list is left as given.
return (false);

}

private void OnUpdateStatus(int min, int max, int current, string[] message)

{

if ((UpdateStatus != null))

{

UpdateStatus(new StatusUpdateArgs(min, max, current, message));

}

}

/// <summary>
/// Maps Word's major version to its release name; numbers not listed, such as 13 or 16, come back
/// as plain digits, so 16 gives "16".
/// </summary>
private string TranslateWordVersion(int wordVersionAsInt)

{

string wordVersion;

switch(wordVersionAsInt)

{

case 15:

wordVersion = "2013";

break;

case 14:

wordVersion = "2010";

break;

case 12:

wordVersion = "2007";

break;

case 11:

wordVersion = "2003";

break;

case 10:

wordVersion = "2002";

break;

case 9:

wordVersion = "2000";

break;

case 8:

wordVersion = "97/98";

break;

case 7:

wordVersion = "95";

break;

default:

wordVersion = string.Format("{0}", wordVersionAsInt);

break;

}

return wordVersion;

}

/// <summary>
/// Logs an error naming the release when Word is older than version 12, for example "2003" for 11;
/// a version string that failed to parse counts as 0 and is reported as "0". Only logging happens
/// here and the conversion goes on.
/// </summary>
private void DeprecationWarning(WordApplication paramWordApplication)

{

int lcErrorVersion = 12;

int lcWarnVersion = 12;

int lcWordVersion = DetermineWordVersion(paramWordApplication);

string lcWordVersionString = TranslateWordVersion(lcWordVersion);

if (lcWordVersion < lcErrorVersion)

{

SyveTia.Common.Logging.Log.User.Error(string.Format(Resources.GetString(Resources.Strings.WordVersionUnsupported), lcWordVersionString));

}

else if (lcWordVersion < lcWarnVersion)

{

SyveTia.Common.Logging.Log.User.Warn(string.Format(Resources.GetString(Resources.Strings.WordVersionDeprecated), lcWordVersionString));

}

}

/// <summary>
/// Produces the destination document from the source in at most two attempts. An attempt copies the
/// source to a working file, saves it as the destination, edits the destination package and then
/// drives the engine through preprocessing, properties, conditions, cross-references, deletion,
/// update and the end phase. A failing step on the first attempt leaves through continue, whose
/// finally block resets Word, and the loop starts over; on the last attempt the step logs an error
/// and calls Stop, and later steps see Stopped and are skipped.
/// </summary>
public bool DuplicateDocumentAndApplySettings

(

SyveTia.Common.Logging.IProgress ParamProgress,

string ParamDocumentPath,

string ParamDuplicateDocumentPath,

bool ParamReapplyListTemplates,

System.Collections.IDictionary ParamVariables,

System.Collections.IDictionary ParamConditions,

System.Collections.IDictionary ParamConditionExpressions,

System.Collections.IList ParamXRefFormats,

string ParamType

)

{

bool lcSuccess = false;

// Validate runs outside the attempt loop and its catch, so a license failure reaches the caller as
// a LicenseException instead of being swallowed.
Validate();

// number of times to attempt document conversion

// currently set to two tries then quit

using (ParamProgress.CreateStep(1))

{

int lcCurrentAttempt, lcMaxAttempt;

lcMaxAttempt = 2;

lcCurrentAttempt = 0;

// The loop ends on abort, on success or after lcMaxAttempt attempts; the progress abort is checked
// here between attempts and through Stopped inside an attempt.
while (!(ParamProgress.Abort) && !lcSuccess && lcCurrentAttempt < lcMaxAttempt)

{

lcCurrentAttempt++;

try

{

// Starts a new instance of Word after the configured number of documents

// or when a previous attempt failed.

if (lcCurrentAttempt > 1 || mWordSessionDocumentCount >= mDocumentsPerWordSession)

{

// A reset here replaces a Word used by a failed attempt or one that has already converted
// mDocumentsPerWordSession documents; the next EngineApplication read starts the new instance.
ResetEngineApplication();

}

// adds a minimum version of Word 2007 limitation

DeprecationWarning(EngineApplication);

// create engine application when needed

using (ParamProgress.CreateStep(9))

{

// with abort changed event from progress

SyveTia.Common.Logging.AbortChangedHandler lcAbortChangedHandler = new SyveTia.Common.Logging.AbortChangedHandler(OnAbortChanged);

// The handler is added for each attempt and removed in the finally block, so an abort raised while
// Word works calls Stop, which passes the abort to the engine.
ParamProgress.AbortChanged += lcAbortChangedHandler;

// Clears a stop left by an earlier call; an abort already set on the progress is turned straight
// back into a stop below.
ClearStopped();

if (ParamProgress.Abort)

{

Stop();

}

string lcOpenDocument = "";

try

{

lock (mSyncRoot)

{

// Publishing the progress lets Stop reach it while this attempt runs; the finally block clears it
// again.
mProgress = ParamProgress;

}

// Ensure that the destination of the copy does not exist before we do anything

if (SyveTia.Common.LongPathIO.FileExists(ParamDuplicateDocumentPath))

{

// The read-only attribute is cleared first so the old destination can be deleted; the copy and
// SaveAs below then write a new file.
SyveTia.Common.FileUtil.UnsetReadOnly(ParamDuplicateDocumentPath);

SyveTia.Common.LongPathIO.DeleteFile(ParamDuplicateDocumentPath);

}

// The working copy sits beside the destination and keeps the source's extension after a ".wwdoc"
// marker: destination out\a.xml with source in\a.docx gives out\a.wwdoc.docx. The finally block
// deletes it after each attempt.
lcOpenDocument = System.IO.Path.ChangeExtension(ParamDuplicateDocumentPath, ".wwdoc" + System.IO.Path.GetExtension(ParamDocumentPath));

using (ParamProgress.CreateStep(1))

{

//

// copy the original file - used to 'perform work' on document!

//

if (!(Stopped()))

{

try

{

// The copy overwrites a working file left by an earlier attempt, and the read-only attribute is
// cleared so Word can open and save it.
SyveTia.Common.LongPathIO.CopyFile(ParamDocumentPath, lcOpenDocument, true);

SyveTia.Common.FileUtil.UnsetReadOnly(lcOpenDocument);

}

catch (System.Exception)

{

// The same pattern follows every step below: a failure on attempt 1 retries through continue; a
// failure on the last attempt logs the step unless the user aborted, then calls Stop so the
// remaining steps are skipped.
if (lcCurrentAttempt < lcMaxAttempt)

continue;

if (!(ParamProgress.Abort))

{

SyveTia.Common.Logging.Log.User.Error(string.Format(Resources.GetString(Resources.Strings.AdapterFailedInMethodAtStep), "Word", "DuplicateDocumentAndApplySettings", "1: Copy"));

}

Stop();

}

}

}

using (ParamProgress.CreateStep(1))

{

//

// save it as the Publish destination

//

if (!(Stopped()))

{

bool lcFlag = false;

bool lcNeedOpenNewInstance = false;

// The package test opens the working copy as a zip; .doc, .rtf and .txt files are not packages and
// take the Word branch, as does a .docm, whose main part has a different content type.
if (IsWordDocumentPackage(lcOpenDocument))

{

// Already a Word document package: the working copy itself becomes the converted document.

SyveTia.Common.LongPathIO.CopyFile(lcOpenDocument, ParamDuplicateDocumentPath, true);

// The copy counts as a successful save; this document is not opened in Word for this step.
lcFlag = true;

}

else

{

// The working copy is opened writable and closed when the using block ends, before any second
// opening below.
using (WordDocument lcDocument = EngineApplication.Open(lcOpenDocument, false, true))

{

if ((lcDocument.SaveFormat == ((int) (WordConstants.WDFORMATDOCUMENT)))

|| (lcDocument.SaveFormat == ((int) (WordConstants.WDFORMATXMLDOCUMENT))))

{

// processing on these types keeps the original file format in tact

lcNeedOpenNewInstance = true;

}

else

{

// grammar and spelling need to be disabled before save for workers

lcDocument.GrammarChecked = true;

lcDocument.SpellingChecked = true;

// now save as

lcFlag = (EngineApplication.LockExternalReferences(lcDocument.FullName) && lcDocument.SaveAs(ParamDuplicateDocumentPath, true));

}

}

// Had to open file from disk to save the document file type in tact

if (lcNeedOpenNewInstance)

{

SyveTia.Common.LongPathIO.CopyFile(lcOpenDocument, ParamDuplicateDocumentPath, true);

using (WordDocument lcDocument2 = EngineApplication.Open(ParamDuplicateDocumentPath, false, true))

{

// Always set these two before any operations, otherwise it will cause grammar and spell checking dialogs to appear and break the conversion

lcDocument2.GrammarChecked = true;

lcDocument2.SpellingChecked = true;

// LockExternalReferences runs first and, through &&, SaveAs runs only when it succeeds; either
// failure leaves lcFlag false and the step fails. The reopened copy is saved onto its own path.
lcFlag = (EngineApplication.LockExternalReferences(lcDocument2.FullName) && lcDocument2.SaveAs(ParamDuplicateDocumentPath, true));

}

}

}

if (!lcFlag)

{

if (lcCurrentAttempt < lcMaxAttempt)

continue;

if (!(ParamProgress.Abort))

{

SyveTia.Common.Logging.Log.User.Error(string.Format(Resources.GetString(Resources.Strings.AdapterFailedInMethodAtStep), "Word", "DuplicateDocumentAndApplySettings", "2: Word.SaveAs"));

}

Stop();

}

}

if (!(Stopped()))

{

string lcErrorMessage;

// This and the next two steps open the destination as a zip package; a destination that is not one
// throws inside them, and the step fails with the exception's message, which is logged on the last
// attempt.
bool lcSaveOK = RelinkExternalImages(ParamDuplicateDocumentPath, ParamDocumentPath, out lcErrorMessage);

if (!lcSaveOK)

{

if (lcCurrentAttempt < lcMaxAttempt)

continue;

if (!(ParamProgress.Abort))

{

SyveTia.Common.Logging.Log.User.Error(string.Format(Resources.GetString(Resources.Strings.AdapterFailedInMethodAtStep), "Word", "DuplicateDocumentAndApplySettings", "2: RelinkExternalImages"));

if (lcErrorMessage != null)

{

SyveTia.Common.Logging.Log.User.Error(lcErrorMessage);

}

}

Stop();

}

}

if (!(Stopped()))

{

string lcErrorMessage;

// Reports only and writes no part back; it fails only when an exception occurs while reading or
// scanning the package.
bool lcSaveOK = ScanExternalReferences(ParamDuplicateDocumentPath, ParamDocumentPath, out lcErrorMessage);

if (!lcSaveOK)

{

if (lcCurrentAttempt < lcMaxAttempt)

continue;

if (!(ParamProgress.Abort))

{

SyveTia.Common.Logging.Log.User.Error(string.Format(Resources.GetString(Resources.Strings.AdapterFailedInMethodAtStep), "Word", "DuplicateDocumentAndApplySettings", "2: ScanExternalReferences"));

if (lcErrorMessage != null)

{

SyveTia.Common.Logging.Log.User.Error(lcErrorMessage);

}

}

Stop();

}

}

if (!(Stopped()))

{

string lcErrorMessage;

bool lcSaveOK = DetachExternalSources(ParamDuplicateDocumentPath, ParamDocumentPath, out lcErrorMessage);

if (!lcSaveOK)

{

if (lcCurrentAttempt < lcMaxAttempt)

continue;

if (!(ParamProgress.Abort))

{

SyveTia.Common.Logging.Log.User.Error(string.Format(Resources.GetString(Resources.Strings.AdapterFailedInMethodAtStep), "Word", "DuplicateDocumentAndApplySettings", "2: DetachExternalSources"));

if (lcErrorMessage != null)

{

SyveTia.Common.Logging.Log.User.Error(lcErrorMessage);

}

}

Stop();

}

}

}

//

// Set various properties on said output destination

//

using (ParamProgress.CreateStep(1))

{

if (!(Stopped()))

{

// Fetch the built-in style name map before the document is processed.

string lcErrorMessage;

// The built-in style name map is needed only for XML output; it is fetched once per process, so
// later documents pass this check at once.
if (ParamType == "XML" && !EnsureBuiltInStyleNames(out lcErrorMessage))

{

if (lcCurrentAttempt < lcMaxAttempt)

continue;

if (!(ParamProgress.Abort))

{

SyveTia.Common.Logging.Log.User.Error(string.Format(Resources.GetString(Resources.Strings.AdapterFailedInMethodAtStep), "Word", "DuplicateDocumentAndApplySettings", "3: Word.WriteBuiltInStyleNames"));

// The exception's message is logged when there is one; otherwise the engine reported failure or
// gave no names, and the blocked-macros warning is added when it may apply.
if (lcErrorMessage != null)

{

SyveTia.Common.Logging.Log.User.Error(lcErrorMessage);

}

else if (WordMacrosMayBeBlocked())

{

SyveTia.Common.Logging.Log.User.Warn(Resources.GetString(Resources.Strings.WordMacrosPossiblyBlocked));

}

}

Stop();

}

}

if (!(Stopped()))

{

// establish metadata

bool lcFlag = EngineApplication.BeginPreProcessPhase(ParamDuplicateDocumentPath, ParamReapplyListTemplates, ParamDocumentPath);

// On the last attempt the macros warning is preferred; if macros ran and Word is still alive a
// could-not-prepare warning names the source, and if Word died the final report below covers it.
if (!lcFlag)

{

if (lcCurrentAttempt < lcMaxAttempt)

continue;

if (!(ParamProgress.Abort))

{

SyveTia.Common.Logging.Log.User.Error(string.Format(Resources.GetString(Resources.Strings.AdapterFailedInMethodAtStep), "Word", "DuplicateDocumentAndApplySettings", "3: Word.BeginPreProcessPhase"));

if (WordMacrosMayBeBlocked())

{

SyveTia.Common.Logging.Log.User.Warn(Resources.GetString(Resources.Strings.WordMacrosPossiblyBlocked));

}

else if (!WordStoppedUnexpectedly())

{

SyveTia.Common.Logging.Log.User.Warn(string.Format(Resources.GetString(Resources.Strings.WordCouldNotPrepareDocument), ParamDocumentPath));

}

}

Stop();

}

}

}

using (ParamProgress.CreateStep(1))

{

if (!(Stopped()))

{

bool lcFlag = EngineApplication.SetDocumentProperties(ParamVariables);

if (!lcFlag)

{

if (lcCurrentAttempt < lcMaxAttempt)

continue;

if (!(ParamProgress.Abort))

{

SyveTia.Common.Logging.Log.User.Error(string.Format(Resources.GetString(Resources.Strings.AdapterFailedInMethodAtStep), "Word", "DuplicateDocumentAndApplySettings", "4: Word.SetDocumentProperties"));

}

Stop();

}

}

}

using (ParamProgress.CreateStep(1))

{

if (!(Stopped()))

{

bool lcFlag = EngineApplication.SetConditions(ParamConditions);

if (!lcFlag)

{

if (lcCurrentAttempt < lcMaxAttempt)

continue;

if (!(ParamProgress.Abort))

{

SyveTia.Common.Logging.Log.User.Error(string.Format(Resources.GetString(Resources.Strings.AdapterFailedInMethodAtStep), "Word", "DuplicateDocumentAndApplySettings", "5: Word.SetConditions"));

}

Stop();

}

}

}

using (ParamProgress.CreateStep(1))

{

if (!(Stopped()))

{

// The overrides must be registered before they are applied; a failed registration and a failed
// DoXRefOverrides follow the same retry pattern.
bool lcRegisterFlag = EngineApplication.RegisterXRefOverrides(ParamXRefFormats);

if (lcRegisterFlag)

{

bool lcFlag = EngineApplication.DoXRefOverrides();

if (!lcFlag)

{

if (lcCurrentAttempt < lcMaxAttempt)

continue;

if (!(ParamProgress.Abort))

{

SyveTia.Common.Logging.Log.User.Error(string.Format(Resources.GetString(Resources.Strings.AdapterFailedInMethodAtStep), "Word", "DuplicateDocumentAndApplySettings", "6: Word.DoXRefOverrides"));

}

Stop();

}

}

else

{

if (lcCurrentAttempt < lcMaxAttempt)

continue;

if (!(ParamProgress.Abort))

{

SyveTia.Common.Logging.Log.User.Error(string.Format(Resources.GetString(Resources.Strings.AdapterFailedInMethodAtStep), "Word", "DuplicateDocumentAndApplySettings", "5: Word.RegisterXRefOverrides"));

}

Stop();

}

}

}

using (ParamProgress.CreateStep(1))

{

if (!(Stopped()))

{

bool lcFlag = EngineApplication.DeleteUnusableItems(ParamType);

if (!lcFlag)

{

if (lcCurrentAttempt < lcMaxAttempt)

continue;

if (!(ParamProgress.Abort))

{

SyveTia.Common.Logging.Log.User.Error(string.Format(Resources.GetString(Resources.Strings.AdapterFailedInMethodAtStep), "Word", "DuplicateDocumentAndApplySettings", "7: Word.DeleteUnusableItems"));

}

Stop();

}

}

}

using (ParamProgress.CreateStep(1))

{

if (!(Stopped()))

{

// The engine gets the output type and the source document's directory, not the destination's.
bool lcFlag = EngineApplication.UpdateDocument(ParamType, SyveTia.Common.FileUtil.GetDirectoryName(ParamDocumentPath));

if (!lcFlag)

{

if (lcCurrentAttempt < lcMaxAttempt)

continue;

if (!(ParamProgress.Abort))

{

SyveTia.Common.Logging.Log.User.Error(string.Format(Resources.GetString(Resources.Strings.AdapterFailedInMethodAtStep), "Word", "DuplicateDocumentAndApplySettings", "8: Word.UpdateDocument"));

}

Stop();

}

}

}

using (ParamProgress.CreateStep(1))

{

if (!(Stopped()))

{

bool lcFlag = EngineApplication.EndPreProcessPhase();

if (lcFlag)

{

string lcErrorMessage;

// For XML output, success also needs the styles aliasing, which edits the destination package
// after EndPreProcessPhase; for other types EndPreProcessPhase alone decides.
if (ParamType == "XML" && !AliasBuiltInStyles(ParamDuplicateDocumentPath, out lcErrorMessage))

{

if (lcCurrentAttempt < lcMaxAttempt)

continue;

if (!(ParamProgress.Abort))

{

SyveTia.Common.Logging.Log.User.Error(string.Format(Resources.GetString(Resources.Strings.AdapterFailedInMethodAtStep), "Word", "DuplicateDocumentAndApplySettings", "9: AliasBuiltInStyles"));

if (lcErrorMessage != null)

{

SyveTia.Common.Logging.Log.User.Error(lcErrorMessage);

}

}

Stop();

}

else

{

// The only place that sets success, so any skipped or failed step leaves the result false.
lcSuccess = true;

}

}

else

{

if (lcCurrentAttempt < lcMaxAttempt)

continue;

if (!(ParamProgress.Abort))

{

SyveTia.Common.Logging.Log.User.Error(string.Format(Resources.GetString(Resources.Strings.AdapterFailedInMethodAtStep), "Word", "DuplicateDocumentAndApplySettings", "9: Word.EndPreProcessPhase"));

}

Stop();

}

}

}

}

finally

{

// This cleanup runs after every attempt, including one left by continue or by an exception:
// unsubscribe, forget the progress, report a last-attempt failure, count the document, decide on a
// reset and delete the working copy.
ParamProgress.AbortChanged -= lcAbortChangedHandler;

lock (mSyncRoot)

{

mProgress = null;

}

// The last attempt failed: tell the user about a Word dialog that blocked the

// conversion, with its text when it had any, or that Word stopped unexpectedly.

if (!lcSuccess && lcCurrentAttempt >= lcMaxAttempt)

{

// The dialog title and text are read before the engine is reset below, since both getters return
// null once the engine is gone.
string lcDialogTitle = WordBlockingDialogTitle();

string lcDialogText = WordBlockingDialogText();

if (lcDialogTitle != null && !string.IsNullOrEmpty(lcDialogText))

{

SyveTia.Common.Logging.Log.User.Warn(string.Format(Resources.GetString(Resources.Strings.WordDialogBlockedConversionWithText), ParamDocumentPath, lcDialogTitle, WordApplication.DialogTimeout, lcDialogText));

}

else if (lcDialogTitle != null)

{

SyveTia.Common.Logging.Log.User.Warn(string.Format(Resources.GetString(Resources.Strings.WordDialogBlockedConversion), ParamDocumentPath, lcDialogTitle, WordApplication.DialogTimeout));

}

else if (WordStoppedUnexpectedly())

{

SyveTia.Common.Logging.Log.User.Warn(string.Format(Resources.GetString(Resources.Strings.WordStoppedUnexpectedly), ParamDocumentPath));

}

}

// Counted whether the attempt succeeded or not, so a failing document also uses up room in the
// session.
mWordSessionDocumentCount++;

// Word is kept only after a first-attempt success that was not stopped and while the session has
// room. With 10 documents per session the count reaches 10 on the tenth document and Word is
// reset, so each instance converts at most 10; with 1, Word is reset after every document.
if (lcSuccess && !Stopped() && lcCurrentAttempt <= 1 && mWordSessionDocumentCount < mDocumentsPerWordSession)

{

// Word instance kept alive while mWordSessionDocumentCount is less than

// mDocumentsPerWordSession, but only when so far successful on first

// attempt (otherwise perform another attempt with new instance)

}

else

{

ResetEngineApplication();

}

//

// delete uniq'd source file if it was required

//

if ((lcOpenDocument.Length > 0))

{

// The working copy is deleted after every attempt, including failed ones, so a retry copies the
// source afresh.
if (SyveTia.Common.LongPathIO.FileExists(lcOpenDocument))

{

SyveTia.Common.FileUtil.DeleteFile(lcOpenDocument, true, false);

}

}

}

}

}

catch

{

}

}

}

// Exceptions inside an attempt are swallowed by the empty catch around it, so apart from the
// license check this method reports failure by returning false, and an exception on the first
// attempt leads to a second attempt.
return lcSuccess;

}

// Has the engine write a scratch document whose styles carry each built-in style's display

// name in their aliases, and reads the style name -> display name map back from its styles

// part. The map is kept for the life of the process and filled under a lock.

private bool EnsureBuiltInStyleNames(out string ParamErrorMessage)

{

bool lcSuccess = false;

ParamErrorMessage = null;

lock (smBuiltInStyleNamesLock)

{

// Once filled, the map is shared by every adapter in the process and is not filled again.
if (smBuiltInStyleNames != null)

{

lcSuccess = true;

}

else

{

string lcUniqueId = SyveTia.Common.IO.Path.Unique.GetUniqueTempFilePath();

// The scratch file gets a .docx extension on a unique temp path; the finally block deletes it
// whether or not reading succeeds.
string lcOutputPath = lcUniqueId + ".docx";

try

{

// EngineApplication takes mSyncRoot while smBuiltInStyleNamesLock is held, so on this path the
// static lock is always taken before the instance lock.
if (EngineApplication.WriteBuiltInStyleNames(lcOutputPath))

{

System.Xml.XmlDocument lcStyles;

// read the package's styles part without opening it in Word

using (System.IO.FileStream lcOutputFile = SyveTia.Common.LongPathIO.OpenRead(lcOutputPath))

{

using (System.IO.Compression.ZipArchive lcArchive = new System.IO.Compression.ZipArchive(lcOutputFile, System.IO.Compression.ZipArchiveMode.Read))

{

lcStyles = LoadStyles(lcArchive);

}

}

if ((lcStyles != null))

{

System.Collections.Generic.Dictionary<string, string> lcDisplayNames = ReadBuiltInStyleNames(lcStyles);

// An empty map counts as failure and is not stored, so the next XML conversion asks the engine
// again.
if (lcDisplayNames.Count > 0)

{

smBuiltInStyleNames = lcDisplayNames;

lcSuccess = true;

}

}

}

}

catch (System.Exception exc)

{

// The message goes back to the caller for logging, and the map stays null.
ParamErrorMessage = exc.Message;

}

finally

{

if (SyveTia.Common.LongPathIO.FileExists(lcOutputPath))

{

SyveTia.Common.FileUtil.DeleteFile(lcOutputPath, true, false);

}

}

}

}

return lcSuccess;

}

// Rewrites word/styles.xml in place: each built-in style's <w:aliases val> gets

// "E_P_U_B_L_I_S_H_E_R_<display name>" prepended (followed by the existing aliases, comma

// separated). Styles without a built-in display name are left alone.

//

// The document is edited at the package level rather than through Word: the styles part

// is plain XML and is rewritten in place in the .docx.

private bool AliasBuiltInStyles(string ParamDocumentPath, out string ParamErrorMessage)

{

bool lcSuccess = false;

ParamErrorMessage = null;

try

{

System.Xml.XmlDocument lcStyles;

// The styles part is read and the archive closed before the file is reopened for update, since the
// update opens the file with FileShare.None.
using (System.IO.FileStream lcSourceFile = SyveTia.Common.LongPathIO.OpenRead(ParamDocumentPath))

{

using (System.IO.Compression.ZipArchive lcSourceArchive = new System.IO.Compression.ZipArchive(lcSourceFile, System.IO.Compression.ZipArchiveMode.Read))

{

lcStyles = LoadStyles(lcSourceArchive);

}

}

// When the package has no styles part or no style needed a change, the file is not touched and the
// result is still true.
if ((lcStyles != null) && AliasBuiltInStyleElements(lcStyles, smBuiltInStyleNames))

{

System.Xml.XmlWriterSettings lcWriterSettings = new System.Xml.XmlWriterSettings();

// No byte-order mark is written and newlines inside values are left as they are; whitespace was
// kept when the part was loaded.
lcWriterSettings.Encoding = new System.Text.UTF8Encoding(false);

lcWriterSettings.NewLineHandling = System.Xml.NewLineHandling.None;

using (System.IO.FileStream lcDocumentFile = SyveTia.Common.LongPathIO.OpenFile(ParamDocumentPath, System.IO.FileMode.Open, System.IO.FileAccess.ReadWrite, System.IO.FileShare.None))

{

using (System.IO.Compression.ZipArchive lcDocumentArchive = new System.IO.Compression.ZipArchive(lcDocumentFile, System.IO.Compression.ZipArchiveMode.Update))

{

using (System.IO.Stream lcStylesPart = lcDocumentArchive.GetEntry(StylesPartName).Open())

{

// The entry stream is truncated before writing, so a shorter rewrite leaves none of the old bytes
// behind.
lcStylesPart.SetLength(0);

using (System.Xml.XmlWriter lcWriter = System.Xml.XmlWriter.Create(lcStylesPart, lcWriterSettings))

{

lcStyles.Save(lcWriter);

}

}

}

}

}

lcSuccess = true;

}

catch (System.Exception exc)

{

ParamErrorMessage = exc.Message;

}

return lcSuccess;

}

// Indexes the styles part: style name -> display name, for every style whose w:aliases val

// starts with the built-in alias prefix.

private static System.Collections.Generic.Dictionary<string, string> ReadBuiltInStyleNames(System.Xml.XmlDocument ParamStylesDocument)

{

System.Collections.Generic.Dictionary<string, string> lcDisplayNames = new System.Collections.Generic.Dictionary<string, string>();

System.Xml.XmlNamespaceManager lcNamespaceManager = CreateWordprocessingMLNamespaceManager(ParamStylesDocument);

foreach (System.Xml.XmlElement lcStyle in ParamStylesDocument.SelectNodes("/w:styles/w:style", lcNamespaceManager))

{

System.Xml.XmlElement lcName = lcStyle.SelectSingleNode("w:name", lcNamespaceManager) as System.Xml.XmlElement;

System.Xml.XmlElement lcAliases = lcStyle.SelectSingleNode("w:aliases", lcNamespaceManager) as System.Xml.XmlElement;

if ((lcName != null) && (lcAliases != null))

{

// GetAttribute gives "" for a missing val, which fails the prefix test and skips the style.
string lcAliasValue = lcAliases.GetAttribute("val", WordprocessingMLNamespace);

if (lcAliasValue.StartsWith(BuiltInStyleAliasPrefix, System.StringComparison.Ordinal))

{

string lcDisplayName = lcAliasValue.Substring(BuiltInStyleAliasPrefix.Length);

// For example, aliases "<prefix>Heading 1,H1" give the display name "Heading 1"; a value that is
// the prefix alone gives an empty name and the style is skipped. A later style with the same name
// overwrites an earlier entry.
int lcSeparator = lcDisplayName.IndexOf(',');

if (lcSeparator >= 0)

{

lcDisplayName = lcDisplayName.Substring(0, lcSeparator);

}

if (lcDisplayName.Length > 0)

{

lcDisplayNames[lcName.GetAttribute("val", WordprocessingMLNamespace)] = lcDisplayName;

}

}

}

}

return lcDisplayNames;

}

// Prepends the display-name form onto each built-in style's w:aliases val; returns true when at

// least one style changed.

private static bool AliasBuiltInStyleElements(System.Xml.XmlDocument ParamStylesDocument, System.Collections.Generic.Dictionary<string, string> ParamDisplayNames)

{

bool lcChanged = false;

System.Xml.XmlNamespaceManager lcNamespaceManager = CreateWordprocessingMLNamespaceManager(ParamStylesDocument);

foreach (System.Xml.XmlElement lcStyle in ParamStylesDocument.SelectNodes("/w:styles/w:style", lcNamespaceManager))

{

System.Xml.XmlElement lcName = lcStyle.SelectSingleNode("w:name", lcNamespaceManager) as System.Xml.XmlElement;

if (lcName == null)

{

continue;

}

string lcDisplayName;

if (!ParamDisplayNames.TryGetValue(lcName.GetAttribute("val", WordprocessingMLNamespace), out lcDisplayName))

{

continue;

}

System.Xml.XmlElement lcAliases = lcStyle.SelectSingleNode("w:aliases", lcNamespaceManager) as System.Xml.XmlElement;

string lcExistingAliases = (lcAliases != null) ? lcAliases.GetAttribute("val", WordprocessingMLNamespace) : "";

// The prefix anywhere in the existing aliases marks the style as done, so running the method twice
// over one part changes nothing the second time.
if (lcExistingAliases.Contains(BuiltInStyleAliasPrefix))

{

// already aliased

continue;

}

if (lcAliases == null)

{

lcAliases = ParamStylesDocument.CreateElement("w", "aliases", WordprocessingMLNamespace);

// A new w:aliases element goes directly after w:name.
lcStyle.InsertAfter(lcAliases, lcName);

}

if (lcAliases.GetAttributeNode("val", WordprocessingMLNamespace) == null)

{

// The attribute is created with the w prefix before SetAttribute fills it, so it is written as
// w:val in the WordprocessingML namespace.
lcAliases.Attributes.Append(ParamStylesDocument.CreateAttribute("w", "val", WordprocessingMLNamespace));

}

// The display name comes first, then any old aliases after a comma: aliases "H1" with display name
// "Heading 1" become "<prefix>Heading 1,H1", which ReadBuiltInStyleNames reads back as "Heading
// 1".
lcAliases.SetAttribute("val", WordprocessingMLNamespace, BuiltInStyleAliasPrefix + lcDisplayName + ((lcExistingAliases.Length > 0) ? ("," + lcExistingAliases) : ""));

lcChanged = true;

}

return lcChanged;

}

// True when the file is a package whose main document part - the target of the office document

// relationship - has the WordprocessingML document content type, as a .docx has.

// Anything that cannot be read as such a package goes to Word.

private static bool IsWordDocumentPackage(string ParamPath)

{

bool lcContained = false;

try

{

using (System.IO.FileStream lcSourceFile = SyveTia.Common.LongPathIO.OpenRead(ParamPath))

{

using (System.IO.Compression.ZipArchive lcArchive = new System.IO.Compression.ZipArchive(lcSourceFile, System.IO.Compression.ZipArchiveMode.Read))

{

System.IO.Compression.ZipArchiveEntry lcSourceRelationships = lcArchive.GetEntry("_rels/.rels");

System.IO.Compression.ZipArchiveEntry lcTypeEntry = lcArchive.GetEntry("[Content_Types].xml");

// A package without a root relationships part or a content types part is not treated as a Word
// document package.
if ((lcSourceRelationships != null) && (lcTypeEntry != null))

{

System.Xml.XmlDocument lcSourceTypes = new System.Xml.XmlDocument();

System.Xml.XmlDocument lcTypes = new System.Xml.XmlDocument();

using (System.IO.Stream lcRelationshipsPart = lcSourceRelationships.Open())

{

lcSourceTypes.Load(lcRelationshipsPart);

}

using (System.IO.Stream lcTypesPart = lcTypeEntry.Open())

{

lcTypes.Load(lcTypesPart);

}

System.Xml.XmlNamespaceManager lcSourceRelationshipNamespaces = new System.Xml.XmlNamespaceManager(lcSourceTypes.NameTable);

lcSourceRelationshipNamespaces.AddNamespace("r", PackageRelationshipsNamespace);

// Only the first officeDocument relationship is taken.
System.Xml.XmlElement lcDocumentRelationship = lcSourceTypes.SelectSingleNode(string.Format("/r:Relationships/r:Relationship[@Type = '{0}']", OfficeDocumentRelationshipType), lcSourceRelationshipNamespaces) as System.Xml.XmlElement;

if ((lcDocumentRelationship != null))

{

// the target is relative to the package root

string lcPartName = "/" + lcDocumentRelationship.GetAttribute("Target").TrimStart('/');

// A target of "word/document.xml" gives "/word/document.xml", the leading-slash form that Override
// PartName values use.
string lcContentType = null;

System.Xml.XmlNamespaceManager lcTypeNamespaces = new System.Xml.XmlNamespaceManager(lcTypes.NameTable);

lcTypeNamespaces.AddNamespace("t", PackageContentTypesNamespace);

// Every override is checked, so when several match the last one decides.
foreach (System.Xml.XmlElement lcOverride in lcTypes.SelectNodes("/t:Types/t:Override", lcTypeNamespaces))

{

if (string.Equals(lcOverride.GetAttribute("PartName"), lcPartName, System.StringComparison.OrdinalIgnoreCase))

{

// part names are compared case-insensitively

lcContentType = lcOverride.GetAttribute("ContentType");

}

}

if ((lcContentType == null))

{

// no override: the extension's default applies

string lcExtension = System.IO.Path.GetExtension(lcPartName).TrimStart('.');

// With no override, the Default entry for the part's extension applies: "/word/document.xml" looks
// for extension "xml".
foreach (System.Xml.XmlElement lcDefault in lcTypes.SelectNodes("/t:Types/t:Default", lcTypeNamespaces))

{

if (string.Equals(lcDefault.GetAttribute("Extension"), lcExtension, System.StringComparison.OrdinalIgnoreCase))

{

lcContentType = lcDefault.GetAttribute("ContentType");

}

}

}

// Compared ordinally with the main content type of a .docx; a null content type gives false.
lcContained = string.Equals(lcContentType, WordDocumentContentType, System.StringComparison.Ordinal);

}

}

}

}

}

catch (System.IO.InvalidDataException)

{

// Only a non-zip file and malformed XML are mapped to false; other exceptions, such as a file that
// cannot be opened, go to the caller.
lcContained = false;

}

catch (System.Xml.XmlException)

{

lcContained = false;

}

return lcContained;

}

// Points the working copy's external image links at the files they were meant to reach: a

// relative link is resolved beside the working copy or beside the original document, and a

// moved image is looked for around the original document.

private static bool RelinkExternalImages(string ParamDocumentPath, string ParamOriginalDocumentPath, out string ParamErrorMessage)

{

bool lcSuccess = false;

ParamErrorMessage = null;

try

{

// resolved once per conversion

string VarDocumentDirectoryPath = SyveTia.Common.FileUtil.GetDirectoryName(ParamDocumentPath);

string VarOriginalDirectoryPath = SyveTia.Common.FileUtil.GetDirectoryName(ParamOriginalDocumentPath);

EditPackageXmlParts(ParamDocumentPath, delegate (string ParamPartName)

{

// Every relationships part under word/_rels/ is loaded, so the relationships of all parts below
// word/ are covered.
return ParamPartName.StartsWith("word/_rels/", System.StringComparison.OrdinalIgnoreCase) && ParamPartName.EndsWith(".rels", System.StringComparison.OrdinalIgnoreCase);

}, delegate (System.Collections.Generic.IDictionary<string, System.Xml.XmlDocument> ParamParts)

{

System.Collections.Generic.List<string> VarChangedParts = new System.Collections.Generic.List<string>();

foreach (System.Collections.Generic.KeyValuePair<string, System.Xml.XmlDocument> VarEntry in ParamParts)

{

if (RelinkExternalImageRelationships(VarEntry.Value, VarDocumentDirectoryPath, VarOriginalDirectoryPath, ParamOriginalDocumentPath))

{

VarChangedParts.Add(VarEntry.Key);

}

}

// Only relationship parts with a changed target are written back.
return VarChangedParts;

});

// True also when no link needed a change; only an exception gives false, with its message.
lcSuccess = true;

}

catch (System.Exception exc)

{

ParamErrorMessage = exc.Message;

}

return lcSuccess;

}

private static bool RelinkExternalImageRelationships(System.Xml.XmlDocument ParamRelationships, string ParamDocumentDirectoryPath, string ParamOriginalDirectoryPath, string ParamOriginalDocumentPath)

{

System.Xml.XmlNamespaceManager VarNamespaceManager = new System.Xml.XmlNamespaceManager(ParamRelationships.NameTable);

bool VarChanged = false;

VarNamespaceManager.AddNamespace("r", PackageRelationshipsNamespace);

// Only external image relationships are looked at; images stored in the package have no external
// target mode and are left alone.
foreach (System.Xml.XmlElement VarRelationship in ParamRelationships.SelectNodes(string.Format("/r:Relationships/r:Relationship[@Type = '{0}'][@TargetMode = 'External']", ImageRelationshipType), VarNamespaceManager))

{

WordAdapter.MovedImage VarMovedImage;

string VarTarget = ResolveExternalImageTarget(VarRelationship.GetAttribute("Target"), ParamDocumentDirectoryPath, ParamOriginalDirectoryPath, out VarMovedImage);

if (VarMovedImage != null)

{

// One candidate was used as the new target and is logged as information; two or more leave the
// link as it was, and the warning names the first two found.
if (VarMovedImage.Candidates.Count == 1)

{

SyveTia.Common.Logging.Log.User.Info(string.Format(Resources.GetString(Resources.Strings.WordLinkedPictureMoved), ParamOriginalDocumentPath, VarMovedImage.MissingPath, VarMovedImage.Candidates[0]));

}

else

{

SyveTia.Common.Logging.Log.User.Warn(string.Format(Resources.GetString(Resources.Strings.WordLinkedPictureMovedAmbiguous), ParamOriginalDocumentPath, VarMovedImage.MissingPath, VarMovedImage.Candidates[0], VarMovedImage.Candidates[1]));

}

}

// The target is written only when it differs, so a link that already resolves keeps its exact
// text.
if (VarTarget != null && VarTarget != VarRelationship.GetAttribute("Target"))

{

VarRelationship.SetAttribute("Target", VarTarget);

VarChanged = true;

}

}

return VarChanged;

}

// Reports the external references a converted document carries: INCLUDE fields that were not

// updated, and linked pictures that are not stored in the document.

private bool ScanExternalReferences(string ParamDocumentPath, string ParamOriginalDocumentPath, out string ParamErrorMessage)

{

bool lcSuccess = false;

ParamErrorMessage = null;

try

{

bool VarRefreshIncludes = RefreshIncludes();

WordAdapter.ExternalReferenceScan VarScan = new WordAdapter.ExternalReferenceScan();

string VarOriginalDirectoryPath = SyveTia.Common.FileUtil.GetDirectoryName(ParamOriginalDocumentPath);

EditPackageXmlParts(ParamDocumentPath, delegate (string ParamPartName)

{

// Text parts are the XML parts directly under word/, each paired below with its relationships
// part.
return IsTextPartName(ParamPartName) || IsTextRelationshipsPartName(ParamPartName);

}, delegate (System.Collections.Generic.IDictionary<string, System.Xml.XmlDocument> ParamParts)

{

foreach (System.Collections.Generic.KeyValuePair<string, System.Xml.XmlDocument> VarEntry in ParamParts)

{

if (IsTextPartName(VarEntry.Key))

{

ScanExternalReferenceFields(VarEntry.Value, VarScan);

System.Xml.XmlDocument VarRelationships;

// The pair is found by name: "word/header1.xml" uses "word/_rels/header1.xml.rels"; a part without
// one is scanned for fields only.
if (ParamParts.TryGetValue(RelationshipsPartName(VarEntry.Key), out VarRelationships))

{

ScanUnstoredLinkedPictures(VarEntry.Value, VarRelationships, VarOriginalDirectoryPath, VarScan);

}

}

}

// Returning an empty list means no part is written back.
return new System.Collections.Generic.List<string>();

});

// One warning per document: updating was requested, the policy does not let includes refresh, and
// at least one include field was found.
if (UpdateExternalReferences() && !VarRefreshIncludes && VarScan.IncludeFieldCount > 0)

{

SyveTia.Common.Logging.Log.User.Warn(string.Format(Resources.GetString(Resources.Strings.WordExternalReferencesNotUpdated), ParamOriginalDocumentPath));

}

// Picture warnings are given only when references are not updated; each distinct web address or
// missing path gets one warning.
if (!UpdateExternalReferences())

{

foreach (string VarWebPicture in VarScan.UnstoredWebPictures)

{

SyveTia.Common.Logging.Log.User.Warn(string.Format(Resources.GetString(Resources.Strings.WordLinkedPictureNotStoredWeb), ParamOriginalDocumentPath, VarWebPicture));

}

foreach (string VarMissingPicture in VarScan.UnstoredMissingPictures)

{

SyveTia.Common.Logging.Log.User.Warn(string.Format(Resources.GetString(Resources.Strings.WordLinkedPictureNotFound), ParamOriginalDocumentPath, VarMissingPicture));

}

}

lcSuccess = true;

}

catch (System.Exception exc)

{

ParamErrorMessage = exc.Message;

}

return lcSuccess;

}

// Counts the INCLUDE, INCLUDETEXT, INCLUDEPICTURE and IMPORT fields of a part, both simple and

// complex ones, and notes the web addresses of pictures such fields keep linked.

private static void ScanExternalReferenceFields(System.Xml.XmlDocument ParamPart, WordAdapter.ExternalReferenceScan ParamScan)

{

System.Xml.XmlNamespaceManager VarNamespaceManager = new System.Xml.XmlNamespaceManager(ParamPart.NameTable);

// fldChar begin ... separate ... end, possibly nested

System.Collections.Generic.Stack<System.Text.StringBuilder> VarCodes = new System.Collections.Generic.Stack<System.Text.StringBuilder>();

System.Collections.Generic.Stack<bool> VarPastSeparate = new System.Collections.Generic.Stack<bool>();

VarNamespaceManager.AddNamespace("w", WordprocessingMLNamespace);

// w:fldSimple carries its instruction in its instr attribute

foreach (System.Xml.XmlElement VarField in ParamPart.SelectNodes("//w:fldSimple", VarNamespaceManager))

{

// Simple fields are counted here and complex ones below, so a part with both kinds counts each.
ScanExternalReferenceField(VarField.GetAttribute("instr", WordprocessingMLNamespace), ParamScan);

}

// w:instrText of the complex form, collected between begin and separate

foreach (System.Xml.XmlElement VarText in ParamPart.SelectNodes("//w:fldChar | //w:instrText", VarNamespaceManager))

{

if (VarText.LocalName == "fldChar")

{

string VarType = VarText.GetAttribute("fldCharType", WordprocessingMLNamespace);

if (VarType == "begin")

{

// Each begin opens a new code buffer with its own past-separate flag; the two stacks are pushed
// and popped together, so their tops always belong to the same field.
VarCodes.Push(new System.Text.StringBuilder());

VarPastSeparate.Push(false);

}

else if (VarType == "separate" && VarCodes.Count > 0)

{

// Instruction text after the separate is no longer added to this field's code.
VarPastSeparate.Pop();

VarPastSeparate.Push(true);

}

else if (VarType == "end" && VarCodes.Count > 0)

{

VarPastSeparate.Pop();

// A field is scanned at its end, so a nested field is scanned before the one around it; a separate
// or end with no open field is ignored.
ScanExternalReferenceField(VarCodes.Pop().ToString(), ParamScan);

}

}

else if (VarCodes.Count > 0 && !VarPastSeparate.Peek())

{

// Instruction text goes only into the innermost open field, so a nested code never mixes into the
// outer field's code.
VarCodes.Peek().Append(VarText.InnerText);

}

}

}

private static void ScanExternalReferenceField(string ParamCode, WordAdapter.ExternalReferenceScan ParamScan)

{

// Splits the trimmed code once, into the field type and the rest: INCLUDEPICTURE "pic.png" \d
// gives the type INCLUDEPICTURE and the rest "pic.png" \d. The type is upper-cased, so
// "includetext" counts too.
string[] VarTokens = ParamCode.Trim().Split((char[]) null, 2, System.StringSplitOptions.RemoveEmptyEntries);

string VarType = (VarTokens.Length > 0) ? VarTokens[0].ToUpperInvariant() : "";

if (System.Array.IndexOf<string>(smIncludeFieldTypes, VarType) >= 0)

{

ParamScan.IncludeFieldCount++;

// The \d switch must be followed by whitespace or the end, so a switch such as \dx does not match;
// only picture fields are checked for it.
if ((VarType == "INCLUDEPICTURE" || VarType == "IMPORT") && VarTokens.Length > 1 && System.Text.RegularExpressions.Regex.IsMatch(VarTokens[1], "\\\\d(\\s|$)"))

{

// the \d switch keeps the picture linked instead of storing it in the document

System.Text.RegularExpressions.Match VarAddress = System.Text.RegularExpressions.Regex.Match(VarTokens[1], "^\\s*(?:\"([^\"]*)\"|(\\S+))");

if (VarAddress.Success)

{

// A quoted address may hold spaces and is taken without its quotes; otherwise the first run of
// non-space characters is the address.
string VarPath = VarAddress.Groups[1].Success ? VarAddress.Groups[1].Value : VarAddress.Groups[2].Value;

// Only http and https addresses are noted, each once; local paths in such fields are not recorded
// here.
if ((VarPath.StartsWith("http:", System.StringComparison.OrdinalIgnoreCase)

|| VarPath.StartsWith("https:", System.StringComparison.OrdinalIgnoreCase))

&& !ParamScan.UnstoredWebPictures.Contains(VarPath))

{

ParamScan.UnstoredWebPictures.Add(VarPath);

}

}

}

}

}

// Notes the linked pictures of a part whose external target is a web address or a local file

// that does not exist.

private static void ScanUnstoredLinkedPictures(System.Xml.XmlDocument ParamPart, System.Xml.XmlDocument ParamRelationships, string ParamOriginalDirectoryPath, WordAdapter.ExternalReferenceScan ParamScan)

{

System.Collections.Generic.Dictionary<string, string> VarLinkedTargets = ExternalImageTargets(ParamRelationships);

// A part whose relationships list no external images is skipped without reading its pictures.
if (VarLinkedTargets.Count > 0)

{

System.Xml.XmlNamespaceManager VarNamespaceManager = new System.Xml.XmlNamespaceManager(ParamPart.NameTable);

VarNamespaceManager.AddNamespace("a", DrawingMLNamespace);

VarNamespaceManager.AddNamespace("v", VmlNamespace);

foreach (System.Xml.XmlElement VarBlip in ParamPart.SelectNodes("//a:blip | //v:imagedata", VarNamespaceManager))

{

// an a:blip with r:embed shows its stored copy, otherwise its r:link is used;

// v:imagedata reads r:id

string VarRelationshipId = VarBlip.LocalName == "blip"

? (VarBlip.HasAttribute("embed", OfficeDocumentRelationshipsNamespace) ? null : VarBlip.GetAttribute("link", OfficeDocumentRelationshipsNamespace))

: VarBlip.GetAttribute("id", OfficeDocumentRelationshipsNamespace);

string VarTarget;

// A picture with no usable id, or whose id is not an external image relationship, is skipped.
if (VarRelationshipId != null && VarLinkedTargets.TryGetValue(VarRelationshipId, out VarTarget))

{

ScanUnstoredLinkedPicture(VarTarget, ParamOriginalDirectoryPath, ParamScan);

}

}

}

}

private static System.Collections.Generic.Dictionary<string, string> ExternalImageTargets(System.Xml.XmlDocument ParamRelationships)

{

System.Xml.XmlNamespaceManager VarNamespaceManager = new System.Xml.XmlNamespaceManager(ParamRelationships.NameTable);

// Maps relationship Id to target with ordinal keys; a repeated Id keeps the last target.
System.Collections.Generic.Dictionary<string, string> VarTargets = new System.Collections.Generic.Dictionary<string, string>(System.StringComparer.Ordinal);

VarNamespaceManager.AddNamespace("r", PackageRelationshipsNamespace);

foreach (System.Xml.XmlElement VarRelationship in ParamRelationships.SelectNodes(string.Format("/r:Relationships/r:Relationship[@Type = '{0}'][@TargetMode = 'External']", ImageRelationshipType), VarNamespaceManager))

{

VarTargets[VarRelationship.GetAttribute("Id")] = VarRelationship.GetAttribute("Target");

}

return VarTargets;

}

private static void ScanUnstoredLinkedPicture(string ParamTarget, string ParamOriginalDirectoryPath, WordAdapter.ExternalReferenceScan ParamScan)

{

System.Uri VarUri;

// Absolute http and https targets go to the web list; everything else is treated as a file path.
if (System.Uri.TryCreate(ParamTarget, System.UriKind.Absolute, out VarUri) && (VarUri.Scheme == System.Uri.UriSchemeHttp || VarUri.Scheme == System.Uri.UriSchemeHttps))

{

if (!ParamScan.UnstoredWebPictures.Contains(ParamTarget))

{

ParamScan.UnstoredWebPictures.Add(ParamTarget);

}

}

else

{

try

{

bool VarRemote;

string VarPath = LinkTargetLocalPath(ParamTarget, ParamOriginalDirectoryPath, out VarRemote);

bool VarUnresolved;

// A target is noted as missing only when it resolves to a local path, is not found there, and is
// not on a network drive; UNC and other non-file targets give a null path and are not reported.
if (VarPath != null && !IsExistingLocalFile(ParamTarget, ParamOriginalDirectoryPath, out VarUnresolved) && !VarUnresolved && !ParamScan.UnstoredMissingPictures.Contains(VarPath))

{

ParamScan.UnstoredMissingPictures.Add(VarPath);

}

}

catch (System.Exception exc)

{

// malformed targets are skipped

if (!(exc is System.ArgumentException || exc is System.NotSupportedException || exc is System.IO.PathTooLongException || exc is System.UriFormatException))

{

// Only the listed path and URI format errors are skipped; any other exception goes up to
// ScanExternalReferences, which turns it into a failed step.
throw;

}

}

}

}

// Removes links the published copy must not follow: the links of stored pictures whose linked

// file is missing (unless includes are refreshed), an attached template that cannot be found

// (unless external references are updated) and mail merge data sources.

private bool DetachExternalSources(string ParamDocumentPath, string ParamOriginalDocumentPath, out string ParamErrorMessage)

{

bool lcSuccess = false;

ParamErrorMessage = null;

try

{

// The template is detached only when external references are not updated, and stored pictures lose
// their links only when includes are not refreshed; both flags are fixed before any part is read.
bool VarDetachTemplate = !UpdateExternalReferences();

bool VarDetachPictureLinks = !RefreshIncludes();

string VarOriginalDirectoryPath = SyveTia.Common.FileUtil.GetDirectoryName(ParamOriginalDocumentPath);

EditPackageXmlParts(ParamDocumentPath, delegate (string ParamPartName)

{

// The settings part and its relationships are always loaded; text parts and their relationships
// only when picture links may be dropped.
return string.Equals(ParamPartName, SettingsPartName, System.StringComparison.OrdinalIgnoreCase)

|| string.Equals(ParamPartName, SettingsRelationshipsPartName, System.StringComparison.OrdinalIgnoreCase)

|| (VarDetachPictureLinks && (IsTextPartName(ParamPartName) || IsTextRelationshipsPartName(ParamPartName)));

}, delegate (System.Collections.Generic.IDictionary<string, System.Xml.XmlDocument> ParamParts)

{

System.Collections.Generic.List<string> VarChangedParts = new System.Collections.Generic.List<string>();

System.Xml.XmlDocument VarSettings;

System.Xml.XmlDocument VarRelationships;

if (VarDetachPictureLinks)

{

foreach (System.Collections.Generic.KeyValuePair<string, System.Xml.XmlDocument> VarEntry in ParamParts)

{

if (IsTextPartName(VarEntry.Key) && ParamParts.TryGetValue(RelationshipsPartName(VarEntry.Key), out VarRelationships) && DetachStoredPictureLinks(VarEntry.Value, VarRelationships, VarOriginalDirectoryPath))

{

VarChangedParts.Add(VarEntry.Key);

}

}

}

if (ParamParts.TryGetValue(SettingsPartName, out VarSettings))

{

bool VarSettingsChanged;

bool VarRelationshipsChanged;

// The settings relationships part may be missing; null is then passed, the template stays attached
// and only the mail merge element is removed.
ParamParts.TryGetValue(SettingsRelationshipsPartName, out VarRelationships);

DetachSettingsSources(VarSettings, VarRelationships, VarDetachTemplate, VarOriginalDirectoryPath, ParamOriginalDocumentPath, out VarSettingsChanged, out VarRelationshipsChanged);

if (VarSettingsChanged)

{

VarChangedParts.Add(SettingsPartName);

}

if (VarRelationshipsChanged)

{

VarChangedParts.Add(SettingsRelationshipsPartName);

}

}

// Only parts reported as changed are written back to the package.
return VarChangedParts;

});

lcSuccess = true;

}

catch (System.Exception exc)

{

ParamErrorMessage = exc.Message;

}

return lcSuccess;

}

// Drops the r:link of stored pictures whose linked file does not exist, so the stored copy is used.

private static bool DetachStoredPictureLinks(System.Xml.XmlDocument ParamPart, System.Xml.XmlDocument ParamRelationships, string ParamOriginalDirectoryPath)

{

System.Collections.Generic.Dictionary<string, string> VarLinkedTargets = ExternalImageTargets(ParamRelationships);

bool VarChanged = false;

if (VarLinkedTargets.Count > 0)

{

System.Xml.XmlNamespaceManager VarNamespaceManager = new System.Xml.XmlNamespaceManager(ParamPart.NameTable);

VarNamespaceManager.AddNamespace("a", DrawingMLNamespace);

foreach (System.Xml.XmlElement VarBlip in ParamPart.SelectNodes("//a:blip", VarNamespaceManager))

{

string VarTarget;

bool VarRemote;

// The picture must have a stored copy and a link to an external image relationship whose target is
// not found. A target on a network drive or outside the local file system also counts as not
// existing here, so its link is dropped as well.
if (VarBlip.HasAttribute("embed", OfficeDocumentRelationshipsNamespace) && VarLinkedTargets.TryGetValue(VarBlip.GetAttribute("link", OfficeDocumentRelationshipsNamespace), out VarTarget) && !IsExistingLocalFile(VarTarget, ParamOriginalDirectoryPath, out VarRemote))

{

// Only the link attribute goes; the relationship stays in the relationships part.
VarBlip.RemoveAttribute("link", OfficeDocumentRelationshipsNamespace);

VarChanged = true;

}

}

}

return VarChanged;

}

/// <summary>
/// Removes the attached template, its relationship and w:linkStyles when ParamDetachTemplate is set
/// and the template's external target is not an existing local file; removes w:mailMerge in every
/// case, with the relationships of its data and header sources. The two out flags tell the caller
/// which parts to write back.
/// </summary>
private static void DetachSettingsSources(System.Xml.XmlDocument ParamSettings, System.Xml.XmlDocument ParamRelationships, bool ParamDetachTemplate, string ParamOriginalDirectoryPath, string ParamOriginalDocumentPath, out bool ParamSettingsChanged, out bool ParamRelationshipsChanged)

{

System.Xml.XmlNamespaceManager VarNamespaceManager = new System.Xml.XmlNamespaceManager(ParamSettings.NameTable);

ParamSettingsChanged = false;

ParamRelationshipsChanged = false;

VarNamespaceManager.AddNamespace("w", WordprocessingMLNamespace);

System.Xml.XmlElement VarAttachedTemplate = ParamSettings.SelectSingleNode("/w:settings/w:attachedTemplate", VarNamespaceManager) as System.Xml.XmlElement;

if (ParamDetachTemplate && VarAttachedTemplate != null && ParamRelationships != null)

{

System.Xml.XmlElement VarRelationship = FindRelationship(ParamRelationships, VarAttachedTemplate.GetAttribute("id", OfficeDocumentRelationshipsNamespace), AttachedTemplateRelationshipType);

if (VarRelationship != null && VarRelationship.GetAttribute("TargetMode") == "External")

{

string VarTarget = VarRelationship.GetAttribute("Target");

bool VarRemote;

if (!IsExistingLocalFile(VarTarget, ParamOriginalDirectoryPath, out VarRemote))

{

System.Xml.XmlElement VarLinkStyles = ParamSettings.SelectSingleNode("/w:settings/w:linkStyles", VarNamespaceManager) as System.Xml.XmlElement;

// The linkStyles value is read before the element is removed, to choose the message below.
string VarLinkStylesValue = (VarLinkStyles != null) ? VarLinkStyles.GetAttribute("val", WordprocessingMLNamespace) : null;

VarRelationship.ParentNode.RemoveChild(VarRelationship);

VarAttachedTemplate.ParentNode.RemoveChild(VarAttachedTemplate);

ParamSettingsChanged = true;

ParamRelationshipsChanged = true;

if (VarLinkStyles != null)

{

VarLinkStyles.ParentNode.RemoveChild(VarLinkStyles);

}

// A message is logged only for a remote template: a warning when w:linkStyles was present and not
// turned off with 0, false or off, otherwise information. A missing local template is removed
// without a message.
if (VarRemote)

{

if (VarLinkStyles != null && VarLinkStylesValue != "0" && VarLinkStylesValue != "false" && VarLinkStylesValue != "off")

{

SyveTia.Common.Logging.Log.User.Warn(string.Format(Resources.GetString(Resources.Strings.WordAttachedTemplateDetachedStyles), ParamOriginalDocumentPath, VarTarget));

}

else

{

SyveTia.Common.Logging.Log.User.Info(string.Format(Resources.GetString(Resources.Strings.WordAttachedTemplateDetached), ParamOriginalDocumentPath, VarTarget));

}

}

}

}

}

System.Xml.XmlElement VarMailMerge = ParamSettings.SelectSingleNode("/w:settings/w:mailMerge", VarNamespaceManager) as System.Xml.XmlElement;

if (VarMailMerge != null)

{

if (ParamRelationships != null)

{

foreach (System.Xml.XmlElement VarSource in VarMailMerge.SelectNodes("w:dataSource | w:headerSource | w:odso/w:src", VarNamespaceManager))

{

string VarId = VarSource.GetAttribute("id", OfficeDocumentRelationshipsNamespace);

// Each source id is looked up as a data source first and as a header source second.
System.Xml.XmlElement VarSourceRelationship = FindRelationship(ParamRelationships, VarId, MailMergeSourceRelationshipType) ?? FindRelationship(ParamRelationships, VarId, MailMergeHeaderSourceRelationshipType);

if (VarSourceRelationship != null)

{

VarSourceRelationship.ParentNode.RemoveChild(VarSourceRelationship);

ParamRelationshipsChanged = true;

}

}

}

// Mail merge settings are removed whether or not a relationships part was available.
VarMailMerge.ParentNode.RemoveChild(VarMailMerge);

ParamSettingsChanged = true;

SyveTia.Common.Logging.Log.User.Info(string.Format(Resources.GetString(Resources.Strings.WordMailMergeSourceDetached), ParamOriginalDocumentPath));

}

}

/// <summary>
/// Returns the first Relationship element, in document order, whose Id and Type both match exactly;
/// null when none does.
/// </summary>
private static System.Xml.XmlElement FindRelationship(System.Xml.XmlDocument ParamRelationships, string ParamId, string ParamType)

{

foreach (System.Xml.XmlElement VarRelationship in ParamRelationships.GetElementsByTagName("Relationship", PackageRelationshipsNamespace))

{

if (VarRelationship.GetAttribute("Id") == ParamId && VarRelationship.GetAttribute("Type") == ParamType)

{

return VarRelationship;

}

}

return null;

}

// True when the target is a local file that exists; ParamRemote is set when the target is not a

// local path or lies on a network drive, which is not probed.

private static bool IsExistingLocalFile(string ParamTarget, string ParamOriginalDirectoryPath, out bool ParamRemote)

{

bool VarExists = false;

ParamRemote = false;

try

{

bool VarAbsolute;

// A relative target is resolved against the original document's directory, not the working copy's.
string VarPath = LinkTargetLocalPath(ParamTarget, ParamOriginalDirectoryPath, out VarAbsolute);

if (VarPath == null)

{

ParamRemote = true;

}

else if (new System.IO.DriveInfo(System.IO.Path.GetPathRoot(VarPath)).DriveType == System.IO.DriveType.Network)

{

ParamRemote = true;

}

else

{

VarExists = SyveTia.Common.LongPathIO.FileExists(VarPath);

}

}

catch (System.Exception exc)

{

if (!(exc is System.ArgumentException || exc is System.NotSupportedException || exc is System.IO.PathTooLongException || exc is System.UriFormatException))

{

throw;

}

// Malformed targets give false with ParamRemote false; other exceptions are rethrown.
VarExists = false;

}

return VarExists;

}

private static bool IsTextPartName(string ParamPartName)

{

// True for XML parts directly under word/, such as "word/document.xml" or "word/footer2.xml";
// "word/theme/theme1.xml" has a further slash and is excluded, as are relationships parts.
return ParamPartName.StartsWith("word/", System.StringComparison.OrdinalIgnoreCase) && ParamPartName.EndsWith(".xml", System.StringComparison.OrdinalIgnoreCase) && ParamPartName.IndexOf('/', "word/".Length) < 0;

}

private static bool IsTextRelationshipsPartName(string ParamPartName)

{

// True for "word/_rels/document.xml.rels" and the like, at any depth below word/_rels/.
return ParamPartName.StartsWith("word/_rels/", System.StringComparison.OrdinalIgnoreCase) && ParamPartName.EndsWith(".xml.rels", System.StringComparison.OrdinalIgnoreCase);

}

private static string RelationshipsPartName(string ParamPartName)

{

// "word/document.xml" gives "word/_rels/document.xml.rels"; the name passed in must start with
// "word/".
return "word/_rels/" + ParamPartName.Substring("word/".Length) + ".rels";

}

// Loads the wanted XML parts of a package, lets ParamEditParts change them and writes back the

// parts it names.

private static void EditPackageXmlParts(string ParamDocumentPath, System.Predicate<string> ParamPartWanted, System.Func<System.Collections.Generic.IDictionary<string, System.Xml.XmlDocument>, System.Collections.Generic.ICollection<string>> ParamEditParts)

{

// Works in two phases: every wanted part is loaded and the archive closed, the edit runs with no
// file open, and the package is reopened for update only when something changed.
System.Collections.Generic.Dictionary<string, System.Xml.XmlDocument> VarParts = new System.Collections.Generic.Dictionary<string, System.Xml.XmlDocument>();

System.Collections.Generic.ICollection<string> VarChangedParts;

using (System.IO.FileStream VarSourceFile = SyveTia.Common.LongPathIO.OpenRead(ParamDocumentPath))

{

using (System.IO.Compression.ZipArchive VarSourceArchive = new System.IO.Compression.ZipArchive(VarSourceFile, System.IO.Compression.ZipArchiveMode.Read))

{

foreach (System.IO.Compression.ZipArchiveEntry VarEntry in VarSourceArchive.Entries)

{

if (ParamPartWanted(VarEntry.FullName))

{

System.Xml.XmlDocument VarPart = new System.Xml.XmlDocument();

// Whitespace is kept so text runs keep their spacing when the part is written back.
VarPart.PreserveWhitespace = true;

using (System.IO.Stream VarStream = VarEntry.Open())

{

VarPart.Load(VarStream);

}

VarParts[VarEntry.FullName] = VarPart;

}

}

}

}

// The names returned must be keys of the loaded parts; an unknown name makes the write throw, and
// an empty collection leaves the file untouched.
VarChangedParts = ParamEditParts(VarParts);

if (VarChangedParts.Count > 0)

{

System.Xml.XmlWriterSettings VarWriterSettings = new System.Xml.XmlWriterSettings();

VarWriterSettings.Encoding = new System.Text.UTF8Encoding(false);

VarWriterSettings.NewLineHandling = System.Xml.NewLineHandling.None;

// The file is opened without sharing, so the write fails while another process has it open.
using (System.IO.FileStream VarDocumentFile = SyveTia.Common.LongPathIO.OpenFile(ParamDocumentPath, System.IO.FileMode.Open, System.IO.FileAccess.ReadWrite, System.IO.FileShare.None))

{

using (System.IO.Compression.ZipArchive VarDocumentArchive = new System.IO.Compression.ZipArchive(VarDocumentFile, System.IO.Compression.ZipArchiveMode.Update))

{

foreach (string VarPartName in VarChangedParts)

{

using (System.IO.Stream VarStream = VarDocumentArchive.GetEntry(VarPartName).Open())

{

// Each rewritten entry is truncated first, so a shorter part leaves none of the old bytes.
VarStream.SetLength(0);

using (System.Xml.XmlWriter VarWriter = System.Xml.XmlWriter.Create(VarStream, VarWriterSettings))

{

VarParts[VarPartName].Save(VarWriter);

}

}

}

}

}

}

}

/// <summary>
/// Malformed targets give a null target and no moved image, so the link is left as it was; other
/// exceptions go up to RelinkExternalImages.
/// </summary>
private static string ResolveExternalImageTarget(string ParamTarget, string ParamDocumentDirectoryPath, string ParamOriginalDirectoryPath, out WordAdapter.MovedImage ParamMovedImage)

{

string VarTarget = null;

ParamMovedImage = null;

try

{

VarTarget = ResolveExternalImagePath(ParamTarget, ParamDocumentDirectoryPath, ParamOriginalDirectoryPath, out ParamMovedImage);

}

catch (System.Exception exc)

{

if (!(exc is System.ArgumentException || exc is System.NotSupportedException || exc is System.IO.PathTooLongException || exc is System.UriFormatException))

{

throw;

}

VarTarget = null;

ParamMovedImage = null;

}

return VarTarget;

}

/// <summary>
/// Returns the new target as an absolute file URI, or null to keep the link. The link is first
/// resolved against the working copy's directory; if that file exists, a relative link becomes
/// absolute and an absolute one is kept as it is.
/// </summary>
private static string ResolveExternalImagePath(string ParamTarget, string ParamDocumentDirectoryPath, string ParamOriginalDirectoryPath, out WordAdapter.MovedImage ParamMovedImage)

{

string VarTarget = null;

bool VarAbsolute;

string VarPath = LinkTargetLocalPath(ParamTarget, ParamDocumentDirectoryPath, out VarAbsolute);

ParamMovedImage = null;

if (VarPath != null)

{

if (SyveTia.Common.LongPathIO.FileExists(VarPath))

{

// a relative link that resolves beside the working copy becomes an absolute one

if (!VarAbsolute)

{

VarTarget = new System.Uri(VarPath).AbsoluteUri;

}

}

else

{

// on the working copy's drive, the same relative location beside the original document

if (string.Equals(System.IO.Path.GetPathRoot(VarPath), System.IO.Path.GetPathRoot(ParamDocumentDirectoryPath), System.StringComparison.OrdinalIgnoreCase))

{

// The trailing backslash makes MakeRelativeUri treat the path as a directory; without it the last
// folder name would be dropped from the relative path.
System.Uri VarDocumentDirectoryUri = new System.Uri(ParamDocumentDirectoryPath.TrimEnd('\\') + "\\");

System.Uri VarRelativeUri = VarDocumentDirectoryUri.MakeRelativeUri(new System.Uri(VarPath));

// Example: working directory D:\out and a link resolving to a missing D:\img\a.png give the
// relative path ../img/a.png, which applied to the original directory C:\src\docs gives
// C:\src\img\a.png, the new target if that file exists.
string VarOriginalPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(ParamOriginalDirectoryPath, System.Uri.UnescapeDataString(VarRelativeUri.OriginalString).Replace('/', '\\')));

if (SyveTia.Common.LongPathIO.FileExists(VarOriginalPath))

{

VarTarget = new System.Uri(VarOriginalPath).AbsoluteUri;

}

}

// Only absolute links are searched for around the original document; a relative link that resolves
// nowhere is left as it is.
if (VarTarget == null && VarAbsolute)

{

System.Collections.Generic.List<string> VarCandidates = FindMovedImage(VarPath, ParamOriginalDirectoryPath);

if (VarCandidates.Count > 0)

{

ParamMovedImage = new WordAdapter.MovedImage(VarPath, VarCandidates);

// With several candidates the target stays null and only the MovedImage is returned, for the
// warning.
if (VarCandidates.Count == 1)

{

VarTarget = new System.Uri(VarCandidates[0]).AbsoluteUri;

}

}

}

}

}

return VarTarget;

}

// The local path of a link target: an absolute target gives its local path unless it is not a

// local file (null then); a relative one is resolved against ParamDirectoryPath.

private static string LinkTargetLocalPath(string ParamTarget, string ParamDirectoryPath, out bool ParamAbsolute)

{

string VarPath;

System.Uri VarUri;

// An absolute file URI of C:\img\a.png gives that path with ParamAbsolute true; "img/a%20b.png"
// against C:\docs gives C:\docs\img\a b.png with ParamAbsolute false; a UNC file URI or an http
// target gives null.
if (System.Uri.TryCreate(ParamTarget, System.UriKind.Absolute, out VarUri))

{

ParamAbsolute = true;

VarPath = (VarUri.IsFile && !VarUri.IsUnc) ? VarUri.LocalPath : null;

}

else

{

ParamAbsolute = false;

// GetFullPath folds ".." parts, so "../img/a.png" against C:\docs\sub gives C:\docs\img\a.png.
VarPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(ParamDirectoryPath, System.Uri.UnescapeDataString(ParamTarget).Replace('/', '\\')));

}

return VarPath;

}

// Looks for a missing image by the trailing parts of its path, longest first, under the given

// directory and each of its parents, and at last by its file name in the given directory.

private static System.Collections.Generic.List<string> FindMovedImage(string ParamMissingPath, string ParamSearchDirectoryPath)

{

System.Collections.Generic.List<string> VarCandidates = new System.Collections.Generic.List<string>();

// Example: a missing C:\old\proj\img\a.png searched from C:\new\proj\doc gives the components old,
// proj, img and a.png; the walk covers C:\new\proj\doc, C:\new\proj, C:\new and C:\, and tails of
// four, three and then two components are tried in each.
string[] VarComponents = ParamMissingPath.Substring(System.IO.Path.GetPathRoot(ParamMissingPath).Length).Split(new char[] {'\\'}, System.StringSplitOptions.RemoveEmptyEntries);

System.Collections.Generic.List<string> VarWalkedDirectories = new System.Collections.Generic.List<string>();

for (string VarDirectory = ParamSearchDirectoryPath; VarDirectory != null; VarDirectory = System.IO.Path.GetDirectoryName(VarDirectory))

{

VarWalkedDirectories.Add(VarDirectory);

}

// The search stops at the longest tail with any hit and keeps all hits of that length, so two
// folders holding img\a.png give two candidates.
for (int VarTail = VarComponents.Length; VarTail >= 2 && VarCandidates.Count == 0; VarTail--)

{

string VarRelativePath = string.Join("\\", VarComponents, VarComponents.Length - VarTail, VarTail);

foreach (string VarDirectory in VarWalkedDirectories)

{

string VarCandidate = System.IO.Path.Combine(VarDirectory, VarRelativePath);

if (SyveTia.Common.LongPathIO.FileExists(VarCandidate))

{

VarCandidates.Add(VarCandidate);

}

}

}

// Only when no tail of two or more components matched is the bare file name tried, and only in the
// search directory itself.
if (VarCandidates.Count == 0 && VarComponents.Length > 0)

{

string VarCandidate = System.IO.Path.Combine(ParamSearchDirectoryPath, VarComponents[VarComponents.Length - 1]);

if (SyveTia.Common.LongPathIO.FileExists(VarCandidate))

{

VarCandidates.Add(VarCandidate);

}

}

return VarCandidates;

}

private static System.Xml.XmlDocument LoadStyles(System.IO.Compression.ZipArchive ParamArchive)

{

System.Xml.XmlDocument VarStyles = null;

// Null when the package has no word/styles.xml; whitespace is kept so the part can be written back
// as loaded.
System.IO.Compression.ZipArchiveEntry VarEntry = ParamArchive.GetEntry(StylesPartName);

if (VarEntry != null)

{

VarStyles = new System.Xml.XmlDocument();

VarStyles.PreserveWhitespace = true;

using (System.IO.Stream VarStream = VarEntry.Open())

{

VarStyles.Load(VarStream);

}

}

return VarStyles;

}

private static System.Xml.XmlNamespaceManager CreateWordprocessingMLNamespaceManager(System.Xml.XmlDocument ParamDocument)

{

System.Xml.XmlNamespaceManager VarNamespaceManager = new System.Xml.XmlNamespaceManager(ParamDocument.NameTable);

VarNamespaceManager.AddNamespace("w", WordprocessingMLNamespace);

return VarNamespaceManager;

}

/// <summary>
/// Renders previews in a fresh Word that is reset again once the engine call returns; the engine
/// writes an HTML page into the preview directory, which is deleted afterwards, and a failed delete
/// is ignored.
/// </summary>
public bool CreatePreviewImages(SyveTia.Common.Logging.IProgress ParamProgress, string ParamDocumentPath, string ParamDocumentWIFPath, string ParamPreviewDirectoryPath, string ParamPreviewImagesInfoPath)

{

bool lcSuccess = false;

Validate();

using (ParamProgress.CreateStep(1))

{

SyveTia.Common.Logging.AbortChangedHandler lcAbortChangedHandler = new SyveTia.Common.Logging.AbortChangedHandler(OnAbortChanged);

ParamProgress.AbortChanged += lcAbortChangedHandler;

ClearStopped();

if (ParamProgress.Abort)

{

Stop();

}

try

{

lock (mSyncRoot)

{

mProgress = ParamProgress;

}

if (!(Stopped()))

{

// start from a fresh instance of Word

ResetEngineApplication();

bool lcFlag;

string lcPreviewImages = System.IO.Path.Combine(ParamPreviewDirectoryPath, "preview_images.html");

lcFlag = EngineApplication.CreatePreviewImages(ParamDocumentPath, lcPreviewImages, ParamPreviewImagesInfoPath);

if (lcFlag)

{

lcSuccess = true;

}

else

{

// A failed render also calls Stop, so Stopped reports it along with the false result.
Stop();

}

if (SyveTia.Common.LongPathIO.FileExists(lcPreviewImages))

{

try

{

SyveTia.Common.LongPathIO.DeleteFile(lcPreviewImages);

}

catch

{

}

}

ResetEngineApplication();

}

}

finally

{

ParamProgress.AbortChanged -= lcAbortChangedHandler;

lock (mSyncRoot)

{

mProgress = null;

}

}

}

return lcSuccess;

}

public bool GenerateXML(SyveTia.Common.Logging.IProgress ParamProgress, string ParamDocumentPath, string ParamOriginalDocumentPath, string ParamXMLPath)

{

bool lcSuccess = false;

Validate();

// The XML work is done by WordDocxHandler, which is given this adapter; the license is checked
// first and the handler's result is passed through.
WordDocxHandler VarDocxHandler = new WordDocxHandler(this);

lcSuccess = VarDocxHandler.GenerateXml(ParamProgress, ParamDocumentPath, ParamOriginalDocumentPath, ParamXMLPath);

return lcSuccess;

}

/// <summary>
/// Prints one image of a document to PostScript. A print copy, the document path with "t" appended
/// (a.doc gives a.doct), is made once and reused; the source document stays open in mImagesDocument
/// between calls for the same path, and Word is reset after smMaxImageCount images.
/// </summary>
public bool GeneratePostScriptForImage(SyveTia.Common.Logging.IProgress progress, System.Collections.Hashtable attributes, string postScriptPath)

{

bool lcSuccess = false;

Validate();

SyveTia.Common.Logging.AbortChangedHandler lcAbortChangedHandler = new SyveTia.Common.Logging.AbortChangedHandler(OnAbortChanged);

progress.AbortChanged += lcAbortChangedHandler;

ClearStopped();

if (progress.Abort)

{

Stop();

}

string lcDocPath = "";

if (!(Stopped()))

{

try

{

string lcPath = attributes["path"] as string;

string lcImageType = attributes["image-type"] as string;

string lcImageID = attributes["id"] as string;

string lcStoryType = attributes["story-type"] as string;

string lcStart = attributes["start"] as string;

string lcEnd = attributes["end"] as string;

string lcImageIndex = attributes["image-index"] as string;

// Types starting with "wwii" pass without the other checks; other types need every attribute to be
// non-empty.
if ((lcImageType.StartsWith("wwii") || (lcPath.Length > 0 && lcImageType.Length > 0 && lcImageID.Length > 0 && lcStoryType.Length > 0 && lcStart.Length > 0 && lcEnd.Length > 0)))

{

lcDocPath = lcPath + "t";

bool lcPrintDocumentCreated = SyveTia.Common.LongPathIO.FileExists(lcDocPath);

if (!(lcPrintDocumentCreated))

{

lcPrintDocumentCreated = EngineApplication.CreatePrintDocument(lcPath, lcDocPath);

if (lcPrintDocumentCreated)

{

// Only print copies made here are recorded, and OnDispose deletes them; a copy found already on
// disk is reused but not recorded.
mPrintDocuments[lcDocPath] = 1;

}

// The per-document counter restarts with each new print copy and drives the progress message every
// 50 images.
mDocumentPrintUsageCounter = 0;

SyveTia.Common.Logging.Log.User.Info(System.String.Format(Resources.GetString(Resources.Strings.CreatingImages), System.IO.Path.GetFileNameWithoutExtension(lcPath)));

}

if (lcPrintDocumentCreated)

{

// After 128 images the open document is closed and Word reset; the counter also restarts whenever
// a document is opened below.
if ((mPrintUsageCounter >= smMaxImageCount))

{

if (!(mImagesDocument == null))

{

mImagesDocument.Dispose();

mImagesDocument = null;

}

ResetEngineApplication();

mPrintUsageCounter = 0;

}

// if Word crashes

if (mImagesDocument != null)

{

try

{

// Reading FullName serves as a probe: if it throws, the cached document is disposed and dropped so
// it is reopened below.
if (mImagesDocument.FullName.Length > 0)

{

}

}

catch (System.Exception)

{

mImagesDocument.Dispose();

mImagesDocument = null;

}

}

// keep mImagesDocument loaded across multiple images only when a new image request is from same document

if (mImagesDocument != null)

{

// The document is kept only for a request with exactly the same path, compared case-sensitively.
if (mImagesDocument.FullName.Equals(lcPath))

{

}

else

{

mImagesDocument.Dispose();

mImagesDocument = null;

}

}

if (mImagesDocument == null)

{

mImagesDocument = EngineApplication.Open(lcPath, false, true);

mImagesDocument.GrammarChecked = true;

mImagesDocument.SpellingChecked = true;

mPrintUsageCounter = 0;

}

if (mImagesDocument != null)

{

if (lcImageType.StartsWith("wwii"))

{

// For wwii types the part after the first four characters is passed as the image type, together
// with the image index.
lcSuccess = EngineApplication.CreatePostScriptForImageByIndex(lcPath, lcDocPath, lcImageID, lcImageType.Substring(4), lcImageIndex, postScriptPath);

}

else

{

// Story and range are converted with the current culture; a non-numeric value throws out of the
// method after the finally block has removed the handler.
int lcStory = System.Convert.ToInt32(lcStoryType);

int lcStartInt = System.Convert.ToInt32(lcStart);

int lcEndInt = System.Convert.ToInt32(lcEnd);

lcSuccess = EngineApplication.CreatePostScriptForImage(lcPath, lcDocPath, lcImageType, lcImageID, lcStory, lcStartInt, lcEndInt, postScriptPath);

}

mPrintUsageCounter++;

mDocumentPrintUsageCounter++;

// The message appears after every 50th image of one print copy: at 50, 100, 150 and so on.
if (mDocumentPrintUsageCounter % 50 == 0)

{

SyveTia.Common.Logging.Log.User.Info(System.String.Format(Resources.GetString(Resources.Strings.CreatedSomeImages), mDocumentPrintUsageCounter, System.IO.Path.GetFileNameWithoutExtension(lcPath)));

}

}

}

}

}

finally

{

progress.AbortChanged -= lcAbortChangedHandler;

}

}

return lcSuccess;

}

public bool GeneratePostScriptForImage(SyveTia.Common.Logging.IProgress progress, System.Collections.Hashtable attributes, string postScriptPath, double effectiveWidthPx, double effectiveHeightPx)

{

// Delegates to the three-argument overload above.
return GeneratePostScriptForImage(progress, attributes, postScriptPath);

}

/// <summary>
/// Returns the page count only when PostScript generation succeeded; an empty or missing
/// documentPath, a document with no pages, a failed generation or a stop before the start gives 0.
/// </summary>
public long GeneratePostScriptForPDF(SyveTia.Common.Logging.IProgress progress, string originalDocumentPath, string documentPath, int pageNumberOffset, bool singleFile, System.Collections.IDictionary tocStyles, System.Collections.IDictionary projectFiles, string postScriptFilePath)

{

long lcPageCount = 0;

Validate();

SyveTia.Common.Logging.AbortChangedHandler lcAbortChangedHandler = new SyveTia.Common.Logging.AbortChangedHandler(OnAbortChanged);

progress.AbortChanged += lcAbortChangedHandler;

ClearStopped();

if (progress.Abort)

{

Stop();

}

if (!(Stopped()))

{

try

{

if (documentPath.Length > 0 && SyveTia.Common.LongPathIO.FileExists(documentPath))

{

using (WordDocument lcLocalDocument = EngineApplication.Open(documentPath, false, true))

{

if (!(lcLocalDocument == null))

{

lcLocalDocument.GrammarChecked = true;

lcLocalDocument.SpellingChecked = true;

long lcPageCount2 = lcLocalDocument.GetNumberOfPages();

if (lcPageCount2 > 0)

{

// Pages are counted before generation, and the directory of the original document, not of
// documentPath, is passed to the document.
bool lcFlag = lcLocalDocument.GeneratePostScriptForPDF(SyveTia.Common.FileUtil.GetDirectoryName(originalDocumentPath), postScriptFilePath, pageNumberOffset, singleFile, tocStyles, projectFiles);

if (lcFlag)

{

lcPageCount = lcPageCount2;

}

}

}

}

}

}

finally

{

progress.AbortChanged -= lcAbortChangedHandler;

}

}

return lcPageCount;

}

public bool GeneratePDF(

SyveTia.Common.Logging.IProgress progress,

string originalDocumentPath,

string documentPath,

bool singleFile,

System.Collections.IDictionary tocStyles,

System.Collections.IDictionary projectFiles,

string pdfJobSettings,

string pdfFilePath)

{

bool lcSucceeded = false;

// Create a PostScript file for our target to send to PDF.

string lcPostScriptOutput = SyveTia.Common.IO.Path.Unique.GetUniqueTempFilePath();

try

{

// Page offset 0 is passed; a result of no pages skips Ghostscript and leaves the result false.
long lcPageCount = GeneratePostScriptForPDF(progress, originalDocumentPath, documentPath, 0, singleFile, tocStyles, projectFiles, lcPostScriptOutput);

if ((lcPageCount > 0))

{

// Send our PostScript file through Ghostscript to create a PDF.

bool lcEvaluation = Application.EvaluationOnly();

// The licensed host's evaluation flag is passed to the Ghostscript conversion along with the job
// settings.
lcSucceeded = SyveTia.Imaging.GhostScript.PostScriptToPDF(lcPostScriptOutput, lcEvaluation, pdfJobSettings, pdfFilePath);

}

}

finally

{

// The temporary PostScript file is deleted whether or not the PDF was produced.
if (SyveTia.Common.LongPathIO.FileExists(lcPostScriptOutput))

{

SyveTia.Common.LongPathIO.DeleteFile(lcPostScriptOutput);

}

}

return lcSucceeded;

}

public bool GeneratePDFWithSaveAs( SyveTia.Common.Logging.IProgress progress,

string originalDocumentPath,

string documentPath,

bool singleFile,

System.Collections.IDictionary tocStyles,

System.Collections.IDictionary projectFiles,

string pdfJobSettings,

string pdfFilePath)

{

bool lcSucceeded = false;

// Gives the same result as GeneratePDF with the same arguments.
lcSucceeded = GeneratePDF(progress, originalDocumentPath, documentPath, singleFile, tocStyles, projectFiles, pdfJobSettings, pdfFilePath);

return lcSucceeded;

}

public string ProductName

{

get

{

return "SyveTia Microsoft Word Adapter";

}

}

public int PluginVersion

{

get

{

return (mPluginVersion);

}

}

/// <summary>
/// Loads the license once and caches it, so later calls return true at once. Any failure, including
/// a null license from LicenseManager, ends as a LicenseException wrapping the cause and leaves
/// mLicense null so the next call tries again; false is never returned.
/// </summary>
public bool Validate()

{

bool lcSucceeded = false;

if ((mLicense != null))

{

lcSucceeded = true;

}

else

{

try

{

mLicense = System.ComponentModel.LicenseManager.Validate(typeof(WordAdapter), this) as SyveTia.License.RuntimeLicense;

if ((mLicense != null))

{

lcSucceeded = true;

}

else

throw new System.ComponentModel.LicenseException(typeof(WordAdapter), this, Resources.GetString(Resources.Strings.WordLicenseException));

}

catch (System.ComponentModel.LicenseException lcLicenseException)

{

mLicense = null;

throw new System.ComponentModel.LicenseException(typeof(WordAdapter), this, Resources.GetString(Resources.Strings.WordLicenseException), lcLicenseException);

}

}

return lcSucceeded;

}

public SyveTia.License.ISyveTiaLicensedApplication Application

{

get

{

return mApplication;

}

}

public int PluginID

{

get

{

return mPluginID;

}

}

// what a scan of a document's external references found

private sealed class ExternalReferenceScan

{

/// <summary>
/// The lists hold each address or path once, because ScanExternalReferenceField and
/// ScanUnstoredLinkedPicture check Contains before adding.
/// </summary>
public int IncludeFieldCount = 0;

public System.Collections.Generic.List<string> UnstoredWebPictures = new System.Collections.Generic.List<string>();

public System.Collections.Generic.List<string> UnstoredMissingPictures = new System.Collections.Generic.List<string>();

}

private sealed class MovedImage

{

public readonly string MissingPath;

/// <summary>
/// Holds at least one path, since ResolveExternalImagePath creates a MovedImage only when the
/// search found some.
/// </summary>
public readonly System.Collections.Generic.List<string> Candidates;

public MovedImage(string ParamMissingPath, System.Collections.Generic.List<string> ParamCandidates)

{

MissingPath = ParamMissingPath;

Candidates = ParamCandidates;

}

}

private const string TOOL_NAME = "Microsoft Word";

private const string SCANNINGFILE_MSG = "Scanning document:";

/// <summary>
/// Created by Create and closed in OnDispose.
/// </summary>
private System.Threading.EventWaitHandle mAdapterWaitHandle = null;

/// <summary>
/// Guards mEngineApplication and mProgress; Stop, EngineApplication and ResetEngineApplication take
/// it.
/// </summary>
private readonly object mSyncRoot = new object();

private string mOriginalDefaultPrinter = string.Empty;

/// <summary>
/// One object reused for every engine; each new engine records its options into it again before
/// they are changed.
/// </summary>
private WordApplicationOptions mOriginalApplicationOptions = new WordApplicationOptions();

private WordApplication mEngineApplication = null;

private SyveTia.Common.Logging.IProgress mProgress = null;

private bool mMessageFilterActive = false;

private string mChecksum = null;

private bool mStop = false;

private int mPluginID;

private int mPluginVersion;

private SyveTia.License.RuntimeLicense mLicense = null;

private SyveTia.License.ISyveTiaLicensedApplication mApplication;

/// <summary>
/// The source document of the last image request, kept open for further requests with the same
/// path.
/// </summary>
private WordDocument mImagesDocument = null;

private int mDocumentPrintUsageCounter = 0;

private int mPrintUsageCounter = 0;

/// <summary>
/// Keys are print copy paths to delete on disposal; the values are not read.
/// </summary>
private System.Collections.Hashtable mPrintDocuments = new System.Collections.Hashtable();

/// <summary>
/// Images printed through one Word instance before GeneratePostScriptForImage resets it.
/// </summary>
private static int smMaxImageCount = 128;

/// <summary>
/// -1 until WordVersion has read a version from a running engine.
/// </summary>
private int mWordVersion = -1;

// number of document conversions to do before starting a new word instance

private int mDocumentsPerWordSession = 1;

// track of number of document conversions performed on current word instance

private int mWordSessionDocumentCount = 0;

readonly private static object smMessageFilterLock = new object();

/// <summary>
/// Number of adapters holding a message filter share, changed only under smMessageFilterLock.
/// </summary>
private static int smMessageFilterRefCount = 0;

private System.Collections.Generic.Dictionary<string, string> mConfiguration = new System.Collections.Generic.Dictionary<string, string>();

private static System.Collections.Generic.Dictionary<string, string> smDefaultConfiguration = new System.Collections.Generic.Dictionary<string, string>();

private const string DOCUMENTS_PER_WORD_SESSION = "documents-per-word-session";

// Configuration setting key for whether INCLUDE field results may be fetched during conversion (off by default)

private const string UPDATE_EXTERNAL_REFERENCES = "update-external-references";

// Configuration setting key recording whether the Office policy says INCLUDE field links may

// refresh without asking

private const string INCLUDE_FIELDS_UPDATE_ALLOWED = "include-fields-update-allowed";

private static readonly string [] smIncludeFieldTypes = (new string [] {"INCLUDETEXT", "INCLUDE", "INCLUDEPICTURE", "IMPORT"});

// built-in style display names by style name, read once per process

private static System.Collections.Generic.Dictionary<string, string> smBuiltInStyleNames = null;

private static readonly object smBuiltInStyleNamesLock = new object();

/// <summary>
/// Marks built-in style display names inside w:aliases values, both in the scratch document and in
/// rewritten styles parts.
/// </summary>
private const string BuiltInStyleAliasPrefix = "E_P_U_B_L_I_S_H_E_R_";

/// <summary>
/// The OOXML namespaces, part names, relationship types and content type used by the package edits;
/// all of them are matched exactly.
/// </summary>
private const string WordprocessingMLNamespace = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

private const string StylesPartName = "word/styles.xml";

private const string PackageRelationshipsNamespace = "http://schemas.openxmlformats.org/package/2006/relationships";

private const string PackageContentTypesNamespace = "http://schemas.openxmlformats.org/package/2006/content-types";

private const string OfficeDocumentRelationshipType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument";

private const string WordDocumentContentType = "application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml";

private const string ImageRelationshipType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/image";

private const string AttachedTemplateRelationshipType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/attachedTemplate";

private const string MailMergeSourceRelationshipType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/mailMergeSource";

private const string MailMergeHeaderSourceRelationshipType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/mailMergeHeaderSource";

private const string OfficeDocumentRelationshipsNamespace = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";

private const string SettingsPartName = "word/settings.xml";

private const string SettingsRelationshipsPartName = "word/_rels/settings.xml.rels";

private const string DrawingMLNamespace = "http://schemas.openxmlformats.org/drawingml/2006/main";

private const string VmlNamespace = "urn:schemas-microsoft-com:vml";

}

}
