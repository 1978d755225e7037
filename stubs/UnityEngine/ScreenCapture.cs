// Stand-in for Unity's ScreenCapture: nothing is rendered, so the screenshot is a blank (black) PNG
// of Screen.width x Screen.height, written under Application.persistentDataPath as on a device.
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename)
        {
            var pixels = new MemoryStream();
            using (var zlib = new ZLibStream(pixels, CompressionLevel.Fastest, true))
            {
                var row = new byte[1 + Screen.width]; // filter byte 0, then one grey byte per pixel
                for (int y = 0; y < Screen.height; y++)
                    zlib.Write(row, 0, row.Length);
            }
            var header = new byte[13];
            BigEndian(header, 0, (uint)Screen.width);
            BigEndian(header, 4, (uint)Screen.height);
            header[8] = 8; // bit depth; colour type 0 (grey), default compression, filter and no interlace
            using var file = File.Create(Path.Combine(Application.persistentDataPath, filename));
            file.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(file, "IHDR", header);
            Chunk(file, "IDAT", pixels.ToArray());
            Chunk(file, "IEND", new byte[0]);
        }

        static void Chunk(Stream file, string type, byte[] data)
        {
            var typed = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type, 0, 4, typed, 0);
            data.CopyTo(typed, 4);
            var number = new byte[4];
            BigEndian(number, 0, (uint)data.Length);
            file.Write(number);
            file.Write(typed);
            BigEndian(number, 0, Crc32(typed));
            file.Write(number);
        }

        static void BigEndian(byte[] buffer, int at, uint value)
        {
            for (int i = 0; i < 4; i++)
                buffer[at + i] = (byte)(value >> (24 - 8 * i));
        }

        static uint Crc32(byte[] bytes)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in bytes)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc >> 1) ^ (0xEDB88320 & (0 - (crc & 1)));
            }
            return ~crc;
        }
    }
}
