/*
 * Runs sentence cleaning, tagging and feature building on the shipped data folder, each step fed
 * the previous step's output, as the third test wires them by hand. The Lexicon collection runs
 * these tests one at a time with FeedTests, which resets NLPlib's static lexicon.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using TwitterAnalysis;
using Xunit;

namespace TwitterAnalysis.Tests
{
    // Jobs 3 to 5 on the shipped data folder, joined as AnalysisMain joins them.
    [Collection("Lexicon")]
    public class DataTests
    {
        /// <summary>
        /// Found five folders above the test binaries, so a change to the build output layout
        /// breaks every test that reads it.
        /// </summary>
        public static readonly string Data = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory + "/../../../../../data");

        [Fact]
        public void ParseSentenceCleansAPostIntoSentences()
        {
            SentenceExtractor extractor = new SentenceExtractor(Data);
            // The title becomes MMM and @sam becomes XXX; "w/", "&" and "gr8" are spelled out, the
            // hashtag is dropped, "?" becomes QQQ, and each sentence ends in a space.
            Assert.Equal(new List<string> { "saw MMM with XXX and it was great ", "is it long QQQ " },
                extractor.ParseSentence("Saw Iron Harbor #weekend w/ @sam & it was gr8. Is it long?", "Iron Harbor"));
            // Only a retweet's "rt" before a user name breaks the sentence, not a word ending in "rt".
            Assert.Equal(new List<string> { "a smart XXX pick ", "MMM rocks " },
                extractor.ParseSentence("A smart @sam pick. RT @bob Iron Harbor rocks", "Iron Harbor"));
            Assert.Equal("at the XXX show", extractor.ReplacePeopleAndGroup("@ the @sam #tag  show"));
            // Bracketed words lose their brackets, and "..." stays inside a sentence instead of
            // splitting it.
            Assert.Equal(new List<string> { "good really ", "bad ... ok " }, extractor.SeparateSentence("good ( really ) . bad ... ok"));
        }

        [Fact]
        public void TagTakesTheLexiconsFirstTagThenTheRules()
        {
            NLPlib nlp = new NLPlib(Data);
            ArrayList words = nlp.tokenize("Good plot, movies the love would watch running slowly zzz");
            Assert.Equal(new object[] { "Good", "plot", "movies", "the", "love", "would", "watch", "running", "slowly" }, words.ToArray());
            // "love" keeps the lexicon's first tag, NN, and "watch" is VB, not a noun; the comma
            // and "zzz" never reach the tagger.
            Assert.Equal(new object[] { "JJ", "NN", "NNS", "DT", "NN", "MD", "VB", "VBG", "RB" }, nlp.tag(words).ToArray());
        }

        [Fact]
        public void FeaturesFlipNegationsAndDropQuestions()
        {
            SentenceExtractor extractor = new SentenceExtractor(Data);
            NLPlib nlp = new NLPlib(Data);
            POSAnalyser analyser = new POSAnalyser(Data);
            List<Sentence> sentences = new List<Sentence>();
            foreach (string line in extractor.ParseSentence("Iron Harbor was not good and not bad. Is it great? I like the cast but no fun", "Iron Harbor"))
            {
                ArrayList words = nlp.tokenize(line);
                ArrayList tags = nlp.tag(words);
                Sentence sentence = new Sentence();
                for (int i = 0; i < words.Count; i++)
                    sentence.Words.Add(new Word((string)words[i], (string)tags[i]));
                sentences.Add(sentence);
            }
            string feature = analyser.AnalysePOS(sentences);
            Assert.Equal("MMM NEG-RB-1 POS-JJ-3 | NEG-RB-1 NEG-JJ-3 | POS-JJ-4 QQQ | POS-VB-3 | NEG-RB-2 POS-JJ-3 ", feature);
            // Negation folds into the next scored word: "not good" gives NEG-JJ-2, "not bad" gives
            // NEU-JJ-1, and "no fun" gives NEG-JJ-2. The question's sentence is left empty between
            // its bars.
            Assert.Equal("MMM NEG-JJ-2 | NEU-JJ-1 | | POS-VB-3 | NEG-JJ-2 ", analyser.FeatureParser(feature));
        }
    }
}
