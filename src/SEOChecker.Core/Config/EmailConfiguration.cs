/*
 * A plain settings holder for one email: its alias, sender name and address, subject and template.
 */
namespace SEOChecker.Core.Config
{
    public class EmailConfiguration
    {
        public string Alias { get; set; }
        public string FromName { get; set; }
        public string FromAddress { get; set; }
        public string Subject { get; set; }
        public string Template { get; set; }
    }
}
