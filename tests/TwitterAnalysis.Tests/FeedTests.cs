/*
 * Runs SearchFeed.exe as a child process on a posts file written here and sends FromTwitter's
 * requests to it through the process-wide default proxy. The tests then check paging, language and
 * link filtering, and AnalysisMain's counts and lists.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using TwitterAnalysis;
using Xunit;

namespace TwitterAnalysis.Tests
{
    // Starts the search feed stand-in from stubs/ on a posts file of its own and points
    // FromTwitter's fixed address at it through the default proxy.
    public class FeedFixture : IDisposable
    {
        private readonly Process feed;
        private readonly string file = Path.GetTempFileName();

        public FeedFixture()
        {
            // Only these three posts are filtered out: one is Spanish, one has a link, and one
            // lacks the quoted phrase. The 210 posts added below all match.
            List<string> posts = new List<string> { "es\tCounting Film en español",
                "en\tCounting Film http://example.com", "en\tCounting is a film word" };
            for (int i = 1; i <= 210; i++)
                posts.Add("en\tCounting Film post " + i);
            posts.AddRange(new string[] {
                "en\tLoved Star Road, it was amazing", "en\tStar Road was awful and boring",
                "en\tStar Road had great effects but a weird plot", "en\tIs Star Road any good?",
                "fr\tStar Road est génial", "en\tStar Road tickets http://example.com/star" });
            File.WriteAllLines(file, posts);

            // Port 0 asks the system for a free port, and the listener is stopped again so that
            // the child process can bind to it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            feed = Process.Start(new ProcessStartInfo("mono",
                "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SearchFeed.exe") + "\" " + port + " \"" + file + "\"")
                { UseShellExecute = false, RedirectStandardOutput = true });
            // Blocks until the child prints its "Listening on" line, so the first request never
            // arrives before the listener has started.
            feed.StandardOutput.ReadLine();
            // Set for the whole process, so every WebRequest made afterwards goes to the child.
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", port);
        }

        public void Dispose()
        {
            feed.Kill();
            File.Delete(file);
        }
    }

    [Collection("Lexicon")]
    public class FeedTests : IClassFixture<FeedFixture>
    {
        // Total, positive, negative, other, no review, mixed.
        private static int[] Counts(AnalysisMain analysis)
        {
            return new int[] { analysis.GetNTotalReview(), analysis.GetNPositiveReview(), analysis.GetNNegativeReview(),
                analysis.GetNOtherReview(), analysis.GetNNoReview(), analysis.GetNMixedReview() };
        }

        [Fact]
        public void GetTweetsFetchesWholePagesOfEnglishPostsWithThePhrase()
        {
            List<Tweet> tweets = new FromTwitter().GetTweets("Counting Film", 250);
            // With pages of 100 hits, two whole pages hold the Spanish post plus posts 1 to 199,
            // and the Spanish post is dropped. Post 205 would lie on a third page, and 99 is less
            // than one page, so nothing is fetched.
            Assert.Equal(199, tweets.Count);
            Assert.Contains(tweets, t => t.Title == "Counting Film post 150");
            Assert.DoesNotContain(tweets, t => t.Title == "Counting Film post 205");
            Assert.All(tweets, t => Assert.StartsWith("Counting Film post ", t.Title));
            Assert.All(tweets, t => Assert.Equal("Counting Film", t.Keyword));
            Assert.Empty(new FromTwitter().GetTweets("Counting Film", 99));
        }

        [Fact]
        public void AnalyseCountsAndListsEachPostByScore()
        {
            AnalysisMain analysis = new AnalysisMain(DataTests.Data);
            Assert.Equal("Done", analysis.Analyse("Star Road", 100));
            // Four posts pass the filters. The mixed post is also the second negative post, so the
            // six counts do not add up to the total.
            Assert.Equal(new int[] { 4, 1, 2, 1, 1, 1 }, Counts(analysis));
            Assert.Equal("Loved Star Road, it was amazing", analysis.GetPositiveReview(0).Title);
            Assert.Equal("Star Road was awful and boring", analysis.GetNegativeReview(0).Title);
            Assert.Equal("Star Road had great effects but a weird plot", analysis.GetNegativeReview(1).Title);
            Assert.Equal("Is Star Road any good?", analysis.GetOtherReview(0).Title);
        }

        [Fact]
        public void AnalyseOnAMissingDataFolderIsAnError()
        {
            AnalysisMain analysis = new AnalysisMain(DataTests.Data + "-missing");
            Assert.Equal("Error", analysis.Analyse("Star Road", 100));
            // A failed run leaves every count at zero.
            Assert.Equal(new int[] { 0, 0, 0, 0, 0, 0 }, Counts(analysis));

            // A first lexicon that fails to load is tried again, not kept empty for later runs.
            string noLexicon = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(noLexicon, "lex"));
            File.Copy(Path.Combine(DataTests.Data, "lex", "shorthand.txt"), Path.Combine(noLexicon, "lex", "shorthand.txt"));
            // Clears NLPlib's static lexicon so that the next load reads from the folder below,
            // which has only shorthand.txt. The load therefore fails on the lexicon itself.
            typeof(NLPlib).GetField("lexHash", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            Assert.Equal("Error", new AnalysisMain(noLexicon).Analyse("Star Road", 100));
            Directory.Delete(noLexicon, true);
            analysis = new AnalysisMain(DataTests.Data);
            // Loading the shipped folder again gives the full counts, which shows that the failed
            // load was not kept.
            Assert.Equal("Done", analysis.Analyse("Star Road", 100));
            Assert.Equal(new int[] { 4, 1, 2, 1, 1, 1 }, Counts(analysis));
        }
    }
}
