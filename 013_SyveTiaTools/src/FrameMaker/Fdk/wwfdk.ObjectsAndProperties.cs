/*
 * Exposes native document calls to C# as static methods, each forwarding one call to the
 * wwfdkPINVOKE member of the same name with the arguments in the same order. Numbers, flag words
 * and uint object ids are passed through as given, and strings go to the PInvoke layer as C#
 * strings. Struct and array arguments are wrapper objects, and getCPtr takes their native pointer
 * at the moment of the call. When a call returns a native struct or array, the method wraps the
 * returned pointer in a new object with the constructor's ownership flag set to true. Plain int,
 * uint and string results come back unchanged. Most property access follows one shape: getters
 * take a document id, an object id and a property number, and setters add the new value last and
 * return nothing.
 */
namespace SyveTia.Tools.FrameMaker.Fdk {
internal partial class wwfdk {
  /// <summary>
  /// Both ids and the flag word pass through as given, and nothing here checks what kind of object
  /// either id refers to. The native int result is returned unchanged.
  /// </summary>
  public static int F_ApiSimpleImportElementDefs(uint docOrBookId, uint fromDocOrBookId, int importFlags) {
    return wwfdkPINVOKE.F_ApiSimpleImportElementDefs(docOrBookId, fromDocOrBookId, importFlags);
  }

  public static int F_ApiSimpleImportFormats(uint bookId, uint fromDocId, int formatFlags) {
    return wwfdkPINVOKE.F_ApiSimpleImportFormats(bookId, fromDocId, formatFlags);
  }

  /// <summary>
  /// interactive and makeVisible are ints rather than bools, so zero or any nonzero value reaches
  /// the native call exactly as the caller passes it.
  /// </summary>
  public static int F_ApiSimpleGenerate(uint bookId, int interactive, int makeVisible) {
    return wwfdkPINVOKE.F_ApiSimpleGenerate(bookId, interactive, makeVisible);
  }

  /// <summary>
  /// Two native pointers cross here. The parameter list is passed through getCPtr of
  /// updateBookParamsp, and updateBookReturnParamspp is a pointer-to-pointer wrapper, so the native
  /// side gets a slot it can write through. Both wrapper objects must exist before the call.
  /// </summary>
  public static int F_ApiUpdateBook(uint bookId, SWIGTYPE_p_F_PropValsT updateBookParamsp, SWIGTYPE_p_p_F_PropValsT updateBookReturnParamspp) {
    return wwfdkPINVOKE.F_ApiUpdateBook(bookId, SWIGTYPE_p_F_PropValsT.getCPtr(updateBookParamsp), SWIGTYPE_p_p_F_PropValsT.getCPtr(updateBookReturnParamspp));
  }

  /// <summary>
  /// The result has the same type that F_ApiUpdateBook takes as its parameter list, so a caller can
  /// fetch these values, adjust them and pass them on. The returned pointer is wrapped with the
  /// ownership flag set.
  /// </summary>
  public static SWIGTYPE_p_F_PropValsT F_ApiGetUpdateBookDefaultParams() {
    SWIGTYPE_p_F_PropValsT ret = new SWIGTYPE_p_F_PropValsT(wwfdkPINVOKE.F_ApiGetUpdateBookDefaultParams(), true);
    return ret;
  }

  public static int F_ApiSilentPrintDoc(uint docId) {
    return wwfdkPINVOKE.F_ApiSilentPrintDoc(docId);
  }

  /// <summary>
  /// All ten layout values are ints and are forwarded in declared order. Swapping two of them, for
  /// example two margins, still compiles but sends different values, because every argument has the
  /// same type. The result is a uint id, not a status code.
  /// </summary>
  public static uint F_ApiCustomDoc(int width, int height, int numCols, int columnGap, int topMargin, int botMargin, int leftinsideMargin, int rightoutsideMargin, int sidedness, int makeVisible) {
    return wwfdkPINVOKE.F_ApiCustomDoc(width, height, numCols, columnGap, topMargin, botMargin, leftinsideMargin, rightoutsideMargin, sidedness, makeVisible);
  }

  public static int F_ApiClose(uint docId, int closeDocFlags) {
    return wwfdkPINVOKE.F_ApiClose(docId, closeDocFlags);
  }

  /// <summary>
  /// The three strings, the flags and the threshold are forwarded as given. The native struct that
  /// comes back is wrapped in a new F_CompareRetT with ownership set, rather than being copied into
  /// managed fields here.
  /// </summary>
  public static F_CompareRetT F_ApiCompare(uint olderId, uint newerId, int flags, string insertCondTag, string deleteCondTag, string replaceText, int compareThreshold) {
    F_CompareRetT ret = new F_CompareRetT(wwfdkPINVOKE.F_ApiCompare(olderId, newerId, flags, insertCondTag, deleteCondTag, replaceText, compareThreshold), true);
    return ret;
  }

  /// <summary>
  /// F_ApiCut, F_ApiClear, F_ApiCopy and F_ApiPaste share the shape (docId, flags): the flag word
  /// is not interpreted here, and each returns the native int as is.
  /// </summary>
  public static int F_ApiCut(uint docId, int flags) {
    return wwfdkPINVOKE.F_ApiCut(docId, flags);
  }

  public static int F_ApiClear(uint docId, int flags) {
    return wwfdkPINVOKE.F_ApiClear(docId, flags);
  }

  public static int F_ApiCopy(uint docId, int flags) {
    return wwfdkPINVOKE.F_ApiCopy(docId, flags);
  }

  public static int F_ApiPaste(uint docId, int flags) {
    return wwfdkPINVOKE.F_ApiPaste(docId, flags);
  }

