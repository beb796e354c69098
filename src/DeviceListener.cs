/*
 * Turns Windows device-change messages into RaiseDeviceEvent calls for a list of USB IDs. Start
 * registers a window for device-interface notifications. The owner then passes each window message
 * to Process, which reads the VID and PID from the device path and raises the event for the first
 * registered match.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ThresherUltimateCustomerFWU
{
    /// <summary>
    /// Raised when a registered device ID arrives or is removed.
    /// </summary>
    class DeviceListenerEvent : EventArgs
    {
        /// <summary>
        /// Process builds this from the device path, so its VID and PID keep the letter case of the
        /// path, not of the registered entry.
        /// </summary>
        Common.VidPid vidpid;

        public DeviceListenerEvent(Common.VidPid vidpid)
        {
            this.vidpid = vidpid;
        }

        public Common.VidPid GetVidPid()
        {
            return vidpid;
        }

        public bool IsConnected()
        {
            return vidpid.IsConnected();
        }
    }

    /// <summary>
    /// Watches Windows device notifications for the registered device IDs.
    /// </summary>
    class DeviceListener
    {
        const int WM_DEVICECHANGE = 0x0219;
        const int DBT_DEVICEARRIVAL = 0x8000;
        const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
        const int DBT_DEVTYP_DEVICEINTERFACE = 5;
        const int DEVICE_NOTIFY_WINDOW_HANDLE = 0;
        const int DEVICE_NOTIFY_ALL_INTERFACE_CLASSES = 4;
        /// <summary>
        /// dbcc_size, dbcc_devicetype, dbcc_reserved and dbcc_classguid come before dbcc_name.
        /// </summary>
        const int DBCC_NAME_OFFSET = 28;

        [DllImport("user32.dll", SetLastError = true)]
        static extern IntPtr RegisterDeviceNotification(IntPtr hRecipient, IntPtr NotificationFilter, int Flags);

        /// <summary>
        /// Process searches this list in order; an ID added twice still raises only one event per
        /// message.
        /// </summary>
        List<Common.VidPid> devices = new List<Common.VidPid>();

        public event EventHandler<DeviceListenerEvent> RaiseDeviceEvent;

        public void AddDevice(Common.VidPid vidpid)
        {
            devices.Add(vidpid);
        }

        /// <summary>
        /// Registers the window for the arrival and removal of every device interface.
        /// </summary>
        public void Start(IntPtr window)
        {
            // Holds one DEV_BROADCAST_DEVICEINTERFACE: the 28-byte header plus room for the name
            // field, 32 bytes in all.
            IntPtr filter = Marshal.AllocHGlobal(DBCC_NAME_OFFSET + 4);
            // AllocHGlobal does not zero memory, so a zeroed array is copied in first; this leaves
            // the reserved field, the class GUID and the name as zero.
            Marshal.Copy(new byte[DBCC_NAME_OFFSET + 4], 0, filter, DBCC_NAME_OFFSET + 4);
            Marshal.WriteInt32(filter, 0, DBCC_NAME_OFFSET + 4);
            Marshal.WriteInt32(filter, 4, DBT_DEVTYP_DEVICEINTERFACE);
            // DEVICE_NOTIFY_ALL_INTERFACE_CLASSES makes Windows ignore the class GUID and report
            // every interface class to the window.
            RegisterDeviceNotification(window, filter, DEVICE_NOTIFY_WINDOW_HANDLE | DEVICE_NOTIFY_ALL_INTERFACE_CLASSES);
            Marshal.FreeHGlobal(filter);
        }

        /// <summary>
        /// Handles WM_DEVICECHANGE: a registered ID read from the device path raises RaiseDeviceEvent.
        /// </summary>
        public void Process(ref Message m)
        {
            // Some WM_DEVICECHANGE messages carry no broadcast structure in LParam; these are
            // dropped before any memory is read.
            if (m.Msg != WM_DEVICECHANGE || m.LParam == IntPtr.Zero)
                return;
            int change = m.WParam.ToInt32();
            if (change != DBT_DEVICEARRIVAL && change != DBT_DEVICEREMOVECOMPLETE)
                return;
            if (Marshal.ReadInt32(m.LParam, 4) != DBT_DEVTYP_DEVICEINTERFACE)
                return;
            string name = Marshal.PtrToStringUni(IntPtr.Add(m.LParam, DBCC_NAME_OFFSET));
            // Takes the first VID/PID pair in the path; a path containing "VID_1234&PID_ABCD"
            // gives the groups "1234" and "ABCD".
            Match match = Regex.Match(name, "VID_([0-9A-F]{4})&PID_([0-9A-F]{4})", RegexOptions.IgnoreCase);
            if (!match.Success)
                return;
            Common.VidPid vidpid = new Common.VidPid(match.Groups[1].Value, match.Groups[2].Value, change == DBT_DEVICEARRIVAL);
            foreach (Common.VidPid device in devices)
            {
                // The comparison ignores case, so "abcd" matches a registered "ABCD". The event
                // fires once, and the loop stops at the first match.
                if (device == vidpid)
                {
                    if (RaiseDeviceEvent != null)
                        RaiseDeviceEvent(this, new DeviceListenerEvent(vidpid));
                    return;
                }
            }
        }
    }
}
