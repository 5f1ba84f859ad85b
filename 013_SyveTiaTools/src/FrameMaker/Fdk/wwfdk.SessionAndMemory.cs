/*
 * Exposes native calls for session control, memory blocks and handles, client hooks, menus, fonts,
 * document open, save, import and export, and property lists as static methods. Each method
 * forwards to the same-named extern in wwfdkPINVOKE. Wrapper-object arguments become raw pointers
 * through their type's getCPtr, while ints, uints and strings pass through unchanged. Nine pointer
 * results are checked against IntPtr.Zero, giving null or a wrapper built with false as its second
 * constructor argument. The font lists, default parameter lists and F_ApiAllocatePropVals always
 * build a wrapper with true. The only shared state is the two native globals behind FA_bailout and
 * FA_errno.
 */
using System;

namespace SyveTia.Tools.FrameMaker.Fdk {

internal partial class wwfdk {
  /// <summary>
  /// Hands the handler's raw pointer to the native setter and returns the function pointer it gives
  /// back. A zero result becomes null. Any other result is wrapped with false as the second
  /// constructor argument, which is the non-owning form of a SWIG wrapper.
  /// </summary>
  public static SWIGTYPE_p_f_void__void F_SetAssert(SWIGTYPE_p_f_void__void myHandler) {
    IntPtr cPtr = wwfdkPINVOKE.F_SetAssert(SWIGTYPE_p_f_void__void.getCPtr(myHandler));
    return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_f_void__void(cPtr, false);
  }

  /// <summary>
  /// Follows the same pattern as F_SetAssert: a raw pointer goes in, zero maps to null, and a
  /// non-owning wrapper comes out.
  /// </summary>
  public static SWIGTYPE_p_f_void__void F_SetDSExit(SWIGTYPE_p_f_void__void myHandler) {
    IntPtr cPtr = wwfdkPINVOKE.F_SetDSExit(SWIGTYPE_p_f_void__void.getCPtr(myHandler));
    return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_f_void__void(cPtr, false);
  }

  /// <summary>
  /// Nothing goes in and nothing comes back, so no result can be checked on the C# side.
  /// </summary>
  public static void FdeFail() {
    wwfdkPINVOKE.FdeFail();
  }

  /// <summary>
  /// The exit code passes through as a plain int.
  /// </summary>
  public static void F_Exit(int arg0) {
    wwfdkPINVOKE.F_Exit(arg0);
  }

  /// <summary>
  /// Returns the native int unchanged. Nothing converts it to bool, so callers compare against the
  /// values the native side defines.
  /// </summary>
  public static int FdeSetStrictEnforcement(int arg0) {
    return wwfdkPINVOKE.FdeSetStrictEnforcement(arg0);
  }

  /// <summary>
  /// Size and flags reach the native allocator untouched, and a zero result surfaces as null, so
  /// callers test for null rather than catching an exception. The wrapper is built as non-owning,
  /// which leaves releasing the handle to an explicit F_FreeHandle call.
  /// </summary>
  public static SWIGTYPE_p__masterHandleT F_AllocHandle(uint size, uint flags) {
    IntPtr cPtr = wwfdkPINVOKE.F_AllocHandle(size, flags);
    return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p__masterHandleT(cPtr, false);
  }

  /// <summary>
  /// Only the wrapper's pointer is passed. The C# object is not changed afterwards and still holds
  /// that pointer, so it must not be handed to another call once freed.
  /// </summary>
  public static int F_FreeHandle(SWIGTYPE_p__masterHandleT arg0) {
    return wwfdkPINVOKE.F_FreeHandle(SWIGTYPE_p__masterHandleT.getCPtr(arg0));
  }

  /// <summary>
  /// The returned address gets a fresh wrapper on every call, and a zero result becomes null.
  /// Locking and unlocking are separate native calls, so pairing them is left to the caller.
  /// </summary>
  public static SWIGTYPE_p_void F_LockHandle(SWIGTYPE_p__masterHandleT handle) {
    IntPtr cPtr = wwfdkPINVOKE.F_LockHandle(SWIGTYPE_p__masterHandleT.getCPtr(handle));
    return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_void(cPtr, false);
  }

  /// <summary>
  /// Returns the native int as is.
  /// </summary>
  public static int F_UnlockHandle(SWIGTYPE_p__masterHandleT handle) {
    return wwfdkPINVOKE.F_UnlockHandle(SWIGTYPE_p__masterHandleT.getCPtr(handle));
  }

  /// <summary>
  /// Each call builds a new wrapper object, so comparing the old and new wrappers by reference says
  /// nothing about the native handle. Keep using the returned object, and expect null when the
  /// native call returns zero.
  /// </summary>
  public static SWIGTYPE_p__masterHandleT F_ReallocHandle(SWIGTYPE_p__masterHandleT handle, uint newSize, uint flags) {
    IntPtr cPtr = wwfdkPINVOKE.F_ReallocHandle(SWIGTYPE_p__masterHandleT.getCPtr(handle), newSize, flags);
    return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p__masterHandleT(cPtr, false);
  }

  /// <summary>
  /// The size comes back as an unsigned 32-bit value, so it is never negative.
  /// </summary>
  public static uint F_GetHandleSize(SWIGTYPE_p__masterHandleT handle) {
    return wwfdkPINVOKE.F_GetHandleSize(SWIGTYPE_p__masterHandleT.getCPtr(handle));
  }