  /// <summary>
  /// Like the reset, update, reformat and redisplay calls below it, except F_ApiUpdateXRefs, this
  /// method takes only a document id. It passes no object or range of its own, and it returns the
  /// native int untouched.
  /// </summary>
  public static int F_ApiRestartPgfNumbering(uint docId) {
    return wwfdkPINVOKE.F_ApiRestartPgfNumbering(docId);
  }

  public static int F_ApiResetReferenceFrames(uint docId) {
    return wwfdkPINVOKE.F_ApiResetReferenceFrames(docId);
  }

  public static int F_ApiRehyphenate(uint docId) {
    return wwfdkPINVOKE.F_ApiRehyphenate(docId);
  }

  public static int F_ApiClearAllChangebars(uint docId) {
    return wwfdkPINVOKE.F_ApiClearAllChangebars(docId);
  }

  public static int F_ApiResetEqnSettings(uint docId) {
    return wwfdkPINVOKE.F_ApiResetEqnSettings(docId);
  }

  public static int F_ApiUpdateVariables(uint docId) {
    return wwfdkPINVOKE.F_ApiUpdateVariables(docId);
  }

  /// <summary>
  /// This is the only call in this run of single-document operations that also forwards a flag
  /// word.
  /// </summary>
  public static int F_ApiUpdateXRefs(uint docId, int updateXRefFlags) {
    return wwfdkPINVOKE.F_ApiUpdateXRefs(docId, updateXRefFlags);
  }

  public static int F_ApiReformat(uint docId) {
    return wwfdkPINVOKE.F_ApiReformat(docId);
  }

  public static int F_ApiRedisplay(uint docId) {
    return wwfdkPINVOKE.F_ApiRedisplay(docId);
  }

  /// <summary>
  /// The range goes to the native side by pointer, not by value. F_ApiScrollToText and
  /// F_ApiCenterOnText take the same arguments and differ only in which native function they call.
  /// </summary>
  public static int F_ApiScrollToText(uint docId, F_TextRangeT textRangep) {
    return wwfdkPINVOKE.F_ApiScrollToText(docId, F_TextRangeT.getCPtr(textRangep));
  }

  public static int F_ApiCenterOnText(uint docId, F_TextRangeT textRangep) {
    return wwfdkPINVOKE.F_ApiCenterOnText(docId, F_TextRangeT.getCPtr(textRangep));
  }

  /// <summary>
  /// The count comes from the native call, not from string.Length. The C# string is handed over as
  /// a parameter by the PInvoke declaration.
  /// </summary>
  public static int F_ApiStringLen(string s) {
    return wwfdkPINVOKE.F_ApiStringLen(s);
  }

  /// <summary>
  /// Unlike the struct copies below, the result is already a C# string from the PInvoke layer, so
  /// no wrapper and no ownership flag are involved.
  /// </summary>
  public static string F_ApiCopyString(string s) {
    return wwfdkPINVOKE.F_ApiCopyString(s);
  }

  /// <summary>
  /// Every copy method from here to F_ApiCopyCombinedFonts works the same way: it passes only the
  /// source wrapper's native pointer and wraps the returned pointer in a new object with ownership
  /// set. The source and the result are separate wrappers that the caller holds independently.
  /// </summary>
  public static F_StringsT F_ApiCopyStrings(F_StringsT fromstrings) {
    F_StringsT ret = new F_StringsT(wwfdkPINVOKE.F_ApiCopyStrings(F_StringsT.getCPtr(fromstrings)), true);
    return ret;
  }

  public static F_UBytesT F_ApiCopyUBytes(F_UBytesT fromubytes) {
    F_UBytesT ret = new F_UBytesT(wwfdkPINVOKE.F_ApiCopyUBytes(F_UBytesT.getCPtr(fromubytes)), true);
    return ret;
  }

  public static F_MetricsT F_ApiCopyMetrics(F_MetricsT frommetrics) {
    F_MetricsT ret = new F_MetricsT(wwfdkPINVOKE.F_ApiCopyMetrics(F_MetricsT.getCPtr(frommetrics)), true);
    return ret;
  }

  public static F_IntsT F_ApiCopyInts(F_IntsT fromints) {
    F_IntsT ret = new F_IntsT(wwfdkPINVOKE.F_ApiCopyInts(F_IntsT.getCPtr(fromints)), true);
    return ret;
  }

  public static F_UIntsT F_ApiCopyUInts(F_UIntsT fromuints) {
    F_UIntsT ret = new F_UIntsT(wwfdkPINVOKE.F_ApiCopyUInts(F_UIntsT.getCPtr(fromuints)), true);
    return ret;
  }

  public static F_PointsT F_ApiCopyPoints(F_PointsT frompoints) {
    F_PointsT ret = new F_PointsT(wwfdkPINVOKE.F_ApiCopyPoints(F_PointsT.getCPtr(frompoints)), true);
    return ret;
  }

  public static F_ElementCatalogEntriesT F_ApiCopyElementCatalogEntries(F_ElementCatalogEntriesT fromelementcatents) {
    F_ElementCatalogEntriesT ret = new F_ElementCatalogEntriesT(wwfdkPINVOKE.F_ApiCopyElementCatalogEntries(F_ElementCatalogEntriesT.getCPtr(fromelementcatents)), true);
    return ret;
  }

  /// <summary>
  /// Single-item and array copies come in pairs: Tab and Tabs, AttributeDef and AttributeDefs,
  /// Attribute and Attributes, TextItem and TextItems, PropVal and PropVals. Each member of a pair
  /// calls its own native function.
  /// </summary>
  public static F_TabT F_ApiCopyTab(F_TabT fromtab) {
    F_TabT ret = new F_TabT(wwfdkPINVOKE.F_ApiCopyTab(F_TabT.getCPtr(fromtab)), true);
    return ret;
  }

