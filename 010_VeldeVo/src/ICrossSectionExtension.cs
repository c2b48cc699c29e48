using System.Collections.Generic;

namespace VeldeVo
{
    //This is the interface that defines the commands that must be implemented
    //for a custom cross section. The main command it contains is the getcrosssectionshape command.
    public interface ICrossSectionExtension
    {
        //the simple minimal implementation of this function calls the sshape2d's constructor
        //which takes in a file path pointing to a shp file. This function is meant to construct
        //a new shape2d object which contains a profiles points that must define a closed shape.
        List<Shape2D> GetCrossSectionShapes(Dictionary<string,object> parameters);

    }
}
