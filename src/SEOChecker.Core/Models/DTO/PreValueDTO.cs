/*
 * Holds a single alias value and carries no table mapping attributes.
 */
namespace SEOChecker.Core.Models.DTO
{
    public class PreValueDTO
    {
        public string Alias { get; set; }
    }
}
