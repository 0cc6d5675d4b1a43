/*
 * Sends analytics events and crash reports from the Android app to Firebase. Plain events, screen
 * views and ecommerce events are each turned into an Android Bundle of string, double, long or
 * nested parcelable values. All of them then go through LogEventToFirebase, which looks up the
 * FirebaseAnalytics instance for the current activity on every call. Ecommerce events are routed
 * by type to a builder that lays out the item or promotion bundles and then adds the caller's
 * extra properties last, so an extra replaces any key with the same name. Crashes go to
 * Crashlytics, and user properties are set directly on the analytics instance.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Firebase.Analytics;
using Firebase.Crashlytics;
using Java.Lang;
using MideNex.Common.Attributes;
using MideNex.Entities.Ecommerce.EcommerceObjects;
using MideNex.Services.Tracking;
using MideNex.Shared.Enums.Tracker;
using MideNex.Shared.Interfaces;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.Platforms.Android;

namespace MideNex.Droid.Services
{
    [RegisterInterfaceAsDynamic]
    public class PlatformTrackingService : IPlatformTrackingService
    {
        /// <summary>
        /// Filled in by MvvmCross property injection. SetUserProperties uses its Activity as the
        /// context, so it must be set before that call.
        /// </summary>
        [MvxInject] public IMvxAndroidCurrentTopActivity CurrentTop { get; set; }

        #region IPlatformTrackingService implementation

        /// <summary>
        /// Copies each dimension into the bundle as a string extra. A null dictionary yields an
        /// empty bundle, so the event is still logged with just its name.
        /// </summary>
        public void TrackEvent(string eventName, Dictionary<string, string> dimensions)
        {
            var bundle = new Bundle();
            if (dimensions != null)
            {
                foreach (string Key in dimensions.Keys)
                {
                    bundle.PutString(Key, dimensions[Key]);
                }
            }
            LogEventToFirebase(eventName, bundle);
        }

        #region Ecommerce

        /// <summary>
        /// Chooses the bundle builder from eventType and casts ecommerceEvent with as to the
        /// matching concrete class, so the event object must be the class that goes with eventType.
        /// Each case sets the Firebase event name explicitly. For any other enum value the name
        /// stays eventType.ToString() and the bundle stays null. Example: purchase with a
        /// PurchaseEvent of two items and extras {"source":"cart"} logs "purchase" with
        /// transaction_id, items (two bundles), value, currency, the first item's fields and
        /// source.
        /// </summary>
        public void TrackEcommerceEvent(EcommerceEventType eventType, IEcommerceEvent ecommerceEvent, Dictionary<string, string> extraProperties)
        {
            Bundle bundle = null;
            var eventName = eventType.ToString();

            switch (eventType)
            {
                case EcommerceEventType.view_promotion:
                    var viewPromotionEvent = ecommerceEvent as ViewPromotionEvent;
                    bundle = CreateViewPromotionEventBundle(viewPromotionEvent, extraProperties);
                    eventName = "view_promotion";
                    break;
                case EcommerceEventType.select_promotion:
                    var selectPromotionEvent = ecommerceEvent as SelectPromotionEvent;
                    bundle = CreateSelectPromotionEventBundle(selectPromotionEvent, extraProperties);
                    eventName = "select_promotion";
                    break;
                case EcommerceEventType.view_item_list:
                    var viewItemListEvent = ecommerceEvent as ViewItemListEvent;
                    bundle = CreateViewItemListEventBundle(viewItemListEvent, extraProperties);
                    eventName = "view_item_list";
                    break;
                case EcommerceEventType.view_item:
                    var viewItemEvent = ecommerceEvent as ViewItemEvent;
                    bundle = CreateViewItemEventBundle(viewItemEvent, extraProperties);
                    eventName = "view_item";
                    break;
                case EcommerceEventType.begin_checkout:
                    var beginCheckoutEvent = ecommerceEvent as BeginCheckOutEvent;
                    bundle = CreateBeginCheckoutEventBundle(beginCheckoutEvent, extraProperties);
                    eventName = "begin_checkout";
                    break;
                case EcommerceEventType.purchase:
                    var purchaseEvent = ecommerceEvent as PurchaseEvent;
                    bundle = CreatePurchaseEventBundle(purchaseEvent, extraProperties);
                    eventName = "purchase";
                    break;
            }

            LogEventToFirebase(eventName, bundle);
        }

        #endregion

        /// <summary>
        /// Logs a screen_view event, with pathName stored under screen_name and viewName under
        /// screen_class.
        /// </summary>
        public void TrackScreen(string pathName, string viewName)
        {
            var bundle = new Bundle();
            bundle.PutString("screen_name", pathName);
            bundle.PutString("screen_class", viewName);
            LogEventToFirebase("screen_view", bundle);
        }

        public void TrackCrash(System.Exception ex)
        {
            // Crashlytics records Java throwables, so the .NET exception is wrapped first and then
            // recorded as a non-fatal report.
            FirebaseCrashlytics.Instance.RecordException(Throwable.FromException(ex));
        }

        /// <summary>
        /// Takes its context from the injected CurrentTop, not from the activity source that
        /// LogEventToFirebase uses. The dictionary is enumerated without a null check, so callers
        /// must pass a non-null one. Each key and value becomes one Firebase user property.
        /// </summary>
        public void SetUserProperties(Dictionary<string, string> properties)
        {
            var analytics = FirebaseAnalytics.GetInstance((Android.Content.Context)CurrentTop.Activity);
            foreach (var property in properties)
            {
                analytics.SetUserProperty(property.Key, property.Value);
            }
        }

        #endregion

        #region Firebase Implementation

        /// <summary>
        /// Every analytics event passes through here. The instance is looked up from the current
        /// activity each time rather than cached, so a current activity must exist whenever an
        /// event is tracked.
        /// </summary>
        private void LogEventToFirebase(string eventName, Bundle bundle)
        {
            var analytics = FirebaseAnalytics.GetInstance(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity);
            analytics.LogEvent(eventName, bundle);
        }

        #region Ecommerce Events

        /// <summary>
        /// Builds one child bundle per promotion and stores them together under items as a
        /// parcelable array. It then copies extraProperties as string extras, which replace any key
        /// of the same name already set.
        /// </summary>
        private Bundle CreateViewPromotionEventBundle(ViewPromotionEvent viewPromoEvent, Dictionary<string, string> extraProperties)
        {
            var bundle = new Bundle();
            var items = new List<IParcelable>();
            foreach (var promotion in viewPromoEvent.Promotions)
            {
                items.Add(CreatePromotionItemBundle(promotion));
            }
            bundle.PutParcelableArray("items", items.ToArray());

            if (extraProperties != null)
            {
                foreach (var Key in extraProperties.Keys)
                {
                    bundle.PutString(Key, extraProperties[Key]);
                }
            }

            return bundle;
        }

        /// <summary>
        /// Maps the promotion's four fields to the promotion_id, promotion_name, creative_name and
        /// creative_slot keys, all as strings.
        /// </summary>
        private Bundle CreatePromotionItemBundle(Promotion promotion)
        {
            var bundle = new Bundle();
            bundle.PutString("promotion_id", promotion.Promotion_Id);
            bundle.PutString("promotion_name", promotion.Promotion_Name);
            bundle.PutString("creative_name", promotion.Creative_Name);
            bundle.PutString("creative_slot", promotion.Creative_Slot);

            return bundle;
        }

        /// <summary>
        /// Unlike the view_promotion builder, this puts the single promotion's fields on the event
        /// bundle itself, with no items array.
        /// </summary>
        private Bundle CreateSelectPromotionEventBundle(SelectPromotionEvent selectPromotionEvent, Dictionary<string, string> extraProperties)
        {
            var bundle = new Bundle();
            bundle.PutString("promotion_id", selectPromotionEvent.Promotion.Promotion_Id);
            bundle.PutString("promotion_name", selectPromotionEvent.Promotion.Promotion_Name);
            bundle.PutString("creative_name", selectPromotionEvent.Promotion.Creative_Name);
            bundle.PutString("creative_slot", selectPromotionEvent.Promotion.Creative_Slot);

            if (extraProperties != null)
            {
                foreach (var Key in extraProperties.Keys)
                {
                    bundle.PutString(Key, extraProperties[Key]);
                }
            }

            return bundle;
        }

        /// <summary>
        /// Each item becomes a child bundle through CreateViewItemBundle. The list name sits beside
        /// the items array on the event bundle.
        /// </summary>
        private Bundle CreateViewItemListEventBundle(ViewItemListEvent viewItemListEvent, Dictionary<string, string> extraProperties)
        {
            var bundle = new Bundle();
            var items = new List<IParcelable>();
            foreach (var promotion in viewItemListEvent.Items)
            {
                items.Add(CreateViewItemBundle(promotion));
            }
            bundle.PutString("item_list_name", viewItemListEvent.ListName);
            bundle.PutParcelableArray("items", items.ToArray());

            if (extraProperties != null)
            {
                foreach (var Key in extraProperties.Keys)
                {
                    bundle.PutString(Key, extraProperties[Key]);
                }
            }

            return bundle;
        }

        /// <summary>
        /// Price is stored as a double and index as a long, and every other field as a string.
        /// Anyone reading these bundles must use the getter that matches each type.
        /// </summary>
        private Bundle CreateViewItemBundle(ViewItem item)
        {
            var bundle = new Bundle();
            bundle.PutString("item_name", item.ItemName);
            bundle.PutString("item_id", item.ItemId);
            bundle.PutDouble("price", item.Price);
            bundle.PutString("item_category", item.ItemCategory);
            bundle.PutString("item_category2", item.ItemCategory2);
            bundle.PutLong("index", item.Index);

            return bundle;
        }

        /// <summary>
        /// Writes the single item's fields flat on the event bundle, with the same keys and types
        /// as CreateViewItemBundle, and then appends extraProperties.
        /// </summary>
        private Bundle CreateViewItemEventBundle(ViewItemEvent viewItemEvent, Dictionary<string, string> extraProperties)
        {
            var bundle = new Bundle();
            bundle.PutString("item_name", viewItemEvent.Item.ItemName);
            bundle.PutString("item_id", viewItemEvent.Item.ItemId);
            bundle.PutDouble("price", viewItemEvent.Item.Price);
            bundle.PutString("item_category", viewItemEvent.Item.ItemCategory);
            bundle.PutString("item_category2", viewItemEvent.Item.ItemCategory2);
            bundle.PutLong("index", viewItemEvent.Item.Index);

            if (extraProperties != null)
            {
                foreach (var Key in extraProperties.Keys)
                {
                    bundle.PutString(Key, extraProperties[Key]);
                }
            }

            return bundle;
        }

        /// <summary>
        /// Builds an items array with a fresh bundle for each item, then also writes the first
        /// item's fields onto the top-level bundle. With two items, the array holds two bundles and
        /// the top level also carries item_name, item_id, price and the other fields of the first
        /// item. An empty list gives an empty array and no item fields at the top level.
        /// </summary>
        private Bundle CreateBeginCheckoutEventBundle(BeginCheckOutEvent beginCheckOutEvent, Dictionary<string, string> extraProperties)
        {
            var bundle = new Bundle();
            var items = new List<IParcelable>();

            foreach (var item in beginCheckOutEvent.Items)
            {
                items.Add(CreateCheckoutItemBundle(item, new Bundle()));
            }
            bundle.PutParcelableArray("items", items.ToArray());

            if (beginCheckOutEvent.Items != null && beginCheckOutEvent.Items.Count > 0)
            {
                // CreateCheckoutItemBundle fills and returns the bundle it is given, so this
                // assignment keeps the same bundle, now with the first item's keys beside items.
                bundle = CreateCheckoutItemBundle(beginCheckOutEvent.Items[0], bundle);
            }

            if (extraProperties != null)
            {
                foreach (var Key in extraProperties.Keys)
                {
                    bundle.PutString(Key, extraProperties[Key]);
                }
            }

            return bundle;
        }

        /// <summary>
        /// Fills the caller's bundle in place and returns it, so it works both for new child
        /// bundles and for the event bundle. Quantity is written as its ToString text, not as a
        /// number.
        /// </summary>
        private Bundle CreateCheckoutItemBundle(CheckoutViewItem item, Bundle bundle)
        {
            bundle.PutString("item_name", item.ItemName);
            bundle.PutString("item_id", item.ItemId);
            bundle.PutDouble("price", item.Price);
            bundle.PutString("item_category", item.ItemCategory);
            bundle.PutString("item_category2", item.ItemCategory2);
            bundle.PutString("item_variant", item.ItemVariant);
            bundle.PutString("quantity", item.Quantity.ToString());

            return bundle;
        }

        /// <summary>
        /// Puts transaction_id, the items array, value and currency on the event bundle, then adds
        /// the first item's fields, and finally the extras. The item keys don't overlap value or
        /// currency, so those two survive; an extra with any of these names replaces it.
        /// </summary>
        private Bundle CreatePurchaseEventBundle(PurchaseEvent purchaseEvent, Dictionary<string, string> extraProperties)
        {
            var items = new List<IParcelable>();
            var bundle = new Bundle();
            bundle.PutString("transaction_id", purchaseEvent.TransActionId);

            foreach (var item in purchaseEvent.Items)
            {
                items.Add(CreatePurchaseItemBundle(item, new Bundle()));
            }
            bundle.PutParcelableArray("items", items.ToArray());

            bundle.PutDouble("value", purchaseEvent.Value);
            bundle.PutString("currency", purchaseEvent.Currency);

            if (purchaseEvent?.Items != null && purchaseEvent?.Items.Count > 0)
            {
                bundle = CreatePurchaseItemBundle(purchaseEvent.Items[0], bundle);
            }

            if (extraProperties != null)
            {
                foreach (var Key in extraProperties.Keys)
                {
                    bundle.PutString(Key, extraProperties[Key]);
                }
            }

            return bundle;
        }

        /// <summary>
        /// Same layout as CreateCheckoutItemBundle, for PurchaseItem: it fills the bundle in place,
        /// stores price as a double and quantity as text.
        /// </summary>
        private Bundle CreatePurchaseItemBundle(PurchaseItem item, Bundle bundle)
        {
            bundle.PutString("item_name", item.ItemName);
            bundle.PutString("item_id", item.ItemId);
            bundle.PutDouble("price", item.Price);
            bundle.PutString("item_category", item.ItemCategory);
            bundle.PutString("item_category2", item.ItemCategory2);
            bundle.PutString("item_variant", item.ItemVariant);
            bundle.PutString("quantity", item.Quantity.ToString());

            return bundle;
        }
        #endregion
        #endregion
    }
}
