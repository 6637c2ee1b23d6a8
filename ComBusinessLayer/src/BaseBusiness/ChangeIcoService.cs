/*
 * Replaces the icon of a Windows executable with the first image of an .ico file. ToStruct reads
 * the file's header and its first directory entry into sequential structs. The image bytes are
 * copied into unmanaged memory, and a one-entry group directory is built and marshalled. Both
 * blocks are written through Win32APIHelper between BeginUpdateResource and EndUpdateResource,
 * which must open the update before the writes and commit it after them.
 */
namespace ComBusinessLayer.BaseBusiness
{
  using System;
  using System.Runtime.InteropServices;
  using System.IO;

  using SeviceLayer.InterfaceService;

    public class ChangeIcoService
    {
        /// <summary>
        /// .ICO文件的根结构体
        /// </summary>
        private struct ICONDIR
        {
            /// <summary>
            /// 文件描述
            /// </summary>
            private Int16 idReserved;

            /// <summary>
            /// 文件类型
            /// </summary>
            private Int16 idType;

            /// <summary>
            /// ICO图片数量
            /// </summary>
            public Int16 idCount;

            /// <summary>
            /// 单个图片详细信息
            /// </summary>
            private ICONDIRENTRY idEntries;
        }

        /// <summary>
        /// .ICO文件中的聚合图结构体
        /// </summary>
        private struct GRPICONDIR
        {
            /// <summary>
            /// 文件描述
            /// </summary>
            public Int16 idReserved;

            /// <summary>
            /// 文件类型
            /// </summary>
            public Int16 idType;

            /// <summary>
            /// ICO图片数量
            /// </summary>
            public Int16 idCount;

            /// <summary>
            /// 聚合图详细信息
            /// </summary>
            public GRPICONDIRENTRY idEntries;
        }

        /// <summary>
        /// 聚合图详细信息
        /// </summary>
        private struct GRPICONDIRENTRY
        {
            /// <summary>
            /// 该图片宽度（以像素为单位）
            /// </summary>
            private byte bWidth;

            /// <summary>
            /// 该图片高度（以像素为单位）
            /// </summary>
            private byte bHeight;

            /// <summary>
            /// 使用颜色（0=>=256）
            /// </summary>
            private byte bColorCount;

            /// <summary>
            /// 保留值
            /// </summary>
            private byte bReserved;


            /// <summary>
            /// 颜色平面数
            /// </summary>
            private Int16 wPlanes;

            /// <summary>
            /// 像素位数
            /// </summary>
            private Int16 wBitCount;

            /// <summary>
            /// 该图片在资源中的长度（以字节为单位）
            /// </summary>
            private Int32 dwBytesInRes;

            /// <summary>
            /// 该图片资源在ICON文件中的ID
            /// </summary>
            public Int16 nID;
        }

        /// <summary>
        /// .ICO文件中详细信息
        /// </summary>
        private struct ICONDIRENTRY
        {
            /// <summary>
            /// 该图片宽度（以像素为单位）
            /// </summary>
            private byte bWidth;

            /// <summary>
            /// 该图片高度（以像素为单位）
            /// </summary>
            private byte bHeight;

            /// <summary>
            /// 使用颜色（0=>=256）
            /// </summary>
            private byte bColorCount;

            /// <summary>
            /// 保留值
            /// </summary>
            private byte bReserved;

            /// <summary>
            /// 颜色平面数
            /// </summary>
            private Int16 wPlanes;

            /// <summary>
            /// 像素位数
            /// </summary>
            private Int16 wBitCount;

            /// <summary>
            /// 该图片在资源中的长度（以字节为单位）
            /// </summary>
            public Int32 dwBytesInRes;

            /// <summary>
            /// 该图片资源在ICON文件中的偏移值
            /// </summary>
            public Int32 dwImageOffset;
        }

