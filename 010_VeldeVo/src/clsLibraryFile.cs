/*
 * Declares another public class with nothing but an empty parameterless constructor.
 */
namespace VeldeVo
{
    public class clsLibraryFile
    {
        #region Basic Constructors
        public clsLibraryFile()
        {

        }
        #endregion
    }
}
