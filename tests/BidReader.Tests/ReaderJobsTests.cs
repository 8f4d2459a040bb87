/*
 * Resolves the reader's view models from a fresh container and drives them through commands,
 * properties and URL strings published on the event aggregator. GReaderModel, GConfig and
 * SlnService are shared through the container, so a change made on one screen shows up in another.
 * The tests cover the section list's filtering and closing, the login messages, document filtering
 * by the 明标/暗标 switch, and the parsing of update notices.
 */
using System.Collections.Generic;
using System.Linq;
using BidderApi.PrivoNia.ViewModels;
using BidReader.ViewModels;
using Core.Events;
using Core.Model;
using Core.Model.Reader;
using Core.Services;
using Prism.Events;
using Prism.Ioc;
using Prism.Regions;
using Xunit;

namespace BidReader.Tests
{
    /// <summary>
    /// The reader's screens, resolved from the container and driven through the event aggregator as the
    /// program joins them.
    /// </summary>
    public class ReaderJobsTests
    {
        /// <summary>
        /// xUnit builds a new class instance per test, so each test gets its own container and its
        /// own shared models.
        /// </summary>
        private readonly ReflectionContainer _container = AppContainer.Create();

        private void Publish(string url)
        {
            // Screens receive commands as URL strings on DataEvent; this sends one exactly as the
            // program does.
            _container.Resolve<IEventAggregator>().GetEvent<DataEvent>().Publish(url);
        }

        [Fact]
        public void SectionListShowsTheSectionsAndQueriesResetsThem()
        {
            GReaderModel reader = _container.Resolve<GReaderModel>();
            reader.标段列表.Add(AppContainer.Section("1", "BD-001", "市政道路一标段"));
            reader.标段列表.Add(AppContainer.Section("2", "BD-002", "市政道路二标段"));
            reader.标段列表.Add(AppContainer.Section("3", "SG-003", "园林绿化标段"));
            ProjectListViewModel list = _container.Resolve<ProjectListViewModel>();

            list.项目名称 = "市政";
            list.项目编号 = "002";
            list.QueryCommand.Execute(null);
            // Only section 2 contains both the name and the number text, so the two filters are
            // combined.
            Assert.Equal(new[] { "2" }, list.标段列表.Select(s => s.ID));

            list.项目名称 = "道路";
            list.项目编号 = "";
            list.QueryCommand.Execute(null);
            // An empty number applies no filter; sections 1 and 2 both contain the name text.
            Assert.Equal(new[] { "1", "2" }, list.标段列表.Select(s => s.ID));

            list.ResetCommand.Execute(null);
            Assert.Equal(3, list.标段列表.Count);
            Assert.Equal("", list.项目名称);
            Assert.Equal("", list.项目编号);

            list.项目名称 = "绿化";
            list.QueryCommand.Execute(null);
            Publish("data://projectList");
            // After a filtered query, the projectList message restores the reader's own collection
            // instance, not a copy, and clears the name field.
            Assert.Same(reader.标段列表, list.标段列表);
            Assert.Equal("", list.项目名称);
        }

        [Fact]
        public void ClosingTheSectionListClosesItsDialog()
        {
            IRegion dialogRegion = new AllActiveRegion { Name = "DialogRegion" };
            _container.Resolve<IRegionManager>().Regions.Add(dialogRegion);
            // A dummy view is placed in the dialog region, so closing can be seen to empty it.
            dialogRegion.Add(new object());
            SlnService slnService = _container.Resolve<SlnService>();
            slnService.ShowDialog = true;
            _container.Resolve<GConfig>().ShowProjectList = true;

            // One close command is expected to clear the region and reset both the SlnService and
            // the GConfig flag.
            _container.Resolve<ProjectListViewModel>().CloseCommond.Execute(null);

            Assert.Empty(dialogRegion.Views);
            Assert.False(slnService.ShowDialog);
            Assert.False(_container.Resolve<GConfig>().ShowProjectList);
        }

        [Fact]
        public void AccountLoginSendsTheCodeToTheNameAsThePhone()
        {
            List<string> published = new List<string>();
            _container.Resolve<IEventAggregator>().GetEvent<OauthEvent>().Subscribe(published.Add);
            LoginViewModel login = new LoginViewModel(_container);

            login.Name = "13800000001";
            login.SendSmsCommand.Execute(null);

            // The SMS request is published as an oauth URL whose Phone value is taken from Name.
            Assert.Equal("13800000001", published.Single().ParseQueryString()["Phone"]);
        }

