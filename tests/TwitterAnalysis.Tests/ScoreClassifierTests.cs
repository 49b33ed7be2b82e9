using TwitterAnalysis;
using Xunit;

namespace TwitterAnalysis.Tests
{
    public class ScoreClassifierTests
    {
        [Theory]
        [InlineData("MMM POS-JJ-5 ", 6, 1)]
        [InlineData("MMM NEG-JJ-3 ", 6, 2)]
        // A lead of 1 to 4 either way with any neutral score is mixed; so is a tie.
        [InlineData("MMM POS-JJ-5 NEG-JJ-2 NEU-JJ-1 ", 6, 4)]
        [InlineData("MMM NEG-JJ-3 NEU-JJ-1 ", 6, 4)]
        [InlineData("MMM POS-JJ-3 NEG-JJ-3 ", 6, 4)]
        // No MMM sentence, or no word that scores (a positive of 1 does not).
        [InlineData("POS-JJ-5 ", 6, 3)]
        [InlineData("MMM POS-JJ-1 ", 6, 3)]
        // Only the MMM sentence and the f sentences after it count.
        [InlineData("NEG-JJ-5 | MMM POS-JJ-3 | NEG-JJ-2 | NEG-JJ-5 ", 1, 1)]
        [InlineData("NEG-JJ-5 | MMM POS-JJ-3 | NEG-JJ-2 | NEG-JJ-5 ", 2, 2)]
        public void ClassifyScoresTheTitleWindow(string feature, int f, int expected)
        {
            Assert.Equal(expected, new ScoreClassifier().Classify(feature, f));
        }

        [Fact]
        public void SVMLinesHoldThreeFeaturesPerSentenceFromTheTitle()
        {
            ScoreClassifier classifier = new ScoreClassifier();
            string feature = "NEG-JJ-5 | MMM POS-JJ-3 NEU-JJ-1 | NEG-JJ-2 ";
            Assert.Equal("1 1:3 2:1 3:0 4:0 5:0 6:2 7:0 8:0 9:0", classifier.GetSVMScoreString(feature, 1, 2));
            Assert.Equal("1 1:1 2:1 3:0 4:0 5:0 6:1 7:0 8:0 9:0", classifier.GetSVMString(feature, 1, 2));
            Assert.Equal("2 1:0 2:0 3:0 4:0 5:0 6:0", classifier.GetSVMScoreString("POS-JJ-3 ", 2, 1));
        }
    }
}
