/*
 * Holds an unowned native pointer that is never freed here; the constructor's bool argument is
 * ignored.
 */
namespace SyveTia.Tools.FrameMaker.Fdk {
using System;

internal class SWIGTYPE_p_p_unsigned_char {
  private IntPtr swigCPtr;

  internal SWIGTYPE_p_p_unsigned_char(IntPtr cPtr, bool bFutureUse) {
    swigCPtr = cPtr;
  }

  protected SWIGTYPE_p_p_unsigned_char() {
    swigCPtr = IntPtr.Zero;
  }

  internal static IntPtr getCPtr(SWIGTYPE_p_p_unsigned_char obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }
}

}
