namespace SyveTia.Tools.FrameMaker.Fdk {
using System;

/// <summary>
/// Handle for the native FDK struct of the same name, as passed to and returned by the wwfdk calls.
/// Its fields are not read from managed code; the handle only carries the pointer.
/// </summary>
internal class F_AttributesT {
  private IntPtr swigCPtr;
  protected bool swigCMemOwn;

  internal F_AttributesT(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = cPtr;
  }

  internal static IntPtr getCPtr(F_AttributesT obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }
}

}