  public static F_TabsT F_ApiCopyTabs(F_TabsT fromtabs) {
    F_TabsT ret = new F_TabsT(wwfdkPINVOKE.F_ApiCopyTabs(F_TabsT.getCPtr(fromtabs)), true);
    return ret;
  }

  public static F_AttributeDefT F_ApiCopyAttributeDef(F_AttributeDefT fromattributedef) {
    F_AttributeDefT ret = new F_AttributeDefT(wwfdkPINVOKE.F_ApiCopyAttributeDef(F_AttributeDefT.getCPtr(fromattributedef)), true);
    return ret;
  }

  public static F_AttributeDefsT F_ApiCopyAttributeDefs(F_AttributeDefsT fromattributedefs) {
    F_AttributeDefsT ret = new F_AttributeDefsT(wwfdkPINVOKE.F_ApiCopyAttributeDefs(F_AttributeDefsT.getCPtr(fromattributedefs)), true);
    return ret;
  }

  public static F_AttributeT F_ApiCopyAttribute(F_AttributeT fromattribute) {
    F_AttributeT ret = new F_AttributeT(wwfdkPINVOKE.F_ApiCopyAttribute(F_AttributeT.getCPtr(fromattribute)), true);
    return ret;
  }

  public static F_AttributesT F_ApiCopyAttributes(F_AttributesT fromattributes) {
    F_AttributesT ret = new F_AttributesT(wwfdkPINVOKE.F_ApiCopyAttributes(F_AttributesT.getCPtr(fromattributes)), true);
    return ret;
  }

  public static F_TypedValT F_ApiCopyVal(F_TypedValT fromvalp) {
    F_TypedValT ret = new F_TypedValT(wwfdkPINVOKE.F_ApiCopyVal(F_TypedValT.getCPtr(fromvalp)), true);
    return ret;
  }

  public static F_TextItemT F_ApiCopyTextItem(F_TextItemT fromtip) {
    F_TextItemT ret = new F_TextItemT(wwfdkPINVOKE.F_ApiCopyTextItem(F_TextItemT.getCPtr(fromtip)), true);
    return ret;
  }

  /// <summary>
  /// This method allocates rather than copies. The count goes in as an int, and the result has the
  /// same F_TextItemsT type that F_ApiGetText and F_ApiCopyTextItems return, wrapped with
  /// ownership.
  /// </summary>
  public static F_TextItemsT F_ApiAllocateTextItems(int numTextItems) {
    F_TextItemsT ret = new F_TextItemsT(wwfdkPINVOKE.F_ApiAllocateTextItems(numTextItems), true);
    return ret;
  }

  /// <summary>
  /// The SWIGTYPE_p_ wrappers used here expose no fields in this file, so these two copies only
  /// move a pointer in and wrap the pointer that comes out.
  /// </summary>
  public static SWIGTYPE_p_F_PropValT F_ApiCopyPropVal(SWIGTYPE_p_F_PropValT frompvp) {
    SWIGTYPE_p_F_PropValT ret = new SWIGTYPE_p_F_PropValT(wwfdkPINVOKE.F_ApiCopyPropVal(SWIGTYPE_p_F_PropValT.getCPtr(frompvp)), true);
    return ret;
  }

  public static SWIGTYPE_p_F_PropValsT F_ApiCopyPropVals(SWIGTYPE_p_F_PropValsT frompvp) {
    SWIGTYPE_p_F_PropValsT ret = new SWIGTYPE_p_F_PropValsT(wwfdkPINVOKE.F_ApiCopyPropVals(SWIGTYPE_p_F_PropValsT.getCPtr(frompvp)), true);
    return ret;
  }

  public static F_TextItemsT F_ApiCopyTextItems(F_TextItemsT fromip) {
    F_TextItemsT ret = new F_TextItemsT(wwfdkPINVOKE.F_ApiCopyTextItems(F_TextItemsT.getCPtr(fromip)), true);
    return ret;
  }

  public static F_FontsT F_ApiCopyFonts(F_FontsT fromfonts) {
    F_FontsT ret = new F_FontsT(wwfdkPINVOKE.F_ApiCopyFonts(F_FontsT.getCPtr(fromfonts)), true);
    return ret;
  }

  public static F_CombinedFontsT F_ApiCopyCombinedFonts(F_CombinedFontsT fromfonts) {
    F_CombinedFontsT ret = new F_CombinedFontsT(wwfdkPINVOKE.F_ApiCopyCombinedFonts(F_CombinedFontsT.getCPtr(fromfonts)), true);
    return ret;
  }

  /// <summary>
  /// The message string and the type int are forwarded as given, and the native int comes back
  /// unchanged.
  /// </summary>
  public static int F_ApiAlert(string message, int type) {
    return wwfdkPINVOKE.F_ApiAlert(message, type);
  }

  /// <summary>
  /// The prompt calls deliver the value the user enters through a pointer argument rather than the
  /// return value. The native pointer behind intp is passed, and the returned int is the native
  /// call's own result.
  /// </summary>
  public static int F_ApiPromptInt(SWIGTYPE_p_int intp, string message, string stuffVal) {
    return wwfdkPINVOKE.F_ApiPromptInt(SWIGTYPE_p_int.getCPtr(intp), message, stuffVal);
  }

  /// <summary>
  /// This method works like F_ApiPromptInt but also forwards defaultunit. The metric is written
  /// through metricp, which is an int pointer wrapper.
  /// </summary>
  public static int F_ApiPromptMetric(SWIGTYPE_p_int metricp, string message, string stuffVal, int defaultunit) {
    return wwfdkPINVOKE.F_ApiPromptMetric(SWIGTYPE_p_int.getCPtr(metricp), message, stuffVal, defaultunit);
  }

