/*
 * Holds the current solution model, exposes folder paths, and drives overlay flags for the Prism
 * regions DialogRegion and BigContentRegion. Opening methods add or navigate to a view and then
 * set FixAirspace. They set BigContentFixAirspace only when a dialog opens while ShowBigContent is
 * true, and FullWindow clears it instead. Close methods remove the last active view and reset
 * flags only when it was the only one, so stacked views close one at a time. Regions are looked up
 * on every call, so they must exist first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

using Core.UI.Dialog;
using Core.Utils;

using Core.Model;

using Prism.Ioc;
using Prism.Mvvm;
using Prism.Regions;

using System.Windows.Controls;

namespace Core.Services {
    public class SlnService : BindableBase {

        public static string Version { get; set; } = "1.0.0";

        /// <summary>
        /// Used to resolve IRegionManager at call time rather than holding it from construction.
        /// </summary>
        private IContainerProvider _containerProvider;

        private SolutionModel currentSln;

        private bool showDialog = false;
        private bool showBigContent = false;
        private bool fixAirspace = false;
        /// <summary>
        /// Set only when a dialog opens while big content is shown. FullWindow and the closing of a
        /// last dialog or full-window view clear it.
        /// </summary>
        private bool bigContentFixAirspace = false;
        private bool fullContent = false;
        private bool showLoading = false;
        /// <summary>
        /// Static, so it is shared across instances. TryClearTempCache deletes each directory but
        /// leaves the entries in the list.
        /// </summary>
        public static List<String> TempDirsClearOnQuit { get; private set; } = new List<string>();

        public SlnService(IContainerProvider containerProvider) {
            this._containerProvider = containerProvider;
            // CurrentSln starts as a fresh SolutionModel, so SaveSln, OpenSln and CloseSln can use
            // it right after construction.
            this.CurrentSln = new SolutionModel();
        }

        public static String ExesRoot {
            get {
                return AppDomain.CurrentDomain.BaseDirectory;
            }
        }

        public static String AppRoot {
            get {
                // One directory above ExesRoot, the application's base directory.
                return new DirectoryInfo(ExesRoot).Parent.FullName;
            }
        }
        public static String AppDataFolder {
            get {
                return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            }
        }

        public static String TempFolder {
            get {
                // Reads the TMP environment variable as is, so the result is null when TMP is not
                // set.
                return Environment.GetEnvironmentVariable("TMP");
            }
        }

        public SolutionModel CurrentSln {
            get {
                return this.currentSln;
            }
            set {
                // Assigning the same model or one that Equals reports as equal returns early, so
                // no change notification is raised.
                if(Object.Equals(this.currentSln,value)) {
                    return;
                }
                this.currentSln = value;
                this.OnPropertyChanged(PropertyName.CurrentSln);
            }
        }
        public void SaveSln() {
            // Saving is skipped for a model that is not loaded, so calling this with no solution
            // open does nothing.
            if(this.CurrentSln.IsLoaded == true) {
                this.CurrentSln.Save();
            }
        }
        public void OpenSln(String sln) {
            // A missing path throws a plain Exception, not FileNotFoundException, so callers must
            // catch Exception to handle it.
            if(File.Exists(sln) == false) {
                throw new Exception("文件不存在");
            }

            // The existing model is reinitialized in place rather than replaced, so the CurrentSln
            // setter and its notification are not involved.
            this.CurrentSln.InitSln(sln,true);
        }

        public void CloseSln() {
            // The model is only marked unloaded, so the same instance stays bound. The temporary
            // directories are deleted after that.
            this.CurrentSln.IsLoaded = false;
            SlnService.TryClearTempCache();
        }

        public static void TryClearTempCache() {
            try {
                List<string> slnBuildPaths = SlnService.TempDirsClearOnQuit;
                foreach(String slnBuildPath in slnBuildPaths) {
                    // Each delete has its own catch, so one failing directory does not stop the
                    // rest, and those failures are silently ignored.
                    try {
                        FileUtil.DirectoryDelete(slnBuildPath);
                    } catch (Exception) {

                    }
                }
            } catch(Exception ex) {
                // Only failures outside the per-directory deletes reach this warning.
                Log.Warn("删除临时目录失败：" + ex.Message);
            }

        }


        public bool ShowDialog {
            get {
                return this.showDialog;
            }
            set {

                if(this.showDialog == value) {
                    return;
                }
                this.showDialog = value;
                this.RaisePropertyChanged("ShowDialog");
            }
        }


        /// <summary>
        /// 大窗口显示
        /// </summary>
        public bool ShowBigContent {
            get {
                return this.showBigContent;
            }
            set {
                if(this.showBigContent == value) {
                    return;
                }
                this.showBigContent = value;
                this.RaisePropertyChanged("ShowBigContent");
            }
        }
        public bool FixAirspace {
            get {
                return this.fixAirspace;
            }
            set {
                if(this.fixAirspace == value) {
                    return;
                }
                this.fixAirspace = value;
                this.OnPropertyChanged(PropertyName.FixAirspace);
            }
        }
        public bool BigContentFixAirspace {
            get {
                return this.bigContentFixAirspace;
            }
            set {
                if(this.bigContentFixAirspace == value) {
                    return;
                }
                this.bigContentFixAirspace = value;
                this.OnPropertyChanged(PropertyName.BigContentFixAirspace);
            }
        }

        public bool FullContent {
            get {
                return this.fullContent;
            }
            set {
                if(this.fullContent == value) {
                    return;
                }
                this.fullContent = value;
                this.OnPropertyChanged(PropertyName.FullContent);
            }
        }
        /// <summary>
        /// With replace false, the new view stacks on top of existing ones, and CloseFullWindow
        /// later removes them one at a time.
        /// </summary>
        public void FullWindow(String path,bool replace = false) {
            IRegionManager regionManager = this._containerProvider.Resolve<IRegionManager>();
            IRegion bigContentRegion = regionManager.Regions["BigContentRegion"];
            if(replace) {
                bigContentRegion.RemoveAll();
            }
            // The flags are set in the navigation callback, which does not inspect the result, so
            // they change even if navigation fails.
            regionManager.RequestNavigate("BigContentRegion",path,nr => {
                this.FixAirspace = true;
                this.BigContentFixAirspace = false;
                this.ShowBigContent = true;
            });
        }

        public void FullWindow(UserControl userControl,bool replace = false) {
            IRegionManager regionManager = this._containerProvider.Resolve<IRegionManager>();
            IRegion bigContentRegion = regionManager.Regions["BigContentRegion"];
            if(replace) {
                bigContentRegion.RemoveAll();
            }

            // Unlike the path overload, the flags are set right after Add, with no callback.
            bigContentRegion.Add(userControl);

            this.FixAirspace = true;
            this.BigContentFixAirspace = false;
            this.ShowBigContent = true;
        }
        public void CloseFullWindow() {
            IRegionManager regionManager = this._containerProvider.Resolve<IRegionManager>();
            IRegion bigContentRegion = regionManager.Regions["BigContentRegion"];
            // All active views are enumerated to count them and keep the last one seen, which is
            // the one removed. Example: with three stacked views, count is 3, the third is removed
            // and the flags stay set. With one view, the region empties and all three flags are
            // cleared.
            IEnumerator<Object> enu = bigContentRegion.ActiveViews.GetEnumerator();
            int count = 0;
            Object currentView = null;
            while(enu.MoveNext()) {
                count = count + 1;
                currentView = enu.Current;
                Console.WriteLine(currentView);
            }
            // An empty region leaves count at 0 and currentView null, so nothing is removed and no
            // flag changes.
            if(currentView != null) {
                bigContentRegion.Remove(currentView);
            }
            if(count == 1) {
                this.BigContentFixAirspace = false;
                this.FixAirspace = false;
                this.ShowBigContent = false;

            }


        }

        public void CloseDialog() {
            IRegionManager regionManager = this._containerProvider.Resolve<IRegionManager>();
            IRegion dialogRegion = regionManager.Regions["DialogRegion"];
            IEnumerator<Object> enu = dialogRegion.ActiveViews.GetEnumerator();
            int count = 0;
            Object currentView = null;
            while(enu.MoveNext()) {
                count = count + 1;
                currentView = enu.Current;
                Console.WriteLine(currentView);
            }
            if(currentView != null) {
                dialogRegion.Remove(currentView);
            }
            // When the last dialog closes, FixAirspace stays true if big content is still shown
            // and is cleared otherwise.
            if(count == 1) {
                this.ShowDialog = false;
                if(this.ShowBigContent) {
                    this.BigContentFixAirspace = false;
                    this.FixAirspace = true;
                } else {
                    this.BigContentFixAirspace = false;
                    this.FixAirspace = false;
                }
            }
        }

        /// <summary>
        /// ShowDialog is raised last, after the airspace flags, so listeners see those flags
        /// already set.
        /// </summary>
        public void AlertDialogWindow(UserControl userControl) {
            DispatcherUtil.Delay(200);
            IRegionManager regionManager = this._containerProvider.Resolve<IRegionManager>();
            IRegion dialogRegion = regionManager.Regions["DialogRegion"];
            dialogRegion.Add(userControl);
            this.FixAirspace = true;
            if(this.showBigContent) {
                this.BigContentFixAirspace = true;
            }


            this.ShowDialog = true;
        }
        /// <summary>
        /// Same flag updates as the UserControl overload, but applied in the navigation callback
        /// after DialogRegion is navigated to path.
        /// </summary>
        public void AlertDialogWindow(String path) {
            IRegionManager regionManager = this._containerProvider.Resolve<IRegionManager>();
            IRegion dialogRegion = regionManager.Regions["DialogRegion"];
            regionManager.RequestNavigate("DialogRegion",path,nr => {
                this.FixAirspace = true;
                if(this.showBigContent) {
                    this.BigContentFixAirspace = true;
                }
                this.ShowDialog = true;
            });
        }

        public bool ShowLoading {
            get {
                return this.showLoading;
            }
            set {
                if(this.showLoading == value) {
                    return;
                }
                this.showLoading = value;
                this.OnPropertyChanged(PropertyName.ShowLoading);
            }
        }

        /// <summary>
        /// Blocks the caller: after showing a LoadingDialog, it polls ShowLoading once per
        /// DispatcherUtil.Delay(1000) and returns only when other code sets it to false.
        /// LoadingDialog receives this service, so it can clear ShowLoading itself.
        /// </summary>
        public void Loading(Action action,String msg) {
            // ShowLoading is set before the dialog is added, so the wait loop below starts in the
            // waiting state.
            this.ShowLoading = true;
            DispatcherUtil.Delay(200);
            IRegionManager regionManager = this._containerProvider.Resolve<IRegionManager>();
            IRegion dialogRegion = regionManager.Regions["DialogRegion"];

            LoadingDialog loadingDialog = new LoadingDialog(this,action,msg);
            dialogRegion.Add(loadingDialog);
            this.FixAirspace = true;
            if(this.showBigContent) {
                this.BigContentFixAirspace = true;
            }

            this.ShowDialog = true;

            while(this.ShowLoading) {
                DispatcherUtil.Delay(1000);
            }

        }
        /// <summary>
        /// Differs from Success only by the extra true argument passed to AlertDialog, and both use
        /// AlertType.success.
        /// </summary>
        public void ConfirmSuccess(Action action,String msg,String title = "系统提示",String confirmTitle = "知道了") {
            DispatcherUtil.Delay(200);
            IRegionManager regionManager = this._containerProvider.Resolve<IRegionManager>();
            IRegion dialogRegion = regionManager.Regions["DialogRegion"];
            AlertDialog alertDialog = new AlertDialog(this,action,msg,title,confirmTitle,AlertType.success,true);
            dialogRegion.Add(alertDialog);
            this.FixAirspace = true;
            if(this.showBigContent) {
                this.BigContentFixAirspace = true;
            }

            this.ShowDialog = true;
        }
        /// <summary>
        /// Here ShowDialog is raised before BigContentFixAirspace, the reverse of ConfirmSuccess.
        /// The cancel action, possibly null, is passed on to the dialog.
        /// </summary>
        public void ConfirmWarning(Action action,String msg,String title = "系统提示",String confirmTitle = "知道了",Action cancel = null) {
            DispatcherUtil.Delay(200);
            IRegionManager regionManager = this._containerProvider.Resolve<IRegionManager>();
            IRegion dialogRegion = regionManager.Regions["DialogRegion"];
            AlertDialog alertDialog = new AlertDialog(this,action,msg,title,confirmTitle,AlertType.warning,true,cancel);
            dialogRegion.Add(alertDialog);
            this.FixAirspace = true;
            this.ShowDialog = true;
            if(this.showBigContent) {
                this.BigContentFixAirspace = true;
            }

        }

        /// <summary>
        /// Same as ConfirmWarning except that AlertDialog gets false instead of true.
        /// </summary>
        public void Warning(Action action,String msg,String title = "系统提示",String confirmTitle = "知道了",Action cancel = null) {
            DispatcherUtil.Delay(200);
            IRegionManager regionManager = this._containerProvider.Resolve<IRegionManager>();
            IRegion dialogRegion = regionManager.Regions["DialogRegion"];
            AlertDialog alertDialog = new AlertDialog(this,action,msg,title,confirmTitle,AlertType.warning,false,cancel);
            dialogRegion.Add(alertDialog);
            this.FixAirspace = true;
            this.ShowDialog = true;
            if(this.showBigContent) {
                this.BigContentFixAirspace = true;
            }
        }
        public void Success(Action action,String msg,String title = "系统提示",String confirmTitle = "知道了") {
            DispatcherUtil.Delay(200);
            IRegionManager regionManager = this._containerProvider.Resolve<IRegionManager>();
            IRegion dialogRegion = regionManager.Regions["DialogRegion"];
            AlertDialog alertDialog = new AlertDialog(this,action,msg,title,confirmTitle,AlertType.success);
            dialogRegion.Add(alertDialog);
            this.FixAirspace = true;
            this.ShowDialog = true;
            if(this.showBigContent) {
                this.BigContentFixAirspace = true;
            }
        }

    }
}
