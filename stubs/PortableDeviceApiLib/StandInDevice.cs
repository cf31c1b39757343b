// Stand-in only (there is no such type in the Windows interop assembly): a device attached to the
// stand-in by a test or a run. It holds no camera: it answers each MTP operation from its own state, the
// device information, status array, property values, live view frame and objects given to it, and keeps
// every operation it received. An operation given a response in Responses is answered with that code and
// not carried out.
using System;
using System.Collections.Generic;

namespace PortableDeviceApiLib
{
    public class StandInObject
    {
        public byte[] Info { get; set; }
        public byte[] Data { get; set; }
        public byte[] SubImage { get; set; }
        public byte[] MainImage { get; set; }
    }

    public class StandInOperation
    {
        public ushort OpCode { get; internal set; }
        public uint[] Params { get; internal set; }
    }

    public class StandInDevice
    {
        // Standard operations and the vendor operations that read the device's own state.
        private const ushort GetDeviceInfo = 0x1001;
        private const ushort OpenSession = 0x1002;
        private const ushort CloseSession = 0x1003;
        private const ushort GetDevicePropDesc = 0x1014;
        private const ushort GetDevicePropValue = 0x1015;
        private const ushort SetDevicePropValue = 0x1016;
        private const ushort GetLiveViewFrameData = 0x9006;
        private const ushort GetVelravoSubImage = 0x9007;
        private const ushort GetVelravoMainImage = 0x9008;
        private const ushort GetTransferCandidateFileInfo = 0x900B;
        private const ushort GetTranferFileDataBlock = 0x900D;
        private const ushort DeleteTransferCandidate = 0x900E;
        private const ushort GetAllConditions = 0x900F;

        private const ushort Ok = 0x2001;
        private const ushort OperationNotSupported = 0x2005;
        private const ushort SessionNotOpen = 0x2003;
        private const ushort InvalidObjectHandle = 0x2009;
        private const ushort DevicePropNotSupported = 0x200A;
        private const ushort SessionAlreadyOpen = 0x201E;

        private static readonly List<StandInDevice> _attached = new List<StandInDevice>();
        private readonly List<StandInOperation> _operations = new List<StandInOperation>();

        public StandInDevice(string deviceID)
        {
            DeviceID = deviceID;
            Properties = new Dictionary<ushort, byte[]>();
            PropertyDescriptions = new Dictionary<ushort, byte[]>();
            Responses = new Dictionary<ushort, ushort>();
            ResponseParams = new Dictionary<ushort, uint[]>();
            Objects = new Dictionary<uint, StandInObject>();
            Operations = new List<ushort>();
        }

        public string DeviceID { get; private set; }
        public byte[] DeviceInfo { get; set; }
        public uint[] Conditions { get; set; }
        public Dictionary<ushort, byte[]> Properties { get; private set; }
        public Dictionary<ushort, byte[]> PropertyDescriptions { get; private set; }
        public Dictionary<ushort, ushort> Responses { get; private set; }
        public Dictionary<ushort, uint[]> ResponseParams { get; private set; }
        public byte[] LiveViewFrame { get; set; }
        public Dictionary<uint, StandInObject> Objects { get; private set; }
        // The other operations it takes (and only records); any operation not here is not supported.
        public List<ushort> Operations { get; private set; }
        public bool IsSessionOpen { get; private set; }

        public void Attach()
        {
            lock (_attached)
            {
                if (!_attached.Contains(this))
                {
                    _attached.Add(this);
                }
            }
        }

        public void Detach()
        {
            lock (_attached)
            {
                _attached.Remove(this);
            }
        }

        // Every operation received so far, in order.
        public StandInOperation[] ReceivedOperations()
        {
            lock (this)
            {
                return _operations.ToArray();
            }
        }

        internal bool IsAttached
        {
            get { lock (_attached) { return _attached.Contains(this); } }
        }

        internal static StandInDevice Find(string deviceID)
        {
            lock (_attached)
            {
                return _attached.Find(d => d.DeviceID == deviceID);
            }
        }

