/*
 * Result types of the robots.txt parser: a file holds user-agent groups, file-level comments,
 * sitemap URLs and parse errors, and each group holds its own comments plus allow and disallow
 * paths. The constructors create every collection, so a new object starts with empty lists rather
 * than null.
 */
using System.Collections.Generic;

namespace SEOChecker.Core.Parsers.Robots.Model
{
    public class RobotsError
    {
        public RobotsError(int lineNumber, string content)
        {
            LineNumber = lineNumber;
            Error = $"Parse error on line {lineNumber}:'{content}'.";
        }
        public int LineNumber { get; private set; }
        public string Error { get; private set; }
    }

    public class RobotsTxt
    {
        public RobotsTxt()
        {
            UserAgents = new List<UserAgent>();
            Comments = new List<string>();
            XmlSitemap = new List<string>();
            Errors = new List<RobotsError>();
        }
        public List<UserAgent> UserAgents { get; private set; }
        public List<string> Comments { get; private set; }
        public List<string> XmlSitemap { get; private set; }
        public List<RobotsError> Errors { get; private set; }
    }

    public class UserAgent
    {
        public UserAgent()
        {
            Comments = new List<string>();
            Allow = new List<string>();
            Disallow = new List<string>();
        }

        public string Name { get; set; }
        public List<string> Comments { get; private set; }
        public List<string> Allow { get; set; }
        public List<string> Disallow { get; set; }
    }
}
