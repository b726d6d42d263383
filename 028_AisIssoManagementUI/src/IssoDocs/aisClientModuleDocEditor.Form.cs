/*
 * Window listing the documents open in external programs, grouped under one top-level node per
 * document group. FillTree rebuilds the tree from the manager's list, and the drop button detaches
 * the focused document from the manager.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using AisModuleCore;
using AisModuleCoreUI;
using DevExpress.XtraTreeList;
using Ais7UI.ClientInterface;

namespace AisIssoManagementUI.IssoDocs
{
  public partial class aisFormDocManager : ais7ClientModuleForm
  {
    public aisFormDocManager()
    {
      InitializeComponent();

      ais7ClientInterfaceControls.UpdateTreeListView(treeListDoc);

      treeListDoc.FocusedNodeChanged += (s, e) =>
      {
        // Group nodes hold the group name as a string, so only document nodes enable the drop
        // button.
        sbDrop.Enabled = e.Node?.GetValue(0) is aisClientModuleDocManager.Document;
      };

      // Stops the document's watcher and removes it silently, which deletes its file without
      // refreshing the tree. The node is then removed here, along with its group node once that
      // group has no documents left.
      sbDrop.Click += (s, e) =>
        {
          if(treeListDoc.FocusedNode.GetValue(0) is aisClientModuleDocManager.Document)
          {
            treeListDoc.BeginUpdate();
            (treeListDoc.FocusedNode.GetValue(0) as aisClientModuleDocManager.Document).Terminate();
            aisAppCoordinator.Instance.GetModule<aisClientModuleDocManager>().RemoveDocFromList(treeListDoc.FocusedNode.GetValue(0) as aisClientModuleDocManager.Document, true);
            var parentNode = treeListDoc.FocusedNode.ParentNode;
            parentNode.Nodes.Remove(treeListDoc.FocusedNode);
            if(parentNode.Nodes.Count == 0)
              treeListDoc.Nodes.Remove(parentNode);
            treeListDoc.EndUpdate();
          }
        };
    }

    private void buttonCancel_Click(object sender, EventArgs e)
    {
      Close();
    }


    internal void FillTree(List<aisClientModuleDocManager.Document> docList)
    {
      treeListDoc.BeginUpdate();
      treeListDoc.Nodes.Clear();
      foreach(var doc in docList)
      {
        treeListDoc.AppendNode(new object[] { doc }, LocateNode(doc.Group));
      }
      foreach (TreeListNode n in treeListDoc.Nodes)
      {
        n.Expanded = true;
      }
      treeListDoc.EndUpdate();
    }

    /// <summary>
    /// Finds the group node by its display text, creating it at the top level if it is missing.
    /// </summary>
    private TreeListNode LocateNode(string name)
    {
      foreach (TreeListNode node in treeListDoc.Nodes)
        if (node.GetDisplayText(0) == name)
          return node;
      return treeListDoc.AppendNode(new object[] { name }, null); 
    }
  }
}
