/*
 * Tree node with a three-way CheckState shown through its state image. The state's integer value
 * (Unchecked 0, Checked 1, Indeterminate 2) is used directly as StateImageIndex, so the tree's
 * state image list needs images in that order.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace AutomaticPartsID
{
    public class ThreeStateTreeNode : System.Windows.Forms.TreeNode
    {
        private CheckState _checkState;

        /// <summary>
        /// Every constructor funnels through CommonConstructor so each node starts with the
        /// Unchecked state image.
        /// </summary>
        public ThreeStateTreeNode() : base() {CommonConstructor(); }
        public ThreeStateTreeNode(string text) : base(text) { CommonConstructor(); }
        public ThreeStateTreeNode(string text, ThreeStateTreeNode[] children)
            : base(text, children)  { CommonConstructor();  }
        public ThreeStateTreeNode(string text, int imageIndex, int selectedImageIndex)
            : base(text, imageIndex, selectedImageIndex)  { CommonConstructor(); }
        public ThreeStateTreeNode(string text, int imageIndex, int selectedImageIndex, ThreeStateTreeNode[] children)
            : base(text, imageIndex, selectedImageIndex, children)  { CommonConstructor(); }

        /// <summary>
        /// Sets internal data to initial state.
        /// </summary>
        private void CommonConstructor()
        {
            this.StateImageIndex = (int)CheckState.Unchecked;
        }

        /// <summary>
        /// Gets or sets the checked/unchecked state of the item.
        /// </summary>   
        [Category("Three State TreeView"),
         Description("The current state of the node's checkbox, Unchecked, Checked, or Indeterminate"),
         DefaultValue(CheckState.Unchecked),         
         TypeConverter(typeof(CheckState)), Editor("System.Windows.Forms.CheckState", typeof(CheckState))]
        public CheckState CheckState
        {
            get { return _checkState; }
            set
            {
                // The new state is always stored, but Checked and the image follow only while the
                // node is in a TreeView, and Indeterminate counts as checked. A node not yet added
                // keeps its old image, and setting the same state again after adding it does not
                // refresh the image.
                if (_checkState != value)
                {
                    _checkState = value;
                    if (TreeView != null)
                    {
                        this.Checked = !(_checkState == CheckState.Unchecked);
                        this.StateImageIndex = (int)_checkState;
                    }
                }
            }
        }

    }
}
