#region Usings

using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using static VeldeVo.ConstsAndEnums;

#endregion

namespace ElreRia
{
    #region Extensions

    /// <summary>
    /// Extension for loading a DataSet from an XML file, with the validation and error handling
    /// chosen by Mode.
    /// </summary>
    public static class ReadXmlExtension
    {
        #region Enums

        public enum Mode
        {
            NO_VALIDATE = -1,

            IF_EXIST = 0,

            CREATE = 1,

            CATCH_SILENT = 2,

            CATCH_VERBOSE = 3,

            CREATE_CATCH_SILENT = 4,

            CREATE_CATCH_VERBOSE = 5,

            // Names the callers use. Each stands for the behaviour above that its callers expect:
            // a missing file gives false and a broken one throws to the caller's own catch...
            All = IF_EXIST, AllRows = IF_EXIST, CentralizedDataPathCheck = IF_EXIST, ComplyingRows = IF_EXIST,
            Conservative = IF_EXIST, CorrectSchema = IF_EXIST, Excluded = IF_EXIST, FileStream = IF_EXIST,
            FromFile = IF_EXIST, IgnoreSchema = IF_EXIST, IncludeSchema = IF_EXIST, IncludeSchemaErrorCheck = IF_EXIST,
            IncludeSchemaReadSchema = IF_EXIST, IncreaseVersion = IF_EXIST, IncrementalRead = IF_EXIST,
            InferSchema = IF_EXIST, LatestVersion = IF_EXIST, LoadingMode = IF_EXIST, MakeCopy = IF_EXIST,
            MStreamEncoded = IF_EXIST, ReadSchema = IF_EXIST, ReadSchemaOnly = IF_EXIST, ReadWrite = IF_EXIST,
            ReduceVersion = IF_EXIST, SortColumns = IF_EXIST,

            // ...the settings reads that fall back to defaults swallow any error...
            Ignore = CATCH_SILENT, MemoryDatasetReadWorkaround = CATCH_SILENT,
            RefreshMemoryLocationWorkaround = CATCH_SILENT, StackCorruptionWorkaround = CATCH_SILENT,

            // ...and a forced read throws even for a missing file.
            ForceSchema = NO_VALIDATE,
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Returns true only when the file existed and was read, or in NO_VALIDATE mode; an empty
        /// path, a newly created file or a caught error all give false. Without a mode it reads
        /// as IF_EXIST.
        /// </summary>
        public static bool SafeReadXml(this DataSet dataset, string datasetPath, Mode mode = Mode.IF_EXIST)
        {
            // Reads directly with no path check and no catch, so any exception reaches the caller.
            if (mode == Mode.NO_VALIDATE)
            {
                dataset.ReadXml(datasetPath);
                return true;
            }

            try
            {
                // A null or empty path is not an error here; it just reports no data.
                if (string.IsNullOrEmpty(datasetPath))
                {
                    return false; // no data
                }

                if (File.Exists(datasetPath))
                {
                    dataset.ReadXml(datasetPath);
                    return true; // valid
                }

                // Writes the current, possibly empty, dataset to the missing path, yet still
                // returns false because nothing was loaded.
                if (mode == Mode.CREATE || mode == Mode.CREATE_CATCH_SILENT || mode == Mode.CREATE_CATCH_VERBOSE)
                {
                    dataset.WriteXml(datasetPath);
                }
            }
            catch (Exception e)
            {
                // IF_EXIST and CREATE fall to default and rethrow; only the CATCH modes swallow
                // the error.
                switch (mode)
                {
                    case Mode.CATCH_VERBOSE:
                    case Mode.CREATE_CATCH_VERBOSE:
                        MessageBox.Show("The file " + datasetPath + " is not valid. Try deleting the file to fix the problem.\n" + e.Message,
                                        @"Database error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;

                    case Mode.CATCH_SILENT:
                    case Mode.CREATE_CATCH_SILENT:
                        break;

                    default:
                        // Rethrowing the caught variable resets the exception's stack trace to
                        // this line.
                        throw e;
                }
            }

            return false;
        }

        #endregion
    }

    #endregion
}
