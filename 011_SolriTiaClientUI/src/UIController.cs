/*
 * Carries two settings for a client UI: the target CAD software, held in a backing field with a
 * preset host value, and a supplier string that starts empty. Both are plain read-write properties
 * with no validation.
 */
using MyLibrary;
using SolriTia.UserManager;
using System.Windows.Forms.Integration;
using SolriTia;
using VeldeVo;
using DaldeVo;
using System.Web;
using System.Windows.Forms;
using System.Windows;
using ElreRia;

namespace SolriTia.ClientUI
{
    public class UIController
    {
        public ConstsAndEnums.CADSoftware CadSoftware { 
            get { return _cadsoftware; } 
            set { _cadsoftware = value; } }
        public string Supplier {
            get { return _supplier; }
            set { _supplier = value; }
        }

        private ConstsAndEnums.CADSoftware _cadsoftware = ConstsAndEnums.CADSoftware.AUTOCAD;
        private string _supplier = "";

        public void ShowUI()
        {

        }
    }
}
