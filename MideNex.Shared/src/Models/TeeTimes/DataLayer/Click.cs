/*
 * Data-layer click entry: one action field plus a product list, keyed by the lowercase property
 * names.
 */
using System.Collections.Generic;
using MideNex.Shared.Models.TeeTimes.EnhancedEcommerce;

namespace MideNex.Shared.Models.TeeTimes.DataLayer
{
    public class Click
    {
        public ActionField actionField { get; set; }
        public List<EcommerceProduct> products { get; set; }
    }
}
