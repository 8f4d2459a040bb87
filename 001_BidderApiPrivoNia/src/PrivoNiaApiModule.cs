/*
 * Connects the app's string-URL events to the bid API client. The OauthEvent handler runs SMS and
 * name logins, the UpgradeEvent handler fetches update info, and the DataEvent handler loads
 * sections and bidder files; each replies by publishing another URL on the event aggregator.
 * Loading bidder files starts three worker chains that drain one shared queue. Each item is reused
 * from disk or downloaded as a tar, unpacked, checked against its 投标文件.xml, retried up to three
 * times and appended into the current solution file. The chains share the cancle flag and the
 * finished counter, and GetBidderInfoFinish is published once every item of the current section is
 * downloaded.
 */
using BidderApi.PrivoNia.Client;
using BidderApi.PrivoNia.Model.Resp;
using BidderApi.PrivoNia.ViewModels;
using Core.Api;
using Core.Command;
using Core.Events;
using Core.Model;
using Core.Model.Reader;
using Core.Prism;
using Core.Services;
using Core.UI.Nav;
using Core.UI.Pdf;
using Core.Utils;
using Prism.Commands;
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Xml;

namespace BidderApi.PrivoNia
{
    [PriorityAttribute(700)]
    public class PrivoNiaApiModule : IModule
    {
        /// <summary>
        /// Path of the settings file beside the module's assembly, with the extension swapped, e.g.
        /// dir\Module.dll gives dir\Module.ini.
        /// </summary>
        static string Ini = Path.ChangeExtension(Assembly.GetExecutingAssembly().Location, "ini");
        
        private IContainerProvider _containerProvider;
        private IEventAggregator _ea;
        private bool cancle;
        /// <summary>
        /// Stays 0 until one worker chain claims the completion report through
        /// Interlocked.Exchange; it is reset to 0 before each run, so GetBidderInfoFinish goes out
        /// once per run.
        /// </summary>
        private int finished;

        /// <summary>
        /// Prism calls this after registration, and the three handlers subscribe here, so no events
        /// are handled before it runs. The SignBrowser setting is copied from the ini file into
        /// SignBrowerLocator.
        /// </summary>
        public void OnInitialized(IContainerProvider containerProvider)
        {
            _containerProvider = containerProvider;
            _ea = _containerProvider.Resolve<IEventAggregator>();
            _ea.GetEvent<DataEvent>().Subscribe(DataEventReceived);
            _ea.GetEvent<OauthEvent>().Subscribe(OauthEventReceived);
            _ea.GetEvent<UpgradeEvent>().Subscribe(UpgradeEventReceived);

            IApplicationCommands applicationCommands = _containerProvider.Resolve<IApplicationCommands>();
            DelegateCommand newSlnCommand = new DelegateCommand(NewSln, CanNewSln);
            applicationCommands.NewCommand.RegisterCommand(newSlnCommand);
            SignBrowerLocator.signBrowser = IniUtil.Get(Ini, "SignBrowser", "");
        }

        private async void OauthEventReceived(string obj)
        {
            if (UrlUtil.IsUrlMatching(obj, "oauth://", "SendSms"))
            {
                Dictionary<string, string> paras = UrlUtil.ParseQueryString(obj);
                // The client is registered under the name BidApiClient as a BaseBidApi; the as
                // cast yields null if that registration is of another type.
                BidApiClient bidApiClient = _containerProvider.Resolve<BaseBidApi>("BidApiClient") as BidApiClient;

                bool respone = await bidApiClient.SendSms(paras["Phone"]);
                if (respone)
                {
                    // Only success is reported; a false result publishes nothing, so the caller
                    // gets no reply.
                    _ea.GetEvent<OauthEvent>().Publish("oauth://SendSmsSucessed");
                }
            }
            if (UrlUtil.IsUrlMatching(obj, "oauth://", "Login"))
            {
                SlnService slnService = _containerProvider.Resolve<SlnService>();
                // Opens the name-and-password dialog by its view name.
                slnService.AlertDialogWindow("LoginView");
            }
            if (UrlUtil.IsUrlMatching(obj, "oauth://", "LoginBySms"))
            {
                Dictionary<string, string> paras = UrlUtil.ParseQueryString(obj);
                BidApiClient bidApiClient = _containerProvider.Resolve<BaseBidApi>("BidApiClient") as BidApiClient;
                bool respone = await bidApiClient.LoginBySms(paras["Phone"], paras["VerifyCode"]);
                if (respone)
                {
                    _ea.GetEvent<OauthEvent>().Publish("oauth://LoginSucessed");
                }
            }
            if (UrlUtil.IsUrlMatching(obj, "oauth://", "LoginByName"))
            {
                Dictionary<string, string> paras = UrlUtil.ParseQueryString(obj);
                BidApiClient bidApiClient = _containerProvider.Resolve<BaseBidApi>("BidApiClient") as BidApiClient;
                bool respone = await bidApiClient.LoginByName(paras["Name"], paras["Password"], paras["VerifyCode"]);
                if (respone)
                {
                    _ea.GetEvent<OauthEvent>().Publish("oauth://LoginSucessed");
                }
            }
            if (UrlUtil.IsUrlMatching(obj, "oauth://", "LoginSucessed"))
            {
                SlnService slnService = _containerProvider.Resolve<SlnService>();
                // Opened once every subscriber has heard LoginSucessed: the login dialog closes the top dialog then.
                _ = Application.Current.Dispatcher.BeginInvoke(new Action(() => slnService.AlertDialogWindow("ProjectListView")));
                _ea.GetEvent<DataEvent>().Publish("data://GetSectionList");
            }
        }