  /// <summary>
  /// Both handles are reduced to raw pointers before the call. The int result is not turned into a
  /// bool here.
  /// </summary>
  public static int F_HandleEqual(SWIGTYPE_p__masterHandleT handle1, SWIGTYPE_p__masterHandleT handle2) {
    return wwfdkPINVOKE.F_HandleEqual(SWIGTYPE_p__masterHandleT.getCPtr(handle1), SWIGTYPE_p__masterHandleT.getCPtr(handle2));
  }

  /// <summary>
  /// The source goes first and the destination second. Both parameters have the same type, so
  /// swapping them still compiles and silently exchanges their roles.
  /// </summary>
  public static int F_DuplicateHandle(SWIGTYPE_p__masterHandleT srcHandle, SWIGTYPE_p__masterHandleT dstHandle) {
    return wwfdkPINVOKE.F_DuplicateHandle(SWIGTYPE_p__masterHandleT.getCPtr(srcHandle), SWIGTYPE_p__masterHandleT.getCPtr(dstHandle));
  }

  public static int F_ClearHandle(SWIGTYPE_p__masterHandleT handle) {
    return wwfdkPINVOKE.F_ClearHandle(SWIGTYPE_p__masterHandleT.getCPtr(handle));
  }

  /// <summary>
  /// Uses the same null-on-zero, non-owning pattern as F_AllocHandle, but for a plain pointer
  /// rather than a handle.
  /// </summary>
  public static SWIGTYPE_p_void F_Alloc(uint size, uint flags) {
    IntPtr cPtr = wwfdkPINVOKE.F_Alloc(size, flags);
    return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_void(cPtr, false);
  }

  /// <summary>
  /// Count and element size are passed separately and are not multiplied on the C# side, so no
  /// overflow check on n times size happens here. For example, n 4 and size 16 arrive as those two
  /// numbers.
  /// </summary>
  public static SWIGTYPE_p_void F_Calloc(uint n, uint size, uint flags) {
    IntPtr cPtr = wwfdkPINVOKE.F_Calloc(n, size, flags);
    return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_void(cPtr, false);
  }

  /// <summary>
  /// Takes a pointer-to-pointer wrapper, unlike F_Free which takes the pointer itself, so the
  /// native side receives the address of the caller's pointer variable.
  /// </summary>
  public static int FdeFree(SWIGTYPE_p_p_void ptr) {
    return wwfdkPINVOKE.FdeFree(SWIGTYPE_p_p_void.getCPtr(ptr));
  }

  /// <summary>
  /// The wrapper passed in keeps its pointer after the call, as with F_FreeHandle.
  /// </summary>
  public static int F_Free(SWIGTYPE_p_void ptr) {
    return wwfdkPINVOKE.F_Free(SWIGTYPE_p_void.getCPtr(ptr));
  }

  /// <summary>
  /// Only one length is passed, and it applies to both pointers.
  /// </summary>
  public static int F_PtrEqual(SWIGTYPE_p_void ptr1, SWIGTYPE_p_void ptr2, uint size1) {
    return wwfdkPINVOKE.F_PtrEqual(SWIGTYPE_p_void.getCPtr(ptr1), SWIGTYPE_p_void.getCPtr(ptr2), size1);
  }

  /// <summary>
  /// The wrapper carries no length, so the size argument alone tells the native side how many bytes
  /// to duplicate. A zero result becomes null.
  /// </summary>
  public static SWIGTYPE_p_void F_DuplicatePtr(SWIGTYPE_p_void srcPtr, uint size, uint flags) {
    IntPtr cPtr = wwfdkPINVOKE.F_DuplicatePtr(SWIGTYPE_p_void.getCPtr(srcPtr), size, flags);
    return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_void(cPtr, false);
  }

  /// <summary>
  /// numBytes is the only length. Neither wrapper knows its region's size, so the caller must keep
  /// the count within both regions.
  /// </summary>
  public static int F_CopyPtr(SWIGTYPE_p_void srcPtr, SWIGTYPE_p_void dstPtr, uint numBytes) {
    return wwfdkPINVOKE.F_CopyPtr(SWIGTYPE_p_void.getCPtr(srcPtr), SWIGTYPE_p_void.getCPtr(dstPtr), numBytes);
  }

  /// <summary>
  /// The extern declares no CharSet and C# defaults to ANSI, so both strings are marshalled as
  /// narrow character strings. numBytes goes through unchanged.
  /// </summary>
  public static int F_CopyBytes(string srcPtr, string dstPtr, uint numBytes) {
    return wwfdkPINVOKE.F_CopyBytes(srcPtr, dstPtr, numBytes);
  }

  public static int F_ClearPtr(SWIGTYPE_p_void ptr, uint size) {
    return wwfdkPINVOKE.F_ClearPtr(SWIGTYPE_p_void.getCPtr(ptr), size);
  }

  /// <summary>
  /// Returns a new wrapper, or null for a zero result. The wrapper passed in is left as it was.
  /// </summary>
  public static SWIGTYPE_p_void F_Realloc(SWIGTYPE_p_void ptr, uint newsize, uint flags) {
    IntPtr cPtr = wwfdkPINVOKE.F_Realloc(SWIGTYPE_p_void.getCPtr(ptr), newsize, flags);
    return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_void(cPtr, false);
  }

