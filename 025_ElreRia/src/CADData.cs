/*
 * CADData groups a list of CADLevel entries with family instance names. A CADLevel is a named
 * elevation with front and rear door flags, both false unless set.
 */
using System.Collections.Generic;

namespace ElreRia
{
    public class CADData
    {
        public List<CADLevel> Levels { get; set; }
        public List<string> FamilyInstances { get; set; }
    }

    public class CADLevel
    {
        public CADLevel() { }


        public CADLevel(string name, double elevation)
        {
            Name = name;
            Elevation = elevation;
        }

        public string Name { set; get; }
        public double Elevation { set; get; }
        public bool FrontDoor { set; get; }
        public bool RearDoor { set; get; }
    }
}
