#region Usings

using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using VeldeVo.ConstsAndEnums;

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
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Returns true only when the file existed and was read, or in NO_VALIDATE mode; an empty
        /// path, a newly created file or a caught error all give false.
        /// </summary>
        public static bool SafeReadXml(this DataSet dataset, string datasetPath, Mode mode)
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
