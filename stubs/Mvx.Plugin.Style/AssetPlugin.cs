// Stands in for Mvx.Plugin.Style's asset plugin: the app's named colours and fonts (with their tags), and the plugin configuration the Android Setup hands it.
using System.Collections.Generic;
using System.Drawing;
using Mvx.Plugin.Style.Models;
using MvvmCross.Plugin;

namespace Mvx.Plugin.Style.Plugin
{
    public interface IAssetPlugin
    {
        IAssetPlugin AddColor(Color color, string id);
        Color GetColor(string id);
        IAssetPlugin AddFont(IBaseFont font);
        IAssetPlugin AddFont(IBaseFont font, FontTag tag);
        IAssetPlugin AddFont(IBaseFont font, List<FontTag> tags);
    }

    public class AssetPlugin : IAssetPlugin
    {
        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, IBaseFont> _fonts = new Dictionary<string, IBaseFont>();
        private readonly Dictionary<string, List<FontTag>> _fontTags = new Dictionary<string, List<FontTag>>();

        public IAssetPlugin AddColor(Color color, string id)
        {
            _colors[id] = color;
            return this;
        }

        /// <summary>
        /// A colour that was never added is Color.Empty.
        /// </summary>
        public Color GetColor(string id) => _colors.TryGetValue(id, out var color) ? color : Color.Empty;

        public IAssetPlugin AddFont(IBaseFont font) => AddFont(font, new List<FontTag>());

        public IAssetPlugin AddFont(IBaseFont font, FontTag tag) => AddFont(font, new List<FontTag> { tag });

        public IAssetPlugin AddFont(IBaseFont font, List<FontTag> tags)
        {
            _fonts[font.Name] = font;
            _fontTags[font.Name] = tags;
            return this;
        }
    }

    public class StyleConfiguration : IMvxPluginConfiguration
    {
        public float FontSizeFactor { get; set; } = 1.0f;
        public float LineHeightFactor { get; set; } = 1.0f;
    }
}
