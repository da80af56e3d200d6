using System.Collections.Generic;
using System;
using System.IO;
using System.Reflection;
using System.Text;
namespace App.Resources
{
    /// <summary>
    /// All state is static and guarded by SyncRoot. The cache only grows and lives as long as the
    /// application domain.
    /// </summary>
    internal static class ResourceStringsB
    {
        private static readonly object SyncRoot = new object();
        private static Dictionary<int, string> Cache;

        internal static string DecryptStringB(int b, int n, int s)
        {
            // Also seeds the mask below, so two calls with equal b share one cached string even if
            // n and s differ.
            int key = b ^ 418692703;
            lock (SyncRoot)
            {
                if (Cache != null && Cache.ContainsKey(key))
                {
                    return Cache[key];
                }
                Assembly assembly = Assembly.GetExecutingAssembly();
                byte[] data;
                // The whole resource is read on every cache miss, however short the requested
                // slice is.
                using (Stream stream = assembly.GetManifestResourceStream("7448566f11e4478881a5767672c190f2"))
                {
                    data = new byte[stream.Length];
                    stream.Read(data, 0, Convert.ToInt32(stream.Length));
                }
                int offset = n;
                byte[] token = assembly.GetName().GetPublicKeyToken();
                // Only an 8-byte token takes part in the offset. A missing or other-sized token
                // falls back to a fixed value instead.
                if (token != null && token.Length == 8)
                {
                    unchecked
                    {
                        int tokenLow = System.BitConverter.ToInt32(token, 0);
                        int tokenHigh = System.BitConverter.ToInt32(token, 4);
                        offset ^= tokenLow ^ tokenHigh;
                    }
                }
                else
                {
                    offset ^= 1336180875;
                }
                int length = s ^ 1572939336;
                byte[] buffer = new byte[length];
                int index = 0;
                for (int position = offset; position < offset + length; position++)
                {
                    // A slice running past the end of the resource throws before anything is
                    // cached, so a later call with the same key tries again.
                    buffer[index++] = data[position];
                }
                byte[] mask = new byte[length];
                Random random = new Random(key);
                random.NextBytes(mask);
                for (int i = 0; i < length; i++)
                {
                    buffer[i] ^= mask[i];
                }
                string result = Encoding.Unicode.GetString(buffer);
                if (Cache == null)
                {
                    Cache = new Dictionary<int, string>();
                }
                // Cannot meet a duplicate key, because the miss was checked under the same lock.
                Cache.Add(key, result);
                return result;
            }
        }
    }
}
