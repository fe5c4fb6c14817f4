using System;
using System.IO;
using Brimerel.GCMS.Win32;
using OpenMcdf;

namespace Brimerel.GCMS.IO
{
    /// <summary>
    /// A storage of an OLE compound file: the file's root storage, or a storage inside it.
    /// </summary>
    public sealed class OLEStorage : IDisposable
    {
        private readonly RootStorage m_root;

        /// <summary>
        /// Opens the root storage of a compound file.
        /// </summary>
        public OLEStorage(string file, StgMode mode)
        {
            m_root = RootStorage.OpenRead(file);
            Storage = m_root;
        }

        private OLEStorage(Storage storage)
        {
            Storage = storage;
        }

        internal Storage Storage { get; private set; }

        /// <summary>
        /// Opens a storage held in this one.
        /// </summary>
        public OLEStorage OpenStorage(string name, StgMode mode)
        {
            return new OLEStorage(Storage.OpenStorage(name));
        }

        public void Dispose()
        {
            // Only the root owns the file; the storages inside it close with it.
            if (m_root != null)
                m_root.Dispose();
        }
    }
}