        internal static string[] AttachedIDs()
        {
            lock (_attached)
            {
                return _attached.ConvertAll(d => d.DeviceID).ToArray();
            }
        }

        internal ushort Execute(ushort opCode, uint[] prms, byte[] dataIn, out byte[] dataOut, out uint[] responseParams)
        {
            lock (this)
            {
                _operations.Add(new StandInOperation { OpCode = opCode, Params = prms });
                dataOut = null;
                ResponseParams.TryGetValue(opCode, out responseParams);
                ushort response;
                if (Responses.TryGetValue(opCode, out response))
                {
                    return response;
                }
                switch (opCode)
                {
                    case GetDeviceInfo:
                        dataOut = DeviceInfo;
                        // A camera always answers GetDeviceInfo; here a device given no DeviceInfo
                        // answers OperationNotSupported.
                        return DeviceInfo != null ? Ok : OperationNotSupported;
                    case OpenSession:
                        if (IsSessionOpen)
                        {
                            return SessionAlreadyOpen;
                        }
                        IsSessionOpen = true;
                        return Ok;
                    case CloseSession:
                        if (!IsSessionOpen)
                        {
                            return SessionNotOpen;
                        }
                        IsSessionOpen = false;
                        return Ok;
                }
                if (!IsSessionOpen)
                {
                    return SessionNotOpen;
                }
                StandInObject obj = null;
                switch (opCode)
                {
                    case GetDevicePropDesc:
                        return Lookup(PropertyDescriptions, prms, out dataOut) ? Ok : DevicePropNotSupported;
                    case GetDevicePropValue:
                        return Lookup(Properties, prms, out dataOut) ? Ok : DevicePropNotSupported;
                    case SetDevicePropValue:
                        if (prms.Length < 1 || !Properties.ContainsKey((ushort)prms[0]))
                        {
                            return DevicePropNotSupported;
                        }
                        Properties[(ushort)prms[0]] = dataIn ?? new byte[0];
                        return Ok;
                    case GetAllConditions:
                        if (Conditions == null)
                        {
                            return OperationNotSupported;
                        }
                        dataOut = new byte[Conditions.Length * 4];
                        Buffer.BlockCopy(Conditions, 0, dataOut, 0, dataOut.Length);
                        return Ok;
                    case GetLiveViewFrameData:
                        dataOut = LiveViewFrame ?? new byte[0];
                        return Ok;
                    case GetTransferCandidateFileInfo:
                    case GetVelravoSubImage:
                    case GetVelravoMainImage:
                    case GetTranferFileDataBlock:
                    case DeleteTransferCandidate:
                        if (prms.Length < 1 || !Objects.TryGetValue(prms[0], out obj))
                        {
                            return InvalidObjectHandle;
                        }
                        break;
                    default:
                        return Operations.Contains(opCode) ? Ok : OperationNotSupported;
                }
                switch (opCode)
                {
                    case GetTransferCandidateFileInfo:
                        dataOut = obj.Info;
                        break;
                    case GetVelravoSubImage:
                        dataOut = obj.SubImage;
                        break;
                    case GetVelravoMainImage:
                        dataOut = obj.MainImage;
                        break;
                    case GetTranferFileDataBlock:
                        // Parameters: handle, offset, number of bytes.
                        byte[] data = obj.Data ?? new byte[0];
                        int offset = (int)Math.Min(prms.Length > 1 ? prms[1] : 0, (uint)data.Length);
                        int count = (int)Math.Min(prms.Length > 2 ? prms[2] : (uint)data.Length, (uint)(data.Length - offset));
                        dataOut = new byte[count];
                        Array.Copy(data, offset, dataOut, 0, count);
                        break;
                    case DeleteTransferCandidate:
                        Objects.Remove(prms[0]);
                        break;
                }
                return Ok;
            }
        }

        private static bool Lookup(Dictionary<ushort, byte[]> table, uint[] prms, out byte[] data)
        {
            data = null;
            return prms.Length > 0 && table.TryGetValue((ushort)prms[0], out data);
        }
    }
}
