/*
 * Lets managed code read and write native structures in place, by passing each wrapper's native
 * address to calls on wwfdkPINVOKE. Every wrapper holds that address together with a flag saying
 * whether it must free the memory. The public parameterless constructor allocates a fresh native
 * structure and owns it, while the internal constructor adopts an existing address with whatever
 * ownership the caller gives. Getters that return a nested structure wrap the returned address
 * without owning it. Setters take a nested wrapper's address through its getCPtr. Disposal,
 * whether explicit or by finalizer, frees native memory only for owning wrappers and then clears
 * the address.
 */
namespace SyveTia.Tools.FrameMaker.Fdk {
using System;

internal class F_FontsT : IDisposable {
  /// <summary>
  /// Address of the native structure that every accessor passes straight to the native call; it
  /// becomes zero after Dispose.
  /// </summary>
  private IntPtr swigCPtr;
  /// <summary>
  /// True only when this wrapper is responsible for deleting the native structure; it is protected,
  /// so derived classes can see ownership.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Adopts an existing address. Pass cMemoryOwn true only when nothing else will free it, because
  /// Dispose will then delete it.
  /// </summary>
  internal F_FontsT(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = cPtr;
  }

  /// <summary>
  /// A null wrapper maps to IntPtr.Zero, so setters such as val can store a null pointer in a
  /// native field instead of throwing.
  /// </summary>
  internal static IntPtr getCPtr(F_FontsT obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  /// <summary>
  /// The finalizer reuses Dispose, so an owning wrapper that was never disposed still frees its
  /// structure when collected; a non-owning one only drops its address.
  /// </summary>
  ~F_FontsT() {
    Dispose();
  }

  public virtual void Dispose() {
    // Both tests are needed: a zero address means there is nothing to free, and a non-owning
    // wrapper points into memory that belongs to someone else.
    if(swigCPtr != IntPtr.Zero && swigCMemOwn) {
      // The flag is cleared before the delete call, so a second Dispose, or the finalizer after an
      // explicit Dispose, cannot free the same address twice.
      swigCMemOwn = false;
      wwfdkPINVOKE.delete_F_FontsT(swigCPtr);
    }
    // The address is cleared whether or not anything was freed, so a disposed wrapper no longer
    // refers to the old structure.
    swigCPtr = IntPtr.Zero;
    // After an explicit Dispose the finalizer has nothing left to do, so it is skipped.
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Count field of the native list, read and written directly on the native structure. It is
  /// stored apart from val, and nothing here ties the two together.
  /// </summary>
  public uint len {
    set {
      wwfdkPINVOKE.set_F_FontsT_len(swigCPtr, value);
    } 
    get {
      return wwfdkPINVOKE.get_F_FontsT_len(swigCPtr);
    } 
  }

  public F_FontT val {
    set {
      wwfdkPINVOKE.set_F_FontsT_val(swigCPtr, F_FontT.getCPtr(value));
    } 
    get {
      // Each read asks the native side for the address currently held in val, so a later change to
      // the native field shows up on the next read.
      IntPtr cPtr = wwfdkPINVOKE.get_F_FontsT_val(swigCPtr);
      // The element wrapper is created non-owning, so disposing it never frees the list's storage;
      // a zero address yields null, not an empty wrapper.
      return (cPtr == IntPtr.Zero) ? null : new F_FontT(cPtr, false);
    } 
  }

  /// <summary>
  /// Allocates a new native structure and takes ownership, so the caller should Dispose it rather
  /// than rely on finalization.
  /// </summary>
  public F_FontsT() : this(wwfdkPINVOKE.new_F_FontsT(), true) {
  }

}

/// <summary>
/// A font description made of four unsigned fields, each read and written on the native structure
/// on every access.
/// </summary>
internal class F_FontT : IDisposable {
  private IntPtr swigCPtr;
  protected bool swigCMemOwn;

  /// <summary>
  /// Wrappers that F_FontsT.val hands out arrive here with cMemoryOwn false.
  /// </summary>
  internal F_FontT(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = cPtr;
  }

  internal static IntPtr getCPtr(F_FontT obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~F_FontT() {
    Dispose();
  }

  public virtual void Dispose() {
    if(swigCPtr != IntPtr.Zero && swigCMemOwn) {
      swigCMemOwn = false;
      wwfdkPINVOKE.delete_F_FontT(swigCPtr);
    }
    swigCPtr = IntPtr.Zero;
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// No value is cached: reading family twice makes two native calls and sees any change made in
  /// between.
  /// </summary>
  public uint family {
    set {
      wwfdkPINVOKE.set_F_FontT_family(swigCPtr, value);
    } 
    get {
      return wwfdkPINVOKE.get_F_FontT_family(swigCPtr);
    } 
  }

  public uint variation {
    set {
      wwfdkPINVOKE.set_F_FontT_variation(swigCPtr, value);
    } 
    get {
      return wwfdkPINVOKE.get_F_FontT_variation(swigCPtr);
    } 
  }

  public uint weight {
    set {
      wwfdkPINVOKE.set_F_FontT_weight(swigCPtr, value);
    } 
    get {
      return wwfdkPINVOKE.get_F_FontT_weight(swigCPtr);
    } 
  }

  public uint angle {
    set {
      wwfdkPINVOKE.set_F_FontT_angle(swigCPtr, value);
    } 
    get {
      return wwfdkPINVOKE.get_F_FontT_angle(swigCPtr);
    } 
  }

  /// <summary>
  /// An owning instance can be stored into F_FontsT.val; the list then holds this address, so
  /// disposing this wrapper first frees memory the list still refers to.
  /// </summary>
  public F_FontT() : this(wwfdkPINVOKE.new_F_FontT(), true) {
  }

}

/// <summary>
/// Same count-plus-pointer shape as F_FontsT, but the element pointer is an opaque int pointer
/// rather than a structure wrapper.
/// </summary>
internal class F_IntsT : IDisposable {
  private IntPtr swigCPtr;
  protected bool swigCMemOwn;

  internal F_IntsT(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = cPtr;
  }

  internal static IntPtr getCPtr(F_IntsT obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~F_IntsT() {
    Dispose();
  }

  public virtual void Dispose() {
    if(swigCPtr != IntPtr.Zero && swigCMemOwn) {
      swigCMemOwn = false;
      // Frees only the list structure itself, through the class's own delete entry point.
      wwfdkPINVOKE.delete_F_IntsT(swigCPtr);
    }
    swigCPtr = IntPtr.Zero;
    GC.SuppressFinalize(this);
  }

  public uint len {
    set {
      wwfdkPINVOKE.set_F_IntsT_len(swigCPtr, value);
    } 
    get {
      return wwfdkPINVOKE.get_F_IntsT_len(swigCPtr);
    } 
  }

  /// <summary>
  /// The opaque pointer wrapper gives no element access of its own; the address in it must be
  /// handed to other native calls.
  /// </summary>
  public SWIGTYPE_p_int val {
    set {
      wwfdkPINVOKE.set_F_IntsT_val(swigCPtr, SWIGTYPE_p_int.getCPtr(value));
    } 
    get {
      IntPtr cPtr = wwfdkPINVOKE.get_F_IntsT_val(swigCPtr);
      // As with the other list getters, the pointer wrapper is non-owning and a zero address comes
      // back as null.
      return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_int(cPtr, false);
    } 
  }

  public F_IntsT() : this(wwfdkPINVOKE.new_F_IntsT(), true) {
  }

}

/// <summary>
/// Holds a count and an opaque int pointer, laid out the same way as F_IntsT but reached through
/// its own native accessors.
/// </summary>
internal class F_MetricsT : IDisposable {
  private IntPtr swigCPtr;
  protected bool swigCMemOwn;

  internal F_MetricsT(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = cPtr;
  }

  internal static IntPtr getCPtr(F_MetricsT obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~F_MetricsT() {
    Dispose();
  }

  public virtual void Dispose() {
    if(swigCPtr != IntPtr.Zero && swigCMemOwn) {
      swigCMemOwn = false;
      wwfdkPINVOKE.delete_F_MetricsT(swigCPtr);
    }
    swigCPtr = IntPtr.Zero;
    GC.SuppressFinalize(this);
  }

  public uint len {
    set {
      wwfdkPINVOKE.set_F_MetricsT_len(swigCPtr, value);
    } 
    get {
      return wwfdkPINVOKE.get_F_MetricsT_len(swigCPtr);
    } 
  }

  /// <summary>
  /// Setting null stores a zero address through SWIGTYPE_p_int.getCPtr.
  /// </summary>
  public SWIGTYPE_p_int val {
    set {
      wwfdkPINVOKE.set_F_MetricsT_val(swigCPtr, SWIGTYPE_p_int.getCPtr(value));
    } 
    get {
      IntPtr cPtr = wwfdkPINVOKE.get_F_MetricsT_val(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_int(cPtr, false);
    } 
  }

  public F_MetricsT() : this(wwfdkPINVOKE.new_F_MetricsT(), true) {
  }

}

/// <summary>
/// List of F_PointT elements as a count plus an element pointer.
/// </summary>
internal class F_PointsT : IDisposable {
  private IntPtr swigCPtr;
  protected bool swigCMemOwn;

  internal F_PointsT(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = cPtr;
  }

  internal static IntPtr getCPtr(F_PointsT obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~F_PointsT() {
    Dispose();
  }

  public virtual void Dispose() {
    if(swigCPtr != IntPtr.Zero && swigCMemOwn) {
      swigCMemOwn = false;
      wwfdkPINVOKE.delete_F_PointsT(swigCPtr);
    }
    swigCPtr = IntPtr.Zero;
    GC.SuppressFinalize(this);
  }

  public uint len {
    set {
      wwfdkPINVOKE.set_F_PointsT_len(swigCPtr, value);
    } 
    get {
      return wwfdkPINVOKE.get_F_PointsT_len(swigCPtr);
    } 
  }

  public F_PointT val {
    set {
      wwfdkPINVOKE.set_F_PointsT_val(swigCPtr, F_PointT.getCPtr(value));
    } 
    get {
      IntPtr cPtr = wwfdkPINVOKE.get_F_PointsT_val(swigCPtr);
      // The wrapper covers the element at the returned address.
      return (cPtr == IntPtr.Zero) ? null : new F_PointT(cPtr, false);
    } 
  }

  public F_PointsT() : this(wwfdkPINVOKE.new_F_PointsT(), true) {
  }

}

/// <summary>
/// A point of two signed coordinates, so negative values pass through unchanged.
/// </summary>
internal class F_PointT : IDisposable {
  private IntPtr swigCPtr;
  protected bool swigCMemOwn;

  internal F_PointT(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = cPtr;
  }

  internal static IntPtr getCPtr(F_PointT obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~F_PointT() {
    Dispose();
  }

  public virtual void Dispose() {
    if(swigCPtr != IntPtr.Zero && swigCMemOwn) {
      swigCMemOwn = false;
      wwfdkPINVOKE.delete_F_PointT(swigCPtr);
    }
    swigCPtr = IntPtr.Zero;
    GC.SuppressFinalize(this);
  }

  public int x {
    set {
      wwfdkPINVOKE.set_F_PointT_x(swigCPtr, value);
    } 
    get {
      return wwfdkPINVOKE.get_F_PointT_x(swigCPtr);
    } 
  }

  public int y {
    set {
      wwfdkPINVOKE.set_F_PointT_y(swigCPtr, value);
    } 
    get {
      return wwfdkPINVOKE.get_F_PointT_y(swigCPtr);
    } 
  }

  /// <summary>
  /// Allocates and owns a point. Assigning it to F_PointsT.val makes the list refer to this point's
  /// memory.
  /// </summary>
  public F_PointT() : this(wwfdkPINVOKE.new_F_PointT(), true) {
  }

}

/// <summary>
/// Property identifier that carries both a number and a string name.
/// </summary>
internal class F_PropIdentT : IDisposable {
  private IntPtr swigCPtr;
  protected bool swigCMemOwn;

  internal F_PropIdentT(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = cPtr;
  }

  internal static IntPtr getCPtr(F_PropIdentT obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~F_PropIdentT() {
    Dispose();
  }

  public virtual void Dispose() {
    if(swigCPtr != IntPtr.Zero && swigCMemOwn) {
      swigCMemOwn = false;
      wwfdkPINVOKE.delete_F_PropIdentT(swigCPtr);
    }
    swigCPtr = IntPtr.Zero;
    GC.SuppressFinalize(this);
  }

  public int num {
    set {
      wwfdkPINVOKE.set_F_PropIdentT_num(swigCPtr, value);
    } 
    get {
      return wwfdkPINVOKE.get_F_PropIdentT_num(swigCPtr);
    } 
  }

  /// <summary>
  /// The string is marshalled across the native boundary on every get and set, so repeated reads
  /// produce separate managed strings.
  /// </summary>
  public string name {
    set {
      wwfdkPINVOKE.set_F_PropIdentT_name(swigCPtr, value);
    } 
    get {
      return wwfdkPINVOKE.get_F_PropIdentT_name(swigCPtr);
    } 
  }

  public F_PropIdentT() : this(wwfdkPINVOKE.new_F_PropIdentT(), true) {
  }

}

/// <summary>
/// List of property values with helpers that look up or set an entry by property number, instead of
/// walking val.
/// </summary>
internal class F_PropValsT : IDisposable {
  private IntPtr swigCPtr;
  protected bool swigCMemOwn;

  internal F_PropValsT(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = cPtr;
  }

  internal static IntPtr getCPtr(F_PropValsT obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~F_PropValsT() {
    Dispose();
  }

  public virtual void Dispose() {
    if(swigCPtr != IntPtr.Zero && swigCMemOwn) {
      swigCMemOwn = false;
      wwfdkPINVOKE.delete_F_PropValsT(swigCPtr);
    }
    swigCPtr = IntPtr.Zero;
    GC.SuppressFinalize(this);
  }

  public uint len {
    set {
      wwfdkPINVOKE.set_F_PropValsT_len(swigCPtr, value);
    } 
    get {
      return wwfdkPINVOKE.get_F_PropValsT_len(swigCPtr);
    } 
  }

  /// <summary>
  /// Element pointer typed as an opaque pointer wrapper, not F_PropValT, so entries cannot be read
  /// through it directly; GetProperty and SetProperty are the managed route.
  /// </summary>
  public SWIGTYPE_p_F_PropValT val {
    set {
      wwfdkPINVOKE.set_F_PropValsT_val(swigCPtr, SWIGTYPE_p_F_PropValT.getCPtr(value));
    } 
    get {
      IntPtr cPtr = wwfdkPINVOKE.get_F_PropValsT_val(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_F_PropValT(cPtr, false);
    } 
  }

  /// <summary>
  /// The native helper finds the entry for the given property number and returns its integer value;
  /// what it returns when no entry matches is decided on the native side.
  /// </summary>
  public int GetProperty(int property) {
    return wwfdkPINVOKE.F_PropValsT_GetProperty(swigCPtr, property);
  }

  /// <summary>
  /// Passes the property number and integer value to the native helper, which updates the list in
  /// place.
  /// </summary>
  public void SetProperty(int property, int value) {
    wwfdkPINVOKE.F_PropValsT_SetProperty(swigCPtr, property, value);
  }

  /// <summary>
  /// Same as SetProperty, but for a string value that is marshalled to native code on the call.
  /// </summary>
  public void SetStringProperty(int property, string value) {
    wwfdkPINVOKE.F_PropValsT_SetStringProperty(swigCPtr, property, value);
  }

  public F_PropValsT() : this(wwfdkPINVOKE.new_F_PropValsT(), true) {
  }

}

/// <summary>
/// Pairs a property identifier with a typed value; both members are structures reached by address.
/// </summary>
internal class F_PropValT : IDisposable {
  private IntPtr swigCPtr;
  protected bool swigCMemOwn;

  internal F_PropValT(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = cPtr;
  }

  internal static IntPtr getCPtr(F_PropValT obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~F_PropValT() {
    Dispose();
  }

  public virtual void Dispose() {
    if(swigCPtr != IntPtr.Zero && swigCMemOwn) {
      swigCMemOwn = false;
      wwfdkPINVOKE.delete_F_PropValT(swigCPtr);
    }
    swigCPtr = IntPtr.Zero;
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// The setter passes the address of the given wrapper. The getter builds a new non-owning wrapper
  /// on each read, so two reads give distinct objects for one address.
  /// </summary>
  public F_PropIdentT propIdent {
    set {
      wwfdkPINVOKE.set_F_PropValT_propIdent(swigCPtr, F_PropIdentT.getCPtr(value));
    } 
    get {
      IntPtr cPtr = wwfdkPINVOKE.get_F_PropValT_propIdent(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new F_PropIdentT(cPtr, false);
    } 
  }

  /// <summary>
  /// Setting null stores a zero address, and a later get then returns null.
  /// </summary>
  public F_TypedValT propVal {
    set {
      wwfdkPINVOKE.set_F_PropValT_propVal(swigCPtr, F_TypedValT.getCPtr(value));
    } 
    get {
      IntPtr cPtr = wwfdkPINVOKE.get_F_PropValT_propVal(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new F_TypedValT(cPtr, false);
    } 
  }

  public F_PropValT() : this(wwfdkPINVOKE.new_F_PropValT(), true) {
  }

}

/// <summary>
/// Rectangle held as four signed fields: position x, y and size w, h.
/// </summary>
internal class F_RectT : IDisposable {
  private IntPtr swigCPtr;
  protected bool swigCMemOwn;

  internal F_RectT(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = cPtr;
  }

  internal static IntPtr getCPtr(F_RectT obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~F_RectT() {
    Dispose();
  }

  public virtual void Dispose() {
    if(swigCPtr != IntPtr.Zero && swigCMemOwn) {
      swigCMemOwn = false;
      wwfdkPINVOKE.delete_F_RectT(swigCPtr);
    }
    swigCPtr = IntPtr.Zero;
    GC.SuppressFinalize(this);
  }

  public int x {
    set {
      wwfdkPINVOKE.set_F_RectT_x(swigCPtr, value);
    } 
    get {
      return wwfdkPINVOKE.get_F_RectT_x(swigCPtr);
    } 
  }

  public int y {
    set {
      wwfdkPINVOKE.set_F_RectT_y(swigCPtr, value);
    } 
    get {
      return wwfdkPINVOKE.get_F_RectT_y(swigCPtr);
    } 
  }

  /// <summary>
  /// Stored and returned as given; nothing here checks for a negative width or height.
  /// </summary>
  public int w {
    set {
      wwfdkPINVOKE.set_F_RectT_w(swigCPtr, value);
    } 
    get {
      return wwfdkPINVOKE.get_F_RectT_w(swigCPtr);
    } 
  }

  public int h {
    set {
      wwfdkPINVOKE.set_F_RectT_h(swigCPtr, value);
    } 
    get {
      return wwfdkPINVOKE.get_F_RectT_h(swigCPtr);
    } 
  }

  public F_RectT() : this(wwfdkPINVOKE.new_F_RectT(), true) {
  }

}

/// <summary>
/// List of strings held as a count and a pointer to byte pointers.
/// </summary>
internal class F_StringsT : IDisposable {
  private IntPtr swigCPtr;
  protected bool swigCMemOwn;

  internal F_StringsT(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = cPtr;
  }

  internal static IntPtr getCPtr(F_StringsT obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~F_StringsT() {
    Dispose();
  }

  public virtual void Dispose() {
    if(swigCPtr != IntPtr.Zero && swigCMemOwn) {
      swigCMemOwn = false;
      wwfdkPINVOKE.delete_F_StringsT(swigCPtr);
    }
    swigCPtr = IntPtr.Zero;
    GC.SuppressFinalize(this);
  }

  public uint len {
    set {
      wwfdkPINVOKE.set_F_StringsT_len(swigCPtr, value);
    } 
    get {
      return wwfdkPINVOKE.get_F_StringsT_len(swigCPtr);
    } 
  }

  /// <summary>
  /// The opaque double-pointer wrapper exposes no strings; the texts stay on the native side.
  /// </summary>
  public SWIGTYPE_p_p_unsigned_char val {
    set {
      wwfdkPINVOKE.set_F_StringsT_val(swigCPtr, SWIGTYPE_p_p_unsigned_char.getCPtr(value));
    } 
    get {
      IntPtr cPtr = wwfdkPINVOKE.get_F_StringsT_val(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_p_unsigned_char(cPtr, false);
    } 
  }

  public F_StringsT() : this(wwfdkPINVOKE.new_F_StringsT(), true) {
  }

}

/// <summary>
/// List of tab stops as a count plus an F_TabT element pointer.
/// </summary>
internal class F_TabsT : IDisposable {
  private IntPtr swigCPtr;
  protected bool swigCMemOwn;

  internal F_TabsT(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = cPtr;
  }

  internal static IntPtr getCPtr(F_TabsT obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~F_TabsT() {
    Dispose();
  }

  public virtual void Dispose() {
    if(swigCPtr != IntPtr.Zero && swigCMemOwn) {
      swigCMemOwn = false;
      wwfdkPINVOKE.delete_F_TabsT(swigCPtr);
    }
    swigCPtr = IntPtr.Zero;
    GC.SuppressFinalize(this);
  }

  public uint len {
    set {
      wwfdkPINVOKE.set_F_TabsT_len(swigCPtr, value);
    } 
    get {
      return wwfdkPINVOKE.get_F_TabsT_len(swigCPtr);
    } 
  }

  public F_TabT val {
    set {
      wwfdkPINVOKE.set_F_TabsT_val(swigCPtr, F_TabT.getCPtr(value));
    } 
    get {
      IntPtr cPtr = wwfdkPINVOKE.get_F_TabsT_val(swigCPtr);
      // The returned tab wrapper is non-owning, so it stays valid only while the list's storage
      // does.
      return (cPtr == IntPtr.Zero) ? null : new F_TabT(cPtr, false);
    } 
  }

  public F_TabsT() : this(wwfdkPINVOKE.new_F_TabsT(), true) {
  }

}

/// <summary>
/// Tab stop with a signed position, two single-byte fields and a leader string.
/// </summary>
internal class F_TabT : IDisposable {
  private IntPtr swigCPtr;
  protected bool swigCMemOwn;

  internal F_TabT(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = cPtr;
  }

  internal static IntPtr getCPtr(F_TabT obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~F_TabT() {
    Dispose();
  }

  public virtual void Dispose() {
    if(swigCPtr != IntPtr.Zero && swigCMemOwn) {
      swigCMemOwn = false;
      wwfdkPINVOKE.delete_F_TabT(swigCPtr);
    }
    swigCPtr = IntPtr.Zero;
    GC.SuppressFinalize(this);
  }

  public int x {
    set {
      wwfdkPINVOKE.set_F_TabT_x(swigCPtr, value);
    } 
    get {
      return wwfdkPINVOKE.get_F_TabT_x(swigCPtr);
    } 
  }

  /// <summary>
  /// A single byte, so values range from 0 to 255.
  /// </summary>
  public byte type {
    set {
      wwfdkPINVOKE.set_F_TabT_type(swigCPtr, value);
    } 
    get {
      return wwfdkPINVOKE.get_F_TabT_type(swigCPtr);
    } 
  }

  public string leader {
    set {
      wwfdkPINVOKE.set_F_TabT_leader(swigCPtr, value);
    } 
    get {
      return wwfdkPINVOKE.get_F_TabT_leader(swigCPtr);
    } 
  }

  /// <summary>
  /// Named SWIG_decimal because decimal is a C# keyword; it still reads and writes the native field
  /// decimal.
  /// </summary>
  public byte SWIG_decimal {
    set {
      wwfdkPINVOKE.set_F_TabT_decimal(swigCPtr, value);
    } 
    get {
      return wwfdkPINVOKE.get_F_TabT_decimal(swigCPtr);
    } 
  }

  public F_TabT() : this(wwfdkPINVOKE.new_F_TabT(), true) {
  }

}

/// <summary>
/// List of text items that adds indexed access through GetTextItem alongside val.
/// </summary>
internal class F_TextItemsT : IDisposable {
  private IntPtr swigCPtr;
  protected bool swigCMemOwn;

  internal F_TextItemsT(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = cPtr;
  }

  internal static IntPtr getCPtr(F_TextItemsT obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~F_TextItemsT() {
    Dispose();
  }

  public virtual void Dispose() {
    if(swigCPtr != IntPtr.Zero && swigCMemOwn) {
      swigCMemOwn = false;
      wwfdkPINVOKE.delete_F_TextItemsT(swigCPtr);
    }
    swigCPtr = IntPtr.Zero;
    GC.SuppressFinalize(this);
  }

  public uint len {
    set {
      wwfdkPINVOKE.set_F_TextItemsT_len(swigCPtr, value);
    } 
    get {
      return wwfdkPINVOKE.get_F_TextItemsT_len(swigCPtr);
    } 
  }

  public F_TextItemT val {
    set {
      wwfdkPINVOKE.set_F_TextItemsT_val(swigCPtr, F_TextItemT.getCPtr(value));
    } 
    get {
      IntPtr cPtr = wwfdkPINVOKE.get_F_TextItemsT_val(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new F_TextItemT(cPtr, false);
    } 
  }

  /// <summary>
  /// The index is passed to the native helper unchecked. Unlike val, there is no zero test, so a
  /// wrapper is returned even for a zero address; it is non-owning.
  /// </summary>
  public F_TextItemT GetTextItem(int index) {
    return new F_TextItemT(wwfdkPINVOKE.F_TextItemsT_GetTextItem(swigCPtr, index), false);
  }

  public F_TextItemsT() : this(wwfdkPINVOKE.new_F_TextItemsT(), true) {
  }

}

/// <summary>
/// One text item: a signed offset, a signed dataType code and a nested payload u.
/// </summary>
internal class F_TextItemT : IDisposable {
  private IntPtr swigCPtr;
  protected bool swigCMemOwn;

  internal F_TextItemT(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = cPtr;
  }

  internal static IntPtr getCPtr(F_TextItemT obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~F_TextItemT() {
    Dispose();
  }

  public virtual void Dispose() {
    if(swigCPtr != IntPtr.Zero && swigCMemOwn) {
      swigCMemOwn = false;
      wwfdkPINVOKE.delete_F_TextItemT(swigCPtr);
    }
    swigCPtr = IntPtr.Zero;
    GC.SuppressFinalize(this);
  }

  public int offset {
    set {
      wwfdkPINVOKE.set_F_TextItemT_offset(swigCPtr, value);
    } 
    get {
      return wwfdkPINVOKE.get_F_TextItemT_offset(swigCPtr);
    } 
  }

  /// <summary>
  /// Stored as a plain int; nothing in this class maps the code to a meaning.
  /// </summary>
  public int dataType {
    set {
      wwfdkPINVOKE.set_F_TextItemT_dataType(swigCPtr, value);
    } 
    get {
      return wwfdkPINVOKE.get_F_TextItemT_dataType(swigCPtr);
    } 
  }

  /// <summary>
  /// Read-only: the payload lives inside the item, so changes go through the returned wrapper's
  /// sdata and idata, which update the item in place.
  /// </summary>
  public F_TextItemT_u u {
    get {
      IntPtr cPtr = wwfdkPINVOKE.get_F_TextItemT_u(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new F_TextItemT_u(cPtr, false);
    } 
  }

  public F_TextItemT() : this(wwfdkPINVOKE.new_F_TextItemT(), true) {
  }

}

/// <summary>
/// Payload with a string and an integer member. Both are reached through the same native address,
/// and this class does not say which member holds meaningful data.
/// </summary>
internal class F_TextItemT_u : IDisposable {
  private IntPtr swigCPtr;
  protected bool swigCMemOwn;

  internal F_TextItemT_u(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = cPtr;
  }

  internal static IntPtr getCPtr(F_TextItemT_u obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~F_TextItemT_u() {
    Dispose();
  }

  public virtual void Dispose() {
    if(swigCPtr != IntPtr.Zero && swigCMemOwn) {
      swigCMemOwn = false;
      wwfdkPINVOKE.delete_F_TextItemT_u(swigCPtr);
    }
    swigCPtr = IntPtr.Zero;
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// The string is marshalled on each access. Setting it calls the native setter, and ownership of
  /// the native copy is decided there.
  /// </summary>
  public string sdata {
    set {
      wwfdkPINVOKE.set_F_TextItemT_u_sdata(swigCPtr, value);
    } 
    get {
      return wwfdkPINVOKE.get_F_TextItemT_u_sdata(swigCPtr);
    } 
  }

  public int idata {
    set {
      wwfdkPINVOKE.set_F_TextItemT_u_idata(swigCPtr, value);
    } 
    get {
      return wwfdkPINVOKE.get_F_TextItemT_u_idata(swigCPtr);
    } 
  }

  public F_TextItemT_u() : this(wwfdkPINVOKE.new_F_TextItemT_u(), true) {
  }

}

/// <summary>
/// A text position given by an unsigned object id and a signed offset within that object.
/// </summary>
internal class F_TextLocT : IDisposable {
  private IntPtr swigCPtr;
  protected bool swigCMemOwn;

  internal F_TextLocT(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = cPtr;
  }

  internal static IntPtr getCPtr(F_TextLocT obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~F_TextLocT() {
    Dispose();
  }

  public virtual void Dispose() {
    if(swigCPtr != IntPtr.Zero && swigCMemOwn) {
      swigCMemOwn = false;
      wwfdkPINVOKE.delete_F_TextLocT(swigCPtr);
    }
    swigCPtr = IntPtr.Zero;
    GC.SuppressFinalize(this);
  }

  public uint objId {
    set {
      wwfdkPINVOKE.set_F_TextLocT_objId(swigCPtr, value);
    } 
    get {
      return wwfdkPINVOKE.get_F_TextLocT_objId(swigCPtr);
    } 
  }

  public int offset {
    set {
      wwfdkPINVOKE.set_F_TextLocT_offset(swigCPtr, value);
    } 
    get {
      return wwfdkPINVOKE.get_F_TextLocT_offset(swigCPtr);
    } 
  }

  public F_TextLocT() : this(wwfdkPINVOKE.new_F_TextLocT(), true) {
  }

}

/// <summary>
/// A text range held as begin and end locations.
/// </summary>
internal class F_TextRangeT : IDisposable {
  private IntPtr swigCPtr;
  protected bool swigCMemOwn;

  internal F_TextRangeT(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = cPtr;
  }

  internal static IntPtr getCPtr(F_TextRangeT obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~F_TextRangeT() {
    Dispose();
  }

  public virtual void Dispose() {
    if(swigCPtr != IntPtr.Zero && swigCMemOwn) {
      swigCMemOwn = false;
      wwfdkPINVOKE.delete_F_TextRangeT(swigCPtr);
    }
    swigCPtr = IntPtr.Zero;
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Beg and end are separate native structures. The getters return non-owning views that write
  /// straight into the range, while the setters pass the address of the wrapper supplied.
  /// </summary>
  public F_TextLocT beg {
    set {
      wwfdkPINVOKE.set_F_TextRangeT_beg(swigCPtr, F_TextLocT.getCPtr(value));
    } 
    get {
      IntPtr cPtr = wwfdkPINVOKE.get_F_TextRangeT_beg(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new F_TextLocT(cPtr, false);
    } 
  }

  public F_TextLocT end {
    set {
      wwfdkPINVOKE.set_F_TextRangeT_end(swigCPtr, F_TextLocT.getCPtr(value));
    } 
    get {
      IntPtr cPtr = wwfdkPINVOKE.get_F_TextRangeT_end(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new F_TextLocT(cPtr, false);
    } 
  }

  public F_TextRangeT() : this(wwfdkPINVOKE.new_F_TextRangeT(), true) {
  }

}

/// <summary>
/// A value tagged with an integer type code valType, plus the value structure u.
/// </summary>
internal class F_TypedValT : IDisposable {
  private IntPtr swigCPtr;
  protected bool swigCMemOwn;

  internal F_TypedValT(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = cPtr;
  }

  internal static IntPtr getCPtr(F_TypedValT obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~F_TypedValT() {
    Dispose();
  }

  public virtual void Dispose() {
    if(swigCPtr != IntPtr.Zero && swigCMemOwn) {
      swigCMemOwn = false;
      wwfdkPINVOKE.delete_F_TypedValT(swigCPtr);
    }
    swigCPtr = IntPtr.Zero;
    GC.SuppressFinalize(this);
  }

  public int valType {
    set {
      wwfdkPINVOKE.set_F_TypedValT_valType(swigCPtr, value);
    } 
    get {
      return wwfdkPINVOKE.get_F_TypedValT_valType(swigCPtr);
    } 
  }

  /// <summary>
  /// Unlike F_TextItemT.u, this member has a setter, which passes the address of an F_ValT wrapper;
  /// a null value passes zero.
  /// </summary>
  public F_ValT u {
    set {
      wwfdkPINVOKE.set_F_TypedValT_u(swigCPtr, F_ValT.getCPtr(value));
    } 
    get {
      IntPtr cPtr = wwfdkPINVOKE.get_F_TypedValT_u(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new F_ValT(cPtr, false);
    } 
  }

  public F_TypedValT() : this(wwfdkPINVOKE.new_F_TypedValT(), true) {
  }

}

/// <summary>
/// Byte list with a count and a value exposed as a managed string.
/// </summary>
internal class F_UBytesT : IDisposable {
  private IntPtr swigCPtr;
  protected bool swigCMemOwn;

  internal F_UBytesT(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = cPtr;
  }

  internal static IntPtr getCPtr(F_UBytesT obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~F_UBytesT() {
    Dispose();
  }

  public virtual void Dispose() {
    if(swigCPtr != IntPtr.Zero && swigCMemOwn) {
      swigCMemOwn = false;
      wwfdkPINVOKE.delete_F_UBytesT(swigCPtr);
    }
    swigCPtr = IntPtr.Zero;
    GC.SuppressFinalize(this);
  }

  public uint len {
    set {
      wwfdkPINVOKE.set_F_UBytesT_len(swigCPtr, value);
    } 
    get {
      return wwfdkPINVOKE.get_F_UBytesT_len(swigCPtr);
    } 
  }

  /// <summary>
  /// Exposed as a string, so the bytes are marshalled as text on each access, and len is kept as a
  /// separate field.
  /// </summary>
  public string val {
    set {
      wwfdkPINVOKE.set_F_UBytesT_val(swigCPtr, value);
    } 
    get {
      return wwfdkPINVOKE.get_F_UBytesT_val(swigCPtr);
    } 
  }

  public F_UBytesT() : this(wwfdkPINVOKE.new_F_UBytesT(), true) {
  }

}

}
