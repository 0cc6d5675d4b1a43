/*
 * Turns text into a QR module matrix in steps that must run in order. It first picks the smallest
 * version whose data capacity holds the UTF-8 bytes plus the 12 or 20 header bits, builds the data
 * codewords, splits them into blocks with Reed-Solomon codewords and interleaves them. Drawing
 * then marks every function module in _isFunction before placing codeword bits on the other
 * modules, and both the codeword walk and the masks rely on that marking. Each of the eight masks
 * is applied, scored and undone by applying it again, and the lowest scoring one is kept. The
 * fields hold the matrix of the call in progress and are replaced by each CreateQrCode call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Fenmenix.Plugin.Barcodes.Data.QR;

namespace Fenmenix.Plugin.Barcodes.Generator.QR
{
    /// <summary>
    /// Encodes text as a QR code (ISO/IEC 18004) in byte mode, UTF-8, using the smallest version
    /// (1-40) that holds it at the chosen error correction level, and the mask with the lowest
    /// penalty.
    /// </summary>
    public class QRCodeGenerator
    {
        /// <summary>
        /// Error correction level: about 7%, 15%, 25% or 30% of the codewords can be restored.
        /// </summary>
        public enum ECCLevel { L, M, Q, H }

        // Per level L, M, Q, H and version 1-40: error correction codewords per block, and blocks.
        private static readonly int[][] EccCodewordsPerBlock =
        {
            new[] { 7, 10, 15, 20, 26, 18, 20, 24, 30, 18, 20, 24, 26, 30, 22, 24, 28, 30, 28, 28, 28, 28, 30, 30, 26, 28, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30 },
            new[] { 10, 16, 26, 18, 24, 16, 18, 22, 22, 26, 30, 22, 22, 24, 24, 28, 28, 26, 26, 26, 26, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28 },
            new[] { 13, 22, 18, 26, 18, 24, 18, 22, 20, 24, 28, 26, 24, 20, 30, 24, 28, 28, 26, 30, 28, 30, 30, 30, 30, 28, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30 },
            new[] { 17, 28, 22, 16, 22, 28, 26, 26, 24, 28, 24, 28, 22, 24, 24, 30, 28, 28, 26, 28, 30, 24, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30 },
        };

        /// <summary>
        /// Block counts, indexed like the table above as [level][version - 1].
        /// </summary>
        private static readonly int[][] ErrorCorrectionBlocks =
        {
            new[] { 1, 1, 1, 1, 1, 2, 2, 2, 2, 4, 4, 4, 4, 4, 6, 6, 6, 6, 7, 8, 8, 9, 9, 10, 12, 12, 12, 13, 14, 15, 16, 17, 18, 19, 19, 20, 21, 22, 24, 25 },
            new[] { 1, 1, 1, 2, 2, 4, 4, 4, 5, 5, 5, 8, 9, 9, 10, 10, 11, 13, 14, 16, 17, 17, 18, 20, 21, 23, 25, 26, 28, 29, 31, 33, 35, 37, 38, 40, 43, 45, 47, 49 },
            new[] { 1, 1, 2, 2, 4, 4, 6, 6, 8, 8, 8, 10, 12, 16, 12, 17, 16, 18, 21, 20, 23, 23, 25, 27, 29, 34, 34, 35, 38, 40, 43, 45, 48, 51, 53, 56, 59, 62, 65, 68 },
            new[] { 1, 1, 2, 4, 4, 4, 5, 6, 8, 8, 11, 11, 16, 16, 18, 16, 19, 21, 25, 25, 25, 34, 30, 32, 35, 37, 40, 42, 45, 48, 51, 54, 57, 60, 63, 66, 70, 74, 77, 81 },
        };

        // The two format bits of each level, in the order L, M, Q, H.
        private static readonly int[] FormatBits = { 1, 0, 3, 2 };

        /// <summary>
        /// Module colours indexed [row, column]; this array becomes the returned matrix.
        /// </summary>
        private bool[,] _modules;
        /// <summary>
        /// True for finder, separator, timing, alignment, format and version modules; DrawCodewords
        /// skips them and ApplyMask leaves them unchanged.
        /// </summary>
        private bool[,] _isFunction;
        /// <summary>
        /// Modules per side, version * 4 + 17: 21 for version 1, 177 for version 40.
        /// </summary>
        private int _size;

        public QRCodeData CreateQrCode(string plainText, ECCLevel eccLevel)
        {
            // A null text is encoded like an empty one, as zero data bytes.
            var data = Encoding.UTF8.GetBytes(plainText ?? string.Empty);
            var ecl = (int)eccLevel;

            var version = 1;
            // Compares the needed bits with the capacity; "Hello" at level L needs 4 + 8 + 5 * 8 =
            // 52 bits, and version 1 holds 19 * 8 = 152, so version 1 is used.
            while (4 + (version < 10 ? 8 : 16) + data.Length * 8 > DataCodewords(version, ecl) * 8)
            {
                // The loop stops past version 40, so a text that fits no version ends here.
                if (++version > 40)
                    throw new ArgumentException("Text too long for a QR code", nameof(plainText));
            }

            var codewords = AddErrorCorrection(EncodeData(data, version, ecl), version, ecl);

            _size = version * 4 + 17;
            _modules = new bool[_size, _size];
            _isFunction = new bool[_size, _size];
            // Function patterns go first so that _isFunction is complete before DrawCodewords
            // consults it.
            DrawFunctionPatterns(version, ecl);
            DrawCodewords(codewords);

            var bestMask = 0;
            var bestPenalty = int.MaxValue;
            for (var mask = 0; mask < 8; mask++)
            {
                // Each try starts from the same unmasked layout because the second ApplyMask below
                // restores it; the format bits are function modules and the next try simply
                // overwrites them.
                ApplyMask(mask);
                DrawFormatBits(ecl, mask);
                var penalty = Penalty();
                if (penalty < bestPenalty)
                {
                    bestMask = mask;
                    bestPenalty = penalty;
                }
                ApplyMask(mask);
            }
            // The format bits of the last try are still drawn, so those of the best mask are
            // written again.
            ApplyMask(bestMask);
            DrawFormatBits(ecl, bestMask);

            return new QRCodeData(version, _modules);
        }

        private static int RawCodewords(int version)
        {
            // Counts the modules that can carry data bits: 208 for version 1. From version 2 the
            // alignment patterns are subtracted (version 2 loses 25 and keeps 359), and from
            // version 7 the two 18-module version areas as well.
            var modules = (16 * version + 128) * version + 64;
            if (version >= 2)
            {
                var alignments = version / 7 + 2;
                modules -= (25 * alignments - 10) * alignments - 55;
                if (version >= 7)
                    modules -= 36;
            }
            // Bits that do not fill a byte, such as 7 of the 359 for version 2, get no codeword
            // bits.
            return modules / 8;
        }

        private static int DataCodewords(int version, int ecl)
        {
            // Version 1 at level L: 26 - 7 * 1 = 19 data codewords.
            return RawCodewords(version) - EccCodewordsPerBlock[ecl][version - 1] * ErrorCorrectionBlocks[ecl][version - 1];
        }

        /// <summary>
        /// Byte mode indicator, character count, the data, a terminator of up to four zero bits,
        /// zero bits to the byte boundary, then the pad bytes 0xEC and 0x11 in turn.
        /// </summary>
        private static byte[] EncodeData(byte[] data, int version, int ecl)
        {
            var bits = new List<bool>();
            void Append(int value, int length)
            {
                // Writes the value most significant bit first.
                for (var i = length - 1; i >= 0; i--)
                    bits.Add(((value >> i) & 1) != 0);
            }

            // Mode indicator 0100 selects byte mode.
            Append(0b0100, 4);
            // The count is in bytes, 8 bits up to version 9 and 16 from version 10, matching the
            // header bits counted in CreateQrCode's capacity check.
            Append(data.Length, version < 10 ? 8 : 16);
            foreach (var b in data)
                Append(b, 8);

            var capacity = DataCodewords(version, ecl) * 8;
            // That capacity check leaves room for all data, so the terminator is 0 to 4 bits long
            // and is shorter only when fewer than four bits remain.
            Append(0, Math.Min(4, capacity - bits.Count));
            // Zero bits up to the next multiple of 8: 52 becomes 56, and 56 stays 56.
            Append(0, (8 - bits.Count % 8) % 8);

            var result = new byte[capacity / 8];
            for (var i = 0; i < bits.Count; i++)
            {
                if (bits[i])
                    result[i / 8] |= (byte)(0x80 >> (i % 8));
            }
            // Pad bytes alternate starting with 0xEC; "Hello" at version 1-L has 7 bytes of data,
            // followed by 12 pad bytes.
            for (var i = bits.Count / 8; i < result.Length; i++)
                result[i] = (byte)((i - bits.Count / 8) % 2 == 0 ? 0xEC : 0x11);

            return result;
        }

        /// <summary>
        /// Splits the data into blocks (the later blocks one codeword longer where it does not
        /// divide evenly), adds Reed-Solomon codewords to each, and interleaves them.
        /// </summary>
        private static byte[] AddErrorCorrection(byte[] data, int version, int ecl)
        {
            var blockCount = ErrorCorrectionBlocks[ecl][version - 1];
            var eccLength = EccCodewordsPerBlock[ecl][version - 1];
            var raw = RawCodewords(version);
            // Version 5 at level Q: 4 blocks, 18 error correction codewords each, 134 raw
            // codewords, so 4 - 134 % 4 = 2 short blocks of 134 / 4 - 18 = 15 data codewords and 2
            // long ones of 16, 62 in all.
            var shortBlocks = blockCount - raw % blockCount;
            var shortDataLength = raw / blockCount - eccLength;

            var generator = ReedSolomonGenerator(eccLength);
            var dataBlocks = new List<byte[]>();
            var eccBlocks = new List<byte[]>();
            for (int i = 0, offset = 0; i < blockCount; i++)
            {
                // Short blocks come first; offset advances by each block's length so every
                // codeword lands in one block.
                var block = data.Skip(offset).Take(shortDataLength + (i < shortBlocks ? 0 : 1)).ToArray();
                offset += block.Length;
                dataBlocks.Add(block);
                eccBlocks.Add(ReedSolomonRemainder(block, generator));
            }

            var result = new List<byte>();
            // Interleaves by column: codeword i of each block in block order; at i ==
            // shortDataLength only the long blocks still have one.
            for (var i = 0; i <= shortDataLength; i++)
                result.AddRange(dataBlocks.Where(block => i < block.Length).Select(block => block[i]));
            // Every block has eccLength error correction codewords, so these columns are full.
            for (var i = 0; i < eccLength; i++)
                result.AddRange(eccBlocks.Select(block => block[i]));

            return result.ToArray();
        }

        // Multiplication in GF(2^8) modulo x^8 + x^4 + x^3 + x^2 + 1.
        private static int Multiply(int x, int y)
        {
            var z = 0;
            for (var i = 7; i >= 0; i--)
            {
                // Doubles z and reduces by 0x11D once it passes 8 bits, then adds x when bit i of
                // y is set; with both inputs below 256 the result stays below 256.
                z = (z << 1) ^ ((z >> 7) * 0x11D);
                z ^= ((y >> i) & 1) * x;
            }
            return z;
        }

        /// <summary>
        /// Coefficients (highest degree first, leading 1 left out) of the product of (x - a^i)
        /// for i = 0 .. degree-1, with a = 2.
        /// </summary>
        private static int[] ReedSolomonGenerator(int degree)
        {
            var result = new int[degree];
            // Starts from the polynomial 1, with only the constant coefficient set.
            result[degree - 1] = 1;
            var root = 1;
            for (var i = 0; i < degree; i++)
            {
                for (var j = 0; j < degree; j++)
                {
                    // Multiplies by (x - root): multiplying by x moves each coefficient one place
                    // toward the front, the implicit leading 1 taking what leaves result[0], and
                    // multiplying by root scales it; in GF(2^8) subtraction and addition are both
                    // XOR.
                    result[j] = Multiply(result[j], root);
                    if (j + 1 < degree)
                        result[j] ^= result[j + 1];
                }
                // The roots are 1, 2, 4, ..., the powers a^0 to a^(degree-1).
                root = Multiply(root, 0x02);
            }
            return result;
        }

        private static byte[] ReedSolomonRemainder(byte[] data, int[] generator)
        {
            var result = new int[generator.Length];
            foreach (var b in data)
            {
                // Long division in a shift register: the next byte XOR the top coefficient gives
                // the factor, the register shifts one place, and factor times the generator is
                // XORed in; after the last byte it holds the remainder codewords.
                var factor = b ^ result[0];
                Array.Copy(result, 1, result, 0, result.Length - 1);
                result[result.Length - 1] = 0;
                for (var i = 0; i < result.Length; i++)
                    result[i] ^= Multiply(generator[i], factor);
            }
            return result.Select(value => (byte)value).ToArray();
        }

        private void SetFunction(int x, int y, bool dark)
        {
            // x is the column and y the row, the reverse of the array index order.
            _modules[y, x] = dark;
            _isFunction[y, x] = true;
        }

        private void DrawFunctionPatterns(int version, int ecl)
        {
            for (var i = 0; i < _size; i++)
            {
                // Timing lines on column and row 6, dark on even positions; the finders drawn next
                // overwrite the parts inside their squares.
                SetFunction(6, i, i % 2 == 0);
                SetFunction(i, 6, i % 2 == 0);
            }

            // Finder patterns with their separators, in three corners.
            foreach (var (cx, cy) in new[] { (3, 3), (_size - 4, 3), (3, _size - 4) })
            {
                for (var dy = -4; dy <= 4; dy++)
                {
                    for (var dx = -4; dx <= 4; dx++)
                    {
                        // Rings by distance from the centre: 0, 1 and 3 are dark, 2 and the
                        // separator ring 4 are light.
                        var distance = Math.Max(Math.Abs(dx), Math.Abs(dy));
                        // Drops the separator parts that would fall outside the matrix.
                        if (cx + dx >= 0 && cx + dx < _size && cy + dy >= 0 && cy + dy < _size)
                            SetFunction(cx + dx, cy + dy, distance != 2 && distance != 4);
                    }
                }
            }

            // Alignment patterns on every crossing of the positions, except over the finders.
            var positions = AlignmentPositions(version);
            for (var i = 0; i < positions.Length; i++)
            {
                for (var j = 0; j < positions.Length; j++)
                {
                    // Skips the three crossings on the finders: the first position in both
                    // directions, and the first paired with the last.
                    if ((i == 0 && j == 0) || (i == 0 && j == positions.Length - 1) || (i == positions.Length - 1 && j == 0))
                        continue;
                    // A 5x5 pattern with dark centre and border and a light ring at distance 1.
                    for (var dy = -2; dy <= 2; dy++)
                    {
                        for (var dx = -2; dx <= 2; dx++)
                            SetFunction(positions[i] + dx, positions[j] + dy, Math.Max(Math.Abs(dx), Math.Abs(dy)) != 1);
                    }
                }
            }

            // Reserves the format areas (written per mask later) and draws the version areas.
            DrawFormatBits(ecl, 0);
            if (version >= 7)
            {
                // Appends the 12-bit BCH remainder of the version, reducing by 0x1F25 in the same
                // way as the format bits; version 7 occupies the top six of the 18 bits.
                var remainder = version;
                for (var i = 0; i < 12; i++)
                    remainder = (remainder << 1) ^ ((remainder >> 11) * 0x1F25);
                var bits = (version << 12) | remainder;
                for (var i = 0; i < 18; i++)
                {
                    var dark = ((bits >> i) & 1) != 0;
                    // Bit i goes to column size - 11 + i % 3, row i / 3 in the upper-right block,
                    // and transposed in the lower-left block.
                    SetFunction(_size - 11 + i % 3, i / 3, dark);
                    SetFunction(i / 3, _size - 11 + i % 3, dark);
                }
            }
        }

        private int[] AlignmentPositions(int version)
        {
            if (version == 1)
                return new int[0];

            var count = version / 7 + 2;
            // The first position is 6 and the last size - 7; the others step back from the last by
            // step, and version 32 takes 26. Version 7: count 3, size 45, step (28 + 6 + 1) / 4 *
            // 2 = 16, positions 6, 22, 38.
            var step = version == 32 ? 26 : (version * 4 + count * 2 + 1) / (count * 2 - 2) * 2;
            var result = new int[count];
            result[0] = 6;
            for (int i = count - 1, position = _size - 7; i >= 1; i--, position -= step)
                result[i] = position;
            return result;
        }

        /// <summary>
        /// The 5 bits of level and mask with their BCH(15,5) code, XOR 101010000010010, placed
        /// twice, plus the dark module beside the lower-left finder.
        /// </summary>
        private void DrawFormatBits(int ecl, int mask)
        {
            // Two level bits, then three mask bits; level M with mask 5 gives 0 << 3 | 5 = 5.
            var data = (FormatBits[ecl] << 3) | mask;
            var remainder = data;
            // Shifts in ten zero bits and XORs 0x537 whenever a bit reaches position 10, leaving
            // the ten-bit remainder of data * x^10.
            for (var i = 0; i < 10; i++)
                remainder = (remainder << 1) ^ ((remainder >> 9) * 0x537);
            var bits = ((data << 10) | remainder) ^ 0x5412;
            bool Bit(int i) => ((bits >> i) & 1) != 0;

            // First copy around the top-left finder: bits 0-5 down column 8, skipping the timing
            // module in row 6, bits 6-8 around the corner, then bits 9-14 leftward along row 8
            // from column 5.
            for (var i = 0; i <= 5; i++)
                SetFunction(8, i, Bit(i));
            SetFunction(8, 7, Bit(6));
            SetFunction(8, 8, Bit(7));
            SetFunction(7, 8, Bit(8));
            for (var i = 9; i < 15; i++)
                SetFunction(14 - i, 8, Bit(i));

            // Second copy in two parts: bits 0-7 along row 8 from the right edge leftward, bits
            // 8-14 down column 8 to the bottom edge.
            for (var i = 0; i < 8; i++)
                SetFunction(_size - 1 - i, 8, Bit(i));
            for (var i = 8; i < 15; i++)
                SetFunction(8, _size - 15 + i, Bit(i));
            // This module is dark for every level and mask.
            SetFunction(8, _size - 8, true);
        }

        /// <summary>
        /// Places the bits in two-module columns from the bottom-right corner, going up and down
        /// in turn, skipping the vertical timing column and the function modules.
        /// </summary>
        private void DrawCodewords(byte[] codewords)
        {
            var i = 0;
            for (var right = _size - 1; right >= 1; right -= 2)
            {
                // Column 6 is the vertical timing line, so from here on the pairs are (5, 4), (3,
                // 2), (1, 0).
                if (right == 6)
                    right = 5;
                for (var vertical = 0; vertical < _size; vertical++)
                {
                    for (var j = 0; j < 2; j++)
                    {
                        var x = right - j;
                        // The pair at the right edge goes up first; the direction alternates with
                        // each pair, and the shift past column 6 keeps that alternation.
                        var upward = ((right + 1) & 2) == 0;
                        var y = upward ? _size - 1 - vertical : vertical;
                        // Data modules left after the last codeword bit stay light before masking.
                        if (!_isFunction[y, x] && i < codewords.Length * 8)
                        {
                            // Bit i is bit 7 - i % 8 of byte i / 8, most significant first.
                            _modules[y, x] = ((codewords[i >> 3] >> (7 - (i & 7))) & 1) != 0;
                            i++;
                        }
                    }
                }
            }
        }

        // Applying a mask twice undoes it.
        private void ApplyMask(int mask)
        {
            for (var y = 0; y < _size; y++)
            {
                for (var x = 0; x < _size; x++)
                {
                    bool invert;
                    // x is the column and y the row.
                    switch (mask)
                    {
                        case 0: invert = (x + y) % 2 == 0; break;
                        case 1: invert = y % 2 == 0; break;
                        case 2: invert = x % 3 == 0; break;
                        case 3: invert = (x + y) % 3 == 0; break;
                        case 4: invert = (x / 3 + y / 2) % 2 == 0; break;
                        case 5: invert = x * y % 2 + x * y % 3 == 0; break;
                        case 6: invert = (x * y % 2 + x * y % 3) % 2 == 0; break;
                        default: invert = ((x + y) % 2 + x * y % 3) % 2 == 0; break;
                    }
                    // Function modules are never inverted, so the format and version bits keep
                    // their values.
                    if (invert && !_isFunction[y, x])
                        _modules[y, x] = !_modules[y, x];
                }
            }
        }

        /// <summary>
        /// The four penalty rules: runs of five or more equal modules, 2x2 blocks of one colour,
        /// finder-like 1:1:3:1:1 patterns with four light modules on one side, and the deviation
        /// of the dark share from 50%.
        /// </summary>
        private int Penalty()
        {
            var result = 0;
            var dark = 0;
            for (var a = 0; a < _size; a++)
            {
                // Rules 1 and 3 read each line twice: a is the row when horizontal is 0, and the
                // column otherwise.
                for (var horizontal = 0; horizontal < 2; horizontal++)
                {
                    bool At(int i) => horizontal == 0 ? _modules[a, i] : _modules[i, a];
                    var run = 1;
                    // Runs to i == _size so that a run reaching the edge is still scored; a run of
                    // 5 adds 3 and each further module one more, so 7 adds 5.
                    for (var i = 1; i <= _size; i++)
                    {
                        if (i < _size && At(i) == At(i - 1))
                        {
                            run++;
                            continue;
                        }
                        if (run >= 5)
                            result += run - 2;
                        run = 1;
                    }
                    // Slides an 11-module window; each match adds 40, and because windows overlap
                    // one stretch can match more than once.
                    for (var i = 0; i + 11 <= _size; i++)
                    {
                        var pattern = 0;
                        for (var k = 0; k < 11; k++)
                            pattern = (pattern << 1) | (At(i + k) ? 1 : 0);
                        if (pattern == 0b10111010000 || pattern == 0b00001011101)
                            result += 40;
                    }
                }
            }
            for (var y = 0; y < _size; y++)
            {
                for (var x = 0; x < _size; x++)
                {
                    if (_modules[y, x])
                        dark++;
                    // Each 2x2 block of one colour adds 3, counted at its lower-right module, so
                    // overlapping blocks each count.
                    if (x > 0 && y > 0 && _modules[y, x] == _modules[y - 1, x] && _modules[y, x] == _modules[y, x - 1] && _modules[y, x] == _modules[y - 1, x - 1])
                        result += 3;
                }
            }
            var total = _size * _size;
            // Steps of 5%: 21x21 with 265 dark modules gives 60%, then 10 / 5 = 2, adding 20;
            // truncation makes 46% to 54% add nothing.
            result += Math.Abs(dark * 100 / total - 50) / 5 * 10;
            return result;
        }
    }
}
