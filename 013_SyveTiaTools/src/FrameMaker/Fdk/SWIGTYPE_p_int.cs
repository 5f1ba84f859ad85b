/*
 * Holds an opaque native pointer it never frees; getCPtr maps a null wrapper to zero.
 */
namespace SyveTia.Tools.FrameMaker.Fdk {
using System;

internal class SWIGTYPE_p_int {
  private IntPtr swigCPtr;

  internal SWIGTYPE_p_int(IntPtr cPtr, bool bFutureUse) {
    swigCPtr = cPtr;
  }

  protected SWIGTYPE_p_int() {
    swigCPtr = IntPtr.Zero;
  }

  internal static IntPtr getCPtr(SWIGTYPE_p_int obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }
}

}
