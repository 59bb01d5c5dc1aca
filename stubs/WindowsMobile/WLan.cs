// Stands in for the phone's Wi-Fi driver layer (the NDIS protocol driver reached through the
// "UIO1:" device, plus its file and marshalling helpers). There is no Wi-Fi adapter here: the
// device never opens, so no access point is ever found.
using System;
using System.Runtime.InteropServices;

namespace Alteno.WLan
{
    /// <summary>
    /// Receives the Wi-Fi layer's debug lines.
    /// </summary>
    public interface WLanLogger
    {
        void Debug(string message);
    }

    public static class WLanUtils
    {
        public static WLanLogger Log { get; set; }

        /// <summary>
        /// Whether the device has a Wi-Fi adapter; never here, which keeps calls on the cellular
        /// path.
        /// </summary>
        public static bool HasWifiLan() => false;
    }

    public class Adapter
    {
        public string Name { get; set; }
    }

    public enum FileAccess : uint
    {
        All = 0x10000000
    }

    public enum FileShare
    {
        None = 0
    }

    public enum FileCreateDisposition
    {
        OpenExisting = 3
    }

    public static class FileEx
    {
        /// <summary>
        /// Opens a device; there is no driver here, so it always answers an invalid handle (-1).
        /// </summary>
        public static IntPtr CreateFile(string fileName, FileAccess access, FileShare share,
            FileCreateDisposition creation, int flags) => (IntPtr)(-1);

        /// <summary>
        /// No handle is ever open here, so there is nothing to close.
        /// </summary>
        public static bool CloseHandle(IntPtr handle) => false;
    }

    public static class NDISUIOPInvokes
    {
        /// <summary>
        /// Sends a request to the driver; there is none here, so it always fails.
        /// </summary>
        public static bool DeviceIoControl(IntPtr device, uint code, byte[] inBuffer, int inSize,
            byte[] outBuffer, int outSize, ref uint bytesReturned, IntPtr overlapped) => false;
    }

    public static class MarshalEx
    {
        public static int GetLastWin32Error() => Marshal.GetLastWin32Error();
        public static IntPtr AllocHGlobal(int size) => Marshal.AllocHGlobal(size);
        public static void FreeHGlobal(IntPtr hglobal) => Marshal.FreeHGlobal(hglobal);
        public static void Copy(IntPtr source, byte[] destination, int startIndex, int length)
            => Marshal.Copy(source, destination, startIndex, length);
        public static void Copy(byte[] source, int startIndex, IntPtr destination, int length)
            => Marshal.Copy(source, startIndex, destination, length);
    }

    // Nothing here creates an AccessPointCollection, and the device never opens, so no driver
    // buffer is ever built or read: the types below hold only the members it names.

    public unsafe class NDISUIO_QUERY_OID
    {
        public NDISUIO_QUERY_OID(int dataSize) => throw new NotSupportedException("no Wi-Fi driver here");
        public int Oid { set { } }
        public byte* ptcDeviceName { set { } }
        public int Size => 0;
        public byte[] Data => null;
        public static explicit operator byte[](NDISUIO_QUERY_OID query) => null;
    }

    public class NDIS_802_11_BSSID_LIST
    {
        public NDIS_802_11_BSSID_LIST(byte[] data) => throw new NotSupportedException("no Wi-Fi driver here");
        public uint NumberOfItems => 0;
        public NDIS_WLAN_BSSID Item(int index) => null;
    }

    public class NDIS_WLAN_BSSID
    {
    }

    public class AccessPoint
    {
        public AccessPoint(NDIS_WLAN_BSSID entry) => throw new NotSupportedException("no Wi-Fi driver here");
        public string MacAddress => null;
        public string Name => null;
        public bool Privacy => false;
        public int SignalStrengthInDecibels => 0;
        public int SignalStrength => 0;
        public int NetworkTypeInUse => 0;
        public int InfrastructureMode => 0;
        public string SupportedRates => null;
    }
}
