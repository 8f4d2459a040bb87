/*
 * Lets a WPF StackPanel host a Prism region. Views added to or removed from the region are pushed
 * into or pulled from the panel's Children, in the order of each change, and every view counts as
 * active.
 */
using Prism.Regions;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;

namespace Core.Prism {
    public class StackPanelRegionAdapter : RegionAdapterBase<StackPanel> {
        public StackPanelRegionAdapter(IRegionBehaviorFactory regionBehaviorFactory) : base(regionBehaviorFactory) {
        }
        protected override void Adapt(IRegion region,StackPanel regionTarget) {
            region.Views.CollectionChanged += (s,e) => {
                if(e.Action == NotifyCollectionChangedAction.Add) {
                    // The foreach casts each new item to FrameworkElement, so a view of another
                    // type throws InvalidCastException.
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
