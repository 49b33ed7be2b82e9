// Does the part of AnalysisMain's COM caller: analyses a title's posts and prints what it reads back.
// Usage: mono Analyse.exe DATA_FOLDER TITLE TOTAL
using System;
using TwitterAnalysis;

namespace Analyse
{
    class Program
    {
        static void Main(string[] args)
        {
            AnalysisMain analysis = new AnalysisMain(args[0]);
            Console.WriteLine(analysis.Analyse(args[1], Convert.ToInt32(args[2])));
            Console.WriteLine("total " + analysis.GetNTotalReview() + ", positive " + analysis.GetNPositiveReview()
                + ", negative " + analysis.GetNNegativeReview() + ", other " + analysis.GetNOtherReview()
                + ", no review " + analysis.GetNNoReview() + ", mixed " + analysis.GetNMixedReview());
            for (int i = 0; i < analysis.GetNPositiveReview(); i++)
                Console.WriteLine("positive: " + analysis.GetPositiveReview(i).Title);
            for (int i = 0; i < analysis.GetNNegativeReview(); i++)
                Console.WriteLine("negative: " + analysis.GetNegativeReview(i).Title);
            for (int i = 0; i < analysis.GetNOtherReview(); i++)
                Console.WriteLine("other: " + analysis.GetOtherReview(i).Title);
        }
    }
}
