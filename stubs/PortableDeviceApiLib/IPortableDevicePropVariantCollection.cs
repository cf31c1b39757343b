// Stand-in for the Windows Portable Devices interop assembly: IPortableDevicePropVariantCollection with
// the members RemoteAssistant calls.
namespace PortableDeviceApiLib
{
    public interface IPortableDevicePropVariantCollection
    {
        void GetCount(ref uint pcElems);
        void GetAt(uint dwIndex, ref tag_inner_PROPVARIANT pValue);
        void Add(ref tag_inner_PROPVARIANT pValue);
    }
}
