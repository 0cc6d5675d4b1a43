/*
 * Loads member cards and renders them onto SVG card templates. GetMemberCardsAsync sends the ids
 * of templates it already caches, merges any templates the server returns into that cached list,
 * and returns the valid cards together with every cached template. RenderCard parses a template's
 * SVG and, for each card field, fills the top-level g element whose id matches the field name
 * through RenderBarcode, RenderQrCode or RenderText, chosen by the field's type. The two image
 * methods pass the server's card image responses straight through.
 */
using MideNex.Shared.Exceptions;
using MideNex.Shared.Extensions;
using MideNex.Shared.Helpers;
using MideNex.Shared.Interfaces;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Models.MemberCard;
using MideNex.Shared.Responses;
using MideNex.Shared.Responses.MemberCardService;
using Fenmenix.Plugin.Barcodes.Data.EAN13;
using Fenmenix.Plugin.Barcodes.Data.QR;
using Fenmenix.Plugin.Barcodes.Generator.EAN13;
using Fenmenix.Plugin.Barcodes.Generator.QR;
using Fenmenix.Plugin.Barcodes.Models;
using Fenmenix.Plugin.Helpers.Validators;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace MideNex.Shared.Services
{
    public class MemberCardService : BaseService, IMemberCardService
    {
        #region Constructors

        public MemberCardService()
        { }

        public MemberCardService(IApiHelper apiHelper)
            : base(apiHelper)
        { }

        #endregion Constructors

        #region Public Methods

        public async Task<GetMemberCardsResponse> GetMemberCardsAsync()
        {
            // retrieve cached templates
            var cachedTemplates = await this.cache.GetAsync<List<CardTemplate>>("_cached_templates_") ?? new List<CardTemplate>();

            // if we have some templates already, send only the hashes along to the server
            var hash = "0";
            if (cachedTemplates.Any())
            {
                // Cached templates with ids 3 and 8 give the hash "3,8".
                hash = String.Join(",", cachedTemplates.Select(tpl => tpl.Id));
            }

            var memberCardsResponse = await _apiHelper.MakeGet<GetMemberCardsResponse>("/api/membercard/1.0/GetCard", new Dictionary<string, string> { { "Hash", hash } })
                .ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            // new templates?
            if (memberCardsResponse.IsSuccess && memberCardsResponse.Templates?.FirstOrDefault() != null)
            {
                // loop all new templates and replace the old ones
                foreach (var template in memberCardsResponse.Templates)
                {
                    // Remove-then-add keeps one entry per id, and a replaced template moves to the
                    // end of the list.
                    cachedTemplates.RemoveAll(tpl => tpl.Id.Equals(template.Id));
                    cachedTemplates.Add(template);
                }
                // cache updated templates list
                await this.cache.SetAsync("_cached_templates_", cachedTemplates, TimeSpan.FromDays(365));
            }

            // A failed response is returned unchanged, skipping the card checks and the template
            // swap below.
            if (!memberCardsResponse.IsSuccess)
            {
                return memberCardsResponse;
            }

            // if no valid cards, throw exception
            if (!memberCardsResponse.Cards.Any(card => card.IsValid))
            {
                // Any is false on an empty sequence, so an empty card list also throws here.
                throw new WebserviceException(ErrorCode.MemberHasNoValidMemberCards, "Member has no valid cards");
            }

            // if we have an invalid card, log
            if (memberCardsResponse.Cards.Any(card => !card.IsValid))
            {
                // Invalid cards beside valid ones only cause a warning; they are filtered out
                // before returning.
                LoggingHelper.Logger.Warning(new Exception("Member has one or more invalid member cards."));
            }

            // return all templates
            memberCardsResponse.Templates = cachedTemplates.AsEnumerable();

            // return valid cards
            memberCardsResponse.Cards = memberCardsResponse.Cards.Where(card => card.IsValid);

            // The caller gets every cached template, not only those sent this time; Cards is now a
            // deferred Where query over the received cards.
            return memberCardsResponse;
        }

        public async Task<BinaryResponse> GetMemberCardImageAsync()
        {
            // Neither image method checks IsSuccess or caches the result.
            var response = await _apiHelper.MakeGet<BinaryResponse>("/api/membercard/1.0/GetCardIMG")
                .ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            return response;
        }

        public async Task<GetMemberCardImageResponse> GetMemberCardBase64ImageAsync()
        {
            var response = await _apiHelper.MakeGet<GetMemberCardImageResponse>("/api/membercard/1.0/GetCardBase64IMG")
                .ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            return response;
        }

        #endregion Public Methods

        /// <summary>
        /// Works only on a new XDocument parsed from template.Svg, so each call returns a fresh
        /// document and the template string stays untouched. It throws ArgumentNullException when
        /// the card has no fields or the template has no Svg, ArgumentException when the root is
        /// not an svg element, and whatever XDocument.Parse throws on malformed markup.
        /// </summary>
        public static XDocument RenderCard(MemberCard memberCard, CardTemplate template)
        {
            if (memberCard?.Fields == null)
            {
                throw new ArgumentNullException(nameof(memberCard));
            }
            if (template?.Svg == null)
            {
                throw new ArgumentNullException(nameof(template));
            }

            var xDoc = XDocument.Parse(template.Svg);

            // validation of the Svg value
            if (xDoc.Root == null || !xDoc.Root.Name.LocalName.Equals("svg", StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Invalid SVG");

            var root = xDoc.Root;
            // Using the root's own namespace lets the g lookup match templates that declare a
            // default namespace.
            var svg = root.Name.Namespace;

            foreach (CardField field in memberCard.Fields)
            {
                // Only direct children of the root are searched; the id comparison ignores case
                // and the first match wins.
                var gNode = root.Elements(svg + "g").FirstOrDefault(el => el.Attribute("id")?.Value.Equals(field.Name, StringComparison.OrdinalIgnoreCase) ?? false);
                if (gNode != null)
                {
                    // Unknown types and fields without a matching group only log a warning and
                    // leave the document as it was.
                    switch (field.Data.Type)
                    {
                        case CardPropertyType.Barcode:
                            RenderBarcode(ref gNode, field.Data.Value);
                            break;

                        case CardPropertyType.Qrcode:
                            RenderQrCode(ref gNode, field.Data.Value);
                            break;

                        case CardPropertyType.Text:
                            RenderText(ref gNode, field.Data.Value);
                            break;

                        default:
                            LoggingHelper.Logger.Warning(new NotImplementedException("Type"));
                            break;
                    }
                }
                else
                {
                    LoggingHelper.Logger.Warning(new NotImplementedException(field.Name));
                }
            }
            return xDoc;
        }

        /// <summary>
        /// The group keeps its place and gets the generated QR elements appended; its id becomes
        /// "processed-qrcode", so a later field with the same name no longer finds it.
        /// </summary>
        private static void RenderQrCode(ref XElement node, string value)
        {
            if (node == null || string.IsNullOrEmpty(value))
                return;

            var qrGenerator = new QRCodeGenerator();
            var qrCodeData = qrGenerator.CreateQrCode(value, QRCodeGenerator.ECCLevel.M);
            var qrCode = new SvgQRCode(qrCodeData);
            // Size comes from data-width and data-height (default 150), position from x and y
            // (default 0), and color from data-color (default black), on a white background.
            var svgQr = qrCode.GetGraphic(new Size(node.GetIntAttribute("data-width", 150), node.GetIntAttribute("data-height", 150)), new Point(node.GetIntAttribute("x", 0), node.GetIntAttribute("y", 0)), node.GetAttributeValue("data-color", "rgb(0,0,0)"), "rgb(255,255,255)", true);
            // Wrapping the fragment in a namespaced svg element lets it parse as one document and
            // puts its elements in the SVG namespace.
            var tmp = XDocument.Parse("<svg xmlns=\"http://www.w3.org/2000/svg\">" + svgQr + "</svg>");
            if (tmp?.Root == null)
                return;

            node.Add(tmp.Root.Elements());
            node.SetAttributeValue("id", "processed-qrcode");

            node.Attribute("version")?.Remove();
            node.Attribute("xmlns")?.Remove();
            node.Attribute("baseProfile")?.Remove();

            // shape-rendering is copied before the data- attributes are removed; in the other
            // order the value would be lost.
            if (node.Attribute("data-shape-rendering") != null)
            {
                node.SetAttributeValue("shape-rendering", node.Attribute("data-shape-rendering").Value);
            }
            node.Attributes().Where(attr => attr.Name.LocalName.StartsWith("data-")).Remove();
        }

        private static void RenderBarcode(ref XElement node, string value)
        {
            // A value that fails the EAN-13 check leaves the group unchanged, with no warning.
            if (node == null || string.IsNullOrEmpty(value) || !EAN13Validator.IsEAN13Valid(value))
                return;

            var generator = new EAN13Generator();
            var barcodeData = generator.CreateEAN13Code(value);
            var barcode = new SvgEAN13Code(barcodeData);
            // Bar width comes from data-barwidth (default 2) and height from data-height (default
            // 150); digits are shown only when data-showdigits is true, styled by data-fontstyle.
            var svgBarcode = barcode.GetGraphic(node.GetIntAttribute("data-barwidth", 2), node.GetIntAttribute("data-height", 150), new Point(node.GetIntAttribute("x", 0), node.GetIntAttribute("y", 0)), node.GetBoolAttribute("data-showdigits", false), node.GetAttributeValue("data-color", "rgb(0,0,0)"), "rgb(255,255,255)", node.GetAttributeValue("data-fontstyle", string.Empty));
            var tmp = XDocument.Parse("<svg xmlns=\"http://www.w3.org/2000/svg\">" + svgBarcode + "</svg>");

            if (tmp?.Root == null)
                return;

            node.Add(tmp.Root.Elements());
            node.SetAttributeValue("id", "processed-barcode");

            node.Attribute("version")?.Remove();
            node.Attribute("xmlns")?.Remove();
            node.Attribute("baseProfile")?.Remove();
            node.Attributes().Where(attr => attr.Name.LocalName.StartsWith("data-")).Remove();
        }

        private static void RenderText(ref XElement node, string value)
        {
            if (node == null || string.IsNullOrEmpty(value))
                return;
            // Copying the group keeps its attributes and position, renaming gives a text element
            // in the same namespace, and setting Value replaces all copied children with the plain
            // text.
            var textNode = new XElement(node) { Name = node.Name.Namespace + "text", Value = value };
            // The new id is "processed-" plus the group's id, or a new GUID in N format when the
            // group has none.
            textNode.SetAttributeValue("id", "processed-" + node.GetAttributeValue("id", Guid.NewGuid().ToString("N")));

            node.ReplaceWith(textNode);
        }
    }
}
