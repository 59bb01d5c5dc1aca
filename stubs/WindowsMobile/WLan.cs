// Stands in for the phone's Wi-Fi driver layer (the NDIS protocol driver reached through the
// "UIO1:" device, plus its file and marshalling helpers). There is no Wi-Fi adapter here: the
// device never opens, so no access point is ever found.
using System;
using System.Runtime.InteropServices;
using System.Text;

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

    /// <summary>
    /// An OID query for the driver: the OID, a pointer to the adapter name, then the data. The
    /// byte[] conversion gives the buffer itself, so what the driver writes shows in Data.
    /// </summary>
    public unsafe class NDISUIO_QUERY_OID
    {
        private static readonly int headerSize = 2 * IntPtr.Size;
        private readonly byte[] buffer;

        public NDISUIO_QUERY_OID(int dataSize) => buffer = new byte[headerSize + dataSize];

        public int Oid
        {
            set { fixed (byte* b = buffer) *(int*)b = value; }
        }

        public byte* ptcDeviceName
        {
            set { fixed (byte* b = buffer) *(byte**)(b + IntPtr.Size) = value; }
        }

        public int Size => buffer.Length;

        public byte[] Data
        {
            get
            {
                byte[] data = new byte[buffer.Length - headerSize];
                Array.Copy(buffer, headerSize, data, 0, data.Length);
                return data;
            }
        }

        public static explicit operator byte[](NDISUIO_QUERY_OID query) => query.buffer;
    }

    /// <summary>
    /// The driver's list of access points: a count, then variable-length entries that each start
    /// with their own length.
    /// </summary>
    public class NDIS_802_11_BSSID_LIST
    {
        private readonly byte[] data;

        public NDIS_802_11_BSSID_LIST(byte[] data) => this.data = data;

        public uint NumberOfItems => BitConverter.ToUInt32(data, 0);

        public NDIS_WLAN_BSSID Item(int index)
        {
            int offset = 4;
            for (int i = 0; i < index; i++)
                offset += BitConverter.ToInt32(data, offset);
            return new NDIS_WLAN_BSSID(data, offset);
        }
    }

    /// <summary>
    /// One access point entry of the list, read in place.
    /// </summary>
    public class NDIS_WLAN_BSSID
    {
        internal readonly byte[] data;
        internal readonly int offset;

        internal NDIS_WLAN_BSSID(byte[] data, int offset)
        {
            this.data = data;
            this.offset = offset;
        }

        internal int Int(int at) => BitConverter.ToInt32(data, offset + at);
    }

    /// <summary>
    /// An access point, read from its driver entry (fields at their NDIS offsets).
    /// </summary>
    public class AccessPoint
    {
        private readonly NDIS_WLAN_BSSID entry;

        public AccessPoint(NDIS_WLAN_BSSID entry) => this.entry = entry;

        public string MacAddress => BitConverter.ToString(entry.data, entry.offset + 4, 6);
        public string Name
            => Encoding.ASCII.GetString(entry.data, entry.offset + 16, Math.Min(entry.Int(12), 32));
        public bool Privacy => entry.Int(48) != 0;
        public int SignalStrengthInDecibels => entry.Int(52);
        /// <summary>
        /// The same value as SignalStrengthInDecibels.
        /// </summary>
        public int SignalStrength => entry.Int(52);
        public int NetworkTypeInUse => entry.Int(56);
        public int InfrastructureMode => entry.Int(92);
        public string SupportedRates => BitConverter.ToString(entry.data, entry.offset + 96, 8);
    }
}
