/*
 * File and folder helpers: retrying move, copy, create and delete, extension tests, size
 * formatting, name cleaning, drive space and file watching. The retrying methods share one
 * pattern: run the steps, and on any exception sleep 300 ms and try again until the times count is
 * used up, then rethrow the last exception. They call one another, so a move or copy also retries
 * inside the nested create and delete helpers. File watching keeps a shared map from a registered
 * path to its callback, and the watcher events look callbacks up in it by full path.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Xaml;

namespace Core.Utils
{
    public class FileUtil
    {
        /// <summary>
        /// Maps a watched file path to its callback. Entries are never removed here. Registration and
        /// the watchers' thread-pool callbacks use it at the same time.
        /// </summary>
        static ConcurrentDictionary<string, Action> FileWatcherActions = new ConcurrentDictionary<string, Action>();

        /// <summary>
        /// Deletes dest first because Directory.Move fails when the target exists. With times = 5
        /// there are five attempts and four 300 ms sleeps; a times of 1 or less allows one attempt.
        /// </summary>
        public static void DirectoryMove(string source, string dest, int times = 5)
        {
            while (true)
            {
                try
                {
                    DirectoryDelete(dest);
                    Directory.Move(source, dest);
                    break;
                }
                catch (Exception ex)
                {
                    if ((times = times - 1) <= 0)
                    {
                        throw ex;
                    }
                    Thread.Sleep(300);
                }
            }
        }

        /// <summary>
        /// Creates the folders first so each file's target folder exists, then copies the files
        /// with overwrite. Each target path is the source path with the source text replaced by
        /// dest; for example, source C:\a and dest D:\b turn C:\a\x\f.txt into D:\b\x\f.txt.
        /// </summary>
        public static void DirectoryCopy(string source, string dest)
        {
            DirectoryCreate(dest);
            foreach (string dirPath in Directory.GetDirectories(source, "*", SearchOption.AllDirectories))
            {
                DirectoryCreate(dirPath.Replace(source, dest));
            }

            //使用新的文件名，复制文件
            foreach (string newPath in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                FileCopy(newPath, newPath.Replace(source, dest));
            }
        }

        /// <summary>
        /// An existing folder is left as it is and counts as success.
        /// </summary>
        public static void DirectoryCreate(string source, int times = 5)
        {
            while (true)
            {
                try
                {
                    DirectoryUnLock(source, times);
                    if (!Directory.Exists(source)) Directory.CreateDirectory(source);
                    break;
                }
                catch (Exception ex)
                {
                    if ((times = times - 1) <= 0)
                    {
                        throw ex;
                    }
                    Thread.Sleep(300);
                }
            }
        }

        /// <summary>
        /// A missing folder counts as success; an existing one is deleted with all of its contents.
        /// </summary>
        public static void DirectoryDelete(string source, int times = 5)
        {
            while (true)
            {
                try
                {
                    DirectoryUnLock(source, times);
                    if (Directory.Exists(source))
                    {
                        DirectoryClose(source);
                        Directory.Delete(source, true);
                    }
                    break;
                }
                catch (Exception ex)
                {
                    if ((times = times - 1) <= 0)
                    {
                        throw ex;
                    }
                    Thread.Sleep(300);
                }
            }
        }

        public static void DirectoryClose(string source)
        {
        }

        public static void DirectoryUnLock(string source, int times = 5)
        {
        }

        /// <summary>
        /// Clears the target first because File.Move fails when dest exists. The nested create and
        /// delete calls have their own retry loops, five attempts each by default, so one failing
        /// step can retry many times before the outer count runs out.
        /// </summary>
        public static void FileMove(string source, string dest, int times = 5)
        {
            while (true)
            {
                try
                {
                    FileUnLock(dest, times);
                    DirectoryCreate(Path.GetDirectoryName(dest));
                    FileDelete(dest);
                    File.Move(source, dest);
                    break;
                }
                catch (Exception ex)
                {
                    if ((times = times - 1) <= 0)
                    {
                        throw ex;
                    }
                    Thread.Sleep(300);
                }
            }
        }

        /// <summary>
        /// Overwrites dest and creates its folder first.
        /// </summary>
        public static void FileCopy(string source, string dest, int times = 5)
        {
            while (true)
            {
                try
                {
                    FileUnLock(dest, times);
                    DirectoryCreate(Path.GetDirectoryName(dest));
                    File.Copy(source, dest, true);
                    break;
                }
                catch (Exception ex)
                {
                    if ((times = times - 1) <= 0)
                    {
                        throw ex;
                    }
                    Thread.Sleep(300);
                }
            }
        }

        /// <summary>
        /// Keeps dest's folder and name but takes source's extension; for example, source a.pdf and
        /// dest out\b.doc copy to out\b.pdf. A missing source throws before any copy.
        /// </summary>
        public static void FileCopyFollowSourceExt(string source, string dest)
        {
            if (!File.Exists(source))
            {
                throw new Exception("文件" + source + "未找到");
            }
            FileCopy(source, Path.ChangeExtension(dest, Path.GetExtension(source)));
        }

        /// <summary>
        /// Copies the one existing variant of source among the given extensions and keeps that
        /// extension on dest. Example: with .doc and .docx and only a.docx present, the copy goes
        /// to dest's name with .docx. If none is found, nothing is copied and no error is raised;
        /// if two or more are found, it throws.
        /// </summary>
        public static void FileCopyWithOneExistExt(string source, string dest, params string[] exts)
        {
            List<string> extlist = new List<string>();
            foreach (string ext in exts)
            {
                if (File.Exists(Path.ChangeExtension(source, ext)))
                {
                    extlist.Add(ext);
                }
            }
            if (extlist.Count > 1)
            {
                throw new Exception("找到多个文件" + Path.GetFileNameWithoutExtension(source) + "[" + extlist.Join("、") + "]");
            }
            else if (extlist.Count == 1)
            {
                FileCopy(Path.ChangeExtension(source, extlist[0]), Path.ChangeExtension(dest, extlist[0]));
            }
        }

        /// <summary>
        /// True when source exists with any one of the extensions; an empty list gives false.
        /// </summary>
        public static bool FileExists(string filepath, params string[] exts)
        {
            foreach (string ext in exts)
            {
                if (File.Exists(Path.ChangeExtension(filepath, ext)))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// A missing file counts as success.
        /// </summary>
        public static void FileDelete(string source, int times = 5)
        {
            while (true)
            {
                try
                {
                    if (File.Exists(source))
                    {
                        FileUnLock(source, times);
                        File.Delete(source);
                    }
                    break;
                }
                catch (Exception ex)
                {
                    if ((times = times - 1) <= 0)
                    {
                        throw ex;
                    }
                    Thread.Sleep(300);
                }
            }
        }
        /// <summary>
        /// Deletes each existing variant of source with the given extensions and skips the missing
        /// ones.
        /// </summary>
        public static void FileDelete(string source, params string[] exts)
        {
            foreach (string ext in exts)
            {
                string filepath = Path.ChangeExtension(source, ext);
                if (File.Exists(filepath))
                {
                    FileDelete(filepath);
                }
            }
        }

        public static void FileUnLock(string source, int times = 5)
        {
        }

        /// <summary>
        /// The file must exist now. A second registration of a path already in the map is ignored
        /// and keeps the first callback. The watcher covers only this file name in its folder, and
        /// its Created, Changed and Deleted events all run the same callback.
        /// </summary>
        public static void FileRegistWatcher(string source, Action action)
        {
            if (!File.Exists(source))
            {
                throw new Exception("文件不存在[" + source + "]");
            }
            if (!FileWatcherActions.ContainsKey(source))
            {
                FileSystemWatcher watcher = new FileSystemWatcher(Path.GetDirectoryName(source), Path.GetFileName(source));
                watcher.EnableRaisingEvents = true;
                watcher.IncludeSubdirectories = false;
                watcher.Created += new FileSystemEventHandler(FileWatcher_Changed);
                watcher.Changed += new FileSystemEventHandler(FileWatcher_Changed);
                watcher.Deleted += new FileSystemEventHandler(FileWatcher_Changed);
                watcher.Error += FileHelper_Error;
                FileWatcherActions.TryAdd(source, action);
            }
        }

        private static void FileHelper_Error(object sender, ErrorEventArgs e)
        {
        }

        private static void FileWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            // The lookup key is e.FullPath, so a callback runs only if that string equals the path
            // given at registration, and each raised event runs it once.
            if (FileWatcherActions.ContainsKey(e.FullPath) && FileWatcherActions[e.FullPath] != null)
            {
                FileWatcherActions[e.FullPath].Invoke();
            }
        }

        #region 文件扩展判断

        public static int MaxImageSize { get; set; } = 2048;

        /// <summary>
        /// The comparison ignores case and expects ext with its dot; for example, A.PNG matches
        /// .png. Only the last extension counts, so a.tar.gz has .gz.
        /// </summary>
        static bool IsExtension(string path, string ext)
        {
            return Path.GetExtension(path).ToLower() == ext.ToLower();
        }

        public static bool IsDocName(string path)
        {
            return IsExtension(path, ".doc");
        }

        public static bool IsDocxName(string path)
        {
            return IsExtension(path, ".docx");
        }

        public static bool IsXlsName(string path)
        {
            return IsExtension(path, ".xls");
        }

        public static bool IsXlsxName(string path)
        {
            return IsExtension(path, ".xlsx");
        }

        public static bool IsPDFName(string path)
        {
            return IsExtension(path, ".pdf");
        }

        /// <summary>
        /// Matches .png, .jpg, .jpeg, .bmp and .gif only.
        /// </summary>
        public static bool IsImageName(string path)
        {
            return IsExtension(path, ".png") || IsExtension(path, ".jpg") || IsExtension(path, ".jpeg") || IsExtension(path, ".bmp") || IsExtension(path, ".gif");
        }

        #endregion

        #region 文件其他判断

        /// <summary>
        /// 获取文件大小（带单位）
        /// </summary>
        /// <param name="filePath">文件路径</param>
        public static string GetFileSize(string filePath)
        {
            //创建一个文件对象
            long size;
            // Opens the file only to read its length, so a missing file throws.
            using (FileStream fs = File.OpenRead(filePath))
            {
                size = fs.Length;
            }
            double d = 1;
            // Finds the first unit whose next power of 1024 is larger than the size and divides by
            // the power before it. Example: for 1536, 1536/1024 is not below 1, so d becomes 1024;
            // 1536/1048576 is below 1, which gives 1.50 KB, and the n2 format adds culture group
            // separators. Sizes of 1024 PB or more fall through to the raw byte count.
            for (int i = 0; i < suffixes.Length; i++)
            {
                var p = Math.Pow(1024, (i + 1));
                if (size / p < 1)
                {
                    return (size / d).ToString("n2") + suffixes[i];
                }
                d = p;
            }
            return size.ToString();
        }

        private static readonly string[] suffixes =
            { " B", " KB", " MB", " GB", " TB", " PB" };

        /// <summary>
        ///  获取文件大小（带单位）
        /// </summary>
        /// <param name="filesize">输入文件的字节数</param>
        /// <returns>经过计算后带单位的大小 字符串</returns>
        public static string GetFileSize(long filesize)
        {
            // Never shows bytes: anything under 1 MB is in KB, so 500 gives 0.49 KB and 1536 gives
            // 1.50 KB, and 1 GB or more stays in GB. Negative input returns 0 with no unit. The
            // downloader's progress text uses this overload.
            try
            {
                //大于 等于1GB
                if (filesize >= 1024 * 1024 * 1024)
                {
                    return string.Format("{0:0.00} GB", (double)filesize / (1024 * 1024 * 1024));
                }
                else if (filesize >= 1024 * 1024) //大于 等于1MB
                {
                    return string.Format("{0:0.00} MB", (double)filesize / (1024 * 1024));
                }
                else if (filesize < 0)
                {
                    return "0";
                }
                else
                {
                    return string.Format("{0:0.00} KB", (double)filesize / 1024);
                }
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 去除windows路径无效字符
        /// </summary>
        public static string RemoveInvalidFileNameChars(string fileName)
        {
            // Null, empty or whitespace-only input returns null, not an empty string.
            if (string.IsNullOrWhiteSpace(fileName)) return null;

            char[] invalidChars = Path.GetInvalidFileNameChars();
            string invalidCharsRemoved = new string(invalidChars);

            StringBuilder sbOutput = new StringBuilder();
            foreach (char c in fileName)
            {
                // Drops, rather than replaces, each character Windows forbids in a file name; for
                // example, a:b?.txt becomes ab.txt.
                if (!invalidCharsRemoved.Contains(c))
                {
                    sbOutput.Append(c);
                }
            }

            return sbOutput.ToString();
        }


        /// <summary> 
        /// 获取指定驱动器的空间总大小(单位为B) 
        /// </summary> 
        /// <param name="str_HardDiskName">驱动器名称，如 C:\ </param> 
        public static long GetHardDiskSpace(string str_HardDiskName)
        {
            // drive.Name is compared exactly, so the argument must be in the form C:\ with the
            // trailing backslash and in the same case; no match returns 0.
            long totalSize = new long();
            System.IO.DriveInfo[] drives = System.IO.DriveInfo.GetDrives();
            foreach (System.IO.DriveInfo drive in drives)
            {
                if (drive.Name == str_HardDiskName)
                {
                    totalSize = drive.TotalSize;
                }
            }
            return totalSize;
        }

        /// <summary> 
        /// 获取指定驱动器的剩余空间总大小(单位为B) 
        /// </summary> 
        /// <param name="str_HardDiskName">驱动器名称，如 C:\ </param> 
        public static long GetHardDiskFreeSpace(string str_HardDiskName)
        {
            // Uses the same matching as GetHardDiskSpace; TotalFreeSpace does not account for
            // per-user disk quotas.
            long freeSpace = new long();
            System.IO.DriveInfo[] drives = System.IO.DriveInfo.GetDrives();
            foreach (System.IO.DriveInfo drive in drives)
            {
                if (drive.Name == str_HardDiskName)
                {

                    freeSpace = drive.TotalFreeSpace;
                }
            }
            return freeSpace;

        }

        public static string SanitizeFileName(string fileName)
        {
            // Replaces with _ each character that is not a CJK ideograph in U+4E00 to U+9FA5, an
            // ASCII letter, a digit, an underscore or a hyphen. For example, a b.txt becomes
            // a_b_txt, so the dot before an extension is replaced too.
            string pattern = @"[^\u4e00-\u9fa5a-zA-Z0-9_\-]";
            string sanitizedFileName = Regex.Replace(fileName, pattern, "_");
            return sanitizedFileName;
        }

        #endregion
    }
}
