/*
 * Writes leveled log lines to a text file beside the executing module through one lazily created
 * instance. The first read of Log opens the file, creates the shared cache and turns on the levels
 * whose bits are set in ConfigManager.LogLevel. Each enabled level method formats a tab-separated
 * line into cacheList, and because MAX_CACHE_COUNT is 1 every cached line triggers a flush. The
 * thread id in each line comes from raw memory at an address chosen by the processor architecture
 * that the Windows CE GetSystemInfo call reports.
 */
using System;
using System.IO;
using System.Collections;
using System.Text;
using System.Runtime.InteropServices;

using Alteno.Framework;
using Alteno.WLan;

namespace Alteno.Utils
{
    public class Logger : WLanLogger
    {

        #region Private consts
        /// <summary>
        /// Cache flushes when the count reaches this value, so with 1 each entry is written during
        /// the call that logs it.
        /// </summary>
        private const int MAX_CACHE_COUNT = 1;
        private const int DEFAULT_MULTIPLE = 1;
        private const int SYS_HANDLE_BASE   = 0x40; 
        private const int SH_WIN32          =  0; 
        private const int SH_CURTHREAD      =  1; 
        private const int SH_CURPROC        =  2; 
        private const uint SYSHANDLE_OFFSET    = 4;
        /// <summary>
        /// Base addresses chosen in GetPUserKData; GetCurrentThreadID reads relative to them.
        /// </summary>
        private const uint PUserKDataARM       = 0xFFFFC800;
        private const uint PUserKDataX86       = 0x00005800;
        #endregion

        #region Private fields
        private StreamWriter writer;
        /// <summary>
        /// Static and created in the Log getter, so it is null until Log has been read once; its
        /// SyncRoot guards both caching and writing.
        /// </summary>
        private static ArrayList cacheList;
        #endregion
 
        #region static fields
        public const string REGEDIT_LOGLEVEL = "LogLevel";
        private static string logLevel;
        private static Logger log = null;
        #endregion
        /// <summary>
        /// Get the class's static logger instance
        /// </summary>
        public static Logger Log
        {
            get
            {
                // If the Logger constructor throws, log stays null and the next read of Log tries
                // again.
                if (log == null)
                {
                    //crate log
                    log = new Logger();
                    //initilase the cache
                    cacheList = ArrayList.Synchronized(new ArrayList(10));

                    int level = 0;
                    // LogLevel must parse as a decimal integer; a missing, empty or non-numeric
                    // setting leaves level at 0 and disables every level.
                    try
                    {
                        logLevel = ConfigManager.Instance.LogLevel;
                        level = Int32.Parse(logLevel);
                    }
                    catch
                    {
                        level = 0;
                    }
                    // Each test checks one bit of level against LevelType; for example 18 (0x12)
                    // turns on Info and Error only, and 31 turns on all five.
                    if ((int)LevelType.Info == ((int)LevelType.Info & level))
                        log.IsInfo = true; 
  
                    if ((int)LevelType.Warn == ((int)LevelType.Warn & level))
                        log.IsWarn = true; 

                    if ((int)LevelType.Debug == ((int)LevelType.Debug & level))
                        log.IsDebug = true; 

                    if ((int)LevelType.Error == ((int)LevelType.Error & level))
                        log.IsError = true;

                    if ((int)LevelType.Fatal == ((int)LevelType.Fatal & level))
                        log.IsFatal = true;
                }
                return log;
            }
        }
        private bool debugFlag;
        private bool warnFlag;
        private bool errorFlag;
        private bool infoFlag;
        private bool fatalFlag;

        public bool IsDebug
        {
            get
            {
                return debugFlag;
            }
            set
            {
                debugFlag = value;
            }
        }

        public bool IsWarn
        {
            get
            {
                return warnFlag;
            }
            set
            {
                warnFlag = value;
            }
        }
        public bool IsError
        {
            get
            {
                return errorFlag;
            }
            set
            {
                errorFlag = value;
            }
        }

        public bool IsInfo
        {
            get
            {
                return infoFlag;
            }
            set
            {
                infoFlag = value;
            }
        }
 
        public bool IsFatal
        {
            get
            {
                return fatalFlag;
            }
            set
            {
                fatalFlag = value;
            }
        }

