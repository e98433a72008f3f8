/*
 * Declares plain data types used across the client: a backup kind (SMS or call log), a backup
 * file's path, name and date as strings, the parameters for adding a contact, and the values tied
 * to a contact-edit form. A second namespace holds rich-text interop layouts: a character range,
 * clipboard operation kinds, an aspect flags enum and a clipboard format descriptor.
 */
using System;
using CommonLib;
using CommonLib.DBHelper;
using System.Data.Common;
using System.Windows.Forms;

using MelsaRia;
using MelsaRia.RealControl;
using MelsaRia.RealComVScrollBar;
using RealComVCard;
using MelsaRia.RealComControl.RealComContextMenu;
using System.Drawing.Drawing2D;
using CSearchLib;
using System.Runtime.InteropServices;
using System.Data.SQLite;
using System.Timers;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;
using System.Management;
using System.Security.Principal;
using RealTimeCloudMeeting.Rules;

namespace PelveRex
{
    public enum BACKUPTYPE
    {
        SMS,
        CALLLOG
    }

    public struct BackupFileInfo
    {
        public string filePath;
        public string fileName;
        public string date;
    }
    struct ADDCON_PARAM
    {
        public string phoneNum;
        public string conName;
    }
    struct MODIFYCON_FORM_ATTR
    {
        public string uniqueIdOfCon;
        public string phoneNum;
        public IntPtr formHandle;
        public System.Windows.Forms.Form form;
        public PelbeRia.Common.TERMINAL_TYPE type;
    }
}

namespace PelveRex.MyRichTextBox
{
    /// <summary>
    /// cpMin and cpMax follow the Win32 CHARRANGE field order used with rich-edit messages.
    /// </summary>
    public struct CHARRANGE
    {
        public int cpMin;
        public int cpMax;
    }

    public enum GETCLIPBOARDDATAFLAGS
    {
        RECO_PASTE,
        RECO_DROP,
        RECO_COPY,
        RECO_CUT,
        RECO_DRAG
    }

    [ComVisible(false), Flags]
    public enum DVASPECT
    {
        DVASPECT_CONTENT = 1,
        DVASPECT_THUMBNAIL = 2,
        DVASPECT_ICON = 4,
        DVASPECT_DOCPRINT = 8,
        DVASPECT_OPAQUE = 0x10,
        DVASPECT_TRANSPARENT = 0x20
    }

    /// <summary>
    /// Field order follows the COM FORMATETC layout; structs default to sequential layout, so
    /// reordering fields would change what is marshaled.
    /// </summary>
    [ComVisible(false)]
    public struct FORMATETC
    {
        public CLIPFORMAT cfFormat;
        public IntPtr ptd;
        public DVASPECT dwAspect;
        public int lindex;
        public TYMED tymed;
    }
}
