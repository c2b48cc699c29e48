/*
 * Declares a generic Tree with private Parent and Children properties that refer to TreeNode<T>,
 * plus a List-based node collection that declares its own Add.
 */
using System.Collections.Generic;

namespace VeldeVo {
    public class Tree<T> {
        TreeNode<T> Parent { get; set; }
        List<TreeNode<T>> Children { get; set; }


    }

    public class TreeNode<T> {
        
    }

    public class TreeNodeCollection<T> : List<TreeNode<T>> {

        #region [New Methods and Properties]
        public void Add(TreeNode<T> treenode) {

        }

        #endregion
    }
}
