// Stand-in for the Windows Portable Devices interop assembly: the portable device object. It opens a
// device attached to the stand-in (StandInDevice) and carries the MTP-extension commands to it, as the
// Windows MTP driver does: an operation without data, with data to read (read in parts, then ended) or
// with data to write (written in parts, then ended). The device answers each operation itself.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using PortableDeviceTypesLib;

namespace PortableDeviceApiLib
{
    public class PortableDeviceClass
    {
        private static readonly Guid CommonFmtid = new Guid("F0422A9C-5DC8-4440-B5BD-5DF28835658A");
        private static readonly Guid MtpExtFmtid = new Guid("4D545058-1A2E-4106-A357-771E0819FC56");
        private static readonly _tagpropertykey CommandCategory = Key(CommonFmtid, 1001);
        private static readonly _tagpropertykey CommandId = Key(CommonFmtid, 1002);
        private static readonly _tagpropertykey HResult = Key(CommonFmtid, 1003);
        private static readonly _tagpropertykey OperationCode = Key(MtpExtFmtid, 1001);
        private static readonly _tagpropertykey OperationParams = Key(MtpExtFmtid, 1002);
        private static readonly _tagpropertykey ResponseCode = Key(MtpExtFmtid, 1003);
        private static readonly _tagpropertykey ResponseParams = Key(MtpExtFmtid, 1004);
        private static readonly _tagpropertykey TransferContext = Key(MtpExtFmtid, 1006);
        private static readonly _tagpropertykey TransferTotalDataSize = Key(MtpExtFmtid, 1007);
        private static readonly _tagpropertykey NumBytesToRead = Key(MtpExtFmtid, 1008);
        private static readonly _tagpropertykey NumBytesRead = Key(MtpExtFmtid, 1009);
        private static readonly _tagpropertykey NumBytesToWrite = Key(MtpExtFmtid, 1010);
        private static readonly _tagpropertykey NumBytesWritten = Key(MtpExtFmtid, 1011);
        private static readonly _tagpropertykey TransferData = Key(MtpExtFmtid, 1012);

        private const uint ExecuteWithoutData = 12;
        private const uint ExecuteWithDataToRead = 13;
        private const uint ExecuteWithDataToWrite = 14;
        private const uint ReadData = 15;
        private const uint WriteData = 16;
        private const uint EndDataTransfer = 17;

        private class Transfer
        {
            public ushort OpCode;
            public uint[] Params;
            public byte[] Data;
            public int Position;
            public ushort Response;
            public uint[] ResponseParams;
            public List<byte> Written;
        }

        private StandInDevice _device;
        private readonly Dictionary<string, Transfer> _transfers = new Dictionary<string, Transfer>();

        private static _tagpropertykey Key(Guid fmtid, uint pid)
        {
            return new _tagpropertykey { fmtid = fmtid, pid = pid };
        }

        public void Open(string pszPnPDeviceID, IPortableDeviceValues pClientInfo)
        {
            StandInDevice device = StandInDevice.Find(pszPnPDeviceID);
            if (device == null)
            {
                throw new COMException("The device is not attached.", unchecked((int)0x80070002));
            }
            _device = device;
        }

        public void Close()
        {
            _device = null;
            _transfers.Clear();
        }

