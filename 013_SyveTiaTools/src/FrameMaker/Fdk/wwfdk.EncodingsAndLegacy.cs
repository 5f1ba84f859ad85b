/*
 * Exposes a group of native API calls to managed code as static methods, each forwarding its
 * arguments to the matching wwfdkPINVOKE entry point and returning the native result. Typed
 * wrapper arguments are reduced to raw handles with getCPtr before the call, and returned native
 * pointers are wrapped in managed proxy classes. Two wrapping patterns appear: some results are
 * wrapped with the ownership flag true and are never null-checked. The old-prefixed pointer calls
 * instead map a zero pointer to null and wrap anything else with the flag false. No state is kept
 * here; every method is a stateless pass-through.
 */
using System;

namespace SyveTia.Tools.FrameMaker.Fdk
{
internal partial class wwfdk {
  /// <summary>
  /// Under the SWIG convention, the ownership flag true makes the managed F_TextItemsT responsible
  /// for the native list. There is no null check, so even a zero pointer from native code yields a
  /// non-null wrapper.
  /// </summary>
  public static F_TextItemsT F_ApiGetTextForRange2(uint docId, F_TextRangeT textRangep, uint flags, uint flags2) {
    return new F_TextItemsT(wwfdkPINVOKE.F_ApiGetTextForRange2(docId, F_TextRangeT.getCPtr(textRangep), flags, flags2), true);
  }

  /// <summary>
  /// Takes no arguments and returns nothing, so no outcome of the native call is reported back
  /// through this method.
  /// </summary>
  public static void F_ApiPushClipboard() {
    wwfdkPINVOKE.F_ApiPushClipboard();
  }

  /// <summary>
  /// The integer comes straight from native code and is returned unchanged; the wrapper does not
  /// interpret it.
  /// </summary>
  public static int F_ApiPopClipboard() {
    int ret = wwfdkPINVOKE.F_ApiPopClipboard();
    return ret;
  }

  /// <summary>
  /// seconds is forwarded with no range check, so zero or negative values reach native code
  /// unchanged.
  /// </summary>
  public static int F_ApiSleep(int seconds) {
    int ret = wwfdkPINVOKE.F_ApiSleep(seconds);
    return ret;
  }

  /// <summary>
  /// Same pass-through as F_ApiSleep but counted in microseconds; as an int, the largest value is
  /// 2,147,483,647 µs, about 2147 seconds.
  /// </summary>
  public static int F_ApiUSleep(int microseconds) {
    int ret = wwfdkPINVOKE.F_ApiUSleep(microseconds);
    return ret;
  }

  /// <summary>
  /// Nothing is cached, so each call queries native code again and returns its int unchanged.
  /// </summary>
  public static int F_ApiUserCancel() {
    int ret = wwfdkPINVOKE.F_ApiUserCancel();
    return ret;
  }

  /// <summary>
  /// stringlist is reduced to its native handle with getCPtr, so native code works on the caller's
  /// list itself; the returned int is not checked here.
  /// </summary>
  public static int F_ApiQuickSelect(uint docId, string prompt, F_StringsT stringlist) {
    int ret = wwfdkPINVOKE.F_ApiQuickSelect(docId, prompt, F_StringsT.getCPtr(stringlist));
    return ret;
  }

  public static int F_ApiSetDdeInstance(uint ddeInstance) {
    int ret = wwfdkPINVOKE.F_ApiSetDdeInstance(ddeInstance);
    return ret;
  }

  /// <summary>
  /// Both HANDLE wrappers are passed as native handles; the wrapper neither validates them nor
  /// interprets the returned int.
  /// </summary>
  public static int F_ApiSetPrinterState(SWIGTYPE_p_HANDLE hDevMode, SWIGTYPE_p_HANDLE hDevNames) {
    int ret = wwfdkPINVOKE.F_ApiSetPrinterState(SWIGTYPE_p_HANDLE.getCPtr(hDevMode), SWIGTYPE_p_HANDLE.getCPtr(hDevNames));
    return ret;
  }

