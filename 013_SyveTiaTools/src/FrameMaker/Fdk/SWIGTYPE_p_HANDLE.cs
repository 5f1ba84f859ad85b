/*
 * Holds an unowned native pointer that is never freed here; the constructor's bool argument is
 * ignored entirely.
 */
namespace SyveTia.Tools.FrameMaker.Fdk {
using System;

internal class SWIGTYPE_p_HANDLE {
  private IntPtr swigCPtr;

  internal SWIGTYPE_p_HANDLE(IntPtr cPtr, bool bFutureUse) {
    swigCPtr = cPtr;
  }

  protected SWIGTYPE_p_HANDLE() {
    swigCPtr = IntPtr.Zero;
  }

  internal static IntPtr getCPtr(SWIGTYPE_p_HANDLE obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }
}

}
