/*
 * Wraps a stream and a BinaryReader that uses the encoding given at construction. Each OpenRead
 * first closes whatever is open, then opens either a read-only memory stream over a byte array or
 * a file stream. Close releases the reader, writer and stream and sets each to null.
 */
using System.IO;
using System.Text;

namespace Stars
{
    // 二进制模型数据文件：从字节数组或文件打开，用 Reader 按给定编码读取
    public class UEBinaryFile
    {
        private readonly Encoding mEncoding;
        private Stream mStream;

        public UEBinaryFile(Encoding encoding)
        {
            mEncoding = encoding;
        }

        public BinaryReader Reader
        {
            get;
            private set;
        }

        public BinaryWriter Writer
        {
            get;
            private set;
        }

        public bool OpenRead(byte[] data)
        {
            // Closing first means a failed open leaves no reader at all rather than the previous
            // one.
            Close();
            if (null == data)
            {
                return false;
            }
            // Passing false makes the stream read-only, so reading can't change the caller's
            // array.
            mStream = new MemoryStream(data, false);
            Reader = new BinaryReader(mStream, mEncoding);
            return true;
        }

        public bool OpenRead(string pathname)
        {
            Close();
            // An empty path or a missing file returns false with Reader left null.
            if (string.IsNullOrEmpty(pathname) || !File.Exists(pathname))
            {
                return false;
            }
            mStream = File.OpenRead(pathname);
            Reader = new BinaryReader(mStream, mEncoding);
            return true;
        }

        /// <summary>
        /// Can be called again at any time; each part is closed only if it is set, then set to
        /// null.
        /// </summary>
        public void Close()
        {
            if (null != Reader)
            {
                Reader.Close();
                Reader = null;
            }
            if (null != Writer)
            {
                Writer.Close();
                Writer = null;
            }
            if (null != mStream)
            {
                mStream.Dispose();
                mStream = null;
            }
        }
    }
}
