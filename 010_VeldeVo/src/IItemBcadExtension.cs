/*
 * Declares one string-returning handler for an item insert request.
 */
using System;

namespace VeldeVo
{
    public  interface IItemBcadExtension
    {
        string OnInsertRequested(object commanddata, EventArgs e);
    }
}
