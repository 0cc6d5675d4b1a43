/*
 * Picks a list-item layout for each award by its shelf type: the item's AwardShelfType is used as
 * the RecyclerView view type and mapped back to a layout resource here.
 */
using MvvmCross.DroidX.RecyclerView.ItemTemplates;
using MideNex.Shared.Enums.Awards;
using System;

namespace MideNex.Droid
{
    public class AwardTemplateSelector : MvxTemplateSelector<AwardListItem>
    {
        public override int GetItemLayoutId(int fromViewType)
        {
            try
            {
                // Recent, Achieved, Progress and Unachieved use the award layout, Loading and
                // SingleEntry the substitute layout, Empty the progress layout. Any other value,
                // or an exception, falls through to the award layout.
                switch ((AwardShelfType)fromViewType)
                {
                    case AwardShelfType.Recent:
                    case AwardShelfType.Achieved:
                    case AwardShelfType.Progress:
                    case AwardShelfType.Unachieved:
                        return Resource.Layout.listitemaward;
                    case AwardShelfType.Loading:
                    case AwardShelfType.SingleEntry:
                        return Resource.Layout.listitemsubstitute;
                    case AwardShelfType.Empty:
                        return Resource.Layout.listitemprogress;
                }
            }
            catch { }

            return Resource.Layout.listitemaward;
        }

        protected override int SelectItemViewType(AwardListItem forItemObject)
        {
            return (int)forItemObject.ShelfType;
        }
    }
}
