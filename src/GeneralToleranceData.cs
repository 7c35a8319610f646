using System;
using System.Collections.Generic;
using System.IO;

namespace VALRETIA.CAD.GeneralTolerances
{
    /// <summary>
    /// The GeneralToleranceData class reads and stores content of a general tolerances data file for length, radius or angle dimensions.
    /// </summary>
    public class GeneralToleranceData
    {
        public enum EDimType { Length, Radius, Angle}

        private enum EKeyWord { GENTOL, DISPLAY, CLASS0, CLASS1, CLASS2, LANG, PRECISION }
        private const char Delimiter = ';';
        private const string LineComment = "#";
        private const int NumberOfClasses = 3;

        private readonly List<string> _TranslationKeys;
        private readonly List<string>[] _Classes;
        private EDimType _Type;
        private string _DisplayFormat;

        private string _DefaultClass0;
        private string _DefaultClass1;
        private string _DefaultClass2;

        private List<string> _ParserErrors;
        private List<RangeTolerances> _Ranges;

        private string _Name = "";
        private int Class0Count = 0;
        private int _TolerancePrecision = 2;

        public string SourceFile = "";

        public GeneralToleranceData()
        {
            _ParserErrors = new List<string>();
            _Name = "";
            _DisplayFormat = "";
            _TranslationKeys = new List<string>();
            _Classes = new List<string>[NumberOfClasses];
            _Classes[0] = new List<string>();
            _Classes[1] = new List<string>();
            _Classes[2] = new List<string>();
            _Ranges = new List<RangeTolerances>();
        }
        #region props
        public string Name
        {
            get { return _Name; }
        }
        public EDimType DimensionType
        {
            get { return _Type; }
        }
        public string Key
        {
            get { return _Name + "_" + _Type.ToString(); }
        }
        /// <summary>
        /// Gets the display format.
        /// </summary>
        /// <value>
        /// The display format.
        /// </value>
        public string DisplayFormat
        {
            get { return _DisplayFormat; }
        }
        public int TolerancePrecision
        {
            get { return _TolerancePrecision; }
        }

        public string DefaultClass0
        {
            get { return _DefaultClass0; }
            set 
            {
                // While the class list is empty, a set is ignored and the previous value is kept;
                // a name not in the list clears the default to an empty string.
                if (_Classes[0].Count > 0)
                {
                    if (_Classes[0].Contains(value))
                    {
                        _DefaultClass0 = value;
                    }
                    else
                    {
                        _DefaultClass0 = "";
                    }
                }                   
            }
        }

        public string DefaultClass1
        {
            get { return _DefaultClass1; }
            set 
            {
                if (_Classes[1].Count > 0)
                {
                    if (_Classes[1].Contains(value))
                    {
                        _DefaultClass1 = value;
                    }
                    else
                    {
                        _DefaultClass1 = "";
                    }
                }   
            }
        }

        public string DefaultClass2
        {
            get { return _DefaultClass2; }
            set 
            {
                if (_Classes[2].Count > 0)
                {
                    if (_Classes[2].Contains(value))
                    {
                        _DefaultClass2 = value;
                    }
                    else
                    {
                        _DefaultClass2 = "";
                    }
                }   
            }
        }

        public string DisplayName
        {
            // The DISPLAY text from the file is used as a composite format, so {0}, {1} and {2}
            // are replaced by the three default classes.
            get { return String.Format(_DisplayFormat, DefaultClass0, DefaultClass1, DefaultClass2); }
        }

        public string[] LangKeys
        {
            get { return _TranslationKeys.ToArray(); }
        }
        public string[] ParserErrors
        {
            get { return _ParserErrors.ToArray(); }
        }
        public RangeTolerances[] Ranges
        {
            get { return _Ranges.ToArray(); }
        }
        #endregion props
        /// <summary>
        /// Loads the specified input stream that contains the general tolerances data.
        /// </summary>
        /// <param name="inputStream">The input stream.</param>
        public void Load(TextReader inputStream)
        {
            string line;
            int lineNumber = 0;
            while((line = inputStream.ReadLine()) != null)
            {
                lineNumber++;
                if (UseThisLine(line))
                {
                    // Lines that start with a digit are range lines; any other used line is
                    // treated as a header line.
                    if (Char.IsDigit(line[0]))
                    {
                        if (!ParseToleranceValues(line, lineNumber))
                        {
                            // Loading stops at the first range line that comes before any CLASS0
                            // values; lines after it are never read.
                            return;
                        }
                    }
                    else
                    {
                        ParseHeaderValues(line, lineNumber);
                    }
                }
            }
        }

