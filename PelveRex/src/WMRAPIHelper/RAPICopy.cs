/*
 * Copies files between the PC and a Windows Mobile device through RAPI functions imported from
 * rapi.dll. The device file is opened with CeCreateFile, data moves in chunks of up to 4 KB
 * through a shared buffer, and the handle is released with CeCloseHandle. CopyAutoUpdaterXmlToPC
 * pulls a fixed XML file from the helper's install folder to a local path. The two RapiFile
 * overloads push a local file into that folder and create the folder once if the first open fails.
 * All methods share the handle, buffer, counters and stream kept in instance fields, so calls on
 * one instance must not overlap, and none of them starts the RAPI session the calls need.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;

namespace WMRAPIHelper
{
    public class RAPICopy
    {
        /// <summary>
        /// Like the Win32 calls they mirror, these return nonzero on success, except CeCreateFile,
        /// which signals failure with INVALID_HANDLE_VALUE (-1).
        /// </summary>
        [DllImport("rapi.dll", CharSet = CharSet.Unicode)]
        internal static extern int CeCloseHandle(IntPtr hObject);

        [DllImport("rapi.dll", CharSet = CharSet.Unicode)]
        internal static extern int CeWriteFile(
            IntPtr hFile,
            byte[] lpBuffer,
            int nNumberOfbytesToWrite,
            ref int lpNumberOfbytesWritten,
            int lpOverlapped);

        /// <summary>
        /// Callers pass 128 as the attributes, the same value as FILE_ATTRIBUTE_NORMAL.
        /// </summary>
        [DllImport("rapi.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern IntPtr CeCreateFile(
            string lpFileName,
            uint dwDesiredAccess,
            int dwShareMode,
            int lpSecurityAttributes,
            int dwCreationDisposition,
            int dwFlagsAndAttributes,
            int hTemplateFile);

        // File access constants
        private const uint GENERIC_WRITE = 0x40000000;
        private const uint GENERIC_READ = 0x80000000;

        // File creation constants
        private const short CREATE_NEW = 1;
        private const short CREATE_ALWAYS = 2;
        private const short OPEN_EXISTING = 3;

        // File attributes
        private const short FILE_ATTRIBUTE_NORMAL = 0x80;

        // Error codes
        private const short INVALID_HANDLE_VALUE = -1;

        // Create
        [DllImport("rapi.dll", CharSet = CharSet.Unicode)]
        internal static extern int CeCreateDirectory(string lpPathName, uint lpSecurityAttributes);


        /// <summary>
        /// Copies a file from one device path to another without passing data through the PC.
        /// </summary>
        [DllImport("rapi.dll", CharSet = CharSet.Unicode)]
        internal static extern bool CeCopyFile(
          string lpExistingFileName,
          string lpNewFileName,
          bool bFailIfExists);


        [DllImport("rapi.dll", CharSet = CharSet.Unicode)]
        internal static extern uint CeRapiGetError();

        [DllImport("rapi.dll", CharSet = CharSet.Unicode)]
        internal static extern uint CeGetLastError();

        [DllImport("rapi.dll ", CharSet = CharSet.Unicode)]
        internal static extern int CeReadFile(
           IntPtr hFile,
           byte[] lpBuffer,
           int nNumberOfBytesToRead,
           ref int lpNumberOfBytesRead,
           int lpOverlapped
           );


        public void   CopyAutoUpdaterXmlToPC(string toPath)
        {
            // Open a handle to the remote file
            string RemoteFileName = @"\Program Files\TorraTix_ContactHandle_WM\AutoUpdater.xml";
            // Opens the existing device file read-only; if it is missing, the method returns
            // without creating any local file.
            remoteFile = CeCreateFile(RemoteFileName, GENERIC_READ, 0, 0, OPEN_EXISTING, 128, 0);
            if (remoteFile == (IntPtr)INVALID_HANDLE_VALUE)
            {
            }
            else
            {

                // The first chunk is read before the local file exists. The loop stops when
                // CeReadFile fails or reports 0 bytes, which marks end of file.
                long success = CeReadFile(remoteFile, buffer, buffer.Length, ref bytesread, 0);
                try
                {
                // FileMode.Create replaces any existing local file.
                localFile = new FileStream(toPath, FileMode.Create);

                // Copy the downloaded file to the local directory
                int byteswritten = 0;
                while (success != 0x00000000 && bytesread > 0)
                {
                    localFile.Write(buffer, 0, bytesread);
                    byteswritten += bytesread;
                    success = CeReadFile(remoteFile, buffer, buffer.Length, ref bytesread, 0);
                }
                }
                finally
                {
                // close files
                if (localFile != null) localFile.Close();
                CeCloseHandle(remoteFile);
                }
            }
        }
        public void RapiFile(string fromPath,string remoteFileName)
        {
            // The name is joined under RemoteFilePath, so it is a name inside the helper folder.
            remoteFileName = RemoteFilePath + "\\" + remoteFileName;
            
            // CREATE_ALWAYS overwrites an existing device file. A failure here is treated as a
            // missing folder, so the folder is created once and the open retried.
            remoteFile = CeCreateFile(remoteFileName, GENERIC_WRITE, 0, 0, CREATE_ALWAYS, 128, 0);

            if (remoteFile == (IntPtr)INVALID_HANDLE_VALUE)
            {
                CeCreateDirectory(RemoteFilePath, 0);
                remoteFile = CeCreateFile(remoteFileName, GENERIC_WRITE, 0, 0, CREATE_ALWAYS, 128, 0);

            }
            if (remoteFile == (IntPtr)INVALID_HANDLE_VALUE)
            {
                
                // A second failure reaches the caller as an exception, with no device handle open.
                throw new Exception("Could not create remote file");
            } 
            try
            {
                localFile = new FileStream(fromPath, FileMode.Open);
            }
            catch
            {
                CeCloseHandle(remoteFile);
                throw;
            }
            // A non-empty file under 4 KB shrinks the buffer to the file size. Because buffer is a field,
            // later calls on this instance keep the smaller chunk size.
            if (localFile.Length > 0 && buffer.Length > localFile.Length)
            {
                buffer = new byte[(int)localFile.Length];
            }


            // Read the local file and write to the remote file - try to read 4KB chunks
            filepos = 0;
            // filepos was just set to 0, so this read fills the buffer from its start. Later reads
            // also use offset 0, and filepos only counts bytes sent.
            bytesread = localFile.Read(buffer, filepos, buffer.Length);
            while (bytesread > 0)
            {
                filepos += bytesread;
                // CeWriteFile returns 0 on failure; the device handle is closed before the
                // exception is thrown.
                if (!Convert.ToBoolean(CeWriteFile(remoteFile, buffer, bytesread, ref byteswritten, 0)))
                {
                    localFile.Close();
                    CeCloseHandle(remoteFile);
                    throw new Exception("Could not write to remote file");
                }
                // A local read error closes both files and reaches the caller.
                try
                {
                    bytesread = localFile.Read(buffer, 0, buffer.Length);
                }
                catch (Exception)
                {
                    localFile.Close();
                    CeCloseHandle(remoteFile);
                    throw;
                }
            }
            // close files
            localFile.Close();
            CeCloseHandle(remoteFile);
        }
        /// <summary>
        /// Sends fromPath to the fixed RemoteFileName in the helper folder, with the same
        /// create-and-retry step and chunk loop as the other overload.
        /// </summary>
        public void RapiFile(string fromPath)
        {      
          

            remoteFile = CeCreateFile(RemoteFileName, GENERIC_WRITE, 0, 0, CREATE_ALWAYS, 128, 0);

            if (remoteFile == (IntPtr)INVALID_HANDLE_VALUE)
            {
                CeCreateDirectory(RemoteFilePath, 0);
                remoteFile = CeCreateFile(RemoteFileName, GENERIC_WRITE, 0, 0, CREATE_ALWAYS, 128, 0);

            }
            if (remoteFile == (IntPtr)INVALID_HANDLE_VALUE)
            {
                throw new Exception("Could not create remote file");
            }
            // Read the local file and write to the remote file - try to read 4KB chunks
            localFile = new FileStream(fromPath, FileMode.Open);
            filepos = 0;
            bytesread = localFile.Read(buffer, filepos, buffer.Length);
            while (bytesread > 0)
            {
                filepos += bytesread;
                if (!Convert.ToBoolean(CeWriteFile(remoteFile, buffer, bytesread, ref byteswritten, 0)))
                {
                    localFile.Close();
                    CeCloseHandle(remoteFile);
                    throw new Exception("Could not write to remote file");
                }
                try
                {
                    bytesread = localFile.Read(buffer, 0, buffer.Length);
                }
                catch (Exception)
                {
                    localFile.Close();
                    CeCloseHandle(remoteFile);
                    throw;
                }
            }
            // close files
            localFile.Close();
            CeCloseHandle(remoteFile);
        }

        /// <summary>
        /// Device handle reused by every method and closed at the end of each successful copy.
        /// </summary>
        private IntPtr remoteFile = IntPtr.Zero;
        private string RemoteFileName = @"\Program Files\TorraTix_ContactHandle_WM\TorraTix_ContactHandle_WM.exe";
        private string RemoteFilePath = @"\Program Files\TorraTix_ContactHandle_WM";
        /// <summary>
        /// Chunk buffer shared by all copies: 4096 bytes unless RapiFile(fromPath, remoteFileName)
        /// shrank it for a small file.
        /// </summary>
        private byte[] buffer = new byte[4096];   // for reads/writes
        private int bytesread = 0;
        private int byteswritten = 0;  // both are out params for the CeReadFile and CeWriteFile
        /// <summary>
        /// Running count of bytes sent by an upload.
        /// </summary>
        private int filepos = 0;
        private FileStream localFile = null;
    }
}