  /// <summary>
  /// stringp wraps a pointer to a pointer, so the native side can store a string address in it.
  /// message and stuffVal go in as C# strings.
  /// </summary>
  public static int F_ApiPromptString(SWIGTYPE_p_p_unsigned_char stringp, string message, string stuffVal) {
    return wwfdkPINVOKE.F_ApiPromptString(SWIGTYPE_p_p_unsigned_char.getCPtr(stringp), message, stuffVal);
  }

  /// <summary>
  /// This method uses the same pointer-to-pointer output slot as F_ApiPromptString, with title and
  /// directory in place of message and stuffVal.
  /// </summary>
  public static int F_ApiFileScrollBox(SWIGTYPE_p_p_unsigned_char stringp, string title, string directory) {
    return wwfdkPINVOKE.F_ApiFileScrollBox(SWIGTYPE_p_p_unsigned_char.getCPtr(stringp), title, directory);
  }

  /// <summary>
  /// selectedp is an int output slot. The list of strings goes by its native pointer, and first is
  /// forwarded as a plain int.
  /// </summary>
  public static int F_ApiScrollBox(SWIGTYPE_p_int selectedp, string title, F_StringsT list, int first) {
    return wwfdkPINVOKE.F_ApiScrollBox(SWIGTYPE_p_int.getCPtr(selectedp), title, F_StringsT.getCPtr(list), first);
  }

  /// <summary>
  /// Six arguments are forwarded in order: the output slot, four strings and mode. mode sits
  /// between stuffVal and helpLink, so the string arguments are not all contiguous.
  /// </summary>
  public static int F_ApiChooseFile(SWIGTYPE_p_p_unsigned_char stringp, string title, string directory, string stuffVal, int mode, string helpLink) {
    return wwfdkPINVOKE.F_ApiChooseFile(SWIGTYPE_p_p_unsigned_char.getCPtr(stringp), title, directory, stuffVal, mode, helpLink);
  }

  /// <summary>
  /// F_ApiPromptPoint and F_ApiPromptRect return struct wrappers created with ownership set. snap
  /// is an int that passes straight through.
  /// </summary>
  public static F_PointT F_ApiPromptPoint(uint docId, uint frameId, int snap) {
    F_PointT ret = new F_PointT(wwfdkPINVOKE.F_ApiPromptPoint(docId, frameId, snap), true);
    return ret;
  }

  public static F_RectT F_ApiPromptRect(uint docId, uint frameId, int snap) {
    F_RectT ret = new F_RectT(wwfdkPINVOKE.F_ApiPromptRect(docId, frameId, snap), true);
    return ret;
  }

  public static uint F_ApiOpenResource(int objType, string name) {
    return wwfdkPINVOKE.F_ApiOpenResource(objType, name);
  }

  /// <summary>
  /// The dialog id comes first here, but the two dialog calls below take the number first and the
  /// id second.
  /// </summary>
  public static uint F_ApiDialogItemId(uint dlgId, int itemNum) {
    return wwfdkPINVOKE.F_ApiDialogItemId(dlgId, itemNum);
  }

  public static int F_ApiModelessDialog(int dlgNum, uint dlgId) {
    return wwfdkPINVOKE.F_ApiModelessDialog(dlgNum, dlgId);
  }

  public static int F_ApiModalDialog(int dlgNum, uint dlgId) {
    return wwfdkPINVOKE.F_ApiModalDialog(dlgNum, dlgId);
  }

  /// <summary>
  /// Nothing here compares len with the size of the array behind vec, so the caller must make the
  /// two agree before the call.
  /// </summary>
  public static int F_ApiFcodes(int len, SWIGTYPE_p_int vec) {
    return wwfdkPINVOKE.F_ApiFcodes(len, SWIGTYPE_p_int.getCPtr(vec));
  }

  /// <summary>
  /// F_ApiGetNamedObject looks an object up by a string, and F_ApiGetUniqueObject looks one up by
  /// an int. Both return a uint id.
  /// </summary>
  public static uint F_ApiGetNamedObject(uint docId, int objType, string name) {
    return wwfdkPINVOKE.F_ApiGetNamedObject(docId, objType, name);
  }

  public static uint F_ApiGetUniqueObject(uint docId, int objType, int unique) {
    return wwfdkPINVOKE.F_ApiGetUniqueObject(docId, objType, unique);
  }

  /// <summary>
  /// The object-creation calls return the new object's uint id. They differ in what places the
  /// object: a parent id, a name, a text location, an element location, a property number or a
  /// previous id.
  /// </summary>
  public static uint F_ApiNewGraphicObject(uint docId, int objType, uint parentId) {
    return wwfdkPINVOKE.F_ApiNewGraphicObject(docId, objType, parentId);
  }

  public static uint F_ApiNewNamedObject(uint docId, int objType, string name) {
    return wwfdkPINVOKE.F_ApiNewNamedObject(docId, objType, name);
  }

  /// <summary>
  /// The anchored variants take an F_TextLocT pointer. The formatted variant adds a format string
  /// just before it.
  /// </summary>
  public static uint F_ApiNewAnchoredObject(uint docId, int objType, F_TextLocT textLocp) {
    return wwfdkPINVOKE.F_ApiNewAnchoredObject(docId, objType, F_TextLocT.getCPtr(textLocp));
  }

  public static uint F_ApiNewAnchoredFormattedObject(uint docId, int objType, string format, F_TextLocT textLocp) {
    return wwfdkPINVOKE.F_ApiNewAnchoredFormattedObject(docId, objType, format, F_TextLocT.getCPtr(textLocp));
  }