        [Fact]
        public void AccountLoginWithUntouchedFieldsSendsEmptyValues()
        {
            List<string> published = new List<string>();
            _container.Resolve<IEventAggregator>().GetEvent<OauthEvent>().Subscribe(published.Add);
            _container.Resolve<IRegionManager>().Regions.Add(new AllActiveRegion { Name = "BigContentRegion" });
            LoginViewModel login = new LoginViewModel(_container);

            login.ConfirmCommond.Execute(null);

            // Single with the prefix fails if two LoginByName messages are sent; the indexers
            // below throw if a key is missing, so untouched fields must be present as empty
            // strings.
            Dictionary<string, string> query = published.Single(u => u.StartsWith("oauth://LoginByName")).ParseQueryString();
            Assert.Equal("", query["Name"]);
            Assert.Equal("", query["Password"]);
        }

        [Fact]
        public void DocumentsOfABidderFollowTheAnonymousSwitch()
        {
            GReaderModel reader = _container.Resolve<GReaderModel>();
            reader.Current = AppContainer.Section("1", "BD-001", "一标段",
                AppContainer.Bidder("A", AppContainer.Doc("投标函", "明标"), AppContainer.Doc("技术标", "暗标"), AppContainer.Doc("报价表", "明标")),
                AppContainer.Bidder("B", AppContainer.Doc("B投标函", "明标")));
            GConfig config = _container.Resolve<GConfig>();
            MutiPdfViewModel pdf = _container.Resolve<MutiPdfViewModel>();

            // Bidder A has two 明标 documents and one 暗标; with Alias off, only the 明标 ones are
            // listed, in their original order.
            pdf.OnNavigatedTo(new NavigationContext(new NavigationParameters("bidderLicenseNumber=A")));
            Assert.Equal(new[] { "投标函", "报价表" }, pdf.文件组成.Select(d => d.fileName));

            config.Alias = true;
            // The Alias change is applied only on the next navigation, which then lists just the
            // 暗标 document.
            pdf.OnNavigatedTo(new NavigationContext(new NavigationParameters("bidderLicenseNumber=A")));
            Assert.Equal(new[] { "技术标" }, pdf.文件组成.Select(d => d.fileName));

            pdf.OnNavigatedTo(new NavigationContext(new NavigationParameters("bidderLicenseNumber=Z")));
            // An unknown licence number leaves the previous list in place.
            Assert.Equal(new[] { "技术标" }, pdf.文件组成.Select(d => d.fileName));
        }

        [Fact]
        public void PlainAndAnonymousSwitchSetsAliasAndFollowsTheSection()
        {
            GReaderModel reader = _container.Resolve<GReaderModel>();
            GConfig config = _container.Resolve<GConfig>();
            BidderDetailsInfoViewModel details = _container.Resolve<BidderDetailsInfoViewModel>();
            // With no current section there is nothing with 暗标.
            Assert.False(details.Has暗标);

            reader.Current = AppContainer.Section("1", "BD-001", "一标段");
            // Setting 暗标 after assigning Current still updates Has暗标, so the view model follows
            // changes to the section itself.
            reader.Current.暗标 = true;
            Assert.True(details.Has暗标);

            details.ShowP = false;
            // ShowP and Alias are opposites: hiding the 明标 view turns Alias on, and showing it
            // turns Alias off.
            Assert.True(config.Alias);
            details.ShowP = true;
            Assert.False(config.Alias);

            details.ShowP = false;
            Publish("data://GetBidderInfoFinish");
            // The GetBidderInfoFinish message puts the view back to ShowP true with Alias off.
            Assert.True(details.ShowP);
            Assert.False(config.Alias);
        }

        [Fact]
        public void UpdateInformationFillsTheUpdateView()
        {
            UpdateDownloadViewModel update = _container.Resolve<UpdateDownloadViewModel>();

            // Values are percent-encoded and are expected to be decoded on arrival; forcedStatus
            // "0" reads as false.
            Publish("update://ShowUpdateInfo?notice=%E4%BF%AE%E5%A4%8D%E9%97%AE%E9%A2%98&version=1.2.0&updateType=1&updateUrl=http%3A%2F%2F127.0.0.1%3A8090%2Fsetup.exe&updateAt=2026-12-01&forcedStatus=0");
            Assert.Equal("修复问题", update.notice);
            Assert.Equal("1.2.0", update.version);
            Assert.Equal("http://127.0.0.1:8090/setup.exe", update.updateUrl);
            Assert.Equal("2026-12-01", update.updateAt);
            Assert.False(update.forcedStatus);

            // Empty fields still parse, and forcedStatus "1" reads as true.
            Publish("update://ShowUpdateInfo?notice=&version=1.3.0&updateType=1&updateUrl=&updateAt=&forcedStatus=1");
            Assert.True(update.forcedStatus);
        }
    }
}