  public static int F_ApiGetPrinterState(SWIGTYPE_p_HANDLE hDevMode, SWIGTYPE_p_HANDLE hDevNames) {
    int ret = wwfdkPINVOKE.F_ApiGetPrinterState(SWIGTYPE_p_HANDLE.getCPtr(hDevMode), SWIGTYPE_p_HANDLE.getCPtr(hDevNames));
    return ret;
  }

  /// <summary>
  /// metricp is a raw pointer to an int, so native code can reach the caller's integer directly;
  /// the return value is a separate status int.
  /// </summary>
  public static int oldF_ApiPromptMetric(SWIGTYPE_p_int metricp, string message, string stuffVal) {
    int ret = wwfdkPINVOKE.oldF_ApiPromptMetric(SWIGTYPE_p_int.getCPtr(metricp), message, stuffVal);
    return ret;
  }

  /// <summary>
  /// A zero pointer becomes null, so callers must null-check. Any other pointer is wrapped with
  /// ownership false, so the wrapper does not free the native property block when disposed.
  /// </summary>
  public static SWIGTYPE_p_F_PropValsT oldF_ApiAllocatePropVals(int numProps) {
    IntPtr cPtr = wwfdkPINVOKE.oldF_ApiAllocatePropVals(numProps);
    SWIGTYPE_p_F_PropValsT ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_F_PropValsT(cPtr, false);
    return ret;
  }

  /// <summary>
  /// frompvp goes in as its native handle; the result follows the same zero-to-null, non-owning
  /// wrapping as oldF_ApiAllocatePropVals.
  /// </summary>
  public static SWIGTYPE_p_F_PropValsT oldF_ApiCopyPropVals(SWIGTYPE_p_F_PropValsT frompvp) {
    IntPtr cPtr = wwfdkPINVOKE.oldF_ApiCopyPropVals(SWIGTYPE_p_F_PropValsT.getCPtr(frompvp));
    SWIGTYPE_p_F_PropValsT ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_F_PropValsT(cPtr, false);
    return ret;
  }

  public static SWIGTYPE_p_F_PropValsT oldF_ApiGetOpenDefaultParams() {
    IntPtr cPtr = wwfdkPINVOKE.oldF_ApiGetOpenDefaultParams();
    SWIGTYPE_p_F_PropValsT ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_F_PropValsT(cPtr, false);
    return ret;
  }

  public static SWIGTYPE_p_F_PropValsT oldF_ApiGetSaveDefaultParams() {
    IntPtr cPtr = wwfdkPINVOKE.oldF_ApiGetSaveDefaultParams();
    SWIGTYPE_p_F_PropValsT ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_F_PropValsT(cPtr, false);
    return ret;
  }

  /// <summary>
  /// All seven arguments are forwarded in order without validation; a zero return pointer yields
  /// null rather than an empty F_CompareRetT.
  /// </summary>
  public static F_CompareRetT oldF_ApiCompare(uint olderId, uint newerId, int flags, string insertCondTag, string deleteCondTag, string replaceText, int compareThreshold) {
    IntPtr cPtr = wwfdkPINVOKE.oldF_ApiCompare(olderId, newerId, flags, insertCondTag, deleteCondTag, replaceText, compareThreshold);
    F_CompareRetT ret = (cPtr == IntPtr.Zero) ? null : new F_CompareRetT(cPtr, false);
    return ret;
  }

  /// <summary>
  /// text is marshalled as a managed string. A non-zero result is wrapped without ownership in a
  /// new F_TextLocT, separate from the textLocp object passed in.
  /// </summary>
  public static F_TextLocT oldF_ApiAddText(uint docId, F_TextLocT textLocp, string text) {
    IntPtr cPtr = wwfdkPINVOKE.oldF_ApiAddText(docId, F_TextLocT.getCPtr(textLocp), text);
    F_TextLocT ret = (cPtr == IntPtr.Zero) ? null : new F_TextLocT(cPtr, false);
    return ret;
  }

