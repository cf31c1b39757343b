/*
 * Sets up, for each test, a StandInDevice with a fresh device ID, a DeviceInfo dataset built from
 * the arguments, a 144-entry condition array and every MtpOpCode accepted, attaches it, and wraps
 * it in an MtpDevice. Tests set condition entries through the indexer, read what the camera
 * received through Received, and wait for property names the MtpDevice raises through WaitFor. The
 * names are collected under a lock on _notified, and every addition pulses the waiters. Dispose
 * disconnects the device before detaching the camera.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using PortableDeviceApiLib;
using RemoteAssistant;
using RemoteAssistant.MtpDeviceUtility;

namespace RemoteAssistant.Tests
{
    // A camera attached to the stand-in from the test's own input, and the MtpDevice that drives it.
    internal sealed class CameraFixture : IDisposable
    {
        public readonly StandInDevice Camera;
        public readonly MtpDevice Device;
        private readonly List<string> _notified = new List<string>();

        public CameraFixture(uint modelNo = Defines.MODELNO_K_3III, string firmware = "1.40", string maker = Defines.MKR_RIM,
            uint vendor = Defines.PENTAX_VENDOR_ID, ushort[] props = null, ushort[] ops = null)
        {
            Camera = new StandInDevice("usb#" + Guid.NewGuid().ToString("N"));
            Camera.DeviceInfo = DeviceInfo(vendor, maker, modelNo.ToString(), firmware, "1234567", ops ?? new ushort[0], props ?? new ushort[0]);
            // All 144 entries start at zero; tests change single entries through the indexer, and
            // an index past 143 throws.
            Camera.Conditions = new uint[144];
            // The camera takes every operation MTPClient.cs names.
            Camera.Operations.AddRange(typeof(MtpOpCode).GetFields().Select(f => (ushort)f.GetValue(null)));
            Camera.Attach();
            Device = new MtpDevice(Camera.DeviceID);
            // The handler runs on whichever thread raises the event; PulseAll wakes any WaitFor
            // blocked on the list.
            Device.PropertyChanged += (s, e) => { lock (_notified) { _notified.Add(e.PropertyName); Monitor.PulseAll(_notified); } };
        }

        // A camera with the status the test gives it, connected.
        public static CameraFixture Connected(Action<CameraFixture> status = null, ushort[] props = null, ushort[] ops = null)
        {
            // The status delegate runs before Connect, so whatever it sets on the camera is
            // already there when Connect talks to it.
            CameraFixture f = new CameraFixture(props: props, ops: ops);
            if (status != null)
            {
                status(f);
            }
            f.Device.Connect();
            return f;
        }

        public uint this[int conditionIndex]
        {
            set { Camera.Conditions[conditionIndex] = value; }
        }

        public string[] Notified
        {
            get { lock (_notified) { return _notified.ToArray(); } }
        }

        public bool WaitFor(string name, int timeoutMs = 15000)
        {
            DateTime until = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            lock (_notified)
            {
                while (!_notified.Contains(name))
                {
                    // The time left is worked out again after each wake-up, because a pulse for
                    // any other name also ends Monitor.Wait. With the 15000 ms default and an
                    // unrelated pulse at 4000 ms, the next wait is about 11000 ms. On timeout the
                    // list is checked once more.
                    int left = (int)(until - DateTime.UtcNow).TotalMilliseconds;
                    if (left <= 0 || !Monitor.Wait(_notified, left))
                    {
                        return _notified.Contains(name);
                    }
                }
                return true;
            }
        }

        public void ClearNotified()
        {
            lock (_notified) { _notified.Clear(); }
        }

        public StandInOperation[] Received(ushort opCode)
        {
            return Camera.ReceivedOperations().Where(o => o.OpCode == opCode).ToArray();
        }

        public void Dispose()
        {
            // The device is disconnected while the camera is still attached, so anything
            // Disconnect sends still reaches it.
            Device.Disconnect();
            Camera.Detach();
        }

        // The MTP DeviceInfo dataset.
        public static byte[] DeviceInfo(uint vendor, string maker, string model, string version, string serial, ushort[] ops, ushort[] props)
        {
            // Field order follows the PTP DeviceInfo dataset: standard version 100 (1.00), vendor
            // extension ID and version, an empty extension description and functional mode 0. Then
            // come the operations, events (none), properties, capture formats (none) and image
            // formats (none), followed by manufacturer, model, device version and serial number.
            List<byte> d = new List<byte>();
            d.AddRange(BitConverter.GetBytes((ushort)100));
            d.AddRange(BitConverter.GetBytes(vendor));
            d.AddRange(BitConverter.GetBytes((ushort)100));
            Str(d, "");
            d.AddRange(BitConverter.GetBytes((ushort)0));
            Array16(d, ops);
            Array16(d, new ushort[0]);
            Array16(d, props);
            Array16(d, new ushort[0]);
            Array16(d, new ushort[0]);
            Str(d, maker);
            Str(d, model);
            Str(d, version);
            Str(d, serial);
            return d.ToArray();
        }

        // The MTP ObjectInfo dataset.
        public static byte[] ObjectInfo(string fileName, uint size)
        {
            // Field order follows the PTP ObjectInfo dataset: storage ID, object format 0x3801
            // whatever the name, protection status, size, thumbnail format, then seven zero 32-bit
            // fields from thumbnail size to parent object. After those come association type and
            // description, sequence number, file name, two fixed date strings and empty keywords.
            List<byte> d = new List<byte>();
            d.AddRange(BitConverter.GetBytes(0x00010001u));
            d.AddRange(BitConverter.GetBytes((ushort)0x3801));
            d.AddRange(BitConverter.GetBytes((ushort)0));
            d.AddRange(BitConverter.GetBytes(size));
            d.AddRange(BitConverter.GetBytes((ushort)0));
            for (int i = 0; i < 7; i++) d.AddRange(BitConverter.GetBytes(0u));
            d.AddRange(BitConverter.GetBytes((ushort)0));
            d.AddRange(BitConverter.GetBytes(0u));
            d.AddRange(BitConverter.GetBytes(0u));
            Str(d, fileName);
            Str(d, "20261214T101500");
            Str(d, "20261214T101500");
            Str(d, "");
            return d.ToArray();
        }

        private static void Str(List<byte> d, string s)
        {
            // A PTP string is one count byte of UTF-16 characters, terminator included, then the
            // characters; the empty string is a single zero byte. For "1.40" that is 5, then 10
            // bytes.
            if (s.Length == 0)
            {
                d.Add(0);
                return;
            }
            d.Add((byte)(s.Length + 1));
            d.AddRange(Encoding.Unicode.GetBytes(s + "\0"));
        }

        private static void Array16(List<byte> d, ushort[] values)
        {
            // A 32-bit element count, then each 16-bit value; BitConverter uses the host's byte
            // order, little-endian on usual hosts as MTP needs.
            d.AddRange(BitConverter.GetBytes((uint)values.Length));
            foreach (ushort v in values) d.AddRange(BitConverter.GetBytes(v));
        }
    }
}
