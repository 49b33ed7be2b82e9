/*
 * Tags each word of a text with a part-of-speech code. A lexicon Hashtable mapping words to tag
 * strings is deserialized once into a static field by the first constructor call; tokenize splits
 * text into words, and tag looks each word up, defaulting to "NN", then rewrites tags with fixed
 * suffix and context rules. tag reads the static lexicon directly, so an instance must have been
 * constructed first.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;

namespace TwitterAnalysis
{
    public class NLPlib
    {
        /// <summary>
        /// Shared by all instances; while it is null, lookups in tag throw.
        /// </summary>
        static Hashtable lexHash;

        /// <summary>
        /// The lexicon is static and loaded once per process, by the first instance that reads it
        /// whole. Later instances reuse it and ignore their path.
        /// </summary>
        public NLPlib(string path)
        {
            if (lexHash != null)
                return;
            using (Stream stream = File.Open(path+"\\lex\\lex.dat", FileMode.Open))
            {
                BinaryFormatter bformatter = new BinaryFormatter();

                // "as" yields null when the file holds some other type, so the next constructor
                // call reads the file again.
                lexHash = bformatter.Deserialize(stream) as Hashtable;
            }

        }

        public ArrayList tokenize(string s)
        {
            ArrayList list = new ArrayList();
            // A token is a run of non-whitespace followed by one whitespace character, so the text
            // must end with whitespace or its last word is dropped: "good movie" yields only
            // "good", "good movie " yields both.
            Regex regex = new Regex(@"(\S+)\s");
            MatchCollection matches = regex.Matches(s);

            foreach (Match match in matches)
            {
                if (match.Length == 0)
                    continue;
                string m = match.ToString().Trim();

                // Only one trailing mark is removed: "fun)." becomes "fun)", and a lone "."
                // becomes an empty token.
                if (m.EndsWith(";")
                    || m.EndsWith(",")
                    || m.EndsWith("?")
                    || m.EndsWith(")")
                    || m.EndsWith(":")
                    || m.EndsWith("."))
                {
                    m = m.Substring(0, m.Length - 1);
                }

                list.Add(m);
            }

            return list;
        }

        public ArrayList tag(ArrayList words)
        {
            ArrayList tags = new ArrayList();

            // First pass: exact-case lookup, then lower-case; an entry may list several tags
            // separated by spaces and only the first is kept, so "JJ NN" gives "JJ". Unknown words
            // keep "NN".
            for (int i = 0, max = words.Count; i < max; i++)
            {
                tags.Add("NN");

                String tag = (String)lexHash[words[i]];
                if (tag == null)
                    tag = (String)lexHash[((String)words[i]).ToLower()];

                if (tag != null)
                {
                    int posSpace = tag.IndexOf(" ");
                    if (posSpace > -1)
                        tags[i] = tag.Substring(0, posSpace).Trim();
                    else
                        tags[i] = tag;
                }
            }

            // Second pass applies the rules in a fixed order, each seeing the tags left by earlier
            // rules and the previous word's final tag, so reordering them changes results.
            for (int i = 0; i < words.Count; i++)
            {
                if (i > 0 && ((String)tags[i - 1]).Equals("DT"))
                {
                    if (((String)tags[i]).Equals("VBD")
                        || ((String)tags[i]).Equals("VBP")
                        || ((String)tags[i]).Equals("VB"))

                        tags[i] = "NN";
                }

                // A noun-tagged word containing a dot, such as "3.5", becomes CD.
                if (((String)tags[i]).StartsWith("N")
                     && ((String)words[i]).IndexOf(".") > -1)
                    tags[i] = "CD";

                if (((String)tags[i]).StartsWith("N")
                    && ((String)words[i]).EndsWith("ed"))

                    tags[i] = "VBN";

                // Applies to every word ending in "ly" whatever its tag, so "family" becomes RB.
                if (((String)words[i]).EndsWith("ly"))
                    tags[i] = "RB";


                if (((String)tags[i]).StartsWith("NN")
                     && ((String)words[i]).EndsWith("al"))

                    tags[i] = "JJ";

                if (((String)tags[i]).StartsWith("NN")
                     && i > 0 && ((String)words[i - 1]).ToLower().Equals("would"))
                    tags[i] = "VB";

                if (((String)tags[i]).Equals("NN")
                     && ((String)words[i]).EndsWith("s"))
                    tags[i] = "NNS";


                // "talking" tagged NN passes the "s" rule unchanged and then becomes VBG.
                if (((String)tags[i]).StartsWith("NN")
                    && ((String)words[i]).EndsWith("ing"))
                    tags[i] = "VBG";


            }

            return tags;
        }

    }
}
