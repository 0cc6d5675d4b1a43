/*
 * Turns tee-time search and booking data into enhanced-ecommerce payloads: promotion views and
 * clicks for course lists, product impressions and clicks for tee times, then checkout and
 * purchase for a booking. Each public method returns a new EcommerceContainer with only its own
 * section set. All product events share one Id pattern (course number|dd-MM-yyyy|time|trimmed loop
 * name), one lowercased Category path, and a price from CalcFee. Impressions and clicks take the
 * time from the tee time's Time string, while checkout and purchase format it from dateTime.
 */
using System;
using MideNex.Shared.Models.TeeTimes.EnhancedEcommerce;
using System.Collections.Generic;
using MideNex.Shared.Models.TeeTimes.EnhancedEcommerce.PromoClick;
using MideNex.Shared.Models.TeeTimes.EnhancedEcommerce.PromoView;
using MideNex.Shared.Models.TeeTimes.EnhancedEcommerce.ProductImpressions;
using MideNex.Shared.Models.TeeTimes.EnhancedEcommerce.ProductClick;
using MideNex.Shared.Models.TeeTimes.EnhancedEcommerce.Checkout;
using MideNex.Shared.Models.TeeTimes.EnhancedEcommerce.Purchase;
using System.Linq;
using MideNex.Shared.Responses.TeeTimesService;
using TeeTimesCourse = MideNex.Shared.Models.TeeTimes.Course;
using TeeTimesLoop = MideNex.Shared.Models.TeeTimes.Loop;
using TeeTimesTeeTime = MideNex.Shared.Models.TeeTimes.TeeTime;

namespace MideNex.Shared.Mappers
{
    public static class EcommerceMapper
    {
        /// <summary>
        /// Builds one promotion list from up to three groups, in this order: Courses tagged
        /// list/available, NearbyCourses tagged list/alternative, then non-bookable courses tagged
        /// list/unavailable. Positions restart at 1 for each group because ListPromotions is called
        /// once per group. The two non-bookable lists are joined first, so they share one
        /// numbering. Example: 2 courses, 3 nearby, and 1 plus 1 non-bookable give positions 1,2
        /// then 1,2,3 then 1,2. Null or empty groups add nothing.
        /// </summary>
        public static EcommerceContainer MapPromoView(GetCoursesResponse response)
        {
            var ecommerceContainer = new EcommerceContainer();
            var pv = new EcommercePromoView();
            var promotionList = new List<EcommercePromotion>();

            if (response.Courses != null && response.Courses.Count() > 0)
            {
                promotionList.AddRange(ListPromotions(response.Courses, "available"));
            }
            if (response.NearbyCourses != null && response.NearbyCourses.Count() > 0)
            {
                promotionList.AddRange(ListPromotions(response.NearbyCourses, "alternative"));
            }

            // Either list may be null; a null list counts as empty.
            var allOtherCourses = (response.NonBookableCourses ?? Enumerable.Empty<TeeTimesCourse>()).Concat(response.NonBookableNearbyCourses ?? Enumerable.Empty<TeeTimesCourse>());
            // allOtherCourses is a lazy concatenation, so Count() walks both lists and
            // ListPromotions walks them again.
            if (allOtherCourses.Count() > 0)
            {
                promotionList.AddRange(ListPromotions(allOtherCourses, "unavailable"));
            }

            // The pv object is filled through the container, so PromoView ends up holding the
            // built list.
            ecommerceContainer.PromoView = pv;
            ecommerceContainer.PromoView.Promotions = promotionList;
            return ecommerceContainer;
        }

        /// <summary>
        /// Maps a click on one course. Id and the trimmed, lowercased Name match what
        /// ListPromotions emits, but Creative is empty. Position is the list position as text when
        /// one is given. Otherwise it is map: plus totalShownCourses, e.g. null and 12 give map:12,
        /// and a null total gives just map:.
        /// </summary>
        public static EcommerceContainer MapPromoClick(TeeTimesCourse course, int? position, int? totalShownCourses)
        {
            var ecommerceContainer = new EcommerceContainer();
            var pc = new EcommercePromoClick
            {
                Promotions = new EcommercePromotion
                {
                    Id = course.CourseNumber.ToString(),
                    Name = course.Name.Trim().ToLower(),
                    Creative = "",
                    Position = position != null ? position.ToString() : $"map:{totalShownCourses}"
                }
            };

            ecommerceContainer.PromoClick = pc;
            return ecommerceContainer;
        }

        /// <summary>
        /// Emits one impression per tee time in teeTimes enumeration order, with Position counting
        /// from 1 and List fixed to course detail. Category example: 9 holes, loop Red, city Town
        /// and course Club give 9 holes/red/town/club. In Id the loop name is trimmed but keeps its
        /// case. ExclusiveAvailable is true only when Exclusive equals 1, and an empty teeTimes
        /// gives an empty list.
        /// </summary>
        public static EcommerceContainer MapProductImpressions(TeeTimesCourse course, TeeTimesLoop loop, int holes, DateTime dateTime, IEnumerable<TeeTimesTeeTime> teeTimes)
        {
            var ecommerceContainer = new EcommerceContainer();
            var productImpressions = new List<EcommerceProductImpression>();
            var position = 0;

            foreach(var teeTime in teeTimes)
            {
                position++;

                productImpressions.Add(new EcommerceProductImpression
                {
                    Name = teeTime.Time,
                    Id = $"{course.CourseNumber}|{dateTime.ToString("dd-MM-yyyy")}|{teeTime.Time}|{loop.Name.Trim()}",
                    Price = CalcFee(course, holes),
                    Category = $"{holes} holes/{loop.Name.Trim().ToLower()}/{course.City.Trim().ToLower()}/{course.Name.Trim().ToLower()}",
                    ExclusiveAvailable = teeTime.Exclusive == 1,
                    List = "course detail",
                    Position = position,
                });
            }


            ecommerceContainer.Impressions = productImpressions;
            return ecommerceContainer;
        }
            

