/*
 * Downloads a URL to a local file through three entry points, each reporting through a callback or
 * a window. The async HttpClient path resumes a partial file by asking for the bytes after its
 * current length, appends each chunk and reports percent, size text and a finished flag. The two
 * WebClient paths hand progress and completion to WebClient events and return once the transfer
 * starts or the window closes. One static cancel flag is shared by every download: Cancel sets it,
 * and each start of the first two methods clears it. WebClientEx is a WebClient whose requests ask
 * for bytes from a fixed offset on.
 */
using Core.Utils.Widget;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Windows;

namespace Core.Utils
{
    public class WebClientEx : WebClient
    {
        /// <summary>
        /// Byte offset passed to AddRange; 0 asks for the whole body.
        /// </summary>
        private readonly long from;
        public WebClientEx(long from)
        {
            this.from = from;
        }

        protected override WebRequest GetWebRequest(Uri address)
        {
            // Because of this cast only HTTP or HTTPS addresses work; a request for any other
            // scheme throws InvalidCastException.
            HttpWebRequest request = (HttpWebRequest)base.GetWebRequest(address);
            request.AddRange(from);
            return request;
        }
    }

    public class DownloadFileUtil
    {
        /// <summary>
        /// Set by Cancel and cleared when DownloadFile or DownloadFile1 starts. It is checked by
        /// the HttpClient loop before each read and by the DownloadFile1 progress handler.
        /// </summary>
        static bool cancel = false;

        /// <summary>
        /// 取消下载
        /// </summary>
        public static void Cancel()
        {
            cancel = true;
        }

