// Plain stand-in for the Tekla Structures host program, written from this project's calls (021). There is
// no Tekla Structures here: TeklaStructuresHost is not part of Tekla's API but the state of the running
// host program, which whoever plays the host (a test, or a program standing in for Tekla) sets and reads:
// whether it runs, its version, the open model and drawing, the user's picks in order, the catalogs, and
// what the plug-in has put into the model and drawing. Every API object answers from it and nothing else.
using System;
using System.Collections.Generic;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures
{
    public static class TeklaStructuresHost
    {
        /// <summary>Host side: Tekla Structures is running, with a model open.</summary>
        public static bool Running { get; set; }

        /// <summary>Host side: the program's version text.</summary>
        public static string ProgramVersion { get; set; }

        /// <summary>Host side: the open model's folder.</summary>
        public static string ModelPath { get; set; }

        /// <summary>Host side: the drawing open in the drawing editor, or null.</summary>
        public static Drawing.Drawing ActiveDrawing { get; set; }

        /// <summary>Host side: the points the user picks in the model, in order.</summary>
        public static Queue<Point> Picks { get; set; } = new Queue<Point>();

        /// <summary>Host side: the points the user picks in a drawing, each with the view it lies in, in order.</summary>
        public static Queue<Tuple<Point, Drawing.ViewBase>> DrawingPicks { get; set; } = new Queue<Tuple<Point, Drawing.ViewBase>>();

        /// <summary>Host side: the component catalog's items.</summary>
        public static List<ComponentItem> ComponentItems { get; set; } = new List<ComponentItem>();

        /// <summary>Host side: the profile catalog's items; importing profiles adds to them.</summary>
        public static List<ProfileItem> ProfileItems { get; set; } = new List<ProfileItem>();

        /// <summary>Host side: the files and folders imported into the catalogs, in order.</summary>
        public static List<string> Imports { get; set; } = new List<string>();

        /// <summary>Host side: the objects inserted into the model, in order.</summary>
        public static List<object> ModelObjects { get; set; } = new List<object>();

        /// <summary>Host side: the objects inserted into drawings, in order.</summary>
        public static List<object> DrawingObjects { get; set; } = new List<object>();

        /// <summary>Host side: Tekla Structures closes, and tells the handlers registered through Model.Events.</summary>
        public static void Exit()
        {
            Running = false;
            if (Exited != null)
                Exited();
        }

        internal static event Action Exited;
    }

    public static class TeklaStructuresInfo
    {
        public static string GetCurrentProgramVersion()
        {
            return TeklaStructuresHost.ProgramVersion;
        }
    }
}
