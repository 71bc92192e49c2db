/*
 * Holds a complete settings file for the add-on as one XML string, so a test can write it and have
 * the add-on read exactly these values.
 */
namespace SEOChecker.Tests.Support
{
    /// <summary>Settings files the rule tests write.</summary>
    public static class Settings
    {
        public const string Full = @"<?xml version=""1.0""?>
<SEOChecker version=""2"">
  <trigger triggerOnPublish=""true"" />
  <xmlSiteMap enabled=""True"" excludeUmbracoNaviHide=""True"" />
  <robotsTxt enabled=""True"" />
  <urlRewrite enableUrlRewriting=""True"" forcewwwUrls=""False"" useTrailingSlashProperty=""True"" />
  <redirectConfig enabled=""True"" storeDomain=""False"" storeQueryString=""True"" forwardQuerystring=""False"" redirectWhenNodeExists=""False"" urlHistoryTracking=""True"" />
  <documentTypeConfiguration>
    <documentType>
      <documentTypeAlias>page</documentTypeAlias>
      <documentTitleProperties><documentTitleProperty>title</documentTitleProperty><documentTitleProperty>@nodeName</documentTitleProperty></documentTitleProperties>
      <documentDescriptionProperties />
      <defaultSocialImageProperties />
      <twittercardType>summary</twittercardType>
      <openGraphTitleTemplate>[#@seotitle]</openGraphTitleTemplate>
      <twittercardTitleTemplate>[#@seotitle]</twittercardTitleTemplate>
      <documentTitleTemplate>[#@seotitle] | Example</documentTitleTemplate>
      <robotsTxtIndexOption>index</robotsTxtIndexOption>
      <robotsTxtFollowOption>follow</robotsTxtFollowOption>
      <xmlSitemapDisabled>False</xmlSitemapDisabled>
      <xmlSitemapPrio>0.8</xmlSitemapPrio>
      <xmlSitemapChangeFrequency>weekly</xmlSitemapChangeFrequency>
    </documentType>
  </documentTypeConfiguration>
  <permissions><role name=""editor"" allowed=""validation,issues"" /></permissions>
  <emailConfiguration />
  <rootNodeSettings>
    <rootNode>
      <nodeId>1050</nodeId>
      <canonicalDomain>www.example.com</canonicalDomain>
      <robotsTxt><![CDATA[User-agent: *
Disallow: /private/]]></robotsTxt>
      <languages><language isoCode=""en-US"" nodeId=""1090"" /></languages>
    </rootNode>
  </rootNodeSettings>
  <validationConfig validateAltAttributesOnTemplate=""True"" metaDescriptionMaxLength=""150"" />
  <socialConfig><enableFacebook>True</enableFacebook><faceBookAppId>123</faceBookAppId><enableTwitter>False</enableTwitter><twitterAccount /></socialConfig>
</SEOChecker>";
    }
}
