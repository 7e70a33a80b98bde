// Stand-in for the DirectShowLib package, which no registry here serves: only the DsDevice and
// FilterCategory members that JCam2 calls. It lists the machine's video input devices by name
// through WMI (Win32_PnPEntity entries of the Camera or Image class), so it works on Windows only.
using System;
using System.Collections.Generic;
using System.Management;

namespace DirectShowLib
{
    public static class FilterCategory
    {
        public static readonly Guid VideoInputDevice = new Guid("860BB310-5D01-11D0-BD3B-00A0C911CE86");
    }

    public class DsDevice
    {
        public string Name { get; private set; }

        /// <summary>
        /// Lists the video input devices; FilterCategory.VideoInputDevice is the only category JCam2 asks for.
        /// </summary>
        public static DsDevice[] GetDevicesOfCat(Guid filterCategory)
        {
            List<DsDevice> devices = new List<DsDevice>();
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(
                "SELECT Name FROM Win32_PnPEntity WHERE PNPClass = 'Camera' OR PNPClass = 'Image'"))
            {
                foreach (ManagementBaseObject device in searcher.Get())
                {
                    devices.Add(new DsDevice { Name = (string)device["Name"] });
                }
            }
            return devices.ToArray();
        }
    }
}
