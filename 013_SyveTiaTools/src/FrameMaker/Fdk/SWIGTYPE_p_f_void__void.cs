/*
 * Wraps an unowned native pointer that is never freed; the protected constructor sets it to zero.
 */
namespace SyveTia.Tools.FrameMaker.Fdk {
using System;

internal class SWIGTYPE_p_f_void__void {
  private IntPtr swigCPtr;

  internal SWIGTYPE_p_f_void__void(IntPtr cPtr, bool bFutureUse) {
    swigCPtr = cPtr;
  }

  protected SWIGTYPE_p_f_void__void() {
    swigCPtr = IntPtr.Zero;
  }

  internal static IntPtr getCPtr(SWIGTYPE_p_f_void__void obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }
}

}
