/*
 * Declares rapi.dll entry points and wraps CeCreateProcess to start a program on a device
 * connected to the desktop. The two CreateProcess overloads report failure differently. The one
 * taking a command line throws an Exception that carries the device error in hex. The
 * single-argument overload never throws and returns a status code instead.
 */
namespace WMRAPIHelper
{
    using System;
    using System.Runtime.InteropServices;

    public class RAPIRun
    {
        [DllImport("rapi.dll", CharSet = CharSet.Unicode)]
        internal static extern int CeCloseHandle(IntPtr hObject);

        [DllImport("rapi.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern int CeGetLastError();

        [DllImport("rapi.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern int CeRapiGetError();

        [DllImport("rapi.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern int CeRapiUninit();

        /// <summary>
        /// Sequential layout mirrors the native structure that CeCreateProcess fills in through the
        /// ref argument.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct PROCESS_INFORMATION
        {
            public IntPtr hProcess;
            public IntPtr hThread;
            public int dwProcessId;
            public int dwThreadId;
        }

        [DllImport("rapi.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool CeCreateProcess(string pszImageName, string pszCmdLine, IntPtr psaProcess, IntPtr psaThread, [MarshalAs(UnmanagedType.Bool)] bool fInheritHandles, int fdwCreate, IntPtr pvEnvironment, IntPtr pszCurDir, IntPtr psiStartInfo, ref PROCESS_INFORMATION pi);

        public void CreateProcess(string FileName, string CommandLine)
        {
            PROCESS_INFORMATION pi = new PROCESS_INFORMATION();
            int lError;
            // A null command line is sent as an empty string.
            if (CommandLine == null)
            {
                lError = 0;
                if (CeCreateProcess(FileName, string.Empty, IntPtr.Zero, IntPtr.Zero, false, 0, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, ref pi))
                {
                    lError = CeGetLastError();
                }
                else
                {
                    throw new Exception("Error " + lError.ToString("x") + ": Cannot Create Process");
                }
            }
            else
            {
                // On failure the device's last error is read straight away and formatted in hex,
                // so an error of 2 yields "Error 2: Cannot Create Process".
                if (!CeCreateProcess(FileName, CommandLine, IntPtr.Zero, IntPtr.Zero, false, 0, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, ref pi))
                {
                    lError = CeGetLastError();
                    throw new Exception("Error " + lError.ToString("x") + ": Cannot Create Process");
                }
            }
        }

        /// <summary>
        /// Returns 0x4e20 when the process starts, 0x4e22 for the error value -2147024875, and
        /// 0x4e2a for any other failure. Anything that throws, including a failure to load
        /// rapi.dll, gives 0x4e2b.
        /// </summary>
        public int CreateProcess(string FileName)
        {
            try
            {
                PROCESS_INFORMATION pi = new PROCESS_INFORMATION();
                int lError = 0;
                if (CeCreateProcess(FileName, string.Empty, IntPtr.Zero, IntPtr.Zero, false, 0, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, ref pi))
                {
                    lError = CeGetLastError();
                    return 0x4e20;
                }
                // CeRapiGetError is checked first because it reports failures of the RAPI
                // connection itself rather than of the process on the device.
                lError = CeRapiGetError();
                if (lError == -2147024875)
                {
                    //fail to start
                    int hR = CeRapiUninit();
                    return 0x4e22;

                }
                if (lError != 0)
                {
                    lError = CeGetLastError();
                }
                return 0x4e2a;
            }
            catch (Exception)
            {
                return 0x4e2b;
            }
        }
    }
}
