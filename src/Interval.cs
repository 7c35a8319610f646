using System;
using System.Linq;
using System.Globalization;

namespace VALRETIA.CAD.GeneralTolerances
{
    /// <summary>
    /// The Interval class parses a text in the form 'number-number'
    /// </summary>
    public class Interval
    {
        public double LowerLimit { get; set; }
        public double UpperLimit { get; set; }

        public Interval()
        {
        }
        public Interval(double min, double max)
        {
            LowerLimit = min;
            UpperLimit = max;
        }
        /// <summary>
        /// Tries to parse in the form 'number-number'
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns></returns>
        public bool TryParse(string text)
        {
            bool result = false;
            // A negative or exponent-signed number also holds '-', so such text splits into more
            // parts and is read wrongly; only the first two parts are used.
            string[] vals = text.Split('-');
            if (vals.Length >= 2)
            {
                double value = 0.0;
                result = Double.TryParse(vals[0], NumberStyles.Float, CultureInfo.InvariantCulture, out value);
                LowerLimit = value;
                result = result && Double.TryParse(vals[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value);
                UpperLimit = value;
                if (result)
                {
                    // An interval must be strictly increasing; "10-10" or "10-6" is rejected.
                    if (UpperLimit <= LowerLimit)
                    {
                        return false;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Limits are shown with at most one decimal, so 0.5-3 prints as "0.5-3" and 2.25 as
            // "2.3" or "2.2" after rounding.
            return String.Format("{0:0.#}-{1:0.#}", LowerLimit, UpperLimit);
        }

        public string ToString(string format)
        {
            string upper = String.Format("{0:"+ format + "}", UpperLimit);
            string lower = String.Format("{0:" + format + "}", LowerLimit);
            return lower + "-" + upper;
        }
        /// <summary>
        /// The interval is limited by LowerLimit and UpperLimit.
        /// If number = LowerLimit returns false.
        /// If number = UpperLimit returns true.
        /// If number is less than a small number different from LowerLimit returns false
        /// If number is greater than a small number different from UpperLimit return true
        /// </summary>
        /// <param name="number">The number.</param>
        /// <returns> 'true' if number is in the interval. </returns>
        public bool IsInIntervalUpper(double number)
        {
            // Because of the first check below, the second one only applies to values just above the
            // lower limit, which are also kept out.
            double smallNumber = 0.00000005;
            // The interval is open at the lower limit and closed at the upper one, so 6 falls in
            // "3-6" and not in "6-30".
            if (number - LowerLimit <= 0)
            {
                return false;
            }
            if (number - LowerLimit < smallNumber)
            {
                return false;
            }
            if (number - UpperLimit <= 0)
            {
                return true;
            }
            // A value up to 0.00000005 above the upper limit still counts as inside it, to absorb
            // rounding in the dimension.
            if (number - UpperLimit < smallNumber) // Sufficiently close to be considered equal to UpperLimit
            {
                return true;
            }
            return false;
        }
    }
}
