/*
 * Decompresses a gzip-compressed resource embedded in the application under its Resources folder
 * and writes the decompressed bytes to a file on disk.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Windows;
using System.Windows.Resources;

namespace WindowsFirewallControl.Utils
{
    public static class Expand
    {
        /// <summary>
        /// Gunzips a resource stream to disk
        /// </summary>
        /// <param name="resourceFileName"></param>
        /// <param name="destinationFile"></param>
        public static void UncompressResource(string resourceFileName, string destinationFile)
        {
            StreamResourceInfo resource = Application.GetResourceStream(new Uri(string.Format("pack://application:,,,/Resources/{0}", resourceFileName)));
            // When no resource stream comes back, the method returns before creating or touching
            // the destination file.
            if (resource == null) return;
            using (Stream sourceStream = resource.Stream)
            using (Stream destStream = File.Create(destinationFile))
            using (Stream decompStream = new GZipStream(sourceStream, CompressionMode.Decompress))
            {
                // Copies in 1024-byte chunks until Read returns 0; File.Create above overwrites
                // any existing destination file.
                byte[] buffer = new byte[1024];
                int len;
                while ((len = decompStream.Read(buffer, 0, buffer.Length)) > 0) destStream.Write(buffer, 0, len);
            }
        }
    }
}
