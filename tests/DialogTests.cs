/*
 * Opens the Automatic Part ID dialog on the sample model through TestHost and checks several
 * behaviours. These include the tree it builds, the error boxes shown without a usable model, and
 * the markups each choice of scope and label inserts. They also cover selection and three-state
 * checking in the tree, the box that lists hidden or link parts, and stopping a run. The window
 * callbacks copy what they need into locals, and the tests assert on those after RunMenuItem
 * returns. Markup texts are read back from the sf:TEXT element of each inserted note's XML, in
 * insertion order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace AutomaticPartsID.Tests
{
    /// <summary>
    /// The dialog on the sample model: the root holds Gearbox and Handle; Gearbox holds Housing
    /// (Base plate, and Cover, which is hidden) and Shaft assembly (Shaft, Gear and the link
    /// proxy Bearing (library)).
    /// </summary>
    public class DialogTests
    {
        const string SampleModel = "sample.xv3d";

        static string[] MarkupTexts(TestHost host)
        {
            return host.Markups.Select(markup =>
            {
                XmlDocument xml = new XmlDocument();
                xml.LoadXml(markup.GetXML());
                return xml.DocumentElement["sf:TEXT"].InnerText;
            }).ToArray();
        }

        /// <summary>
        /// Walks the tree depth-first in display order, writing one row per node as text, image
        /// index and check state. " collapsed" is added only for a node that has children and is
        /// not expanded. Every node must be a ThreeStateTreeNode, or the foreach cast throws.
        /// </summary>
        static void Describe(TreeNodeCollection nodes, List<string> rows)
        {
            foreach (ThreeStateTreeNode node in nodes)
            {
                rows.Add(node.Text + " " + node.ImageIndex + " " + node.CheckState + (node.Nodes.Count == 0 || node.IsExpanded ? "" : " collapsed"));
                Describe(node.Nodes, rows);
            }
        }

        /// <summary>
        /// Switches to single selection and selects nodes by index paths from the root. For
        /// example, {0, 1} gives root, then Gearbox, then Shaft assembly, and {1} gives Handle. It
        /// returns true only if the tree is visible and its native window sits directly on the
        /// form.
        /// </summary>
        static bool SelectInTree(Form form, params int[][] paths)
        {
            TestHost.Check(form, "rbtnSingle");
            ThreeStateTreeView tree = TestHost.Find<ThreeStateTreeView>(form, "assemblyTreeView");
            ArrayList selection = new ArrayList();
            foreach (int[] path in paths)
                selection.Add(path.Aggregate(tree.Nodes[0], (node, index) => node.Nodes[index]));
            tree.SelectedNodes = selection;
            return tree.Visible && WindowParent(tree) == form.Handle;
        }

        /// <summary>
        /// The window that holds the control's window, as Mono's window driver keeps it.
        /// </summary>
        static IntPtr WindowParent(Control control)
        {
            // Mono's internal XplatUI.GetParent is reached by reflection, since the window driver
            // is not public.
            MethodInfo getParent = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI").GetMethod("GetParent", BindingFlags.Static | BindingFlags.NonPublic);
            return (IntPtr)getParent.Invoke(null, new object[] { control.Handle, false });
        }

        /// <summary>
        /// In the expected rows the root has image -1, groups 0, parts 1 and the link proxy 3.
        /// Cover is hidden, so it is unchecked; this makes Housing, and through it Gearbox and the
        /// root, Indeterminate.
        /// </summary>
        [Fact]
        public void MenuItemOpensTheDialogWithTheAssemblyTree()
        {
            TreeView tree = null;
            string caption = null;
            new TestHost(SampleModel).RunMenuItem(form =>
            {
                caption = form.Text;
                tree = TestHost.Find<TreeView>(form, "assemblyTreeView");
                return TestHost.Close(form);
            });

            Assert.Equal("Automatic Part ID Markup", caption);
            List<string> rows = new List<string>();
            Describe(tree.Nodes, rows);
            Assert.Equal(new[] {
                "sample.xv3d -1 Indeterminate",
                "Gearbox 0 Indeterminate",
                "Housing 0 Indeterminate",
                "Base plate 1 Checked",
                "Cover 1 Unchecked",
                "Shaft assembly 0 Checked",
                "Shaft 1 Checked",
                "Gear 1 Checked",
                "Bearing (library) 3 Checked",
                "Handle 1 Checked" }, rows);
        }

        /// <summary>
        /// With no model the box reports an empty workspace. With a PDF the box reports the wrong
        /// document format.
        /// </summary>
        [Fact]
        public void WithoutAModelAnErrorBoxShowsInsteadOfTheDialog()
        {
            string noDocument = null, otherDocument = null;
            new TestHost(null).RunMenuItem(box =>
            {
                noDocument = TestHost.BoxText(box);
                return TestHost.Close(box);
            });
            // Before OnStartupComplete the button does not follow the documents, so it stays enabled.
            new TestHost("drawing.pdf", false).RunMenuItem(box =>
            {
                otherDocument = TestHost.BoxText(box);
                return TestHost.Close(box);
            });

            Assert.Contains("Workspace is empty", noDocument);
            Assert.Contains("incorrect format document", otherDocument);
        }

        /// <summary>
        /// The hidden Cover and the Bearing link proxy are left out. The rest are labelled in tree
        /// order.
        /// </summary>
        [Fact]
        public void AllPartsLabelsEveryFullyVisiblePartByName()
        {
            TestHost host = new TestHost(SampleModel);
            host.RunMenuItem(form => TestHost.Click(form, "btnAccept"), TestHost.RunEnded, TestHost.Close);
            Assert.Equal(new[] { "Base plate", "Shaft", "Gear", "Handle" }, MarkupTexts(host));
        }

        /// <summary>
        /// Shaft assembly is the only fully visible group; Housing, Gearbox and the root all
        /// contain the hidden Cover.
        /// </summary>
        [Fact]
        public void AllSubassembliesLabelsEveryFullyVisibleGroup()
        {
            TestHost host = new TestHost(SampleModel);
            host.RunMenuItem(form => TestHost.Check(form, "rbtnAllSub") && TestHost.Click(form, "btnAccept"), TestHost.RunEnded, TestHost.Close);
            Assert.Equal(new[] { "Shaft assembly" }, MarkupTexts(host));
        }

        /// <summary>
        /// Choosing Number disables All subassemblies and moves the choice to All parts. Choosing
        /// Name enables it again but leaves All parts checked, so the states are true, false, true.
        /// The run then numbers the four visible parts 1 to 4.
        /// </summary>
        [Fact]
        public void NumberMovesAllSubassembliesToAllPartsUntilNameIsChosen()
        {
            bool[] states = null;
            TestHost host = new TestHost(SampleModel);
            host.RunMenuItem(
                form =>
                {
                    RadioButton allParts = TestHost.Find<RadioButton>(form, "rbtnAllPart");
                    RadioButton allSubassemblies = TestHost.Find<RadioButton>(form, "rbtnAllSub");
                    TestHost.Check(form, "rbtnAllSub");
                    TestHost.Check(form, "rbtnNumber");
                    bool withNumber = allSubassemblies.Enabled;
                    TestHost.Check(form, "rbtnName");
                    states = new[] { allParts.Checked, withNumber, allSubassemblies.Enabled };
                    TestHost.Check(form, "rbtnNumber");
                    return TestHost.Click(form, "btnAccept");
                },
                TestHost.RunEnded,
                TestHost.Close);

            Assert.Equal(new[] { true, false, true }, states);
            Assert.Equal(new[] { "1", "2", "3", "4" }, MarkupTexts(host));
        }

        [Fact]
        public void SelectedPartsAndSubassembliesAreLabelled()
        {
            TestHost host = new TestHost(SampleModel);
            host.RunMenuItem(
                form => SelectInTree(form, new[] { 0, 1 }, new[] { 1 }) && TestHost.Click(form, "btnAccept"),
                TestHost.RunEnded,
                TestHost.Close);
            Assert.Equal(new[] { "Shaft assembly", "Handle" }, MarkupTexts(host));
        }

        /// <summary>
        /// SelectInTree with no paths only clears the selection. OnMouseClick is invoked directly,
        /// once on Handle's bounds and once at the tree's blank bottom-right corner. Each call
        /// raises MouseClick, giving two. The blank-area click empties the selection, so Accept
        /// inserts no markup.
        /// </summary>
        [Fact]
        public void AClickOnTheTreeRaisesMouseClickAndOneOnItsBlankAreaLabelsNothing()
        {
            int mouseClicks = 0;
            ArrayList afterNodeClick = null;
            TestHost host = new TestHost(SampleModel);
            host.RunMenuItem(
                form =>
                {
                    SelectInTree(form);
                    ThreeStateTreeView tree = TestHost.Find<ThreeStateTreeView>(form, "assemblyTreeView");
                    tree.MouseClick += delegate { mouseClicks++; };
                    MethodInfo onMouseClick = typeof(MultiSelectTreeView).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance);
                    Rectangle handle = tree.Nodes[0].Nodes[1].Bounds;
                    onMouseClick.Invoke(tree, new object[] { new MouseEventArgs(MouseButtons.Left, 1, handle.X + 2, handle.Y + 2, 0) });
                    afterNodeClick = new ArrayList(tree.SelectedNodes);
                    onMouseClick.Invoke(tree, new object[] { new MouseEventArgs(MouseButtons.Left, 1, tree.ClientSize.Width - 2, tree.ClientSize.Height - 2, 0) });
                    TestHost.Find<Button>(form, "btnAccept").PerformClick();
                    return TestHost.Close(form);
                });

            Assert.Equal(2, mouseClicks);
            Assert.Equal(new[] { "Handle" }, afterNodeClick.Cast<TreeNode>().Select(node => node.Text));
            Assert.Empty(host.Markups);
        }

        /// <summary>
        /// Toggling the unchecked child by mouse checks it. The parent stays Indeterminate because
        /// its middle child is still Indeterminate.
        /// </summary>
        [Fact]
        public void CheckStatesFollowTheThreeStateRules()
        {
            ThreeStateTreeView tree = new ThreeStateTreeView();
            ThreeStateTreeNode parent = new ThreeStateTreeNode("parent");
            ThreeStateTreeNode[] children = { new ThreeStateTreeNode("checked"), new ThreeStateTreeNode("mixed"), new ThreeStateTreeNode("unchecked") };
            tree.Nodes.Add(parent);
            parent.Nodes.AddRange(children);
            children[0].CheckState = CheckState.Checked;
            children[1].CheckState = CheckState.Indeterminate;
            parent.CheckState = CheckState.Indeterminate;

            tree.Toggle(children[2], TreeViewAction.ByMouse);
            // A plain node is left alone.
            tree.Toggle(new TreeNode("plain"), TreeViewAction.ByKeyboard);

            Assert.Equal(CheckState.Checked, children[2].CheckState);
            Assert.Equal(CheckState.Indeterminate, parent.CheckState);
        }

        /// <summary>
        /// The selection is Cover (hidden), Bearing (library) (link) and Handle. The box callback
        /// passes on the dialog by returning false, and the dialog is then seen again by the last
        /// callback. One box names only the bad parts, and Handle gets no markup either, since the
        /// whole run stops.
        /// </summary>
        [Fact]
        public void HiddenOrLinkSelectionStopsTheRunWithOneBoxListingThem()
        {
            string message = null;
            bool dialogAfterBox = false;
            TestHost host = new TestHost(SampleModel);
            host.RunMenuItem(
                form => SelectInTree(form, new[] { 0, 0, 1 }, new[] { 0, 1, 2 }, new[] { 1 }) && TestHost.Click(form, "btnAccept"),
                box =>
                {
                    if (box is MarkupSettings)
                        return false;
                    message = TestHost.BoxText(box);
                    return TestHost.Close(box);
                },
                form => (dialogAfterBox = form is MarkupSettings) && TestHost.Close(form));

            Assert.Contains("Cover", message);
            Assert.Contains("Bearing (library)", message);
            Assert.DoesNotContain("Handle", message);
            Assert.True(dialogAfterBox);
            Assert.Empty(host.Markups);
        }

        /// <summary>
        /// The second callback waits until Stop is enabled, which shows a run is in progress. It
        /// then tries to close the dialog, and clicks Stop. The last callback still finds the
        /// dialog open to close, and the stopped run leaves no markups.
        /// </summary>
        [Fact]
        public void StopInsertsNothingAndTheDialogStaysOpenDuringARun()
        {
            TestHost host = new TestHost(SampleModel);
            host.RunMenuItem(
                form => TestHost.Click(form, "btnAccept"),
                form =>
                {
                    if (!TestHost.Find<Button>(form, "btnBreakProcess").Enabled)
                        return false;
                    form.Close();
                    return TestHost.Click(form, "btnBreakProcess");
                },
                TestHost.RunEnded,
                TestHost.Close);
            Assert.Empty(host.Markups);
        }
    }
}
