/*
 * Carries an opaque native pointer with no ownership; getCPtr yields it, and yields zero when the
 * wrapper is null.
 */
namespace SyveTia.Tools.FrameMaker.Fdk {
using System;

internal class SWIGTYPE_p_F_PropValsT {
  private IntPtr swigCPtr;

  internal SWIGTYPE_p_F_PropValsT(IntPtr cPtr, bool bFutureUse) {
    swigCPtr = cPtr;
  }

  protected SWIGTYPE_p_F_PropValsT() {
    swigCPtr = IntPtr.Zero;
  }

  internal static IntPtr getCPtr(SWIGTYPE_p_F_PropValsT obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }
}

}
