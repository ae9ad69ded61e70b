// Replacement of Unity.IO.Compression's CompressionMode; its value is that of System.IO.Compression.
namespace Unity.IO.Compression
{
    public enum CompressionMode
    {
        Decompress = System.IO.Compression.CompressionMode.Decompress
    }
}
