/*
 * Starts the program as a Prism application and decides what it shows. RegisterTypes puts the
 * shared services in the container as singletons and names the views that region navigation can
 * create. ConfigureRegionAdapterMappings lets Grid and StackPanel host regions, and
 * ConfigureModuleCatalog adds the PrivoNia module. CreateShell picks the first window from the
 * command line. OnInitialized then asks for update information over the event aggregator, and
 * UpgradeEventReceived opens the update view when the answer reports a newer version.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BidderApi.PrivoNia;
using BidderApi.PrivoNia.Views;
using BidReader.Views;
using Core.Command;
using Core.Events;
using Core.Model;
using Core.Model.Reader;
using Core.Prism;
using Core.Services;
using Core.Utils;
using Prism;
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;

namespace BidReader
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : PrismApplication
    {
        /// <summary>
        /// Started with one argument, a URL whose query holds sectionId (bidreader://download?sectionId=1001),
        /// the program shows the package window for that section; otherwise the reader.
        /// </summary>
        protected override Window CreateShell()
        {
            // GetCommandLineArgs puts the program's own path first, so Skip(1) leaves only the
            // arguments the user passed.
            string[] args = Environment.GetCommandLineArgs().Skip(1).ToArray();
            string sectionId = null;
            // Only a single argument is considered, so two or more arguments, or a URL without
            // sectionId, fall through to MainWindow.
            if (args.Length == 1 && args[0].ParseQueryString().TryGetValue("sectionId", out sectionId))
            {
                // GConfig is a singleton, so everything that resolves it later sees the Args and
                // ID set here. They are set before PackagWindow is resolved, so anything built
                // along with the window can already read them.
                GConfig config = Container.Resolve<GConfig>();
                config.Args = args;
                config.ID = sectionId;
                return Container.Resolve<PackagWindow>();
            }
            return Container.Resolve<MainWindow>();
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Each singleton is created once and shared by every class that asks the container for
            // it.
            containerRegistry.RegisterSingleton<GConfig>();
            containerRegistry.RegisterSingleton<SlnService>();
            containerRegistry.RegisterSingleton<GReaderModel>();
            containerRegistry.RegisterSingleton<GEditorModel>();
            containerRegistry.RegisterSingleton<IApplicationCommands, ApplicationCommands>();
            new ConfigureBidderApi().Configure(containerRegistry);

            // These registrations let navigation create views by their type name, the same name
            // that UpgradeEventReceived passes as "UpdateDownloadView".
            containerRegistry.RegisterForNavigation<LoginView>();
            containerRegistry.RegisterForNavigation<LoginBySmsView>();
            containerRegistry.RegisterForNavigation<ProjectListView>();
            containerRegistry.RegisterForNavigation<MutiPdfView>();
            containerRegistry.RegisterForNavigation<UpdateDownloadView>();
            containerRegistry.RegisterForNavigation<BidderDecryptView>();
        }

        protected override void ConfigureRegionAdapterMappings(RegionAdapterMappings regionAdapterMappings)
        {
            // WPF Grid and StackPanel have no region adapter of their own, so without these
            // mappings a region declared on either would fail.
            regionAdapterMappings.RegisterMapping(typeof(Grid), Container.Resolve<GridRegionAdapter>());
            regionAdapterMappings.RegisterMapping(typeof(StackPanel), Container.Resolve<StackPanelRegionAdapter>());
        }

        protected override void ConfigureModuleCatalog(ModuleCatalog moduleCatalog)
        {
            moduleCatalog.AddModule<PrivoNiaApiModule>();
        }

        /// <summary>
        /// Once the module listens, the program asks for update information.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            IEventAggregator ea = Container.Resolve<IEventAggregator>();
            // The handler is subscribed before the request is published, so an answer published
            // straight back is not missed.
            ea.GetEvent<UpgradeEvent>().Subscribe(UpgradeEventReceived);
            ea.GetEvent<UpgradeEvent>().Publish("update://getUpdateInfo?appId=bidreader");
        }

        /// <summary>
        /// A version newer than this program's opens UpdateDownloadView, which gets the answer's query.
        /// </summary>
        private void UpgradeEventReceived(string obj)
        {
            // For example, an answer carrying version=2.1.0 while SlnService.Version is 2.0.5
            // compares greater than 0 and opens the update view. An equal or older version does
            // nothing.
            if (obj.IsUrlMatching("update://", "GetUpdateInfoSucessed")
                && VerssionUtil.CompareVersion(obj.ParseQueryString()["version"], SlnService.Version) > 0)
            {
                Container.Resolve<SlnService>().FullWindow("UpdateDownloadView");
                Container.Resolve<IEventAggregator>().GetEvent<DataEvent>().Publish("update://ShowUpdateInfo" + obj.Substring(obj.IndexOf('?')));
            }
        }
    }
}
