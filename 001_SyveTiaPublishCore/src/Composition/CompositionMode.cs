/*
 * Lists three ways composition can be driven, with fixed values 0 to 2.
 */
namespace SyveTia.Publish.Core.Composition
{
    public enum CompositionMode
    {
        Spec = 0,
        Discovery = 1,
        Hybrid = 2
    }
}
