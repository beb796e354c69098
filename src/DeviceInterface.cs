/*
 * Wraps the AvAudioTools native library. The nested Native class declares each P/Invoke entry
 * point, and each public instance method passes its arguments on unchanged and returns the native
 * result. Only OpenAVDEV keeps state: it stores the handle it gets in avheadsethandle or
 * avdonglehandle, and the other calls take a handle as their first argument. Calls typed as Status
 * return the native integer as that enum.
 */
using System.Runtime.InteropServices;

namespace ThresherUltimateCustomerFWU
{
    /// <summary>
    /// The device SDK library (AvAudioTools) that talks to the headset, the dongle and the
    /// dongle's CX audio interface.
    /// </summary>
    class DeviceInterface
    {
        /// <summary>
        /// Handles left by the last successful OpenAVDEV for each device.
        /// </summary>
        public int avheadsethandle;
        /// <summary>
        /// Stays 0 until OpenAVDEV opens a dongle with a positive handle; CloseHandle does not
        /// reset it or avheadsethandle.
        /// </summary>
        public int avdonglehandle;

        /// <summary>
        /// With no explicit calling convention or CharSet, these imports use the platform-default
        /// convention, marshal bool as a 4-byte Win32 BOOL and pass string as ANSI.
        /// </summary>
        static class Native
        {
            /// <summary>
            /// The library is resolved through the normal DLL search on the first call to any
            /// import here, not when the class loads.
            /// </summary>
            const string Dll = "AvAudioTools.dll";

            [DllImport(Dll)]
            public static extern bool initAVDLL();
            [DllImport(Dll)]
            public static extern int OpenAVDEV(ulong id, bool headset);
            [DllImport(Dll)]
            public static extern Status CloseHandle(int handle);
            [DllImport(Dll)]
            public static extern Status ResetDevice(int handle);
            [DllImport(Dll)]
            public static extern Status FlashModeEnter(int handle);
            [DllImport(Dll)]
            public static extern bool IsExist(uint vid, uint pid);
            [DllImport(Dll)]
            public static extern ushort GetFirmwareVer(int handle);
            /// <summary>
            /// [Out] marks the array as filled by the native side, so its contents are copied back
            /// into the caller's buffer.
            /// </summary>
            [DllImport(Dll)]
            public static extern Status ReadSerialMEM(int handle, ushort ramaddr, ushort internaladdr, uint offset, int length, [Out] byte[] bytes);
            [DllImport(Dll)]
            public static extern Status WriteSerialMEM(int handle, ushort ramaddr, ushort internaladdr, uint offset, int length, byte[] bytes);
            [DllImport(Dll)]
            public static extern Status ProgramWithFWData(int handle, PartType part, uint length, byte[] bytes);
            [DllImport(Dll)]
            public static extern int GetUpdateProgress();
            [DllImport(Dll)]
            public static extern ushort GetCXFirmwareVer();
            [DllImport(Dll)]
            public static extern bool UpdateCXFW(string path);
            [DllImport(Dll)]
            public static extern int GetCXFWupdateProgress();
            /// <summary>
            /// ref passes the caller's variable by address, so a value the native side writes there
            /// is visible to the caller after the call.
            /// </summary>
            [DllImport(Dll)]
            public static extern Status GetDevMacState(int handle, bool headset, ref byte state);
            [DllImport(Dll)]
            public static extern Status SendDevPairCmd(int handle);
            [DllImport(Dll)]
            public static extern Status CancelPair(int handle);
            [DllImport(Dll)]
            public static extern Status SendPowerCMD(int handle, bool on);
            [DllImport(Dll)]
            public static extern Status GetSystemDevID(int handle, ref ulong id);
            [DllImport(Dll)]
            public static extern Status GetSystemPaireArbDevID(int handle, ref ulong id);
        }

        public bool initAVDLL()
        {
            return Native.initAVDLL();
        }

