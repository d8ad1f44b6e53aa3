/*
 * Opens a byte array as a zip archive and returns each entry's uncompressed bytes, keyed by its
 * full name. CardTests.Zip builds such arrays, with entries named table0, table1 and so on.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace Commom.Helper
{
    public static class ZipUtils
    {
        public static Dictionary<string, byte[]> DecompressionData(byte[] data)
        {
            var result = new Dictionary<string, byte[]>();
            using (var archive = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
            {
                foreach (var entry in archive.Entries)
                {
                    using (var entryStream = entry.Open())
                    using (var buffer = new MemoryStream())
                    {
                        entryStream.CopyTo(buffer);
                        // This is an indexer assignment, so a repeated entry name keeps the bytes
                        // of the last such entry.
                        result[entry.FullName] = buffer.ToArray();
                    }
                }
            }
            return result;
        }
    }
}
