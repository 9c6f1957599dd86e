/*
 * Obscures strings by XOR-ing their UTF-8 bytes with a repeating key and wrapping the result in
 * Base64. Because XOR undoes itself, one routine both encodes and decodes.
 */
using System;
using System.Text;

namespace Common
{
    /// <summary>
    /// Encrypt utility class. 
    /// </summary>
    public class DataProtection
    {
        // Encoding key.
        public static Byte[] Key = Guid.NewGuid().ToByteArray();

        /// <summary>
        /// Key is a fresh random GUID in each run, so Encode output can only be turned back by
        /// Decode within the same process.
        /// </summary>
        public static string Encode(string value)
        {
            return Convert.ToBase64String(Encode(Encoding.UTF8.GetBytes(value), Key));
        }
        public static string Decode(string value)
        {
            return Encoding.UTF8.GetString(Encode(Convert.FromBase64String(value), Key));
        }
        public static string Encrypt(string value, string key)
        {
            return Convert.ToBase64String(Encode(Encoding.UTF8.GetBytes(value), Encoding.UTF8.GetBytes(key)));
        }
        public static string Decrypt(string value, string key)
        {
            return Encoding.UTF8.GetString(Encode(Convert.FromBase64String(value), Encoding.UTF8.GetBytes(key)));
        }
        /// <summary>
        /// Modifies bytes in place and returns the same array. The key index wraps, so a 3-byte key
        /// applies key[0], key[1], key[2], key[0] and so on across the input.
        /// </summary>
        private static Byte[] Encode(Byte[] bytes, Byte[] key)
        {
            for (int i = 0, j = 0; i < bytes.Length; i++)
            {
                bytes[i] ^= key[j];
                if (++j == key.Length) j = 0;
            }
            return bytes;
        }
    }
}
