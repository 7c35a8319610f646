/*
 * Command-line example that parses a dimension, loads a general tolerances file into
 * GeneralToleranceData and prints any parser errors. It then picks a class-0 default and prints
 * the tolerance that applies to the dimension. The default class must be set after Load, because
 * the setter ignores values while the class list is still empty.
 */
using System;
using System.Globalization;
using System.IO;
using VALRETIA.CAD.GeneralTolerances;

namespace VALRETIA.CAD.GeneralTolerances.Example
{
    /// <summary>
    /// Does the part of the CAD program that calls the library: loads a general tolerances file and
    /// shows the tolerance of one dimension for one tolerance class.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // A wrong argument count exits with 2, and a dimension outside every range exits with
            // 1.
            if (args.Length != 3)
            {
                Console.Error.WriteLine("Usage: dotnet run --project example -- FILE DIMENSION CLASS");
                return 2;
            }
            // The invariant culture makes "0.5" parse the same on every locale, and text that is
            // not a number throws here.
            double dimension = Double.Parse(args[1], NumberStyles.Float, CultureInfo.InvariantCulture);

            GeneralToleranceData data = new GeneralToleranceData();
            using (StreamReader reader = new StreamReader(args[0]))
            {
                data.SourceFile = args[0];
                data.Load(reader);
            }
            foreach (string error in data.ParserErrors)
            {
                Console.WriteLine(String.Format("Error in {0}: {1}", data.SourceFile, error));
            }
            // A class name not in the CLASS0 list clears the default to "", so FindTolerance then
            // returns -1.
            data.DefaultClass0 = args[2];
            Console.WriteLine(String.Format("{0} ({1}): {2}", data.Name, data.DimensionType, data.DisplayName));

            double upper, lower;
            int rangeIndex = data.FindTolerance(dimension, out upper, out lower);
            if (rangeIndex == -1)
            {
                Console.WriteLine(String.Format("No tolerance found for {0} in class '{1}'.", args[1], args[2]));
                return 1;
            }
            // This is reached only after FindTolerance found a range, so the class is in the list
            // and its index selects the matching tolerance column.
            int classIndex = Array.IndexOf(data.GetClasses(0), data.DefaultClass0);
            Console.WriteLine(String.Format("{0} in range {1}: {2} (upper {3}, lower {4})", args[1],
                data.GetRangeTexts()[rangeIndex], data.GetToleranceTexts(rangeIndex)[classIndex], upper, lower));
            return 0;
        }
    }
}
