/*
 * Manages a project file that is stored as a tar archive and unpacked into a per-session working
 * directory. The constructor picks a default layout of drive, dated folder and timestamp folder.
 * InitSln records the project's path parts, rebuilds a fresh working directory, registers it for
 * cleanup on exit, optionally extracts the archive into it, and finally sets IsLoaded. Save waits
 * for IsLoaded, tars the working directory into a .tmp file beside the project, copies that over
 * the project file and deletes the .tmp, making three attempts in total. SavingLocker is the
 * shared lock that keeps saves from overlapping.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Controls;
using Core.Enums;
using Core.Services;
using Core.Utils;

namespace Core.Model
{
    [Serializable]
    public class SolutionModel : NotifyModel
    {
        /// <summary>
        /// The working directory for this project.
        /// </summary>
        public string WorkDir
        {
            get => _workDir;
            set
            {
                if (string.Equals(_workDir, value, StringComparison.Ordinal)) return;
                _workDir = value;
                OnPropertyChanged(P.WorkDir);
            }
        }
        private string _workDir = string.Empty;

        public string WorkDirTemp
        {
            get => _WorkDirTemp;
            set
            {
                if (string.Equals(_WorkDirTemp, value, StringComparison.Ordinal)) return;
                _WorkDirTemp = value;
                OnPropertyChanged(P.WorkDirTemp);
            }
        }
        private string _WorkDirTemp = string.Empty;

        public string WorkRoot
        {
            get => _WorkRoot;
            set
            {
                if (string.Equals(_WorkRoot, value, StringComparison.Ordinal)) return;
                _WorkRoot = value;
                OnPropertyChanged(P.WorkRoot);
            }
        }
        private string _WorkRoot = string.Empty;
        /// <summary>
        /// InitSln sets this to WorkDir with "SWAP" appended directly, with no separator, so it
        /// names a sibling such as &lt;timestamp&gt;SWAP rather than a subfolder.
        /// </summary>
        private string TempSwapDir = string.Empty;
        private List<string> ListSlnChanges = new List<string>();

        private object SavingLocker = new object();

        public string LocatedDir
        {
            get => 文件目录; set
            {
                if (string.Equals(文件目录, value, StringComparison.Ordinal)) return;
                文件目录 = value;
                OnPropertyChanged(P.LocatedDir);
            }
        }
        private string 文件目录;

        public string SlnName
        {
            get => _SlnName; set
            {
                if (string.Equals(_SlnName, value, StringComparison.Ordinal)) return;
                _SlnName = value;
                OnPropertyChanged(P.SlnName);
            }
        }
        private string _SlnName;

        public string FullName
        {
            get => _fullName;
            set
            {
                if (string.Equals(_fullName, value, StringComparison.Ordinal)) return;
                _fullName = value;
                OnPropertyChanged(P.FullName);
            }
        }
        private string _fullName;

        public bool IsLoaded
        {
            get => _isLoaded;
            set
            {
                if (_isLoaded == value) return;
                _isLoaded = value;
                // Save polls this flag before archiving, so it must only become true once the
                // working directory is ready.
                this.RaisePropertyChanged("IsLoaded");
            }
        }
        private bool _isLoaded;

        /// <summary>
        /// A public field with no notification; Save writes it at the start of each attempt and
        /// again after a successful copy.
        /// </summary>
        public DateTime LastSavedDt = DateTime.Now;


        public SolutionModel()
        {
            // Layout is <drive>\JALLEBEX\Datas\<yyyy-MM-dd>\<whole seconds since 1970 UTC>, with
            // TEMP beneath that.
            this.WorkRoot = Path.Combine(this.GetDrive(), "JALLEBEX", "Datas", DateTime.Now.ToString("yyyy-MM-dd"));
            // Convert.ToInt64 rounds the elapsed seconds to the nearest whole number, so 12.6 s
            // gives 13. Two instances built within the same second get the same folder name.
            string timeStamp = this.GetTimeStamp();
            this.WorkDir = Path.Combine(this.WorkRoot, timeStamp);
            this.WorkDirTemp = Path.Combine(this.WorkDir, "TEMP");
        }

        /// <summary>
        /// Starts from the root of SlnService.ExesRoot. The loop then overwrites that with every
        /// ready fixed drive in the order GetDrives returns them, so the last one wins: with C:\
        /// and D:\ both fixed and ready, the result is D:\. The install root is kept only when no
        /// ready fixed drive is found.
        /// </summary>
        public string GetDrive()
        {
            //默认安装盘符
            string theDrive = Path.GetPathRoot(SlnService.ExesRoot);

            foreach (var drive in DriveInfo.GetDrives())
            {
                if (drive.IsReady && drive.DriveType == DriveType.Fixed)
                {
                    theDrive = drive.Name;
                }
            }
            return theDrive;
        }

        /// <summary>
        /// Subtracting a DateTime ignores Kind, so the epoch built with Unspecified kind still
        /// gives seconds since 1970 UTC when taken from UtcNow.
        /// </summary>
        private string GetTimeStamp() => Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds).ToString();

        /// <summary>
        /// Any existing file is removed first, so the new project always starts as an empty archive
        /// from TarUtil.EmptyTar.
        /// </summary>
        public void CreateSln(string sln)
        {
            if (File.Exists(sln))
            {
                FileUtil.FileDelete(sln, 5);
            }
            TarUtil.EmptyTar(sln);
        }

        /// <summary>
        /// With null or empty sln, FullName, SlnName and LocatedDir keep their old values, but a
        /// new working directory is still built and IsLoaded is still set.
        /// </summary>
        public void InitSln(string sln, bool extract = true)
        {
            if (!string.IsNullOrEmpty(sln))
            {
                this.FullName = sln;
                this.SlnName = Path.GetFileNameWithoutExtension(sln);
                this.LocatedDir = Path.GetDirectoryName(sln);
            }

            this.WorkDir = Path.Combine(this.WorkRoot, this.GetTimeStamp());
            this.WorkDirTemp = Path.Combine(this.WorkDir, "TEMP");
            this.TempSwapDir = this.WorkDir + "SWAP";

            // A re-init within the same second produces the same folder name. Deleting before
            // creating therefore ensures the archive is extracted into an empty directory.
            FileUtil.DirectoryDelete(this.WorkDir, 5);
            FileUtil.DirectoryCreate(this.WorkDir, 5);

            //加入临时文件夹以便程序退出时清理
            SlnService.TempDirsClearOnQuit.Add(this.WorkDir);

            if (!string.IsNullOrEmpty(sln))
            {
                // With extract false the working directory is left empty, yet the model is still
                // marked loaded.
                if (extract)
                {
                    //解压工程
                    TarUtil.untar(sln, this.WorkDir);
                }
            }
            // Set last so that Save, which waits on this flag, cannot archive a directory that is
            // still being extracted.
            this.IsLoaded = true;
        }

        public void SaveData()
        {
            try
            {
                lock (this.SavingLocker)
                {
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 保存整个工程
        /// </summary>
        public void Save()
        {

            // The lock is held while waiting for IsLoaded, so other Save callers queue behind this
            // one until it finishes.
            lock (this.SavingLocker)
            {
                while (!this.IsLoaded)
                {
                    Thread.Sleep(100);
                }

                // Three attempts in all: the first failure leaves 2, the second 1, and the third
                // reaches 0, which logs and rethrows.
                int retryCount = 3;
                while (true)
                {
                    try
                    {
                        this.LastSavedDt = DateTime.Now;

                        // The temporary archive sits beside the project file, for example
                        // D:\p\a.bid becomes D:\p\a.tmp.
                        string fileName = Path.ChangeExtension(this.FullName, "tmp");

                        // Removes a leftover .tmp from an earlier attempt so tar writes a fresh
                        // file.
                        FileUtil.FileDelete(fileName, 5);
                        TarUtil.tar(this.WorkDir, fileName);

                        if (File.Exists(this.FullName))
                        {
                            FileInfo fileInfo = new FileInfo(this.FullName);
                            // A read-only project file would block the overwrite, so the attribute
                            // is cleared first.
                            if (fileInfo.IsReadOnly)
                            {
                                fileInfo.IsReadOnly = false;
                                fileInfo.Attributes = FileAttributes.Normal;
                            }
                        }
                        // The project file is replaced only after the whole archive has been
                        // written to the .tmp file.
                        FileUtil.FileCopy(fileName, this.FullName, 5);
                        FileUtil.FileDelete(fileName, 5);

                        this.LastSavedDt = DateTime.Now;
                        break;
                    }
                    catch (Exception ex)
                    {
                        if (--retryCount <= 0)
                        {
                            Log.Error("保存工程文件异常：", ex);
                            // After the third failure the exception is logged and passed to the
                            // caller, and the lock is released as the method exits.
                            throw ex;
                        }
                        Thread.Sleep(100);
                    }
                }
            }
        }


    }
}
