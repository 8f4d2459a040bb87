/*
 * Round-trips the package file. A container-built solution creates and opens an empty package,
 * bidder files are appended with TarUtil, a file is left in WorkDirTemp, and the save command runs
 * twice with a rename in between. The archive is then listed with the system tar and opened into a
 * separate work root, where data.json, temp.tar and the bidder document must all come back. The
 * second test exercises TarUtil on its own: long entry names, pattern extraction and truncation.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using BidReader.ViewModels;
using Core.Command;
using Core.Model;
using Core.Model.Reader;
using Core.Services;
using Core.Utils;
using Prism.Ioc;
using Xunit;

namespace BidReader.Tests
{
    /// <summary>
    /// The package file (.8fzckbbs): made, filled and saved as the package window and the module do,
    /// then opened again as the reader does.
    /// </summary>
    public class PackageTests : TempDirTests
    {
        /// <summary>
        /// The entry names as GNU tar reads them.
        /// </summary>
        private static string[] TarNames(string tarFile)
        {
            // Runs the external tar listing with stdout redirected as UTF-8, so Chinese entry
            // names compare equal to the C# strings; the path is quoted so spaces in the temp
            // folder do not split the argument.
            ProcessStartInfo start = new ProcessStartInfo("tar", "-tf \"" + tarFile + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                StandardOutputEncoding = Encoding.UTF8
            };
            using (Process tar = Process.Start(start))
            {
                // Reads all output before waiting, so the child cannot block on a full pipe; empty
                // entries are dropped so the trailing newline adds no blank name.
                string[] names = tar.StandardOutput.ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                tar.WaitForExit();
                // A nonzero exit, such as for an unreadable archive, fails the test here instead
                // of returning a partial list.
                Assert.Equal(0, tar.ExitCode);
                return names;
            }
        }

        [Fact]
        public void SavedPackageGivesBackItsSectionsBiddersAndDocuments()
        {
            ReflectionContainer container = AppContainer.Create();
            SolutionModel sln = container.Resolve<SlnService>().CurrentSln;
            // WorkRoot is put under the test folder, so WorkDir and everything unpacked is deleted
            // with it.
            sln.WorkRoot = Path.Combine(Dir, "work");
            string package = Path.Combine(Dir, "标书.8fzckbbs");
            sln.CreateSln(package);
            sln.InitSln(package);
            // A freshly created and initialised package is expected to leave nothing in the work
            // directory.
            Assert.Empty(Directory.GetFileSystemEntries(sln.WorkDir));

            // The layout is section ID then licence number, the same path rebuilt later from
            // read.SectionId, bidder.bidderLicenseNumber and doc.filePath.
            string bidderDir = Path.Combine(sln.WorkDir, "1001", "91110000A");
            Directory.CreateDirectory(Path.Combine(bidderDir, "files"));
            File.WriteAllText(Path.Combine(bidderDir, "投标文件.xml"), "<项目信息 />");
            File.WriteAllText(Path.Combine(bidderDir, "files", "投标函.pdf"), "%PDF-1.4 投标函");
            // Entries are named relative to WorkDir, giving "1001/91110000A/…" as the listing
            // below expects.
            TarUtil.AppendPath(sln.WorkDir, bidderDir, package);
            Directory.CreateDirectory(sln.WorkDirTemp);
            // The save is expected to pack this file into temp.tar; its content is checked again
            // after reopening.
            File.WriteAllText(Path.Combine(sln.WorkDirTemp, "1001-91110000B.tar"), "partial");

            GReaderModel reader = container.Resolve<GReaderModel>();
            reader.SectionId = "1001";
            reader.标段列表.Add(AppContainer.Section("1001", "BD-001", "一标段", AppContainer.Bidder("91110000A", AppContainer.Doc("投标函", "明标"))));
            // The window model is resolved only for its side effects on saving; GC.KeepAlive below
            // keeps it reachable until both saves have run, since nothing else uses it.
            PackagWindowViewModel window = container.Resolve<PackagWindowViewModel>();
            IApplicationCommands commands = container.Resolve<IApplicationCommands>();
            commands.SaveCommand.Execute(null);
            reader.标段列表[0].标段名称 = "一标段（更正）";
            // Saving twice with a rename between checks replacement: the exact four-name list
            // rules out a second data.json or temp.tar, and the reopened title must be the renamed
            // one.
            commands.SaveCommand.Execute(null);
            GC.KeepAlive(window);

            // Ordinal sorting fixes the order, because digits sort before lowercase letters and
            // ASCII before CJK characters, so "files/…" precedes "投标文件.xml".
            Assert.Equal(new[] { "1001/91110000A/files/投标函.pdf", "1001/91110000A/投标文件.xml", "data.json", "temp.tar" }, TarNames(package).OrderBy(n => n, StringComparer.Ordinal));

            // A separate model with its own WorkRoot opens the package as the reader would,
            // sharing nothing with the saving side.
            SolutionModel opened = new SolutionModel { WorkRoot = Path.Combine(Dir, "open") };
            opened.InitSln(package);
            TarUtil.untar(Path.Combine(opened.WorkDir, "temp.tar"), opened.WorkDirTemp);
            Assert.Equal("partial", File.ReadAllText(Path.Combine(opened.WorkDirTemp, "1001-91110000B.tar")));
            GReaderModel read = File.ReadAllText(Path.Combine(opened.WorkDir, "data.json")).DeserializeObjectFromJson_NJ<GReaderModel>();
            Section current = read.标段列表.First(s => s.ID.Equals(read.SectionId));
            Assert.Equal("一标段（更正）", current.标段名称);
            // Assert.Single both checks that exactly one bidder and one document were saved and
            // returns them for the path below.
            ReaderItem bidder = Assert.Single(current.Items);
            BiddingDoc doc = Assert.Single(bidder.BiddingDocs);

            string docDir = Path.Combine(Dir, "doc");
            // Extracts one entry by its relative path; the file keeps that path under docDir,
            // which is where the next line reads it.
            TarUtil.ExtractToFileDirectory(package, Path.Combine(read.SectionId, bidder.bidderLicenseNumber, doc.filePath), docDir);
            Assert.Equal("%PDF-1.4 投标函", File.ReadAllText(Path.Combine(docDir, read.SectionId, bidder.bidderLicenseNumber, doc.filePath)));
        }

        [Fact]
        public void TarKeepsLongNamesPicksTopLevelTarsAndTruncatesOnlyAtAnEntry()
        {
            string source = Path.Combine(Dir, "source");
            // Forty-eight CJK characters take 144 UTF-8 bytes, so with ".pdf" and "sub/" the entry
            // name is 152 bytes, past the 100-byte name field of a plain tar header.
            string longName = string.Concat(Enumerable.Repeat("投标文件组成部分", 6)) + ".pdf";
            Directory.CreateDirectory(Path.Combine(source, "sub"));
            File.WriteAllText(Path.Combine(source, "sub", longName), "long");
            File.WriteAllText(Path.Combine(source, "temp.tar"), "top");
            File.WriteAllText(Path.Combine(source, "sub", "inner.tar"), "inner");
            string package = Path.Combine(Dir, "p.tar");
            TarUtil.tar(source, package);
            Assert.Contains("sub/" + longName, TarNames(package));

            string output = Path.Combine(Dir, "out");
            // Only the top-level temp.tar is expected to match "*.tar"; sub/inner.tar must stay
            // unextracted.
            TarUtil.ExtractToFileDirectory(package, "*.tar", output);
            // The name is given with a backslash while the entry is stored with "/", and it is
            // still expected to be found.
            TarUtil.ExtractToFileDirectory(package, "sub\\" + longName, output);
            Assert.Equal("top", File.ReadAllText(Path.Combine(output, "temp.tar")));
            Assert.False(File.Exists(Path.Combine(output, "sub", "inner.tar")));
            Assert.Equal("long", File.ReadAllText(Path.Combine(output, "sub", longName)));

            long length = new FileInfo(package).Length;
            TarUtil.TruncateFrom("missing.json", package);
            // Truncating at a name that is not in the archive leaves the file length unchanged.
            Assert.Equal(length, new FileInfo(package).Length);
            TarUtil.TruncateFrom("sub/" + longName, package);
            Assert.DoesNotContain("sub/" + longName, TarNames(package));
        }
    }
}
