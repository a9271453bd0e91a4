// Stand-in for the object list view library (namespace Welbelix), which no registry serves.
// A virtual-mode ListView that holds the objects handed to it, in order, and shows one row per
// object; each column shows the value of the object's property named by its AspectName.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Welbelix
{
    public class OLVColumn : ColumnHeader
    {
        public string AspectName { get; set; }

        public bool FillsFreeSpace { get; set; }
    }

    public class ObjectListView : ListView, ISupportInitialize
    {
        public enum ColumnSelectBehaviour
        {
            Submenu
        }

        private readonly List<object> objects = new List<object>();

        public List<OLVColumn> AllColumns { get; } = new List<OLVColumn>();

        public bool CellEditUseWholeCell { get; set; }

        public bool HeaderUsesThemes { get; set; }

        public bool HeaderWordWrap { get; set; }

        public bool IncludeColumnHeadersInCopy { get; set; }

        public bool ShowImagesOnSubItems { get; set; }

        public bool UseExplorerTheme { get; set; }

        public bool UseFiltering { get; set; }

        public ColumnSelectBehaviour SelectColumnsOnRightClickBehaviour { get; set; }

        // The object of the single selected row; null when none or several rows are selected.
        public object SelectedObject
        {
            get { return SelectedIndices.Count == 1 ? objects[SelectedIndices[0]] : null; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public void AddObjects(ICollection modelObjects)
        {
            foreach (object modelObject in modelObjects)
            {
                objects.Add(modelObject);
            }
            UpdateRows();
        }

        public void AddObject(object modelObject)
        {
            objects.Add(modelObject);
            UpdateRows();
        }

        // The selection is cleared while its rows still exist: Mono fetches the selected rows to clear it.
        public void ClearObjects()
        {
            SelectedIndices.Clear();
            objects.Clear();
            UpdateRows();
        }

        public void RemoveObject(object modelObject)
        {
            SelectedIndices.Clear();
            objects.Remove(modelObject);
            UpdateRows();
        }

        public void RefreshObject(object modelObject)
        {
            int index = objects.IndexOf(modelObject);
            if (index >= 0)
            {
                RedrawItems(index, index, false);
            }
        }

        public int GetItemCount()
        {
            return objects.Count;
        }

        private void UpdateRows()
        {
            VirtualListSize = objects.Count;
            Invalidate();
        }

        protected override void OnRetrieveVirtualItem(RetrieveVirtualItemEventArgs e)
        {
            object modelObject = objects[e.ItemIndex];
            ListViewItem item = new ListViewItem();
            for (int i = 0; i < Columns.Count; i++)
            {
                string text = GetAspect(modelObject, Columns[i] as OLVColumn);
                if (i == 0)
                {
                    item.Text = text;
                }
                else
                {
                    item.SubItems.Add(text);
                }
            }
            e.Item = item;
            base.OnRetrieveVirtualItem(e);
        }

        private static string GetAspect(object modelObject, OLVColumn column)
        {
            if (column == null || string.IsNullOrEmpty(column.AspectName))
            {
                return "";
            }
            var property = modelObject.GetType().GetProperty(column.AspectName);
            return property == null ? "" : Convert.ToString(property.GetValue(modelObject, null));
        }
    }

    public class FastObjectListView : ObjectListView
    {
    }
}