        public string[] GetClasses(int index)
        {
            if ((index < 0) || (index > 2))
            {
                return new string[0];
            }
            return _Classes[index].ToArray();
        }
        public int FindTolerance(double dimension, int classIndex, out double upper, out double lower)
        {
            upper = 0.0;
            lower = 0.0;
            // Returns the zero-based position of the matching range in the order the ranges were
            // read, or -1 if no range holds the dimension; upper and lower stay 0.0 then.
            int i = -1;  // No tolerances available
            foreach (var item in _Ranges)
            {
                i++;
                // Ranges are searched in file order and the first match wins, so overlapping
                // ranges resolve to the earlier line.
                if (item.Range.IsInIntervalUpper(dimension))
                {
                    // classIndex is not checked here; it must be below the tolerance count of the
                    // range, which ParseToleranceValues keeps equal to the CLASS0 count.
                    upper = item.ToleranceValues[classIndex].Upper;
                    lower = item.ToleranceValues[classIndex].Lower;
                    return i;
                }
            }
            return -1;   // No tolerances available
        }
        /// <summary>
        /// Finds the tolerance for the current upper "DefaultClass0"  tolerance class.
        /// </summary>
        /// <param name="dimension">The dimension.</param>
        /// <param name="upper">The upper.</param>
        /// <param name="lower">The lower.</param>
        /// <returns> Index of the range in which the dimension was found. -1 if no tolerances available </returns>
        public int FindTolerance(double dimension, out double upper, out double lower)
        {
            upper = 0.0;
            lower = 0.0;

            // DefaultClass0 stays null until it is set, so nothing is found before a default class
            // is chosen.
            if (DefaultClass0 == null)
            {
                return -1;
            }
            // The position of the class name in the CLASS0 list is the column of its tolerance in
            // every range line.
            int classIndex = _Classes[0].IndexOf(DefaultClass0);
            if (classIndex < 0)
            {
                return -1;
            }

            return FindTolerance(dimension, classIndex, out upper, out lower);
        }

        /// <summary>
        /// Gets the range texts.
        /// </summary>
        /// <returns></returns>
        public string[] GetRangeTexts()
        {
            List<string> textItems = new List<string>();
            foreach (var item in _Ranges) textItems.Add(item.Range.ToString());
            return textItems.ToArray();
        }

