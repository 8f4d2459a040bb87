/*
 * Copies a fetched SectionDetail into the shared GEditorModel, overwriting its project and section
 * fields and rebuilding three lists from the section's metadata lists.
 */
using BidderApi.PrivoNia.Model.Resp;
using Core.Model;

namespace BidderApi.PrivoNia.Utils {
    public class ApiDataUtil {

        /// <summary>
        /// Returns true in every case; a null section leaves gModel unchanged. Each list is cleared
        /// before refilling, so calling it twice does not duplicate entries.
        /// </summary>
        public static bool SyncSectionData(SectionDetail section, GEditorModel gModel) {
            if (section != null) {
                gModel.项目信息.ID = section.ProjectId.ToString();
                gModel.项目信息.项目名称 = section.ProjectName;
                gModel.项目信息.项目编号 = section.ProjectCode;
                gModel.标段信息.标段编号 = section.SectionCode;
                gModel.标段信息.标段名称 = section.SectionName;

                gModel.文件组成.Clear();
                for (var i = 0; i < section.BiddingDocMetaList.Count; i++) {
                    var file = section.BiddingDocMetaList[i];
                    // 类型 is 明标 only for FileSecrecyType 0; any other value, such as 2, becomes 暗标.
                    gModel.文件组成.Add(new Core.Model.文件组成() {
                        ID = file.FileId.ToSafeString(),
                        投标文件组成内容 = file.FileDesc,
                        类型 = (file.FileSecrecyType == 0 ? "明标" : "暗标"),
                    });
                }

                gModel.开标信息.Clear();
                for (var i = 0; i < section.ChantMetaList.Count; i++) {
                    var file = section.ChantMetaList[i];
                    // 序号 is the 1-based position, so the third field gets 3, while ID keeps the
                    // server FieldId.
                    gModel.开标信息.Add(new Core.Model.开标信息() {
                        ID = file.FieldId.ToSafeString(),
                        序号 = (i + 1),
                        报价名称 = file.FieldDesc,
                        报价方式 = file.FieldType.ToSafeString()
                    });
                }

                gModel.评审项目.Clear();
                for (var i = 0; i < section.ReviewItemMetaList.Count; i++) {
                    var file = section.ReviewItemMetaList[i];
                    // ID here is the 0-based list index, not a server id; 书签设置结果 is reset to 未设置
                    // on every sync, dropping earlier bookmark results.
                    gModel.评审项目.Add(new Core.Model.评审项目() {
                        ID = i.ToString(),
                        评分项 = file.MainItemName,
                        评分子项 = file.SubItemName,
                        specifyPosition = file.SpecifyPosition == 1,
                        书签设置结果 = "未设置"
                    });
                }
            }

            return true;
        }
    }
}
