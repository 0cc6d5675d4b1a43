/*
 * A central palette of fixed System.Drawing.Color values read by view models such as
 * PresentableNotification and PresentableScore. Each entry uses the three-argument FromArgb, so it
 * is fully opaque and only red, green and blue are given. Entries come as a base tone with dark
 * and light variants, then greys, then badge tiers in the same primary, secondary and shadow roles
 * that BadgeColorContainer holds.
 */
using System.Drawing;

namespace MideNex
{
    public class Colors
    {
        /// <summary>
        /// These fields are static and assignable, so an assignment anywhere changes the color for
        /// every later reader in the process.
        /// </summary>
        public static Color PrimaryBlue = Color.FromArgb(6, 47, 61);
        public static Color PrimaryBlueDark = Color.FromArgb(7, 27, 34);
        public static Color PrimaryBlueLight = Color.FromArgb(148, 165, 168);
        public static Color PrimaryRed = Color.FromArgb(237, 64, 64);
        public static Color PrimaryRedDark = Color.FromArgb(177, 24, 24);
        public static Color PrimaryRedLight = Color.FromArgb(248, 179, 179);
        public static Color SecondaryBlue = Color.FromArgb(14, 181, 217);
        public static Color SecondaryBlueLight = Color.FromArgb(159, 225, 240);
        public static Color SecondaryBlueLighter = Color.FromArgb(207, 240, 247);
        public static Color SecondaryGreen = Color.FromArgb(51, 175, 104);
        public static Color SecondaryGreenDark = Color.FromArgb(42, 122, 58);
        public static Color SecondaryGreenLight = Color.FromArgb(173, 223, 195);
        public static Color SecondaryYellow = Color.FromArgb(255, 210, 77);
        public static Color SecondaryYellowDark = Color.FromArgb(215, 174, 52);
        public static Color SecondaryYellowLight = Color.FromArgb(255, 228, 149);
        public static Color White = Color.FromArgb(255, 255, 255);
        public static Color Black = Color.FromArgb(0, 0, 0);
        public static Color GreyLight = Color.FromArgb(244, 243, 238);
        public static Color Grey = Color.FromArgb(225, 223, 212);
        public static Color GreyIcon = Color.FromArgb(195, 194, 179);
        public static Color GreyDark = Color.FromArgb(168, 165, 148);
        public static Color Blue = Color.FromArgb(6, 69, 173);
        public static Color RowBackgroundColor = Color.FromArgb(249, 249, 246);

        /// <summary>
        /// Bronze, silver and gold follow the same Name, NameSecondary and NameShadow pattern, so
        /// code that picks a tier can fill a BadgeColorContainer from the three.
        /// </summary>
        public static Color Bronze = Color.FromArgb(207, 184, 145);
        public static Color BronzeSecondary = Color.FromArgb(190, 150, 82);
        public static Color BronzeShadow = Color.FromArgb(184, 140, 66);
        public static Color Silver = Color.FromArgb(208, 206, 206);
        public static Color SilverSecondary = Color.FromArgb(164, 162, 158);
        public static Color SilverShadow = Color.FromArgb(129, 127, 124);
        public static Color Gold = Color.FromArgb(255, 221, 127);
        public static Color GoldSecondary = Color.FromArgb(244, 154, 45);
        public static Color GoldShadow = Color.FromArgb(170, 128, 4);
        public static Color CynelixPass = Color.FromArgb(26, 58, 101);
    }
}
