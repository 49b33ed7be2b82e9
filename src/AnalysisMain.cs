/*
 * Fetches tweets for a search term and runs each through sentence extraction, tokenizing,
 * part-of-speech tagging, feature parsing and scoring, then files its title under positive,
 * negative or other with per-category counts. Analyse rebuilds every list, counter and helper
 * before each run, so the getters reflect only the latest call. Before the first Analyse the
 * review lists are null, so the item getters throw until it has run.
 */
using System;
using System.Windows;
using System.IO;
using System.Collections.Generic;
using System.Collections;
namespace TwitterAnalysis
{ 
    /// <summary>
    /// Holds titles of tweets scored as neither positive nor negative, so they can be read back by
    /// index.
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class OtherList : List<OtherItem>
    {
        public OtherList() : base()
        {
        }
    }
    [Serializable]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class OtherItem
    {
        public String Title;
    }


    public class Tweet
    {
        public String Title;
        public List<String> Sentences = new List<String>();
        /// <summary>
        /// Filled by ProcessTweet with one entry per string in Sentences, in the same order.
        /// </summary>
        public List<Sentence> DetailedSentences = new List<Sentence>();
        public String Keyword;
        public String FeatureString;
        public String ParsedFeature;
        /// <summary>
        /// Score returned by the classifier: 1 positive, 2 negative, 3 other, 4 mixed; Analyse only
        /// counts other values in the total.
        /// </summary>
        public int ScoreReview;
    }

    public class Sentence
    {
        public List<Word> Words = new List<Word>();
    }
    /// <summary>
    /// A token paired with the part-of-speech tag assigned at the same index.
    /// </summary>
    public class Word
    {
        public Word(String word, String pos)
        {
            Token = word;
            POS = pos;
        }
        public String Token;
        public String POS;
    }

    [System.Runtime.InteropServices.ComVisible(true)]
    public class AnalysisMain : IDisposable
    {
        public int nTotalReview = 0;
        public int nPostiveReview = 0;
        public int nNegativeReview = 0;
        public int nOtherReview = 0;
        public int nNoReview = 0;
        public int nMixedReview = 0;
        private PositiveList PositiveReviews;
        private NegativeList NegativeReviews;
        private OtherList OtherReviews;
        /// <summary>
        /// Passed to the sentence extractor, NLP library and POS analyser constructors on each
        /// Analyse call.
        /// </summary>
        private String Path;
        private SentenceExtractor sentenceExtractor;
        private NLPlib nlpLib;
        private POSAnalyser posAnalyser;
        private ScoreClassifier scoreClassifier;
        public AnalysisMain(String path)
        {
            Path = path;
            nPostiveReview = 0;
            nNegativeReview = 0;
            nNoReview = 0;
            nMixedReview = 0;
            nOtherReview = 0;
        }

