/*
 * Holds an opaque native pointer with no ownership; getCPtr returns it, or zero when passed null.
 */
namespace SyveTia.Tools.FrameMaker.Fdk {
using System;

internal class SWIGTYPE_p_unsigned_int {
  private IntPtr swigCPtr;

  internal SWIGTYPE_p_unsigned_int(IntPtr cPtr, bool bFutureUse) {
    swigCPtr = cPtr;
  }

  protected SWIGTYPE_p_unsigned_int() {
    swigCPtr = IntPtr.Zero;
  }

  internal static IntPtr getCPtr(SWIGTYPE_p_unsigned_int obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }
}

}