  public static F_PointT oldF_ApiPromptPoint(uint docId, uint frameId, int snap) {
    IntPtr cPtr = wwfdkPINVOKE.oldF_ApiPromptPoint(docId, frameId, snap);
    F_PointT ret = (cPtr == IntPtr.Zero) ? null : new F_PointT(cPtr, false);
    return ret;
  }

  public static F_RectT oldF_ApiPromptRect(uint docId, uint frameId, int snap) {
    IntPtr cPtr = wwfdkPINVOKE.oldF_ApiPromptRect(docId, frameId, snap);
    F_RectT ret = (cPtr == IntPtr.Zero) ? null : new F_RectT(cPtr, false);
    return ret;
  }

  /// <summary>
  /// The getters from here through oldF_ApiGetTabs share one shape: docId, objId and propNum go
  /// straight through. null stands for any zero pointer returned, whatever the cause, and cannot be
  /// told apart here.
  /// </summary>
  public static F_StringsT oldF_ApiGetStrings(uint docId, uint objId, int propNum) {
    IntPtr cPtr = wwfdkPINVOKE.oldF_ApiGetStrings(docId, objId, propNum);
    F_StringsT ret = (cPtr == IntPtr.Zero) ? null : new F_StringsT(cPtr, false);
    return ret;
  }

  public static F_TextLocT oldF_ApiGetTextLoc(uint docId, uint objId, int propNum) {
    IntPtr cPtr = wwfdkPINVOKE.oldF_ApiGetTextLoc(docId, objId, propNum);
    F_TextLocT ret = (cPtr == IntPtr.Zero) ? null : new F_TextLocT(cPtr, false);
    return ret;
  }

  public static F_TextRangeT oldF_ApiGetTextRange(uint docId, uint objId, int propNum) {
    IntPtr cPtr = wwfdkPINVOKE.oldF_ApiGetTextRange(docId, objId, propNum);
    F_TextRangeT ret = (cPtr == IntPtr.Zero) ? null : new F_TextRangeT(cPtr, false);
    return ret;
  }

  public static F_MetricsT oldF_ApiGetMetrics(uint docId, uint objId, int propNum) {
    IntPtr cPtr = wwfdkPINVOKE.oldF_ApiGetMetrics(docId, objId, propNum);
    F_MetricsT ret = (cPtr == IntPtr.Zero) ? null : new F_MetricsT(cPtr, false);
    return ret;
  }

  public static F_IntsT oldF_ApiGetInts(uint docId, uint objId, int propNum) {
    IntPtr cPtr = wwfdkPINVOKE.oldF_ApiGetInts(docId, objId, propNum);
    F_IntsT ret = (cPtr == IntPtr.Zero) ? null : new F_IntsT(cPtr, false);
    return ret;
  }

  public static F_PointsT oldF_ApiGetPoints(uint docId, uint objId, int propNum) {
    IntPtr cPtr = wwfdkPINVOKE.oldF_ApiGetPoints(docId, objId, propNum);
    F_PointsT ret = (cPtr == IntPtr.Zero) ? null : new F_PointsT(cPtr, false);
    return ret;
  }

  public static F_TabsT oldF_ApiGetTabs(uint docId, uint objId, int propNum) {
    IntPtr cPtr = wwfdkPINVOKE.oldF_ApiGetTabs(docId, objId, propNum);
    F_TabsT ret = (cPtr == IntPtr.Zero) ? null : new F_TabsT(cPtr, false);
    return ret;
  }

  public static F_ElementCatalogEntriesT oldF_ApiGetElementCatalog(uint docId) {
    IntPtr cPtr = wwfdkPINVOKE.oldF_ApiGetElementCatalog(docId);
    F_ElementCatalogEntriesT ret = (cPtr == IntPtr.Zero) ? null : new F_ElementCatalogEntriesT(cPtr, false);
    return ret;
  }