        /// <summary>
        /// Gets the tolerance texts.
        /// </summary>
        /// <param name="rangeIndex">Index of the range.</param>
        /// <returns></returns>
        public string[] GetToleranceTexts(int rangeIndex)
        {
            List<string> textItems = new List<string>();
            // rangeIndex must be a valid index into the ranges, such as the value returned by
            // FindTolerance when it is not -1.
            var tr = _Ranges[rangeIndex];
            // A precision of 2 gives the format "0.00", so 0.1 is shown as "0.10".
            string format = "0." + new String('0', TolerancePrecision);
            foreach (var item in tr.ToleranceValues)
            {
                textItems.Add(item.ToString(format));
            }
            return textItems.ToArray();
        }
        /// <summary>
        /// Determines whether the specified line should be parsed or is just a comment.
        /// </summary>
        /// <param name="line">The line.</param>
        /// <returns>
        ///   <c>true</c> if [use this line] [the specified line]; otherwise, <c>false</c>.
        /// </returns>
        private bool UseThisLine(string line)
        {
            if (String.IsNullOrEmpty(line))
            {
                return false;
            }
            if (line.StartsWith(LineComment))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Parses the tolerance values in the line.
        /// </summary>
        /// <param name="line">The line.</param>
        /// <param name="lineNumber">The line number.</param>
        /// <returns>true if the line was parsed</returns>
        private bool ParseToleranceValues(string line, int lineNumber)
        {
            // Range lines need the CLASS0 list first, because its count sets how many tolerances
            // each range line must have.
            if (Class0Count == 0)
            {
                _ParserErrors.Add(String.Format("No {0} values found before line {1}", EKeyWord.CLASS0, lineNumber));
                return false;
            }
            try
            {
                RangeTolerances rt = new RangeTolerances(line, Delimiter);
                // A line with the wrong number of tolerances is reported and skipped, but loading
                // goes on.
                if (rt.ToleranceValues.Count != Class0Count)
                {
                    _ParserErrors.Add(String.Format("Invalid count ({0}) of values in line {1}", rt.ToleranceValues.Count, lineNumber));                   
                    return true;
                }
                _Ranges.Add(rt); 
            }
            catch(System.Exception ex)
            {
                // Parse failures in a range line are recorded and loading continues with the next
                // line.
                _ParserErrors.Add(ex.Message + String.Format(" in line {0}", lineNumber));
            }
            return true;
        }
        /// <summary>
        /// Parses the header values in the line.
        /// </summary>
        /// <param name="line">The line.</param>
        /// <param name="lineNumber">The line number.</param>
        private void ParseHeaderValues(string line, int lineNumber)
        {
            string[] vals = line.Split(Delimiter);
            // A header line needs at least one delimiter, so that every parser below can read
            // vals[1].
            if (vals.Length < 2)
            {
                _ParserErrors.Add(String.Format("No values in line {0}", lineNumber));
                return;
            }
            string keyWord = vals[0].Trim().ToUpper();
            // An unknown key word is reported but the line is still passed on; none of the parsers
            // match it, so it changes nothing.
            if (!Enum.IsDefined(typeof(EKeyWord), keyWord))
            {
                _ParserErrors.Add(string.Format("Unknown key word '{0}' in line {1}.", vals[0], lineNumber));
            }
            // Each parser checks the key word itself and only the one that matches acts on the
            // line.
            ParseGenTol(vals, lineNumber);
            ParseDisplay(vals, lineNumber);
            ParsePrecision(vals, lineNumber);
            ParseList(EKeyWord.CLASS0, vals, _Classes[0], lineNumber);
            ParseList(EKeyWord.CLASS1, vals, _Classes[1], lineNumber);
            ParseList(EKeyWord.CLASS2, vals, _Classes[2], lineNumber);
            ParseList(EKeyWord.LANG, vals, _TranslationKeys, lineNumber);
        }
        /// <summary>
        /// Parses the content of a GENTOL line.
        /// </summary>
        /// <param name="vals">The vals.</param>
        /// <param name="lineNumber">The line number.</param>
        private void ParseGenTol(string[] vals, int lineNumber)
        {
            string keyWord = vals[0].Trim().ToUpper();

            if (keyWord.Equals(EKeyWord.GENTOL.ToString()))
            {
                if (vals.Length >= 3)
                {
                    // Enum.TryParse is case-sensitive and sets the type to Length when it fails.
                    if (Enum.TryParse<EDimType>(vals[1], out _Type) == false)
                    {
                        _ParserErrors.Add(string.Format("Unknown dimension type {0}  in line {1}", vals[1], lineNumber)); 
                    }
                    _Name = vals[2].Trim();
                }
                else
                {
                    _ParserErrors.Add(string.Format("Values missing in line {0}", lineNumber)); 
                }
            }
        }
        /// <summary>
        /// Parses the DISPLAY line.
        /// </summary>
        /// <param name="vals">The vals.</param>
        /// <param name="lineNumber">The line number.</param>
        private void ParseDisplay(string[] vals, int lineNumber)
        {
            string keyWord = vals[0].Trim().ToUpper();
            if (keyWord.Equals(EKeyWord.DISPLAY.ToString()))
            {
                _DisplayFormat = vals[1];
            }
        }
        /// <summary>
        /// Parses the PRECISION line.
        /// </summary>
        /// <param name="vals">The vals.</param>
        /// <param name="lineNumber">The line number.</param>
        private void ParsePrecision(string[] vals, int lineNumber)
        {
            string keyWord = vals[0].Trim().ToUpper();
            int precision;
            if ((keyWord.Equals(EKeyWord.PRECISION.ToString())) && (int.TryParse(vals[1], out precision)))
            {
                _TolerancePrecision = precision;
            }

        }
        /// <summary>
        /// Parses a list where the line begins with a keyword. Returns a list.
        /// </summary>
        /// <param name="LineKey">The line key.</param>
        /// <param name="vals">The vals.</param>
        /// <param name="result">The result.</param>
        /// <param name="lineNumber">The line number.</param>
        private void ParseList(EKeyWord LineKey, string[] vals, List<string> result, int lineNumber)
        {
            string keyWord = vals[0].Trim().ToUpper();
            if (keyWord.Equals(LineKey.ToString()))
            {
                // A repeated key word line replaces the earlier list instead of adding to it.
                result.Clear();
                for (int i = 1; i < vals.Length; i++)
                {
                    // An empty field is kept as an empty entry, so a trailing delimiter adds a
                    // blank class name.
                    result.Add(vals[i].Trim());
                }
            }
            // This runs for every header line, not only CLASS0 lines, so the count always follows
            // the current CLASS0 list.
            if (LineKey == EKeyWord.CLASS0)
            {
                Class0Count = result.Count;
            }
        }
    }
}
