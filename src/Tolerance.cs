using System;
using System.Globalization;

namespace VALRETIA.CAD.GeneralTolerances
{
    /// <summary>
    /// Tolerance class parses a text in the form '+-number' or '(+number-number)'
    /// </summary>
    public class Tolerance
    {
        public double Upper { get; set; }
        public double Lower { get; set; }
        public Tolerance() { }
        public Tolerance(double upper, double lower)
        {
            Upper = upper;
            Lower = lower;
        }
        /// <summary>
        /// Parses the text.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns>
        ///   <c>true</c> if [successful]; otherwise, <c>false</c>.
        /// </returns>
        public bool TryParse(string text)
        {
            bool result = true;
            double value = 0.0;
            char[] sign = new char[] { '+', '-' };
            // A single "-" marks a missing tolerance and leaves both values at 0.0, which ToString
            // shows again as "-".
            if (text.Trim() == "-")
            {
                return true;
            }
            // "+-0.2" gives Upper 0.2 and Lower -0.2.
            if (text.StartsWith("+-"))
            {
                result = Double.TryParse(text.Substring(2), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
                Upper = value;
                Lower = -value;
            }
            else if (text.IndexOfAny(sign, 0) == 0)  // Test if begins with '+' or '-'
            {
                // The search starts at index 1 to skip the leading sign, so "+0.3-0.1" splits into
                // "+0.3" and "-0.1".
                int split = text.IndexOfAny(sign, 1);
                if (split < 0)
                {
                    return false;
                }                
                result = Double.TryParse(text.Substring(0, split), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
                Upper = value;
                result = result && Double.TryParse(text.Substring(split), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
                Lower = value;
                if (result)
                {
                    // The upper allowance must be strictly greater than the lower one.
                    if (Upper <= Lower)
                    {
                        return false;
                    }
                }
            }
            else
            {
                result = false;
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
            return ToString("0.00");
        }
        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public string ToString(string format)
        {
            double Epsilon = 0.00000005;
            // Zero for both values is the form stored for "-", so it is printed back the same way.
            if ((Upper == 0.0) && (Lower == 0.0))
            {
                return "-";
            }
            string upstr = String.Format("{0:"+ format + "}", Upper);
            string lostr = String.Format("{0:" + format + "}", Lower);
            // Values of opposite sign and equal size are shown as one symmetric tolerance, so 0.2
            // and -0.2 give "±0.20".
            if ((Math.Sign(Upper) != Math.Sign(Lower)) && (Math.Abs(Upper + Lower) < Epsilon))
            {
                return "±" + upstr;
            }
            // Otherwise both values are shown separated by a colon, so 0.3 and -0.1 give
            // "0.30:-0.10".
            return upstr + ":" + lostr;
        }

    }
}
