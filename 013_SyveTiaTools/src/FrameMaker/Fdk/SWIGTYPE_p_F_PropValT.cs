/*
 * Holds an opaque native pointer without owning or freeing it; getCPtr returns it, or zero for a
 * null wrapper.
 */
namespace SyveTia.Tools.FrameMaker.Fdk {
using System;

internal class SWIGTYPE_p_F_PropValT {
  private IntPtr swigCPtr;

  internal SWIGTYPE_p_F_PropValT(IntPtr cPtr, bool bFutureUse) {
    swigCPtr = cPtr;
  }

  protected SWIGTYPE_p_F_PropValT() {
    swigCPtr = IntPtr.Zero;
  }

  internal static IntPtr getCPtr(SWIGTYPE_p_F_PropValT obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }
}

}
