// Stand-in for HidLibrary's HidDevices: lists the attached HID devices through HidSharp.
using System.Collections.Generic;
using System.Linq;

namespace HidLibrary
{
    public class HidDevice
    {
        public HidDevice(HidSharp.HidDevice device)
        {
            DevicePath = device.DevicePath;
        }

        public string DevicePath { get; private set; }
    }

    public class HidDevices
    {
        /// <summary>
        /// The attached devices of the vendor, limited to the given products when any are given.
        /// </summary>
        public static IEnumerable<HidDevice> Enumerate(int vendorId, params int[] productIds)
        {
            return HidSharp.DeviceList.Local.GetHidDevices()
                .Where(d => d.VendorID == vendorId && (productIds.Length == 0 || productIds.Contains(d.ProductID)))
                .Select(d => new HidDevice(d)).ToList();
        }
    }
}