  public static uint F_ApiNewElement(uint docId, uint elemDefId, F_TextLocT textLocp) {
    return wwfdkPINVOKE.F_ApiNewElement(docId, elemDefId, F_TextLocT.getCPtr(textLocp));
  }

  /// <summary>
  /// The InHierarchy variants take an F_ElementLocT instead of an F_TextLocT, as
  /// F_ApiNewBookComponentInHierarchy also does for books.
  /// </summary>
  public static uint F_ApiNewElementInHierarchy(uint docId, uint elemDefId, F_ElementLocT elemLocp) {
    return wwfdkPINVOKE.F_ApiNewElementInHierarchy(docId, elemDefId, F_ElementLocT.getCPtr(elemLocp));
  }

  public static uint F_ApiNewSubObject(uint docId, uint parentId, int propNum) {
    return wwfdkPINVOKE.F_ApiNewSubObject(docId, parentId, propNum);
  }

  public static uint F_ApiNewBookComponentInHierarchy(uint bookId, string compName, F_ElementLocT elemLocp) {
    return wwfdkPINVOKE.F_ApiNewBookComponentInHierarchy(bookId, compName, F_ElementLocT.getCPtr(elemLocp));
  }

  public static uint F_ApiNewSeriesObject(uint docId, int objType, uint prevId) {
    return wwfdkPINVOKE.F_ApiNewSeriesObject(docId, objType, prevId);
  }

  /// <summary>
  /// F_ApiDelete and F_ApiObjectValid share the arguments (docId, objId) and return the native int
  /// unchanged.
  /// </summary>
  public static int F_ApiDelete(uint docId, uint objId) {
    return wwfdkPINVOKE.F_ApiDelete(docId, objId);
  }

  public static int F_ApiObjectValid(uint docId, uint objId) {
    return wwfdkPINVOKE.F_ApiObjectValid(docId, objId);
  }

  /// <summary>
  /// The returned location is a new wrapper with ownership set, separate from the textLocp wrapper
  /// passed in.
  /// </summary>
  public static F_TextLocT F_ApiAddText(uint docId, F_TextLocT textLocp, string text) {
    F_TextLocT ret = new F_TextLocT(wwfdkPINVOKE.F_ApiAddText(docId, F_TextLocT.getCPtr(textLocp), text), true);
    return ret;
  }

  public static int F_ApiDeleteText(uint docId, F_TextRangeT textRangep) {
    return wwfdkPINVOKE.F_ApiDeleteText(docId, F_TextRangeT.getCPtr(textRangep));
  }

  /// <summary>
  /// Rows are added relative to a row id, but columns are added relative to a table id plus a
  /// column number, so the two calls do not take the same references.
  /// </summary>
  public static int F_ApiAddRows(uint docId, uint refRowId, int direction, int numNewRows) {
    return wwfdkPINVOKE.F_ApiAddRows(docId, refRowId, direction, numNewRows);
  }

  public static int F_ApiAddCols(uint docId, uint tableId, int refColNum, int direction, int numNewCols) {
    return wwfdkPINVOKE.F_ApiAddCols(docId, tableId, refColNum, direction, numNewCols);
  }

  /// <summary>
  /// The same asymmetry holds for deletes: rows are named by delRowId, and columns by tableId plus
  /// delColNum.
  /// </summary>
  public static int F_ApiDeleteRows(uint docId, uint tableId, uint delRowId, int numDelRows) {
    return wwfdkPINVOKE.F_ApiDeleteRows(docId, tableId, delRowId, numDelRows);
  }

  public static int F_ApiDeleteCols(uint docId, uint tableId, int delColNum, int numDelCols) {
    return wwfdkPINVOKE.F_ApiDeleteCols(docId, tableId, delColNum, numDelCols);
  }

  /// <summary>
  /// The four bounds are forwarded in the order top, bottom, left, right, all as ints.
  /// </summary>
  public static int F_ApiMakeTblSelection(uint docId, uint tableId, int topRow, int bottomRow, int leftCol, int rightCol) {
    return wwfdkPINVOKE.F_ApiMakeTblSelection(docId, tableId, topRow, bottomRow, leftCol, rightCol);
  }

  /// <summary>
  /// F_ApiStraddleCells and F_ApiUnStraddleCells take identical arguments and differ only in the
  /// native function they call.
  /// </summary>
  public static int F_ApiStraddleCells(uint docId, uint cellId, int heightInRows, int widthInCols) {
    return wwfdkPINVOKE.F_ApiStraddleCells(docId, cellId, heightInRows, widthInCols);
  }

  public static int F_ApiUnStraddleCells(uint docId, uint cellId, int heightInRows, int widthInCols) {
    return wwfdkPINVOKE.F_ApiUnStraddleCells(docId, cellId, heightInRows, widthInCols);
  }

  /// <summary>
  /// The four counts are forwarded in the order columns, body rows, header rows, footer rows,
  /// followed by the location pointer. All the counts are ints, so the compiler cannot catch a
  /// mix-up between them.
  /// </summary>
  public static uint F_ApiNewTable(uint docId, string format, int numCols, int numBodyRows, int numHeaderRows, int numFooterRows, F_TextLocT textLocp) {
    return wwfdkPINVOKE.F_ApiNewTable(docId, format, numCols, numBodyRows, numHeaderRows, numFooterRows, F_TextLocT.getCPtr(textLocp));
  }

  /// <summary>
  /// The element-editing calls from here through F_ApiUnWrapElement return void, so no status
  /// reaches the caller. Only F_ApiWrapElement takes an argument besides docId.
  /// </summary>
  public static void F_ApiMergeIntoFirst(uint docId) {
    wwfdkPINVOKE.F_ApiMergeIntoFirst(docId);
  }

  public static void F_ApiMergeIntoLast(uint docId) {
    wwfdkPINVOKE.F_ApiMergeIntoLast(docId);
  }

