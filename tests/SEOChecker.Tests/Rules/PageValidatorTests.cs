/*
 * Runs single page validators against small HTML snippets, using a fake document and context, and
 * asserts on the errors each one adds to a ValidationResult. The Facebook setting is the only test
 * state kept outside the class: tests write the site config file, and the constructor writes the
 * full settings back before each test.
 */
using HtmlAgilityPack;
using SEOChecker.Extensions.Validation;
using SEOChecker.Extensions.Validation.PageValidation;
using SEOChecker.Tests.Support;
using SEOChecker.Validators.ContentValidators.Keywords;
using SEOChecker.Validators.ContentValidators.Meta;
using SEOChecker.Validators.ContentValidators.Social;
using SEOChecker.Validators.TemplateValidators.Meta;
using Xunit;

namespace SEOChecker.Tests.Rules
{
    public class PageValidatorTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the full config is written again before
        /// every test, and the Facebook switch-off in the last test does not carry over to the
        /// others.
        /// </summary>
        public PageValidatorTests()
        {
            TestSite.WriteConfig(Settings.Full);
        }

        /// <summary>
        /// Loads the HTML, then runs the validator with an empty FakeDocument; editMode sets the
        /// context's EditMode, which changes the severity some validators report.
        /// </summary>
        private static ValidationResult Validate(IPageValidator validator, string html, bool editMode = false)
        {
            var document = new HtmlDocument();
            document.LoadHtml(html);
            var result = new ValidationResult(1100);
            validator.Parse(result, new FakeDocument(), document, new FakeContext { EditMode = editMode });
            return result;
        }

        [Fact]
        public void TemplateWithoutTitleInHeadIsReportedAsContentIssueWithItsSeverity()
        {
            // The title here is inside body, not head, so the head still counts as having no
            // title.
            var inEditor = Validate(new MissingTitleTagValidator(), "<html><head></head><body><title>x</title></body></html>", true);
            var inQueue = Validate(new MissingTitleTagValidator(), "<html><head></head><body></body></html>");

            var error = Assert.Single(inEditor.ValidationErrors);
            Assert.Equal("MissingPageTitleTag", error.ErrorCode);
            Assert.Equal(ValidationType.Content, error.ValidationType);
            Assert.Equal(ValidationErrorType.Error, error.ErrorType);
            // The same missing title checked outside edit mode is expected as a Warning, not an
            // Error.
            Assert.Equal(ValidationErrorType.Warning, Assert.Single(inQueue.ValidationErrors).ErrorType);
            Assert.Empty(Validate(new MissingTitleTagValidator(), "<html><head><title>About</title></head></html>").ValidationErrors);
        }

        [Fact]
        public void EmptyDescriptionPointsAtThePropertyThatHoldsIt()
        {
            var validator = new EmptyDescriptionTagValidator();
            var document = new FakeDocument();
            // The property with alias metaDescription is what the reported error must point back
            // to.
            document.Properties.Add(new Extensions.Umbraco.Document.DocumentProperty("1", "Umbraco.TextBox", "metaDescription", "EmptyDescriptionTag", null, null));
            var html = new HtmlDocument();
            html.LoadHtml("<html><head><meta name='description' content='' /></head></html>");
            var result = new ValidationResult(1100);

            validator.Parse(result, document, html, new FakeContext());

            Assert.Equal("metaDescription", Assert.Single(result.ValidationErrors).Property.Alias);
            Assert.Empty(Validate(validator, "<html><head><meta name='description' content='About us' /></head></html>").ValidationErrors);
        }

        [Fact]
        public void FocusKeywordIsLookedForInTheTitleAsPlainText()
        {
            // Builds a page whose head holds only the given title and runs the keyword check in
            // edit mode.
            ValidationResult Title(string keyword, string title)
            {
                var html = new HtmlDocument();
                html.LoadHtml($"<html><head><title>{title}</title></head></html>");
                var result = new ValidationResult(1100);
                new SEOTitleFocusKeywordValidator().Parse(result, new FakeDocument { FocusKeyword = keyword }, html, new FakeContext { EditMode = true });
                return result;
            }

            Assert.Empty(Title("v1.5", "Release v1.5 notes").ValidationErrors);
            // If the dot in "v1.5" matched any character, "v105" would count as a match; one error
            // shows the keyword is compared as literal text.
            Assert.Single(Title("v1.5", "Release v105 notes").ValidationErrors);
            // An unbalanced bracket is reported as a plain missing keyword rather than failing the
            // check.
            Assert.Single(Title("notes)", "Release notes").ValidationErrors);
        }

        [Fact]
        public void EmptyOpenGraphTitleIsReportedOnlyWithFacebookEnabled()
        {
            const string html = "<html><head><meta property='og:title' content='' /></head></html>";
            Assert.Single(Validate(new EmptyOGTitleValidator(), html).ValidationErrors);

            // The Replace only changes anything if Settings.Full holds this exact text; otherwise
            // Facebook stays on and the next assertion fails.
            TestSite.WriteConfig(Settings.Full.Replace("<enableFacebook>True</enableFacebook>", "<enableFacebook>False</enableFacebook>"));

            Assert.Empty(Validate(new EmptyOGTitleValidator(), html).ValidationErrors);
        }
    }
}
