using System;
using System.Runtime.InteropServices;

namespace SyveTia.Tools.FrameMaker.Fdk {

/// <summary>
/// PINVOKE Class for wwfdkwrap
/// </summary>
public class wwfdkPINVOKE {
  /// <summary>
  /// Every import here binds by EntryPoint to a symbol exported from the wwfdkwrap library. The
  /// managed method name can be changed freely, but the EntryPoint string must match the export
  /// exactly. The library is loaded, and each entry point looked up, on the first call rather than
  /// at startup. A missing library therefore shows up as DllNotFoundException, and a missing export
  /// as EntryPointNotFoundException, only when that function is first used.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_SetAssert")]
  public static extern IntPtr F_SetAssert(IntPtr myHandler);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_SetDSExit")]
  public static extern IntPtr F_SetDSExit(IntPtr myHandler);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_FdeFail")]
  public static extern void FdeFail();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_Exit")]
  public static extern void F_Exit(int jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_FdeSetStrictEnforcement")]
  public static extern int FdeSetStrictEnforcement(int jarg1);
  /// <summary>
  /// No CharSet is set on these imports. Plain string parameters therefore marshal as ANSI char*
  /// copies, the same as the ones marked LPStr. Characters outside the current ANSI code page do
  /// not survive the trip.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_AllocHandle")]
  public static extern IntPtr F_AllocHandle(uint jarg1, uint jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_FreeHandle")]
  public static extern int F_FreeHandle(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_LockHandle")]
  public static extern IntPtr F_LockHandle(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_UnlockHandle")]
  public static extern int F_UnlockHandle(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ReallocHandle")]
  public static extern IntPtr F_ReallocHandle(IntPtr jarg1, uint jarg2, uint jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_GetHandleSize")]
  public static extern uint F_GetHandleSize(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_HandleEqual")]
  public static extern int F_HandleEqual(IntPtr jarg1, IntPtr jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_DuplicateHandle")]
  public static extern int F_DuplicateHandle(IntPtr jarg1, IntPtr jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ClearHandle")]
  public static extern int F_ClearHandle(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_Alloc")]
  public static extern IntPtr F_Alloc(uint jarg1, uint jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_Calloc")]
  public static extern IntPtr F_Calloc(uint jarg1, uint jarg2, uint jarg3);
  /// <summary>
  /// FdeFree takes the address of a pointer variable, not the pointer itself. F_Free, just below,
  /// takes the pointer directly. The two are not interchangeable.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_FdeFree")]
  public static extern int FdeFree(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_Free")]
  public static extern int F_Free(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_PtrEqual")]
  public static extern int F_PtrEqual(IntPtr jarg1, IntPtr jarg2, uint jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_DuplicatePtr")]
  public static extern IntPtr F_DuplicatePtr(IntPtr jarg1, uint jarg2, uint jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_CopyPtr")]
  public static extern int F_CopyPtr(IntPtr jarg1, IntPtr jarg2, uint jarg3);
  /// <summary>
  /// Both arguments marshal as temporary ANSI copies made for this one call. Nothing the native
  /// side writes into either buffer is copied back into a managed string.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_CopyBytes")]
  public static extern int F_CopyBytes(string jarg1, string jarg2, uint jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ClearPtr")]
  public static extern int F_ClearPtr(IntPtr jarg1, uint jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_Realloc")]
  public static extern IntPtr F_Realloc(IntPtr jarg1, uint jarg2, uint jarg3);
  /// <summary>
  /// The FA_bailout pair reads and writes a global on the native side. Each get makes a fresh call,
  /// so the value is not cached here.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_FA_bailout_set")]
  public static extern void set_FA_bailout(int jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_FA_bailout_get")]
  public static extern int get_FA_bailout();
  /// <summary>
  /// The managed names say FA_errno, but the exports they bind to are named F_errno. Keep the
  /// EntryPoint strings as they are if these methods are renamed.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_errno_set")]
  public static extern void set_FA_errno(int jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_errno_get")]
  public static extern int get_FA_errno();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetPropIndex")]
  public static extern int F_ApiGetPropIndex(IntPtr jarg1, int jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiInitialize")]
  public static extern void F_ApiInitialize(int jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiNotify")]
  public static extern void F_ApiNotify(int jarg1, uint jarg2, [MarshalAs(UnmanagedType.LPStr)] string jarg3, int jarg4);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiCommand")]
  public static extern void F_ApiCommand(int jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiMessage")]
  public static extern void F_ApiMessage([MarshalAs(UnmanagedType.LPStr)] string jarg1, uint jarg2, uint jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiEmergency")]
  public static extern void F_ApiEmergency();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiDialogEvent")]
  public static extern void F_ApiDialogEvent(int jarg1, int jarg2, int jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiClientNumber")]
  public static extern int F_ApiClientNumber();
  /// <summary>
  /// A string return with no MarshalAs attribute is treated as LPStr. The marshaler copies the
  /// native char* into a managed string and then frees the native buffer with CoTaskMemFree. The
  /// native side must therefore return memory that CoTaskMemFree can release. The same applies to
  /// every string-returning import below.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiClientName")]
  public static extern string F_ApiClientName();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiClientDir")]
  public static extern string F_ApiClientDir();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiNotification")]
  public static extern int F_ApiNotification(int jarg1, int jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiReturnValue")]
  public static extern int F_ApiReturnValue(int jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiAddMenu")]
  public static extern int F_ApiAddMenu(string jarg1, string jarg2, string jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiRemoveMenu")]
  public static extern int F_ApiRemoveMenu(string jarg1, string jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiAddCommand")]
  public static extern int F_ApiAddCommand(int jarg1, string jarg2, string jarg3, string jarg4, string jarg5);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiMenuExists")]
  public static extern int F_ApiMenuExists(string jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiShortcutExists")]
  public static extern int F_ApiShortcutExists(string jarg1);
  /// <summary>
  /// The uint results of the Define and DefineAndAdd calls are the ids that the AddCommandToMenu
  /// and AddMenuToMenu calls accept. Pass them on unchanged.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiDefineCommand")]
  public static extern uint F_ApiDefineCommand(int jarg1, string jarg2, string jarg3, string jarg4);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiDefineMenu")]
  public static extern uint F_ApiDefineMenu(string jarg1, string jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiAddCommandToMenu")]
  public static extern int F_ApiAddCommandToMenu(uint jarg1, uint jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiAddMenuToMenu")]
  public static extern int F_ApiAddMenuToMenu(uint jarg1, uint jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiDefineAndAddCommand")]
  public static extern uint F_ApiDefineAndAddCommand(int jarg1, uint jarg2, string jarg3, string jarg4, string jarg5);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiDefineAndAddMenu")]
  public static extern uint F_ApiDefineAndAddMenu(uint jarg1, string jarg2, string jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiLoadMenuCustomizationFile")]
  public static extern int F_ApiLoadMenuCustomizationFile(string jarg1, int jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiAnimateMenu")]
  public static extern int F_ApiAnimateMenu(uint jarg1, uint jarg2, int jarg3, string jarg4, uint jarg5, int jarg6);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiMenuItemInMenu")]
  public static extern uint F_ApiMenuItemInMenu(uint jarg1, uint jarg2, int jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiCallClient")]
  public static extern int F_ApiCallClient(string jarg1, string jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiHypertextCommand")]
  public static extern int F_ApiHypertextCommand(uint jarg1, string jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiApplyPageLayout")]
  public static extern int F_ApiApplyPageLayout(uint jarg1, uint jarg2, uint jarg3);
  /// <summary>
  /// The returned IntPtr is handed straight to a wrapper in wwfdk.cs without a zero check.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiFamilyFonts")]
  public static extern IntPtr F_ApiFamilyFonts(int jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiCombinedFamilyFonts")]
  public static extern IntPtr F_ApiCombinedFamilyFonts(uint jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetFontFamilyValue")]
  public static extern int F_ApiGetFontFamilyValue(string jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetFontVariationValue")]
  public static extern int F_ApiGetFontVariationValue(string jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetFontWeightValue")]
  public static extern int F_ApiGetFontWeightValue(string jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetFontAngleValue")]
  public static extern int F_ApiGetFontAngleValue(string jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiMakeGhostFont")]
  public static extern int F_ApiMakeGhostFont(IntPtr jarg1, string jarg2, string jarg3, string jarg4, string jarg5, IntPtr jarg6);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiBailOut")]
  public static extern void F_ApiBailOut();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiService")]
  public static extern int F_ApiService(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiAlive")]
  public static extern int F_ApiAlive();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiRun")]
  public static extern int F_ApiRun();
  /// <summary>
  /// The explicit LPStr return behaves the same as the default for the unmarked string returns. The
  /// buffer is copied and then freed with CoTaskMemFree.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiStartUp")]
  [return: MarshalAs(UnmanagedType.LPStr)]
  public static extern string F_ApiStartUp(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiShutDown")]
  public static extern void F_ApiShutDown();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiErr")]
  public static extern void F_ApiErr([MarshalAs(UnmanagedType.LPStr)] string jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiDisconnectFromSession")]
  public static extern int F_ApiDisconnectFromSession();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiWinConnectSession")]
  public static extern int F_ApiWinConnectSession(IntPtr jarg1, string jarg2, IntPtr jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiWinInstallDefaultMessageFilter")]
  public static extern void F_ApiWinInstallDefaultMessageFilter();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetImportDefaultParams")]
  public static extern IntPtr F_ApiGetImportDefaultParams();
  /// <summary>
  /// The last argument is the address of a property-list pointer, so the native side can fill in a
  /// list of return values. Open, Save and Export follow the same pattern.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiImport")]
  public static extern uint F_ApiImport(uint jarg1, IntPtr jarg2, string jarg3, IntPtr jarg4, IntPtr jarg5);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiUpdateTextInset")]
  public static extern int F_ApiUpdateTextInset(uint jarg1, uint jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiDeleteTextInsetContents")]
  public static extern int F_ApiDeleteTextInsetContents(uint jarg1, uint jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiOpen")]
  public static extern uint F_ApiOpen([MarshalAs(UnmanagedType.LPStr)] string jarg1, IntPtr jarg2, IntPtr jarg3);
  /// <summary>
  /// Document ids travel as uint throughout this class. A document-returning call answers with a
  /// uint id, not with a pointer.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_CreateNewRasterizerDoc")]
  public static extern uint CreateNewRasterizerDoc();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiSimpleOpen")]
  public static extern uint F_ApiSimpleOpen([MarshalAs(UnmanagedType.LPStr)] string jarg1, int jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiSimpleNewDoc")]
  public static extern uint F_ApiSimpleNewDoc([MarshalAs(UnmanagedType.LPStr)] string jarg1, int jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetOpenDefaultParams")]
  public static extern IntPtr F_ApiGetOpenDefaultParams();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiPrintOpenStatus")]
  public static extern void F_ApiPrintOpenStatus(IntPtr jarg1);
  /// <summary>
  /// Each ToChannel variant takes one extra channel pointer as its last argument. Otherwise it
  /// takes the same arguments as the plain print call above it.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiPrintOpenStatusToChannel")]
  public static extern void F_ApiPrintOpenStatusToChannel(IntPtr jarg1, IntPtr jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiPrintSaveStatus")]
  public static extern void F_ApiPrintSaveStatus(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiPrintSaveStatusToChannel")]
  public static extern void F_ApiPrintSaveStatusToChannel(IntPtr jarg1, IntPtr jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiPrintImportStatus")]
  public static extern void F_ApiPrintImportStatus(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiPrintImportStatusToChannel")]
  public static extern void F_ApiPrintImportStatusToChannel(IntPtr jarg1, IntPtr jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiPrintUpdateBookStatus")]
  public static extern void F_ApiPrintUpdateBookStatus(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiPrintUpdateBookStatusToChannel")]
  public static extern void F_ApiPrintUpdateBookStatusToChannel(IntPtr jarg1, IntPtr jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiExport")]
  public static extern int F_ApiExport(uint jarg1, [MarshalAs(UnmanagedType.LPStr)] string jarg2, IntPtr jarg3, IntPtr jarg4);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetExportDefaultParams")]
  public static extern IntPtr F_ApiGetExportDefaultParams();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiPrintExportStatus")]
  public static extern void F_ApiPrintExportStatus(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiPrintExportStatusToChannel")]
  public static extern void F_ApiPrintExportStatusToChannel(IntPtr jarg1, IntPtr jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiPrintFAErrno")]
  public static extern void F_ApiPrintFAErrno();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiPrintFAErrnoToChannel")]
  public static extern void F_ApiPrintFAErrnoToChannel(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiErrorName")]
  public static extern string F_ApiErrorName(int jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiPrintErrno")]
  public static extern void F_ApiPrintErrno(int jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiPrintErrnoToChannel")]
  public static extern void F_ApiPrintErrnoToChannel(int jarg1, IntPtr jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiInitializationName")]
  public static extern string F_ApiInitializationName(int jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiPrintInitialization")]
  public static extern void F_ApiPrintInitialization(int jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiPrintInitializationToChannel")]
  public static extern void F_ApiPrintInitializationToChannel(int jarg1, IntPtr jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiNotificationName")]
  public static extern string F_ApiNotificationName(int jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiPrintNotification")]
  public static extern void F_ApiPrintNotification(int jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiPrintNotificationToChannel")]
  public static extern void F_ApiPrintNotificationToChannel(int jarg1, IntPtr jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiSave")]
  public static extern uint F_ApiSave(uint jarg1, [MarshalAs(UnmanagedType.LPStr)] string jarg2, IntPtr jarg3, IntPtr jarg4);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiSimpleSave")]
  public static extern uint F_ApiSimpleSave(uint jarg1, [MarshalAs(UnmanagedType.LPStr)] string jarg2, int jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetSaveDefaultParams")]
  public static extern IntPtr F_ApiGetSaveDefaultParams();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiCheckStatus")]
  public static extern int F_ApiCheckStatus(IntPtr jarg1, int jarg2);
  /// <summary>
  /// The returned IntPtr is wrapped as owning memory in wwfdk.cs. Lists filled through the Append
  /// calls below extend the list this call returned.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiAllocatePropVals")]
  public static extern IntPtr F_ApiAllocatePropVals(int jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiAppendVal")]
  public static extern void F_ApiAppendVal(IntPtr jarg1, int jarg2, IntPtr jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiAppendStringProp")]
  public static extern void F_ApiAppendStringProp(IntPtr jarg1, int jarg2, [MarshalAs(UnmanagedType.LPStr)] string jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiAppendIntProp")]
  public static extern void F_ApiAppendIntProp(IntPtr jarg1, int jarg2, int jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiAppendMetricProp")]
  public static extern void F_ApiAppendMetricProp(IntPtr jarg1, int jarg2, int jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiAppendStringsProp")]
  public static extern void F_ApiAppendStringsProp(IntPtr jarg1, int jarg2, IntPtr jarg3);
  /// <summary>
  /// Each Deallocate call frees native memory that belongs to the kit. The pointer passed in must
  /// not be used afterwards.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiDeallocateVal")]
  public static extern void F_ApiDeallocateVal(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiDeallocateStrings")]
  public static extern void F_ApiDeallocateStrings(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiDeallocateUBytes")]
  public static extern void F_ApiDeallocateUBytes(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiDeallocateMetrics")]
  public static extern void F_ApiDeallocateMetrics(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiDeallocateInts")]
  public static extern void F_ApiDeallocateInts(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiDeallocateUInts")]
  public static extern void F_ApiDeallocateUInts(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiDeallocatePoints")]
  public static extern void F_ApiDeallocatePoints(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiDeallocateElementCatalogEntries")]
  public static extern void F_ApiDeallocateElementCatalogEntries(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiDeallocateTab")]
  public static extern void F_ApiDeallocateTab(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiDeallocateTabs")]
  public static extern void F_ApiDeallocateTabs(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiDeallocateAttributeDef")]
  public static extern void F_ApiDeallocateAttributeDef(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiDeallocateAttributeDefs")]
  public static extern void F_ApiDeallocateAttributeDefs(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiDeallocateAttribute")]
  public static extern void F_ApiDeallocateAttribute(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiDeallocateAttributes")]
  public static extern void F_ApiDeallocateAttributes(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiDeallocatePropVal")]
  public static extern void F_ApiDeallocatePropVal(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiDeallocatePropVals")]
  public static extern void F_ApiDeallocatePropVals(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiDeallocateTextItem")]
  public static extern void F_ApiDeallocateTextItem(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiDeallocateTextItems")]
  public static extern void F_ApiDeallocateTextItems(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiDeallocateString")]
  public static extern void F_ApiDeallocateString(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiDeallocateFonts")]
  public static extern void F_ApiDeallocateFonts(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiDeallocateCombinedFonts")]
  public static extern void F_ApiDeallocateCombinedFonts(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiPrintTextItem")]
  public static extern void F_ApiPrintTextItem(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiPrintTextItemToChannel")]
  public static extern void F_ApiPrintTextItemToChannel(IntPtr jarg1, IntPtr jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiPrintTextItems")]
  public static extern void F_ApiPrintTextItems(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiPrintTextItemsToChannel")]
  public static extern void F_ApiPrintTextItemsToChannel(IntPtr jarg1, IntPtr jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiPrintPropVal")]
  public static extern void F_ApiPrintPropVal(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiPrintPropValToChannel")]
  public static extern void F_ApiPrintPropValToChannel(IntPtr jarg1, IntPtr jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiPrintPropVals")]
  public static extern void F_ApiPrintPropVals(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiPrintPropValsToChannel")]
  public static extern void F_ApiPrintPropValsToChannel(IntPtr jarg1, IntPtr jarg2);
}

}