  public static void F_ApiPromoteElement(uint docId) {
    wwfdkPINVOKE.F_ApiPromoteElement(docId);
  }

  public static void F_ApiDemoteElement(uint docId) {
    wwfdkPINVOKE.F_ApiDemoteElement(docId);
  }

  public static void F_ApiSplitElement(uint docId) {
    wwfdkPINVOKE.F_ApiSplitElement(docId);
  }

  public static void F_ApiWrapElement(uint docId, uint edefId) {
    wwfdkPINVOKE.F_ApiWrapElement(docId, edefId);
  }

  public static void F_ApiUnWrapElement(uint docId) {
    wwfdkPINVOKE.F_ApiUnWrapElement(docId);
  }

  /// <summary>
  /// This getter and the setter below use the same (docId, objId, propNum) key. The getter wraps
  /// the returned range with ownership, and the setter passes only the pointer of setVal.
  /// </summary>
  public static F_ElementRangeT F_ApiGetElementRange(uint docId, uint objId, int propNum) {
    F_ElementRangeT ret = new F_ElementRangeT(wwfdkPINVOKE.F_ApiGetElementRange(docId, objId, propNum), true);
    return ret;
  }

  public static void F_ApiSetElementRange(uint docId, uint objId, int propNum, F_ElementRangeT setVal) {
    wwfdkPINVOKE.F_ApiSetElementRange(docId, objId, propNum, F_ElementRangeT.getCPtr(setVal));
  }

  /// <summary>
  /// Both conversions return a new wrapper with ownership set, and the input location is passed by
  /// pointer.
  /// </summary>
  public static F_TextLocT F_ApiElementLocToTextLoc(uint docId, F_ElementLocT elocp) {
    F_TextLocT ret = new F_TextLocT(wwfdkPINVOKE.F_ApiElementLocToTextLoc(docId, F_ElementLocT.getCPtr(elocp)), true);
    return ret;
  }

  public static F_ElementLocT F_ApiTextLocToElementLoc(uint docId, F_TextLocT tlocp) {
    F_ElementLocT ret = new F_ElementLocT(wwfdkPINVOKE.F_ApiTextLocToElementLoc(docId, F_TextLocT.getCPtr(tlocp)), true);
    return ret;
  }

  /// <summary>
  /// The scalar accessors from here follow one pattern: get(docId, objId, propNum) returns the
  /// value, and set adds setVal last and returns void. The ByName variants replace the int propNum
  /// with a property-name string.
  /// </summary>
  public static int F_ApiGetInt(uint docId, uint objId, int propNum) {
    return wwfdkPINVOKE.F_ApiGetInt(docId, objId, propNum);
  }

  public static int F_ApiGetIntByName(uint docId, uint objId, string propName) {
    return wwfdkPINVOKE.F_ApiGetIntByName(docId, objId, propName);
  }

  public static void F_ApiSetInt(uint docId, uint objId, int propNum, int setVal) {
    wwfdkPINVOKE.F_ApiSetInt(docId, objId, propNum, setVal);
  }

  public static void F_ApiSetIntByName(uint docId, uint objId, string propName, int setVal) {
    wwfdkPINVOKE.F_ApiSetIntByName(docId, objId, propName, setVal);
  }

  /// <summary>
  /// Metric values are plain ints here, like F_ApiGetInt. Only the native function called differs.
  /// </summary>
  public static int F_ApiGetMetric(uint docId, uint objId, int propNum) {
    return wwfdkPINVOKE.F_ApiGetMetric(docId, objId, propNum);
  }

  public static int F_ApiGetMetricByName(uint docId, uint objId, string propName) {
    return wwfdkPINVOKE.F_ApiGetMetricByName(docId, objId, propName);
  }

  public static void F_ApiSetMetric(uint docId, uint objId, int propNum, int setVal) {
    wwfdkPINVOKE.F_ApiSetMetric(docId, objId, propNum, setVal);
  }

  public static void F_ApiSetMetricByName(uint docId, uint objId, string propName, int setVal) {
    wwfdkPINVOKE.F_ApiSetMetricByName(docId, objId, propName, setVal);
  }

  /// <summary>
  /// The string getter returns a C# string directly, so unlike the array getters no ownership
  /// wrapper is created.
  /// </summary>
  public static string F_ApiGetString(uint docId, uint objId, int propNum) {
    return wwfdkPINVOKE.F_ApiGetString(docId, objId, propNum);
  }

  public static void F_ApiSetString(uint docId, uint objId, int propNum, string setVal) {
    wwfdkPINVOKE.F_ApiSetString(docId, objId, propNum, setVal);
  }

  public static uint F_ApiGetId(uint docId, uint objId, int propNum) {
    return wwfdkPINVOKE.F_ApiGetId(docId, objId, propNum);
  }

  public static void F_ApiSetId(uint docId, uint objId, int propNum, uint setVal) {
    wwfdkPINVOKE.F_ApiSetId(docId, objId, propNum, setVal);
  }

  /// <summary>
  /// Each array getter from here wraps the returned pointer with ownership, and each matching
  /// setter passes only the native pointer of setVal.
  /// </summary>
  public static F_StringsT F_ApiGetStrings(uint docId, uint objId, int propNum) {
    F_StringsT ret = new F_StringsT(wwfdkPINVOKE.F_ApiGetStrings(docId, objId, propNum), true);
    return ret;
  }

  public static void F_ApiSetStrings(uint docId, uint objId, int propNum, F_StringsT setVal) {
    wwfdkPINVOKE.F_ApiSetStrings(docId, objId, propNum, F_StringsT.getCPtr(setVal));
  }