        /// <summary>
        /// Opens in Append mode so lines from earlier runs are kept; FileShare.ReadWrite lets other
        /// handles read or write the file while this writer holds it. An exception here propagates
        /// out of the Log getter.
        /// </summary>
        private Logger()
        {
            string logPath = FetchLogPath();

            writer = new StreamWriter(File.Open(logPath, System.IO.FileMode.Append, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite));
        }
        /// <summary>
        /// Debug infomation for class or function debug
        /// </summary>
        /// <param name="message">the message infomation</param>
        public void Debug(string message)
        {
            // Timestamps are converted to UTC before caching; when a level is off the message is
            // dropped without calling GetCurrentThreadID.
            if (debugFlag)
                Cache(DateTime.Now.ToUniversalTime(), "[Debug]", GetCurrentThreadID(), message);
        }

        /// <summary>
        /// out put warn log
        /// </summary>
        /// <param name="message"></param>
        public void Warn(string message)
        {
            if (warnFlag)
                Cache(DateTime.Now.ToUniversalTime(), "[Warn]", GetCurrentThreadID(), message);
        }

        /// <summary>
        /// out put error log
        /// </summary>
        /// <param name="message"></param>
        public void Error(string message)
        {
            if (errorFlag)
                Cache(DateTime.Now.ToUniversalTime(), "[Error]", GetCurrentThreadID(), message);
        }

        /// <summary>
        /// out put info log
        /// </summary>
        /// <param name="message"></param>
        public void Info(string message)
        {
            if (infoFlag)
                Cache(DateTime.Now.ToUniversalTime(), "[Info]", GetCurrentThreadID(), message);
        }

        /// <summary>
        /// out put fatal log
        /// </summary>
        /// <param name="message"></param>
        public void Fatal(string message)
        {
            if (fatalFlag)
                Cache(DateTime.Now.ToUniversalTime(), "[Fatal]", GetCurrentThreadID(), message);
        }


        /// <summary>
        /// Flush log file
        /// </summary>
        public void FlushLog()
        {
            // Writes the oldest entry first and removes each only after it was written; any
            // exception ends the loop silently, leaving the rest in cacheList for the next flush.
            lock (cacheList.SyncRoot)
            {
                try
                {
                    while (cacheList.Count > 0)
                    {
                        writer.Write(cacheList[0].ToString());
                        cacheList.RemoveAt(0);
                    }
                    
                    writer.Flush();
                }
                catch
                { }
                
            }
        }

        /// <summary>
        /// Close the log File
        /// </summary>
        public void CloseLog()
        {
            // Flushes first so cached lines reach the file before the writer is closed.
            FlushLog();
            if (writer != null)
                writer.Close();
        }
        
        private static string FetchLogPath()
        {
            string location = System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName;
            // The log file sits in the folder of the module.
            return Path.Combine(Path.GetDirectoryName(location), "alteNoLog.txt");
        }

        /// <summary>
        /// Cache the log to list
        /// </summary>
        /// <param name="date"></param>
        /// <param name="level"></param>
        /// <param name="threadId"></param>
        /// <param name="message"></param>
        private void Cache(DateTime date, string level, int threadId, string message)
        {
            // FlushLog takes the same lock again from inside this one; a C# lock is reentrant on
            // the same thread, so this does not deadlock.
            lock (cacheList.SyncRoot)
            {
                StringBuilder sb = new StringBuilder(256);
                // Fields are the level tag, Environment.TickCount in milliseconds, the UTC date
                // formatted by the current culture, the thread id and the message, ending with a
                // bare "\n".
                sb.Append(level).Append("\t").Append(Environment.TickCount).Append("\t").Append(date).Append("\t").Append(threadId).Append("\t").Append(message).Append("\n");
                cacheList.Add(sb.ToString());

                if (cacheList.Count >= MAX_CACHE_COUNT)
                {
                    FlushLog();
                }
            }
        }

        #region log level
        /// <summary>
        /// only CE device is available
        /// fetch current thread id
        /// </summary>
        /// <returns></returns>
        public static int GetCurrentThreadID()
        {
            // Adds SYSHANDLE_OFFSET to the base from GetPUserKData and reads the 32-bit value 4
            // bytes further on, so the read is at base plus 8. Casting the uint base to int keeps
            // its bit pattern in the default unchecked context.
            IntPtr ptrUserKData = new IntPtr((int)GetPUserKData() + (int)SYSHANDLE_OFFSET);            
            return Marshal.ReadInt32(ptrUserKData, 4);
        }

