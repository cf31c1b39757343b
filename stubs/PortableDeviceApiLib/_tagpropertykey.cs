// Stand-in for the Windows Portable Devices interop assembly: the property key (PROPERTYKEY) struct,
// a format GUID and a property id, as the type library declares it.
using System;

namespace PortableDeviceApiLib
{
    public struct _tagpropertykey
    {
        public Guid fmtid;
        public uint pid;
    }
}
