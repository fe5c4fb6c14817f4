/*
 * Turns a boolean into one word from each of three fixed pairs, with true giving the first word of
 * the pair and false the second.
 */
namespace Brimerel.GCMS.ExtensionMethods
{
    /// <summary>
    /// Display texts of boolean settings.
    /// </summary>
    public static class BooleanEx
    {
        public static string ToOnOff(this bool value)
        {
            return value ? "On" : "Off";
        }

        public static string ToYesNo(this bool value)
        {
            return value ? "Yes" : "No";
        }

        public static string ToPositiveNegative(this bool value)
        {
            return value ? "Positive" : "Negative";
        }
    }
}
