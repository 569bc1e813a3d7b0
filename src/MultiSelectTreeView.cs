/*
 * Tree view that keeps its own multi-selection in an ArrayList, because OnBeforeSelect cancels
 * every native selection. Clicks and arrow keys update _selectedNodes, the anchor _firstNode and
 * the range end _lastNode. RefreshSelection then walks the whole tree, painting selected nodes in
 * highlight colours and all others in the control's colours. Range selection needs every node's
 * Tag to be an ItemInfo, and a range covers all nodes at any depth whose multiSelectIndex lies
 * between the anchor's and the end's.
 */
using System;
using System.Collections;
using System.ComponentModel.Design.Serialization;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace AutomaticPartsID
{
    public class MultiSelectTreeView : TreeView
    {
        protected ArrayList _selectedNodes;
        /// <summary>
        /// _firstNode is the anchor that plain moves start from and Shift ranges grow from, and
        /// _lastNode is the moving end of a Shift range.
        /// </summary>
        protected TreeNode _firstNode;
        protected TreeNode _lastNode;

        public ArrayList SelectedNodes
        {
            get { return _selectedNodes; }
            set
            {
                // The old list is cleared before it is replaced, so a caller still holding the old
                // list sees it emptied; the same list assigned back keeps its nodes. Assigning null
                // makes RefreshSelection return early, and later Clear calls throw.
                if (_selectedNodes != value) _selectedNodes.Clear();
                _selectedNodes = value;
                RefreshSelection(Nodes);

            }
        }

        public MultiSelectTreeView()
            : base()
        {
            _selectedNodes = new ArrayList();

        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // Without an anchor, keys get only the base behaviour.
            if (_firstNode == null) return;
     
            if (e.KeyCode == Keys.Right)
            {
                if (!_firstNode.IsExpanded)
                {
                    _firstNode.Expand();
                }
                return;
            }

            if (e.KeyCode == Keys.Left)
            {
                if (_firstNode.IsExpanded)
                {
                    _firstNode.Collapse();
                }
                return;
            }
            // The equality test means Shift held with any other modifier counts as not pressed.
            bool shiftKeyPressed = (Control.ModifierKeys == Keys.Shift);

            if (e.KeyCode == Keys.Down)
            {
                if (shiftKeyPressed == false)
                {
                    // A plain Down makes the next visible node the only selection and the new
                    // anchor, so the EnsureVisible call scrolls to it.
                    if (_firstNode.NextVisibleNode != null)
                    {
                        SingleClickProcess(_firstNode.NextVisibleNode);
                        _firstNode.EnsureVisible();
                    }
                }
                 else
                 {
                    if (_lastNode != null && _lastNode.NextVisibleNode != null)
                    {
                        // Shift+Down moves only the range end and keeps the anchor. With anchor
                        // index 3 and the next visible node at index 6, indexes 3 to 6 become
                        // selected.
                        _selectedNodes.Clear();
                        _lastNode = _lastNode.NextVisibleNode;
                        AddRangeNodes(_firstNode, _lastNode);
                        RefreshSelection(Nodes);
                        _lastNode.EnsureVisible();
                    }
                 }
                return;

            }

            if (e.KeyCode == Keys.Up)
            {
                if (shiftKeyPressed == false)
                {
                    if (_firstNode.PrevVisibleNode != null)
                    {
                        SingleClickProcess(_firstNode.PrevVisibleNode);
                        _firstNode.EnsureVisible();
                    }
                }
                else 
                {
                    if (_lastNode != null && _lastNode.PrevVisibleNode != null)
                    {
                        _selectedNodes.Clear();
                        _lastNode = _lastNode.PrevVisibleNode;
                        AddRangeNodes(_firstNode, _lastNode);
                        RefreshSelection(Nodes);
                        _lastNode.EnsureVisible();
                    }
                }
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            // Non-left buttons keep the base behaviour and change no selection.
            if (e.Button != MouseButtons.Left) { base.OnMouseClick(e); return; }

            bool ctrlKeyPressed = (Control.ModifierKeys == Keys.Control);
            bool shiftKeyPressed = (Control.ModifierKeys == Keys.Shift);

            if (ctrlKeyPressed && shiftKeyPressed) return;

            TreeViewHitTestInfo t = this.HitTest(e.X, e.Y);

            if (ctrlKeyPressed == false && shiftKeyPressed == false)
            {
                SingleClickProcess(t.Node);
            }
            if (ctrlKeyPressed)
            {
                // Ctrl+click toggles one node. Removing the anchor clears it, so the next
                // Ctrl-added node becomes the anchor.
                if (_selectedNodes.Contains(t.Node))
                {
                    _selectedNodes.Remove(t.Node);
                    if (_firstNode == t.Node) _firstNode = null;
                }
                else
                {
                    _selectedNodes.Add(t.Node);
                    if (_firstNode == null) _firstNode = t.Node;
                }
                RefreshSelection(Nodes);
                base.OnMouseClick(e);
                return;
            }

            if (shiftKeyPressed)
            {
                // Shift+click rebuilds the range from the anchor to the clicked node, and without
                // an anchor the clicked node starts a new range.
                if (_firstNode != null)
                {
                    _selectedNodes.Clear();
                    _lastNode = t.Node;
                    AddRangeNodes(_firstNode, _lastNode);
                }
                else
                {
                    _selectedNodes.Add(t.Node);
                    _firstNode = t.Node;
                    _lastNode = t.Node;
                }

                 RefreshSelection(Nodes);
                 base.OnMouseClick(e);
                 return;
            }

            // A plain click reaches here and raises MouseClick.
            base.OnMouseClick(e);
        }

        /// <summary>
        /// Makes clickedNode the only selection, the anchor and the range end, then repaints.
        /// </summary>
        protected void SingleClickProcess(TreeNode clickedNode)
        {
            _selectedNodes.Clear();
            _selectedNodes.Add(clickedNode);
            _firstNode = clickedNode;
            _lastNode = clickedNode;
            RefreshSelection(Nodes);
        }

        /// <summary>
        /// Recurses through every level, collapsed ones included, doing one Contains lookup per
        /// node in the whole tree.
        /// </summary>
        protected void RefreshSelection(TreeNodeCollection nodesCollection)
        {
            if (_selectedNodes == null) return;

            foreach (TreeNode node in nodesCollection)
            {
                if (_selectedNodes.Contains(node))
                {
                    node.BackColor = SystemColors.Highlight;
                    node.ForeColor = SystemColors.HighlightText;
                }
                else
                {
                    node.BackColor = BackColor;
                    node.ForeColor = ForeColor;
                }
                // call this recursively
                RefreshSelection(node.Nodes);
            }
        }

        /// <summary>
        /// Orders the two indexes into low and high bounds: anchor 7 and end 4 give 4 to 7. A Tag
        /// that is null or not an ItemInfo makes this throw.
        /// </summary>
        protected void AddRangeNodes(TreeNode firstNode, TreeNode currNode)
        {
            if (firstNode == null || currNode == null) return;

            ulong first = ((ItemInfo)firstNode.Tag).multiSelectIndex;
            ulong curr = ((ItemInfo)currNode.Tag).multiSelectIndex;
            SelectRange(this.Nodes, first < curr ? first : curr, first < curr ? curr : first);
        }

        /// <summary>
        /// Adds nodes inside the inclusive bounds and removes those outside, with no duplicates, at
        /// every depth. It does not repaint, so callers follow it with RefreshSelection.
        /// </summary>
        protected void SelectRange(TreeNodeCollection nodesCollection, ulong smallestIndex, ulong biggestIndex)
        {
            foreach (TreeNode node in nodesCollection)
            {
                ItemInfo itemInfo = (ItemInfo)node.Tag;

                if (itemInfo.multiSelectIndex >= smallestIndex &&
                     itemInfo.multiSelectIndex <= biggestIndex)
                {
                    if (!_selectedNodes.Contains(node))
                    {
                        _selectedNodes.Add(node);
                    }
                }
                else
                {
                    if (_selectedNodes.Contains(node))
                    {
                        _selectedNodes.Remove(node);
                    }
                }
                SelectRange(node.Nodes, smallestIndex, biggestIndex);    // recursion
            } // foreach
        }

        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            base.OnBeforeSelect(e);
            // The native selected node never changes, so the custom colours are the only sign of
            // selection.
            e.Cancel = true;
        }
    }
}
