/*
 * Turns tagged sentences into a compact polarity feature string and then rewrites that string. The
 * constructor fills eleven word-to-score tables from text files, one per polarity and word class.
 * AnalysePOS walks each word, picks a table by its tag, emits tokens of the form
 * POLARITY-TAG-score, keeps MMM and QQQ markers and separates sentences and clauses with "| ".
 * FeatureParser takes that string, drops question segments and merges a negative adverb with the
 * verb, adjective or noun after it into one token. ScoreClassifier splits the result on the same
 * separator and reads the same token format.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;

namespace TwitterAnalysis
{
    public class POSAnalyser
    {
        /// <summary>
        /// Each table maps a word to the integer score from its file. Not every class has every
        /// polarity: adverbs and determiners are looked up only as negative, prepositions only as
        /// positive, and only adjectives have a neutral list.
        /// </summary>
        private Hashtable POLPosJJ = new Hashtable();
        private Hashtable POLPosVB = new Hashtable();
        private Hashtable POLPosNN = new Hashtable();
        private Hashtable POLPosRB = new Hashtable();
        private Hashtable POLPosIN = new Hashtable();

        private Hashtable POLNegJJ = new Hashtable();
        private Hashtable POLNegVB = new Hashtable();
        private Hashtable POLNegNN = new Hashtable();
        private Hashtable POLNegRB = new Hashtable();
        private Hashtable POLNegDT = new Hashtable();

        private Hashtable POLNeuJJ = new Hashtable();

        /// <summary>
        /// Each file is read during construction, so a missing file throws here.
        /// </summary>
        public POSAnalyser(string path)
        {
            ReadWords(POLPosJJ, path + "\\polarized\\pos-jj.txt");
            ReadWords(POLPosVB, path + "\\polarized\\pos-vb.txt");
            ReadWords(POLPosNN, path + "\\polarized\\pos-nn.txt");
            ReadWords(POLPosRB, path + "\\polarized\\pos-rb.txt");
            ReadWords(POLPosIN, path + "\\polarized\\pos-in.txt");

            ReadWords(POLNegJJ, path + "\\polarized\\neg-jj.txt");
            ReadWords(POLNegVB, path + "\\polarized\\neg-vb.txt");
            ReadWords(POLNegNN, path + "\\polarized\\neg-nn.txt");
            ReadWords(POLNegRB, path + "\\polarized\\neg-rb.txt");
            ReadWords(POLNegDT, path + "\\polarized\\neg-dt.txt");

            ReadWords(POLNeuJJ, path + "\\polarized\\neu-jj.txt");

        }

        /// <summary>
        /// Segments are split on "| " and rebuilt in order with a "| " after every segment but the
        /// last, so segment positions in the output match the input even when a segment becomes
        /// empty.
        /// </summary>
        public string FeatureParser(string feature)
        {
            string[] SentenceInfo = feature.Split(new string[]{"| "},StringSplitOptions.None);
            string result="";
            for (int i = 0; i < SentenceInfo.Length; i++)
            {
                string sentence = SentenceInfo[i].Trim();
                if (sentence == "")
                {
                    if (i != SentenceInfo.Length - 1)
                        result += "| ";
                    continue;
                }
                string[] words = sentence.Split(' ');

                // A segment whose last word is QQQ is a question and is dropped, though its
                // separator is kept.
                if (words[words.Length - 1] == "QQQ")
                {
                    if (i != SentenceInfo.Length - 1)
                        result += "| ";
                    continue;
                }
                for (int j = 0; j < words.Length; j++)
                {
                    // Every token other than MMM must have the POLARITY-TAG-score shape; slices[1]
                    // throws on a token without a dash.
                    string[] slices = words[j].Split('-');
                    if (slices[0] == "MMM")
                    {
                        result += "MMM ";
                        continue;
                    }
                    string posScore = slices[0];
                    string posType = slices[1];
                    // An adverb token is never copied out. If it is negative and the next token is
                    // a verb, adjective or noun, the pair becomes one token and j++ skips the
                    // next; otherwise the adverb is dropped and the next token is handled on its
                    // own.
                    if (posType.Contains("RB"))
                    {
                        if (j + 1 < words.Length)
                        {
                            string[] sliceNext = words[j + 1].Split('-');
                            // A following MMM is not merged; the adverb is dropped and MMM is
                            // emitted on the next iteration.
                            if (sliceNext[0] == "MMM")
                                continue;
                            string posScoreNext = sliceNext[0];
                            string posTypeNext = sliceNext[1];
                            int scoreNext = Convert.ToInt32(sliceNext[2]);
                            // Merge table: a POS next word scoring up to 3 gives NEG-tag-2, above
                            // 3 gives NEU-tag-1, NEG gives NEU-tag-1, NEU gives NEG-tag-2. For
                            // example "NEG-RB-1 POS-JJ-3" becomes "NEG-JJ-2" and "NEG-RB-1
                            // POS-JJ-5" becomes "NEU-JJ-1".
                            if ((posTypeNext.Contains("VB") || posTypeNext.Contains("JJ") || posTypeNext.Contains("NN")) && posScore == "NEG")
                            {
                                if (posScoreNext == "POS")
                                {
                                    if (scoreNext <= 3)
                                    {
                                        result += "NEG-" + posTypeNext + "-" + 2 + " ";
                                        j++;
                                        continue;
                                    }
                                    else
                                    {
                                        result += "NEU-" + posTypeNext + "-" + 1 + " ";
                                        j++;
                                        continue;
                                    }
                                }
                                else if (posScoreNext == "NEG")
                                {
                                    result += "NEU-" + posTypeNext + "-" + 1 + " ";
                                    j++;
                                    continue;
                                }
                                else if (posScoreNext == "NEU")
                                {
                                    result += "NEG-" + posTypeNext + "-" + 2 + " ";
                                    j++;
                                    continue;
                                }
                            }
                        }
                        continue;
                    }
                    // Tokens other than adverbs are copied unchanged with a trailing space.
                    result += words[j] + " ";
                }
                if (i != SentenceInfo.Length - 1)
                    result += "| ";
            }
            return result;
        }

        /// <summary>
        /// Tables are chosen by substring of the tag in the order JJ, VB, NN, RB, IN, DT, CC, so
        /// "NNS" uses the noun tables and the first matching test wins. Words found in no table add
        /// nothing, and the emitted tag is the word's full tag, such as "POS-JJR-2".
        /// </summary>
        public string AnalysePOS(List<Sentence> sentences)
        {
            string result = "";
            for (int i = 0; i < sentences.Count; i++)
            {
                for (int j = 0; j < sentences[i].Words.Count; j++)
                {
                    string token = sentences[i].Words[j].Token;
                    string POS = sentences[i].Words[j].POS;
                    if (POS.Contains("JJ"))
                    {
                        if (POLPosJJ.Contains(token))
                        {
                            int score = Convert.ToInt32(POLPosJJ[token]);
                            result += "POS-" + POS + "-" + score + " ";
                        }
                        else if (POLNegJJ.Contains(token))
                        {
                            int score = Convert.ToInt32(POLNegJJ[token]);
                            result += "NEG-" + POS + "-" + score + " ";
                        }
                        else if (POLNeuJJ.Contains(token))
                        {
                            int score = Convert.ToInt32(POLNeuJJ[token]);
                            result += "NEU-" + POS + "-" + score + " ";
                        }
                    }
                    else if (POS.Contains("VB"))
                    {
                        if (POLPosVB.Contains(token))
                        {
                            int score = Convert.ToInt32(POLPosVB[token]);
                            result += "POS-" + POS + "-" + score + " ";
                        }
                        else if (POLNegVB.Contains(token))
                        {
                            int score = Convert.ToInt32(POLNegVB[token]);
                            result += "NEG-" + POS + "-" + score + " ";
                        }
                    }
                    else if (POS.Contains("NN"))
                    {
                        if (POLPosNN.Contains(token))
                        {
                            int score = Convert.ToInt32(POLPosNN[token]);
                            result += "POS-" + POS + "-" + score + " ";
                        }
                        else if (POLNegNN.Contains(token))
                        {
                            int score = Convert.ToInt32(POLNegNN[token]);
                            result += "NEG-" + POS + "-" + score + " ";
                        }
                        else if (token == "MMM")
                        {
                            result += "MMM ";
                        }
                        else if (token == "QQQ")
                        {
                            result += "QQQ ";
                        }
                    }
                    else if (POS.Contains("RB"))
                    {
                        if (POLNegRB.Contains(token))
                        {
                            int score = Convert.ToInt32(POLNegRB[token]);
                            result += "NEG-" + POS + "-" + score + " ";
                        }
                    }
                    else if (POS.Contains("IN"))
                    {
                        if (POLPosIN.Contains(token))
                        {
                            int score = Convert.ToInt32(POLPosIN[token]);
                            // Positive prepositions are emitted with tag VB, so later steps treat
                            // them as positive verbs.
                            result += "POS-VB-" + score + " ";
                        }
                    }
                    else if (POS.Contains("DT"))
                    {
                        if (POLNegDT.Contains(token))
                        {
                            int score = Convert.ToInt32(POLNegDT[token]);
                            // Negative determiners are emitted with tag RB, so FeatureParser
                            // treats them as negators of the next word.
                            result += "NEG-RB-" + score + " ";
                        }
                    }
                    else if (POS.Contains("CC"))
                    {
                        // "and" and "but" start a new clause unless the text is empty or already
                        // ends with "| "; testing the second-to-last character works because every
                        // token ends with a space. After "POS-JJ-3 " that character is '3', so a
                        // separator is added.
                        if (token == "and")
                        {
                            if (result.Length > 1 && result[result.Length - 2] != '|')
                            {
                                result += "| ";
                            }
                        }
                        if (token == "but")
                        {
                            if (result.Length > 1 && result[result.Length - 2] != '|')
                            {
                                result += "| ";
                            }
                        }
                    }
                }
                // A sentence with no scored words still closes its segment here, leaving an empty
                // segment that FeatureParser and ScoreClassifier keep in place.
                if (i != sentences.Count - 1)
                {
                    result += "| ";
                }
            }
            return result;
        }

        /// <summary>
        /// Each line is "word score" separated by one space; reading stops at end of file or the
        /// first empty line, so words after a blank line are not loaded. A repeated word keeps its
        /// first score, and a line without an integer second field throws.
        /// </summary>
        private void ReadWords(Hashtable hash, string filename)
        {
            FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
            StreamReader sr = new StreamReader(fs);
            while (true)
            {
                string line = sr.ReadLine();
                if (line == null || line == "")
                    break;
                string[] pieces=line.Split(' ');
                if(!hash.Contains(pieces[0]))
                 	hash.Add(pieces[0], Convert.ToInt32(pieces[1]));
            }

            sr.Close();
            fs.Close();
        }

    }
}
