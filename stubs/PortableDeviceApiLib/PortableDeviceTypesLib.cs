// Stand-in for the Windows Portable Devices types interop assembly (PortableDeviceTypesLib, imported on
// Windows from the system's PortableDeviceTypes type library): the values object and the PROPVARIANT
// collection that callers create to build commands. On Windows they are cast to the PortableDeviceApiLib
// interfaces through COM; here they implement those interfaces. Plain stores, no device behind them.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using PortableDeviceApiLib;

namespace PortableDeviceTypesLib
{
    public class PortableDeviceValuesClass : IPortableDeviceValues
    {
        private readonly Dictionary<_tagpropertykey, object> _values = new Dictionary<_tagpropertykey, object>();

        internal object this[_tagpropertykey key]
        {
            get { object v; return _values.TryGetValue(key, out v) ? v : null; }
            set { _values[key] = value; }
        }

        private T Get<T>(_tagpropertykey key)
        {
            object v;
            if (!_values.TryGetValue(key, out v))
            {
                throw new COMException("Element not found.", unchecked((int)0x80070490));
            }
            if (!(v is T))
            {
                throw new COMException("Type mismatch.", unchecked((int)0x80020005));
            }
            return (T)v;
        }

        public void SetValue(ref _tagpropertykey key, ref tag_inner_PROPVARIANT pValue) { _values[key] = pValue.Value; }
        public void GetValue(ref _tagpropertykey key, out tag_inner_PROPVARIANT pValue) { pValue = new tag_inner_PROPVARIANT { Value = Get<object>(key) }; }
        public void SetStringValue(ref _tagpropertykey key, string Value) { _values[key] = Value; }
        public void GetStringValue(ref _tagpropertykey key, out string pValue) { pValue = Get<string>(key); }
        public void SetUnsignedIntegerValue(ref _tagpropertykey key, uint Value) { _values[key] = Value; }
        public void GetUnsignedIntegerValue(ref _tagpropertykey key, out uint pValue) { pValue = Get<uint>(key); }
        public void SetUnsignedLargeIntegerValue(ref _tagpropertykey key, ulong Value) { _values[key] = Value; }
        public void GetUnsignedLargeIntegerValue(ref _tagpropertykey key, out ulong pValue) { pValue = Get<ulong>(key); }
        public void GetErrorValue(ref _tagpropertykey key, out int pValue) { pValue = Get<int>(key); }
        public void SetGuidValue(ref _tagpropertykey key, ref Guid Value) { _values[key] = Value; }

        public unsafe void SetBufferValue(ref _tagpropertykey key, ref byte pValue, uint cbValue)
        {
            byte[] data = new byte[cbValue];
            fixed (byte* p = &pValue)
            {
                Marshal.Copy((IntPtr)p, data, 0, (int)cbValue);
            }
            _values[key] = data;
        }

        // As on Windows, the buffer is handed over in task memory whose address is written to ppValue;
        // the caller frees it.
        public void GetBufferValue(ref _tagpropertykey key, IntPtr ppValue, out uint pcbValue)
        {
            byte[] data = Get<byte[]>(key);
            IntPtr mem = Marshal.AllocCoTaskMem(Math.Max(data.Length, 1));
            Marshal.Copy(data, 0, mem, data.Length);
            Marshal.WriteIntPtr(ppValue, mem);
            pcbValue = (uint)data.Length;
        }

        public void SetIPortableDevicePropVariantCollectionValue(ref _tagpropertykey key, IPortableDevicePropVariantCollection pValue) { _values[key] = pValue; }
        public void GetIPortableDevicePropVariantCollectionValue(ref _tagpropertykey key, out IPortableDevicePropVariantCollection ppValue) { ppValue = Get<IPortableDevicePropVariantCollection>(key); }
    }

    public class PortableDevicePropVariantCollectionClass : IPortableDevicePropVariantCollection
    {
        private readonly List<object> _items = new List<object>();

        public void GetCount(ref uint pcElems) { pcElems = (uint)_items.Count; }

        public void GetAt(uint dwIndex, ref tag_inner_PROPVARIANT pValue)
        {
            if (dwIndex >= _items.Count)
            {
                throw new COMException("Invalid index.", unchecked((int)0x80070057));
            }
            pValue = new tag_inner_PROPVARIANT { Value = _items[(int)dwIndex] };
        }

        public void Add(ref tag_inner_PROPVARIANT pValue) { _items.Add(pValue.Value); }
    }
}
