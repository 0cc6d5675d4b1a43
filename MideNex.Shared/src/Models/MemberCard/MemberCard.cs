/*
 * Member card built from named fields, each holding a string value and a type written to JSON as
 * the enum name. The card points at a template through TemplateId, and IsValid decides whether it
 * can be used.
 */
using System.Collections.Generic;
using System.Linq;
using MideNex.Shared.Converters;
using MideNex.Shared.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Fenmenix.Plugin.Helpers.Validators;

namespace MideNex.Shared.Models.MemberCard
{
    public class MemberCard
    {
        public List<CardField> Fields { get; set; }

        /// <summary>
        /// Obsolete read-only alias for TemplateId; because it has no setter, Json.NET does not
        /// fill it when reading a card.
        /// </summary>
        [System.Obsolete("Replaced with TemplateId")]
        public string Hash
        {
            get { return TemplateId; }
        }

        public string TemplateId { get; set; }

        /// <summary>
        /// Valid only when TemplateId is non-empty, at least one field has type Barcode, and the
        /// first such field's value passes EAN13Validator. Any later Barcode fields are not
        /// checked.
        /// </summary>
        public bool IsValid {
            get
            {
                if (string.IsNullOrEmpty(this.TemplateId)) return false;
                if (Fields.All(field => field.Data.Type != CardPropertyType.Barcode)) return false;

                var barcode = Fields.First(field => field.Data.Type == CardPropertyType.Barcode).Data.Value;
                if (!EAN13Validator.IsEAN13Valid(barcode)) return false;

                return true;
            }
        }
    }

    public class CardField
    {
        public string Name { get; set; }

        public CardFieldData Data { get; set; }
    }

    public class CardFieldData
    {
        public string Value { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public CardPropertyType Type { get; set; }
    }
}
