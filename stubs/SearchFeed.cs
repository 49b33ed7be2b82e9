// Stand-in for the retired Twitter search Atom feed (search.twitter.com/search.atom) that
// FromTwitter reads. It serves the posts of a file (one post a line: language, a tab, the text),
// searching them for real. Usage: mono SearchFeed.exe PORT POSTS_FILE; callers reach it at
// 127.0.0.1:PORT as their HTTP proxy.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security;
using System.Text;

namespace SearchFeed
{
    public class Program
    {
        public static void Main(string[] args)
        {
            List<string[]> posts = new List<string[]>();
            foreach (string line in File.ReadAllLines(args[1]))
            {
                if (line.IndexOf('\t') > 0)
                    posts.Add(line.Split(new char[] { '\t' }, 2));
            }
            HttpListener listener = new HttpListener();
            // A proxied request carries Host search.twitter.com, so every host name is taken.
            listener.Prefixes.Add("http://*:" + args[0] + "/");
            listener.Start();
            Console.WriteLine("Listening on " + args[0]);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                byte[] body = Encoding.UTF8.GetBytes(Search(posts, context.Request.QueryString));
                context.Response.ContentType = "application/atom+xml; charset=utf-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        // q holds the title as a quoted phrase, matched case-insensitively; "-filter:links" leaves
        // out posts with a link. rpp and page pick the slice of hits.
        static string Search(List<string[]> posts, System.Collections.Specialized.NameValueCollection query)
        {
            string q = query["q"] ?? "";
            int open = q.IndexOf('"'), close = q.IndexOf('"', open + 1);
            string phrase = open >= 0 && close > open ? q.Substring(open + 1, close - open - 1) : q;
            bool noLinks = q.Contains("-filter:links");
            int rpp = Convert.ToInt32(query["rpp"]);
            int skip = (Convert.ToInt32(query["page"]) - 1) * rpp;

            StringBuilder feed = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n");
            feed.Append("<feed xmlns=\"http://www.w3.org/2005/Atom\" xmlns:twitter=\"http://api.twitter.com/\">\n");
            feed.Append("<id>tag:search.twitter.com,2005:search/" + SecurityElement.Escape(q) + "</id>\n");
            feed.Append("<title>" + SecurityElement.Escape(q) + " - Twitter Search</title>\n");
            for (int i = 0; i < posts.Count && rpp > 0; i++)
            {
                string text = posts[i][1];
                if (text.IndexOf(phrase, StringComparison.OrdinalIgnoreCase) < 0
                    || (noLinks && (text.Contains("http://") || text.Contains("https://"))))
                    continue;
                if (skip-- > 0)
                    continue;
                rpp--;
                string user = "user" + (i + 1);
                feed.Append("<entry>\n<id>tag:search.twitter.com,2005:" + (i + 1) + "</id>\n");
                feed.Append("<published>" + DateTime.UtcNow.AddMinutes(-i).ToString("yyyy-MM-ddTHH:mm:ssZ") + "</published>\n");
                feed.Append("<title>" + SecurityElement.Escape(text) + "</title>\n");
                feed.Append("<twitter:source>stand-in</twitter:source>\n");
                feed.Append("<twitter:lang>" + SecurityElement.Escape(posts[i][0]) + "</twitter:lang>\n");
                feed.Append("<author><name>" + user + "</name><uri>http://twitter.com/" + user + "</uri></author>\n</entry>\n");
            }
            return feed.Append("</feed>\n").ToString();
        }
    }
}
