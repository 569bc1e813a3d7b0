using System;
using Actify.XView3D;

namespace AutomaticPartsID
{
    /// <summary>
    /// Tag payload for tree nodes, linking a tree node to its model node and its range-selection
    /// index.
    /// </summary>
    class ItemInfo : ICloneable
    {
        public sf_node originalNode;
        public UInt64 multiSelectIndex; // used for getting the tree nodes selected by the user
        
        #region ICloneable Members

        public object Clone()
        {
            ItemInfo newObj = new ItemInfo();
            // The clone shares the same sf_node reference; only the fields are copied.
            newObj.originalNode = this.originalNode;
            newObj.multiSelectIndex = this.multiSelectIndex;
            return newObj;
        }

        #endregion
    }
}
