using System.Globalization;

namespace BelvoTec
{
    public static class CommonMethods
    {
        public static string FormatAmount(long amount)   //The format method will take a long and return an N-formatted string with the currency pre-defined
        {
            // The minus sign goes before the currency, not after it.
            if (amount < 0)
            {
                // Negating as decimal avoids overflow on long.MinValue; -12345 becomes 123.45.
                decimal absoluteAmount = decimal.MinusOne * amount / 100;
                return "-" + AppProperties.Currency + absoluteAmount.ToString("N", CultureInfo.InvariantCulture);
            }
            else
            {
                return AppProperties.Currency + (amount / (decimal)100).ToString("N", CultureInfo.InvariantCulture);
            }
        }  
    }
}