        private async void UpgradeEventReceived(string obj)
        {
            if (UrlUtil.IsUrlMatching(obj, "update://", "getUpdateInfo"))
            {
                Dictionary<string, string> paras = UrlUtil.ParseQueryString(obj);
                string appId = paras["appId"];

                BidApiClient bidApiClient = _containerProvider.Resolve<BaseBidApi>("BidApiClient") as BidApiClient;
                try
                {
                    UpdateInfoResp updateInfo = await bidApiClient.GetUpdateInfo(appId);
                    string notice = updateInfo.notice;
                    string version = updateInfo.version;
                    int updateType = updateInfo.updateType;
                    string updateUrl = updateInfo.downloadUrl;
                    string updateAt = updateInfo.updateAt;
                    int forcedStatus = updateInfo.forceStatus;

                    _ea.GetEvent<UpgradeEvent>().Publish(string.Format("update://GetUpdateInfoSucessed?notice={0}&version={1}&updateType={2}&updateUrl={3}&updateAt={4}&forcedStatus={5}", notice, version, updateType, updateUrl, updateAt, forcedStatus));
                }
                catch (Exception)
                {
                    _ea.GetEvent<UpgradeEvent>().Publish(string.Format("update://GetUpdateInfoError"));
                }
            }
        }

        private async void DataEventReceived(string obj)
        {
            if (UrlUtil.IsUrlMatching(obj, "data://", "GetSectionDetail"))
            {
                GEditorModel editorModel = _containerProvider.Resolve<GEditorModel>();
                Dictionary<string, string> paras = UrlUtil.ParseQueryString(obj);
                string sectionId = paras["sectionId"];
                // The section ID is stored on the editor model before the request, so it is set
                // even when the request fails.
                editorModel.标段信息.ID = sectionId;

                BidApiClient bidApiClient = _containerProvider.Resolve<BaseBidApi>("BidApiClient") as BidApiClient;
                try
                {
                    await bidApiClient.GetSectionDetail(sectionId);
                }
                catch (Exception)
                {
                    SlnService slnService = _containerProvider.Resolve<SlnService>();
                    // The confirm callback and the second callback both delete the current
                    // solution file, clear the temp cache and exit with -1, so however the warning
                    // is dismissed, the app closes and the solution file is gone.
                    slnService.Warning(() =>
                    {
                        FileUtil.FileDelete(slnService.CurrentSln.FullName, 5);
                        SlnService.TryClearTempCache();
                        Environment.Exit(-1);
                    }, "获取标段信息失败，请确认正确的信息。", "系统提示", "知道了", () =>
                    {
                        FileUtil.FileDelete(slnService.CurrentSln.FullName, 5);
                        SlnService.TryClearTempCache();
                        Environment.Exit(-1);
                    });
                }
            }
            if (UrlUtil.IsUrlMatching(obj, "data://", "GetSectionList"))
            {
                GReaderModel readerModel = _containerProvider.Resolve<GReaderModel>();
                BidApiClient bidApiClient = _containerProvider.Resolve<BaseBidApi>("BidApiClient") as BidApiClient;
                await bidApiClient.GetSectionList();
                // The reader list is rebuilt after the call from GEditorModel's 标段列表. ID, code,
                // name and opening time are copied into new Section objects, and earlier entries
                // are dropped.
                readerModel.标段列表.Clear();
                foreach (标段信息 section in _containerProvider.Resolve<GEditorModel>().标段列表)
                {
                    readerModel.标段列表.Add(new Section() { ID = section.ID, 标段编号 = section.标段编号, 标段名称 = section.标段名称, 开标时间 = section.开标时间 });
                }
                _ea.GetEvent<DataEvent>().Publish("data://projectList");
            }
            if (UrlUtil.IsUrlMatching(obj, "data://", "CancelGetBidderInfo"))
            {
                // The flag is set before the download is cancelled. If cancelling ends the
                // download through its callback below 100 percent, that callback takes the cancle
                // path and schedules a call that returns at once, instead of counting a retry.
                cancle = true;
                DownloadFileUtil.Cancel();
                _ea.GetEvent<DataEvent>().Publish("data://DownLoadCancle");
            }
            if (UrlUtil.IsUrlMatching(obj, "data://", "GetBidderInfo"))
            {
                Dictionary<string, string> dict = UrlUtil.ParseQueryString(obj);

                BidApiClient bidApiClient = _containerProvider.Resolve<BaseBidApi>("BidApiClient") as BidApiClient;
                GConfig config = _containerProvider.Resolve<GConfig>();
                SlnService slnService = _containerProvider.Resolve<SlnService>();
                GReaderModel readerModel = _containerProvider.Resolve<GReaderModel>();

                // When several sections share the ID, the last match becomes Current.
                readerModel.SectionId = dict["sectionId"];
                foreach (var item in readerModel.标段列表)
                {
                    if (item.ID.Equals(readerModel.SectionId))
                    {
                        readerModel.Current = item;
                    }
                }

                string workDir = Path.Combine(slnService.CurrentSln.WorkDir, dict["sectionId"]);
                string tmpDir = slnService.CurrentSln.WorkDirTemp;
                BidderFileInfoList sectionBidderList = await bidApiClient.GetSectionBidderDetail(dict["sectionId"]);
                // 通过URL导入的时候，标段列表是空的，这里特殊处理；之前的标段不再沿用。
                if (readerModel.Current == null || !readerModel.Current.ID.Equals(dict["sectionId"]))
                {
                    // The new section takes its name and code from the response; with a null
                    // response both stay null.
                    readerModel.Current = new Core.Model.Reader.Section()
                    {
                        ID = dict["sectionId"],
                        标段名称 = sectionBidderList?.sectionName,
                        标段编号 = sectionBidderList?.sectionCode,
                    };
                    readerModel.标段列表.Add(readerModel.Current);
                }
                // Items are built only on the first load of a section. Later loads keep the cached
                // items, with their downloaded flags, and only rebuild the menus from them.
                if (readerModel.Current.Items.Count == 0)
                {
                    if (sectionBidderList == null)
                    {
                        // Nothing is added, so the queue below is empty; each worker gets null,
                        // finds no items and returns without publishing GetBidderInfoFinish.
                        _ea.GetEvent<DataEvent>().Publish($"data://DownLoadError");
                    }
                    else if (sectionBidderList.bidderFileInfoList.Count > 0)
                    {
                        // Menus are cleared only when there are bidders; a response with an empty
                        // list leaves the previous menus in place.
                        config.Menus.Clear();
                        for (int i = 0; i < sectionBidderList.bidderFileInfoList.Count; i++)
                        {
                            BidderFileInfo bidderFile = sectionBidderList.bidderFileInfoList[i];
                            // Each menu opens MutiPdfView with the bidder's licence number as its
                            // parameter, shows the anonymity code as Alias and holds the shared
                            // menu list.
                            config.Menus.Add(new ItemMenu(_containerProvider, bidderFile.bidderName, "MutiPdfView", "bidderLicenseNumber=" + bidderFile.bidderLicenseNumber)
                            {
                                Menus = config.Menus,
                                Alias = bidderFile.anonymityBidCode,
                            });

                            ReaderItem readerItem = new ReaderItem();
                            readerItem.bidderName = bidderFile.bidderName;
                            readerItem.bidderLicenseNumber = bidderFile.bidderLicenseNumber;
                            readerItem.anonymityBidCode = bidderFile.anonymityBidCode;
                            readerItem.plaintextFileUrl = bidderFile.plainFileUrl;
                            readerItem.sectionId = dict["sectionId"];
                            readerItem.sectionName = sectionBidderList.sectionName;
                            readerModel.Current.Items.Add(readerItem);
                        }
                    }
                }
                else
                {
                    config.Menus.Clear();
                    for (int i = 0; i < readerModel.Current.Items.Count; i++)
                    {
                        ReaderItem readerItem = readerModel.Current.Items[i];
                        config.Menus.Add(new ItemMenu(_containerProvider, readerItem.bidderName, "MutiPdfView", "bidderLicenseNumber=" + readerItem.bidderLicenseNumber)
                        {
                            Menus = config.Menus,
                            Alias = readerItem.anonymityBidCode,
                        });
                    }
                }
                // The queue is a snapshot of Current.Items. The flag and the counter are reset
                // before any worker starts, so an earlier cancel or finish does not stop this run.
                ConcurrentQueue<ReaderItem> queue = new ConcurrentQueue<ReaderItem>(readerModel.Current.Items);
                cancle = false;
                finished = 0;

                // Three unawaited chains start, each with one item taken up front. With two items,
                // the third chain gets null and goes straight to the completion check, which
                // returns because not every item is downloaded yet.
                ReaderItem item1 = null;
                queue.TryDequeue(out item1);
                Task.Run(() => Downloadfile(workDir, tmpDir, queue, item1));
                ReaderItem item2 = null;
                queue.TryDequeue(out item2);
                Task.Run(() => Downloadfile(workDir, tmpDir, queue, item2));
                ReaderItem item3 = null;
                queue.TryDequeue(out item3);
                Task.Run(() => Downloadfile(workDir, tmpDir, queue, item3));
            }
        }