        public String Analyse(String search, int total)
        {
            // Any exception from fetching or processing lands in the catch below, which zeroes
            // every counter and returns "Error" instead of throwing.
            try
            {
                PositiveReviews = new PositiveList();
                NegativeReviews = new NegativeList();
                OtherReviews = new OtherList();
                nTotalReview = 0;
                nPostiveReview = 0;
                nNegativeReview = 0;
                nNoReview = 0;
                nMixedReview = 0;
                nOtherReview = 0;
                // Helpers are recreated on every call, so nothing carries over from an earlier
                // search.
                sentenceExtractor = new SentenceExtractor(Path);
                nlpLib = new NLPlib(Path);
                posAnalyser = new POSAnalyser(Path);
                scoreClassifier = new ScoreClassifier();

                FromTwitter fromTwitter = new FromTwitter();
                List<Tweet> tweets = fromTwitter.GetTweets(search, total);
                for (int i = 0; i < tweets.Count; i++)
                {
                    tweets[i] = ProcessTweet(tweets[i]);
                    if (tweets[i].ScoreReview == 1)
                    {
                        nPostiveReview++;
                        PositiveItem item = new PositiveItem();
                        item.Title = tweets[i].Title;
                        PositiveReviews.Add(item);

                    }
                    else if (tweets[i].ScoreReview == 2)
                    {
                        nNegativeReview++;
                        NegativeItem item = new NegativeItem();
                        item.Title = tweets[i].Title;
                        NegativeReviews.Add(item);
                    }
                    else if (tweets[i].ScoreReview == 3)
                    {
                        // Score 3 raises both nNoReview and nOtherReview, so those two counts
                        // always match.
                        nNoReview++;
                        nOtherReview++;
                        OtherItem item = new OtherItem();
                        item.Title = tweets[i].Title;
                        OtherReviews.Add(item);
                    }
                    else if (tweets[i].ScoreReview == 4)
                    {
                        // A mixed tweet is counted in nMixedReview and also as negative, and its
                        // title goes to the negative list; for scores 1, 4, 3, 7 the totals are 4
                        // total, 1 positive, 2 negative, 1 mixed, 1 other.
                        nMixedReview++;
                        nNegativeReview++;
                        NegativeItem item = new NegativeItem();
                        item.Title = tweets[i].Title;
                        NegativeReviews.Add(item);
                    }
                    nTotalReview++;
                }
            }
            catch (Exception)
            {
                nTotalReview = 0;
                nPostiveReview = 0; 
                nNegativeReview = 0; 
                nNoReview = 0;
                nMixedReview = 0;
                nOtherReview = 0;
                return "Error";
            }
            return "Done";
        }

        private Tweet ProcessTweet(Tweet tweet)
        {
            // Changes the tweet in place and returns the same object. Sentences is replaced, but
            // DetailedSentences is appended to, so a tweet processed twice would hold both sets.
            List<String> sentences = sentenceExtractor.ParseSentence(tweet.Title, tweet.Keyword);
            tweet.Sentences = sentences;

            for (int i = 0; i < sentences.Count; i++)
            {
                ArrayList words = nlpLib.tokenize(sentences[i]);
                // Tags are matched to tokens by index, so pos must have at least as many entries
                // as words.
                ArrayList pos = nlpLib.tag(words);
                Sentence detailedSentence = new Sentence();
                for (int j = 0; j < words.Count; j++)
                {
                    Word wordObject = new Word(Convert.ToString(words[j]), Convert.ToString(pos[j]));
                    detailedSentence.Words.Add(wordObject);
                }
                tweet.DetailedSentences.Add(detailedSentence);
            }

            // Each stage reads the previous one's output: detailed sentences give a feature
            // string, that is parsed, and the parsed feature is scored.
            tweet.FeatureString = posAnalyser.AnalysePOS(tweet.DetailedSentences);
            tweet.ParsedFeature = posAnalyser.FeatureParser(tweet.FeatureString);
            tweet.ScoreReview = scoreClassifier.Classify(tweet.ParsedFeature, 6);
            return tweet;
        }


        /// <summary>
        /// Indexes are zero-based within the latest run's list; an index past the end makes the
        /// List indexer throw ArgumentOutOfRangeException.
        /// </summary>
        public PositiveItem GetPositiveReview(int i)
        {
            return (PositiveReviews[i]);
        }
        public NegativeItem GetNegativeReview(int i)
        {
            return (NegativeReviews[i]);
        }
        public OtherItem GetOtherReview(int i)
        {
            return (OtherReviews[i]);
        }
        public String GetString()
        {
            return "String";
        }
        public int GetNPositiveReview()
        {
            return nPostiveReview;
        }
        public int GetNNegativeReview()
        {
            return nNegativeReview;
        }
        public int GetNOtherReview()
        {
            return nOtherReview;
        }
        public int GetNNoReview()
        {
            return nNoReview;
        }
        public int GetNMixedReview()
        {
            return nMixedReview;
        }
        public int GetNTotalReview()
        {
            return nTotalReview;
        }
        /// <summary>
        /// Returns the positive count boxed as an Object rather than as an int.
        /// </summary>
        public Object NPostiveReview
        {
            get { return nPostiveReview; }
        }
        /// <summary>
        /// Nothing is released here; the helpers are simply replaced on the next Analyse call.
        /// </summary>
        public void Dispose()
        {
        }
    }

}
