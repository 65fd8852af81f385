/*
 * Exception whose message is the system text for a Win32 error code, looked up with FormatMessage.
 * With ALLOCATE_BUFFER the system allocates the text, which is copied as a UTF-16 string and then
 * freed; if no text is returned, the message is empty. The parameterless constructor reads
 * Marshal.GetLastWin32Error, so it belongs right after the failing call.
 */
using System;
using System.Runtime.InteropServices;

namespace IxriVia.Win32
{
    public class Win32Exception: Exception
    {
        public static string Win32ErrorMessage(int errorCode)
        {
            string message = "";

            IntPtr lpMsgBuf;
            int dwChars = Win32API.FormatMessage(
                  //to ignre argument 'source' to be able to use null (not supported in C#)
                  Win32API.FORMAT_MESSAGE_FROM_SYSTEM | Win32API.FORMAT_MESSAGE_ALLOCATE_BUFFER |
                  Win32API.FORMAT_MESSAGE_IGNORE_INSERTS,
                  IntPtr.Zero, errorCode, 0, out lpMsgBuf, 0, IntPtr.Zero);

            if (dwChars > 0)
            {
                message = Marshal.PtrToStringUni(lpMsgBuf);
                Marshal.FreeHGlobal(lpMsgBuf);
            }

            return message;
        }


        public Win32Exception()
            : base(Win32ErrorMessage(Marshal.GetLastWin32Error()))
        {
        }

        public Win32Exception(int errorCode)
            : base(Win32ErrorMessage(errorCode))
        {
        }
    }
}
