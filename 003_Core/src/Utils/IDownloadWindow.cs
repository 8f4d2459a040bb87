/*
 * Describes a download window that the caller fills with file name, size text and progress, then
 * shows modally for a nullable result.
 */
using System;

namespace Core.Utils
{
    public interface IDownloadWindow
    {
        string FileName { get; set; }

        string Size { get; set; }

        /// <summary>
        /// 下载进度(0-100)
        /// </summary>
        int Progress { get; set; }

        /// <summary>
        /// model方式显示下载窗口
        /// </summary>
        /// <returns></returns>
        bool? ShowModel();
    }
}
