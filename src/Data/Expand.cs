/*
 * Unpacks a GZip-compressed WPF resource into a file on disk. The resource is fetched by pack URI
 * from the Resources folder and wrapped in a GZipStream, and its decompressed bytes are copied in
 * 1 KB chunks into a newly created destination file.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Windows;
using System.Windows.Resources;

namespace WindowsFirewallControl.Data
{
    public static class Expand
    {
        // Uncompress a GZip compressed resource into a file.

        public static void UncompressResource(string resourceFileName, string destinationFile)
        {
            // Get the compressed file from resources

            StreamResourceInfo info = Application.GetResourceStream(new Uri(string.Format("pack://application:,,,/Resources/{0}", resourceFileName)));

            // When no resource info comes back, nothing is written and no destination file is
            // created.
            if (info == null) return;

            using (Stream stream = info.Stream)
            {
                // File.Create overwrites any existing file at this path.
                using (FileStream destination = File.Create(destinationFile))
                {
                    using (Stream source = new GZipStream(stream, CompressionMode.Decompress))
                    {
                        byte[] buffer = new byte[1024];
                        int read;

                        // Read returns 0 only at the end of the decompressed data, and only the
                        // count actually read is written.
                        while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            destination.Write(buffer, 0, read);
                        }
                    }
                }
            }
        }
    }
}