        /// <summary>
        /// Opens the headset or the dongle on a device ID.
        /// </summary>
        /// <returns>the handle, or 0 when no device answers on that ID</returns>
        public int OpenAVDEV(ulong id, bool headset)
        {
            int handle = Native.OpenAVDEV(id, headset);
            // Only a positive result is stored. A 0 or negative result leaves the earlier handle
            // in place, so a failed open does not overwrite a good one. Example: OpenAVDEV(id,
            // true) returning 5 sets avheadsethandle to 5.
            if (handle > 0)
            {
                if (headset)
                    avheadsethandle = handle;
                else
                    avdonglehandle = handle;
            }
            // The raw value is returned whether or not it was stored, so callers tell success from
            // failure by testing it.
            return handle;
        }

        public Status CloseHandle(int handle)
        {
            return Native.CloseHandle(handle);
        }

        public Status ResetDevice(int handle)
        {
            return Native.ResetDevice(handle);
        }

        public Status FlashModeEnter(int handle)
        {
            return Native.FlashModeEnter(handle);
        }

        /// <summary>
        /// Takes VID and PID as numbers, unlike the hex strings kept in Common.VidPid and
        /// UpdateInfo.
        /// </summary>
        public bool IsExist(uint vid, uint pid)
        {
            return Native.IsExist(vid, pid);
        }

        /// <returns>the firmware version, or 0xff when it cannot be read</returns>
        public ushort GetFirmwareVer(int handle)
        {
            return Native.GetFirmwareVer(handle);
        }

        public Status ReadSerialMEM(int handle, ushort ramaddr, ushort internaladdr, uint offset, int length, byte[] bytes)
        {
            return Native.ReadSerialMEM(handle, ramaddr, internaladdr, offset, length, bytes);
        }

        public Status WriteSerialMEM(int handle, ushort ramaddr, ushort internaladdr, uint offset, int length, byte[] bytes)
        {
            return Native.WriteSerialMEM(handle, ramaddr, internaladdr, offset, length, bytes);
        }

        public Status ProgramWithFWData(int handle, PartType part, uint length, byte[] bytes)
        {
            // Sends the whole image in one call, with part choosing the memory type; PartType has
            // the single member part_24C256B.
            return Native.ProgramWithFWData(handle, part, length, bytes);
        }

        public int GetUpdateProgress()
        {
            return Native.GetUpdateProgress();
        }

        /// <returns>the CX firmware version, or 0 when it cannot be read</returns>
        public ushort GetCXFirmwareVer()
        {
            // Takes no handle, as do UpdateCXFW and GetCXFWupdateProgress.
            return Native.GetCXFirmwareVer();
        }

        public bool UpdateCXFW(string path)
        {
            return Native.UpdateCXFW(path);
        }

        public int GetCXFWupdateProgress()
        {
            return Native.GetCXFWupdateProgress();
        }

        public Status GetDevMacState(int handle, bool headset, ref byte state)
        {
            return Native.GetDevMacState(handle, headset, ref state);
        }

        public Status SendDevPairCmd(int handle)
        {
            return Native.SendDevPairCmd(handle);
        }

        public Status CancelPair(int handle)
        {
            return Native.CancelPair(handle);
        }

        public Status SendPowerCMD(int handle, bool on)
        {
            // on is passed as a 4-byte BOOL, so true and false become 1 and 0.
            return Native.SendPowerCMD(handle, on);
        }

        public Status GetSystemDevID(int handle, ref ulong id)
        {
            return Native.GetSystemDevID(handle, ref id);
        }

        /// <summary>
        /// Follows the same pattern as GetSystemDevID: the ID is passed back through the ref
        /// argument, and the Status is returned separately.
        /// </summary>
        public Status GetSystemPaireArbDevID(int handle, ref ulong id)
        {
            return Native.GetSystemPaireArbDevID(handle, ref id);
        }
    }
}
