/*
 * Spells a rupee amount in English words, grouped the Indian way into crores, lakhs and thousands.
 * Both public methods pass whole numbers to the recursive Words method. Words splits off the
 * largest group, and Join spells whatever is left by calling Words again, so every group uses the
 * same rules below a thousand.
 */
using System;

namespace AmountInWords
{
    /// <summary>
    /// Writes a rupee amount in words, in the Indian grouping of crores, lakhs and thousands.
    /// </summary>
    public class AmountInWords
    {
        private static readonly string[] Units = { "Zero", "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine", "Ten",
            "Eleven", "Twelve", "Thirteen", "Fourteen", "Fifteen", "Sixteen", "Seventeen", "Eighteen", "Nineteen" };
        private static readonly string[] Tens = { "", "", "Twenty", "Thirty", "Forty", "Fifty", "Sixty", "Seventy", "Eighty", "Ninety" };

        /// <summary>Rupees and paise, e.g. 1250.50 gives "One Thousand Two Hundred Fifty Rupees and Fifty Paise Only".</summary>
        public string ConvertIntoWords(decimal amount)
        {
            long rupees = (long)Math.Floor(amount);
            // The fraction times 100, rounded, gives the paise. For 12.345 that is 34.5, which
            // Math.Round on a decimal rounds to the even value, 34.
            int paise = (int)Math.Round((amount - rupees) * 100);
            string words = Words(rupees) + " Rupees";
            if (paise > 0)
                words += " and " + Words(paise) + " Paise";
            return words + " Only";
        }

        public string ConvertAmountToWords(int amount)
        {
            return Words(amount) + " Rupees Only";
        }

        private static string Words(long n)
        {
            if (n < 0)
                return "Minus " + Words(-n);
            if (n < 20)
                return Units[n];
            if (n < 100)
                return Tens[n / 10] + (n % 10 > 0 ? " " + Units[n % 10] : "");
            if (n < 1000)
                return Join(Units[n / 100] + " Hundred", n % 100);
            if (n < 100000)
                return Join(Words(n / 1000) + " Thousand", n % 1000);
            if (n < 10000000)
                return Join(Words(n / 100000) + " Lakh", n % 100000);
            // Everything from ten million up is counted in crores, and the crore count is itself
            // spelled by Words. So 12345678 becomes One Crore, then Twenty Three Lakh Forty Five
            // Thousand Six Hundred Seventy Eight.
            return Join(Words(n / 10000000) + " Crore", n % 10000000);
        }

        private static string Join(string head, long rest)
        {
            return rest > 0 ? head + " " + Words(rest) : head;
        }
    }
}
