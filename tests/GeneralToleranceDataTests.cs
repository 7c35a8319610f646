/*
 * xUnit tests that feed text through a StringReader into GeneralToleranceData.Load. They check the
 * header fields, the class lists, the range lines, the error messages, default-class handling,
 * tolerance lookup and the display texts.
 */
using System.IO;
using VALRETIA.CAD.GeneralTolerances;
using Xunit;

namespace VALRETIA.CAD.GeneralTolerances.Tests
{
    public class GeneralToleranceDataTests
    {
        /// <summary>
        /// A header with keyword lines, a blank line and '#' comment lines, then two range lines
        /// whose tolerance columns follow CLASS0 ("f", "m"); "-" marks a class with no tolerance.
        /// </summary>
        private const string Sample =
            "# linear general tolerances\n" +
            "GENTOL;Length;ISO 2768-1\n" +
            "\n" +
            "DISPLAY;ISO 2768-{0}{1}{2}\n" +
            "PRECISION;3\n" +
            "LANG;GT_ISO;GT_LENGTH\n" +
            "CLASS0;f;m\n" +
            "CLASS1;H;K\n" +
            "CLASS2;E\n" +
            "0.5-3;+-0.05;+-0.1\n" +
            "# a comment between the ranges\n" +
            "3-6;+0.2-0.1;-\n";

        private static GeneralToleranceData Load(string text)
        {
            GeneralToleranceData data = new GeneralToleranceData();
            data.Load(new StringReader(text));
            return data;
        }

        [Fact]
        public void Load_ReadsHeaderAndRangeLines()
        {
            GeneralToleranceData data = Load(Sample);

            Assert.Empty(data.ParserErrors);
            Assert.Equal("ISO 2768-1", data.Name);
            Assert.Equal(GeneralToleranceData.EDimType.Length, data.DimensionType);
            // The key joins the name and the dimension type with an underscore.
            Assert.Equal("ISO 2768-1_Length", data.Key);
            Assert.Equal("ISO 2768-{0}{1}{2}", data.DisplayFormat);
            Assert.Equal(3, data.TolerancePrecision);
            Assert.Equal(new[] { "GT_ISO", "GT_LENGTH" }, data.LangKeys);
            Assert.Equal(new[] { "f", "m" }, data.GetClasses(0));
            Assert.Equal(new[] { "H", "K" }, data.GetClasses(1));
            Assert.Equal(new[] { "E" }, data.GetClasses(2));
            // Asking for a class list that the file never defines gives an empty array.
            Assert.Empty(data.GetClasses(3));
            Assert.Equal(2, data.Ranges.Length);
            // Ranges[1] is the "3-6" line, so the comment line between the ranges is skipped
            // rather than counted as a range.
            Assert.Equal(3.0, data.Ranges[1].Range.LowerLimit);
            Assert.Equal(0.2, data.Ranges[1].ToleranceValues[0].Upper);
            Assert.Equal(-0.1, data.Ranges[1].ToleranceValues[0].Lower);
        }

        [Fact]
        public void Load_ReportsErrorsWithLineNumbersAndGoesOn()
        {
            GeneralToleranceData data = Load(
                "GENTOL;Length\n" +
                "SIZE;1\n" +
                "CLASS0;f;m\n" +
                "0.5-3;+-0.05\n" +
                "3-6;+-0.05;x\n" +
                "6-30;+-0.1;+-0.2\n");

            Assert.Equal(new[]
            {
                "Values missing in line 1",
                "Unknown key word 'SIZE' in line 2.",
                "Invalid count (1) of values in line 4",
                "Invalid tolerance string: x in line 5"
            }, data.ParserErrors);
            Assert.Single(data.Ranges);
            Assert.Equal(6.0, data.Ranges[0].Range.LowerLimit);
        }

        [Fact]
        public void Load_StopsAtRangeLineBeforeClass0()
        {
            // A range line before CLASS0 stops parsing, so the later GENTOL and CLASS0 lines are
            // never read and Name keeps its empty default.
            GeneralToleranceData data = Load("0.5-3;+-0.05\nGENTOL;Angle;late\nCLASS0;f\n");

            Assert.Equal(new[] { "No CLASS0 values found before line 1" }, data.ParserErrors);
            Assert.Equal("", data.Name);
            Assert.Empty(data.GetClasses(0));
        }

        [Fact]
        public void DefaultClasses_FillDisplayName()
        {
            GeneralToleranceData data = Load(Sample);

            data.DefaultClass0 = "m";
            data.DefaultClass1 = "K";
            data.DefaultClass2 = "E";

            // DisplayFormat's {0}{1}{2} are filled with the default classes 0 to 2, giving "ISO
            // 2768-" + "m" + "K" + "E".
            Assert.Equal("ISO 2768-mKE", data.DisplayName);
        }

        [Fact]
        public void DefaultClass_IgnoredWhileListEmptyAndClearedWhenUnknown()
        {
            // With no classes loaded the setter does nothing, so the value stays null; on loaded
            // data an unknown class replaces the earlier "H" with "".
            GeneralToleranceData empty = new GeneralToleranceData();
            empty.DefaultClass0 = "m";
            Assert.Null(empty.DefaultClass0);

            GeneralToleranceData data = Load(Sample);
            data.DefaultClass1 = "H";
            data.DefaultClass1 = "X";
            Assert.Equal("", data.DefaultClass1);
        }

        [Fact]
        public void FindTolerance_ByClassColumnAndByDefaultClass()
        {
            GeneralToleranceData data = Load(Sample);
            double upper, lower;

            // Column 0 ("f") at 4.0 falls in range 3-6, whose tolerance "+0.2-0.1" gives 0.2 and
            // -0.1.
            Assert.Equal(1, data.FindTolerance(4.0, 0, out upper, out lower));
            Assert.Equal(0.2, upper);
            Assert.Equal(-0.1, lower);

            data.DefaultClass0 = "m";
            // 3.0 lies in range 0 because ranges are closed above, and column "m" holds "+-0.1".
            Assert.Equal(0, data.FindTolerance(3.0, out upper, out lower));
            Assert.Equal(0.1, upper);
            Assert.Equal(-0.1, lower);

            // 7.0 is past the last range, so -1 is returned and upper is 0.
            Assert.Equal(-1, data.FindTolerance(7.0, out upper, out lower));
            Assert.Equal(0.0, upper);
        }

        [Fact]
        public void FindTolerance_WithoutDefaultClass_FindsNothing()
        {
            GeneralToleranceData data = Load(Sample);
            double upper, lower;

            // Without a default class nothing is found; the unknown "v" clears the default, so
            // lookup fails again.
            Assert.Equal(-1, data.FindTolerance(1.0, out upper, out lower));

            data.DefaultClass0 = "v";
            Assert.Equal(-1, data.FindTolerance(1.0, out upper, out lower));
        }

        [Fact]
        public void Texts_ShowRangesAndTolerancesAtFilePrecision()
        {
            GeneralToleranceData data = Load(Sample);

            Assert.Equal(new[] { "0.5-3", "3-6" }, data.GetRangeTexts());
            // PRECISION 3 gives three decimals; a symmetric tolerance shows "±value", an
            // asymmetric one shows "upper:lower", and "-" is kept as is.
            Assert.Equal(new[] { "±0.050", "±0.100" }, data.GetToleranceTexts(0));
            Assert.Equal(new[] { "0.200:-0.100", "-" }, data.GetToleranceTexts(1));
        }
    }
}
