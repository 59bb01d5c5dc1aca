/*
 * Holds the access points seen by one wireless adapter, read from the "UIO1:" device through
 * DeviceIoControl requests. The constructor and Refresh both call RefreshList(true). That method
 * first sends a request naming the adapter (ClearCache), waits one second, then queries the BSSID
 * list and rebuilds the collection with one AccessPoint per returned entry. Each request opens its
 * own device handle and closes it once it was opened. RAW_DATA copies a byte array into unmanaged
 * memory it allocates and frees itself.
 */
using System;
using System.Threading;
using System.Collections;

namespace Alteno.WLan
{
    public class AccessPointCollection : CollectionBase
    {
        public Adapter AssociatedAdapter
        {
            get { return this.adapter; }
        }

        internal Adapter adapter = null;

        public AccessPointCollection(Adapter a)
        {
            this.adapter = a;
            RefreshList(true);
        }
    
        internal void ClearCache()
        {
            uint cbBytesReturned = 0;
            NDISUIO_QUERY_OID query = new NDISUIO_QUERY_OID(0);
            // A return of -1 means the device could not be opened; in that case nothing is sent
            // and nothing needs closing.
            IntPtr file = FileEx.CreateFile("UIO1:", FileAccess.All, FileShare.None, FileCreateDisposition.OpenExisting, 0x40000080);

            if (file == (IntPtr) (-1))
                return;
            bool ret;
            unsafe
            {
                // The adapter name is sent as UTF-16 with a terminating null character. The fixed
                // statement pins the array so the pointer stored in the query stays valid for the
                // whole DeviceIoControl call.
                byte[] a = System.Text.Encoding.Unicode.GetBytes(this.adapter.Name + '\0');											
                fixed (byte * ptr = &a[0])
                {
                    query.ptcDeviceName = ptr;
                    query.Oid = 0x0D01011A;
                    ret = NDISUIOPInvokes.DeviceIoControl(file, 0x00120814u, (byte[]) query, query.Size, 
                        (byte[]) query, query.Size, ref cbBytesReturned, IntPtr.Zero);	
                }
            }
            if (!ret)
            {
                int error = MarshalEx.GetLastWin32Error();
            }
            query = null;            
            FileEx.CloseHandle(file);
        }

        internal void RefreshList(bool clearCache)
        {
            if (clearCache)
            {
                ClearCache();
                Thread.Sleep(1000);     
            }
            uint cbBytesReturned = 0;
            // Built with 2000 as the data size, whereas ClearCache passes zero.
            NDISUIO_QUERY_OID query = new NDISUIO_QUERY_OID(2000);   
            IntPtr file = FileEx.CreateFile("UIO1:", FileAccess.All, FileShare.None, FileCreateDisposition.OpenExisting, 0x40000080);
            // If the device cannot be opened, the method returns without touching the list, so the
            // collection keeps its previous entries.
            if (file == (IntPtr) (-1))
                return;
            bool ret;
            unsafe
            {
                byte[] a = System.Text.Encoding.Unicode.GetBytes(this.adapter.Name + '\0');											
                fixed (byte * ptr = &a[0])
                {
                    query.ptcDeviceName = ptr;
                    query.Oid = 0x0D010217;
                    ret = NDISUIOPInvokes.DeviceIoControl(file, 0x00120804u, (byte[]) query, query.Size, 
                        (byte[]) query, query.Size, ref cbBytesReturned, IntPtr.Zero);	
                }
            }

            // The list is cleared only after a successful query. A failed query leaves the old
            // entries in place, and the handle is closed either way.
            if (ret)
            {
                List.Clear();
                NDIS_802_11_BSSID_LIST l = new NDIS_802_11_BSSID_LIST(query.Data);
                // The item count comes from the returned data and is widened to long for the
                // comparison with the int index.
                for (int i = 0; i < (long)(ulong)l.NumberOfItems; i++)
                {
                    NDIS_WLAN_BSSID b = l.Item(i);
                    AccessPoint ap = new AccessPoint(b);
                    // Every entry is added; the debug dump of its fields happens only when
                    // WLanUtils.Log is set.
                    if (ap != null && null != WLanUtils.Log)
                    {
                        WLanUtils.Log.Debug("---------------------------------------------------------");
                        WLanUtils.Log.Debug("InfrastructureMode = " + ap.InfrastructureMode);
                        WLanUtils.Log.Debug("MacAddress = " + ap.MacAddress);
                        WLanUtils.Log.Debug("Name = " + ap.Name);
                        WLanUtils.Log.Debug("NetworkTypeInUse = " + ap.NetworkTypeInUse);
                        WLanUtils.Log.Debug("Privacy = " + ap.Privacy);
                        WLanUtils.Log.Debug("SignalStrength = " + ap.SignalStrength);
                        WLanUtils.Log.Debug("SignalStrengthInDecibels = " + ap.SignalStrengthInDecibels);
                        WLanUtils.Log.Debug("SupportedRates = " + ap.SupportedRates);
                        WLanUtils.Log.Debug("---------------------------------------------------------");
                    }
                    List.Add(ap);
                }
            }
            FileEx.CloseHandle(file);
        }

        public AccessPoint Item(int index)
        {
            // An index outside 0 to Count-1 throws from the underlying list.
            return (AccessPoint) List[index];
        }

        public void Refresh()
        {
            RefreshList(true);
        }
    }
  
    /// <summary>
    /// Owns a block of unmanaged memory holding a copy of a byte array, which Dispose frees.
    /// Because this is a struct, copies share the same pointer, so only one copy should free it.
    /// </summary>
    internal struct RAW_DATA : IDisposable
    {
        private uint m_cbData;
        private IntPtr m_lpData;
        
        public RAW_DATA(byte[] data)
        {
            // m_lpData must be zero before the lpData setter runs, because the setter first frees
            // any existing block.
            m_lpData = IntPtr.Zero;
            this.m_cbData = (uint) data.Length;
            this.lpData = data;
        }
    
        public uint cbData
        {
            get {return this.m_cbData;}
        }

        public byte[] lpData
        {
            get 
            {
                // Each read copies the unmanaged bytes into a new array; the result is null when
                // nothing is allocated.
                if (this.m_lpData == IntPtr.Zero)
                    return null;
                else
                {
                    byte[] b = new byte[this.m_cbData];
                    MarshalEx.Copy(this.m_lpData, b, 0, (int) this.m_cbData);
                    return b;
                }
            }
            
            set
            {
                // The old block is freed before a block of the new length is allocated, so
                // repeated sets do not keep earlier blocks.
                this.FreeMemory();
                this.m_lpData = MarshalEx.AllocHGlobal(value.Length);
                this.m_cbData = (uint) value.Length;
                MarshalEx.Copy(value, 0, this.m_lpData, value.Length);
            }
        }

        internal void Clear()
        {
            // Forgets the pointer without freeing it, so a later Dispose frees nothing.
            this.m_lpData = IntPtr.Zero;
            this.m_cbData = 0;
        }
        
        public void Dispose()
        {
            this.FreeMemory();
        }
        
        private void FreeMemory()
        {
            if (this.m_lpData != IntPtr.Zero)
            {
                MarshalEx.FreeHGlobal(this.m_lpData);
                this.m_lpData = IntPtr.Zero;
            }
        }
    }
}
