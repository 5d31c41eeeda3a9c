/*
 * Formats the plain serial string: it builds the zero-filled 20-character template, checks the
 * length, strips spaces and hyphens while upper-casing, and groups the characters into blocks of
 * four separated by hyphens.
 */
using System;

namespace LorroMex.SerNum
{
    public class FmSerNumStringHelper
    {
        public const int SerNumLength = 20;
        public const int SegmentLength = 4;
        public static string CreateEmpty()
        {
            return new String('0', SerNumLength);
        }

        public static string InsertSeparators(string serNum)
        {
            serNum = Strip(serNum);
            // The index moves five places after each insert to skip the hyphen just added. A
            // 20-character input gets hyphens at 4, 9, 14 and 19, giving XXXX-XXXX-XXXX-XXXX-XXXX.
            for (int i = SegmentLength; i < serNum.Length; serNum = serNum.Insert(i, "-"), i += SegmentLength + 1)
                ;
            return serNum;
        }

        public static bool CheckLength(string serNum)
        {
            serNum = Strip(serNum);
            return serNum.Length == SerNumLength;
        }

        public static string Strip(string serNum)
        {
            // A null input throws here, because Replace is called on it.
            return serNum.Replace(" ", "").Replace("-", "").ToUpper();
        }
    }
}