  /// <summary>
  /// Each get and set crosses into the native library, and nothing is cached in C#. Two reads can
  /// therefore differ if native code changes the value between them.
  /// </summary>
  public static int FA_bailout {
    set {
      wwfdkPINVOKE.set_FA_bailout(value);
    } 
    get {
      int ret = wwfdkPINVOKE.get_FA_bailout();
      return ret;
    } 
  }

  /// <summary>
  /// Reads and writes the native global reached through the CSharp_F_errno_get and
  /// CSharp_F_errno_set entry points, not through entries carrying the FA_ prefix.
  /// </summary>
  public static int FA_errno {
    set {
      wwfdkPINVOKE.set_FA_errno(value);
    } 
    get {
      int ret = wwfdkPINVOKE.get_FA_errno();
      return ret;
    } 
  }

  /// <summary>
  /// Passes the list pointer and the property number. The int index result is returned with no
  /// range check.
  /// </summary>
  public static int F_ApiGetPropIndex(SWIGTYPE_p_F_PropValsT pvp, int propNum) {
    return wwfdkPINVOKE.F_ApiGetPropIndex(SWIGTYPE_p_F_PropValsT.getCPtr(pvp), propNum);
  }

  public static void F_ApiInitialize(int init) {
    wwfdkPINVOKE.F_ApiInitialize(init);
  }

  /// <summary>
  /// sparm is marshalled as a narrow string that lives only for the call. docId is unsigned and
  /// iparm is signed, matching the extern.
  /// </summary>
  public static void F_ApiNotify(int notification, uint docId, string sparm, int iparm) {
    wwfdkPINVOKE.F_ApiNotify(notification, docId, sparm, iparm);
  }

  public static void F_ApiCommand(int command) {
    wwfdkPINVOKE.F_ApiCommand(command);
  }

  public static void F_ApiMessage(string message, uint docId, uint objId) {
    wwfdkPINVOKE.F_ApiMessage(message, docId, objId);
  }

  public static void F_ApiEmergency() {
    wwfdkPINVOKE.F_ApiEmergency();
  }

  public static void F_ApiDialogEvent(int dlgNum, int item, int modifiers) {
    wwfdkPINVOKE.F_ApiDialogEvent(dlgNum, item, modifiers);
  }

  public static int F_ApiClientNumber() {
    return wwfdkPINVOKE.F_ApiClientNumber();
  }

  /// <summary>
  /// The marshaller converts the returned native char pointer into a managed string. F_ApiClientDir
  /// below works the same way.
  /// </summary>
  public static string F_ApiClientName() {
    return wwfdkPINVOKE.F_ApiClientName();
  }

  public static string F_ApiClientDir() {
    return wwfdkPINVOKE.F_ApiClientDir();
  }

  public static int F_ApiNotification(int notification, int state) {
    return wwfdkPINVOKE.F_ApiNotification(notification, state);
  }

  public static int F_ApiReturnValue(int retval) {
    return wwfdkPINVOKE.F_ApiReturnValue(retval);
  }

  /// <summary>
  /// Menu names and labels are passed as narrow strings, and the int result is returned untouched.
  /// </summary>
  public static int F_ApiAddMenu(string toMenu, string menu, string label) {
    return wwfdkPINVOKE.F_ApiAddMenu(toMenu, menu, label);
  }

  public static int F_ApiRemoveMenu(string fromMenu, string label) {
    return wwfdkPINVOKE.F_ApiRemoveMenu(fromMenu, label);
  }

  public static int F_ApiAddCommand(int cmd, string toMenu, string tag, string label, string shortcut) {
    return wwfdkPINVOKE.F_ApiAddCommand(cmd, toMenu, tag, label, shortcut);
  }

  public static int F_ApiMenuExists(string menu) {
    return wwfdkPINVOKE.F_ApiMenuExists(menu);
  }

  public static int F_ApiShortcutExists(string shortcut) {
    return wwfdkPINVOKE.F_ApiShortcutExists(shortcut);
  }

  /// <summary>
  /// Returns a uint id, the same type that F_ApiAddCommandToMenu and F_ApiAddMenuToMenu accept. The
  /// results of this call and of F_ApiDefineMenu can therefore be passed straight into them.
  /// </summary>
  public static uint F_ApiDefineCommand(int cmd, string tag, string label, string shortcut) {
    return wwfdkPINVOKE.F_ApiDefineCommand(cmd, tag, label, shortcut);
  }

  public static uint F_ApiDefineMenu(string tag, string label) {
    return wwfdkPINVOKE.F_ApiDefineMenu(tag, label);
  }

  public static int F_ApiAddCommandToMenu(uint toMenuId, uint commandId) {
    return wwfdkPINVOKE.F_ApiAddCommandToMenu(toMenuId, commandId);
  }

  public static int F_ApiAddMenuToMenu(uint toMenuId, uint menuId) {
    return wwfdkPINVOKE.F_ApiAddMenuToMenu(toMenuId, menuId);
  }

  /// <summary>
  /// Defines and attaches in one call. toMenuId is a uint id of the kind F_ApiDefineMenu returns.
  /// </summary>
  public static uint F_ApiDefineAndAddCommand(int cmd, uint toMenuId, string tag, string label, string shortcut) {
    return wwfdkPINVOKE.F_ApiDefineAndAddCommand(cmd, toMenuId, tag, label, shortcut);
  }

