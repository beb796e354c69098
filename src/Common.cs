using System;
using System.Drawing;

namespace ThresherUltimateCustomerFWU
{
    /// <summary>
    /// State shared by the pages: the firmware package, the update plan and the device IDs.
    /// </summary>
    static class Common
    {
        public static UpdateInfo updateInfo = new UpdateInfo();
        public static PageIndex NextPage = PageIndex.ConnHeadsetandUpdater;
        public static bool IsExiting = false;
        public static bool dongleconnected = false;
        public static bool headsetconnected = false;
        public static bool dongleneedupdate = false;
        public static bool headsetneedupdate = false;
        /// <summary>
        /// Device IDs for OpenAVDEV: the VID and PID hex strings joined and parsed as one number.
        /// </summary>
        public static ulong headsetdevid = 0;
        public static ulong headsetbldevid = 0;
        public static ulong dongledevid = 0;
        public static ulong donglebldevid = 0;
        /// <summary>
        /// Path of the firmware package.
        /// </summary>
        public static string resfile = "";
        /// <summary>
        /// Length of FW.bin, set by the write and read by the verify.
        /// </summary>
        public static long filelen = 0;
        /// <summary>
        /// Bytes in one memory read or write packet.
        /// </summary>
        public const int PACKLEN = 16;
        public const int PAIR_RETRY = 3;
        /// <summary>
        /// RAM buffer and 24C256 bus addresses handed to the serial memory calls.
        /// </summary>
        public const ushort HEADSETRAMADDR = 0x0100;
        public const ushort HEADSETInternalMEMADDR = 0x00A0;
        public const ushort DONGLERAMADDR = 0x0100;
        public const ushort DONGLEInteralMEMADDR = 0x00A0;
        public static Color greendarktheme = Color.FromArgb(68, 214, 44);
        public static Color lightgray = Color.FromArgb(118, 118, 118);

        /// <summary>
        /// A USB device ID as VID and PID hex strings.
        /// </summary>
        public class VidPid
        {
            string vid;
            string pid;
            bool connected;

            public VidPid(string vid, string pid) : this(vid, pid, false)
            {
            }

            /// <param name="connected">true when the ID is reported as arrived</param>
            public VidPid(string vid, string pid, bool connected)
            {
                this.vid = vid;
                this.pid = pid;
                this.connected = connected;
            }

            public string GetVID()
            {
                return vid;
            }

            public string GetPID()
            {
                return pid;
            }

            public bool IsConnected()
            {
                return connected;
            }

            public static bool operator ==(VidPid a, VidPid b)
            {
                return string.Equals(a.vid, b.vid, StringComparison.OrdinalIgnoreCase) &&
                       string.Equals(a.pid, b.pid, StringComparison.OrdinalIgnoreCase);
            }

            public static bool operator !=(VidPid a, VidPid b)
            {
                return !(a == b);
            }

            public override bool Equals(object obj)
            {
                return obj is VidPid && this == (VidPid)obj;
            }

            public override int GetHashCode()
            {
                return (vid + pid).ToUpperInvariant().GetHashCode();
            }
        }
    }

    /// <summary>
    /// What the firmware package offers and what the devices report.
    /// </summary>
    class UpdateInfo
    {
        public string ProductName = "";
        public string HeadsetVID = "";
        public string HeadsetPID = "";
        public string HeadsetBLVID = "";
        public string HeadsetBLPID = "";
        public string DongleVID = "";
        public string DonglePID = "";
        public string DongleBLVID = "";
        public string DongleBLPID = "";
        public int TargetFWVer;
        public int CXTargetFWVer;
        public int ActHeadsetVer;
        public int ActDongleVer;
        public int ActCXVer;
        public bool UpdateCX;
        public bool HeadsetVerSame;
        public bool DongleVerSame;
        public bool DongleCXVerSame;
    }

    enum eState
    {
        STATE_NULL,
        HeadsetEnterBL,
        DongleEnterBL,
        HeadsetUPDATE,
        DongleUPDATE,
        HeadsetVERIFY,
        DongleVERIFY,
        HeasetRESET,
        DongleRESET
    }

    /// <summary>
    /// Result of a device library call: any value below Status_SUCCESS is a failure.
    /// </summary>
    enum Status
    {
        Status_AARD_COMMUNICATION_ERROR = -2,
        Status_FAILURE = -1,
        Status_SUCCESS = 0
    }

    enum PageIndex
    {
        Close,
        ConnHeadsetandUpdater,
        FormCongratulation
    }

    /// <summary>
    /// Memory part that ProgramWithFWData writes.
    /// </summary>
    enum PartType
    {
        part_24C256B
    }
}
