using System;
using System.IO.Compression;
using System.Security;
using System.Security.Principal;
using System.Runtime.InteropServices;
using Microsoft.Win32;

/*
    This namespace has implemented the following classes:
    
    WinApi;
*/

namespace BelviRio
{
    #region WinApi
    public sealed class WinApi
    {
        public const int S_OK = 0x00000000;
        public const int S_FALSE = 0x00000001;
        /// <summary>
        /// unchecked is required because values with the high bit set exceed int.MaxValue; the cast
        /// reinterprets them as negative HRESULTs.
        /// </summary>
        public const int E_ABORT = unchecked((int)0x80004004);
        /// <summary>
        /// HRESULT wrapping the Win32 error code 0x50 (80) under facility 7.
        /// </summary>
        public const int ERROR_COM_WIN32_FILE_ALREADY_EXISTS = unchecked((int)0x80070050);

        [DllImport("uxtheme.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
        public static extern int SetWindowTheme(IntPtr hWnd, string appName, string partList);

        /// <summary>
        /// The data argument is read according to the command, for example a topic string pointer
        /// or a context number.
        /// </summary>
        [DllImport("hhctrl.ocx", EntryPoint = "HtmlHelpW", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr HtmlHelp(IntPtr hWndCaller,
            [MarshalAs(UnmanagedType.LPWStr)] string helpFile,
            HTMLHelpCommand command,
            IntPtr data /* any;depends on command; */);
        /// <summary>
        /// Returns nonzero on success; the handle must not be used afterwards.
        /// </summary>
        [DllImport("user32")]
  		public static extern Int32 DestroyIcon(IntPtr hIcon);
        [Flags]
        public enum HTMLHelpCommand : uint
        {
            HH_DISPLAY_TOPIC = 0x0000,
            HH_DISPLAY_TOC = 0x0001,
            HH_DISPLAY_INDEX = 0x0002,
            HH_DISPLAY_SEARCH = 0x0003,
            HH_DISPLAY_TEXT_POPUP = 0x000E /* display string resource id or text in a popup window */,
            HH_HELP_CONTEXT = 0x000F /* display mapped numeric value in dwData */,
            HH_CLOSE_ALL = 0x0012 /* close all windows opened directly or indirectly by the caller */,
        }
	}
	#endregion
}
