// Stand-in for the Windows Portable Devices interop assembly: the device manager. It lists the devices
// attached to the stand-in (StandInDevice.Attach), none unless a test or a run attaches one.
namespace PortableDeviceApiLib
{
    public class PortableDeviceManager
    {
        // As on Windows: with no array the count of devices is returned; with an array, up to its
        // count of device IDs are filled in and the count says how many.
        public void GetDevices(string[] pPnPDeviceIDs, ref uint pcPnPDeviceIDs)
        {
            string[] ids = StandInDevice.AttachedIDs();
            if (pPnPDeviceIDs == null)
            {
                pcPnPDeviceIDs = (uint)ids.Length;
                return;
            }
            uint n = 0;
            for (; n < ids.Length && n < pcPnPDeviceIDs && n < pPnPDeviceIDs.Length; n++)
            {
                pPnPDeviceIDs[n] = ids[n];
            }
            pcPnPDeviceIDs = n;
        }
    }
}
