/*
 * Wraps a native value struct whose fields are a string, an int and pointers to many list, range
 * and location structs, each read and written by a pair of wwfdkPINVOKE calls on swigCPtr. Object
 * getters return null for a null native pointer and otherwise a new non-owning wrapper, so
 * disposing that wrapper never frees the field's memory. Setters pass the value's raw pointer, or
 * zero for null. Dispose, also reached from the finalizer, frees the struct only while swigCMemOwn
 * is set.
 */
namespace SyveTia.Tools.FrameMaker.Fdk {
using System;

internal class F_ValT : IDisposable {
  private IntPtr swigCPtr;
  /// <summary>
  /// True only when this object must free the native struct: the public constructor sets it, and
  /// the internal constructor takes it from its caller.
  /// </summary>
  protected bool swigCMemOwn;

  internal F_ValT(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = cPtr;
  }

  /// <summary>
  /// Returns the raw pointer for native calls, with zero standing in for a null wrapper.
  /// </summary>
  internal static IntPtr getCPtr(F_ValT obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  /// <summary>
  /// Runs Dispose so that an owned struct that was never disposed explicitly is still freed on
  /// collection.
  /// </summary>
  ~F_ValT() {
    Dispose();
  }

  public virtual void Dispose() {
    if(swigCPtr != IntPtr.Zero && swigCMemOwn) {
      swigCMemOwn = false;
      wwfdkPINVOKE.delete_F_ValT(swigCPtr);
    }
    // The pointer is zeroed even when it is not owned, so later property calls pass a zero pointer
    // and a repeated Dispose frees nothing.
    swigCPtr = IntPtr.Zero;
    GC.SuppressFinalize(this);
  }

  public string sval {
    set {
      wwfdkPINVOKE.set_F_ValT_sval(swigCPtr, value);
    } 
    get {
      return wwfdkPINVOKE.get_F_ValT_sval(swigCPtr);
    } 
  }

  public F_StringsT ssval {
    set {
      wwfdkPINVOKE.set_F_ValT_ssval(swigCPtr, F_StringsT.getCPtr(value));
    } 
    get {
      IntPtr cPtr = wwfdkPINVOKE.get_F_ValT_ssval(swigCPtr);
      // Each read builds a fresh wrapper, so two reads give distinct objects over the same native
      // pointer.
      return (cPtr == IntPtr.Zero) ? null : new F_StringsT(cPtr, false);
    } 
  }

  public F_MetricsT msval {
    set {
      wwfdkPINVOKE.set_F_ValT_msval(swigCPtr, F_MetricsT.getCPtr(value));
    } 
    get {
      IntPtr cPtr = wwfdkPINVOKE.get_F_ValT_msval(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new F_MetricsT(cPtr, false);
    } 
  }

  public F_PointsT psval {
    set {
      wwfdkPINVOKE.set_F_ValT_psval(swigCPtr, F_PointsT.getCPtr(value));
    } 
    get {
      IntPtr cPtr = wwfdkPINVOKE.get_F_ValT_psval(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new F_PointsT(cPtr, false);
    } 
  }

  public F_TabsT tsval {
    set {
      wwfdkPINVOKE.set_F_ValT_tsval(swigCPtr, F_TabsT.getCPtr(value));
    } 
    get {
      IntPtr cPtr = wwfdkPINVOKE.get_F_ValT_tsval(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new F_TabsT(cPtr, false);
    } 
  }

  public F_TextLocT tlval {
    set {
      wwfdkPINVOKE.set_F_ValT_tlval(swigCPtr, F_TextLocT.getCPtr(value));
    } 
    get {
      IntPtr cPtr = wwfdkPINVOKE.get_F_ValT_tlval(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new F_TextLocT(cPtr, false);
    } 
  }

  public F_TextRangeT trval {
    set {
      wwfdkPINVOKE.set_F_ValT_trval(swigCPtr, F_TextRangeT.getCPtr(value));
    } 
    get {
      IntPtr cPtr = wwfdkPINVOKE.get_F_ValT_trval(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new F_TextRangeT(cPtr, false);
    } 
  }

  public F_ElementCatalogEntriesT csval {
    set {
      wwfdkPINVOKE.set_F_ValT_csval(swigCPtr, F_ElementCatalogEntriesT.getCPtr(value));
    } 
    get {
      IntPtr cPtr = wwfdkPINVOKE.get_F_ValT_csval(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new F_ElementCatalogEntriesT(cPtr, false);
    } 
  }

  public F_IntsT isval {
    set {
      wwfdkPINVOKE.set_F_ValT_isval(swigCPtr, F_IntsT.getCPtr(value));
    } 
    get {
      IntPtr cPtr = wwfdkPINVOKE.get_F_ValT_isval(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new F_IntsT(cPtr, false);
    } 
  }

  public F_UIntsT uisval {
    set {
      wwfdkPINVOKE.set_F_ValT_uisval(swigCPtr, F_UIntsT.getCPtr(value));
    } 
    get {
      IntPtr cPtr = wwfdkPINVOKE.get_F_ValT_uisval(swigCPtr);
      // Built with ownership false, this wrapper does not delete the F_UIntsT memory, which stays
      // tied to this struct.
      return (cPtr == IntPtr.Zero) ? null : new F_UIntsT(cPtr, false);
    } 
  }

  public F_UBytesT ubsval {
    set {
      wwfdkPINVOKE.set_F_ValT_ubsval(swigCPtr, F_UBytesT.getCPtr(value));
    } 
    get {
      IntPtr cPtr = wwfdkPINVOKE.get_F_ValT_ubsval(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new F_UBytesT(cPtr, false);
    } 
  }

  public int ival {
    set {
      wwfdkPINVOKE.set_F_ValT_ival(swigCPtr, value);
    } 
    get {
      return wwfdkPINVOKE.get_F_ValT_ival(swigCPtr);
    } 
  }

  public F_AttributeDefsT adsval {
    set {
      wwfdkPINVOKE.set_F_ValT_adsval(swigCPtr, F_AttributeDefsT.getCPtr(value));
    } 
    get {
      IntPtr cPtr = wwfdkPINVOKE.get_F_ValT_adsval(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new F_AttributeDefsT(cPtr, false);
    } 
  }

  public F_AttributesT asval {
    set {
      wwfdkPINVOKE.set_F_ValT_asval(swigCPtr, F_AttributesT.getCPtr(value));
    } 
    get {
      IntPtr cPtr = wwfdkPINVOKE.get_F_ValT_asval(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new F_AttributesT(cPtr, false);
    } 
  }

  public F_ElementRangeT erng {
    set {
      wwfdkPINVOKE.set_F_ValT_erng(swigCPtr, F_ElementRangeT.getCPtr(value));
    } 
    get {
      IntPtr cPtr = wwfdkPINVOKE.get_F_ValT_erng(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new F_ElementRangeT(cPtr, false);
    } 
  }

  /// <summary>
  /// Allocates a new native struct with new_F_ValT and takes ownership, so this object must be
  /// disposed or finalized to release it.
  /// </summary>
  public F_ValT() : this(wwfdkPINVOKE.new_F_ValT(), true) {
  }

}

}
