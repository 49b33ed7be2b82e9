/*
 * Scores the feature string produced by POSAnalyser around the keyword marker. The string is split
 * on "| " into segments, the first segment containing MMM is found, and that segment plus up to
 * far following ones are scored by SentenceScore, which sums polarity scores into a Score.
 * Classify reduces the sums to a code from 1 to 4, while GetSVMScoreString and GetSVMString write
 * a label followed by sparse index:value pairs, one triple per segment.
 */
using System;

namespace TwitterAnalysis
{
    public class ScoreClassifier
    {
        /// <summary>
        /// Running totals of positive, negative and neutral scores.
        /// </summary>
        public class Score
        {
            public double POSScore;
            public double NEGScore;
            public double NEUScore;
            public Score(){
                POSScore = 0;
                NEGScore = 0;
                NEUScore = 0;
            }
        }

        /// <summary>
        /// Weight per distance from the MMM segment, indexed by i - movieIndex; all are 1, and a
        /// far above 6 throws in Classify once a seventh following segment is reached.
        /// </summary>
        double[] farWeight = {1, 1, 1, 1, 1, 1, 1};
        /// <summary>
        /// Overwritten at the start of Classify and of both SVM methods.
        /// </summary>
        private int far;
        public int Classify(string feature, int f)
        {
            far = f;
            string[] sentences=feature.Split(new string[]{"| "},StringSplitOptions.None);
            int movieIndex=FindMovieNameIndex(sentences);
            // Code 3 when no segment mentions the keyword.
            if(movieIndex==-1)
                return 3;
            Score result=new Score();

            // Example: MMM in segment 2, far 1, five segments: segments 2 and 3 are scored.
            for (int i = movieIndex; i < sentences.Length && i <= movieIndex + far; i++)
            {
                Score stemp = SentenceScore(sentences[i].Trim());
                result.POSScore += stemp.POSScore * farWeight[i - movieIndex];
                result.NEGScore += stemp.NEGScore * farWeight[i - movieIndex];
                result.NEUScore += stemp.NEUScore * farWeight[i - movieIndex];
            }
            // Code 3 also when the scored segments contribute nothing.
            if(result.POSScore==0&&result.NEUScore==0&&result.NEGScore==0)
				return 3;

            // A lead of at least 1 gives 1 and of at most -1 gives 2, unless its size is at most 4
            // and a neutral score exists, which gives 4; a lead strictly between -1 and 1 gives 4.
            // POS 5, NEG 2, NEU 1 gives lead 3 and code 4; POS 6 with no NEG or NEU gives 1.
            double lead = result.POSScore - result.NEGScore;
            if (lead >= 1)
            {
                if (lead <= 4 && result.NEUScore > 0)
                {
                    return 4;
                }
                return 1;
            }
            else if (lead <= -1)
            {
                if (lead >= -4 && result.NEUScore > 0)
                {
                    return 4;
                }
                return 2;
            }
            else
                return 4;

        }

        /// <summary>
        /// After the label, segment k (0 being the MMM segment) fills features 3k+1, 3k+2 and 3k+3
        /// with its positive, neutral and negative sums; zero padding then makes exactly f+1
        /// triples, so every line has features 1 to 3(f+1).
        /// </summary>
        public string GetSVMScoreString(string feature, int review, int f)
        {
            string result = "";
            result += review;
            far=f;
            string[] sentences=feature.Split(new string[]{"| "},StringSplitOptions.None);
            int movieIndex=FindMovieNameIndex(sentences);
            // With no MMM, int.MaxValue makes i < sentences.Length fail before movieIndex + far is
            // evaluated, so the line is all zeros: f = 1 gives "label 1:0 2:0 3:0 4:0 5:0 6:0".
            if(movieIndex==-1)
                movieIndex=int.MaxValue;

            int loc=0;
            for (int i = movieIndex; i < sentences.Length && i <= movieIndex + far; i++)
            {
                Score stemp = SentenceScore(sentences[i].Trim());
                if (stemp.POSScore > 0)
                {
                    result += " " + (loc * 3 + 1) + ":" + stemp.POSScore;
                }
                else
                {
                    result += " " + (loc * 3 + 1) + ":0";
                }
                if (stemp.NEUScore > 0)
                {
                    result += " " + (loc * 3 + 2) + ":" + stemp.NEUScore;
                }
                else
                {
                    result += " " + (loc * 3 + 2) + ":0";
                }
                if (stemp.NEGScore > 0)
                {
                    result += " " + (loc * 3 + 3) + ":" + stemp.NEGScore;
                }
                else
                {
                    result += " " + (loc * 3 + 3) + ":0";
                }
                loc++;
            }
            while(loc<=f)
            {
                result += " " + (loc * 3 + 1) + ":0";
                result += " " + (loc * 3 + 2) + ":0";
                result += " " + (loc * 3 + 3) + ":0";
                loc++;
            }
            return result;
        }