  public static uint F_ApiDefineAndAddMenu(uint toMenuId, string tag, string label) {
    return wwfdkPINVOKE.F_ApiDefineAndAddMenu(toMenuId, tag, label);
  }

  public static int F_ApiLoadMenuCustomizationFile(string filename, int silent) {
    return wwfdkPINVOKE.F_ApiLoadMenuCustomizationFile(filename, silent);
  }

  /// <summary>
  /// Six arguments go in native order. menuId, menuitemId and docOrBookId are unsigned, while sleep
  /// and action are signed ints.
  /// </summary>
  public static int F_ApiAnimateMenu(uint menuId, uint menuitemId, int sleep, string realLabel, uint docOrBookId, int action) {
    return wwfdkPINVOKE.F_ApiAnimateMenu(menuId, menuitemId, sleep, realLabel, docOrBookId, action);
  }

  /// <summary>
  /// recursive is an int flag, not a bool, and is passed unchanged.
  /// </summary>
  public static uint F_ApiMenuItemInMenu(uint menuId, uint menuitemId, int recursive) {
    return wwfdkPINVOKE.F_ApiMenuItemInMenu(menuId, menuitemId, recursive);
  }

  public static int F_ApiCallClient(string clname, string arg) {
    return wwfdkPINVOKE.F_ApiCallClient(clname, arg);
  }

  public static int F_ApiHypertextCommand(uint docId, string hypertext) {
    return wwfdkPINVOKE.F_ApiHypertextCommand(docId, hypertext);
  }

  public static int F_ApiApplyPageLayout(uint docId, uint destPage, uint srcPage) {
    return wwfdkPINVOKE.F_ApiApplyPageLayout(docId, destPage, srcPage);
  }

  /// <summary>
  /// Unlike the pointer wrappers above, this always builds a new F_FontsT with true as its second
  /// argument, even when the native pointer is zero. A null test on the result therefore never
  /// detects a failed call.
  /// </summary>
  public static F_FontsT F_ApiFamilyFonts(int family) {
    return new F_FontsT(wwfdkPINVOKE.F_ApiFamilyFonts(family), true);
  }

  /// <summary>
  /// Uses the same always-wrap pattern with true as F_ApiFamilyFonts, but for the combined-font
  /// list keyed by a uint id.
  /// </summary>
  public static F_CombinedFontsT F_ApiCombinedFamilyFonts(uint combinedFontId) {
    return new F_CombinedFontsT(wwfdkPINVOKE.F_ApiCombinedFamilyFonts(combinedFontId), true);
  }

  /// <summary>
  /// The four name lookups each send one narrow string and return an int. They differ only in the
  /// native entry they call.
  /// </summary>
  public static int F_ApiGetFontFamilyValue(string familyName) {
    return wwfdkPINVOKE.F_ApiGetFontFamilyValue(familyName);
  }

  public static int F_ApiGetFontVariationValue(string variationName) {
    return wwfdkPINVOKE.F_ApiGetFontVariationValue(variationName);
  }

  public static int F_ApiGetFontWeightValue(string weightName) {
    return wwfdkPINVOKE.F_ApiGetFontWeightValue(weightName);
  }

  public static int F_ApiGetFontAngleValue(string angleName) {
    return wwfdkPINVOKE.F_ApiGetFontAngleValue(angleName);
  }

  /// <summary>
  /// Both font wrappers go in as raw pointers, with the four narrow strings between them in native
  /// order.
  /// </summary>
  public static int F_ApiMakeGhostFont(F_FontT ghostFont, string ghostPlatformFontName, string ghostPostScriptFontName, string ghostPanoseName, string ghostEncodingName, F_FontT surrogateFont) {
    return wwfdkPINVOKE.F_ApiMakeGhostFont(F_FontT.getCPtr(ghostFont), ghostPlatformFontName, ghostPostScriptFontName, ghostPanoseName, ghostEncodingName, F_FontT.getCPtr(surrogateFont));
  }

  public static void F_ApiBailOut() {
    wwfdkPINVOKE.F_ApiBailOut();
  }

  /// <summary>
  /// imaskp is a wrapped int pointer, so the native call works on the caller's integer rather than
  /// on a copy.
  /// </summary>
  public static int F_ApiService(SWIGTYPE_p_int imaskp) {
    return wwfdkPINVOKE.F_ApiService(SWIGTYPE_p_int.getCPtr(imaskp));
  }

  public static int F_ApiAlive() {
    return wwfdkPINVOKE.F_ApiAlive();
  }

  public static int F_ApiRun() {
    return wwfdkPINVOKE.F_ApiRun();
  }

  /// <summary>
  /// The callback goes in as a raw pointer. The result is converted from a narrow native string
  /// when the call returns.
  /// </summary>
  public static string F_ApiStartUp(SWIGTYPE_p_f_int_int__void fd_func) {
    return wwfdkPINVOKE.F_ApiStartUp(SWIGTYPE_p_f_int_int__void.getCPtr(fd_func));
  }

  public static void F_ApiShutDown() {
    wwfdkPINVOKE.F_ApiShutDown();
  }

