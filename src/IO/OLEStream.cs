/*
 * Exposes a named stream inside an OLE compound file storage as a read-only .NET Stream. Reads,
 * seeks, length and position pass straight through to the OpenMcdf stream. Writing and resizing
 * throw NotSupportedException, and disposing releases the wrapped stream.
 */
using System.IO;
using Brimerel.GCMS.Win32;
using OpenMcdf;

namespace Brimerel.GCMS.IO
{
    /// <summary>
    /// A stream of an OLE compound file.
    /// </summary>
    public sealed class OLEStream : Stream
    {
        private readonly CfbStream m_stream;

        public OLEStream(OLEStorage storage, string name, StgMode mode)
        {
            m_stream = storage.Storage.OpenStream(name);
        }

        public override bool CanRead => m_stream.CanRead;

        public override bool CanSeek => m_stream.CanSeek;

        /// <summary>
        /// Reports false to match Write and SetLength, which both throw.
        /// </summary>
        public override bool CanWrite => false;

        public override long Length => m_stream.Length;

        public override long Position
        {
            get => m_stream.Position;
            set => m_stream.Position = value;
        }

        /// <summary>
        /// Nothing is buffered, since the stream never writes.
        /// </summary>
        public override void Flush()
        {
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            return m_stream.Read(buffer, offset, count);
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            return m_stream.Seek(offset, origin);
        }

        public override void SetLength(long value)
        {
            throw new System.NotSupportedException();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            throw new System.NotSupportedException();
        }

        protected override void Dispose(bool disposing)
        {
            // The wrapped stream is released only on explicit disposal, not from a finalizer.
            if (disposing)
                m_stream.Dispose();
            base.Dispose(disposing);
        }
    }
}
