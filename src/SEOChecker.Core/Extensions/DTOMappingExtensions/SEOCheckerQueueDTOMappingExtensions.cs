using SEOChecker.Core.Repository.Queue;
using SEOChecker.Core.Models.DTO;

namespace SEOChecker.Core.Extensions.DTOMappingExtensions
{
    /// <summary>
    /// Helper class to map SEOChecker specific Entities and DTO's to eachother
    /// </summary>
    internal static class SEOCheckerQueueDTOMappingExtensions
    {
        #region SEOCheckerQueueDTOView

        /// <summary>
        /// Copies the queued document's id, name, path and queue time into a queued item.
        /// </summary>
        public static AnalyserQueuedItem ToAnalyserQueuedItem(this SEOCheckerQueueDTOView dto)
        {
            return new AnalyserQueuedItem(dto.DocumentID, dto.Name, dto.Path, dto.QueuedDateTime);
        }
        #endregion SEOCheckerQueueDTOView
    }
}
