/*
 * Sends four properties of node 1051 through their data editors' value editors, as the back office
 * would. ToEditor builds the model, the test changes one field, and FromEditor turns the model
 * back into the stored string. Each test then parses that string with the matching values class.
 * It checks the changed field and one field that was not touched, which must come through from the
 * stored value.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SEOChecker.Core.DataTypeValues;
using SEOChecker.Tests.Support;
using Umbraco.Core.Models;
using Umbraco.Core.Models.Editors;
using Umbraco.Web.Composing;
using Xunit;

namespace SEOChecker.Tests.Host
{
    /// <summary>
    /// The host's part for each property editor: the value editor gives the back office its model
    /// (ToEditor), and turns what the back office posts back into the stored value (FromEditor).
    /// </summary>
    [Collection("Host")]
    public class PropertyEditorTests
    {
        private readonly HostFixture _host;

        public PropertyEditorTests(HostFixture host)
        {
            _host = host;
        }

        /// <summary>Loads the property into the editor, changes it as the editor would and stores what comes back.</summary>
        private string RoundTrip(string propertyAlias, Action<JObject> edit)
        {
            // Assigned inside the request callback and returned once InRequest has run it.
            string stored = null;
            // Runs under a back office URL, so the value editors work inside a request context.
            TestSite.InRequest("http://localhost/umbraco/backoffice/", () =>
            {
                var content = Current.Services.ContentService.GetById(1051);
                var property = content.Properties[propertyAlias];
                var dataType = Current.Services.DataTypeService.GetDataType(property.PropertyType.DataTypeId);
                // Finds the editor whose alias matches the property's data type; Single throws
                // unless exactly one editor matches.
                var valueEditor = Current.DataEditors.Single(e => e.Alias == dataType.EditorAlias).GetValueEditor(dataType.Configuration);

                // Serialising and parsing turns whatever ToEditor returns into a JObject, so the
                // edit can change fields by name the way posted JSON would.
                var model = JObject.Parse(JsonConvert.SerializeObject(valueEditor.ToEditor(property, Current.Services.DataTypeService)));
                edit(model);
                // FromEditor receives the edited model and the currently stored value, and its
                // result is read as the stored string.
                stored = (string)valueEditor.FromEditor(new ContentPropertyData(model), property.GetValue());
            });
            return stored;
        }

        [Fact]
        public void SeoCheckerValueRoundTrips()
        {
            var stored = new SEOCheckerValues(RoundTrip("seo", m => m["seoTitle"] = "New title"));

            Assert.Equal("New title", stored.SEOTitle);
            // The focus keyword was not edited, so "about" has to come through from the stored
            // value.
            Assert.Equal("about", stored.FocusKeyword);
        }

        [Fact]
        public void SocialValueRoundTrips()
        {
            var stored = new SEOCheckerSocialValues(RoundTrip("social", m => m["ogTitle"] = "New OG title"));

            Assert.Equal("New OG title", stored.OGTitle);
            // Social image 1061 was not edited and has to be kept.
            Assert.Equal(1061, stored.SocialImage.Id);
        }

        [Fact]
        public void MetaRobotsValueRoundTrips()
        {
            // Robots fields are objects whose chosen option sits in selectedValue; only index is
            // changed here.
            var stored = new SEOCheckerMetaRobotValues(RoundTrip("robots", m => m["index"]["selectedValue"] = "index"));

            Assert.Equal("index", stored.Index);
            Assert.Equal("follow", stored.Follow);
        }

        [Fact]
        public void XmlSitemapValueRoundTrips()
        {
            var stored = new SEOCheckerXMLSitemapValues(RoundTrip("sitemap", m => m["changeFrequency"]["selectedValue"] = "yearly"));

            // The priority was not edited, so 0.9 comes from the stored value while the change
            // frequency is the edited one.
            Assert.Equal("0.9", stored.XmlSitemapPrio);
            Assert.Equal("yearly", stored.XmlSitemapChangeFrequency);
        }
    }
}
