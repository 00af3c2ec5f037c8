namespace Syrira.Infra.CommonExtensions
{
    public static class NumericExtensions
    {
        /// <summary>
        /// The value as a percentage of the total; an unknown (zero) total gives 0.
        /// </summary>
        public static double Percent(this double value, double total)
        {
            return total == 0 ? 0 : value / total * 100;
        }
    }
}