  public static void F_ApiErr(string message) {
    wwfdkPINVOKE.F_ApiErr(message);
  }

  public static int F_ApiDisconnectFromSession() {
    return wwfdkPINVOKE.F_ApiDisconnectFromSession();
  }

  /// <summary>
  /// connectProps and service go in as raw pointers and hostname as a narrow string, in that order.
  /// </summary>
  public static int F_ApiWinConnectSession(SWIGTYPE_p_F_PropValsT connectProps, string hostname, SWIGTYPE_p__GUID service) {
    return wwfdkPINVOKE.F_ApiWinConnectSession(SWIGTYPE_p_F_PropValsT.getCPtr(connectProps), hostname, SWIGTYPE_p__GUID.getCPtr(service));
  }

  public static void F_ApiWinInstallDefaultMessageFilter() {
    wwfdkPINVOKE.F_ApiWinInstallDefaultMessageFilter();
  }

  /// <summary>
  /// Always wraps the returned list with true and no zero check. The open, export and save
  /// default-parameter getters below do the same.
  /// </summary>
  public static SWIGTYPE_p_F_PropValsT F_ApiGetImportDefaultParams() {
    return new SWIGTYPE_p_F_PropValsT(wwfdkPINVOKE.F_ApiGetImportDefaultParams(), true);
  }

  /// <summary>
  /// importReturnParamspp is a pointer-to-pointer wrapper, so the native call can store a list
  /// address in the caller's variable. Read that list after the call returns. The result is a uint
  /// id.
  /// </summary>
  public static uint F_ApiImport(uint enclosingDocId, F_TextLocT textLocp, string fileName, SWIGTYPE_p_F_PropValsT importParamsp, SWIGTYPE_p_p_F_PropValsT importReturnParamspp) {
    return wwfdkPINVOKE.F_ApiImport(enclosingDocId, F_TextLocT.getCPtr(textLocp), fileName, SWIGTYPE_p_F_PropValsT.getCPtr(importParamsp), SWIGTYPE_p_p_F_PropValsT.getCPtr(importReturnParamspp));
  }

  public static int F_ApiUpdateTextInset(uint docId, uint insetId) {
    return wwfdkPINVOKE.F_ApiUpdateTextInset(docId, insetId);
  }

  public static int F_ApiDeleteTextInsetContents(uint docId, uint insetId) {
    return wwfdkPINVOKE.F_ApiDeleteTextInsetContents(docId, insetId);
  }

  /// <summary>
  /// Same shape as F_ApiImport without the enclosing document and text location: a file name, an
  /// input list, and a pointer-to-pointer slot for the returned list.
  /// </summary>
  public static uint F_ApiOpen(string fileName, SWIGTYPE_p_F_PropValsT openParamsp, SWIGTYPE_p_p_F_PropValsT openReturnParamspp) {
    return wwfdkPINVOKE.F_ApiOpen(fileName, SWIGTYPE_p_F_PropValsT.getCPtr(openParamsp), SWIGTYPE_p_p_F_PropValsT.getCPtr(openReturnParamspp));
  }

  public static uint CreateNewRasterizerDoc() {
    return wwfdkPINVOKE.CreateNewRasterizerDoc();
  }

  /// <summary>
  /// interactive is an int flag, and the result is a uint id.
  /// </summary>
  public static uint F_ApiSimpleOpen(string fileName, int interactive) {
    return wwfdkPINVOKE.F_ApiSimpleOpen(fileName, interactive);
  }

  public static uint F_ApiSimpleNewDoc(string templateName, int interactive) {
    return wwfdkPINVOKE.F_ApiSimpleNewDoc(templateName, interactive);
  }

  public static SWIGTYPE_p_F_PropValsT F_ApiGetOpenDefaultParams() {
    return new SWIGTYPE_p_F_PropValsT(wwfdkPINVOKE.F_ApiGetOpenDefaultParams(), true);
  }

  /// <summary>
  /// Each Print*Status method has a ToChannel twin that adds a channel pointer as its last
  /// argument. Both take the status list as a raw pointer.
  /// </summary>
  public static void F_ApiPrintOpenStatus(SWIGTYPE_p_F_PropValsT p) {
    wwfdkPINVOKE.F_ApiPrintOpenStatus(SWIGTYPE_p_F_PropValsT.getCPtr(p));
  }

  public static void F_ApiPrintOpenStatusToChannel(SWIGTYPE_p_F_PropValsT p, SWIGTYPE_p__masterChannelT channel) {
    wwfdkPINVOKE.F_ApiPrintOpenStatusToChannel(SWIGTYPE_p_F_PropValsT.getCPtr(p), SWIGTYPE_p__masterChannelT.getCPtr(channel));
  }

  public static void F_ApiPrintSaveStatus(SWIGTYPE_p_F_PropValsT p) {
    wwfdkPINVOKE.F_ApiPrintSaveStatus(SWIGTYPE_p_F_PropValsT.getCPtr(p));
  }

  public static void F_ApiPrintSaveStatusToChannel(SWIGTYPE_p_F_PropValsT p, SWIGTYPE_p__masterChannelT channel) {
    wwfdkPINVOKE.F_ApiPrintSaveStatusToChannel(SWIGTYPE_p_F_PropValsT.getCPtr(p), SWIGTYPE_p__masterChannelT.getCPtr(channel));
  }

