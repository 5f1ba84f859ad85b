/*
 * Declares the raw bindings into the native wwfdkwrap library, one static extern per export, and
 * the wwfdk methods call these after turning wrapper objects into pointers. Every entry names its
 * export through EntryPoint, and all of these carry the CSharp_ prefix, so the C# method names can
 * differ from the exports. Structures travel as IntPtr, ids mostly as uint, codes as int and text
 * as narrow strings, and four entries take byte arrays instead. The later entries are named new_,
 * delete_, get_ and set_ followed by the structure and member they address, and each takes the
 * structure pointer first.
 */
using System;
using System.Runtime.InteropServices;

namespace SyveTia.Tools.FrameMaker.Fdk {

/// <summary>
/// PINVOKE Class for wwfdkwrap
/// </summary>
public class wwfdkPINVOKE {
  /// <summary>
  /// Takes and returns a function pointer as IntPtr. wwfdk maps a zero result to null. F_SetDSExit
  /// below has the same shape.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_SetAssert")]
  public static extern IntPtr F_SetAssert(IntPtr myHandler);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_SetDSExit")]
  public static extern IntPtr F_SetDSExit(IntPtr myHandler);
  /// <summary>
  /// Returns nothing to C#. No SetLastError is declared here or anywhere in this class, so
  /// Marshal.GetLastWin32Error says nothing about these calls.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_FdeFail")]
  public static extern void FdeFail();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_Exit")]
  public static extern void F_Exit(int jarg1);
  /// <summary>
  /// Takes and returns a plain int.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_FdeSetStrictEnforcement")]
  public static extern int FdeSetStrictEnforcement(int jarg1);
  /// <summary>
  /// Size comes before flags, and both are unsigned 32-bit. wwfdk turns a zero return into null.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_AllocHandle")]
  public static extern IntPtr F_AllocHandle(uint jarg1, uint jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_FreeHandle")]
  public static extern int F_FreeHandle(IntPtr jarg1);
  /// <summary>
  /// Returns the address that wwfdk wraps as a void pointer. F_UnlockHandle is the separate entry
  /// that undoes it.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_LockHandle")]
  public static extern IntPtr F_LockHandle(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_UnlockHandle")]
  public static extern int F_UnlockHandle(IntPtr jarg1);
  /// <summary>
  /// Takes the handle, the new size and the flags in that order. The result is a separate IntPtr,
  /// which wwfdk wraps in a new object.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ReallocHandle")]
  public static extern IntPtr F_ReallocHandle(IntPtr jarg1, uint jarg2, uint jarg3);
  /// <summary>
  /// The size is returned as uint.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_GetHandleSize")]
  public static extern uint F_GetHandleSize(IntPtr jarg1);
  /// <summary>
  /// Both pointers are positional. In F_DuplicateHandle below, the source comes first.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_HandleEqual")]
  public static extern int F_HandleEqual(IntPtr jarg1, IntPtr jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_DuplicateHandle")]
  public static extern int F_DuplicateHandle(IntPtr jarg1, IntPtr jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ClearHandle")]
  public static extern int F_ClearHandle(IntPtr jarg1);
  /// <summary>
  /// A zero return is mapped to null by wwfdk. F_Calloc below keeps count and size as separate uint
  /// values, so no product is formed on this side.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_Alloc")]
  public static extern IntPtr F_Alloc(uint jarg1, uint jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_Calloc")]
  public static extern IntPtr F_Calloc(uint jarg1, uint jarg2, uint jarg3);
  /// <summary>
  /// FdeFree receives the address of a pointer variable, while F_Free receives the pointer itself.
  /// Both return int.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_FdeFree")]
  public static extern int FdeFree(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_Free")]
  public static extern int F_Free(IntPtr jarg1);
  /// <summary>
  /// The single uint length applies to both pointers.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_PtrEqual")]
  public static extern int F_PtrEqual(IntPtr jarg1, IntPtr jarg2, uint jarg3);
  /// <summary>
  /// Takes the source pointer, the byte count and the flags, and returns the new block's IntPtr.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_DuplicatePtr")]
  public static extern IntPtr F_DuplicatePtr(IntPtr jarg1, uint jarg2, uint jarg3);
  /// <summary>
  /// The source comes first, then the destination, then the byte count.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_CopyPtr")]
  public static extern int F_CopyPtr(IntPtr jarg1, IntPtr jarg2, uint jarg3);
  /// <summary>
  /// No CharSet is declared, so both strings are marshalled as ANSI char pointers that exist only
  /// during the call.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_CopyBytes")]
  public static extern int F_CopyBytes(string jarg1, string jarg2, uint jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ClearPtr")]
  public static extern int F_ClearPtr(IntPtr jarg1, uint jarg2);
  /// <summary>
  /// Takes the pointer, the new size and the flags. wwfdk turns a zero return into null.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_Realloc")]
  public static extern IntPtr F_Realloc(IntPtr jarg1, uint jarg2, uint jarg3);
  /// <summary>
  /// Each call writes the native global directly, and get_FA_bailout reads it back across the
  /// boundary.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_FA_bailout_set")]
  public static extern void set_FA_bailout(int jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_FA_bailout_get")]
  public static extern int get_FA_bailout();
  /// <summary>
  /// The C# name says FA_errno, but the export is CSharp_F_errno_set. EntryPoint, not the method
  /// name, decides which native symbol binds, so this string must match the export exactly.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_errno_set")]
  public static extern void set_FA_errno(int jarg1);
  /// <summary>
  /// Binds CSharp_F_errno_get, the getter paired with the setter above.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_errno_get")]
  public static extern int get_FA_errno();
  /// <summary>
  /// Takes the list pointer and a property number. The int result is whatever the native side
  /// computes, with no check here.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetPropIndex")]
  public static extern int F_ApiGetPropIndex(IntPtr jarg1, int jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiInitialize")]
  public static extern void F_ApiInitialize(int jarg1);
  /// <summary>
  /// The third argument is marshalled explicitly as LPStr, which matches the ANSI default used by
  /// the undecorated string parameters in this class.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiNotify")]
  public static extern void F_ApiNotify(int jarg1, uint jarg2, [MarshalAs(UnmanagedType.LPStr)] string jarg3, int jarg4);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiCommand")]
  public static extern void F_ApiCommand(int jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiMessage")]
  public static extern void F_ApiMessage([MarshalAs(UnmanagedType.LPStr)] string jarg1, uint jarg2, uint jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiEmergency")]
  public static extern void F_ApiEmergency();
  /// <summary>
  /// Three ints are passed by value in native order.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiDialogEvent")]
  public static extern void F_ApiDialogEvent(int jarg1, int jarg2, int jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiClientNumber")]
  public static extern int F_ApiClientNumber();
  /// <summary>
  /// Declaring a string return makes the marshaller copy the native char pointer into a managed
  /// string. F_ApiClientDir below behaves the same way.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiClientName")]
  public static extern string F_ApiClientName();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiClientDir")]
  public static extern string F_ApiClientDir();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiNotification")]
  public static extern int F_ApiNotification(int jarg1, int jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiReturnValue")]
  public static extern int F_ApiReturnValue(int jarg1);
  /// <summary>
  /// Three narrow strings, in the order wwfdk passes them: target menu, new menu, label.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiAddMenu")]
  public static extern int F_ApiAddMenu(string jarg1, string jarg2, string jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiRemoveMenu")]
  public static extern int F_ApiRemoveMenu(string jarg1, string jarg2);
  /// <summary>
  /// An int command number followed by four narrow strings.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiAddCommand")]
  public static extern int F_ApiAddCommand(int jarg1, string jarg2, string jarg3, string jarg4, string jarg5);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiMenuExists")]
  public static extern int F_ApiMenuExists(string jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiShortcutExists")]
  public static extern int F_ApiShortcutExists(string jarg1);
  /// <summary>
  /// Returns a uint id that the attachment entries below accept as their second argument.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiDefineCommand")]
  public static extern uint F_ApiDefineCommand(int jarg1, string jarg2, string jarg3, string jarg4);
  /// <summary>
  /// Takes a tag, then a label. The uint result fits the first argument of the attachment entries.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiDefineMenu")]
  public static extern uint F_ApiDefineMenu(string jarg1, string jarg2);
  /// <summary>
  /// The parent id goes first and the child id second, for both commands and menus.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiAddCommandToMenu")]
  public static extern int F_ApiAddCommandToMenu(uint jarg1, uint jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiAddMenuToMenu")]
  public static extern int F_ApiAddMenuToMenu(uint jarg1, uint jarg2);
  /// <summary>
  /// The command number comes first and the parent menu id second, followed by three strings. The
  /// menu variant below starts with the parent id.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiDefineAndAddCommand")]
  public static extern uint F_ApiDefineAndAddCommand(int jarg1, uint jarg2, string jarg3, string jarg4, string jarg5);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiDefineAndAddMenu")]
  public static extern uint F_ApiDefineAndAddMenu(uint jarg1, string jarg2, string jarg3);
  /// <summary>
  /// An int flag follows the file name.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiLoadMenuCustomizationFile")]
  public static extern int F_ApiLoadMenuCustomizationFile(string jarg1, int jarg2);
  /// <summary>
  /// Mixes signed and unsigned arguments: uint at positions one, two and five, int at three and
  /// six, and a narrow string at four.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiAnimateMenu")]
  public static extern int F_ApiAnimateMenu(uint jarg1, uint jarg2, int jarg3, string jarg4, uint jarg5, int jarg6);
  /// <summary>
  /// Returns a uint. The third argument is an int flag.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiMenuItemInMenu")]
  public static extern uint F_ApiMenuItemInMenu(uint jarg1, uint jarg2, int jarg3);
  /// <summary>
  /// Both arguments are narrow strings. F_ApiUTF8CallClient further down takes its second argument
  /// as bytes instead.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiCallClient")]
  public static extern int F_ApiCallClient(string jarg1, string jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiHypertextCommand")]
  public static extern int F_ApiHypertextCommand(uint jarg1, string jarg2);
  /// <summary>
  /// The document id and two page ids, all uint.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiApplyPageLayout")]
  public static extern int F_ApiApplyPageLayout(uint jarg1, uint jarg2, uint jarg3);
  /// <summary>
  /// The returned IntPtr is handed straight to a wrapper in the wwfdk class without a zero check.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiFamilyFonts")]
  public static extern IntPtr F_ApiFamilyFonts(int jarg1);
  /// <summary>
  /// Takes a uint id rather than the int that F_ApiFamilyFonts takes, and wwfdk wraps the result
  /// the same way.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiCombinedFamilyFonts")]
  public static extern IntPtr F_ApiCombinedFamilyFonts(uint jarg1);
  /// <summary>
  /// Each of the four font-name lookups takes one narrow string and returns an int.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetFontFamilyValue")]
  public static extern int F_ApiGetFontFamilyValue(string jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetFontVariationValue")]
  public static extern int F_ApiGetFontVariationValue(string jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetFontWeightValue")]
  public static extern int F_ApiGetFontWeightValue(string jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetFontAngleValue")]
  public static extern int F_ApiGetFontAngleValue(string jarg1);
  /// <summary>
  /// Two font pointers enclose four narrow strings.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiMakeGhostFont")]
  public static extern int F_ApiMakeGhostFont(IntPtr jarg1, string jarg2, string jarg3, string jarg4, string jarg5, IntPtr jarg6);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiBailOut")]
  public static extern void F_ApiBailOut();
  /// <summary>
  /// The argument is a pointer to an int the native side can read and update.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiService")]
  public static extern int F_ApiService(IntPtr jarg1);
  /// <summary>
  /// Takes no arguments and returns int, as F_ApiRun below does.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiAlive")]
  public static extern int F_ApiAlive();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiRun")]
  public static extern int F_ApiRun();
  /// <summary>
  /// The return is marshalled as LPStr, so the native narrow string is converted when the call
  /// returns. The argument is a function pointer passed as IntPtr.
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
  /// <summary>
  /// Takes a list pointer, a narrow host string and a pointer to a GUID structure, in that order.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiWinConnectSession")]
  public static extern int F_ApiWinConnectSession(IntPtr jarg1, string jarg2, IntPtr jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiWinInstallDefaultMessageFilter")]
  public static extern void F_ApiWinInstallDefaultMessageFilter();
  /// <summary>
  /// Returns a list pointer that wwfdk wraps with no zero check, like the other default-parameter
  /// getters.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetImportDefaultParams")]
  public static extern IntPtr F_ApiGetImportDefaultParams();
  /// <summary>
  /// Takes the enclosing document id, a text location pointer, the file name, the input list
  /// pointer, and a pointer-to-pointer slot for the returned list.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiImport")]
  public static extern uint F_ApiImport(uint jarg1, IntPtr jarg2, string jarg3, IntPtr jarg4, IntPtr jarg5);
  /// <summary>
  /// Takes a document id and an inset id, both uint. The delete entry below uses the same shape.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiUpdateTextInset")]
  public static extern int F_ApiUpdateTextInset(uint jarg1, uint jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiDeleteTextInsetContents")]
  public static extern int F_ApiDeleteTextInsetContents(uint jarg1, uint jarg2);
  /// <summary>
  /// The file name is explicitly LPStr, followed by the input list pointer and the slot for the
  /// returned list. The result is a uint id.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiOpen")]
  public static extern uint F_ApiOpen([MarshalAs(UnmanagedType.LPStr)] string jarg1, IntPtr jarg2, IntPtr jarg3);
  /// <summary>
  /// Takes nothing and returns a uint id.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_CreateNewRasterizerDoc")]
  public static extern uint CreateNewRasterizerDoc();
  /// <summary>
  /// A narrow name plus an int flag; this entry and F_ApiSimpleNewDoc each return a uint id.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiSimpleOpen")]
  public static extern uint F_ApiSimpleOpen([MarshalAs(UnmanagedType.LPStr)] string jarg1, int jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiSimpleNewDoc")]
  public static extern uint F_ApiSimpleNewDoc([MarshalAs(UnmanagedType.LPStr)] string jarg1, int jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetOpenDefaultParams")]
  public static extern IntPtr F_ApiGetOpenDefaultParams();
  /// <summary>
  /// Each status printer takes a list pointer. Its ToChannel twin adds a second IntPtr for the
  /// channel.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiPrintOpenStatus")]
  public static extern void F_ApiPrintOpenStatus(IntPtr jarg1);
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
  /// <summary>
  /// Takes a document id, an LPStr file name, the input list pointer and the return-list slot.
  /// Unlike F_ApiSave, the result is int.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiExport")]
  public static extern int F_ApiExport(uint jarg1, [MarshalAs(UnmanagedType.LPStr)] string jarg2, IntPtr jarg3, IntPtr jarg4);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetExportDefaultParams")]
  public static extern IntPtr F_ApiGetExportDefaultParams();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiPrintExportStatus")]
  public static extern void F_ApiPrintExportStatus(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiPrintExportStatusToChannel")]
  public static extern void F_ApiPrintExportStatusToChannel(IntPtr jarg1, IntPtr jarg2);
  /// <summary>
  /// Takes no arguments. Its ToChannel twin takes only the channel pointer.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiPrintFAErrno")]
  public static extern void F_ApiPrintFAErrno();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiPrintFAErrnoToChannel")]
  public static extern void F_ApiPrintFAErrnoToChannel(IntPtr jarg1);
  /// <summary>
  /// Returns a managed string converted from the native narrow string for an int code. The printing
  /// entries that follow take the same int.
  /// </summary>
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
  /// <summary>
  /// Takes an id, an LPStr name, the input list and the return-list slot, and returns uint.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiSave")]
  public static extern uint F_ApiSave(uint jarg1, [MarshalAs(UnmanagedType.LPStr)] string jarg2, IntPtr jarg3, IntPtr jarg4);
  /// <summary>
  /// Takes a document id, an LPStr name and an int flag.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiSimpleSave")]
  public static extern uint F_ApiSimpleSave(uint jarg1, [MarshalAs(UnmanagedType.LPStr)] string jarg2, int jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetSaveDefaultParams")]
  public static extern IntPtr F_ApiGetSaveDefaultParams();
  /// <summary>
  /// Takes the list pointer first, then the property number.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiCheckStatus")]
  public static extern int F_ApiCheckStatus(IntPtr jarg1, int jarg2);
  /// <summary>
  /// The returned IntPtr is wrapped as owning memory in the wwfdk class. Lists filled through the Append
  /// calls below extend the list this call returned.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiAllocatePropVals")]
  public static extern IntPtr F_ApiAllocatePropVals(int jarg1);
  /// <summary>
  /// Append entries take the list pointer first and the property number second. The value is an
  /// IntPtr, a string, an int or a strings pointer, depending on the entry.
  /// </summary>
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
  /// Deallocate entries take a single pointer and return nothing, so success cannot be seen from
  /// the call.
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
  /// <summary>
  /// Receives the address of a string pointer rather than the string itself.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiDeallocateString")]
  public static extern void F_ApiDeallocateString(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiDeallocateFonts")]
  public static extern void F_ApiDeallocateFonts(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiDeallocateCombinedFonts")]
  public static extern void F_ApiDeallocateCombinedFonts(IntPtr jarg1);
  /// <summary>
  /// Print entries take the item, list or property pointer. Their ToChannel twins add the channel
  /// as the second argument.
  /// </summary>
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
  /// <summary>
  /// AddCols takes two uint ids and three ints, and AddRows below takes two uint ids and two ints.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiAddCols")]
  public static extern int F_ApiAddCols(uint jarg1, uint jarg2, int jarg3, int jarg4, int jarg5);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiAddRows")]
  public static extern int F_ApiAddRows(uint jarg1, uint jarg2, int jarg3, int jarg4);
  /// <summary>
  /// Takes a document id, a location pointer and narrow text, and returns an IntPtr.
  /// oldF_ApiAddText has the same signature.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiAddText")]
  public static extern IntPtr F_ApiAddText(uint jarg1, IntPtr jarg2, string jarg3);
  /// <summary>
  /// Takes a narrow message and an int, and returns int.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiAlert")]
  public static extern int F_ApiAlert(string jarg1, int jarg2);
  /// <summary>
  /// The count is a signed int, and the result is an IntPtr.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiAllocateTextItems")]
  public static extern IntPtr F_ApiAllocateTextItems(int jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiCenterOnText")]
  public static extern int F_ApiCenterOnText(uint jarg1, IntPtr jarg2);
  /// <summary>
  /// Takes an IntPtr first, then three narrow strings, an int and a final string.
  /// oldF_ApiChooseFile has the same arguments without that final string.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiChooseFile")]
  public static extern int F_ApiChooseFile(IntPtr jarg1, string jarg2, string jarg3, string jarg4, int jarg5, string jarg6);
  /// <summary>
  /// Clear, Close, Copy, Cut and Paste all take a uint followed by an int and return int.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiClear")]
  public static extern int F_ApiClear(uint jarg1, int jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiClearAllChangebars")]
  public static extern int F_ApiClearAllChangebars(uint jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiClose")]
  public static extern int F_ApiClose(uint jarg1, int jarg2);
  /// <summary>
  /// Takes two uint ids, an int, three narrow strings and an int, and returns an IntPtr.
  /// oldF_ApiCompare has an identical signature, so only the EntryPoint tells them apart.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiCompare")]
  public static extern IntPtr F_ApiCompare(uint jarg1, uint jarg2, int jarg3, string jarg4, string jarg5, string jarg6, int jarg7);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiCopy")]
  public static extern int F_ApiCopy(uint jarg1, int jarg2);
  /// <summary>
  /// Each Copy entry takes one IntPtr and returns one IntPtr. F_ApiCopyString is the exception,
  /// taking and returning strings.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiCopyAttribute")]
  public static extern IntPtr F_ApiCopyAttribute(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiCopyAttributeDef")]
  public static extern IntPtr F_ApiCopyAttributeDef(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiCopyAttributeDefs")]
  public static extern IntPtr F_ApiCopyAttributeDefs(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiCopyAttributes")]
  public static extern IntPtr F_ApiCopyAttributes(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiCopyCombinedFonts")]
  public static extern IntPtr F_ApiCopyCombinedFonts(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiCopyElementCatalogEntries")]
  public static extern IntPtr F_ApiCopyElementCatalogEntries(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiCopyFonts")]
  public static extern IntPtr F_ApiCopyFonts(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiCopyInts")]
  public static extern IntPtr F_ApiCopyInts(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiCopyMetrics")]
  public static extern IntPtr F_ApiCopyMetrics(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiCopyPoints")]
  public static extern IntPtr F_ApiCopyPoints(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiCopyPropVal")]
  public static extern IntPtr F_ApiCopyPropVal(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiCopyPropVals")]
  public static extern IntPtr F_ApiCopyPropVals(IntPtr jarg1);
  /// <summary>
  /// String in, string out: the marshaller converts both directions, so the caller gets a managed
  /// string rather than a native pointer.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiCopyString")]
  public static extern string F_ApiCopyString(string jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiCopyStrings")]
  public static extern IntPtr F_ApiCopyStrings(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiCopyTab")]
  public static extern IntPtr F_ApiCopyTab(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiCopyTabs")]
  public static extern IntPtr F_ApiCopyTabs(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiCopyTextItem")]
  public static extern IntPtr F_ApiCopyTextItem(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiCopyTextItems")]
  public static extern IntPtr F_ApiCopyTextItems(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiCopyUBytes")]
  public static extern IntPtr F_ApiCopyUBytes(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiCopyUInts")]
  public static extern IntPtr F_ApiCopyUInts(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiCopyVal")]
  public static extern IntPtr F_ApiCopyVal(IntPtr jarg1);
  /// <summary>
  /// Ten ints in fixed native order, named only positionally, with a uint result. The count and
  /// types must match the export exactly, since a mismatch is not caught at compile time.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiCustomDoc")]
  public static extern uint F_ApiCustomDoc(int jarg1, int jarg2, int jarg3, int jarg4, int jarg5, int jarg6, int jarg7, int jarg8, int jarg9, int jarg10);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiCut")]
  public static extern int F_ApiCut(uint jarg1, int jarg2);
  /// <summary>
  /// Takes two uint ids and returns int.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiDelete")]
  public static extern int F_ApiDelete(uint jarg1, uint jarg2);
  /// <summary>
  /// DeleteCols takes two uint ids and two ints, while DeleteRows below takes three uint ids and an
  /// int, so their third arguments differ in type.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiDeleteCols")]
  public static extern int F_ApiDeleteCols(uint jarg1, uint jarg2, int jarg3, int jarg4);
  /// <summary>
  /// Takes two uint ids and a narrow property name, and returns nothing.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiDeletePropByName")]
  public static extern void F_ApiDeletePropByName(uint jarg1, uint jarg2, string jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiDeleteRows")]
  public static extern int F_ApiDeleteRows(uint jarg1, uint jarg2, uint jarg3, int jarg4);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiDeleteText")]
  public static extern int F_ApiDeleteText(uint jarg1, IntPtr jarg2);
  /// <summary>
  /// Argument order is uint, string, int, uint.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiDeleteUndefinedAttribute")]
  public static extern int F_ApiDeleteUndefinedAttribute(uint jarg1, string jarg2, int jarg3, uint jarg4);
  /// <summary>
  /// DemoteElement, PromoteElement, SplitElement, MergeIntoFirst, MergeIntoLast and UnWrapElement
  /// each take one uint and return nothing.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiDemoteElement")]
  public static extern void F_ApiDemoteElement(uint jarg1);
  /// <summary>
  /// Takes a uint and an int item number, and returns a uint id.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiDialogItemId")]
  public static extern uint F_ApiDialogItemId(uint jarg1, int jarg2);
  /// <summary>
  /// Takes a document id and a location pointer, and returns an IntPtr. F_ApiTextLocToElementLoc
  /// further down has the same shape.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiElementLocToTextLoc")]
  public static extern IntPtr F_ApiElementLocToTextLoc(uint jarg1, IntPtr jarg2);
  /// <summary>
  /// Takes a single int and returns nothing.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiEnableUnicode")]
  public static extern void F_ApiEnableUnicode(int jarg1);
  /// <summary>
  /// Takes an int and a pointer, and returns int.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiFcodes")]
  public static extern int F_ApiFcodes(int jarg1, IntPtr jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiFileScrollBox")]
  public static extern int F_ApiFileScrollBox(IntPtr jarg1, string jarg2, string jarg3);
  /// <summary>
  /// Takes a document id and two pointers, and returns an IntPtr.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiFind")]
  public static extern IntPtr F_ApiFind(uint jarg1, IntPtr jarg2, IntPtr jarg3);
  /// <summary>
  /// Attribute getters take two uint ids with no property number and return an IntPtr.
  /// F_ApiGetElementCatalog takes only the document id.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetAttributeDefs")]
  public static extern IntPtr F_ApiGetAttributeDefs(uint jarg1, uint jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetAttributes")]
  public static extern IntPtr F_ApiGetAttributes(uint jarg1, uint jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetElementCatalog")]
  public static extern IntPtr F_ApiGetElementCatalog(uint jarg1);
  /// <summary>
  /// Takes two uint ids and an int, the same shape as the property getters below.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetElementRange")]
  public static extern IntPtr F_ApiGetElementRange(uint jarg1, uint jarg2, int jarg3);
  /// <summary>
  /// Both encoding lookups return a managed string. One takes an int family, the other a font
  /// pointer.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetEncodingForFamily")]
  public static extern string F_ApiGetEncodingForFamily(int jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetEncodingForFont")]
  public static extern string F_ApiGetEncodingForFont(IntPtr jarg1);
  /// <summary>
  /// Most property getters take a document id, an object id and an int property number, and return
  /// either a scalar or an IntPtr. The ByName variants take a narrow name string in place of the
  /// int.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetId")]
  public static extern uint F_ApiGetId(uint jarg1, uint jarg2, int jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetInt")]
  public static extern int F_ApiGetInt(uint jarg1, uint jarg2, int jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetIntByName")]
  public static extern int F_ApiGetIntByName(uint jarg1, uint jarg2, string jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetInts")]
  public static extern IntPtr F_ApiGetInts(uint jarg1, uint jarg2, int jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetMetric")]
  public static extern int F_ApiGetMetric(uint jarg1, uint jarg2, int jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetMetricByName")]
  public static extern int F_ApiGetMetricByName(uint jarg1, uint jarg2, string jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetMetrics")]
  public static extern IntPtr F_ApiGetMetrics(uint jarg1, uint jarg2, int jarg3);
  /// <summary>
  /// Takes a uint, an int and a narrow name, and returns a uint id.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetNamedObject")]
  public static extern uint F_ApiGetNamedObject(uint jarg1, int jarg2, string jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetObjectType")]
  public static extern uint F_ApiGetObjectType(uint jarg1, uint jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetPoints")]
  public static extern IntPtr F_ApiGetPoints(uint jarg1, uint jarg2, int jarg3);
  /// <summary>
  /// Two pointers in, int out. F_ApiSetPrinterState has the same shape.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetPrinterState")]
  public static extern int F_ApiGetPrinterState(IntPtr jarg1, IntPtr jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetPropVal")]
  public static extern IntPtr F_ApiGetPropVal(uint jarg1, uint jarg2, int jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetProps")]
  public static extern IntPtr F_ApiGetProps(uint jarg1, uint jarg2);
  /// <summary>
  /// Returns a managed string, so the text arrives already converted and no native buffer is
  /// exposed to the caller.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetString")]
  public static extern string F_ApiGetString(uint jarg1, uint jarg2, int jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetStrings")]
  public static extern IntPtr F_ApiGetStrings(uint jarg1, uint jarg2, int jarg3);
  /// <summary>
  /// Takes no arguments and returns an IntPtr.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetSupportedEncodings")]
  public static extern IntPtr F_ApiGetSupportedEncodings();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetTabs")]
  public static extern IntPtr F_ApiGetTabs(uint jarg1, uint jarg2, int jarg3);
  /// <summary>
  /// The third argument is uint here but int in oldF_ApiGetText. F_ApiGetText2 adds a fourth uint.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetText")]
  public static extern IntPtr F_ApiGetText(uint jarg1, uint jarg2, uint jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetText2")]
  public static extern IntPtr F_ApiGetText2(uint jarg1, uint jarg2, uint jarg3, uint jarg4);
  /// <summary>
  /// The ForRange variants take a range pointer in place of the object id, with the same trailing
  /// uint arguments as GetText and GetText2.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetTextForRange")]
  public static extern IntPtr F_ApiGetTextForRange(uint jarg1, IntPtr jarg2, uint jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetTextForRange2")]
  public static extern IntPtr F_ApiGetTextForRange2(uint jarg1, IntPtr jarg2, uint jarg3, uint jarg4);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetTextLoc")]
  public static extern IntPtr F_ApiGetTextLoc(uint jarg1, uint jarg2, int jarg3);
  /// <summary>
  /// Text getters take a location pointer where the object getters take an object id.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetTextPropVal")]
  public static extern IntPtr F_ApiGetTextPropVal(uint jarg1, IntPtr jarg2, int jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetTextProps")]
  public static extern IntPtr F_ApiGetTextProps(uint jarg1, IntPtr jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetTextRange")]
  public static extern IntPtr F_ApiGetTextRange(uint jarg1, uint jarg2, int jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetTextVal")]
  public static extern IntPtr F_ApiGetTextVal(uint jarg1, IntPtr jarg2, int jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetUBytesByName")]
  public static extern IntPtr F_ApiGetUBytesByName(uint jarg1, uint jarg2, string jarg3);
  /// <summary>
  /// Takes a uint and two ints, and returns a uint id.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetUniqueObject")]
  public static extern uint F_ApiGetUniqueObject(uint jarg1, int jarg2, int jarg3);
  /// <summary>
  /// Has the same no-argument IntPtr shape as the other default-parameter getters.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetUpdateBookDefaultParams")]
  public static extern IntPtr F_ApiGetUpdateBookDefaultParams();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiGetVal")]
  public static extern IntPtr F_ApiGetVal(uint jarg1, uint jarg2, int jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiIsEncodingSupported")]
  public static extern int F_ApiIsEncodingSupported(string jarg1);
  /// <summary>
  /// Takes two uint ids and four ints.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiMakeTblSelection")]
  public static extern int F_ApiMakeTblSelection(uint jarg1, uint jarg2, int jarg3, int jarg4, int jarg5, int jarg6);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiMergeIntoFirst")]
  public static extern void F_ApiMergeIntoFirst(uint jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiMergeIntoLast")]
  public static extern void F_ApiMergeIntoLast(uint jarg1);
  /// <summary>
  /// Both dialog entries take an int and a uint, and return int.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiModalDialog")]
  public static extern int F_ApiModalDialog(int jarg1, uint jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiModelessDialog")]
  public static extern int F_ApiModelessDialog(int jarg1, uint jarg2);
  /// <summary>
  /// Takes a uint, an int, a narrow format name and a location pointer last. The entry below drops
  /// the string.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiNewAnchoredFormattedObject")]
  public static extern uint F_ApiNewAnchoredFormattedObject(uint jarg1, int jarg2, string jarg3, IntPtr jarg4);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiNewAnchoredObject")]
  public static extern uint F_ApiNewAnchoredObject(uint jarg1, int jarg2, IntPtr jarg3);
  /// <summary>
  /// Takes a uint, a narrow string and a location pointer. The element creators below replace the
  /// string with a uint id, and all three return a uint id.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiNewBookComponentInHierarchy")]
  public static extern uint F_ApiNewBookComponentInHierarchy(uint jarg1, string jarg2, IntPtr jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiNewElement")]
  public static extern uint F_ApiNewElement(uint jarg1, uint jarg2, IntPtr jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiNewElementInHierarchy")]
  public static extern uint F_ApiNewElementInHierarchy(uint jarg1, uint jarg2, IntPtr jarg3);
  /// <summary>
  /// NewGraphicObject and NewSeriesObject take uint, int, uint. NewNamedObject swaps the last uint
  /// for a string, and NewSubObject takes uint, uint, int.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiNewGraphicObject")]
  public static extern uint F_ApiNewGraphicObject(uint jarg1, int jarg2, uint jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiNewNamedObject")]
  public static extern uint F_ApiNewNamedObject(uint jarg1, int jarg2, string jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiNewSeriesObject")]
  public static extern uint F_ApiNewSeriesObject(uint jarg1, int jarg2, uint jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiNewSubObject")]
  public static extern uint F_ApiNewSubObject(uint jarg1, uint jarg2, int jarg3);
  /// <summary>
  /// Seven arguments: a uint, a narrow string, four ints, and a location pointer last.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiNewTable")]
  public static extern uint F_ApiNewTable(uint jarg1, string jarg2, int jarg3, int jarg4, int jarg5, int jarg6, IntPtr jarg7);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiObjectValid")]
  public static extern int F_ApiObjectValid(uint jarg1, uint jarg2);
  /// <summary>
  /// Takes an int, then a narrow name, and returns a uint id.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiOpenResource")]
  public static extern uint F_ApiOpenResource(int jarg1, string jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiPaste")]
  public static extern int F_ApiPaste(uint jarg1, int jarg2);
  /// <summary>
  /// Pop and push are separate entries. Pop returns int, while push returns nothing.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiPopClipboard")]
  public static extern int F_ApiPopClipboard();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiPromoteElement")]
  public static extern void F_ApiPromoteElement(uint jarg1);
  /// <summary>
  /// Prompt entries take a leading IntPtr followed by two narrow strings and return int.
  /// F_ApiPromptMetric adds a trailing int that oldF_ApiPromptMetric lacks.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiPromptInt")]
  public static extern int F_ApiPromptInt(IntPtr jarg1, string jarg2, string jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiPromptMetric")]
  public static extern int F_ApiPromptMetric(IntPtr jarg1, string jarg2, string jarg3, int jarg4);
  /// <summary>
  /// The point and rect prompts take two uint ids and an int and return an IntPtr. Their oldF_
  /// counterparts share the same signature.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiPromptPoint")]
  public static extern IntPtr F_ApiPromptPoint(uint jarg1, uint jarg2, int jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiPromptRect")]
  public static extern IntPtr F_ApiPromptRect(uint jarg1, uint jarg2, int jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiPromptString")]
  public static extern int F_ApiPromptString(IntPtr jarg1, string jarg2, string jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiPushClipboard")]
  public static extern void F_ApiPushClipboard();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiQuickSelect")]
  public static extern int F_ApiQuickSelect(uint jarg1, string jarg2, IntPtr jarg3);
  /// <summary>
  /// Redisplay, Reformat, Rehyphenate, ResetEqnSettings, ResetReferenceFrames and
  /// RestartPgfNumbering each take one uint and return int.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiRedisplay")]
  public static extern int F_ApiRedisplay(uint jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiReformat")]
  public static extern int F_ApiReformat(uint jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiRehyphenate")]
  public static extern int F_ApiRehyphenate(uint jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiResetEqnSettings")]
  public static extern int F_ApiResetEqnSettings(uint jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiResetReferenceFrames")]
  public static extern int F_ApiResetReferenceFrames(uint jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiRestartPgfNumbering")]
  public static extern int F_ApiRestartPgfNumbering(uint jarg1);
  /// <summary>
  /// Takes a leading IntPtr, a narrow string, a second IntPtr and an int.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiScrollBox")]
  public static extern int F_ApiScrollBox(IntPtr jarg1, string jarg2, IntPtr jarg3, int jarg4);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiScrollToText")]
  public static extern int F_ApiScrollToText(uint jarg1, IntPtr jarg2);
  /// <summary>
  /// Attribute setters take two uint ids and a pointer, with no property number, and return
  /// nothing.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiSetAttributeDefs")]
  public static extern void F_ApiSetAttributeDefs(uint jarg1, uint jarg2, IntPtr jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiSetAttributes")]
  public static extern void F_ApiSetAttributes(uint jarg1, uint jarg2, IntPtr jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiSetDdeInstance")]
  public static extern int F_ApiSetDdeInstance(uint jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiSetElementRange")]
  public static extern void F_ApiSetElementRange(uint jarg1, uint jarg2, int jarg3, IntPtr jarg4);
  /// <summary>
  /// Most setters mirror the getters: a document id, an object id, an int property number and the
  /// value last. ByName variants take the name string in place of the number. None of them returns
  /// a result, so success cannot be read from the call.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiSetId")]
  public static extern void F_ApiSetId(uint jarg1, uint jarg2, int jarg3, uint jarg4);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiSetInt")]
  public static extern void F_ApiSetInt(uint jarg1, uint jarg2, int jarg3, int jarg4);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiSetIntByName")]
  public static extern void F_ApiSetIntByName(uint jarg1, uint jarg2, string jarg3, int jarg4);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiSetInts")]
  public static extern void F_ApiSetInts(uint jarg1, uint jarg2, int jarg3, IntPtr jarg4);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiSetMetric")]
  public static extern void F_ApiSetMetric(uint jarg1, uint jarg2, int jarg3, int jarg4);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiSetMetricByName")]
  public static extern void F_ApiSetMetricByName(uint jarg1, uint jarg2, string jarg3, int jarg4);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiSetMetrics")]
  public static extern void F_ApiSetMetrics(uint jarg1, uint jarg2, int jarg3, IntPtr jarg4);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiSetPoints")]
  public static extern void F_ApiSetPoints(uint jarg1, uint jarg2, int jarg3, IntPtr jarg4);
  /// <summary>
  /// Takes two pointers and returns int, like F_ApiGetPrinterState.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiSetPrinterState")]
  public static extern int F_ApiSetPrinterState(IntPtr jarg1, IntPtr jarg2);
  /// <summary>
  /// Takes two uint ids and a pointer, with no property number, like SetProps below.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiSetPropVal")]
  public static extern void F_ApiSetPropVal(uint jarg1, uint jarg2, IntPtr jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiSetProps")]
  public static extern void F_ApiSetProps(uint jarg1, uint jarg2, IntPtr jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiSetString")]
  public static extern void F_ApiSetString(uint jarg1, uint jarg2, int jarg3, string jarg4);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiSetStrings")]
  public static extern void F_ApiSetStrings(uint jarg1, uint jarg2, int jarg3, IntPtr jarg4);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiSetTabs")]
  public static extern void F_ApiSetTabs(uint jarg1, uint jarg2, int jarg3, IntPtr jarg4);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiSetTextLoc")]
  public static extern void F_ApiSetTextLoc(uint jarg1, uint jarg2, int jarg3, IntPtr jarg4);
  /// <summary>
  /// Text setters take a location pointer where the object setters take an object id.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiSetTextPropVal")]
  public static extern void F_ApiSetTextPropVal(uint jarg1, IntPtr jarg2, IntPtr jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiSetTextProps")]
  public static extern void F_ApiSetTextProps(uint jarg1, IntPtr jarg2, IntPtr jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiSetTextRange")]
  public static extern void F_ApiSetTextRange(uint jarg1, uint jarg2, int jarg3, IntPtr jarg4);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiSetTextVal")]
  public static extern void F_ApiSetTextVal(uint jarg1, IntPtr jarg2, int jarg3, IntPtr jarg4);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiSetUBytesByName")]
  public static extern void F_ApiSetUBytesByName(uint jarg1, uint jarg2, string jarg3, IntPtr jarg4);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiSetVal")]
  public static extern void F_ApiSetVal(uint jarg1, uint jarg2, int jarg3, IntPtr jarg4);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiSilentPrintDoc")]
  public static extern int F_ApiSilentPrintDoc(uint jarg1);
  /// <summary>
  /// Takes a uint and two ints. The ImportElementDefs and ImportFormats entries below instead take
  /// two uint ids and an int.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiSimpleGenerate")]
  public static extern int F_ApiSimpleGenerate(uint jarg1, int jarg2, int jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiSimpleImportElementDefs")]
  public static extern int F_ApiSimpleImportElementDefs(uint jarg1, uint jarg2, int jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiSimpleImportFormats")]
  public static extern int F_ApiSimpleImportFormats(uint jarg1, uint jarg2, int jarg3);
  /// <summary>
  /// F_ApiSleep and F_ApiUSleep below each take one int, and the C# side applies no unit
  /// conversion.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiSleep")]
  public static extern int F_ApiSleep(int jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiSplitElement")]
  public static extern void F_ApiSplitElement(uint jarg1);
  /// <summary>
  /// Straddle and unstraddle both take uint, uint, int, int and return int.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiStraddleCells")]
  public static extern int F_ApiStraddleCells(uint jarg1, uint jarg2, int jarg3, int jarg4);
  /// <summary>
  /// The string is converted to a narrow buffer before the call, so the native side sees the
  /// converted text rather than the C# char sequence.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiStringLen")]
  public static extern int F_ApiStringLen(string jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiTextLocToElementLoc")]
  public static extern IntPtr F_ApiTextLocToElementLoc(uint jarg1, IntPtr jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiUSleep")]
  public static extern int F_ApiUSleep(int jarg1);
  /// <summary>
  /// Byte-array parameters carry the caller's bytes with no text conversion. The caller chooses the
  /// encoding and must include any terminator the native side expects.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiUTF8CallClient")]
  public static extern int F_ApiUTF8CallClient(string jarg1, byte[] jarg2);
  /// <summary>
  /// UTF8Open and UTF8Save match F_ApiOpen and F_ApiSave except that the name is a byte array.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiUTF8Open")]
  public static extern uint F_ApiUTF8Open(byte[] jarg1, IntPtr jarg2, IntPtr jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiUTF8Save")]
  public static extern uint F_ApiUTF8Save(uint jarg1, byte[] jarg2, IntPtr jarg3, IntPtr jarg4);
  /// <summary>
  /// Byte-array counterpart of F_ApiSetString, with the same leading uint, uint and int.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiUTF8SetString")]
  public static extern void F_ApiUTF8SetString(uint jarg1, uint jarg2, int jarg3, byte[] jarg4);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiUnStraddleCells")]
  public static extern int F_ApiUnStraddleCells(uint jarg1, uint jarg2, int jarg3, int jarg4);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiUnWrapElement")]
  public static extern void F_ApiUnWrapElement(uint jarg1);
  /// <summary>
  /// Takes a uint id, an input list pointer and a return-list slot, and returns int.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiUpdateBook")]
  public static extern int F_ApiUpdateBook(uint jarg1, IntPtr jarg2, IntPtr jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiUpdateVariables")]
  public static extern int F_ApiUpdateVariables(uint jarg1);
  /// <summary>
  /// Takes a uint and an int, and returns int.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiUpdateXRefs")]
  public static extern int F_ApiUpdateXRefs(uint jarg1, int jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiUserCancel")]
  public static extern int F_ApiUserCancel();
  /// <summary>
  /// Takes two uint arguments and returns nothing.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_ApiWrapElement")]
  public static extern void F_ApiWrapElement(uint jarg1, uint jarg2);
  /// <summary>
  /// Takes nothing and returns int.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_FdeInit")]
  public static extern int F_FdeInit();
  /// <summary>
  /// Takes a narrow string and returns uint.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_FdeInitFontEncs")]
  public static extern uint F_FdeInitFontEncs(string jarg1);
  /// <summary>
  /// The getter returns a converted managed string, and F_SetICUDataDir below takes a narrow
  /// string.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_GetICUDataDir")]
  public static extern string F_GetICUDataDir();
  /// <summary>
  /// These three helpers each take a list pointer and an int. GetProperty returns an int,
  /// SetProperty passes a second int, and SetStringProperty passes a narrow string.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_PropValsT_GetProperty")]
  public static extern int F_PropValsT_GetProperty(IntPtr jarg1, int jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_PropValsT_SetProperty")]
  public static extern void F_PropValsT_SetProperty(IntPtr jarg1, int jarg2, int jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_PropValsT_SetStringProperty")]
  public static extern void F_PropValsT_SetStringProperty(IntPtr jarg1, int jarg2, string jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_SetICUDataDir")]
  public static extern void F_SetICUDataDir(string jarg1);
  /// <summary>
  /// Takes a list pointer and an int index, and returns an IntPtr with no bounds check on this
  /// side.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_F_TextItemsT_GetTextItem")]
  public static extern IntPtr F_TextItemsT_GetTextItem(IntPtr jarg1, int jarg2);
  /// <summary>
  /// Each delete_ entry takes one pointer and returns nothing. Each pairs by suffix with a
  /// no-argument new_ entry further down that returns an IntPtr.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_delete_F_FontT")]
  public static extern void delete_F_FontT(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_delete_F_FontsT")]
  public static extern void delete_F_FontsT(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_delete_F_IntsT")]
  public static extern void delete_F_IntsT(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_delete_F_MetricsT")]
  public static extern void delete_F_MetricsT(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_delete_F_PointT")]
  public static extern void delete_F_PointT(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_delete_F_PointsT")]
  public static extern void delete_F_PointsT(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_delete_F_PropIdentT")]
  public static extern void delete_F_PropIdentT(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_delete_F_PropValT")]
  public static extern void delete_F_PropValT(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_delete_F_PropValsT")]
  public static extern void delete_F_PropValsT(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_delete_F_RectT")]
  public static extern void delete_F_RectT(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_delete_F_StringsT")]
  public static extern void delete_F_StringsT(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_delete_F_TabT")]
  public static extern void delete_F_TabT(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_delete_F_TabsT")]
  public static extern void delete_F_TabsT(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_delete_F_TextItemT")]
  public static extern void delete_F_TextItemT(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_delete_F_TextItemT_u")]
  public static extern void delete_F_TextItemT_u(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_delete_F_TextItemsT")]
  public static extern void delete_F_TextItemsT(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_delete_F_TextLocT")]
  public static extern void delete_F_TextLocT(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_delete_F_TextRangeT")]
  public static extern void delete_F_TextRangeT(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_delete_F_TypedValT")]
  public static extern void delete_F_TypedValT(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_delete_F_UBytesT")]
  public static extern void delete_F_UBytesT(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_delete_F_UIntsT")]
  public static extern void delete_F_UIntsT(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_delete_F_ValT")]
  public static extern void delete_F_ValT(IntPtr jarg1);
  /// <summary>
  /// Field getters take the structure pointer, and all four F_FontT members come back as uint.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_FontT_angle")]
  public static extern uint get_F_FontT_angle(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_FontT_family")]
  public static extern uint get_F_FontT_family(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_FontT_variation")]
  public static extern uint get_F_FontT_variation(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_FontT_weight")]
  public static extern uint get_F_FontT_weight(IntPtr jarg1);
  /// <summary>
  /// List structures expose len as uint and val as an IntPtr to the elements, except F_UBytesT,
  /// whose val is a string. Any walk over val must be bounded by len, since nothing here checks it.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_FontsT_len")]
  public static extern uint get_F_FontsT_len(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_FontsT_val")]
  public static extern IntPtr get_F_FontsT_val(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_IntsT_len")]
  public static extern uint get_F_IntsT_len(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_IntsT_val")]
  public static extern IntPtr get_F_IntsT_val(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_MetricsT_len")]
  public static extern uint get_F_MetricsT_len(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_MetricsT_val")]
  public static extern IntPtr get_F_MetricsT_val(IntPtr jarg1);
  /// <summary>
  /// Point coordinates are signed ints.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_PointT_x")]
  public static extern int get_F_PointT_x(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_PointT_y")]
  public static extern int get_F_PointT_y(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_PointsT_len")]
  public static extern uint get_F_PointsT_len(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_PointsT_val")]
  public static extern IntPtr get_F_PointsT_val(IntPtr jarg1);
  /// <summary>
  /// The name comes back as a managed string and the number as an int.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_PropIdentT_name")]
  public static extern string get_F_PropIdentT_name(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_PropIdentT_num")]
  public static extern int get_F_PropIdentT_num(IntPtr jarg1);
  /// <summary>
  /// Both members come back as IntPtr.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_PropValT_propIdent")]
  public static extern IntPtr get_F_PropValT_propIdent(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_PropValT_propVal")]
  public static extern IntPtr get_F_PropValT_propVal(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_PropValsT_len")]
  public static extern uint get_F_PropValsT_len(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_PropValsT_val")]
  public static extern IntPtr get_F_PropValsT_val(IntPtr jarg1);
  /// <summary>
  /// All four rectangle members are signed ints.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_RectT_h")]
  public static extern int get_F_RectT_h(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_RectT_w")]
  public static extern int get_F_RectT_w(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_RectT_x")]
  public static extern int get_F_RectT_x(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_RectT_y")]
  public static extern int get_F_RectT_y(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_StringsT_len")]
  public static extern uint get_F_StringsT_len(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_StringsT_val")]
  public static extern IntPtr get_F_StringsT_val(IntPtr jarg1);
  /// <summary>
  /// decimal and type come back as byte, leader as a managed string, and x as int.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_TabT_decimal")]
  public static extern byte get_F_TabT_decimal(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_TabT_leader")]
  public static extern string get_F_TabT_leader(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_TabT_type")]
  public static extern byte get_F_TabT_type(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_TabT_x")]
  public static extern int get_F_TabT_x(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_TabsT_len")]
  public static extern uint get_F_TabsT_len(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_TabsT_val")]
  public static extern IntPtr get_F_TabsT_val(IntPtr jarg1);
  /// <summary>
  /// dataType and offset are int, and u is an IntPtr whose idata and sdata accessors read an int
  /// and a string. Nothing on this side ties dataType to which of those is read.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_TextItemT_dataType")]
  public static extern int get_F_TextItemT_dataType(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_TextItemT_offset")]
  public static extern int get_F_TextItemT_offset(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_TextItemT_u")]
  public static extern IntPtr get_F_TextItemT_u(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_TextItemT_u_idata")]
  public static extern int get_F_TextItemT_u_idata(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_TextItemT_u_sdata")]
  public static extern string get_F_TextItemT_u_sdata(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_TextItemsT_len")]
  public static extern uint get_F_TextItemsT_len(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_TextItemsT_val")]
  public static extern IntPtr get_F_TextItemsT_val(IntPtr jarg1);
  /// <summary>
  /// objId is uint and offset is a signed int.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_TextLocT_objId")]
  public static extern uint get_F_TextLocT_objId(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_TextLocT_offset")]
  public static extern int get_F_TextLocT_offset(IntPtr jarg1);
  /// <summary>
  /// beg and end each return an IntPtr.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_TextRangeT_beg")]
  public static extern IntPtr get_F_TextRangeT_beg(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_TextRangeT_end")]
  public static extern IntPtr get_F_TextRangeT_end(IntPtr jarg1);
  /// <summary>
  /// u is returned as an IntPtr and valType as an int. No C# code links the two, so choosing the
  /// F_ValT member that matches valType is up to the caller.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_TypedValT_u")]
  public static extern IntPtr get_F_TypedValT_u(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_TypedValT_valType")]
  public static extern int get_F_TypedValT_valType(IntPtr jarg1);
  /// <summary>
  /// val is declared as a managed string, unlike the IntPtr val of the other lists, so it arrives
  /// converted to text rather than as raw bytes.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_UBytesT_len")]
  public static extern uint get_F_UBytesT_len(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_UBytesT_val")]
  public static extern string get_F_UBytesT_val(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_UIntsT_len")]
  public static extern uint get_F_UIntsT_len(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_UIntsT_val")]
  public static extern IntPtr get_F_UIntsT_val(IntPtr jarg1);
  /// <summary>
  /// One getter per F_ValT member: ival is int, sval is a managed string, and every other member is
  /// an IntPtr.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_ValT_adsval")]
  public static extern IntPtr get_F_ValT_adsval(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_ValT_asval")]
  public static extern IntPtr get_F_ValT_asval(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_ValT_csval")]
  public static extern IntPtr get_F_ValT_csval(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_ValT_erng")]
  public static extern IntPtr get_F_ValT_erng(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_ValT_isval")]
  public static extern IntPtr get_F_ValT_isval(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_ValT_ival")]
  public static extern int get_F_ValT_ival(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_ValT_msval")]
  public static extern IntPtr get_F_ValT_msval(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_ValT_psval")]
  public static extern IntPtr get_F_ValT_psval(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_ValT_ssval")]
  public static extern IntPtr get_F_ValT_ssval(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_ValT_sval")]
  public static extern string get_F_ValT_sval(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_ValT_tlval")]
  public static extern IntPtr get_F_ValT_tlval(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_ValT_trval")]
  public static extern IntPtr get_F_ValT_trval(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_ValT_tsval")]
  public static extern IntPtr get_F_ValT_tsval(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_ValT_ubsval")]
  public static extern IntPtr get_F_ValT_ubsval(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_get_F_ValT_uisval")]
  public static extern IntPtr get_F_ValT_uisval(IntPtr jarg1);
  /// <summary>
  /// Each new_ entry takes no argument and returns an IntPtr. A zero return is not checked at this
  /// level.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_new_F_FontT")]
  public static extern IntPtr new_F_FontT();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_new_F_FontsT")]
  public static extern IntPtr new_F_FontsT();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_new_F_IntsT")]
  public static extern IntPtr new_F_IntsT();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_new_F_MetricsT")]
  public static extern IntPtr new_F_MetricsT();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_new_F_PointT")]
  public static extern IntPtr new_F_PointT();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_new_F_PointsT")]
  public static extern IntPtr new_F_PointsT();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_new_F_PropIdentT")]
  public static extern IntPtr new_F_PropIdentT();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_new_F_PropValT")]
  public static extern IntPtr new_F_PropValT();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_new_F_PropValsT")]
  public static extern IntPtr new_F_PropValsT();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_new_F_RectT")]
  public static extern IntPtr new_F_RectT();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_new_F_StringsT")]
  public static extern IntPtr new_F_StringsT();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_new_F_TabT")]
  public static extern IntPtr new_F_TabT();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_new_F_TabsT")]
  public static extern IntPtr new_F_TabsT();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_new_F_TextItemT")]
  public static extern IntPtr new_F_TextItemT();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_new_F_TextItemT_u")]
  public static extern IntPtr new_F_TextItemT_u();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_new_F_TextItemsT")]
  public static extern IntPtr new_F_TextItemsT();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_new_F_TextLocT")]
  public static extern IntPtr new_F_TextLocT();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_new_F_TextRangeT")]
  public static extern IntPtr new_F_TextRangeT();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_new_F_TypedValT")]
  public static extern IntPtr new_F_TypedValT();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_new_F_UBytesT")]
  public static extern IntPtr new_F_UBytesT();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_new_F_UIntsT")]
  public static extern IntPtr new_F_UIntsT();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_new_F_ValT")]
  public static extern IntPtr new_F_ValT();
  /// <summary>
  /// Each oldF_ entry has its own export alongside the same-named F_ entry. Where the signatures
  /// differ, the difference lies in a trailing or third argument, as with ChooseFile, PromptMetric
  /// and GetText.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_oldF_ApiAddText")]
  public static extern IntPtr oldF_ApiAddText(uint jarg1, IntPtr jarg2, string jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_oldF_ApiAllocatePropVals")]
  public static extern IntPtr oldF_ApiAllocatePropVals(int jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_oldF_ApiChooseFile")]
  public static extern int oldF_ApiChooseFile(IntPtr jarg1, string jarg2, string jarg3, string jarg4, int jarg5);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_oldF_ApiCompare")]
  public static extern IntPtr oldF_ApiCompare(uint jarg1, uint jarg2, int jarg3, string jarg4, string jarg5, string jarg6, int jarg7);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_oldF_ApiCopyPropVals")]
  public static extern IntPtr oldF_ApiCopyPropVals(IntPtr jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_oldF_ApiGetElementCatalog")]
  public static extern IntPtr oldF_ApiGetElementCatalog(uint jarg1);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_oldF_ApiGetInts")]
  public static extern IntPtr oldF_ApiGetInts(uint jarg1, uint jarg2, int jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_oldF_ApiGetMetrics")]
  public static extern IntPtr oldF_ApiGetMetrics(uint jarg1, uint jarg2, int jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_oldF_ApiGetOpenDefaultParams")]
  public static extern IntPtr oldF_ApiGetOpenDefaultParams();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_oldF_ApiGetPoints")]
  public static extern IntPtr oldF_ApiGetPoints(uint jarg1, uint jarg2, int jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_oldF_ApiGetProps")]
  public static extern IntPtr oldF_ApiGetProps(uint jarg1, uint jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_oldF_ApiGetSaveDefaultParams")]
  public static extern IntPtr oldF_ApiGetSaveDefaultParams();
  [DllImport("wwfdkwrap", EntryPoint="CSharp_oldF_ApiGetStrings")]
  public static extern IntPtr oldF_ApiGetStrings(uint jarg1, uint jarg2, int jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_oldF_ApiGetTabs")]
  public static extern IntPtr oldF_ApiGetTabs(uint jarg1, uint jarg2, int jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_oldF_ApiGetText")]
  public static extern IntPtr oldF_ApiGetText(uint jarg1, uint jarg2, int jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_oldF_ApiGetTextLoc")]
  public static extern IntPtr oldF_ApiGetTextLoc(uint jarg1, uint jarg2, int jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_oldF_ApiGetTextProps")]
  public static extern IntPtr oldF_ApiGetTextProps(uint jarg1, IntPtr jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_oldF_ApiGetTextRange")]
  public static extern IntPtr oldF_ApiGetTextRange(uint jarg1, uint jarg2, int jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_oldF_ApiGetUBytesByName")]
  public static extern IntPtr oldF_ApiGetUBytesByName(uint jarg1, uint jarg2, string jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_oldF_ApiPromptMetric")]
  public static extern int oldF_ApiPromptMetric(IntPtr jarg1, string jarg2, string jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_oldF_ApiPromptPoint")]
  public static extern IntPtr oldF_ApiPromptPoint(uint jarg1, uint jarg2, int jarg3);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_oldF_ApiPromptRect")]
  public static extern IntPtr oldF_ApiPromptRect(uint jarg1, uint jarg2, int jarg3);
  /// <summary>
  /// Field setters take the structure pointer first and the value second, typed like the get_ entry
  /// for the same member.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_FontT_angle")]
  public static extern void set_F_FontT_angle(IntPtr jarg1, uint jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_FontT_family")]
  public static extern void set_F_FontT_family(IntPtr jarg1, uint jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_FontT_variation")]
  public static extern void set_F_FontT_variation(IntPtr jarg1, uint jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_FontT_weight")]
  public static extern void set_F_FontT_weight(IntPtr jarg1, uint jarg2);
  /// <summary>
  /// len and val are set through separate calls, so keeping the count consistent with the element
  /// pointer is up to the caller.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_FontsT_len")]
  public static extern void set_F_FontsT_len(IntPtr jarg1, uint jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_FontsT_val")]
  public static extern void set_F_FontsT_val(IntPtr jarg1, IntPtr jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_IntsT_len")]
  public static extern void set_F_IntsT_len(IntPtr jarg1, uint jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_IntsT_val")]
  public static extern void set_F_IntsT_val(IntPtr jarg1, IntPtr jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_MetricsT_len")]
  public static extern void set_F_MetricsT_len(IntPtr jarg1, uint jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_MetricsT_val")]
  public static extern void set_F_MetricsT_val(IntPtr jarg1, IntPtr jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_PointT_x")]
  public static extern void set_F_PointT_x(IntPtr jarg1, int jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_PointT_y")]
  public static extern void set_F_PointT_y(IntPtr jarg1, int jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_PointsT_len")]
  public static extern void set_F_PointsT_len(IntPtr jarg1, uint jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_PointsT_val")]
  public static extern void set_F_PointsT_val(IntPtr jarg1, IntPtr jarg2);
  /// <summary>
  /// The marshaller builds the narrow buffer for a string setter for this call only, so the native
  /// side cannot rely on that buffer's address after returning.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_PropIdentT_name")]
  public static extern void set_F_PropIdentT_name(IntPtr jarg1, string jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_PropIdentT_num")]
  public static extern void set_F_PropIdentT_num(IntPtr jarg1, int jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_PropValT_propIdent")]
  public static extern void set_F_PropValT_propIdent(IntPtr jarg1, IntPtr jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_PropValT_propVal")]
  public static extern void set_F_PropValT_propVal(IntPtr jarg1, IntPtr jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_PropValsT_len")]
  public static extern void set_F_PropValsT_len(IntPtr jarg1, uint jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_PropValsT_val")]
  public static extern void set_F_PropValsT_val(IntPtr jarg1, IntPtr jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_RectT_h")]
  public static extern void set_F_RectT_h(IntPtr jarg1, int jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_RectT_w")]
  public static extern void set_F_RectT_w(IntPtr jarg1, int jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_RectT_x")]
  public static extern void set_F_RectT_x(IntPtr jarg1, int jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_RectT_y")]
  public static extern void set_F_RectT_y(IntPtr jarg1, int jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_StringsT_len")]
  public static extern void set_F_StringsT_len(IntPtr jarg1, uint jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_StringsT_val")]
  public static extern void set_F_StringsT_val(IntPtr jarg1, IntPtr jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_TabT_decimal")]
  public static extern void set_F_TabT_decimal(IntPtr jarg1, byte jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_TabT_leader")]
  public static extern void set_F_TabT_leader(IntPtr jarg1, string jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_TabT_type")]
  public static extern void set_F_TabT_type(IntPtr jarg1, byte jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_TabT_x")]
  public static extern void set_F_TabT_x(IntPtr jarg1, int jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_TabsT_len")]
  public static extern void set_F_TabsT_len(IntPtr jarg1, uint jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_TabsT_val")]
  public static extern void set_F_TabsT_val(IntPtr jarg1, IntPtr jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_TextItemT_dataType")]
  public static extern void set_F_TextItemT_dataType(IntPtr jarg1, int jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_TextItemT_offset")]
  public static extern void set_F_TextItemT_offset(IntPtr jarg1, int jarg2);
  /// <summary>
  /// Only idata and sdata have setters, while u has a getter but no setter.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_TextItemT_u_idata")]
  public static extern void set_F_TextItemT_u_idata(IntPtr jarg1, int jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_TextItemT_u_sdata")]
  public static extern void set_F_TextItemT_u_sdata(IntPtr jarg1, string jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_TextItemsT_len")]
  public static extern void set_F_TextItemsT_len(IntPtr jarg1, uint jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_TextItemsT_val")]
  public static extern void set_F_TextItemsT_val(IntPtr jarg1, IntPtr jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_TextLocT_objId")]
  public static extern void set_F_TextLocT_objId(IntPtr jarg1, uint jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_TextLocT_offset")]
  public static extern void set_F_TextLocT_offset(IntPtr jarg1, int jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_TextRangeT_beg")]
  public static extern void set_F_TextRangeT_beg(IntPtr jarg1, IntPtr jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_TextRangeT_end")]
  public static extern void set_F_TextRangeT_end(IntPtr jarg1, IntPtr jarg2);
  /// <summary>
  /// valType and u are set independently, just as they are read independently.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_TypedValT_u")]
  public static extern void set_F_TypedValT_u(IntPtr jarg1, IntPtr jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_TypedValT_valType")]
  public static extern void set_F_TypedValT_valType(IntPtr jarg1, int jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_UBytesT_len")]
  public static extern void set_F_UBytesT_len(IntPtr jarg1, uint jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_UBytesT_val")]
  public static extern void set_F_UBytesT_val(IntPtr jarg1, string jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_UIntsT_len")]
  public static extern void set_F_UIntsT_len(IntPtr jarg1, uint jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_UIntsT_val")]
  public static extern void set_F_UIntsT_val(IntPtr jarg1, IntPtr jarg2);
  /// <summary>
  /// Each F_ValT member has one setter, typed like its getter: ival takes int, sval takes string,
  /// and the rest take IntPtr.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_ValT_adsval")]
  public static extern void set_F_ValT_adsval(IntPtr jarg1, IntPtr jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_ValT_asval")]
  public static extern void set_F_ValT_asval(IntPtr jarg1, IntPtr jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_ValT_csval")]
  public static extern void set_F_ValT_csval(IntPtr jarg1, IntPtr jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_ValT_erng")]
  public static extern void set_F_ValT_erng(IntPtr jarg1, IntPtr jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_ValT_isval")]
  public static extern void set_F_ValT_isval(IntPtr jarg1, IntPtr jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_ValT_ival")]
  public static extern void set_F_ValT_ival(IntPtr jarg1, int jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_ValT_msval")]
  public static extern void set_F_ValT_msval(IntPtr jarg1, IntPtr jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_ValT_psval")]
  public static extern void set_F_ValT_psval(IntPtr jarg1, IntPtr jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_ValT_ssval")]
  public static extern void set_F_ValT_ssval(IntPtr jarg1, IntPtr jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_ValT_sval")]
  public static extern void set_F_ValT_sval(IntPtr jarg1, string jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_ValT_tlval")]
  public static extern void set_F_ValT_tlval(IntPtr jarg1, IntPtr jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_ValT_trval")]
  public static extern void set_F_ValT_trval(IntPtr jarg1, IntPtr jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_ValT_tsval")]
  public static extern void set_F_ValT_tsval(IntPtr jarg1, IntPtr jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_ValT_ubsval")]
  public static extern void set_F_ValT_ubsval(IntPtr jarg1, IntPtr jarg2);
  [DllImport("wwfdkwrap", EntryPoint="CSharp_set_F_ValT_uisval")]
  public static extern void set_F_ValT_uisval(IntPtr jarg1, IntPtr jarg2);
  /// <summary>
  /// Takes a pointer and an int index, and returns a managed string. The index is passed unchecked.
  /// </summary>
  [DllImport("wwfdkwrap", EntryPoint="CSharp_wwGetIndexedString")]
  public static extern string wwGetIndexedString(IntPtr jarg1, int jarg2);
}

}
