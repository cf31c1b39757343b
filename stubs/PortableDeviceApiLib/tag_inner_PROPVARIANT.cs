// Stand-in for the Windows Portable Devices interop assembly: the PROPVARIANT struct as the type library
// names it. Callers only pass it between a values object and a collection, so here it just carries the
// value it was made from.
namespace PortableDeviceApiLib
{
    public struct tag_inner_PROPVARIANT
    {
        internal object Value;
    }
}
