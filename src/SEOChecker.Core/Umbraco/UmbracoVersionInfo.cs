/*
 * Holds an Umbraco version as integer Major, Minor and Revision, parsed from a dotted string or by
 * default from the umbracoConfigurationStatus app setting. Current builds the default instance
 * once and caches it. The comparison methods turn both sides into "Major.Minor.Revision" through
 * ToString and compare them as System.Version values, so a version with missing parts is compared
 * as if those parts were 0.
 */
using System;
using SEOChecker.Core.Extensions;
using System.Configuration;
using Umbraco.Core;

namespace SEOChecker.Core.Umbraco
{
    public class UmbracoVersionInfo
    {
        /// <summary>
        /// Cache behind Current, filled on first access.
        /// </summary>
        private static UmbracoVersionInfo _umbracoVersionInfo;
        public int Major { get; private set; }
        public int Minor { get; private set; }
        public int Revision { get; private set; }

        public static UmbracoVersionInfo Current
        {
            get
            {
                if (_umbracoVersionInfo == null)
                {
                    _umbracoVersionInfo = new UmbracoVersionInfo();
                }

                return _umbracoVersionInfo;
            }
        }

        /// <summary>
        /// The default constructor reads the installed version from the umbracoConfigurationStatus
        /// app setting.
        /// </summary>
        public UmbracoVersionInfo(): this(ConfigurationManager.AppSettings["umbracoConfigurationStatus"]) { }

        public UmbracoVersionInfo(string version)
        {
            ParseVersion(version);
        }

        private void ParseVersion(string version)
        {
            // A null or empty string leaves the version at 0.0.0, which IsSpecified reports as not
            // set.
            if (string.IsNullOrEmpty(version)) return;
            var elements = version.Split('.');
            if (elements.Length > 0) Major = elements[0].ToInt();
            // Minor and Revision accept "*" as a wildcard, but Major does not. For example, "8.*"
            // parses to 8.99999.0, which compares as greater than any real 8.x minor release.
            if (elements.Length > 1) Minor = ParseWildCard(elements[1]).ToInt();
            if (elements.Length > 2) Revision = ParseWildCard(elements[2]).ToInt();
        }

        private string ParseWildCard(string el)
        {
            if (!string.IsNullOrEmpty(el) && el.Equals("*")) return "99999";
            return el;
        }

        public bool IsGreaterOrEqual(UmbracoVersionInfo version)
        {
            // ToString always yields three parts, so System.Version can parse both sides.
            var aVersion = new Version(ToString());
            var bVersion = new Version(version.ToString());

            return aVersion.CompareTo(bVersion) >= 0;
        }

        public bool IsSmallerOrEqual(UmbracoVersionInfo version)
        {
            var aVersion = new Version(ToString());
            var bVersion = new Version(version.ToString());

            return aVersion.CompareTo(bVersion) <= 0;
        }

        public bool IsGreater(UmbracoVersionInfo version)
        {
            var aVersion = new Version(ToString());
            var bVersion = new Version(version.ToString());

            return aVersion.CompareTo(bVersion) > 0;
        }

        public bool IsSpecified()
        {
            return Major != 0 || Minor != 0 || Revision != 0;
        }

        public override string ToString()
        {
            return string.Format("{0}.{1}.{2}", Major, Minor, Revision);
        }
    }
}
