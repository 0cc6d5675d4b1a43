using System.Linq;
using Fenmenix.Plugin.Barcodes.Data.EAN13;

namespace Fenmenix.Plugin.Barcodes.Generator.EAN13
{
    /// <summary>
    /// Encodes 13 digits as EAN-13: start guard, six left digits in set A or B as the first digit
    /// decides, centre guard, six right digits in set C, end guard.
    /// </summary>
    public class EAN13Generator
    {
        // Set A patterns per digit; set C is its inverse and set B its inverse read backwards.
        private static readonly string[] SetA = { "0001101", "0011001", "0010011", "0111101", "0100011", "0110001", "0101111", "0111011", "0110111", "0001011" };

        // Per first digit, which of the six left digits use set B.
        private static readonly string[] Parity = { "AAAAAA", "AABABB", "AABBAB", "AABBBA", "ABAABB", "ABBAAB", "ABBBAA", "ABABAB", "ABABBA", "ABBABA" };

        /// <summary>
        /// The value must be 13 digits; its check digit is taken as given.
        /// </summary>
        public EAN13CodeData CreateEAN13Code(string value)
        {
            var pattern = "101";
            for (var i = 1; i <= 6; i++)
            {
                var a = SetA[value[i] - '0'];
                pattern += Parity[value[0] - '0'][i - 1] == 'A' ? a : new string(Invert(a).Reverse().ToArray());
            }
            pattern += "01010";
            for (var i = 7; i <= 12; i++)
                pattern += Invert(SetA[value[i] - '0']);
            pattern += "101";

            return new EAN13CodeData(value, pattern.Select(c => c == '1').ToArray());
        }

        private static string Invert(string pattern)
        {
            return new string(pattern.Select(c => c == '1' ? '0' : '1').ToArray());
        }
    }
}
