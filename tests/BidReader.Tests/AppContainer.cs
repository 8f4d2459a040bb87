/*
 * Builds the dependency container the tests resolve from, registered as the app does, and gives
 * short builders for sections, bidders and bidding documents with fixed filler values.
 */
using BidderApi.PrivoNia;
using Core.Command;
using Core.Model;
using Core.Model.Reader;
using Core.Services;
using Prism.Events;
using Prism.Ioc;
using Prism.Regions;

// Under Mono, loading iText's types while other tests load BouncyCastle's fails now and then; the tests run
// one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace BidReader.Tests
{
    /// <summary>
    /// A container with App.RegisterTypes' registrations and what PrismApplication adds before them.
    /// </summary>
    internal static class AppContainer
    {
        public static ReflectionContainer Create()
        {
            // Each call starts from an empty container, so singletons such as GReaderModel are not
            // shared between tests that call Create separately.
            ReflectionContainer container = new ReflectionContainer();
            container.RegisterSingleton<IEventAggregator, EventAggregator>();
            container.RegisterSingleton<IRegionManager, RegionManager>();
            container.RegisterSingleton<GConfig>();
            container.RegisterSingleton<SlnService>();
            container.RegisterSingleton<GReaderModel>();
            container.RegisterSingleton<GEditorModel>();
            container.RegisterSingleton<IApplicationCommands, ApplicationCommands>();
            new ConfigureBidderApi().Configure(container);
            return container;
        }

        public static Section Section(string id, string code, string name, params ReaderItem[] bidders)
        {
            // Bidders go into Items in the order given, and every section gets the same fixed
            // opening time.
            Section section = new Section { ID = id, 标段编号 = code, 标段名称 = name, 开标时间 = "20261201093000" };
            foreach (ReaderItem bidder in bidders)
            {
                section.Items.Add(bidder);
            }
            return section;
        }

        public static ReaderItem Bidder(string licenseNumber, params BiddingDoc[] docs)
        {
            // Bidders are marked downloaded and named from their license number, so Bidder("7") is
            // named 单位7.
            ReaderItem bidder = new ReaderItem { bidderLicenseNumber = licenseNumber, bidderName = "单位" + licenseNumber, downloaded = true };
            foreach (BiddingDoc doc in docs)
            {
                bidder.BiddingDocs.Add(doc);
            }
            return bidder;
        }

        public static BiddingDoc Doc(string name, string secrecyType)
        {
            // The path is relative and built from the name: Doc("a", s) gives files/a.pdf.
            return new BiddingDoc { fileName = name, filePath = "files/" + name + ".pdf", fileSecrecyType = secrecyType };
        }
    }
}
