using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Web;
using Umbraco.Core.IO;
using SEOChecker.Core.Config;

namespace SEOChecker.Core.Helpers
{
    /// <summary>
    /// Resolves types assignable to a base class or interface
    /// 
    /// - We inherit from MarshalByRefObject to allow it to move from AppDomain to AppDomain
    /// - We have to serialize from the method that creates the new AppDomain, so the return type also needs to be MarshalByRefObject
    ///     and can't be a strong type that's declared outside our AppDomain (by one reference at least).
    ///     To work around this we resolve our list as an array of string AssemblyQualifiedName's.
    /// </summary>
    [Serializable]
    [Obsolete("Use the Umbraco Type finder")]
    public class TypeResolver : MarshalByRefObject
    {
        /// <summary>
        ///  Helper method that we invoke to get our list of AssemblyQualifiedName's
        /// </summary>
        /// <typeparam name="T">A base type or an interface we're looking for.</typeparam>
        /// <param name="path">The path that we're going to search for assembly files.</param>
        /// <param name="filePattern">Our file search pattern, defaults to *.dll which will get all assemblies.</param>
        /// <returns>A string array containing the list of 'AssemblyQualifiedName'.</returns>
        public static string[] GetAssignablesFromType<T>(string path, string filePattern = "*.dll")
        {
            // Lists matching files in the folder and passes their full paths on.
            return GetAssignablesFromType<T>(Array.ConvertAll(Array.ConvertAll(Directory.GetFiles(path, filePattern), input => new FileInfo(input)), file => file.FullName));
        }

        /// <summary>
        /// Helper method that we invoke to get our list of AssemblyQualifiedName's
        /// </summary>
        /// <typeparam name="T">A base type or an interface we're looking for.</typeparam>
        /// <param name="files">An array of files that we'll be looking through for type implementation</param>
        /// <returns>A string array containing the list of 'AssemblyQualifiedName'.</returns>
        public static string[] GetAssignablesFromType<T>(string[] files)
        {
            var appDomain = AppDomain.CurrentDomain;
            // A separate shadow-copied domain is used only under full trust; otherwise assemblies
            // load into the current domain and stay loaded.
            if (!Configuration.UseMediumTrust && ApplicationTrustLevel > AspNetHostingPermissionLevel.Medium)
            {
                var setup = new AppDomainSetup
                {
                    ApplicationBase = AppDomain.CurrentDomain.SetupInformation.ApplicationBase,
                    ApplicationName = "Inspector_" + Guid.NewGuid().ToString(),
                    ConfigurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile,
                    DynamicBase = AppDomain.CurrentDomain.SetupInformation.DynamicBase,
                    LicenseFile = AppDomain.CurrentDomain.SetupInformation.LicenseFile,
                    LoaderOptimization = AppDomain.CurrentDomain.SetupInformation.LoaderOptimization,
                    PrivateBinPath = AppDomain.CurrentDomain.SetupInformation.PrivateBinPath,
                    PrivateBinPathProbe = AppDomain.CurrentDomain.SetupInformation.PrivateBinPathProbe,
                    ShadowCopyFiles = "true"
                };
                // The new domain shares base directory, config and probing paths, so the same
                // assemblies resolve as in the current domain.
                appDomain = AppDomain.CreateDomain("GetAssignablesFromType", AppDomain.CurrentDomain.Evidence, setup);
            }
            try
            {
                // Creates the resolver inside the target domain; the result crosses the boundary
                // as strings only.
                return ((TypeResolver)appDomain.CreateInstanceAndUnwrap(typeof(TypeResolver).Assembly.GetName().Name, typeof(TypeResolver).FullName))
                   .GetTypes(typeof(T), files);
            }
            catch (Exception)
            {
            }
            finally
            {
                // Must repeat the same condition as when the domain was created, so the current
                // domain is never unloaded.
                if (!Configuration.UseMediumTrust && ApplicationTrustLevel > AspNetHostingPermissionLevel.Medium)
                {
                    AppDomain.Unload(appDomain);
                }
            }

            return new string[0];
        }

        /// <summary>
        /// The highest ASP.NET trust level the application is granted.
        /// </summary>
        private static AspNetHostingPermissionLevel ApplicationTrustLevel
        {
            get
            {
                foreach (var level in new[] { AspNetHostingPermissionLevel.Unrestricted, AspNetHostingPermissionLevel.High, AspNetHostingPermissionLevel.Medium, AspNetHostingPermissionLevel.Low, AspNetHostingPermissionLevel.Minimal })
                {
                    try
                    {
                        new AspNetHostingPermission(level).Demand();
                        return level;
                    }
                    catch (System.Security.SecurityException)
                    {
                    }
                }
                return AspNetHostingPermissionLevel.None;
            }
        }

        /// <summary>
        ///  Helper method that we invoke to get our list of AssemblyQualifiedName's
        /// </summary>
        /// <param name="assignTypeFrom">A base type or an interface we're looking for.</param>
        /// <param name="assemblyFiles">The assembly files that we're going to search.</param>
        /// <returns>A string array containing the list of 'AssemblyQualifiedName'.</returns>
        public string[] GetTypes(Type assignTypeFrom, string[] assemblyFiles)
        {
            var assemblyFileNames = new List<string>();
            foreach (var file in assemblyFiles)
            {
                if (File.Exists(file))
                {
                    try
                    {
                        // Assemblies that fail to load or list types are skipped silently.
                        var assembly = Assembly.LoadFile(file);
                        if (assembly != null)
                        {
                            foreach (var type in assembly.GetTypes())
                            {
                                // Interfaces are excluded, but abstract classes can still be
                                // returned here.
                                if (!type.IsInterface && assignTypeFrom.IsAssignableFrom(type))
                                {
                                    assemblyFileNames.Add(type.AssemblyQualifiedName);
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            return assemblyFileNames.ToArray();
        }
    }
}
