using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Torritix.Services.PHome.Common
{
    /// <summary>
    /// Converts between strings and secure strings.
    /// </summary>
    public static class SecureStringExtensions
    {
        /// <summary>
        /// Creates a read only secure string holding the text.
        /// </summary>
        /// <param name="text">The text</param>
        /// <returns>The secure string</returns>
        public static SecureString CreateSecureString(this string text)
        {
            SecureString secureString = new SecureString();
            foreach (char c in text)
            {
                secureString.AppendChar(c);
            }
            secureString.MakeReadOnly();
            return secureString;
        }

        /// <summary>
        /// Gets the text that the secure string holds.
        /// </summary>
        /// <param name="secureString">The secure string</param>
        /// <returns>The text</returns>
        public static string ConvertSecureStringToString(this SecureString secureString)
        {
            IntPtr text = Marshal.SecureStringToGlobalAllocUnicode(secureString);
            try
            {
                return Marshal.PtrToStringUni(text);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(text);
            }
        }
    }
}
