/*
 * Chooses RecyclerView layouts for tee time lists. SelectItemViewType gives each row model an
 * integer, and GetItemLayoutId casts it to TeeOrHeader to pick a tee cell or header layout,
 * falling back to the header layout for unknown values.
 */
using MideNex.ViewModels.GolfGo.TeeTimesViewModels;
using MvvmCross.DroidX.RecyclerView.ItemTemplates;

namespace MideNex.Droid.TemplateSelectors
{
    public class GolfGoTeeTimeTemplateSelector : MvxTemplateSelector<ITeeTimeViewModel>
    {
        public override int GetItemLayoutId(int fromViewType)
        {
            switch ((TeeOrHeader)fromViewType)
            {
                case TeeOrHeader.Tee:
                    return Resource.Layout.golf_go_tee_times_cell;
                case TeeOrHeader.Header:
                    return Resource.Layout.golf_go_search_header_cell;
                default:
                    return Resource.Layout.golf_go_search_header_cell;
            }
        }

        protected override int SelectItemViewType(ITeeTimeViewModel forItemObject)
        {
            switch (forItemObject)
            {
                // Rows return 0 and groups return 1. GetItemLayoutId reads these as TeeOrHeader
                // members, so the numbers must line up with that enum.
                case TeeTimesRowViewModel _:
                    return
                        0;
                case TeeTimesGroupViewModel _:
                    return
                        1;
                default:
                    return 2;
            }
        }
    }
}
