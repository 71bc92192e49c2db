/*
 * Finds classes assignable to a given type in one of two ways: it scans the assembly files in
 * ~/bin through TypeResolver, or it scans the assemblies already loaded in the current AppDomain.
 * Both paths filter results through the same predicate: the type must be assignable, must be a
 * class, must be non-abstract when only concrete classes are wanted, and must not carry
 * HideFromTypeFinderAttribute. It also caches public property lists per type for reflection
 * callers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Umbraco.Core;
using Umbraco.Core.IO;

namespace SEOChecker.Core.Helpers
{
    /// <summary>
    /// A utility class for finding type information with in Umbraco.
    /// </summary>
    public static class TypeFinder
    {
        public static List<Type> FindClassesOfType<T>()
        {
            // Defaults: scan ~/bin through a separate app domain and return only concrete classes.
            return FindClassesOfType<T>(true);
        }

        public static List<Type> FindClassesOfType<T>(bool useSeperateAppDomain)
        {
            return FindClassesOfType<T>(useSeperateAppDomain, true);
        }
        public static List<Type> FindClassesOfType<T>(bool useSeperateAppDomain, bool onlyConcreteClasses)
        {
            if (useSeperateAppDomain)
            {
                // TypeResolver returns assembly-qualified names rather than Type objects; each
                // name is turned back into a Type in this domain with Type.GetType.
                var files = TypeResolver.GetAssignablesFromType<T>(IOHelper.MapPath("~/bin", false), "*.dll");

                var list = new List<Type>();

                foreach (var fileName in files)
                {
                    if (!list.Any(x => x.GetType().FullName.Equals(Type.GetType(fileName).FullName)))
                    {
                        list.Add(Type.GetType(fileName));
                    }
                }
                // TypeResolver's scan already excludes interfaces; this predicate adds the class,
                // abstract and hidden-attribute checks.
                return list.FindAll(CreatePredicate(typeof(T), onlyConcreteClasses));
            }
            return FindClassesOfType(typeof(T), onlyConcreteClasses);
        }

        private static List<Type> FindClassesOfType(Type assignTypeFrom, bool onlyConcreteClasses)
        {
            var collection = new List<Type>();
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                // Assemblies loaded from the global assembly cache are skipped, so their types are
                // never returned.
                if (a.GlobalAssemblyCache) continue;

                Type[] types;
                try
                {
                    types = a.GetExportedTypes();
                }
                catch
                {
                    // An assembly whose exported types cannot be read is skipped instead of
                    // failing the whole scan.
                    continue;
                }

                var allTypes = new List<Type>();
                allTypes.AddRange(types);
                var filteredTypes = allTypes.FindAll(CreatePredicate(assignTypeFrom, onlyConcreteClasses));

                var filteredTypesArray = new Type[filteredTypes.Count];
                filteredTypes.CopyTo(filteredTypesArray);
                collection.AddRange(filteredTypesArray);
            }
            return collection;
        }

        /// <summary>
        /// Creates a predicate used to test if a type is of a certain type
        /// </summary>
        /// <param name="assignTypeFrom"></param>
        /// <param name="onlyConcreteClasses"></param>
        /// <returns></returns>
        private static Predicate<Type> CreatePredicate(Type assignTypeFrom, bool onlyConcreteClasses)
        {
            // Example: when T is an interface, an abstract class that implements it passes only
            // when onlyConcreteClasses is false; an interface deriving from it never passes
            // because it is not a class.
            return t =>
                   assignTypeFrom.IsAssignableFrom(t)
                   &&
                   (t.IsClass && (onlyConcreteClasses == false || t.IsAbstract == false))
                   &&
                   Attribute.GetCustomAttribute(t, typeof(HideFromTypeFinderAttribute), false) == null;
        }

        /// <summary>
        /// Returns all available properties (NOT indexers) on the type
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        internal static IEnumerable<PropertyInfo> GetAllPublicProperties(Type type)
        {
            // There is one cache entry per full type name, and reflection runs only on a cache
            // miss.
            var key = string.Format("TypeFinder.{0}", type.FullName);
            var found = Caching.GetFromCache<PropertyInfo[]>(key);
            if (found == null)
            {
                found = type.GetProperties();
                Caching.AddToCache(found, key);
            }
            return found;
        }
    }
}
