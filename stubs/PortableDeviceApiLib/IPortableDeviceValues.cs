// Stand-in for the Windows Portable Devices interop assembly: IPortableDeviceValues with the members
// RemoteAssistant calls, with the signatures the imported type library gives them.
using System;

namespace PortableDeviceApiLib
{
    /// <summary>
    /// Declares only part of the Windows IPortableDeviceValues interface, which also has GetCount,
    /// GetAt and value accessors for booleans and floats.
    /// </summary>
    public interface IPortableDeviceValues
    {
        void SetValue(ref _tagpropertykey key, ref tag_inner_PROPVARIANT pValue);
        void GetValue(ref _tagpropertykey key, out tag_inner_PROPVARIANT pValue);
        void SetStringValue(ref _tagpropertykey key, string Value);
        void GetStringValue(ref _tagpropertykey key, out string pValue);
        void SetUnsignedIntegerValue(ref _tagpropertykey key, uint Value);
        void GetUnsignedIntegerValue(ref _tagpropertykey key, out uint pValue);
        void SetUnsignedLargeIntegerValue(ref _tagpropertykey key, ulong Value);
        void GetUnsignedLargeIntegerValue(ref _tagpropertykey key, out ulong pValue);
        void GetErrorValue(ref _tagpropertykey key, out int pValue);
        void SetGuidValue(ref _tagpropertykey key, ref Guid Value);
        void SetBufferValue(ref _tagpropertykey key, ref byte pValue, uint cbValue);
        void GetBufferValue(ref _tagpropertykey key, IntPtr ppValue, out uint pcbValue);
        void SetIPortableDevicePropVariantCollectionValue(ref _tagpropertykey key, IPortableDevicePropVariantCollection pValue);
        void GetIPortableDevicePropVariantCollectionValue(ref _tagpropertykey key, out IPortableDevicePropVariantCollection ppValue);
    }
}