        /// <summary>
        /// 下载文件
        /// </summary>
        public static async void DownloadFile(string strUrl, string strFileName, object sender, Action<int, string, bool, object> progress)
        {
            // Being async void, this gives the caller no task to await; every result arrives as
            // progress(percent, size text, finished, sender), and a finished call carries 100 or
            // -1.
            cancel = false;
            // Creates the target folder so that the Append streams below can open the file.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(strFileName)));

            // The resume offset is the number of bytes already on disk; for example, a 400-byte
            // partial file gives the request header bytes=400-.
            long SPosition = 0;
            if (File.Exists(strFileName))
            {
                using (FileStream fs = new FileStream(strFileName, FileMode.Append, FileAccess.Write))
                {
                    SPosition = fs.Length;
                }
            }

            string Size = "";
            try
            {
                using (HttpClient http = new HttpClient())
                {
                    try
                    {
                        //获取文件现在的长度
                        var request = new HttpRequestMessage
                        {
                            RequestUri = new Uri(strUrl)
                        };
                        request.Headers.Range = new RangeHeaderValue(SPosition, null);
                        var response = await http.SendAsync(request, HttpCompletionOption.ResponseHeadersRead);
                        var totalBytes = response.Content.Headers.ContentLength;

                        //开始下载文件
                        if (response.Content.Headers.ContentRange != null)
                        {
                            // A 206 reply's Content-Range carries the full file length, so
                            // progress counts the whole file. Example: 400 bytes on disk and a
                            // total of 1000; after 600 more bytes SPosition is 1000 and the
                            // percent is 100.
                            totalBytes = response.Content.Headers.ContentRange.Length;
                        }
                        else if (response.StatusCode == HttpStatusCode.OK)
                        {
                            // A server that ignores Range sends the whole file, which replaces the
                            // partial one.
                            SPosition = 0;
                            File.Delete(strFileName);
                        }

                        long downloadSpeed = 0;

                        using (var stream = await response.Content.ReadAsStreamAsync())
                        {
                            int nSize = 1000 * 1024;//缓存大小
                            byte[] bytes = new byte[nSize];
                            int nReadSize = 0;//读到的大小
                            int seconds = DateTime.Now.Second;
                            int nTimes = 0;
                            // A read that throws, including one that times out, goes to the inner
                            // catch and is reported as a failure. The body of an error status is
                            // not written to the file.
                            stream.ReadTimeout = 5000; //5000 ms超时
                            while (!cancel && response.IsSuccessStatusCode)
                            {
                                //读取服务器端数据
                                nReadSize = stream.Read(bytes, 0, nSize);//实际读取到的大小
                                // A read of 0 means the body has ended; whether the file is
                                // complete is judged below by comparing positions.
                                if (nReadSize <= 0)
                                {
                                    break;
                                }
                                //计算网速
                                int now = DateTime.Now.Second;
                                if (seconds != now)
                                {
                                    downloadSpeed = downloadSpeed / (now - seconds);
                                    //设置完进度之后歸0，然後重新計算已下載文件的流量
                                    seconds = DateTime.Now.Second;
                                    downloadSpeed = 0;
                                }
                                //写入本地文件
                                using (FileStream fs = new FileStream(strFileName, FileMode.Append, FileAccess.Write))
                                {
                                    // Each chunk reopens the file in Append mode and closes it
                                    // again, so every chunk read is on disk even if a later read
                                    // fails, and a later call can resume from there.
                                    fs.Write(bytes, 0, nReadSize); //写入本地文件，Offset已经读了多少，就从这里开始写
                                }

                                //显示下载速度
                                downloadSpeed += nReadSize;
                                SPosition += nReadSize;//设置下载进度的位置，比如下载到文件的多少M了

                                //显示百分比
                                Size = string.Format("{0} / {1}", FileUtil.GetFileSize(SPosition), FileUtil.GetFileSize(totalBytes.Value));
                                // The percent counts resumed bytes as well and is held at 1 or
                                // more while running. Example: 1536 of 1,000,000 bytes gives
                                // 153600 / 1000000 = 0, which is raised to 1.
                                progress(Math.Max((int)((SPosition * 100) / totalBytes), 1), Size, false, sender);
                                nTimes++;
                                // On every 20th chunk, Delay(1) pumps the current thread's
                                // dispatcher for about a millisecond between the blocking reads.
                                if (nTimes % 20 == 0)
                                {
                                    DispatcherUtil.Delay(1);
                                }
                            }
                            //判断是不是下载完毕了
                            if (SPosition == totalBytes)
                            {
                                // Pumps the dispatcher for 100 ms before the final report of 100.
                                DispatcherUtil.Delay(100);
                                progress(100, Size, true, sender);
                            }
                            else
                            {
                                // Cancel, a stream that ends early, an error status or an unknown
                                // total all end here with -1.
                                progress(-1, Size, true, sender);//文件下载失败！
                            }
                        }
                    }
                    catch
                    {
                        // Any exception in the request or the loop ends here with -1, including
                        // one thrown by progress itself; if this call to progress also throws, the
                        // outer catch logs it.
                        progress(-1, Size, true, sender);//文件下载失败！
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the log records this failure; progress gets no final call from here.
                Log.Info("下载失败:" + ex.Message);
            }
        }

        /// <summary>
        /// 下载文件
        /// </summary>
        public static void DownloadFile1(string httpUrl, string fileName, object sender, Action<int, string, bool, object> progress)
        {
            string Size;
            try
            {
                // Returns as soon as the transfer starts; progress and completion arrive later on
                // WebClient events.
                cancel = false;
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(fileName)));
                Size = "";
                using (WebClient webclient = new WebClient())
                {
                    webclient.DownloadProgressChanged += (s, e) =>
                    {
                        // A Cancel takes effect only when the next progress event arrives, and
                        // CancelAsync is called on each such event until the transfer stops.
                        if (cancel)
                        {
                            webclient.CancelAsync();
                        }
                        Size = string.Format("{0}K / {1}K", e.BytesReceived / 1024, e.TotalBytesToReceive / 1024);
                        int progressvalue = e.ProgressPercentage;
                        progress(progressvalue, Size, false, sender);
                    };
                    webclient.DownloadFileCompleted += (s, e) =>
                    {
                        // No error means success and reports 100. An error on a transfer cancelled
                        // after Cancel gets no final call, and every other error reports -1.
                        if (e.Error == null)
                        {
                            progress(100, Size, true, sender);
                            Console.WriteLine("下载完成。");
                        }
                        else if (e.Cancelled && cancel)
                        {
                        }
                        else
                        {
                            progress(-1, Size, true, sender);
                            Console.WriteLine(e.Error);
                        }
                    };
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(fileName)));
                    webclient.DownloadFileAsync(new System.Uri(httpUrl), fileName);
                }
            }
            catch (Exception ex)
            {
                Log.Info("下载失败：" + ex.Message);
                // Setup failures are logged with their message and replaced by a generic
                // exception, so callers do not see the original exception type.
                throw new Exception("下载失败请稍后再试!");
            }
        }

        /// <summary>  
        /// 下载http文件  
        /// </summary>  
        public static void DownloadFile(string httpUrl, string fileName, IDownloadWindow downloadWindow)
        {
            try
            {
                // Without a window, a new DownloadWindow is made and shown.
                if (downloadWindow == null)
                {
                    downloadWindow = new DownloadWindow();
                }
                downloadWindow.FileName = fileName;
                using (WebClient webclient = new WebClient())
                {
                    webclient.DownloadProgressChanged += (s, e) =>
                    {
                        downloadWindow.Size = string.Format("{0}K / {1}K", e.BytesReceived / 1024, e.TotalBytesToReceive / 1024);
                        downloadWindow.Progress = e.ProgressPercentage;
                    };
                    webclient.DownloadFileCompleted += (s, e) =>
                    {
                        // Completion only writes to the console; the window is not updated from
                        // here.
                        if (e.Error == null)
                        {
                            Console.WriteLine("下载完成。");
                        }
                        else
                        {
                            Console.WriteLine(e.Error);
                        }
                    };
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(fileName)));
                    webclient.DownloadFileAsync(new System.Uri(httpUrl), fileName);
                    // Waits in ShowModel while the transfer runs on events; a false result cancels
                    // the transfer, and any other result leaves it running.
                    if (downloadWindow.ShowModel().Value == false)
                    {
                        Console.WriteLine("取消");
                        webclient.CancelAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Info("下载失败：" + ex.Message);
                throw new Exception("下载失败请稍后再试!");
            }
        }
    }
}
