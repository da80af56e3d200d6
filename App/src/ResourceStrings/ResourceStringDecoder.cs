/*
 * Decodes and caches strings from its own embedded resource by id, offset and size, each passed
 * masked by an XOR constant. A miss loads the resource, moves the start by the caller's signing
 * token and copies the bytes. It XORs them with a Random stream seeded by the masked id and
 * decodes them as UTF-16.
 */
namespace ResourceStrings
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Text;

    internal static class ResourceStringDecoder
    {
        private static Dictionary<int, string> cache;

        [MethodImpl(MethodImplOptions.Synchronized)]
        internal static string LoadString(int id, int offset, int size)
        {
            // XOR is one-to-one, so distinct ids never share a cache entry, and a repeated id
            // returns before the resource is read again.
            int key = id ^ 1443117503;
            if ((cache != null) && cache.ContainsKey(key))
            {
                return cache[key];
            }
            byte[] buffer;
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            using (Stream stream = executingAssembly.GetManifestResourceStream("1db6215d9d93405fad736fd3ccb7c03f"))
            {
                buffer = new byte[stream.Length];
                stream.Read(buffer, 0, Convert.ToInt32(stream.Length));
            }
            int srcOffset = offset;
            Assembly callingAssembly = Assembly.GetCallingAssembly();
            byte[] publicKeyToken = callingAssembly.GetName().GetPublicKeyToken();
            // A signed caller has an 8-byte token, read as two Int32 halves whose XOR is folded
            // into the start; other callers use the fixed constant.
            if ((publicKeyToken != null) && (publicKeyToken.Length == 8))
            {
                int tokenLow = BitConverter.ToInt32(publicKeyToken, 0);
                int tokenHigh = BitConverter.ToInt32(publicKeyToken, 4);
                srcOffset ^= tokenLow ^ tokenHigh;
            }
            else
            {
                srcOffset ^= 1999644282;
            }
            int length = size ^ 611303314;
            byte[] dst = new byte[length];
            int position = 0;
            // Any index beyond the buffer throws IndexOutOfRangeException, so offset and size must
            // map inside the resource.
            for (int i = srcOffset; i < (srcOffset + length); i++)
            {
                dst[position++] = buffer[i];
            }
            byte[] keyStream = new byte[length];
            Random random = new Random(key);
            random.NextBytes(keyStream);
            for (int j = 0; j < length; j++)
            {
                dst[j] = (byte) (dst[j] ^ keyStream[j]);
            }
            // Encoding.Unicode takes two bytes per character, so 10 decoded bytes give 5
            // characters.
            string str = Encoding.Unicode.GetString(dst);
            if (cache == null)
            {
                cache = new Dictionary<int, string>();
            }
            cache.Add(key, str);
            return str;
        }
    }
}