        /// <summary>
        /// Same layout as GetSVMScoreString, but each value is 1 when its sum is positive and 0
        /// otherwise.
        /// </summary>
        public string GetSVMString(string feature, int review, int f)
        {
            string result = "";
            result += review;
            far = f;
            string[] sentences = feature.Split(new string[] { "| " }, StringSplitOptions.None);
            int movieIndex = FindMovieNameIndex(sentences);
            if (movieIndex == -1)
                movieIndex = int.MaxValue;

            int loc = 0;
            for (int i = movieIndex; i < sentences.Length && i <= movieIndex + far; i++)
            {
                Score stemp = SentenceScore(sentences[i].Trim());
                if (stemp.POSScore > 0)
                {
                    result += " " + (loc * 3 + 1) + ":1";
                }
                else
                {
                    result += " " + (loc * 3 + 1) + ":0";
                }
                if (stemp.NEUScore > 0)
                {
                    result += " " + (loc * 3 + 2) + ":1";
                }
                else
                {
                    result += " " + (loc * 3 + 2) + ":0";
                }
                if (stemp.NEGScore > 0)
                {
                    result += " " + (loc * 3 + 3) + ":1";
                }
                else
                {
                    result += " " + (loc * 3 + 3) + ":0";
                }
                loc++;
            }
            while (loc <= f)
            {
                result += " " + (loc * 3 + 1) + ":0";
                result += " " + (loc * 3 + 2) + ":0";
                result += " " + (loc * 3 + 3) + ":0";
                loc++;
            }
            return result;
        }

        /// <summary>
        /// Tokens are split on spaces, then on dashes into polarity, tag and score; MMM is skipped
        /// and every other token needs a numeric third part. Positive scores below 2 and negative
        /// scores below 1 are ignored, neutral scores always count: "POS-JJ-1 NEG-VB-2 NEU-JJ-1"
        /// gives POS 0, NEG 2, NEU 1.
        /// </summary>
        public Score SentenceScore(string sentence)
        {
            Score result=new Score();
            if(sentence=="")
                return result;


            string[] words = sentence.Split(' ');
            for (int i = 0; i < words.Length; i++)
            {
                if (words[i] == "MMM")
                    continue;
 				string[] slices = words[i].Split('-');
                string polarity = slices[0];
                double score = Convert.ToDouble(slices[2]);
                if (polarity == "POS")
                {
                    if (score >= 2)
                        result.POSScore += score;
                }
                else if (polarity == "NEG")
                {
                    if (score >= 1)
                        result.NEGScore += score;
                }
                else if (polarity == "NEU")
                {
                    result.NEUScore += score;
                }
            }
            return result;

        }
        /// <summary>
        /// Matches by substring, so MMM inside a longer token also counts; returns the first such
        /// segment or -1.
        /// </summary>
        public int FindMovieNameIndex(string[] sentences)
        {
            for (int i = 0; i < sentences.Length; i++)
            {
                if (sentences[i].Contains("MMM"))
                    return i;
            }
            return -1;
        }

    }
}
