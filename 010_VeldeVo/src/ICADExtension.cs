using System.Linq;

namespace VeldeVo
{
    //This interface defines what commands can be executed by the c# interface dll
    //that comes with bcad. the intent behind this is to allow creation of custom
    //c# dlls that can prompt the user for information and/or do something with the information
    //and then execute command in cad and insert things into a drawing that have been calculated
    //in c#.

    //The first of these functions, that is required, is the execute, which is called by bcad and passes in parameters from
    //bcad to the custom command to run in the dll.

    public interface ICADExtension
    {
        /// <summary>
        /// parameters arrives as one string, so splitting or parsing it is left to each
        /// implementer, and commanddata must be cast.
        /// </summary>
        string Execute(object commanddata,string parameters);
    }
}
