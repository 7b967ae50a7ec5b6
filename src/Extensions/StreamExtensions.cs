/*
 * Reads a seekable stream fully into bytes, or reads one line as bytes or as ASCII text; the ASCII
 * reader wraps the byte-line reader.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace WELVOVIO.Framework.Core.Extensions
{
    public static class StreamExtensions
    {

        public static Byte[] ReadAllBytes(this Stream stream)
        {
            // Sized from Length; if Read returns 0 early, the unread tail of the buffer stays
            // zero.
            Byte[] buffer = new Byte[stream.Length];
            Int32 nBytesToRead = (Int32)stream.Length;
            Int32 nBytesRead = 0;
            while (nBytesToRead > 0)
            {
                // Reads at most 10 bytes per call.
                Int32 n = stream.Read(buffer, nBytesRead, Math.Min(10, nBytesToRead));
                if (n == 0)
                    break;

                nBytesRead += n;
                nBytesToRead -= n;
            }
            return (buffer);
        }
        public static String ReadLineAsAsciiString(this Stream stream)
        {
            var buffer = ReadLineAsBytes(stream);
            if (!buffer.IsNotNull())
                return null;
            return Encoding.ASCII.GetString(buffer);
        }

        public static Byte[] ReadLineAsBytes(this Stream stream)
        {
            using (MemoryStream mem = new MemoryStream())
            {
                Int32 currentByte;
                Char c;
                // CR and LF are dropped and LF ends the line, so "ab\r\n" yields two bytes; a
                // blank line yields an empty array, while null means the stream ended before any
                // byte was read.
                do{
                    currentByte = stream.ReadByte();
                    if (currentByte == -1 && mem.Length > 0)
                        break;
                    if (currentByte == -1 && mem.Length == 0)
                        return null;
                    c = (Char)currentByte;
                    if(c != '\r' && c != '\n')
                        mem.WriteByte((Byte)currentByte);
                }while(c != '\n');
                return mem.ToArray();
            }
        }

    }

}
