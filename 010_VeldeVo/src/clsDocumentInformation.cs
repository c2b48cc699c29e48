/*
 * Declares a public class holding only an empty parameterless constructor.
 */
namespace VeldeVo
{
    public class clsDocumentInformation
    {
        #region Basic Constructors
        public clsDocumentInformation()
        {

        }
        #endregion
    }
}
