/*
 * Holds the property names that models pass to OnPropertyChanged. Each constant's value is spelled
 * exactly as its identifier, so a change notification names the property the binding watches. A
 * misspelt string would leave the view stale without any error.
 */
namespace Core.Enums
{
    /// <summary>
    /// Property names of the models, passed to OnPropertyChanged.
    /// </summary>
    public static class P
    {
        /// <summary>
        /// Changing one of these values without renaming the matching property breaks its change
        /// notification.
        /// </summary>
        public const string BiddingDocs = "BiddingDocs";
        public const string Chants = "Chants";
        public const string Children = "Children";
        public const string Count = "Count";
        public const string FullName = "FullName";
        public const string Group = "Group";
        public const string ID = "ID";
        public const string ImportTime = "ImportTime";
        public const string IsCheck = "IsCheck";
        public const string IsMust = "IsMust";
        public const string IsSet = "IsSet";
        public const string Items = "Items";
        public const string LocatedDir = "LocatedDir";
        public const string PageSetDictionary = "PageSetDictionary";
        public const string SignState = "SignState";
        public const string SlnName = "SlnName";
        public const string WorkDir = "WorkDir";
        public const string WorkDirTemp = "WorkDirTemp";
        public const string WorkRoot = "WorkRoot";
        /// <summary>
        /// The lower-case constants keep the exact case of their properties. Binding matches names
        /// case-sensitively, so "sectionId" would not notify a property spelt "SectionId".
        /// </summary>
        public const string anonymityBidCode = "anonymityBidCode";
        public const string bidderLicenseNumber = "bidderLicenseNumber";
        public const string bidderName = "bidderName";
        public const string downloaded = "downloaded";
        public const string fieldDesc = "fieldDesc";
        public const string fieldId = "fieldId";
        public const string fieldName = "fieldName";
        public const string fieldType = "fieldType";
        public const string fileHASH = "fileHASH";
        public const string fileId = "fileId";
        public const string fileName = "fileName";
        public const string fileNo = "fileNo";
        public const string filePath = "filePath";
        public const string fileSecrecyType = "fileSecrecyType";
        public const string fileSize = "fileSize";
        public const string fileType = "fileType";
        public const string plaintextFileUrl = "plaintextFileUrl";
        public const string retryDownloadTime = "retryDownloadTime";
        public const string sectionId = "sectionId";
        public const string sectionName = "sectionName";
        public const string specifyPosition = "specifyPosition";
        /// <summary>
        /// Constants with Chinese identifiers follow the same rule: the value repeats the
        /// identifier.
        /// </summary>
        public const string 书签设置显示 = "书签设置显示";
        public const string 书签设置结果 = "书签设置结果";
        public const string 开标时间 = "开标时间";
        public const string 开标时间Format = "开标时间Format";
        public const string 报价名称 = "报价名称";
        public const string 显示内容 = "显示内容";
        public const string 暗标 = "暗标";
        public const string 标段名称 = "标段名称";
        public const string 标段编号 = "标段编号";
        public const string 评分子项 = "评分子项";
        public const string 评分项 = "评分项";
        public const string 项目名称 = "项目名称";
        public const string 项目编号 = "项目编号";
    }
}
