/*
 * Turns robots.txt text into a RobotsTxt object, reading it line by line. Parse keeps the current
 * user-agent name across lines and passes it by reference, so each Allow or Disallow line is filed
 * under the most recent User-agent line above it. ParseLine runs every element parser on each
 * line; each one acts only when the line starts with its prefix, and comment stripping runs first
 * so the later parsers see only the text before '#'.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using SEOChecker.Core.Parsers.Robots.Model;

namespace SEOChecker.Core.Parsers.Robots
{
    public class RobotsTxtParser
    {
        private static readonly object _lock = new object();

        public static RobotsTxt Parse(string robotsTxtContent)
        {
            var robotsTxt = new RobotsTxt();
            var userAgent = string.Empty;
            var lineNumber = 0;
            using (var reader = new StringReader(robotsTxtContent))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // Numbering starts at 1 and counts blank lines too, so error numbers match the
                    // source text.
                    lineNumber++;
                    ParseLine(robotsTxt, ref userAgent, ref line, lineNumber);
                }
            }
            return robotsTxt;
        }

        private static void ParseLine(RobotsTxt robotsTxt, ref string userAgent, ref string line, int lineNumber)
        {
            if (string.IsNullOrWhiteSpace(line))
                return;

            // A line is rejected whole, with nothing parsed from it, unless it starts with a known
            // prefix.
            if (!IsValid(line))
            {
                robotsTxt.Errors.Add(new RobotsError(lineNumber, line));
                return;
            }

            ParseComment(robotsTxt, userAgent, ref line);
            ParseUserAgent(robotsTxt, ref userAgent, line);
            ParseSitemap(robotsTxt, line);
            ParseAllowed(robotsTxt, userAgent, line);
            ParseDisAllowed(robotsTxt, userAgent, line);
        }

        private static bool IsValid(string line)
        {
            var validElements = new List<string> { "#", "User-agent:", "Sitemap:", "Allow:", "Disallow:" };
            // Matching ignores case but not leading whitespace, so an indented rule line is
            // reported as an error.
            return validElements.Any(validElement => line.StartsWith(validElement, StringComparison.CurrentCultureIgnoreCase));
        }

        private static void ParseComment(RobotsTxt robotsTxt, string userAgent, ref string line)
        {
            // Only the text between the first and second '#' is kept as the comment; a line that
            // starts with '#' leaves an empty line that no later parser matches.
            var parts = line.Split('#');
            if (parts.Length <= 1)
                return;

            line = parts[0];
            var comment = parts[1];
            // Comments before the first User-agent line belong to the file; later ones go to the
            // current agent.
            if (string.IsNullOrWhiteSpace(userAgent))
            {
                robotsTxt.Comments.Add(comment);
                return;
            }
            GetUserAgent(robotsTxt, userAgent).Comments.Add(comment);
        }

        private static void ParseUserAgent(RobotsTxt robotsTxt, ref string userAgent, string line)
        {
            if (line.StartsWith("User-agent:", StringComparison.CurrentCultureIgnoreCase))
            {
                // Registers the agent even when no rules follow, so a group with only a name still
                // appears.
                userAgent = Regex.Replace(line, "User-agent:", string.Empty, RegexOptions.IgnoreCase).Trim();
                GetUserAgent(robotsTxt, userAgent);
            }
        }

        private static void ParseSitemap(RobotsTxt robotsTxt, string line)
        {
            if (line.StartsWith("Sitemap:", StringComparison.CurrentCultureIgnoreCase))
            {
                var sitemap = Regex.Replace(line, "Sitemap:", string.Empty, RegexOptions.IgnoreCase).Trim();
                robotsTxt.XmlSitemap.Add(sitemap);
            }
        }

        private static void ParseAllowed(RobotsTxt robotsTxt, string userAgent, string line)
        {
            if (line.StartsWith("Allow:", StringComparison.CurrentCultureIgnoreCase))
            {
                // Before any User-agent line the current name is still string.Empty, and the rule
                // is filed under an agent with that name.
                var agent = GetUserAgent(robotsTxt, userAgent);
                var path = Regex.Replace(line, "Allow:", string.Empty, RegexOptions.IgnoreCase).Trim();
                agent.Allow.Add(path);
            }
        }

        private static void ParseDisAllowed(RobotsTxt robotsTxt, string userAgent, string line)
        {
            if (line.StartsWith("Disallow:", StringComparison.CurrentCultureIgnoreCase))
            {
                var agent = GetUserAgent(robotsTxt, userAgent);
                // The pattern "DisAllow:" differs in case from the prefix check, but IgnoreCase
                // makes it match.
                var path = Regex.Replace(line, "DisAllow:", string.Empty, RegexOptions.IgnoreCase).Trim();
                agent.Disallow.Add(path);
            }
        }

        private static UserAgent GetUserAgent(RobotsTxt robotsTxt, string userAgent)
        {
            // Names are compared exactly, so "Googlebot" and "googlebot" become two separate
            // agents.
            var agent = robotsTxt.UserAgents.SingleOrDefault(a => a.Name.Equals(userAgent));
            if (agent == null)
            {
                lock (_lock)
                {
                    agent = new UserAgent { Name = userAgent };
                    robotsTxt.UserAgents.Add(agent);
                }
            }
            return agent;
        }
    }
}