        private static uint GetPUserKData()
        {
            uint adr = 0;
            SystemInfo stSI = GetSystemInfo();

            // Only ARM picks PUserKDataARM; every other value, including Intel, Unknown and the
            // zeroed result of a failed call, uses PUserKDataX86.
            switch (stSI.ProcessorArchitecture)
            {
                case ProcessorArchitecture.ARM:
                    adr = Logger.PUserKDataARM;
                    break;
                default:
                    adr = Logger.PUserKDataX86;
                    break;
            }
            return adr;
        }

        /// <summary>
        /// Bound to coredll, the Windows CE system library, so on desktop Windows the call throws,
        /// typically DllNotFoundException.
        /// </summary>
        [DllImport("coredll", EntryPoint = "GetSystemInfo", SetLastError = true)]
        internal static extern void GetSystemInfoCE(out SystemInfo pSI);
        /// <summary>
        /// only CE device is available
        /// fetch the platform's system info
        /// </summary>
        /// <returns></returns>
        public static SystemInfo GetSystemInfo()
        {
            SystemInfo stSI = new SystemInfo();
            try
            {
                // If the call throws, the exception is swallowed and stSI keeps its
                // zero-initialized value, whose ProcessorArchitecture 0 reads as Intel.
                GetSystemInfoCE(out stSI);
            }
            catch (Exception )
            {
            }
            return stSI;
        }

        /// <summary>
        /// Bit values combined in the configured LogLevel number; Info is the highest bit and Fatal
        /// the lowest.
        /// </summary>
        private enum LevelType
        {
            Info = 0x10,
            Warn = 0x08,
            Debug = 0x04,
            Error = 0x02,
            Fatal = 0x01
        }
        /// <summary>
        /// Processor architecture.
        /// </summary>
        public enum ProcessorArchitecture : short
        {
            //x86
            Intel      = 0,

            //CE
            MIPS       = 1,
            Alpha      = 2,
            PPC        = 3,
            SHX        = 4,
            ARM        = 5,
            IA64       = 6,
            Alpha64    = 7,
            Unknown    =-1
        }
        /// <summary>
        /// The processor types on Windows CE.
        /// </summary>
        public enum ProcessorType
        {
            //CE
            Intel_386       = 386,
            Intel_486       = 486,
            Intel_Pentium   = 586,
            Intel_PentiumII = 686,
            Intel_IA64      = 2200,
            MIPS_R4000      = 4000,
            Alpha_21064     = 21064,

            PPC_403         = 403,
            PPC_601         = 601,
            PPC_603         = 603,
            PPC_604         = 604,
            PPC_620         = 620,

            Hitachi_SH3     = 10003,
            Hitachi_SH3E    = 10004,
            Hitachi_SH4     = 10005,

            Motorola_821    = 821,

            SHx_SH3         = 103,
            SHx_SH4         = 104,

            StrongARM       = 2577,
            ARM720          = 1824,
            ARM820          = 2080,
            ARM920          = 2336,
            ARM_7TDMI       = 70001
        }
        /// <summary>
        /// The structure used to pass system information to the
        /// GetSystemInfo function.
        /// </summary>
        public struct SystemInfo
        {
            /// <summary>
            /// Field order and sizes must match the native structure that GetSystemInfo fills,
            /// since it is marshaled by position; the 16-bit architecture enum and wReserved
            /// together fill the first 32 bits.
            /// </summary>
            public ProcessorArchitecture  ProcessorArchitecture;
            internal ushort               wReserved;
            public Int32                  PageSize;
            public Int32                  MinimumApplicationAddress;
            public Int32                  MaximumApplicationAddress;
            public Int32                  ActiveProcessorMask;
            public Int32                  NumberOfProcessors;
            public ProcessorType          ProcessorType;
            public Int32                  AllocationGranularity;
            public Int16                  ProcessorLevel;
            public Int16                  ProcessorRevision;
        };
        #endregion
    }
}
