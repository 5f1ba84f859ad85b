/*
 * Wraps an opaque native pointer without freeing it; the protected constructor leaves that pointer
 * zero.
 */
namespace SyveTia.Tools.FrameMaker.Fdk {
using System;

internal class SWIGTYPE_p__GUID {
  private IntPtr swigCPtr;

  internal SWIGTYPE_p__GUID(IntPtr cPtr, bool bFutureUse) {
    swigCPtr = cPtr;
  }

  protected SWIGTYPE_p__GUID() {
    swigCPtr = IntPtr.Zero;
  }

  internal static IntPtr getCPtr(SWIGTYPE_p__GUID obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }
}

}
