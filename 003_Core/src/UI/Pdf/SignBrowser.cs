namespace Core.UI.Pdf
{
    /// <summary>
    /// 获取签名组件
    /// </summary>
    public interface ISignBrowerLocator
    {
        /// <summary>
        /// Gives callers the signature viewer without tying them to one implementation.
        /// </summary>
        ISignBrowser GetBrowser();
    }

    /// <summary>
    /// Contract for a PDF viewer that can show, sign, print and save signatures. Most calls report
    /// success as a bool instead of throwing.
    /// </summary>
    public interface ISignBrowser
    {
        /// <summary>
        /// 是否需要外部签名按钮
        /// </summary>
        /// <returns></returns>
        bool NeedExternalSignBtn();

        /// <summary>
        /// 是否需要保存按钮
        /// </summary>
        /// <returns></returns>
        bool NeedSaveBtn();

        /// <summary>
        /// 保存签名
        /// </summary>
        /// <returns>false 保存失败 </returns>
        bool Save();

        /// <summary>
        /// The two flags choose whether the signature panel and the bookmark panel are shown when
        /// the file opens.
        /// </summary>
        bool OpenFile(string filePath, bool showSign, bool showBookmark);

        bool Goto(int page);

        /// <summary>
        /// Reports how many signatures the open document holds, while HasSign only answers whether
        /// there is at least one.
        /// </summary>
        int SignCount();

        bool HasSign();

        bool Print();

        bool SignAll();

        bool Sign();

        bool CloseFile();
    }
}
