/*
 * Mirrors a Prism region's views into a WPF Grid. Adapt subscribes to the region's view collection
 * and copies each added or removed view into the Grid's Children. The region it creates treats
 * every view as active.
 */
using Prism.Regions;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;

namespace Core.Prism {
    public class GridRegionAdapter : RegionAdapterBase<Grid> {
        public GridRegionAdapter(IRegionBehaviorFactory regionBehaviorFactory) : base(regionBehaviorFactory) {
        }
        protected override void Adapt(IRegion region,Grid regionTarget) {
            region.Views.CollectionChanged += (s,e) => {
                // Only Add and Remove are mirrored. Replace, Move and Reset leave Children
                // unchanged.
                if(e.Action == NotifyCollectionChangedAction.Add) {
                    foreach(FrameworkElement element in e.NewItems) {
                        regionTarget.Children.Add(element);
                    }
                }
                if(e.Action == NotifyCollectionChangedAction.Remove) {
                    foreach(FrameworkElement element in e.OldItems) {
                        regionTarget.Children.Remove(element);
                    }
                }
            };
        }

        protected override IRegion CreateRegion() {
            return new AllActiveRegion();
        }
    }

}