  public static F_TextLocT F_ApiGetTextLoc(uint docId, uint objId, int propNum) {
    F_TextLocT ret = new F_TextLocT(wwfdkPINVOKE.F_ApiGetTextLoc(docId, objId, propNum), true);
    return ret;
  }

  public static void F_ApiSetTextLoc(uint docId, uint objId, int propNum, F_TextLocT setVal) {
    wwfdkPINVOKE.F_ApiSetTextLoc(docId, objId, propNum, F_TextLocT.getCPtr(setVal));
  }

  public static F_TextRangeT F_ApiGetTextRange(uint docId, uint objId, int propNum) {
    F_TextRangeT ret = new F_TextRangeT(wwfdkPINVOKE.F_ApiGetTextRange(docId, objId, propNum), true);
    return ret;
  }

  public static void F_ApiSetTextRange(uint docId, uint objId, int propNum, F_TextRangeT setVal) {
    wwfdkPINVOKE.F_ApiSetTextRange(docId, objId, propNum, F_TextRangeT.getCPtr(setVal));
  }

  public static F_MetricsT F_ApiGetMetrics(uint docId, uint objId, int propNum) {
    F_MetricsT ret = new F_MetricsT(wwfdkPINVOKE.F_ApiGetMetrics(docId, objId, propNum), true);
    return ret;
  }

  public static void F_ApiSetMetrics(uint docId, uint objId, int propNum, F_MetricsT setVal) {
    wwfdkPINVOKE.F_ApiSetMetrics(docId, objId, propNum, F_MetricsT.getCPtr(setVal));
  }

  public static F_IntsT F_ApiGetInts(uint docId, uint objId, int propNum) {
    F_IntsT ret = new F_IntsT(wwfdkPINVOKE.F_ApiGetInts(docId, objId, propNum), true);
    return ret;
  }

  public static void F_ApiSetInts(uint docId, uint objId, int propNum, F_IntsT setVal) {
    wwfdkPINVOKE.F_ApiSetInts(docId, objId, propNum, F_IntsT.getCPtr(setVal));
  }

  public static F_PointsT F_ApiGetPoints(uint docId, uint objId, int propNum) {
    F_PointsT ret = new F_PointsT(wwfdkPINVOKE.F_ApiGetPoints(docId, objId, propNum), true);
    return ret;
  }

  public static void F_ApiSetPoints(uint docId, uint objId, int propNum, F_PointsT setVal) {
    wwfdkPINVOKE.F_ApiSetPoints(docId, objId, propNum, F_PointsT.getCPtr(setVal));
  }

  public static F_TabsT F_ApiGetTabs(uint docId, uint objId, int propNum) {
    F_TabsT ret = new F_TabsT(wwfdkPINVOKE.F_ApiGetTabs(docId, objId, propNum), true);
    return ret;
  }

  public static void F_ApiSetTabs(uint docId, uint objId, int propNum, F_TabsT setVal) {
    wwfdkPINVOKE.F_ApiSetTabs(docId, objId, propNum, F_TabsT.getCPtr(setVal));
  }

  /// <summary>
  /// The attribute getters and setters take no property number, only the document and object ids.
  /// </summary>
  public static F_AttributeDefsT F_ApiGetAttributeDefs(uint docId, uint objId) {
    F_AttributeDefsT ret = new F_AttributeDefsT(wwfdkPINVOKE.F_ApiGetAttributeDefs(docId, objId), true);
    return ret;
  }

  public static void F_ApiSetAttributeDefs(uint docId, uint objId, F_AttributeDefsT setVal) {
    wwfdkPINVOKE.F_ApiSetAttributeDefs(docId, objId, F_AttributeDefsT.getCPtr(setVal));
  }

  public static F_AttributesT F_ApiGetAttributes(uint docId, uint objId) {
    F_AttributesT ret = new F_AttributesT(wwfdkPINVOKE.F_ApiGetAttributes(docId, objId), true);
    return ret;
  }

  public static void F_ApiSetAttributes(uint docId, uint objId, F_AttributesT setVal) {
    wwfdkPINVOKE.F_ApiSetAttributes(docId, objId, F_AttributesT.getCPtr(setVal));
  }

  /// <summary>
  /// objId comes last here, after attrName and scope, whereas the property accessors place it right
  /// after docId.
  /// </summary>
  public static int F_ApiDeleteUndefinedAttribute(uint docId, string attrName, int scope, uint objId) {
    return wwfdkPINVOKE.F_ApiDeleteUndefinedAttribute(docId, attrName, scope, objId);
  }

  public static F_ElementCatalogEntriesT F_ApiGetElementCatalog(uint docId) {
    F_ElementCatalogEntriesT ret = new F_ElementCatalogEntriesT(wwfdkPINVOKE.F_ApiGetElementCatalog(docId), true);
    return ret;
  }

  /// <summary>
  /// F_ApiGetVal returns one typed value, F_ApiGetPropVal returns a property-value wrapper, and
  /// F_ApiGetProps returns the whole list without needing a property number. Each result is wrapped
  /// with ownership.
  /// </summary>
  public static F_TypedValT F_ApiGetVal(uint docId, uint ObjId, int propNum) {
    F_TypedValT ret = new F_TypedValT(wwfdkPINVOKE.F_ApiGetVal(docId, ObjId, propNum), true);
    return ret;
  }

  public static SWIGTYPE_p_F_PropValT F_ApiGetPropVal(uint docId, uint ObjId, int propNum) {
    SWIGTYPE_p_F_PropValT ret = new SWIGTYPE_p_F_PropValT(wwfdkPINVOKE.F_ApiGetPropVal(docId, ObjId, propNum), true);
    return ret;
  }

