/*
 * Normalizes raw tweet text into a list of sentences of space-separated tokens, each sentence line
 * ending with a space. ParseSentence applies fixed replacements and lowercasing, marks questions
 * with QQQ, replaces user mentions with XXX and drops hashtags, turns the search keyword into MMM,
 * splits punctuation into separate tokens, cuts sentences at one-character punctuation tokens and
 * finally expands shorthand words from a table the constructor loads from a file. The upper-case
 * markers are inserted after lowercasing, so they stay distinct from the text's own words.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Text.RegularExpressions;

namespace TwitterAnalysis
{
    public class SentenceExtractor
    {
        private string shorthandFile;
        /// <summary>
        /// Maps a shorthand word to its expansion.
        /// </summary>
        private Hashtable shorthandHash = new Hashtable();

        /// <summary>
        /// WORD tokens build sentences, SEP tokens end them and NONSEP tokens are dropped.
        /// </summary>
        private enum WordType
        {
            WORD, SEP, NONSEP
        }

        /// <summary>
        /// Classes that decide where SeparateWord inserts spaces.
        /// </summary>
        private enum CharType
        {
            SPACE, CHAR, NOTCHAR, HYPEN
        }

        /// <summary>
        /// The file is read during construction, so a missing file throws here.
        /// </summary>
        public SentenceExtractor(string path)
        {
            shorthandFile = path + "\\lex\\shorthand.txt";
            ReadShorthandWords();
        }

        public List<string> ParseSentence(string line, string keyword)
        {
            string trimmedLine = line;
            trimmedLine = trimmedLine.Replace("\n", " ");
            trimmedLine = trimmedLine.Replace("\r", " ");
            trimmedLine = trimmedLine.Replace("\t", " ");
            // These replacements run before lowercasing and are case-sensitive.
            trimmedLine = trimmedLine.Replace("''", "'");
            trimmedLine = trimmedLine.Replace("w/", "with ");
            trimmedLine = trimmedLine.Replace("<3", "lovesmiley");
            trimmedLine = trimmedLine.Replace("&", "and");
            trimmedLine = trimmedLine.ToLower();
            // "is it good?" becomes "is it good QQQ. ", so the period ends the sentence and QQQ is
            // its last word, which is how FeatureParser recognizes questions.
            trimmedLine = trimmedLine.Replace("?", " QQQ. ");
            trimmedLine = ReplacePeopleAndGroup(trimmedLine);
            // This only matches after ReplacePeopleAndGroup has put XXX in place of a user name,
            // so "rt @name" becomes a sentence break; a word that ends in "rt" is left whole.
            trimmedLine = Regex.Replace(trimmedLine, @"\brt XXX", ".");
            // Every occurrence is replaced, also inside longer words: with keyword "up", "cup"
            // becomes "cMMM", which stays one token and still matches the substring test in
            // FindMovieNameIndex. An empty keyword makes String.Replace throw.
            trimmedLine = trimmedLine.Replace(keyword.ToLower(), "MMM");
            // Punctuation must become separate tokens first, because sentence splitting only
            // recognizes one-character tokens as breaks.
            trimmedLine = SeparateWord(trimmedLine);
            List<string> sentences = SeparateSentence(trimmedLine);
            // Expansion runs last and on whole words, so a key only matches a complete lower-case
            // token.
            sentences = SubstituteLongWords(sentences);

            return sentences;
        }

        /// <summary>
        /// Each output line holds the input line's words, each followed by one space, with table
        /// hits replaced by their expansion.
        /// </summary>
        public List<string> SubstituteLongWords(List<string> lines)
        {
            List<string> result = new List<string>();

            for (int i = 0; i < lines.Count; i++)
            {
                string LineAfterSubstituting = "";
                string[] words = lines[i].Trim().Split(' ');
                for (int j = 0; j < words.Length; j++)
                {
                    if (shorthandHash.ContainsKey(words[j]))
                    {
                        LineAfterSubstituting += (string)shorthandHash[words[j]] + " ";
                    }
                    else
                    {
                        LineAfterSubstituting += words[j] + " ";
                    }
                }
                result.Add(LineAfterSubstituting);
            }
            return result;
        }

        /// <summary>
        /// Each line is a key followed by its expansion: "btw by the way" maps "btw" to "by the
        /// way". Reading stops at end of file or the first empty line, and a repeated key makes
        /// Hashtable.Add throw.
        /// </summary>
        public void ReadShorthandWords()
        {
            FileStream fs = new FileStream(shorthandFile, FileMode.Open, FileAccess.Read);
            StreamReader sr = new StreamReader(fs);
            while (true)
            {
                string line = sr.ReadLine();
                if (line == null || line == "")
                    break;

                string[] buflines = line.Split(' ');
                string words = "";
                for (int j = 1; j < buflines.Length; j++)
                {
                    words += buflines[j] + " ";
                }
                words = words.Trim();
                shorthandHash.Add(buflines[0], words);
            }
            sr.Close();
            fs.Close();
        }

        /// <summary>
        /// "great film . loved it" gives "great film " and "loved it "; a sentence is emitted only
        /// once it has a word, so repeated breaks produce no empty sentences.
        /// </summary>
        public List<string> SeparateSentence(string line)
        {
            List<string> result = new List<string>();
            string buf = "";
            string[] words = line.Split(' ');
            WordType wordType;
            for (int i = 0; i < words.Length; i++)
            {
                wordType = GetWordType(words[i]);
                if (wordType == WordType.SEP)
                {
                    if (buf != "")
                    {
                        result.Add(buf);
                        buf = "";
                    }
                }
                else if (wordType == WordType.NONSEP)
                {
                }
                else
                {
                    // A mention marker at the start of a sentence is skipped; one later in a
                    // sentence is kept.
                    if (buf == "" && words[i] == "XXX")
                        continue;
                    buf += words[i] + " ";

                }
            }
            if (buf != "")
            {
                result.Add(buf);
            }

            return result;
        }

        /// <summary>
        /// Replace the usernames with XXX and remove the hashtags
        /// </summary>
        /// <param name="line">the original text</param>
        /// <returns>the replaced text</returns>
        public string ReplacePeopleAndGroup(string line)
        {
            string result = "";
            string[] words = line.Split(' ');
            for (int i = 0; i < words.Length; i++)
            {
                // Repeated spaces yield empty words; skipping them collapses the spacing.
                if (words[i].Length == 0)
                    continue;
                // "@someone loved #film @ home" becomes "XXX loved at home".
                if (words[i][0] == '@')
                {
                    if (words[i].Length == 1)
                    {
                        result += "at ";
                    }
                    else
                    {
                        result += "XXX ";
                    }
                }
                else if (words[i][0] == '#')
                {
                    continue;
                }
                else
                {
                    result += words[i] + " ";
                } 
            }
            result = result.Trim();
            return result;
        }


        /// <summary>
        /// Separate words and symbols from each other with a whitespace. Hyphens between letters and apostrophes stay inside words.
        /// </summary>
        /// <param name="line">the original words</param>
        /// <returns>the words after separation</returns>
        private string SeparateWord(string line)
        {
            string result = "";

            if (line.Length == 0)
                return result;

            CharType preCharType;

            preCharType = GetCharType(line[0]);
            result += line[0];

            // Each character is handled by the class of the one before it: letters run together,
            // punctuation is set off by spaces, and a space after a space adds nothing. "great!!
            // well-made" becomes "great ! ! well-made".
            for (int i = 1; i < line.Length; i++)
            {
                CharType curCharType = GetCharType(line[i]);
                if (preCharType == CharType.CHAR)
                {
                    if (curCharType == CharType.CHAR)
                    {
                        result += line[i];
                    }
                    if (curCharType == CharType.NOTCHAR)
                    {
                        result += " " + line[i];
                    }
                    if (curCharType == CharType.SPACE)
                    {
                        result += " ";
                    }
                    // A hyphen stays inside a word only between two CHAR characters, so
                    // "well-made" is kept while "end-" splits into "end -".
                    if (curCharType == CharType.HYPEN)
                    {
                        if (i + 1 < line.Length)
                        {
                            CharType nextCharType = GetCharType(line[i + 1]);
                            if (nextCharType == CharType.CHAR)
                            {
                                result += line[i];
                                // Reclassifying as CHAR lets the next letter continue the same
                                // word.
                                curCharType = CharType.CHAR;
                            }
                            else
                            {
                                curCharType = CharType.NOTCHAR;
                                result += " " + line[i];
                            }
                        }
                        else
                        {
                            curCharType = CharType.NOTCHAR;
                            result += " " + line[i];
                        }
                    }
                }
                if (preCharType == CharType.NOTCHAR)
                {
                    if (curCharType == CharType.CHAR)
                    {
                        result += " " + line[i];
                    }
                    if (curCharType == CharType.NOTCHAR || curCharType == CharType.HYPEN)
                    {
                        curCharType = CharType.NOTCHAR;
                        result += " " + line[i];
                    }
                    if (curCharType == CharType.SPACE)
                    {
                        result += " ";
                    }
                }
                if (preCharType == CharType.SPACE)
                {
                    if (curCharType == CharType.CHAR)
                    {
                        result += line[i];
                    }
                    if (curCharType == CharType.NOTCHAR || curCharType == CharType.HYPEN)
                    {
                        curCharType = CharType.NOTCHAR;
                        result += line[i];
                    }
                }
                preCharType = curCharType;
            }

            return result;
        }

        /// <summary>
        /// A one-character letter or digit is a WORD, a parenthesis is NONSEP and any other single
        /// character, such as ".", "," or "-", is SEP, so commas also end sentences. Longer tokens
        /// and the empty string are WORD.
        /// </summary>
        private WordType GetWordType(string word)
        {
            if (word.Length == 1)
            {
                CharType curType = GetCharType(word[0]);
                if (curType == CharType.CHAR) return WordType.WORD;
                if (word == "(" || word == ")") return WordType.NONSEP;
                return WordType.SEP;
            }
            return WordType.WORD;
        }

        /// <summary>
        /// Only ASCII letters and digits plus the apostrophe are CHAR, so "don't" stays whole while
        /// "café" splits into "caf é".
        /// </summary>
        private CharType GetCharType(char c)
        {
            int NUM_START = (int)'0';
            int NUM_END = (int)'9';
            int LOW_START = (int)'a';
            int LOW_END = (int)'z';
            int UP_START = (int)'A';
            int UP_END = (int)'Z';

            int code = (int)c;

            if (code >= NUM_START && code <= NUM_END) return CharType.CHAR;
            if (code >= LOW_START && code <= LOW_END) return CharType.CHAR;
            if (code >= UP_START && code <= UP_END) return CharType.CHAR;
            if (c == '\'') return CharType.CHAR;
            if (c == ' ') return CharType.SPACE;
            if (c == '-') return CharType.HYPEN;

            return CharType.NOTCHAR;
        }

    }
}
