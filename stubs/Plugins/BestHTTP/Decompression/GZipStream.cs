// Stands in for BestHTTP's GZipStream, handing on to System.IO.Compression's.
using System.IO;

namespace BestHTTP.Decompression.Zlib
{
    public class GZipStream : System.IO.Compression.GZipStream
    {
        public GZipStream(Stream stream, CompressionMode mode)
            : base(stream, mode == CompressionMode.Compress ? System.IO.Compression.CompressionMode.Compress : System.IO.Compression.CompressionMode.Decompress)
        {
        }
    }
}
