using System;

namespace VeldeVo
{
    /// <summary>
    /// Both parameters are loosely typed, so implementers must cast commanddata and the event args
    /// to the types they expect.
    /// </summary>
    public interface IAnnotateExtension
    {
        /// <summary>
        /// executes the current extension
        /// </summary>
        /// <param name="commanddata">
        /// holds a manydimdenctials object. This is the object used 
        /// for the dimension.
        /// </param>
        /// <param name="e">
        /// holds the actual dimension object that was added to the points collection 
        /// for the current structure. If the command was run after inserting a new
        /// dimension to the structure, this value will hold the newly added dimension
        /// object, otherwise it will hold the last added dimension object.
        /// </param>
        string Execute(object commanddata, EventArgs e);
    }
}
