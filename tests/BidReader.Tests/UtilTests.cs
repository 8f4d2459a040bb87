/*
 * Checks the Core.Utils helpers for URLs, query strings, versions, file sizes and names, copying,
 * Base64 and running work synchronously, plus the counting and bookmark text of 评审项目.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Core.Model;
using Core.Utils;
using Xunit;

namespace BidReader.Tests
{
    public class UtilTests : TempDirTests
    {
        [Fact]
        public void UrlMatchingIgnoresCaseAndTheQuery()
        {
            // The scheme and name match regardless of case and the query is ignored, but a longer
            // name such as GetBidderInfoFinish does not count as a match.
            Assert.True(UrlUtil.IsUrlMatching("data://getBidderInfo?sectionId=1001", "data://", "GetBidderInfo"));
            Assert.False(UrlUtil.IsUrlMatching("data://GetBidderInfoFinish", "data://", "GetBidderInfo"));
        }

        [Fact]
        public void QueryStringUnescapesValuesAndJoinsRepeatedKeys()
        {
            // "%26" is decoded only after splitting, so "&" survives inside notice; a key without
            // "=" gives "", repeated keys join with a comma, and only the first "=" splits.
            Dictionary<string, string> query = UrlUtil.ParseQueryString("update://x?notice=%E6%9B%B4%E6%96%B0%20a%26b&empty=&bare&k=1&k=2&eq=a=b");
            Assert.Equal("更新 a&b", query["notice"]);
            Assert.Equal("", query["empty"]);
            Assert.Equal("", query["bare"]);
            Assert.Equal("1,2", query["k"]);
            Assert.Equal("a=b", query["eq"]);
            // A URL with no query yields an empty dictionary, while blank input throws.
            Assert.Empty(UrlUtil.ParseQueryString("oauth://Login"));
            Assert.Throws<ArgumentNullException>(() => UrlUtil.ParseQueryString(" "));
        }

        [Fact]
        public void VersionsCompareByNumberWithMissingPartsAsZero()
        {
            Assert.Equal(1, VerssionUtil.CompareVersion("1.2.1", "1.2"));
            Assert.Equal(0, VerssionUtil.CompareVersion("1.2", "1.2.0"));
            // Parts compare as numbers, so 9 < 10 gives -1 even though "1.9" sorts after "1.10" as
            // text.
            Assert.Equal(-1, VerssionUtil.CompareVersion("1.9", "1.10"));
        }

        [Fact]
        public void FileSizesAndNames()
        {
            // 512 bytes is 0.5 KB and 1572864 is 1.5 × 1048576 bytes, so 1.5 MB; the expected text
            // uses string.Format, so it follows the current culture's decimal separator.
            Assert.Equal(string.Format("{0:0.00} KB", 0.5), FileUtil.GetFileSize(512L));
            Assert.Equal(string.Format("{0:0.00} MB", 1.5), FileUtil.GetFileSize(1572864L));
            Assert.Equal("0", FileUtil.GetFileSize(-1L));
            // The dot, space and slash each become "_".
            Assert.Equal("a_b_c_标书", FileUtil.SanitizeFileName("a.b c/标书"));
        }

        [Fact]
        public void CopyingWithOneExistingExtensionRefusesSeveral()
        {
            File.WriteAllText(Path.Combine(Dir, "a.pdf"), "pdf");
            // The source is named without an extension; the only one of .pdf or .doc that exists
            // is copied with its extension kept, and the "out" folder is created.
            FileUtil.FileCopyWithOneExistExt(Path.Combine(Dir, "a"), Path.Combine(Dir, "out", "b"), ".pdf", ".doc");
            Assert.Equal("pdf", File.ReadAllText(Path.Combine(Dir, "out", "b.pdf")));

            File.WriteAllText(Path.Combine(Dir, "a.doc"), "doc");
            // Once both extensions exist, the copy throws the base Exception type, which
            // Assert.Throws matches exactly.
            Assert.Throws<Exception>(() => FileUtil.FileCopyWithOneExistExt(Path.Combine(Dir, "a"), Path.Combine(Dir, "out", "c"), ".pdf", ".doc"));
        }

        [Fact]
        public void Base64RoundTripsAndRefusesBadInput()
        {
            Assert.Equal("投标文件 abc", Base64Util.Base64Decode(Base64Util.Base64Encode("投标文件 abc")));
            Assert.Throws<FormatException>(() => Base64Util.Base64Decode("not base64!"));
        }

        [Fact]
        public void ReviewItemCountsCheckedChildrenAndShowsItsBookmark()
        {
            // Null Children is expected to count as 0, not to throw.
            评审项目 item = new 评审项目 { Children = null };
            Assert.Equal(0, item.Count);
            item.Children = new ObservableCollection<评审项目> { new 评审项目 { IsCheck = true }, new 评审项目(), new 评审项目 { IsCheck = true } };
            // Only the two children with IsCheck set are counted.
            Assert.Equal(2, item.Count);

            List<string> raised = new List<string>();
            item.PropertyChanged += (s, e) => raised.Add(e.PropertyName);
            Assert.False(item.IsSet);
            Assert.Equal("非必须设置评审书签", item.书签设置显示);
            item.specifyPosition = true;
            Assert.Equal("必须设置评审书签", item.书签设置显示);
            // A non-empty result sets IsSet, replaces the display text and raises PropertyChanged
            // for 书签设置显示; clearing it unsets IsSet.
            item.书签设置结果 = "第3页";
            Assert.True(item.IsSet);
            Assert.Equal("第3页", item.书签设置显示);
            Assert.Contains("书签设置显示", raised);
            item.书签设置结果 = "";
            Assert.False(item.IsSet);
        }

        [Fact]
        public void RunSyncWaitsForItsWork()
        {
            int done = 0;
            // RunSync blocks until the 200 ms delegate finishes, so done is already 1 when it
            // returns.
            AsyncUtil.RunSync(() =>
            {
                Thread.Sleep(200);
                done = 1;
            });
            Assert.Equal(1, done);
        }
    }
}
