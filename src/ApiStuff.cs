/*
 * Win32 interop declarations for the tree and list views. One SendMessage overload passes a
 * TV_HITTESTINFO by reference for tree hit tests, and another is a generic pointer form.
 * SendMessageITEM passes an HDITEM by reference, and with the header constants it fits reading and
 * writing a header item's fmt field, where the sort arrows live. LVM_GETHEADER returns a list
 * view's header handle for those header messages.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;

namespace AutomaticPartsID
{
    class ApiStuff
    {
        /// <summary>
        /// Typed form for TVM_HITTEST: the native call fills flags and hItem for the client point
        /// set in pt, and returns the hit item's handle or zero.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int SendMessage(IntPtr hWnd, TreeViewMessages msg, int wParam, ref TV_HITTESTINFO lParam);

        [DllImport("user32.dll")]         
        public static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// With HDI_FORMAT as the mask, a get or set message reads or writes only fmt.
        /// </summary>
        public const int HDI_FORMAT=0x4;
        public const int HDF_LEFT=0;
        public const int HDF_STRING=0x4000; // Display text is provided by the pszText member of the HD_ITEM structure.
        /// <summary>
        /// These are the header sort-arrow bits in fmt, and clearing both shows no arrow.
        /// </summary>
        public const int HDF_SORTUP=0x0400;
        public const int HDF_SORTDOWN = 0x0200;
        public const int LVM_GETHEADER = 0x1000 + 31;
        public const int HDM_GETITEM = 0x1200 + 11;
        public const int HDM_SETITEM = 0x1200 + 12;

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern IntPtr SendMessageITEM
            (IntPtr Handle, int msg, IntPtr wParam, ref HDITEM lParam);
        [StructLayout(LayoutKind.Sequential)]
        public struct HDITEM
        {
            public int mask;
            public int cxy;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string pszText;
            public IntPtr hbm;
            public int cchTextMax;
            public int fmt;
            public int lParam;
            public int iImage;
            public int iOrder;
        };

        // the tree View messages we want to use
        internal enum TreeViewMessages : int
        {
            TV_FIRST = 0x1100,
            TVM_SETIMAGELIST = TV_FIRST + 9,

            TVM_GETITEM = TV_FIRST + 12,
            TVM_SETITEM = TV_FIRST + 13,

            TVM_HITTEST = TV_FIRST + 17,
        }

        /// <summary>
        /// A tree item's state image index sits in bits 12 to 15 of its state, so index 2 is stored
        /// as 0x2000.
        /// </summary>
        internal const int TVIS_STATEIMAGEMASK = 0xF000;

        // Flags returned from hit test
        [Flags()]
        public enum TVHit
        {
            NoWhere = 1,
            OnItemIcon = 2,
            OnItemLabel = 4,
            OnItemIndent = 8,
            OnItemButton = 16,
            OnItemRight = 32,
            OnItemStateIcon = 64,
            /// <summary>
            /// This adds up to 2 + 4 + 64 = 70.
            /// </summary>
            OnItem = (OnItemIcon + OnItemLabel + OnItemStateIcon),
            Above = 256,
            Below = 512,
            ToRight = 1024,
            ToLeft = 2048
        }

        /// <summary>
        /// The default packing pads the fields as the native structure does, so hItem lies at its
        /// native offset in a 64-bit process too.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct TV_HITTESTINFO
        {
            public Point pt;
            public TVHit flags;
            public IntPtr hItem;
        }

    }
}