  public static SWIGTYPE_p_F_PropValsT oldF_ApiGetProps(uint docId, uint ObjId) {
    IntPtr cPtr = wwfdkPINVOKE.oldF_ApiGetProps(docId, ObjId);
    SWIGTYPE_p_F_PropValsT ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_F_PropValsT(cPtr, false);
    return ret;
  }

  public static F_UBytesT oldF_ApiGetUBytesByName(uint docId, uint objId, string propName) {
    IntPtr cPtr = wwfdkPINVOKE.oldF_ApiGetUBytesByName(docId, objId, propName);
    F_UBytesT ret = (cPtr == IntPtr.Zero) ? null : new F_UBytesT(cPtr, false);
    return ret;
  }

  public static SWIGTYPE_p_F_PropValsT oldF_ApiGetTextProps(uint docId, F_TextLocT textLocp) {
    IntPtr cPtr = wwfdkPINVOKE.oldF_ApiGetTextProps(docId, F_TextLocT.getCPtr(textLocp));
    SWIGTYPE_p_F_PropValsT ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_F_PropValsT(cPtr, false);
    return ret;
  }

  /// <summary>
  /// Unlike F_ApiGetTextForRange2, which always builds an owning wrapper, this older getter returns
  /// null on a zero pointer and wraps without ownership otherwise.
  /// </summary>
  public static F_TextItemsT oldF_ApiGetText(uint docId, uint pgfId, int flags) {
    IntPtr cPtr = wwfdkPINVOKE.oldF_ApiGetText(docId, pgfId, flags);
    F_TextItemsT ret = (cPtr == IntPtr.Zero) ? null : new F_TextItemsT(cPtr, false);
    return ret;
  }

  public static int oldF_ApiChooseFile(SWIGTYPE_p_p_unsigned_char stringp, string title, string directory, string stuffVal, int mode) {
    int ret = wwfdkPINVOKE.oldF_ApiChooseFile(SWIGTYPE_p_p_unsigned_char.getCPtr(stringp), title, directory, stuffVal, mode);
    return ret;
  }

  /// <summary>
  /// The native int is returned as is and not converted to bool, so callers must apply the native
  /// convention themselves.
  /// </summary>
  public static int F_ApiIsEncodingSupported(string encodingName) {
    int ret = wwfdkPINVOKE.F_ApiIsEncodingSupported(encodingName);
    return ret;
  }

  /// <summary>
  /// Owning wrapper with no null check, built the same way as in F_ApiGetTextForRange2.
  /// </summary>
  public static F_StringsT F_ApiGetSupportedEncodings() {
    return new F_StringsT(wwfdkPINVOKE.F_ApiGetSupportedEncodings(), true);
  }

  public static string F_ApiGetEncodingForFamily(int family) {
    string ret = wwfdkPINVOKE.F_ApiGetEncodingForFamily(family);
    return ret;
  }

  /// <summary>
  /// font is passed by handle; the string result is marshalled by the PInvoke layer, so no native
  /// pointer is exposed to the caller.
  /// </summary>
  public static string F_ApiGetEncodingForFont(F_FontT font) {
    string ret = wwfdkPINVOKE.F_ApiGetEncodingForFont(F_FontT.getCPtr(font));
    return ret;
  }

  /// <summary>
  /// Wrapped with ownership true and no null check, so this method always returns an F_TextRangeT
  /// object whatever pointer comes back.
  /// </summary>
  public static F_TextRangeT F_ApiFind(uint docId, F_TextLocT textLocp, SWIGTYPE_p_F_PropValsT findParamsp) {
    return new F_TextRangeT(wwfdkPINVOKE.F_ApiFind(docId, F_TextLocT.getCPtr(textLocp), SWIGTYPE_p_F_PropValsT.getCPtr(findParamsp)), true);
  }

