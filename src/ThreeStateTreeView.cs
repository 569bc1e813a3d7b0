/*
 * Tree view that adds checkboxes with a third, indeterminate state on top of MultiSelectTreeView.
 * It paints its own three checkbox images and uses a native hit test to find whether a click lands
 * on a node's checkbox. It toggles ThreeStateTreeNode items on such clicks or on Space. Every
 * change passes through InternalSetChecked, which raises BeforeCheck and may then push the new
 * state down to all descendants and recompute each ancestor from its children. Expand and collapse
 * are cancelled while the pointer rests on a checkbox, so a checkbox click does not also fold the
 * tree.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace AutomaticPartsID
{
    /// <summary>
    /// Represents a Windows tree view control that supports three state checkboxes.
    /// </summary>
    public class ThreeStateTreeView : MultiSelectTreeView
    {
        /// <summary>
        /// When false, states are still set on the node itself, but nothing propagates to children
        /// or parents.
        /// </summary>
        private bool mUseThreeStateCheckBoxes = true;

        public ThreeStateTreeView()
        {
            // Builds the checkbox images once, when the control is created.
            CreateStateImages();
        }



        [System.ComponentModel.Category("Three State TreeView")]
        [System.ComponentModel.Description("Flag. If true, use three state checkboxes, otherwise, use the default behavior of the TreeView and associated TreeNodes.")]
        [System.ComponentModel.DefaultValue(true)]
        [System.ComponentModel.Editor("System.Boolean", typeof(System.Boolean))]
        [System.ComponentModel.TypeConverter(typeof(System.Boolean))]
        public bool UseThreeStateCheckBoxes
        {
            get { return mUseThreeStateCheckBoxes; }
            set { mUseThreeStateCheckBoxes = value; }
        }

        /// <summary>
        /// Applies a state programmatically and then propagates it up and down the tree. A node that
        /// is not a ThreeStateTreeNode only gets its plain Checked flag.
        /// </summary>
        internal void ManuallySetCheckState(TreeNode treeNode, CheckState state)
        {
            // A null node is ignored before the update lock is taken.
            if (treeNode == null)
            {
                return;
            }
            this.BeginUpdate();
            ThreeStateTreeNode threeStateTreeNode = treeNode as ThreeStateTreeNode;

            if (threeStateTreeNode == null)
            {
                // Plain nodes know only checked or unchecked, so Indeterminate counts as checked
                // here.
                treeNode.Checked = (state != CheckState.Unchecked);
            }
            else
            {
                InternalSetChecked(threeStateTreeNode, state, TreeViewAction.Unknown, true);
            }
            // EndUpdate balances BeginUpdate; Invalidate repaints the changed checkboxes.
            this.EndUpdate();
            this.Invalidate();
        }

        /// <summary>
        /// Unchecked goes to Checked; Checked and Indeterminate both go to Unchecked. A mixed node
        /// is therefore cleared, along with its descendants when three-state propagation is on.
        /// </summary>
        public void Toggle(TreeNode treeNode, TreeViewAction action)
        {
            this.BeginUpdate();
            ThreeStateTreeNode threeStateTreeNode = treeNode as ThreeStateTreeNode;

            if (threeStateTreeNode == null)
            {
                // Ends the update begun above before leaving, since plain nodes are not toggled
                // here.
                this.EndUpdate();
                return;
            }

            switch (threeStateTreeNode.CheckState)
            {
                case CheckState.Unchecked:
                    InternalSetChecked(threeStateTreeNode, CheckState.Checked, action, true);
                    break;
                case CheckState.Checked:
                case CheckState.Indeterminate:
                default:
                    InternalSetChecked(threeStateTreeNode, CheckState.Unchecked, action, true);
                    break;
            }
            this.EndUpdate();
            this.Invalidate();
        }

        /// <summary>
        /// Converts the screen position to client coordinates and asks the native control which
        /// part of which item lies under it. A node is returned only when the flags include the
        /// state-icon bit, so clicks on the label or the expand button give null.
        /// </summary>
        private TreeNode GetTreeNodeHitAtCheckBoxByMousePosition(System.Drawing.Point mousePosition)
        {
            TreeNode result = null;
            // No mouse is on a checkbox of a tree without a window. Asking for the handle would
            // create it before the form's, as ExpandAll does under Mono, and leave the tree outside
            // the form.
            if (!IsHandleCreated) return result;
            ApiStuff.TV_HITTESTINFO tvhti = new ApiStuff.TV_HITTESTINFO();
            tvhti.pt = this.PointToClient(mousePosition);
            ApiStuff.SendMessage(this.Handle, ApiStuff.TreeViewMessages.TVM_HITTEST, 0, ref tvhti);
            if ((tvhti.flags & ApiStuff.TVHit.OnItemStateIcon) == ApiStuff.TVHit.OnItemStateIcon)
            {
                result = this.GetNodeAt(tvhti.pt);
            }
            return result;
        }

        /// <summary>
        /// If a BeforeCheck handler cancels, the state is left as it was, nothing propagates, and
        /// false is returned.
        /// </summary>
        private bool InternalSetChecked(ThreeStateTreeNode treeNode, CheckState checkState, TreeViewAction action, bool needUpdateRelatedNodes)
        {
            //try to check the node: if event is canceled then return
            TreeViewCancelEventArgs e = new TreeViewCancelEventArgs(treeNode, false, action);
            OnBeforeCheck(e);
            if (e.Cancel)
            {
                return false;
            }
            treeNode.CheckState = checkState;

            //only update related nodes if needed
            if (needUpdateRelatedNodes)
            {
                UpdateStateOfRelatedNodes(treeNode);
            }
            return true;
        }

        /// <summary>
        /// Derives a parent's state from its children: any Indeterminate child gives Indeterminate
        /// at once, all Checked gives Checked, all Unchecked gives Unchecked, and a mix gives
        /// Indeterminate. Example: Checked, Checked, Unchecked gives Indeterminate. The scan stops
        /// at the first child that is not a ThreeStateTreeNode, and when no child was counted the
        /// result is Indeterminate.
        /// </summary>
        private static System.Windows.Forms.CheckState SiblingsState(ThreeStateTreeNode parentTreeNode)
        {
            bool anySibChecked = false;
            bool anySibUnChecked = false;
            foreach (System.Windows.Forms.TreeNode siblingNode in parentTreeNode.Nodes)
            {
                ThreeStateTreeNode sibling = (siblingNode as ThreeStateTreeNode);
                if (sibling == null)
                {
                    break;
                }
                if (sibling.CheckState == System.Windows.Forms.CheckState.Indeterminate)
                {
                    return System.Windows.Forms.CheckState.Indeterminate;
                }
                if (sibling.CheckState == System.Windows.Forms.CheckState.Unchecked)
                {
                    anySibUnChecked = true;
                }
                else if (sibling.CheckState == System.Windows.Forms.CheckState.Checked)
                {
                    anySibChecked = true;
                }
            }
            if (anySibChecked && !anySibUnChecked)
            {
                return System.Windows.Forms.CheckState.Checked;
            }
            if (!anySibChecked && anySibUnChecked)
            {
                return System.Windows.Forms.CheckState.Unchecked;
            }
            return System.Windows.Forms.CheckState.Indeterminate;
        }

        internal void UpdateStateOfRelatedNodes(ThreeStateTreeNode treeNode)
        {
            if (UseThreeStateCheckBoxes)
            {
                //first update all the nodes below
                if (treeNode.CheckState != CheckState.Indeterminate)
                {
                    UpdateChildNodeState(treeNode);
                }
                //then update the parent above
                UpdateParentNodeState(treeNode);
            }
        }

        /// <summary>
        /// Copies the parent's state to every three-state descendant. needUpdateRelatedNodes is
        /// false so that each child does not recompute the ancestors again. If a handler cancels
        /// for a child, that child keeps its old state, and its own descendants receive that old
        /// state.
        /// </summary>
        private void UpdateChildNodeState(ThreeStateTreeNode parentNode)
        {
            foreach (TreeNode childTreeNode in parentNode.Nodes)
            {
                if (childTreeNode is ThreeStateTreeNode)
                {
                    ThreeStateTreeNode childNode = childTreeNode as ThreeStateTreeNode;
                    InternalSetChecked(childNode, parentNode.CheckState, TreeViewAction.Unknown, false);
                    UpdateChildNodeState(childNode);
                }
            }
        }

        private void UpdateParentNodeState(ThreeStateTreeNode treeNode)
        {
            // The cast requires every parent of a three-state node to be a ThreeStateTreeNode as
            // well.
            ThreeStateTreeNode parentNode = (ThreeStateTreeNode)treeNode.Parent;
            if (parentNode != null)
            {
                // An indeterminate child makes the parent indeterminate without looking at the
                // siblings.
                CheckState desiredCheckState = CheckState.Indeterminate;
                if (treeNode.CheckState != CheckState.Indeterminate)
                {
                    //calculate our siblings state
                    desiredCheckState = SiblingsState(parentNode);
                }
                // Climbing stops at the first ancestor that already has the desired state, as
                // nothing above it can change.
                if (parentNode.CheckState != desiredCheckState)
                {
                    InternalSetChecked(parentNode, desiredCheckState, TreeViewAction.Unknown, false);
                    UpdateParentNodeState(parentNode);
                }
            }
        }

        protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Space)
            {
                // Space toggles only the first entry of the selection list, even when several
                // nodes are selected.
                if (_selectedNodes.Count > 0)
                {
                    Toggle(_selectedNodes[0] as TreeNode, TreeViewAction.ByKeyboard);
                }
            }
        }

        /// <summary>
        /// A click on a three-state node's checkbox toggles it and skips the base handler; any
        /// other click goes to the base class unchanged.
        /// </summary>
        protected override void OnClick(System.EventArgs e)
        {
            TreeNode node = GetTreeNodeHitAtCheckBoxByMousePosition(MousePosition);
            if (node is ThreeStateTreeNode)
            {
                Toggle(node, TreeViewAction.ByMouse);
            }
            else
            {
                base.OnClick(e);
            }
        }

        /// <summary>
        /// MousePosition is the pointer's current position, so any collapse requested while it
        /// rests on a three-state checkbox is cancelled; the same holds for expanding below.
        /// </summary>
        protected override void OnBeforeCollapse(TreeViewCancelEventArgs e)
        {
            TreeNode node = GetTreeNodeHitAtCheckBoxByMousePosition(MousePosition);
            if (node is ThreeStateTreeNode)
            {
                e.Cancel = true;
            }
            base.OnBeforeCollapse(e);
        }

        protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
        {
            TreeNode node = GetTreeNodeHitAtCheckBoxByMousePosition(MousePosition);
            if (node is ThreeStateTreeNode)
            {
                e.Cancel = true;
            }
            base.OnBeforeExpand(e);
        }

        /// <summary>
        /// Adds images in the order unchecked, checked, indeterminate, at the image list's default
        /// size. With visual styles they use the themed checkbox; otherwise they are drawn with
        /// ControlPaint. Color.Transparent is passed as the mask colour.
        /// </summary>
        protected void CreateStateImages()
        {
            StateImageList = new System.Windows.Forms.ImageList();

            //unchecked state
            System.Windows.Forms.VisualStyles.VisualStyleRenderer visualStyleRenderer = null;
            if (System.Windows.Forms.VisualStyles.VisualStyleRenderer.IsSupported)
            {
                visualStyleRenderer = new System.Windows.Forms.VisualStyles.VisualStyleRenderer(System.Windows.Forms.VisualStyles.VisualStyleElement.Button.CheckBox.UncheckedNormal);
            }

            System.Drawing.Rectangle myRectangle = new System.Drawing.Rectangle(0, 0, StateImageList.ImageSize.Width, StateImageList.ImageSize.Height);

            Bitmap bitmap = new Bitmap(StateImageList.ImageSize.Width, StateImageList.ImageSize.Height);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                if (visualStyleRenderer == null)
                {
                    System.Windows.Forms.ControlPaint.DrawMixedCheckBox(graphics, myRectangle, System.Windows.Forms.ButtonState.Normal);
                }
                else
                {
                    visualStyleRenderer.SetParameters(System.Windows.Forms.VisualStyles.VisualStyleElement.Button.CheckBox.UncheckedNormal);
                    visualStyleRenderer.DrawBackground(graphics, myRectangle);
                }
                StateImageList.Images.Add(bitmap, Color.Transparent);
            }

            //checked state
            bitmap = new Bitmap(StateImageList.ImageSize.Width, StateImageList.ImageSize.Height);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                if (visualStyleRenderer == null)
                {
                    System.Windows.Forms.ControlPaint.DrawCheckBox(graphics, myRectangle, System.Windows.Forms.ButtonState.Checked);
                }
                else
                {
                    visualStyleRenderer.SetParameters(System.Windows.Forms.VisualStyles.VisualStyleElement.Button.CheckBox.CheckedNormal);
                    visualStyleRenderer.DrawBackground(graphics, myRectangle);
                }
                StateImageList.Images.Add(bitmap, Color.Transparent);
            }

            //indeterminate state
            bitmap = new Bitmap(StateImageList.ImageSize.Width, StateImageList.ImageSize.Height);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                if (visualStyleRenderer == null)
                {
                    System.Windows.Forms.ControlPaint.DrawMixedCheckBox(graphics, myRectangle, System.Windows.Forms.ButtonState.Checked);
                }
                else
                {
                    visualStyleRenderer.SetParameters(System.Windows.Forms.VisualStyles.VisualStyleElement.Button.CheckBox.MixedNormal);
                    visualStyleRenderer.DrawBackground(graphics, myRectangle);
                }
                StateImageList.Images.Add(bitmap, Color.Transparent);
            }
        }
    }
}
