/*
 * Carries an hour and a minute as JSON integers, with no range checks on either.
 */
using Newtonsoft.Json;

namespace SEOChecker.Model.Fields
{
    public class TimeSelectorModel
    {
        [JsonProperty("hour")]
        public int Hour { get; set; }
        [JsonProperty("minute")]
        public int Minute { get; set; }
    }
}
