/*
 * Plain data classes that describe ecommerce events, such as promotion views and selections, item
 * and list views, checkout and purchase. The event classes implement IEcommerceEvent, and items
 * build on one another by inheritance: CheckoutViewItem adds variant and quantity to ViewItem, and
 * PurchaseItem adds nothing. PurchaseEvent computes its total from its items on each read.
 */
using MideNex.Shared.Interfaces;
using System;
using System.Collections.Generic;

namespace MideNex.Entities.Ecommerce.EcommerceObjects
{
    public class SelectPromotionEvent : IEcommerceEvent
    {
        public Promotion Promotion { get; set; }
    }


    public class Promotion
    {
        public string Promotion_Id { get; set; }
        public string Promotion_Name { get; set; }
        public string Creative_Name { get; set; }
        public string Creative_Slot { get; set; }

    }

    public class ViewItemEvent : IEcommerceEvent
    {
        public ViewItem Item { get; set; }
    }

    public class ViewItem
    {
        public string ItemName { get; set; }

        public string ItemId { get; set; }

        public double Price { get; set; }

        public string ItemCategory { get; set; }

        public string ItemCategory2 { get; set; }


        public string ItemListName { get; set; }

        public int Index { get; set; }

    }

    public class ViewItemListEvent : IEcommerceEvent
    {
        public string ListName { get; set; }

        public List<ViewItem> Items { get; set; }
    }


    public class BeginCheckOutEvent : ViewItemEvent
    {
        /// <summary>
        /// Declared alongside the inherited single Item, so a checkout event carries both a single
        /// item and a list.
        /// </summary>
        public List<CheckoutViewItem> Items { get; set; }
    }

    public class CheckoutViewItem : ViewItem
    {
        public string ItemVariant { get; set; }

        public int Quantity { get; set; }
    }

    public class PurchaseEvent : IEcommerceEvent
    {
        public string TransActionId { get; set; }

        public List<PurchaseItem> Items { get; set; }

        /// <summary>
        /// Recomputed on every read as the sum of Quantity times Price. For example, items (2,
        /// 10.5) and (1, 4.0) give 2*10.5 + 1*4.0 = 25.0. An empty list gives 0, and a null Items
        /// throws NullReferenceException.
        /// </summary>
        public double Value
        {
            get
            {
                double value = 0;
                foreach (PurchaseItem item in Items)
                {
                    value += item.Quantity * item.Price;
                }
                return value;
            }
        }

        /// <summary>
        /// A public field rather than a property, defaulting to "EUR" for each new instance.
        /// </summary>
        public string Currency = "EUR";
    }

    public class PurchaseItem : CheckoutViewItem
    {
    }

    public class ViewPromotionEvent : IEcommerceEvent
    {
        public List<Promotion> Promotions { get; set; }
    }
}
