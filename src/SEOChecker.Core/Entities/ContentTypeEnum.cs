/*
 * Content is 0, so HasFlag(ContentTypeEnum.Content) returns true for every value.
 */
using System;

namespace SEOChecker.Core.Entities
{
    [Flags]
    public enum ContentTypeEnum
    {
        Content = 0,
        Media = 1,
        Other = 2,
    }
}
