using System;
using System.Text;
using System.Security.Cryptography;

namespace DalleLia.Helpers
{
    public static class SecurityHelper
    {
        // Create an MD5 sum string of this string
        public static string GetHash(string password)
        {
            // Work out the hash
            byte[] plainTextBytes = System.Text.Encoding.Default.GetBytes(password);

            MD5 md5 = MD5.Create();

            byte[] hash = md5.ComputeHash(plainTextBytes);

            // Convert the hash bytes to a hexadecimal string
            string res = "";
            // Two lowercase hex digits per byte, so the 16-byte MD5 hash always yields a
            // 32-character string.
            foreach (byte b in hash) res += b.ToString("x2");

            return res;
        }
    }
}