  /// <summary>
  /// No bounds check is done here; index goes to native code unchanged, so, for example, index 5 on
  /// a three-entry list is not caught in C#.
  /// </summary>
  public static string wwGetIndexedString(F_StringsT stringsT, int index) {
    string ret = wwfdkPINVOKE.wwGetIndexedString(F_StringsT.getCPtr(stringsT), index);
    return ret;
  }

  public static uint F_ApiGetObjectType(uint docId, uint objId) {
    uint ret = wwfdkPINVOKE.F_ApiGetObjectType(docId, objId);
    return ret;
  }

  public static string F_GetICUDataDir() {
    return wwfdkPINVOKE.F_GetICUDataDir();
  }

  /// <summary>
  /// path is forwarded unchanged; F_GetICUDataDir reads back whatever value the native side holds.
  /// </summary>
  public static void F_SetICUDataDir(string path) {
    wwfdkPINVOKE.F_SetICUDataDir(path);
  }

  public static int F_FdeInit() {
    int ret = wwfdkPINVOKE.F_FdeInit();
    return ret;
  }

  /// <summary>
  /// The encoding name is passed as a managed string, and the uint result is returned without
  /// conversion.
  /// </summary>
  public static uint F_FdeInitFontEncs(string encoding_name) {
    uint ret = wwfdkPINVOKE.F_FdeInitFontEncs(encoding_name);
    return ret;
  }

  /// <summary>
  /// arg0 is an int passed unchanged, and the method reports no result.
  /// </summary>
  public static void F_ApiEnableUnicode(int arg0) {
    wwfdkPINVOKE.F_ApiEnableUnicode(arg0);
  }

  /// <summary>
  /// bytes is handed to native code as given, with no encoding or terminator added here, so callers
  /// must supply already-encoded text.
  /// </summary>
  public static void F_ApiUTF8SetString(uint docId, uint objId, int propNum, byte[] bytes) {
    wwfdkPINVOKE.F_ApiUTF8SetString(docId, objId, propNum, bytes);
  }

  /// <summary>
  /// jarg1 goes through string marshalling while jarg2 is passed as raw bytes.
  /// </summary>
  public static int F_ApiUTF8CallClient(string jarg1, byte[] jarg2) {
    int ret = wwfdkPINVOKE.F_ApiUTF8CallClient(jarg1, jarg2);
    return ret;
  }

  /// <summary>
  /// fileName is raw bytes, unlike the string paths elsewhere. openReturnParamspp is a
  /// pointer-to-pointer handle, letting native code hand back a property block alongside the uint
  /// result.
  /// </summary>
  public static uint F_ApiUTF8Open(byte[] fileName, SWIGTYPE_p_F_PropValsT openParamsp, SWIGTYPE_p_p_F_PropValsT openReturnParamspp) {
    uint ret = wwfdkPINVOKE.F_ApiUTF8Open(fileName, SWIGTYPE_p_F_PropValsT.getCPtr(openParamsp), SWIGTYPE_p_p_F_PropValsT.getCPtr(openReturnParamspp));
    return ret;
  }

  /// <summary>
  /// Same shape as F_ApiUTF8Open: Id picks the object, saveAsName is raw bytes, and
  /// saveReturnParamspp is the pointer-to-pointer out channel.
  /// </summary>
  public static uint F_ApiUTF8Save(uint Id, byte[] saveAsName, SWIGTYPE_p_F_PropValsT saveParamsp, SWIGTYPE_p_p_F_PropValsT saveReturnParamspp) {
    uint ret = wwfdkPINVOKE.F_ApiUTF8Save(Id, saveAsName, SWIGTYPE_p_F_PropValsT.getCPtr(saveParamsp), SWIGTYPE_p_p_F_PropValsT.getCPtr(saveReturnParamspp));
    return ret;
  }

}

}
