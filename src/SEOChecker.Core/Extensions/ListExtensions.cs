/*
 * Builds string lists that skip blank entries, renders HTML bullet lists, fills integer ranges,
 * adds items without duplicates and joins items into comma-separated text.
 */
using System.Collections.Generic;
using System.Text;

namespace SEOChecker.Core.Extensions
{
    public static class ListExtensions
    {
        /// <summary>
        /// Whitespace-only strings are skipped as well as null and empty ones.
        /// </summary>
        public static void AddWhenNotNullOrEmpty(this List<string> lst, string value)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                lst.Add(value);
            }
        }

        /// <summary>
        /// An empty list gives an empty string, not an empty ul element.
        /// </summary>
        public static string ToBulletList(this List<string> lst)
        {
            var sb = new StringBuilder();
            if (lst.Count > 0)
            {
                sb.Append("<ul>");
                foreach (string item in lst)
                {
                    sb.AppendFormat("<li>{0}</li>", item);
                }
                sb.Append("</ul>");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Both ends are inclusive: (3, 5) adds 3, 4 and 5. When start is greater than end, nothing
        /// is added.
        /// </summary>
        public static void RenderNumberRange(this List<int> lst, int start, int end)
        {
            for (int x = start; x <= end; x++)
            {
                lst.Add(x);
            }
        }

        /// <summary>
        /// Uses default equality through a linear Contains scan.
        /// </summary>
        public static void AddUniqueItem<T>(this List<T> lst, T item)
        {
            if (!lst.Contains(item))
            {
                lst.Add(item);
            }
        }

        /// <summary>
        /// The delimiter goes only between items, so [1, 2, 3] gives "1,2,3" with no trailing
        /// comma.
        /// </summary>
        public static string ToCsv(this IEnumerable<int> items)
        {
            StringBuilder csvItems = new StringBuilder();
            foreach (var item in items)
            {
                csvItems.AddCommaSeperatedString(item.AsString());
            }
            return csvItems.ToString();
        }

        public static string ToCsv(this IEnumerable<string> items)
        {
            StringBuilder csvItems = new StringBuilder();

            // A null sequence gives an empty string rather than throwing.
            if (items == null)
                return "";

            foreach (var item in items)
            {
                csvItems.AddCommaSeperatedString(item);
            }
            return csvItems.ToString();
        }
    }
}