  public static void F_ApiPrintImportStatus(SWIGTYPE_p_F_PropValsT p) {
    wwfdkPINVOKE.F_ApiPrintImportStatus(SWIGTYPE_p_F_PropValsT.getCPtr(p));
  }

  public static void F_ApiPrintImportStatusToChannel(SWIGTYPE_p_F_PropValsT p, SWIGTYPE_p__masterChannelT channel) {
    wwfdkPINVOKE.F_ApiPrintImportStatusToChannel(SWIGTYPE_p_F_PropValsT.getCPtr(p), SWIGTYPE_p__masterChannelT.getCPtr(channel));
  }

  public static void F_ApiPrintUpdateBookStatus(SWIGTYPE_p_F_PropValsT p) {
    wwfdkPINVOKE.F_ApiPrintUpdateBookStatus(SWIGTYPE_p_F_PropValsT.getCPtr(p));
  }

  public static void F_ApiPrintUpdateBookStatusToChannel(SWIGTYPE_p_F_PropValsT p, SWIGTYPE_p__masterChannelT channel) {
    wwfdkPINVOKE.F_ApiPrintUpdateBookStatusToChannel(SWIGTYPE_p_F_PropValsT.getCPtr(p), SWIGTYPE_p__masterChannelT.getCPtr(channel));
  }

  /// <summary>
  /// Returns an int, while F_ApiOpen, F_ApiImport and F_ApiSave return uint. The argument order
  /// otherwise matches F_ApiSave.
  /// </summary>
  public static int F_ApiExport(uint enclosingDocId, string fileName, SWIGTYPE_p_F_PropValsT exportParamsp, SWIGTYPE_p_p_F_PropValsT exportReturnParamspp) {
    return wwfdkPINVOKE.F_ApiExport(enclosingDocId, fileName, SWIGTYPE_p_F_PropValsT.getCPtr(exportParamsp), SWIGTYPE_p_p_F_PropValsT.getCPtr(exportReturnParamspp));
  }

  public static SWIGTYPE_p_F_PropValsT F_ApiGetExportDefaultParams() {
    return new SWIGTYPE_p_F_PropValsT(wwfdkPINVOKE.F_ApiGetExportDefaultParams(), true);
  }

  public static void F_ApiPrintExportStatus(SWIGTYPE_p_F_PropValsT p) {
    wwfdkPINVOKE.F_ApiPrintExportStatus(SWIGTYPE_p_F_PropValsT.getCPtr(p));
  }

  public static void F_ApiPrintExportStatusToChannel(SWIGTYPE_p_F_PropValsT p, SWIGTYPE_p__masterChannelT channel) {
    wwfdkPINVOKE.F_ApiPrintExportStatusToChannel(SWIGTYPE_p_F_PropValsT.getCPtr(p), SWIGTYPE_p__masterChannelT.getCPtr(channel));
  }

  public static void F_ApiPrintFAErrno() {
    wwfdkPINVOKE.F_ApiPrintFAErrno();
  }

  public static void F_ApiPrintFAErrnoToChannel(SWIGTYPE_p__masterChannelT channel) {
    wwfdkPINVOKE.F_ApiPrintFAErrnoToChannel(SWIGTYPE_p__masterChannelT.getCPtr(channel));
  }

  /// <summary>
  /// Turns an int code into a string converted on return. F_ApiInitializationName and
  /// F_ApiNotificationName share this shape, and each has print twins taking the same int.
  /// </summary>
  public static string F_ApiErrorName(int i) {
    return wwfdkPINVOKE.F_ApiErrorName(i);
  }

  public static void F_ApiPrintErrno(int i) {
    wwfdkPINVOKE.F_ApiPrintErrno(i);
  }

  public static void F_ApiPrintErrnoToChannel(int i, SWIGTYPE_p__masterChannelT channel) {
    wwfdkPINVOKE.F_ApiPrintErrnoToChannel(i, SWIGTYPE_p__masterChannelT.getCPtr(channel));
  }

  public static string F_ApiInitializationName(int i) {
    return wwfdkPINVOKE.F_ApiInitializationName(i);
  }

  public static void F_ApiPrintInitialization(int i) {
    wwfdkPINVOKE.F_ApiPrintInitialization(i);
  }

  public static void F_ApiPrintInitializationToChannel(int i, SWIGTYPE_p__masterChannelT channel) {
    wwfdkPINVOKE.F_ApiPrintInitializationToChannel(i, SWIGTYPE_p__masterChannelT.getCPtr(channel));
  }

  public static string F_ApiNotificationName(int i) {
    return wwfdkPINVOKE.F_ApiNotificationName(i);
  }

  public static void F_ApiPrintNotification(int i) {
    wwfdkPINVOKE.F_ApiPrintNotification(i);
  }

  public static void F_ApiPrintNotificationToChannel(int i, SWIGTYPE_p__masterChannelT Channel) {
    wwfdkPINVOKE.F_ApiPrintNotificationToChannel(i, SWIGTYPE_p__masterChannelT.getCPtr(Channel));
  }

