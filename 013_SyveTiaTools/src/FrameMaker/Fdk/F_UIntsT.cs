/*
 * Wraps a native struct held by raw pointer, reading and writing its len and val fields through
 * wwfdkPINVOKE calls. The swigCMemOwn flag decides whether Dispose, also run by the finalizer,
 * frees the struct: the public constructor owns it, and a false flag only borrows it.
 */
namespace SyveTia.Tools.FrameMaker.Fdk {
using System;

internal class F_UIntsT : IDisposable {
  private IntPtr swigCPtr;
  protected bool swigCMemOwn;

  internal F_UIntsT(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = cPtr;
  }

  internal static IntPtr getCPtr(F_UIntsT obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~F_UIntsT() {
    Dispose();
  }

  public virtual void Dispose() {
    if(swigCPtr != IntPtr.Zero && swigCMemOwn) {
      // Clearing the flag and then zeroing the pointer means a repeated Dispose or finalizer run
      // finds nothing to free.
      swigCMemOwn = false;
      wwfdkPINVOKE.delete_F_UIntsT(swigCPtr);
    }
    swigCPtr = IntPtr.Zero;
    GC.SuppressFinalize(this);
  }

  public uint len {
    set {
      wwfdkPINVOKE.set_F_UIntsT_len(swigCPtr, value);
    } 
    get {
      return wwfdkPINVOKE.get_F_UIntsT_len(swigCPtr);
    } 
  }

  public SWIGTYPE_p_unsigned_int val {
    set {
      wwfdkPINVOKE.set_F_UIntsT_val(swigCPtr, SWIGTYPE_p_unsigned_int.getCPtr(value));
    } 
    get {
      IntPtr cPtr = wwfdkPINVOKE.get_F_UIntsT_val(swigCPtr);
      // The val wrapper is built with ownership false, so it never frees the memory it points at.
      return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_unsigned_int(cPtr, false);
    } 
  }

  public F_UIntsT() : this(wwfdkPINVOKE.new_F_UIntsT(), true) {
  }

}

}