        /// <summary>
        /// Builds the same product fields as one impression, but for a single tee time whose
        /// Position comes from the caller. The course detail list name goes in the ActionField.
        /// </summary>
        public static EcommerceContainer MapProductClick(TeeTimesCourse course, TeeTimesLoop loop, int holes, DateTime dateTime, TeeTimesTeeTime teetime, int position)
        {
            var ecommerceContainer = new EcommerceContainer();
            var productClick = new EcommerceProductClick {
                ActionField = new ActionField 
                {
                    List = "course detail"
                },
                Products = new ClickProduct
                    {
                        Name = teetime.Time,
                        Id = $"{course.CourseNumber}|{dateTime.ToString("dd-MM-yyyy")}|{teetime.Time}|{loop.Name.Trim()}",
                        Price = CalcFee(course, holes),
                        Category = $"{holes} holes/{loop.Name.Trim().ToLower()}/{course.City.Trim().ToLower()}/{course.Name.Trim().ToLower()}",
                        ExclusiveAvailable = teetime.Exclusive == 1,
                        Position = position
                    }
            };

            ecommerceContainer.Click = productClick;
            return ecommerceContainer;
        }

        /// <summary>
        /// Takes the chosen time from dateTime alone: Name is HH:mm and the Id time part is HHmm,
        /// e.g. 9:05 gives 09:05 and 0905. Only Step is set on the ActionField, and Variant follows
        /// the exclusiveAvailable flag.
        /// </summary>
        public static EcommerceContainer MapCheckout(TeeTimesCourse course, TeeTimesLoop loop, int holes, DateTime dateTime, bool exclusiveAvailable, int quantity, int step)
        {
            var ecommerceContainer = new EcommerceContainer();
            var checkout = new EcommerceCheckout
            {
                ActionField = new ActionField
                {
                    Id = null,
                    Step = step,
                    List = null
                },
                Products = new EcommerceProduct
                {
                    Name = dateTime.ToString("HH:mm"),
                    Id = $"{course.CourseNumber}|{dateTime.ToString("dd-MM-yyyy")}|{dateTime.ToString("HHmm")}|{loop.Name.Trim()}",
                    Price = CalcFee(course, holes),
                    Category = $"{holes} holes/{loop.Name.Trim().ToLower()}/{course.City.Trim().ToLower()}/{course.Name.Trim().ToLower()}",
                    Variant = exclusiveAvailable ? Variant.exclusive : Variant.non_exclusive,
                    Quantity = quantity
                }
            };


            ecommerceContainer.Checkout = checkout;
            return ecommerceContainer;
        }

        /// <summary>
        /// Builds the same product as checkout and records the order on the ActionField:
        /// transactionId as Id and Revenue as Price times Quantity, e.g. a fee of 45 with quantity
        /// 2 gives 90.
        /// </summary>
        public static EcommerceContainer MapPurchase(string transactionId, TeeTimesCourse course, TeeTimesLoop loop, int holes, DateTime dateTime, bool exclusiveAvailable, int quantity)
        {
            var ecommerceContainer = new EcommerceContainer();

            var product = new EcommerceProduct
            {
                Name = dateTime.ToString("HH:mm"),
                Id = $"{course.CourseNumber}|{dateTime.ToString("dd-MM-yyyy")}|{dateTime.ToString("HHmm")}|{loop.Name.Trim()}",
                Price = CalcFee(course, holes),
                Category = $"{holes} holes/{loop.Name.Trim().ToLower()}/{course.City.Trim().ToLower()}/{course.Name.Trim().ToLower()}",
                Variant = exclusiveAvailable ? Variant.exclusive : Variant.non_exclusive,
                Quantity = quantity
            };

            var actionField = new ActionField
            {
                Id = transactionId,
                Step = null,
                List = null,
                Revenue = product.Price * product.Quantity
            };

            var purchase = new EcommercePurchase
            {
                ActionField = actionField,
                Products = product
            };


            ecommerceContainer.Purchase = purchase;
            return ecommerceContainer;
        }

        /// <summary>
        /// Numbers courses from 1 in enumeration order, stores positions as strings, and tags every
        /// entry with Creative list/ plus listType.
        /// </summary>
        private static List<EcommercePromotion> ListPromotions(IEnumerable<TeeTimesCourse> courses, String listType)
        {
            var promotionsList = new List<EcommercePromotion>();
            var position = 0;

            foreach(var course in courses)
            {
                position++;
                promotionsList.Add(new EcommercePromotion
                {
                    Id = course.CourseNumber.ToString(),
                    Name = course.Name.Trim().ToLower(),
                    Creative = $"list/{listType}",
                    Position = position.ToString()
                });
            }
            
            return promotionsList;
        }

        /// <summary>
        /// Picks the price in this order: the nine-hole fee when holes is 9 and that fee is
        /// nonzero; the eighteen-hole fee when holes is 18 and it is nonzero; else the general Fee
        /// when nonzero; else 1. A zero fee counts as unset. Example: holes 9, NineHolesFee 0 and
        /// Fee 40 give 40, and holes 12 always falls through to Fee.
        /// </summary>
        private static decimal CalcFee(TeeTimesCourse course, int holes)
        {
            return holes == 9 && course.NineHolesFee != default(double)
                ? (decimal)course.NineHolesFee
                : holes == 18 && course.EighteenHolesFee != default(double)
                    ? (decimal)course.EighteenHolesFee
                    : course.Fee != default(double)
                        ? (decimal)course.Fee
                        : 1;
        }
    }
}