        /// <summary>
        /// dwFlags is never read.
        /// </summary>
        public void SendCommand(uint dwFlags, IPortableDeviceValues pParameters, out IPortableDeviceValues ppResults)
        {
            if (_device == null)
            {
                throw new COMException("The device is not open.", unchecked((int)0x80042002));
            }
            if (!_device.IsAttached)
            {
                throw new COMException("The device is no longer attached.", unchecked((int)0x8007001F));
            }
            // Unlike the Windows class, which accepts any IPortableDeviceValues implementation,
            // this cast throws for parameters that are not a PortableDeviceValuesClass.
            PortableDeviceValuesClass p = (PortableDeviceValuesClass)pParameters;
            PortableDeviceValuesClass r = new PortableDeviceValuesClass();
            if (!MtpExtFmtid.Equals(p[CommandCategory]) || !(p[CommandId] is uint))
            {
                throw new COMException("Command not supported.", unchecked((int)0x80004001));
            }
            Transfer t;
            switch ((uint)p[CommandId])
            {
                case ExecuteWithoutData:
                    t = Start(p);
                    t.Response = _device.Execute(t.OpCode, t.Params, null, out t.Data, out t.ResponseParams);
                    SetResponse(r, t);
                    break;
                case ExecuteWithDataToRead:
                    t = Start(p);
                    t.Response = _device.Execute(t.OpCode, t.Params, null, out t.Data, out t.ResponseParams);
                    if (t.Data == null)
                    {
                        t.Data = new byte[0];
                    }
                    r[TransferContext] = NewContext(t);
                    r[TransferTotalDataSize] = (ulong)t.Data.Length;
                    break;
                case ExecuteWithDataToWrite:
                    t = Start(p);
                    t.Written = new List<byte>();
                    r[TransferContext] = NewContext(t);
                    break;
                case ReadData:
                    t = Find(p);
                    int n = Math.Min((int)(uint)p[NumBytesToRead], t.Data.Length - t.Position);
                    byte[] part = new byte[n];
                    Array.Copy(t.Data, t.Position, part, 0, n);
                    t.Position += n;
                    r[NumBytesRead] = (uint)n;
                    r[TransferData] = part;
                    break;
                case WriteData:
                    t = Find(p);
                    byte[] data = (byte[])p[TransferData];
                    int count = Math.Min((int)(uint)p[NumBytesToWrite], data.Length);
                    for (int i = 0; i < count; i++)
                    {
                        t.Written.Add(data[i]);
                    }
                    r[NumBytesWritten] = (uint)count;
                    break;
                case EndDataTransfer:
                    t = Find(p);
                    _transfers.Remove((string)p[TransferContext]);
                    if (t.Written != null)
                    {
                        byte[] unused;
                        t.Response = _device.Execute(t.OpCode, t.Params, t.Written.ToArray(), out unused, out t.ResponseParams);
                    }
                    SetResponse(r, t);
                    break;
                default:
                    throw new COMException("Command not supported.", unchecked((int)0x80004001));
            }
            r[HResult] = 0;
            ppResults = r;
        }

        private static Transfer Start(PortableDeviceValuesClass p)
        {
            Transfer t = new Transfer();
            t.OpCode = (ushort)(uint)p[OperationCode];
            List<uint> prms = new List<uint>();
            IPortableDevicePropVariantCollection c = p[OperationParams] as IPortableDevicePropVariantCollection;
            if (c != null)
            {
                uint count = 0;
                c.GetCount(ref count);
                for (uint i = 0; i < count; i++)
                {
                    tag_inner_PROPVARIANT v = new tag_inner_PROPVARIANT();
                    c.GetAt(i, ref v);
                    prms.Add((uint)v.Value);
                }
            }
            t.Params = prms.ToArray();
            return t;
        }

        private string NewContext(Transfer t)
        {
            string context = Guid.NewGuid().ToString();
            _transfers[context] = t;
            return context;
        }

        private Transfer Find(PortableDeviceValuesClass p)
        {
            Transfer t;
            string context = p[TransferContext] as string;
            if (context == null || !_transfers.TryGetValue(context, out t))
            {
                throw new COMException("Unknown transfer context.", unchecked((int)0x80070057));
            }
            return t;
        }

        private static void SetResponse(PortableDeviceValuesClass r, Transfer t)
        {
            r[ResponseCode] = (uint)t.Response;
            PortableDevicePropVariantCollectionClass c = new PortableDevicePropVariantCollectionClass();
            foreach (uint v in t.ResponseParams ?? new uint[0])
            {
                tag_inner_PROPVARIANT pv = new tag_inner_PROPVARIANT { Value = v };
                c.Add(ref pv);
            }
            r[ResponseParams] = c;
        }
    }
}
