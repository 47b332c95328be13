// Stand-in for the vendor's zip library (namespace _3S.CoDeSys.Compression.Zip): only the members
// its callers use (ZipEntry, ZipOutputStream, ZipInputStream, ZipFile), written on System.IO.Compression.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace _3S.CoDeSys.Compression.Zip
{
    /// <summary>An entry of a zip archive: its name (with '/' separators), time and size.</summary>
    public class ZipEntry
    {
        internal ZipArchiveEntry ArchiveEntry;

        public ZipEntry(string name)
        {
            Name = name;
            DateTime = DateTime.Now;
        }

        internal ZipEntry(ZipArchiveEntry archiveEntry)
        {
            ArchiveEntry = archiveEntry;
            Name = archiveEntry.FullName;
            DateTime = archiveEntry.LastWriteTime.LocalDateTime;
            Size = archiveEntry.Length;
            CompressedSize = archiveEntry.CompressedLength;
        }

        public string Name { get; private set; }
        public DateTime DateTime { get; set; }
        public long Size { get; set; }
        public long CompressedSize { get; private set; }
        public bool IsDirectory { get { return Name.EndsWith("/") || Name.EndsWith("\\"); } }
        public bool IsFile { get { return !IsDirectory; } }
    }

    /// <summary>Writes a zip archive to a stream, entry by entry.</summary>
    public class ZipOutputStream : Stream
    {
        private readonly Stream _baseStream;
        private ZipArchive _archive;
        private Stream _entryStream;
        private CompressionLevel _level = CompressionLevel.Optimal;

        public ZipOutputStream(Stream baseOutputStream)
        {
            _baseStream = baseOutputStream;
            IsStreamOwner = true;
        }

        /// <summary>Closing this stream closes the underlying one too (default true).</summary>
        public bool IsStreamOwner { get; set; }

        /// <summary>0 stores, 1-5 compresses fast, 6-9 compresses best.</summary>
        public void SetLevel(int level)
        {
            _level = level <= 0 ? CompressionLevel.NoCompression : (level < 6 ? CompressionLevel.Fastest : CompressionLevel.Optimal);
        }

        public void PutNextEntry(ZipEntry entry)
        {
            CloseEntry();
            if (_archive == null)
                _archive = new ZipArchive(_baseStream, ZipArchiveMode.Create, true);
            ZipArchiveEntry archiveEntry = _archive.CreateEntry(entry.Name.Replace('\\', '/'), _level);
            archiveEntry.LastWriteTime = entry.DateTime;
            entry.ArchiveEntry = archiveEntry;
            if (!entry.IsDirectory)
                _entryStream = archiveEntry.Open();
        }

        public void CloseEntry()
        {
            if (_entryStream != null)
            {
                _entryStream.Dispose();
                _entryStream = null;
            }
        }

        /// <summary>Writes the archive's directory; the underlying stream stays open.</summary>
        public void Finish()
        {
            CloseEntry();
            if (_archive == null)
                _archive = new ZipArchive(_baseStream, ZipArchiveMode.Create, true);
            _archive.Dispose();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (_entryStream == null)
                throw new InvalidOperationException("No open entry.");
            _entryStream.Write(buffer, offset, count);
        }

        public override void Flush()
        {
            if (_entryStream != null) _entryStream.Flush();
            _baseStream.Flush();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Finish();
                if (IsStreamOwner) _baseStream.Dispose();
            }
            base.Dispose(disposing);
        }

        public override bool CanRead { get { return false; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return true; } }
        public override long Length { get { throw new NotSupportedException(); } }
        public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public override int Read(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
        public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
        public override void SetLength(long value) { throw new NotSupportedException(); }
    }

    /// <summary>Reads a zip archive entry by entry: GetNextEntry, then Read gives that entry's bytes.</summary>
    public class ZipInputStream : Stream
    {
        private readonly ZipArchive _archive;
        private readonly IEnumerator<ZipArchiveEntry> _entries;
        private Stream _entryStream;

        public ZipInputStream(Stream baseInputStream)
        {
            Stream source = baseInputStream;
            if (!source.CanSeek)
            {
                source = new MemoryStream();
                baseInputStream.CopyTo(source);
                source.Position = 0;
            }
            _archive = new ZipArchive(source, ZipArchiveMode.Read, true);
            _entries = _archive.Entries.GetEnumerator();
        }

        /// <summary>The next entry, or null at the end of the archive.</summary>
        public ZipEntry GetNextEntry()
        {
            if (_entryStream != null)
            {
                _entryStream.Dispose();
                _entryStream = null;
            }
            if (!_entries.MoveNext())
                return null;
            ZipEntry entry = new ZipEntry(_entries.Current);
            if (!entry.IsDirectory)
                _entryStream = _entries.Current.Open();
            return entry;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            return _entryStream == null ? 0 : _entryStream.Read(buffer, offset, count);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_entryStream != null) _entryStream.Dispose();
                _archive.Dispose();
            }
            base.Dispose(disposing);
        }

        public override bool CanRead { get { return true; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return false; } }
        public override long Length { get { throw new NotSupportedException(); } }
        public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public override void Flush() { }
        public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
        public override void SetLength(long value) { throw new NotSupportedException(); }
        public override void Write(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
    }

    /// <summary>A zip archive read from a file or stream: enumerates its entries and opens each.</summary>
    public class ZipFile : IEnumerable, IDisposable
    {
        private readonly ZipArchive _archive;
        private readonly List<ZipEntry> _entries = new List<ZipEntry>();

        public ZipFile(string name) : this(File.OpenRead(name), false) { }

        public ZipFile(Stream stream) : this(stream, true) { }

        private ZipFile(Stream stream, bool leaveOpen)
        {
            _archive = new ZipArchive(stream, ZipArchiveMode.Read, leaveOpen);
            foreach (ZipArchiveEntry archiveEntry in _archive.Entries)
                _entries.Add(new ZipEntry(archiveEntry));
        }

        /// <summary>Number of entries.</summary>
        public long Size { get { return _entries.Count; } }

        public ZipEntry GetEntry(string name)
        {
            return _entries.Find(e => string.Equals(e.Name, name.Replace('\\', '/'), StringComparison.OrdinalIgnoreCase));
        }

        public Stream GetInputStream(ZipEntry entry)
        {
            return entry.ArchiveEntry.Open();
        }

        public IEnumerator GetEnumerator()
        {
            return _entries.GetEnumerator();
        }

        public void Close()
        {
            _archive.Dispose();
        }

        public void Dispose()
        {
            Close();
        }
    }
}
