/*
 * Installer action that copies a file from Source to Target when Target is absent or Overwrite is
 * set, creating the target directory as needed. Paths beginning with "~/bin" or "array" are mapped
 * to physical paths when assigned; other values are stored unchanged. Errors are logged, not
 * rethrown.
 */
using System;
using System.IO;
using Umbraco.Core.IO;
using Umbraco.Core.Logging;

namespace SEOChecker.Core.Installer.InstallerActions
{
    /// <summary>
    /// Copy a file from source to target if it doesn't exist in the destination already
    /// </summary>
    public class ConditionalFileCopyAction : IInstallerAction
    {
        private string _target;
        private string _source;
        private bool _overwrite;

        public void Install()
        {
            try
            {
                if (File.Exists(Source))
                {
                    // Example: with Target present and Overwrite false, nothing is copied and the
                    // existing file stays.
                    if (!File.Exists(Target) || Overwrite)
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(Target));
                        File.Copy(Source, Target, Overwrite);
                    }
                }

                // Source is deleted whether or not a copy happened, so a second Install finds no
                // source and copies nothing.
                File.Delete(Source);
            }
            catch (Exception ex)
            {
                LogHelper.Error<ConditionalFileCopyAction>("Could not copy file in installer action to the disired destination.", ex);
            }
        }
        public string Source
        {
            get { return _source; }
            set
            {
                // Values are mapped once, when they are set, so the getter returns the physical
                // path.
                if (value.StartsWith("array") || value.StartsWith("~/bin"))
                {
                    value = IOHelper.MapPath(value);
                }
                _source = value;
            }
        }

        public string Target
        {
            get { return _target; }
            set
            {
                if (value.StartsWith("array") || value.StartsWith("~/bin"))
                {
                    value = IOHelper.MapPath(value);
                }
                _target = value;
            }
        }

        public bool Overwrite
        {
            get { return _overwrite; }
            set { _overwrite = value; }
        }

        public void UnInstall()
        {
            try
            {
                if (File.Exists(Target))
                {
                    File.Delete(Source);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error<ConditionalFileCopyAction>("Couldn't uninstall the file copy and edit action completly.", ex);
            }
        }
    }
}
