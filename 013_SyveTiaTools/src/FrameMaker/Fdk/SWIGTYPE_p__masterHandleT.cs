/*
 * Carries an unowned opaque native pointer; the bool constructor argument is ignored and nothing
 * is freed here.
 */
namespace SyveTia.Tools.FrameMaker.Fdk {
using System;

internal class SWIGTYPE_p__masterHandleT {
  private IntPtr swigCPtr;

  internal SWIGTYPE_p__masterHandleT(IntPtr cPtr, bool bFutureUse) {
    swigCPtr = cPtr;
  }

  protected SWIGTYPE_p__masterHandleT() {
    swigCPtr = IntPtr.Zero;
  }

  internal static IntPtr getCPtr(SWIGTYPE_p__masterHandleT obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }
}

}
