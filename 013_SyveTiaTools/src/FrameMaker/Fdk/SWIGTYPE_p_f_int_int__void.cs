/*
 * Holds an opaque native pointer without ownership; getCPtr returns it, giving zero for a null
 * wrapper.
 */
namespace SyveTia.Tools.FrameMaker.Fdk {
using System;

internal class SWIGTYPE_p_f_int_int__void {
  private IntPtr swigCPtr;

  internal SWIGTYPE_p_f_int_int__void(IntPtr cPtr, bool bFutureUse) {
    swigCPtr = cPtr;
  }

  protected SWIGTYPE_p_f_int_int__void() {
    swigCPtr = IntPtr.Zero;
  }

  internal static IntPtr getCPtr(SWIGTYPE_p_f_int_int__void obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }
}

}