        /// <summary>
        /// Serialises appending an unpacked folder into the solution file and deleting that folder,
        /// since several chains can finish at once.
        /// </summary>
        object SavingLocker = new object();

        /// <summary>
        /// Handles one item and then moves its chain on to the next queued item; a null item means
        /// the queue is empty and triggers the completion check. A retry runs the same item again
        /// without dequeuing. Download failures and check failures share retryDownloadTime, which
        /// caps an item at three tries.
        /// </summary>
        private void Downloadfile(string workDir, string tmpDir, ConcurrentQueue<ReaderItem> queue, ReaderItem item)
        {
            if (cancle)
            {
                return;
            }
            GReaderModel readerModel = _containerProvider.Resolve<GReaderModel>();
            if (item != null)
            {
                string unTarPathOrNull = Path.Combine(workDir, item.bidderLicenseNumber) ;
                // Skips an item whose licence number or section ID would put its folder or tar
                // outside workDir or tmpDir, e.g. "..\x" or a rooted path. The skipped item stays
                // not downloaded, so the completion check later returns early.
                if (!IsInsideDirectory(workDir, unTarPathOrNull)
                    || !IsInsideDirectory(tmpDir, Path.Combine(tmpDir, item.sectionId + "-" + item.bidderLicenseNumber + ".tar")))
                {
                    ReaderItem nextReaderItem = null;
                    queue.TryDequeue(out nextReaderItem);
                    Task.Run(() => Downloadfile(workDir, tmpDir, queue, nextReaderItem));
                    return;
                }
                //判断本地是否已经有解密好的文件
                if (item.downloaded || (Directory.Exists(unTarPathOrNull) && File.Exists(Path.Combine(unTarPathOrNull, "投标文件.xml"))))
                {
                    if (Directory.Exists(unTarPathOrNull))
                    {
                        item.downloaded = true;

                        XmlDocument doc = new XmlDocument();
                        // With no resolver, DTDs and external entities named in the file are not
                        // fetched.
                        doc.XmlResolver = null;
                        doc.Load(Path.Combine(unTarPathOrNull, "投标文件.xml"));
                        // A failed check deletes the folder and reruns the item, which then
                        // downloads afresh. At retryDownloadTime 1 and 2 it retries; at 3 it shows
                        // the warning, closing the warning exits the app with code 0, and this
                        // chain dequeues nothing more.
                        if (!ParsingProInfo(doc, item, unTarPathOrNull))
                        {
                            //如果校验不通过则重新下载
                            item.downloaded = false;
                            item.retryDownloadTime++;
                            FileUtil.DirectoryDelete(unTarPathOrNull, 5);
                            if (item.retryDownloadTime < 3)
                            {
                                Task.Run(()=> Downloadfile(workDir, tmpDir, queue, item));
                                return;
                            }
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                SlnService slnService = _containerProvider.Resolve<SlnService>();
                                slnService.Warning(() =>
                                {
                                    Environment.Exit(0);
                                }, item.bidderName + "  标书文件校验不通过，请确认后重新下载！", "系统提示", "知道了");
                            });
                            return;
                        }
                    }
                    

                    _ea.GetEvent<DataEvent>().Publish(string.Format("data://DownBidderFinish?bidderLicenseNumber={0}", item.bidderLicenseNumber));
                    ReaderItem resultReaderItem = null;
                    queue.TryDequeue(out resultReaderItem);
                    Task.Run(()=> Downloadfile(workDir, tmpDir, queue, resultReaderItem));
                    return;
                }
                // The tar name joins the section ID and the licence number, e.g. S1-L9.tar, so the
                // same bidder in two sections does not clash in the shared temp folder.
                string tarpath = Path.Combine(tmpDir, item.sectionId+"-"+item.bidderLicenseNumber + ".tar");
                // The item is passed through as sender. The callback reports progress while the
                // download is incomplete; on completion it either retries, fails, or unpacks and
                // checks the file.
                DownloadFileUtil.DownloadFile(item.plaintextFileUrl, tarpath, item, (percent, size, completed, sender) =>
                {
                    ReaderItem ri = sender as ReaderItem;

                    string fullTarPath = Path.Combine(tmpDir, item.sectionId + "-" + ri.bidderLicenseNumber + ".tar");
                    string unTarPath =  Path.Combine(workDir, ri.bidderLicenseNumber);

                    if (!completed)
                    {
                        _ea.GetEvent<DataEvent>().Publish(string.Format("data://DownLoadProgress?bidderName={0}&progress={1}&sectionName={2}&size={3}&bidderLicenseNumber={4}&completed={5}", ri.bidderName, percent, ri.sectionName, size, ri.bidderLicenseNumber, completed));
                    }
                    else
                    {
                        if (percent != 100)
                        {
                            // 下载失败时重试，三次后报下载失败
                            if (cancle || ++item.retryDownloadTime < 3)
                            {
                                Task.Run(()=> Downloadfile(workDir, tmpDir, queue, item));
                                return;
                            }
                            _ea.GetEvent<DataEvent>().Publish("data://DownLoadError");
                            return;
                        }
                        // Unpacks into workDir\<licence number>, the same folder the reuse check
                        // at the start looks in.
                        TarUtil.untar(fullTarPath, unTarPath);

                        XmlDocument doc = new XmlDocument();
                        doc.XmlResolver = null;
                        doc.Load(Path.Combine(unTarPath, "投标文件.xml"));
                        // A failed check keeps the unpacked folder and deletes only the tar, then
                        // follows the same three-try rule as the reuse path.
                        if (!ParsingProInfo(doc, item, unTarPath))
                        {
                            item.retryDownloadTime++;
                            FileUtil.FileDelete(fullTarPath, 5);
                            if (item.retryDownloadTime < 3)
                            {
                                Task.Run(()=> Downloadfile(workDir, tmpDir, queue, item));
                                return;
                            }
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                SlnService slnService = _containerProvider.Resolve<SlnService>();
                                slnService.Warning(() =>
                                {
                                    Environment.Exit(0);
                                }, item.bidderName + "  标书文件校验不通过，请确认后重新下载！", "系统提示", "知道了");
                            });
                            return;
                        }
                        FileUtil.FileDelete(fullTarPath, 5);

                        SlnService slnService = _containerProvider.Resolve<SlnService>();
                        // Without a solution file path, the unpacked folder stays in workDir; with
                        // one, the folder is appended into the solution under the lock and then
                        // removed.
                        if (!String.IsNullOrEmpty(slnService.CurrentSln.FullName))
                        {
                            lock (SavingLocker)
                            {
                                TarUtil.AppendPath(slnService.CurrentSln.WorkDir, unTarPath, slnService.CurrentSln.FullName);
                                FileUtil.DirectoryDelete(unTarPath, 5);
                            }
                        }

                        // The item is marked downloaded only after the check and the append, so
                        // the completion check waits for the stored result.
                        item.downloaded = true;
                        _ea.GetEvent<DataEvent>().Publish(string.Format("data://DownBidderFinish?bidderLicenseNumber={0}", ri.bidderLicenseNumber));
                        ReaderItem resultReaderItem = null;
                        queue.TryDequeue(out resultReaderItem);
                        // The next item runs directly inside this callback rather than through
                        // Task.Run.
                        Downloadfile(workDir, tmpDir, queue, resultReaderItem);
                    }
                });
            }
            else
            {
                // Any item not yet downloaded means work is still pending or has failed, so this
                // chain just ends and leaves the report to a later chain.
                foreach (var readerItem in readerModel.Current.Items)
                {
                    if (!readerItem.downloaded)
                    {
                        return;
                    }
                }
                // 多个下载线程都会走到这里，只由第一个完成
                if (readerModel.Current.Items.Count > 0 && Interlocked.Exchange(ref finished, 1) == 0)
                {
                    // Marking the first menu loaded and selected opens the first bidder; the Count
                    // check above keeps this from running for an empty section.
                    GConfig config = _containerProvider.Resolve<GConfig>();
                    config.Menus[0].Loaded = true;
                    config.Menus[0].IsSelected = true;
                    _ea.GetEvent<DataEvent>().Publish($"data://GetBidderInfoFinish");
                }
            }
        }

        /// <summary>
        /// Both paths are made absolute, and the base gets exactly one trailing separator so that
        /// C:\work2\a is not counted inside C:\work. An empty base means the current directory, and
        /// the match ignores case.
        /// </summary>
        private static bool IsInsideDirectory(string baseDir, string path)
        {
            string fullBase = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Refills the item's chant and file lists from 投标文件.xml. It returns false when the
        /// /项目信息/唱标信息 or /项目信息/文件列表 element is missing, or when a listed 文件路径 does not exist under
        /// unTarPath. The lists are cleared first, so a failed check leaves them partly filled;
        /// sections that are present but empty pass.
        /// </summary>
        private bool ParsingProInfo(XmlDocument xmlDoc, ReaderItem readerItem, string unTarPath)
        {
            GReaderModel gReaderModel = _containerProvider.Resolve<GReaderModel>();
            readerItem.Chants.Clear();
            readerItem.BiddingDocs.Clear();

            XmlElement chant = xmlDoc.SelectSingleNode("/项目信息/唱标信息") as XmlElement;
            XmlElement bidDoc = xmlDoc.SelectSingleNode("/项目信息/文件列表") as XmlElement;
            if (chant != null)
            {
                foreach (XmlElement c in chant.ChildNodes)
                {
                    readerItem.Chants.Add(new Chant()
                    {
                        fieldName = c.GetSafeAttribute("唱标名称"),
                        fieldId = c.GetSafeAttribute("唱标ID"),
                        fieldType = c.GetSafeAttribute("唱标字段类型"),
                        fieldDesc = c.GetSafeAttribute("唱标内容")
                    });
                }
            }
            else
            {
                return false;
            }

            if (bidDoc != null)
            {
                foreach (XmlElement c in bidDoc.ChildNodes)
                {
                    readerItem.BiddingDocs.Add(new BiddingDoc()
                    {
                        fileType = c.GetSafeAttribute("文件类型"),
                        fileId = c.GetSafeAttribute("文件ID"),
                        fileNo = c.GetSafeAttribute("序号"),
                        fileSecrecyType = c.GetSafeAttribute("评审类型"),
                        fileName = c.GetSafeAttribute("文件名称"),
                        filePath = c.GetSafeAttribute("文件路径"),
                        fileHASH = c.GetSafeAttribute("文件HASH"),
                        fileSize = c.GetSafeAttribute("文件大小"),
                        ImportTime = c.GetSafeAttribute("导入时间"),
                        SignState = c.GetSafeAttribute("签章状态"),
                    });
                    if (!File.Exists(Path.Combine(unTarPath, c.GetSafeAttribute("文件路径")))) 
                    {
                        return false;
                    }
                    // Any file whose 评审类型 is 暗标 marks the whole current section as 暗标; nothing
                    // here sets it back to false.
                    if (c.GetSafeAttribute("评审类型").Equals("暗标"))
                    {
                        gReaderModel.Current.暗标 = true;
                    }
                }
            }
            else
            {
                return false;
            }
            return true;
        }

        bool CanNewSln()
        {
            return true;
        }

        void NewSln()
        {
        }
    }
}
