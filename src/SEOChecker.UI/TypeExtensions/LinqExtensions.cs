/*
 * Sorts sequences and queries by a property named at runtime. The name is matched to a public
 * property of T, a lambda selecting it is built as an expression tree, and Enumerable or Queryable
 * OrderBy or OrderByDescending is closed over T and the property type and invoked by reflection.
 * Sequences get a compiled delegate; queries get the expression itself so a query provider can
 * translate it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using SEOChecker.UI.Exceptions;

namespace SEOChecker.UI.TypeExtensions
{

    /// <summary>
    /// Handige LINQ extension methods
    /// </summary>
    public static class LinqExtensions
    {
        /// <summary>
        /// Retourneert de PropertyInfo van een type
        /// </summary>
        private static PropertyInfo GetPropertyInfo(Type type, string name)
        {
            // Matching ignores case, so "pagename" finds PageName; if two properties differ only
            // in case, the first one returned wins. No match throws SortColumnNotFoundException.
            var info = type.GetProperties().FirstOrDefault(p => p.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase));

            if (info == null)
            {
                throw new SortColumnNotFoundException(name, type);
            }

            return info;
        }

        /// <summary>
        /// Retourneert de order expressie obv de PropertyInfo en type
        /// </summary>
        private static LambdaExpression GetOrderExpression(Type type, PropertyInfo pi)
        {
            var paramExp = Expression.Parameter(type);
            // Builds x => x.Prop with the property's own type as result type, which becomes the
            // key type for the sort.
            return Expression.Lambda(Expression.PropertyOrField(paramExp, pi.Name), paramExp);
        }

        #region Order by reflection
        /// <summary>
        /// Sorteer op tekst met Reflection o.b.v. een IEnumerable
        /// </summary>
        public static IEnumerable<T> OrderBy<T>(this IEnumerable<T> query, string name)
        {
            var pi = GetPropertyInfo(typeof(T), name);
            var expr = GetOrderExpression(typeof(T), pi);

            // Picks the two-parameter overload, skipping the one that takes a comparer; the
            // generic arguments must match T and the key type of the lambda or Invoke fails.
            return typeof(Enumerable).GetMethods().FirstOrDefault(m => m.Name == "OrderBy" && m.GetParameters().Length == 2)
                .MakeGenericMethod(typeof(T), pi.PropertyType)
                .Invoke(null, new object[] { query, expr.Compile() }) as IEnumerable<T>;
        }

        /// <summary>
        /// Sorteer op tekst met Reflection o.b.v. een IQueryble
        /// </summary>
        public static IQueryable<T> OrderBy<T>(this IQueryable<T> query, string name)
        {
            var pi = GetPropertyInfo(typeof(T), name);
            var expr = GetOrderExpression(typeof(T), pi);

            // The uncompiled expression is passed because Queryable.OrderBy takes an expression
            // tree, not a delegate.
            return typeof(Queryable).GetMethods().FirstOrDefault(m => m.Name == "OrderBy" && m.GetParameters().Length == 2)
                .MakeGenericMethod(typeof(T), pi.PropertyType)
                .Invoke(null, new object[] { query, expr }) as IQueryable<T>;
        }
        #endregion
        #region Order by descending reflection
        /// <summary>
        /// Sorteer aflopend op tekst met Reflection o.b.v. een IEnumerable
        /// </summary>
        public static IEnumerable<T> OrderByDescending<T>(this IEnumerable<T> query, string name)
        {
            var pi = GetPropertyInfo(typeof(T), name);
            var expr = GetOrderExpression(typeof(T), pi);

            // Same lookup as OrderBy; ties keep their input order because Enumerable sorting is
            // stable.
            return typeof(Enumerable).GetMethods().FirstOrDefault(m => m.Name == "OrderByDescending" && m.GetParameters().Length == 2)
                .MakeGenericMethod(typeof(T), pi.PropertyType)
                .Invoke(null, new object[] { query, expr.Compile() }) as IEnumerable<T>;
        }

        /// <summary>
        /// Sorteer aflopend op tekst met Reflection o.b.v. een IQueryble
        /// </summary>
        public static IQueryable<T> OrderByDescending<T>(this IQueryable<T> query, string name)
        {
            var pi = GetPropertyInfo(typeof(T), name);
            var expr = GetOrderExpression(typeof(T), pi);

            return typeof(Queryable).GetMethods().FirstOrDefault(m => m.Name == "OrderByDescending" && m.GetParameters().Length == 2)
                .MakeGenericMethod(typeof(T), pi.PropertyType)
                .Invoke(null, new object[] { query, expr }) as IQueryable<T>;
        }
        #endregion
    }
}