  public static SWIGTYPE_p_F_PropValsT F_ApiGetProps(uint docId, uint ObjId) {
    SWIGTYPE_p_F_PropValsT ret = new SWIGTYPE_p_F_PropValsT(wwfdkPINVOKE.F_ApiGetProps(docId, ObjId), true);
    return ret;
  }

  /// <summary>
  /// These three setters mirror the getters above them, and each returns void, so the caller
  /// receives no result.
  /// </summary>
  public static void F_ApiSetVal(uint docId, uint ObjId, int propNum, F_TypedValT setVal) {
    wwfdkPINVOKE.F_ApiSetVal(docId, ObjId, propNum, F_TypedValT.getCPtr(setVal));
  }

  public static void F_ApiSetPropVal(uint docId, uint ObjId, SWIGTYPE_p_F_PropValT setVal) {
    wwfdkPINVOKE.F_ApiSetPropVal(docId, ObjId, SWIGTYPE_p_F_PropValT.getCPtr(setVal));
  }

  public static void F_ApiSetProps(uint docId, uint ObjId, SWIGTYPE_p_F_PropValsT setVal) {
    wwfdkPINVOKE.F_ApiSetProps(docId, ObjId, SWIGTYPE_p_F_PropValsT.getCPtr(setVal));
  }

  /// <summary>
  /// Byte arrays are reached only by property name. The getter wraps its result with ownership, and
  /// the setter passes the pointer of setVal.
  /// </summary>
  public static F_UBytesT F_ApiGetUBytesByName(uint docId, uint objId, string propName) {
    F_UBytesT ret = new F_UBytesT(wwfdkPINVOKE.F_ApiGetUBytesByName(docId, objId, propName), true);
    return ret;
  }

  public static void F_ApiSetUBytesByName(uint docId, uint objId, string propName, F_UBytesT setVal) {
    wwfdkPINVOKE.F_ApiSetUBytesByName(docId, objId, propName, F_UBytesT.getCPtr(setVal));
  }

  public static void F_ApiDeletePropByName(uint docId, uint objId, string propName) {
    wwfdkPINVOKE.F_ApiDeletePropByName(docId, objId, propName);
  }

  /// <summary>
  /// The text-property getters take a single F_TextLocT, while the matching setters from
  /// F_ApiSetTextVal onward take an F_TextRangeT. Values are read at one location and written
  /// across a range.
  /// </summary>
  public static F_TypedValT F_ApiGetTextVal(uint docId, F_TextLocT textLocp, int propNum) {
    F_TypedValT ret = new F_TypedValT(wwfdkPINVOKE.F_ApiGetTextVal(docId, F_TextLocT.getCPtr(textLocp), propNum), true);
    return ret;
  }

  public static SWIGTYPE_p_F_PropValT F_ApiGetTextPropVal(uint docId, F_TextLocT textLocp, int propNum) {
    SWIGTYPE_p_F_PropValT ret = new SWIGTYPE_p_F_PropValT(wwfdkPINVOKE.F_ApiGetTextPropVal(docId, F_TextLocT.getCPtr(textLocp), propNum), true);
    return ret;
  }

  public static SWIGTYPE_p_F_PropValsT F_ApiGetTextProps(uint docId, F_TextLocT textLocp) {
    SWIGTYPE_p_F_PropValsT ret = new SWIGTYPE_p_F_PropValsT(wwfdkPINVOKE.F_ApiGetTextProps(docId, F_TextLocT.getCPtr(textLocp)), true);
    return ret;
  }

  public static void F_ApiSetTextVal(uint docId, F_TextRangeT textRange, int propNum, F_TypedValT setVal) {
    wwfdkPINVOKE.F_ApiSetTextVal(docId, F_TextRangeT.getCPtr(textRange), propNum, F_TypedValT.getCPtr(setVal));
  }

  public static void F_ApiSetTextPropVal(uint docId, F_TextRangeT textRangep, SWIGTYPE_p_F_PropValT setVal) {
    wwfdkPINVOKE.F_ApiSetTextPropVal(docId, F_TextRangeT.getCPtr(textRangep), SWIGTYPE_p_F_PropValT.getCPtr(setVal));
  }

  public static void F_ApiSetTextProps(uint docId, F_TextRangeT textRangep, SWIGTYPE_p_F_PropValsT setVal) {
    wwfdkPINVOKE.F_ApiSetTextProps(docId, F_TextRangeT.getCPtr(textRangep), SWIGTYPE_p_F_PropValsT.getCPtr(setVal));
  }

  /// <summary>
  /// The flags argument is a uint here, not an int as in the other flag parameters, and it is
  /// forwarded unchanged.
  /// </summary>
  public static F_TextItemsT F_ApiGetText(uint docId, uint pgfId, uint flags) {
    F_TextItemsT ret = new F_TextItemsT(wwfdkPINVOKE.F_ApiGetText(docId, pgfId, flags), true);
    return ret;
  }

  /// <summary>
  /// This method takes a text range instead of a paragraph id and returns the same F_TextItemsT
  /// type, wrapped with ownership.
  /// </summary>
  public static F_TextItemsT F_ApiGetTextForRange(uint docId, F_TextRangeT textRangep, uint flags) {
    F_TextItemsT ret = new F_TextItemsT(wwfdkPINVOKE.F_ApiGetTextForRange(docId, F_TextRangeT.getCPtr(textRangep), flags), true);
    return ret;
  }

  /// <summary>
  /// This method is the same call as F_ApiGetText with a second uint flag word, flags2, forwarded
  /// after the first.
  /// </summary>
  public static F_TextItemsT F_ApiGetText2(uint docId, uint pgfId, uint flags, uint flags2) {
    F_TextItemsT ret = new F_TextItemsT(wwfdkPINVOKE.F_ApiGetText2(docId, pgfId, flags, flags2), true);
    return ret;
  }

}

}
