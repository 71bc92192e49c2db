/*
 * Base class for import sources. A subclass names itself with Alias, reports whether it can handle
 * a file and lists that file's columns. It then turns the two chosen column names into redirect
 * rows. Initialize stores the file name and the extra data so GetData can read them. Each instance
 * starts with its own empty Warnings list.
 */
using System;
using System.Collections.Generic;

namespace SEOChecker.Extensions.Providers.RedirectImportProviders
{
    public abstract class RedirectImportProviderBase
    {
        public abstract string Alias { get; }

        public virtual int Prio
        {
            get { return 10; }
        }
        public virtual bool Supported => true;
        public virtual bool SupportsFieldMapping => true;
        public virtual bool SupportsUpload => true;

        public abstract List<RedirectImportInfo> GetData(string sourceUrlColumn, string targetUrlColumn);

        public string FileName { get; set; }

        public IAddtionalData AdditionalData { get; set; }

        protected RedirectImportProviderBase()
        {
            Warnings = new List<string>();
        }

        public virtual void Initialize(string fileName, IAddtionalData additionalData)
        {
            FileName = fileName;
            AdditionalData = additionalData;
        }

        /// <summary>
        /// Each read builds a new, uninitialized instance of the runtime subtype through its
        /// parameterless constructor. FileName, AdditionalData and Warnings are not carried over.
        /// </summary>
        public RedirectImportProviderBase CreateInstance => Activator.CreateInstance(GetType()) as RedirectImportProviderBase;

        public List<string> Warnings { get; private set; }

        public abstract List<string> Columns();
        
        public abstract bool CanHandle(string fileName);
    }
}
