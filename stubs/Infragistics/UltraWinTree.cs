// Stand-in for the Infragistics WinForms tree, namespace Infragistics.Win.UltraWinTree: UltraTree
// is a TreeView whose nodes are keyed TreeNodes. A hidden node stays in its collection but is
// taken off the TreeView; bold comes from the node's appearance. Written from the callers in this
// code base, not from the vendor's library.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTree
{
    public delegate void AfterNodeSelectEventHandler(object sender, SelectEventArgs e);

    public class SelectEventArgs : EventArgs { }

    public class UltraTree : TreeView, ISupportInitialize
    {
        public UltraTree()
        {
            Nodes = new UltraTreeNodesCollection(base.Nodes);
        }

        public new UltraTreeNodesCollection Nodes { get; private set; }

        /// <summary>The selected node; setting it selects the node and raises AfterSelect.</summary>
        public UltraTreeNode ActiveNode
        {
            get { return SelectedNode as UltraTreeNode; }
            set { SelectedNode = value; }
        }

        public new event AfterNodeSelectEventHandler AfterSelect;

        public UltraTreeNode GetNodeFromPoint(Point point)
        {
            return GetNodeAt(point) as UltraTreeNode;
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            // The event arguments here carry no data, unlike Infragistics, whose SelectEventArgs
            // lists the newly selected nodes in NewSelections.
            if (AfterSelect != null)
                AfterSelect(this, new SelectEventArgs());
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }

    public class UltraTreeNode : TreeNode
    {
        private bool visible = true;

        internal UltraTreeNode(string key, string text) : base(text)
        {
            Name = key;
            Nodes = new UltraTreeNodesCollection(base.Nodes);
            Override = new UltraTreeNodeOverride();
            Override.NodeAppearance.Changed += (s, e) => ApplyAppearance();
        }

        internal UltraTreeNodesCollection Owner { get; set; }

        public new UltraTreeNodesCollection Nodes { get; private set; }

        public UltraTreeNodeOverride Override { get; private set; }

        /// <summary>A hidden node keeps its place in its collection but is not shown.</summary>
        public bool Visible
        {
            get { return visible; }
            set
            {
                if (visible == value)
                    return;
                visible = value;
                Owner.ShowOrHide(this);
            }
        }

        public bool Selected
        {
            get { return TreeView != null && TreeView.SelectedNode == this; }
            set
            {
                if (TreeView == null)
                    return;
                if (value)
                    TreeView.SelectedNode = this;
                else if (TreeView.SelectedNode == this)
                    TreeView.SelectedNode = null;
            }
        }

        /// <summary>
        /// alignAtTop is ignored in this stub, which only scrolls the node into view; Infragistics
        /// scrolls the node to the top of the tree when the argument is true.
        /// </summary>
        public void BringIntoView(bool alignAtTop)
        {
            EnsureVisible();
        }

        private void ApplyAppearance()
        {
            bool bold = Override.NodeAppearance.FontData.Bold == DefaultableBoolean.True;
            Font font = TreeView != null ? TreeView.Font : Control.DefaultFont;
            NodeFont = bold ? new Font(font, FontStyle.Bold) : null;
            // Setting the text again makes the TreeView measure the node in its new font.
            Text = Text;
        }
    }

    public class UltraTreeNodeOverride
    {
        internal UltraTreeNodeOverride()
        {
            NodeAppearance = new Appearance();
        }

        public Appearance NodeAppearance { get; private set; }
    }

    public class UltraTreeNodesCollection : IEnumerable<UltraTreeNode>
    {
        private readonly TreeNodeCollection shown;
        private readonly List<UltraTreeNode> nodes = new List<UltraTreeNode>();

        internal UltraTreeNodesCollection(TreeNodeCollection shown)
        {
            this.shown = shown;
        }

        /// <summary>All nodes, hidden ones included.</summary>
        public int Count { get { return nodes.Count; } }

        public UltraTreeNode this[int index] { get { return nodes[index]; } }

        public UltraTreeNode this[string key]
        {
            get
            {
                UltraTreeNode node = nodes.FirstOrDefault(n => n.Name == key);
                if (node == null)
                    throw new ArgumentException("No node with the key '" + key + "'.", "key");
                return node;
            }
        }

        public UltraTreeNode Add(string key, string text)
        {
            UltraTreeNode node = new UltraTreeNode(key, text);
            node.Owner = this;
            nodes.Add(node);
            shown.Add(node);
            return node;
        }

        public void Clear()
        {
            shown.Clear();
            nodes.Clear();
        }

        internal void ShowOrHide(UltraTreeNode node)
        {
            if (!node.Visible)
            {
                node.Remove();
                return;
            }
            int index = nodes.TakeWhile(n => n != node).Count(n => n.Visible);
            shown.Insert(index, node);
        }

        public IEnumerator<UltraTreeNode> GetEnumerator()
        {
            return nodes.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
