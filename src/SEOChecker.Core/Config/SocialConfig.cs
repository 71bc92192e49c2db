/*
 * Twitter and Facebook switches, plus the Twitter account and the Facebook app id.
 */
namespace SEOChecker.Core.Config
{
    public class SocialConfig
    {
        public bool TwitterEnabled { get; set; }

        public bool FaceBookEnabled { get; set; }

        public string TwitterAccount { get; set; }

        public string FBAppId { get; set; }
    }
}