  /// <summary>
  /// The first argument is a uint id. saveReturnParamspp lets the native side hand a list back
  /// through the caller's pointer variable.
  /// </summary>
  public static uint F_ApiSave(uint Id, string saveAsName, SWIGTYPE_p_F_PropValsT saveParamsp, SWIGTYPE_p_p_F_PropValsT saveReturnParamspp) {
    return wwfdkPINVOKE.F_ApiSave(Id, saveAsName, SWIGTYPE_p_F_PropValsT.getCPtr(saveParamsp), SWIGTYPE_p_p_F_PropValsT.getCPtr(saveReturnParamspp));
  }

  public static uint F_ApiSimpleSave(uint docId, string saveAsName, int interactive) {
    return wwfdkPINVOKE.F_ApiSimpleSave(docId, saveAsName, interactive);
  }

  public static SWIGTYPE_p_F_PropValsT F_ApiGetSaveDefaultParams() {
    return new SWIGTYPE_p_F_PropValsT(wwfdkPINVOKE.F_ApiGetSaveDefaultParams(), true);
  }

  /// <summary>
  /// Sends the list pointer and a property number, and returns the native int unchanged.
  /// </summary>
  public static int F_ApiCheckStatus(SWIGTYPE_p_F_PropValsT p, int propNum) {
    return wwfdkPINVOKE.F_ApiCheckStatus(SWIGTYPE_p_F_PropValsT.getCPtr(p), propNum);
  }

  /// <summary>
  /// numProps is a signed int passed unchanged, and no C# check rejects a negative count.
  /// </summary>
  public static SWIGTYPE_p_F_PropValsT F_ApiAllocatePropVals(int numProps) {
    return new SWIGTYPE_p_F_PropValsT(wwfdkPINVOKE.F_ApiAllocatePropVals(numProps), true);
  }

  /// <summary>
  /// Each Append method takes the list pointer, a property number and a value. String values are
  /// marshalled as narrow strings for the call only, and F_ApiAppendStringsProp takes its
  /// F_StringsT by pointer.
  /// </summary>
  public static void F_ApiAppendVal(SWIGTYPE_p_F_PropValsT pv, int prop, F_TypedValT val) {
    wwfdkPINVOKE.F_ApiAppendVal(SWIGTYPE_p_F_PropValsT.getCPtr(pv), prop, F_TypedValT.getCPtr(val));
  }

  public static void F_ApiAppendStringProp(SWIGTYPE_p_F_PropValsT pv, int prop, string val) {
    wwfdkPINVOKE.F_ApiAppendStringProp(SWIGTYPE_p_F_PropValsT.getCPtr(pv), prop, val);
  }

  public static void F_ApiAppendIntProp(SWIGTYPE_p_F_PropValsT pv, int prop, int val) {
    wwfdkPINVOKE.F_ApiAppendIntProp(SWIGTYPE_p_F_PropValsT.getCPtr(pv), prop, val);
  }

  public static void F_ApiAppendMetricProp(SWIGTYPE_p_F_PropValsT pv, int prop, int val) {
    wwfdkPINVOKE.F_ApiAppendMetricProp(SWIGTYPE_p_F_PropValsT.getCPtr(pv), prop, val);
  }

  public static void F_ApiAppendStringsProp(SWIGTYPE_p_F_PropValsT pv, int prop, F_StringsT val) {
    wwfdkPINVOKE.F_ApiAppendStringsProp(SWIGTYPE_p_F_PropValsT.getCPtr(pv), prop, F_StringsT.getCPtr(val));
  }

  /// <summary>
  /// Each Deallocate method passes only the raw pointer. The C# wrapper is left holding that
  /// pointer, so it must not be passed to any native call afterwards.
  /// </summary>
  public static void F_ApiDeallocateVal(F_TypedValT p) {
    wwfdkPINVOKE.F_ApiDeallocateVal(F_TypedValT.getCPtr(p));
  }

  public static void F_ApiDeallocateStrings(F_StringsT stringsp) {
    wwfdkPINVOKE.F_ApiDeallocateStrings(F_StringsT.getCPtr(stringsp));
  }

  public static void F_ApiDeallocateUBytes(F_UBytesT ubytesp) {
    wwfdkPINVOKE.F_ApiDeallocateUBytes(F_UBytesT.getCPtr(ubytesp));
  }

  public static void F_ApiDeallocateMetrics(F_MetricsT metricsp) {
    wwfdkPINVOKE.F_ApiDeallocateMetrics(F_MetricsT.getCPtr(metricsp));
  }

  public static void F_ApiDeallocateInts(F_IntsT intsp) {
    wwfdkPINVOKE.F_ApiDeallocateInts(F_IntsT.getCPtr(intsp));
  }

  public static void F_ApiDeallocateUInts(F_UIntsT uintsp) {
    wwfdkPINVOKE.F_ApiDeallocateUInts(F_UIntsT.getCPtr(uintsp));
  }

  public static void F_ApiDeallocatePoints(F_PointsT pointsp) {
    wwfdkPINVOKE.F_ApiDeallocatePoints(F_PointsT.getCPtr(pointsp));
  }

  public static void F_ApiDeallocateElementCatalogEntries(F_ElementCatalogEntriesT ecep) {
    wwfdkPINVOKE.F_ApiDeallocateElementCatalogEntries(F_ElementCatalogEntriesT.getCPtr(ecep));
  }

  public static void F_ApiDeallocateTab(F_TabT tabp) {
    wwfdkPINVOKE.F_ApiDeallocateTab(F_TabT.getCPtr(tabp));
  }

