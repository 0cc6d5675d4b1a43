/*
 * Registers the app's named colours and text styles with the style asset plugin resolved from the
 * MvvmCross IoC container, all in one fluent chain. Colours go in first under string keys, and
 * each font then reads its colour back from the same plugin by one of those keys. Some fonts carry
 * FontTag entries that name other fonts in this chain, which links a base style to its tagged
 * variants. ConfigureAssets needs the IoC provider singleton in place before it runs, and it must
 * run before any view looks up these colour or font names.
 */
using System.Collections.Generic;
using Mvx.Plugin.Style;
using Mvx.Plugin.Style.Models;
using Mvx.Plugin.Style.Plugin;
using MvvmCross.Base;
using MvvmCross.Exceptions;
using MvvmCross.IoC;

namespace MideNex.Helpers
{
    /// <summary>
    /// Stateless holder for the single static setup method, which writes every entry straight into
    /// the plugin. Calling ConfigureAssets a second time repeats every AddColor and AddFont with
    /// the same names.
    /// </summary>
    public class Assets
    {
        /// <summary>
        /// Registers every named colour and font style with the asset plugin. If no IAssetPlugin is
        /// registered, nothing is added, no error is raised, and later GetColor or font lookups
        /// find nothing.
        /// </summary>
        public static void ConfigureAssets()
        {
            // Only a failed plugin resolve is swallowed. Any other exception thrown while adding
            // colours or fonts still reaches the caller, and entries added before it stay
            // registered.
            try
            {
                // When no IAssetPlugin is registered, this call throws MvxIoCResolveException,
                // which is caught at the end and ends the method before anything is added. The
                // same plugin instance receives the registrations and answers the GetColor calls
                // in the font initializers. A font can therefore only use a colour that an earlier
                // link of this chain has already added.
                IAssetPlugin assetPlugin = MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IAssetPlugin>();

                // Each AddColor and AddFont returns the plugin, so the whole list runs as one
                // expression, evaluated left to right. The receiver chain up to a given AddFont is
                // evaluated before that call's Font argument is built. All 31 colours are
                // therefore registered before the first GetColor runs. For example, H3's Color =
                // GetColor("PrimaryBlue") reads the value stored by the first AddColor. Colour
                // keys and font names are plain strings that must match exactly. The first
                // argument of each FontTag is another font's Name, as in H3 pointing to H3_Bold
                // and H3_Red. Renaming a font or colour means updating every string that refers to
                // it.
                assetPlugin
                    .AddColor(Colors.PrimaryBlue, "PrimaryBlue")
                    .AddColor(Colors.PrimaryBlueDark, "PrimaryBlueDark")
                    .AddColor(Colors.PrimaryBlueLight, "PrimaryBlueLight")
                    .AddColor(Colors.PrimaryRed, "PrimaryRed")
                    .AddColor(Colors.PrimaryRedDark, "PrimaryRedDark")
                    .AddColor(Colors.PrimaryRedLight, "PrimaryRedLight")
                    .AddColor(Colors.SecondaryBlue, "SecondaryBlue")
                    .AddColor(Colors.SecondaryBlueLight, "SecondaryBlueLight")
                    .AddColor(Colors.SecondaryBlueLighter, "SecondaryBlueLighter")
                    .AddColor(Colors.SecondaryGreen, "SecondaryGreen")
                    .AddColor(Colors.SecondaryGreenDark, "SecondaryGreenDark")
                    .AddColor(Colors.SecondaryGreenLight, "SecondaryGreenLight")
                    .AddColor(Colors.SecondaryYellow, "SecondaryYellow")
                    .AddColor(Colors.SecondaryYellowDark, "SecondaryYellowDark")
                    .AddColor(Colors.SecondaryYellowLight, "SecondaryYellowLight")
                    .AddColor(Colors.White, "White")
                    .AddColor(Colors.Black, "Black")
                    .AddColor(Colors.GreyLight, "GreyLight")
                    .AddColor(Colors.Grey, "Grey")
                    .AddColor(Colors.GreyIcon, "GreyIcon")
                    .AddColor(Colors.GreyDark, "GreyDark")
                    .AddColor(Colors.RowBackgroundColor, "RowBackgroundColor")
                    .AddColor(Colors.Bronze, "Bronze")
                    .AddColor(Colors.BronzeSecondary, "BronzeSecondary")
                    .AddColor(Colors.BronzeShadow, "BronzeShadow")
                    .AddColor(Colors.Silver, "Silver")
                    .AddColor(Colors.SilverSecondary, "SilverSecondary")
                    .AddColor(Colors.SilverShadow, "SilverShadow")
                    .AddColor(Colors.Gold, "Gold")
                    .AddColor(Colors.GoldSecondary, "GoldSecondary")
                    .AddColor(Colors.GoldShadow, "GoldShadow")
                

                    // Headers
                    .AddFont(new Font
                    {
                        Name = "H3_Red",
                        FontFilename = "DaltonMaagEffra.ttf",
                        FontPlatformName = "Effra",
                        Size = 17,
                        Color = assetPlugin.GetColor("PrimaryBlue")
                    })
                    .AddFont(new Font
                    {
                        Name = "H3",
                        FontFilename = "DaltonMaagEffra.ttf",
                        FontPlatformName = "Effra",
                        Size = 17,
                        LineHeight = 20,
                        Color = assetPlugin.GetColor("PrimaryBlue")
                    }, new List<FontTag>
                    {
                        new FontTag("H3_Bold", "bold", FontTagAction.ReplaceFontIfTagged),
                        new FontTag("H3_Red", "a", FontTagAction.Colorize)
                    })
                    .AddFont(new Font
                    {
                        Name = "H3_TimeAgo",
                        FontFilename = "DaltonMaagEffra.ttf",
                        FontPlatformName = "Effra",
                        Size = 17,
                        Color = assetPlugin.GetColor("PrimaryBlueLight")
                    }, new FontTag("H3_Bold", "bold", FontTagAction.ReplaceFontIfTagged))
                    .AddFont(new Font
                    {
                        Name = "H3_NoTags",
                        FontFilename = "DaltonMaagEffra.ttf",
                        FontPlatformName = "Effra",
                        Size = 17,
                        Color = assetPlugin.GetColor("Black")
                    })
                    .AddFont(new Font
                    {
                        Name = "H3_Bold",
                        FontFilename = "DaltonMaagEffraBold.ttf",
                        FontPlatformName = "Effra-Bold",
                        Size = 17,
                        Color = assetPlugin.GetColor("Black")
                    })
                    .AddFont(new Font
                    {
                        Name = "H1_Bold",
                        FontFilename = "DaltonMaagEffraBold.ttf",
                        FontPlatformName = "Effra-Bold",
                        Size = 22,
                        Color = assetPlugin.GetColor("PrimaryBlueLight")
                    })
                    .AddFont(new Font
                    {
                        Name = "Huge",
                        FontFilename = "DaltonMaagEffra.ttf",
                        FontPlatformName = "Effra",
                        Size = 70,
                        Color = assetPlugin.GetColor("White")
                    })
                    .AddFont(new Font
                    {
                        Name = "RelativeDateLabel",
                        FontFilename = "DaltonMaagEffra.ttf",
                        FontPlatformName = "Effra",
                        Size = 15,
                        Color = assetPlugin.GetColor("PrimaryBlueLight")
                    })
                    .AddFont(new Font
                    {
                        Name = "H2",
                        FontFilename = "DaltonMaagEffra.ttf",
                        FontPlatformName = "Effra",
                        Size = 22,
                        Color = assetPlugin.GetColor("PrimaryBlue")
                    })
                    .AddFont(new Font
                    {
                        Name = "H6_Light",
                        FontFilename = "DaltonMaagEffra.ttf",
                        FontPlatformName = "Effra",
                        Size = 14,
                        Color = assetPlugin.GetColor("PrimaryBlueLight")
                    })
                

                    // Anchors
                    .AddFont(new Font
                    {
                        Name = "H6_Link",
                        FontFilename = "DaltonMaagEffra.ttf",
                        FontPlatformName = "Effra",
                        Size = 14,
                        LineHeight = 20,
                        Color = assetPlugin.GetColor("SecondaryBlue")
                    })

                    // Normal bodies
                    .AddFont(new Font
                    {
                        Name = "H6",
                        FontFilename = "DaltonMaagEffra.ttf",
                        FontPlatformName = "Effra",
                        Size = 14,
                        LineHeight = 20,
                        Color = assetPlugin.GetColor("Black")
                    }, new List<FontTag>
                    {
                        new FontTag("H6_Light", "light", FontTagAction.ReplaceFontIfTagged),
                        new FontTag("H6_Link", "a", FontTagAction.Colorize),
                    })

                    .AddFont(new Font
                    {
                        Name = "H3_Button",
                        FontFilename = "DaltonMaagEffra.ttf",
                        FontPlatformName = "Effra",
                        Size = 17,
                        Color = assetPlugin.GetColor("SecondaryBlue"),
                        DisabledColor = assetPlugin.GetColor("SecondaryBlueLighter")
                    })
                    .AddFont(new Font
                    {
                        Name = "H6_Content",
                        FontFilename = "DaltonMaagEffra.ttf",
                        FontPlatformName = "Effra",
                        Size = 14,
                        LineHeight = 20,
                        Color = assetPlugin.GetColor("PrimaryBlue")
                    }, new List<FontTag>
                    {
                        new FontTag("H6_Light", "light", FontTagAction.ReplaceFontIfTagged),
                        new FontTag("H6_Link", "a", FontTagAction.Colorize),
                    })
                    .AddFont(new Font
                    {
                        Name = "H6_Dark_Link",
                        FontFilename = "DaltonMaagEffra.ttf",
                        FontPlatformName = "Effra-Bold",
                        Size = 14,
                        Color = assetPlugin.GetColor("GreyDark")
                    })
                    .AddFont(new Font
                    {
                        Name = "H7_Bold",
                        FontFilename = "DaltonMaagEffraBold.ttf",
                        FontPlatformName = "Effra-Bold",
                        Size = 12,
                        Color = assetPlugin.GetColor("White")
                    })
                    .AddFont(new Font
                    {
                        Name = "H6_Bold",
                        FontFilename = "DaltonMaagEffraBold.ttf",
                        FontPlatformName = "Effra-Bold",
                        Size = 14,
                        Color = assetPlugin.GetColor("Black")
                    })
                    .AddFont(new Font
                    {
                        Name = "H6_Dark",
                        FontFilename = "DaltonMaagEffra.ttf",
                        FontPlatformName = "Effra",
                        Size = 14,
                        Color = assetPlugin.GetColor("GreyDark")
                    }, new List<FontTag>
                    {
                        new FontTag("H6_Light", "light", FontTagAction.ReplaceFontIfTagged),
                        new FontTag("H6_Dark_Link", "a", FontTagAction.Colorize),
                    })
                    .AddFont(new Font
                    {
                        Name = "H6_SecondaryBlue",
                        FontFilename = "DaltonMaagEffra.ttf",
                        FontPlatformName = "Effra",
                        Size = 12,
                        Color = assetPlugin.GetColor("SecondaryBlue")
                    })
                    .AddFont(new Font
                    {
                        Name = "H6_Blue_Light",
                        FontFilename = "DaltonMaagEffra.ttf",
                        FontPlatformName = "Effra",
                        Size = 14,
                        Color = assetPlugin.GetColor("PrimaryBlueLight")
                    }, new List<FontTag>
                    {
                        new FontTag("H6_SecondaryBlue", "b", FontTagAction.Colorize),
                        new FontTag("H6_Light", "light", FontTagAction.ReplaceFontIfTagged)
                    })
                    .AddFont(new Font
                    {
                        Name = "H6_Centered",
                        FontFilename = "DaltonMaagEffra.ttf",
                        FontPlatformName = "Effra",
                        Size = 14,
                        Color = assetPlugin.GetColor("Black"),
                        Alignment = TextAlignment.Center
                    }, new FontTag("H6_Light", "light", FontTagAction.ReplaceFontIfTagged))
                    .AddFont(new Font
                    {
                        Name = "Test",
                        FontFilename = "DaltonMaagEffra.ttf",
                        FontPlatformName = "Effra",
                        Size = 17,
                        Color = assetPlugin.GetColor("PrimaryRed"),
                        Alignment = TextAlignment.Center
                    });
            }
            catch (MvxIoCResolveException)
            {
            }
        }
    }
}
