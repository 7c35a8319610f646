/*
 * Parses one delimited data line into a dimension range and its tolerance values: the first field
 * goes to Interval.TryParse, each later field to Tolerance.TryParse, and any field that fails
 * throws an ArgumentException naming that field.
 */
using System;
using System.Collections.Generic;

namespace VALRETIA.CAD.GeneralTolerances
{
    public class RangeTolerances
    {
        private Interval _Range;
        private List<Tolerance> _TolList = new List<Tolerance>();

        public RangeTolerances(string line, char delimiter)
        {
            _TolList = new List<Tolerance>();
            string[] vals = line.Split(delimiter);
            // A line with only one field leaves Range null and the list empty, so
            // GeneralToleranceData reports it as a count mismatch.
            if (vals.Length < 2)
            {
                return;
            }
            _Range = new Interval();
            if (!_Range.TryParse(vals[0]))
            {
                throw new ArgumentException("Invalid range string: " + vals[0]);
            }
            for (int i = 1; i < vals.Length; i++)
            {
                Tolerance tol = new Tolerance();
                if (!tol.TryParse(vals[i]))
                {
                    throw new ArgumentException("Invalid tolerance string: " + vals[i]);
                }
                _TolList.Add(tol);
            }

        }
        public Interval Range
        {
            get { return _Range; }
        }
        public List<Tolerance> ToleranceValues
        {
            get { return _TolList; }
        }
    }
}
