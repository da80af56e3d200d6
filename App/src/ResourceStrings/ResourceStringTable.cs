/*
 * Looks up a string by id, and on the first request extracts it from an embedded resource where it
 * is stored XOR-masked. The start depends on the offset and the calling assembly's public key
 * token, and the length comes from size. The bytes are unmasked with a keystream seeded from the
 * id and decoded, and the result is cached for later calls.
 */
namespace ResourceStrings
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Text;

    internal static class ResourceStringTable
    {
        private static Dictionary<int, string> cache;

        [MethodImpl(MethodImplOptions.Synchronized)]
        internal static string LoadString(int id, int offset, int size)
        {
            // The masked id is both the cache key and the Random seed, so it must match the id
            // used when the bytes were masked.
            int key = id ^ 1095918677;
            if ((cache != null) && cache.ContainsKey(key))
            {
                return cache[key];
            }
            byte[] buffer;
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            using (Stream stream = executingAssembly.GetManifestResourceStream("2be88960bf104d2486b51572eaf4f619"))
            {
                buffer = new byte[stream.Length];
                stream.Read(buffer, 0, Convert.ToInt32(stream.Length));
            }
            int srcOffset = offset;
            Assembly callingAssembly = Assembly.GetCallingAssembly();
            byte[] publicKeyToken = callingAssembly.GetName().GetPublicKeyToken();
            if ((publicKeyToken != null) && (publicKeyToken.Length == 8))
            {
                int tokenLow = BitConverter.ToInt32(publicKeyToken, 0);
                int tokenHigh = BitConverter.ToInt32(publicKeyToken, 4);
                srcOffset ^= tokenLow ^ tokenHigh;
            }
            else
            {
                srcOffset ^= 1591112577;
            }
            // A negative length here makes new byte[] throw OverflowException.
            int length = size ^ 1268874347;
            byte[] dst = new byte[length];
            int position = 0;
            for (int i = srcOffset; i < (srcOffset + length); i++)
            {
                dst[position++] = buffer[i];
            }
            byte[] keyStream = new byte[length];
            Random random = new Random(key);
            random.NextBytes(keyStream);
            // XOR applied twice with the same byte cancels, which turns the stored bytes back into
            // the original UTF-16 bytes.
            for (int j = 0; j < length; j++)
            {
                dst[j] = (byte) (dst[j] ^ keyStream[j]);
            }
            string str = Encoding.Unicode.GetString(dst);
            if (cache == null)
            {
                cache = new Dictionary<int, string>();
            }
            // Add cannot meet an existing key, because a hit returned earlier under the same lock.
            cache.Add(key, str);
            return str;
        }
    }
}
