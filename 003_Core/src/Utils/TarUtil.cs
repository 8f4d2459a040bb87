/*
 * Every reading operation (untar, ExtractToFileDirectory, TruncateFrom and OpenAtEnd) first scans
 * the archive with ReadEntries. That scan records for each entry where its header, data and
 * block-rounded end lie. Writers stream entries with WriteEntry and finish with WriteEnd, which
 * writes the two zero blocks and cuts the file there. Append and AppendPath reopen at the last
 * entry's end, so each addition overwrites the old end blocks. No index is kept, so each call
 * scans the archive again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Core.Utils
{
    /// <summary>
    /// The package file (.8fzckbbs) and each bidder's download are tar archives: a 512-byte header
    /// before each file's blocks, two zero blocks at the end. Entry names are UTF-8 and use "/" whatever
    /// separator the caller passes; a name over 100 bytes goes before its entry as a GNU long-name
    /// record.
    /// </summary>
    public static class TarUtil
    {
        /// <summary>
        /// Headers, data and end markers are all laid out in 512-byte units.
        /// </summary>
        private const int BlockSize = 512;
        /// <summary>
        /// This name goes in the header of a GNU 'L' record, whose data holds the real name of the
        /// next entry.
        /// </summary>
        private const string LongNameEntry = "././@LongLink";

        /// <summary>
        /// For a header at 0 with 700 bytes of data, DataOffset is 512 and End is 1536.
        /// HeaderOffset points at a long-name record instead when the entry has one.
        /// </summary>
        private class Entry
        {
            public string Name;
            public long HeaderOffset;
            public long DataOffset;
            public long Size;
            public long End;
            public char Type;
        }

        /// <summary>
        /// Writes an archive that holds nothing.
        /// </summary>
        public static void EmptyTar(string tarFile)
        {
            // 1024 zero bytes are exactly the two end blocks, with no entries before them.
            File.WriteAllBytes(tarFile, new byte[BlockSize * 2]);
        }

        /// <summary>
        /// Packs every file under dir, named by its path below dir.
        /// </summary>
        public static void tar(string dir, string tarFile)
        {
            // FileMode.Create replaces an existing archive.
            using (FileStream output = new FileStream(tarFile, FileMode.Create))
            {
                // Passing dir as both base and folder names every entry by its path below dir.
                WriteFiles(output, dir, dir);
                WriteEnd(output);
            }
        }

        /// <summary>
        /// Unpacks every entry into dir.
        /// </summary>
        public static void untar(string tarFile, string dir)
        {
            // The predicate accepts every entry.
            Extract(tarFile, dir, name => true);
        }

        /// <summary>
        /// Adds one file, named by its file name, to the end of the archive.
        /// </summary>
        public static void Append(string file, string tarFile)
        {
            using (FileStream output = OpenAtEnd(tarFile))
            {
                // Folder parts are dropped. Two files with the same name become two entries, and
                // when unpacking, the later one overwrites the earlier.
                WriteEntry(output, Path.GetFileName(file), file);
                WriteEnd(output);
            }
        }

        /// <summary>
        /// Adds path (a file, or every file under a folder) to the end of the archive, named by its
        /// path below baseDir.
        /// </summary>
        public static void AppendPath(string baseDir, string path, string tarFile)
        {
            using (FileStream output = OpenAtEnd(tarFile))
            {
                // A path that is neither a file nor an existing folder makes Directory.GetFiles
                // throw DirectoryNotFoundException.
                if (File.Exists(path))
                {
                    WriteEntry(output, RelativeName(baseDir, path), path);
                }
                else
                {
                    // Names are still relative to baseDir. With baseDir C:\w and path C:\w\a, a
                    // file C:\w\a\x.pdf is stored as "a/x.pdf".
                    WriteFiles(output, baseDir, path);
                }
                WriteEnd(output);
            }
        }

        /// <summary>
        /// Cuts the archive off before the first entry named entryName, dropping it and all after it. An
        /// archive without that entry is left as it is.
        /// </summary>
        public static void TruncateFrom(string entryName, string tarFile)
        {
            // Normalizing lets "\a\b.pdf" match the stored "a/b.pdf". The comparison below is
            // case-sensitive.
            string name = NormalizeName(entryName);
            using (FileStream stream = new FileStream(tarFile, FileMode.Open, FileAccess.ReadWrite))
            {
                Entry entry = ReadEntries(stream).FirstOrDefault(e => e.Name == name);
                if (entry != null)
                {
                    // HeaderOffset includes any long-name record, so that record is cut off
                    // together with its entry.
                    stream.Position = entry.HeaderOffset;
                    // WriteEnd also sets the file length, which drops every byte after the new end
                    // blocks.
                    WriteEnd(stream);
                }
            }
        }

        /// <summary>
        /// Unpacks into dir, under their own names, the entries named entryName, or matching it where it
        /// holds wildcards: "*.tar" takes every .tar at the top of the archive.
        /// </summary>
        public static void ExtractToFileDirectory(string tarFile, string entryName, string dir)
        {
            string name = NormalizeName(entryName);
            // Other characters are escaped. "*" matches any run without '/' and "?" matches one
            // character other than '/', so "*.tar" matches "a.tar" but not "d/a.tar".
            Regex pattern = new Regex("^" + Regex.Escape(name).Replace(@"\*", "[^/]*").Replace(@"\?", "[^/]") + "$");
            Extract(tarFile, dir, pattern.IsMatch);
        }

        private static string NormalizeName(string name)
        {
            return name.Replace('\\', '/').TrimStart('/');
        }

        private static string RelativeName(string baseDir, string file)
        {
            // The trailing separator is trimmed so the substring begins at a separator, which
            // NormalizeName removes. For base "C:\w\" and file "C:\w\d\x.pdf", the name is
            // "d/x.pdf". The file must lie under baseDir.
            string root = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            return NormalizeName(Path.GetFullPath(file).Substring(root.Length));
        }

        private static void Extract(string tarFile, string dir, Func<string, bool> wanted)
        {
            using (FileStream input = new FileStream(tarFile, FileMode.Open, FileAccess.Read))
            {
                // The whole entry list is read before any file is written.
                foreach (Entry entry in ReadEntries(input).Where(e => wanted(e.Name)))
                {
                    string target = Path.Combine(dir, entry.Name.Replace('/', Path.DirectorySeparatorChar));
                    // Folder entries ('5') become folders. The writers in this class never produce
                    // them, only '0' and 'L' records.
                    if (entry.Type == '5')
                    {
                        Directory.CreateDirectory(target);
                        continue;
                    }
                    // Parent folders are created first, because FileMode.Create does not create
                    // them.
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    using (FileStream output = new FileStream(target, FileMode.Create))
                    {
                        // ReadEntries left the stream elsewhere, so it seeks to this entry's data.
                        input.Position = entry.DataOffset;
                        Copy(input, output, entry.Size);
                    }
                }
            }
        }

        /// <summary>
        /// The file and folder entries, read up to the end blocks or the end of the stream.
        /// </summary>
        private static List<Entry> ReadEntries(Stream stream)
        {
            List<Entry> entries = new List<Entry>();
            byte[] header = new byte[BlockSize];
            string longName = null;
            long longNameOffset = 0;
            stream.Position = 0;
            // The scan stops at the first all-zero block or at a short read, so a block cut off at
            // the end of a file is ignored.
            while (ReadBlock(stream, header) && header.Any(b => b != 0))
            {
                long headerOffset = stream.Position - BlockSize;
                // The size field is octal text at offset 124. PadLeft(1,'0') turns an empty field
                // into "0", so "00000001274" gives 700.
                long size = Convert.ToInt64(ReadText(header, 124, 12).Trim(' ', '\0').PadLeft(1, '0'), 8);
                char type = (char)header[156];
                long dataOffset = stream.Position;
                // The data is rounded up to whole blocks, so 700 bytes end at DataOffset + 1024,
                // and 0 bytes take no blocks.
                long end = dataOffset + (size + BlockSize - 1) / BlockSize * BlockSize;
                stream.Position = end;
                // An 'L' record is not an entry. Its data is remembered as the next entry's name,
                // together with the record's own offset.
                if (type == 'L')
                {
                    byte[] nameBytes = new byte[size];
                    stream.Position = dataOffset;
                    stream.Read(nameBytes, 0, nameBytes.Length);
                    stream.Position = end;
                    // The writer ends the name with a NUL, which is trimmed here.
                    longName = Encoding.UTF8.GetString(nameBytes).TrimEnd('\0');
                    longNameOffset = headerOffset;
                    continue;
                }
                string name = ReadText(header, 0, 100);
                string prefix = ReadText(header, 345, 155);
                // The ustar prefix field, when filled, holds the leading folders of a name too
                // long for the 100-byte field.
                if (ReadText(header, 257, 5) == "ustar" && prefix.Length > 0)
                {
                    name = prefix + "/" + name;
                }
                entries.Add(new Entry
                {
                    Name = NormalizeName(longName ?? name).TrimEnd('/'),
                    HeaderOffset = longName != null ? longNameOffset : headerOffset,
                    DataOffset = dataOffset,
                    Size = size,
                    End = end,
                    Type = type
                });
                // A long name applies only to the single entry that follows its record.
                longName = null;
            }
            return entries;
        }

        private static bool ReadBlock(Stream stream, byte[] block)
        {
            int read = 0;
            int count;
            // Short reads are joined until the block is full, and false means the stream ended
            // first.
            while (read < block.Length && (count = stream.Read(block, read, block.Length - read)) > 0)
            {
                read += count;
            }
            return read == block.Length;
        }

        private static string ReadText(byte[] header, int offset, int length)
        {
            // A header text field ends at its first NUL, or at the field's end when it has none.
            int end = Array.IndexOf(header, (byte)0, offset, length);
            return Encoding.UTF8.GetString(header, offset, (end < 0 ? offset + length : end) - offset);
        }

        /// <summary>
        /// Opens the archive for writing just before its end blocks.
        /// </summary>
        private static FileStream OpenAtEnd(string tarFile)
        {
            // OpenOrCreate lets Append start a new archive. An empty file has no entries, so
            // writing begins at 0.
            FileStream stream = new FileStream(tarFile, FileMode.OpenOrCreate, FileAccess.ReadWrite);
            Entry last = ReadEntries(stream).LastOrDefault();
            // Writing from last.End overwrites the old end blocks, and the caller's WriteEnd puts
            // them back after the new entries.
            stream.Position = last == null ? 0 : last.End;
            return stream;
        }

        private static void WriteFiles(Stream output, string baseDir, string dir)
        {
            // Only files are listed, so empty folders are not stored.
            foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
            {
                WriteEntry(output, RelativeName(baseDir, file), file);
            }
        }

        private static void WriteEntry(Stream output, string name, string file)
        {
            FileInfo info = new FileInfo(file);
            byte[] nameBytes = Encoding.UTF8.GetBytes(name);
            // The limit counts UTF-8 bytes, not characters. A name of 40 Chinese characters takes
            // 120 bytes and gets a long-name record.
            if (nameBytes.Length > 100)
            {
                // The extra zero byte is the NUL that ReadEntries trims off.
                byte[] longName = new byte[nameBytes.Length + 1];
                Array.Copy(nameBytes, longName, nameBytes.Length);
                WriteHeader(output, Encoding.ASCII.GetBytes(LongNameEntry), longName.Length, 'L', info.LastWriteTimeUtc);
                output.Write(longName, 0, longName.Length);
                WritePadding(output, longName.Length);
            }
            // WriteHeader keeps only the first 100 bytes of a long name. Readers take the full
            // name from the 'L' record before it.
            WriteHeader(output, nameBytes, info.Length, '0', info.LastWriteTimeUtc);
            // FileShare.ReadWrite allows packing a file that another handle holds open for
            // writing.
            using (FileStream input = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                // Exactly the length read into info is copied, matching the size already written
                // in the header.
                Copy(input, output, info.Length);
            }
            WritePadding(output, info.Length);
        }

        private static void WriteHeader(Stream output, byte[] name, long size, char type, DateTime modified)
        {
            byte[] header = new byte[BlockSize];
            Array.Copy(name, header, Math.Min(name.Length, 100));
            // 420 is octal 644, the permission bits rw-r--r--. Owner and group IDs are written as
            // 0.
            WriteOctal(header, 100, 8, 420);
            WriteOctal(header, 108, 8, 0);
            WriteOctal(header, 116, 8, 0);
            WriteOctal(header, 124, 12, size);
            // The modification time is stored as seconds since the Unix epoch in UTC.
            WriteOctal(header, 136, 12, (long)(modified - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds);
            header[156] = (byte)type;
            Encoding.ASCII.GetBytes("ustar\0" + "00").CopyTo(header, 257);
            // The tar checksum is the byte sum of the header with its own field filled with
            // spaces. It is written as six octal digits and a NUL, leaving the last space.
            for (int i = 148; i < 156; i++)
            {
                header[i] = (byte)' ';
            }
            WriteOctal(header, 148, 7, header.Sum(b => (long)b));
            output.Write(header, 0, header.Length);
        }

        private static void WriteOctal(byte[] header, int offset, int length, long value)
        {
            // The digits are zero-padded to length-1 and followed by a NUL, so size 700 in a
            // 12-byte field becomes "00000001274\0".
            Encoding.ASCII.GetBytes(Convert.ToString(value, 8).PadLeft(length - 1, '0') + "\0").CopyTo(header, offset);
        }

        private static void WritePadding(Stream output, long size)
        {
            // This fills up the last block: 700 bytes need 324 more, and 1024 bytes need none.
            int padding = (int)((BlockSize - size % BlockSize) % BlockSize);
            output.Write(new byte[padding], 0, padding);
        }

        private static void WriteEnd(Stream output)
        {
            output.Write(new byte[BlockSize * 2], 0, BlockSize * 2);
            // Cutting the length here removes stale bytes when the archive is rewritten in place
            // by TruncateFrom or over old end blocks.
            output.SetLength(output.Position);
        }

        private static void Copy(Stream input, Stream output, long size)
        {
            byte[] buffer = new byte[81920];
            int read;
            // Copying stops after size bytes, or earlier if the input runs out.
            while (size > 0 && (read = input.Read(buffer, 0, (int)Math.Min(buffer.Length, size))) > 0)
            {
                output.Write(buffer, 0, read);
                size -= read;
            }
        }
    }
}
