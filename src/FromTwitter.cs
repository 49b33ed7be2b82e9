/*
 * Runs a keyword search against an Atom search feed over HTTP and returns the matching entries as
 * Tweet objects carrying the entry title and the search keyword. GetTweets builds the quoted
 * query, requests pages of 100 in turn, calls GetTweetsPerPage for each and concatenates the
 * results. GetTweetsPerPage reads the response as a forward-only XML stream, remembers the name of
 * the last element opened and interprets each text node by that name. A Tweet is added when a uri
 * text node is read while the last language text seen was "en".
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Net;

namespace TwitterAnalysis
{
    #region From Twitter
    public class FromTwitter
    {
        public List<Tweet> GetTweets(string keyword, int total)
        {
            List<Tweet> result = new List<Tweet>();

            // The keyword is quoted, spaces become plus signs and "-filter:links" is appended, so
            // "star wars" becomes "\"star+wars\"+-filter:links"; other characters are not
            // URL-encoded.
            string encodedKeyword = "\"" + keyword.Replace(" ", "+") + "\"+-filter:links";

            // Integer division rounds down to whole pages: 250 gives 2 pages (at most 200 tweets),
            // and any total below 100 makes no request and returns an empty list.
            int totalPage = total / 100;
            for (int i = 1; i <= totalPage; i++)
            {
                string url = "http://search.twitter.com/search.atom?rpp=100&page=" + i + "&q=";
                url += encodedKeyword;

                List<Tweet> pageTweets = GetTweetsPerPage(url, keyword);
                result.AddRange(pageTweets);
            }
            return result;
        }

        /// <summary>
        /// Returns the English entries of one feed page; the keyword is only copied into each
        /// Tweet.
        /// </summary>
        private List<Tweet> GetTweetsPerPage(string url, string keyword)
        {
            List<Tweet> result = new List<Tweet>();

            //The url address where an atom feed is being pulled from
            HttpWebRequest Request = (HttpWebRequest)HttpWebRequest.Create(url);
            // GetResponse blocks until the server answers and throws WebException on an error
            // status, which ends GetTweets without returning the pages already read.
            HttpWebResponse response = (HttpWebResponse)Request.GetResponse();

            System.IO.Stream xmlStream = response.GetResponseStream();
            XmlTextReader xmlTextReader = new XmlTextReader(xmlStream);
            // DTD processing is ignored and the resolver cleared, so the reader does not fetch
            // external entities while parsing the feed.
            xmlTextReader.DtdProcessing = DtdProcessing.Ignore;
            xmlTextReader.XmlResolver = null;

            //Loop through reading each node from the stream until Read returns false
            string lastName = "";
            int total = 0;
            string title = "";
            string lang = "";
            // The first title text only sets this flag, so the feed's own title, which precedes
            // the entries, is not taken as a tweet; until then id texts are skipped too.
            bool flagBeginCatchTweet = false;
            DateTime start = DateTime.Now;

            while (xmlTextReader.Read())
            {
                XmlNodeType nType = xmlTextReader.NodeType;

                if (nType == XmlNodeType.Element)
                {
                    lastName = xmlTextReader.Name;
                }
                else if (nType == XmlNodeType.Text)
                {
                    // Inside this switch, continue moves to the next Read of the while loop, so
                    // each case finishes handling of its text node.
                    switch (lastName)
                    {
                        case "id":
                            if (!flagBeginCatchTweet)
                                continue;
                            string sid = xmlTextReader.Value;
                            Int64 id = Convert.ToInt64(sid.Split(':')[2]);
                            continue;
                        case "title":
                            if (flagBeginCatchTweet)
                            {
                                title = xmlTextReader.Value;
                                total++;
                            }
                            else
                            {
                                flagBeginCatchTweet = true;
                            }
                            continue;
                        case "published":
                            string time = xmlTextReader.Value;
                            continue;
                        case "twitter:lang":
                            // The language persists until another twitter:lang text replaces it,
                            // so an entry without one inherits the previous entry's language.
                            lang = xmlTextReader.Value;
                            continue;
                        case "twitter:source":
                            string source = xmlTextReader.Value;
                            continue;
                        // The Tweet is built when the uri text arrives, from the title and
                        // language read most recently before it, so element order within an entry
                        // decides which values are paired.
                        case "uri":
                            string uri = xmlTextReader.Value;
                            if (lang == "en")
                            {
                                Tweet tempTweet = new Tweet();
                                tempTweet.Title = title;
                                tempTweet.Keyword = keyword;
                                result.Add(tempTweet);
                            }
                            break;
                    }

                }
            }
            xmlTextReader.Close();
            response.Close();
            DateTime end = DateTime.Now;
            // Prints the seconds spent reading this page.
            Console.WriteLine((end - start).TotalSeconds);
            return result;
        }
    }

    #endregion
}
