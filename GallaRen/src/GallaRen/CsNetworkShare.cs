/*
 * Publishes a local folder as a Windows disk share through the NetShareAdd function of
 * Netapi32.dll. The one-argument Create trims the path and derives the share name and remark from
 * it, then hands over to the three-argument Create. That overload fills a level-502 share record,
 * copies it into unmanaged memory, calls NetShareAdd and maps the result code to a bool. NetApi32
 * holds the enums, the record layout and the import declaration this call needs. An existing share
 * of the same name counts as success, so calling Create again for the same folder still returns
 * true.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace GallaRen
{
    public class CsNetworkShare
    {

        public CsNetworkShare()
        {
        }
        public static bool Create(string strShareFolder)
        {
            // remove trailing \
            strShareFolder = strShareFolder.TrimEnd('\\');
            // The last path segment becomes both share name and remark.
            // GetFileNameWithoutExtension also drops anything after a final dot, so
            // "C:\Daten\Bilder\" gives "Bilder" but "D:\Pics.v2" gives "Pics".
            return Create(strShareFolder, System.IO.Path.GetFileNameWithoutExtension(strShareFolder), System.IO.Path.GetFileNameWithoutExtension(strShareFolder));
        }


        public static bool Create(string strPath, string strShareName, string strShareDesc)
        {
            // Win32Windows is the Windows 95/98/Me platform family; there no share is attempted
            // and false is returned.
            if (((System.Environment.OSVersion.Platform == PlatformID.Win32Windows)))
            {
                return false;
            }

            // remove trailing \
            strPath = strPath.TrimEnd('\\');

            // getting the type 
            NetApi32.SHARE_TYPE strSharetype = NetApi32.SHARE_TYPE.STYPE_DISKTREE;

            // constructing the structure value 
            NetApi32.SHARE_INFO_502 shareinfo;
            shareinfo = new NetApi32.SHARE_INFO_502();

            shareinfo.shi502_netname = strShareName;
           shareinfo.shi502_type = (uint)strSharetype;

            shareinfo.shi502_permissions = (int)0;
            shareinfo.shi502_path = strPath;
            shareinfo.shi502_passwd = System.IntPtr.Zero;
            shareinfo.shi502_remark = strShareDesc;
            // -1 requests no limit on the number of concurrent connections.
            shareinfo.shi502_max_uses = -1;
          shareinfo.shi502_security_descriptor = System.IntPtr.Zero;

          string strServer = "";

            // The record is marshalled into a CoTaskMem block because NetShareAdd takes a raw
            // pointer; fDeleteOld is false since the block is freshly allocated and holds nothing
            // to free.
            IntPtr ptrShareInfo = Marshal.AllocCoTaskMem(Marshal.SizeOf(shareinfo));
            Marshal.StructureToPtr(shareinfo, ptrShareInfo, false);
            int retVal = NetApi32.NetShareAdd(strServer, 502, ptrShareInfo, (IntPtr)0);
            Marshal.FreeCoTaskMem(ptrShareInfo);
             // NERR_DuplicateShare (2100 + 18 = 2118) means a share of this name already exists,
             // which is treated like success.
             if (retVal == (int)NetApi32.NetError.NERR_Success || retVal == (int)NetApi32.NetError.NERR_DuplicateShare)
             {
                 return true;
             }
            return false;
        }
    }

     internal class NetApi32
     {
 
        /// <summary>
        /// Values are cast to uint for shi502_type; STYPE_SPECIAL, 0x80000000, still fits in 32
        /// bits.
        /// </summary>
        public enum SHARE_TYPE : ulong
        {
            STYPE_DISKTREE = 0x00000000,     //Disk drive. STYPE_DISKTREE 
            STYPE_PRINTQ = 0x00000001,       //Print queue. 
            STYPE_DEVICE = 0x00000002,       //Communication device. 
            STYPE_IPC = 0x00000003,          //Interprocess communication (IPC). 
            STYPE_SPECIAL = 0x80000000,      //Special share 
        }

        public enum NetError
        {
            NERR_Success = 0,
            NERR_BASE = 2100,
            NERR_UnknownDevDir = (NERR_BASE + 16),
            NERR_DuplicateShare = (NERR_BASE + 18),
            NERR_BufTooSmall = (NERR_BASE + 23),
        }

        //Define the SHARE_INFO_502 structure 
        public struct SHARE_INFO_502
        {
            /// <summary>
            /// Field order must mirror the native SHARE_INFO_502 layout, because StructureToPtr
            /// writes the fields in declaration order; the LPWStr fields become pointers to UTF-16
            /// strings.
            /// </summary>
            [MarshalAs(UnmanagedType.LPWStr)]
            public string shi502_netname;
            public uint shi502_type;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string shi502_remark;
            public Int32 shi502_permissions;
            public Int32 shi502_max_uses;
            public Int32 shi502_current_uses;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string shi502_path;
            public IntPtr shi502_passwd;
            public Int32 shi502_reserved;
            public IntPtr shi502_security_descriptor;
        }

        //Define a function prototype for NetShareAdd 
        [DllImport("Netapi32.dll", EntryPoint = "NetShareAdd")]
        public static extern int NetShareAdd(
          [MarshalAs(UnmanagedType.LPWStr)] string strServer,
            Int32 dwLevel,
            IntPtr buf,
            IntPtr parm_err);

 
    }
}
