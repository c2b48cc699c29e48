/*
 * Insert hooks: one on request, one afterwards that also receives added element ids.
 */
using System;
using System.Collections.Generic;

namespace VeldeVo
{
    public interface IItemRevitExtension
    {
        string OnInsertRequested(object commanddata, EventArgs e);
        string AfterInsertRequested(object commanddata, EventArgs e, IList<int> addedElementsIds);
    }

}