        /// <summary>
        /// 将字节数据转换为图片结构并返回
        /// </summary>
        /// <typeparam name="T">结构类型</typeparam>
        /// <param name="bytes">包含数据的字节数组</param>
        /// <param name="index">开始下标</param>
        /// <returns>转型后的struct</returns>
        public static T ToStruct<T>(byte[] bytes, int index) where T : struct
        {
            // The size comes from T's marshalled layout, so exactly the bytes that PtrToStructure
            // reads are copied. Marshal.Copy throws when fewer than len bytes remain after index.
            int len = Marshal.SizeOf(typeof(T));
            IntPtr ptr = Marshal.AllocHGlobal(len);
            try
            {
                Marshal.Copy(bytes, index, ptr, len);
                return (T)Marshal.PtrToStructure(ptr, typeof(T));
            }
            finally
            {
                // The buffer is freed in finally, so it is released even when the copy or the
                // conversion throws. The returned struct is a managed copy.
                Marshal.FreeHGlobal(ptr);
            }
        }

        /// <summary>
        /// 替换exe图标
        /// </summary>
        /// <param name="exeFilePath">exe文件路径</param>
        /// <param name="icoFilePath">ico文件路径</param>
        /// <remarks>ico文件不存在时不做任何处理</remarks>
        public static void ChangeIcon(string exeFilePath, string icoFilePath)
        {
            // A blank or missing icon path returns before the executable is opened, so nothing is
            // changed.
            if (string.IsNullOrWhiteSpace(icoFilePath) || !File.Exists(icoFilePath))
            {
                return;
            }
            int iconIdStart = 3;
            int iconGroupIdStart = 11;
            // Images are written under the type argument iconIdStart (3) and the group under 3 +
            // 11 = 14. Each is passed as a decimal string with the name "1".
            int iconGroupId = iconIdStart + iconGroupIdStart;
            IntPtr UpdateHandle = Win32APIHelper.BeginUpdateResource(exeFilePath, false); //打开资源
            byte[] iconBytes = File.ReadAllBytes(icoFilePath);
            // The header's three Int16 fields occupy the first 6 bytes, so the first directory
            // entry starts at byte 6.
            ICONDIR iconDir = ToStruct<ICONDIR>(iconBytes, 0);
            ICONDIRENTRY iconDirEntry = ToStruct<ICONDIRENTRY>(iconBytes, 6);
            // Only the first entry is used. Its dwBytesInRes and dwImageOffset select the raw
            // image bytes that become the image resource.
            int bytesInRes = iconDirEntry.dwBytesInRes;
            IntPtr pIconRes = Marshal.AllocHGlobal(bytesInRes);
            Marshal.Copy(iconBytes, iconDirEntry.dwImageOffset, pIconRes, bytesInRes);
            GRPICONDIR grpIconDir = new GRPICONDIR();//创建聚合图结构体
            // idCount 1 declares a single image, and idType 1 marks an icon rather than a cursor.
            grpIconDir.idCount = 1;
            grpIconDir.idReserved = 0;
            grpIconDir.idType = 1;
            // The shared leading fields (size, colours, planes, bit count, byte length) keep the
            // file's values. nID is then set to 1, matching the name "1" given to the image
            // written below.
            grpIconDir.idEntries = ToStruct<GRPICONDIRENTRY>(iconBytes, 6);
            grpIconDir.idEntries.nID = 1;
            int iSize = Marshal.SizeOf(typeof(GRPICONDIR));
            IntPtr iconGourp = Marshal.AllocHGlobal(iSize);
            Marshal.StructureToPtr(grpIconDir, iconGourp, false);
            // The group directory is written first and the image second. Both go through the same
            // handle and take effect only at EndUpdateResource.
            Win32APIHelper.UpdateResource(UpdateHandle, iconGroupId.ToString(), "1", 0, iconGourp, (uint)iSize);
            Win32APIHelper.UpdateResource(UpdateHandle, iconIdStart.ToString(), "1", 0, pIconRes, (uint)bytesInRes);
            // false keeps the pending writes instead of discarding them.
            Win32APIHelper.EndUpdateResource(UpdateHandle, false);
            Marshal.FreeHGlobal(pIconRes);
        }

    }
}
