/*
 * Carries an unowned native pointer; the protected constructor leaves it zero, and nothing is
 * freed.
 */
namespace SyveTia.Tools.FrameMaker.Fdk {
using System;

internal class SWIGTYPE_p_void {
  private IntPtr swigCPtr;

  internal SWIGTYPE_p_void(IntPtr cPtr, bool bFutureUse) {
    swigCPtr = cPtr;
  }

  protected SWIGTYPE_p_void() {
    swigCPtr = IntPtr.Zero;
  }

  internal static IntPtr getCPtr(SWIGTYPE_p_void obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }
}

}