  public static void F_ApiDeallocateTabs(F_TabsT tabsp) {
    wwfdkPINVOKE.F_ApiDeallocateTabs(F_TabsT.getCPtr(tabsp));
  }

  public static void F_ApiDeallocateAttributeDef(F_AttributeDefT adp) {
    wwfdkPINVOKE.F_ApiDeallocateAttributeDef(F_AttributeDefT.getCPtr(adp));
  }

  public static void F_ApiDeallocateAttributeDefs(F_AttributeDefsT adsp) {
    wwfdkPINVOKE.F_ApiDeallocateAttributeDefs(F_AttributeDefsT.getCPtr(adsp));
  }

  public static void F_ApiDeallocateAttribute(F_AttributeT ap) {
    wwfdkPINVOKE.F_ApiDeallocateAttribute(F_AttributeT.getCPtr(ap));
  }

  public static void F_ApiDeallocateAttributes(F_AttributesT ap) {
    wwfdkPINVOKE.F_ApiDeallocateAttributes(F_AttributesT.getCPtr(ap));
  }

  public static void F_ApiDeallocatePropVal(SWIGTYPE_p_F_PropValT propp) {
    wwfdkPINVOKE.F_ApiDeallocatePropVal(SWIGTYPE_p_F_PropValT.getCPtr(propp));
  }

  public static void F_ApiDeallocatePropVals(SWIGTYPE_p_F_PropValsT pvp) {
    wwfdkPINVOKE.F_ApiDeallocatePropVals(SWIGTYPE_p_F_PropValsT.getCPtr(pvp));
  }

  public static void F_ApiDeallocateTextItem(F_TextItemT itemp) {
    wwfdkPINVOKE.F_ApiDeallocateTextItem(F_TextItemT.getCPtr(itemp));
  }

  public static void F_ApiDeallocateTextItems(F_TextItemsT itemsp) {
    wwfdkPINVOKE.F_ApiDeallocateTextItems(F_TextItemsT.getCPtr(itemsp));
  }

  /// <summary>
  /// Takes a pointer to an unsigned char pointer, so the native side receives the address of the
  /// caller's string variable rather than the string.
  /// </summary>
  public static void F_ApiDeallocateString(SWIGTYPE_p_p_unsigned_char s) {
    wwfdkPINVOKE.F_ApiDeallocateString(SWIGTYPE_p_p_unsigned_char.getCPtr(s));
  }

  public static void F_ApiDeallocateFonts(F_FontsT fontsp) {
    wwfdkPINVOKE.F_ApiDeallocateFonts(F_FontsT.getCPtr(fontsp));
  }

  public static void F_ApiDeallocateCombinedFonts(F_CombinedFontsT fontsp) {
    wwfdkPINVOKE.F_ApiDeallocateCombinedFonts(F_CombinedFontsT.getCPtr(fontsp));
  }

  /// <summary>
  /// Print methods pass the item or list pointer. Each has a ToChannel twin that adds the channel
  /// pointer last.
  /// </summary>
  public static void F_ApiPrintTextItem(F_TextItemT p) {
    wwfdkPINVOKE.F_ApiPrintTextItem(F_TextItemT.getCPtr(p));
  }

  public static void F_ApiPrintTextItemToChannel(F_TextItemT p, SWIGTYPE_p__masterChannelT channel) {
    wwfdkPINVOKE.F_ApiPrintTextItemToChannel(F_TextItemT.getCPtr(p), SWIGTYPE_p__masterChannelT.getCPtr(channel));
  }

  public static void F_ApiPrintTextItems(F_TextItemsT p) {
    wwfdkPINVOKE.F_ApiPrintTextItems(F_TextItemsT.getCPtr(p));
  }

  public static void F_ApiPrintTextItemsToChannel(F_TextItemsT p, SWIGTYPE_p__masterChannelT channel) {
    wwfdkPINVOKE.F_ApiPrintTextItemsToChannel(F_TextItemsT.getCPtr(p), SWIGTYPE_p__masterChannelT.getCPtr(channel));
  }

  public static void F_ApiPrintPropVal(SWIGTYPE_p_F_PropValT p) {
    wwfdkPINVOKE.F_ApiPrintPropVal(SWIGTYPE_p_F_PropValT.getCPtr(p));
  }

  public static void F_ApiPrintPropValToChannel(SWIGTYPE_p_F_PropValT p, SWIGTYPE_p__masterChannelT channel) {
    wwfdkPINVOKE.F_ApiPrintPropValToChannel(SWIGTYPE_p_F_PropValT.getCPtr(p), SWIGTYPE_p__masterChannelT.getCPtr(channel));
  }

  public static void F_ApiPrintPropVals(SWIGTYPE_p_F_PropValsT p) {
    wwfdkPINVOKE.F_ApiPrintPropVals(SWIGTYPE_p_F_PropValsT.getCPtr(p));
  }

  public static void F_ApiPrintPropValsToChannel(SWIGTYPE_p_F_PropValsT p, SWIGTYPE_p__masterChannelT channel) {
    wwfdkPINVOKE.F_ApiPrintPropValsToChannel(SWIGTYPE_p_F_PropValsT.getCPtr(p), SWIGTYPE_p__masterChannelT.getCPtr(channel));
  }
}

}
