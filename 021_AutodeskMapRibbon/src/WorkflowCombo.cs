/*
 * Ribbon item that keeps a most-recently-used list of workflow files as WorkflowComboItem entries.
 * The newest entry is at index 0. Entries come from WorkflowCmdStorage.MRUList in Initialize and
 * from the storage's CurrentWorkflowChanged events. Choosing an entry moves it to the top, reports
 * it through WorkflowCmdStorage.UpdateCurrent, and writes the list back to MRUList. A single
 * reusable placeholder item stands for a new, unsaved workflow; it is never reported or stored.
 * Initialize loads the list, and Uninitialize unsubscribes and saves it.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Collections;
using AcMapRibbonWrapper;
using System.ComponentModel;
using Autodesk.Windows;

namespace Autodesk.Map.Ribbon
{
    /// <summary>
    /// Ribbon item that shows a combo box of recently used workflows.
    /// </summary>    
    public class WorkflowCombo : RibbonItem
    {
        /// <summary>
        /// Backing store for Current; it is compared by reference, so assigning the same object
        /// again does nothing.
        /// </summary>
        private object mCurrent;
        private BindingBase mCurrentBinding;
        private BindingBase mItemsBinding;
        private double mfSelectedItemWidth = WorkflowComboBox.DefaultSelectedItemWidth;
        private double mfDropDownHeight = WorkflowComboBox.DefaultDropDownHeight;
        private double mfDropDownWidth = WorkflowComboBox.DefaultDropDownWidth;
        /// <summary>
        /// AddItem trims the list to this count each time it adds an item.
        /// </summary>
        private int mItemsLimit = WorkflowCmdStorage.MaxOfMRU;
        /// <summary>
        /// One placeholder object is reused for every unsaved workflow, so it is inserted at most
        /// once, and RemoveNewItem can remove it by identity.
        /// </summary>
        private WorkflowComboItem newItem = new WorkflowComboItem();
        private ObservableCollection<object> mItems = new ObservableCollection<object>();

        public WorkflowCombo()
        {
            this.ResizeStyle = Autodesk.Windows.RibbonItemResizeStyles.HideText | Autodesk.Windows.RibbonItemResizeStyles.NoGrowOrShrink | Autodesk.Windows.RibbonItemResizeStyles.NoToggleEditing;
            // Subscribing here and again in Initialize does not double up, because Initialize
            // first removes a delegate with the same target and method.
            AcMapRibbonWrapper.WorkflowCmdStorage.CurrentWorkflowChanged += new AcMapRibbonWrapper.OnCurrentWorkflowChanged(WorkflowCmdStorage_CurrentWorkflowChanged);
            WorkflowCmdStorage.WorkflowComboCreated = true;
        }

        private void WorkflowCmdStorage_CurrentWorkflowChanged(object sender, WorkflowChangedEventArgs args)
        {
            // The storage's suppression flag stays true while this handler changes Items and
            // Current, and is cleared at the end.
            WorkflowCmdStorage.SuppressedCurrentWorkflowChanged = true;
            if (args.ChangedType == AcMapRibbonWrapper.WorkflowChangedType.OpenWorkflow)
            {
                // Opening a workflow only adds or promotes its entry; Current is not changed here.
                AddItem(args.NewValue);
            }
            else if (args.ChangedType == WorkflowChangedType.CloseWorkflow)
            {
                // An empty NewValue means the current workflow is now an unsaved one; for example,
                // with CountOfNewWorkflows 3 the placeholder is labelled "Workflow_[3]".
                if (String.IsNullOrEmpty(args.NewValue))
                {
                    newItem.Text = "Workflow_[" + WorkflowCmdStorage.CountOfNewWorkflows.ToString() + "]";
                    if (!Items.Contains(newItem))
                    {
                        Items.Insert(0, newItem);
                    }
                    // OnCurrentChanged returns early for the placeholder, so selecting it sends
                    // nothing to storage and does not rewrite MRUList.
                    Current = newItem;
                }
                else
                {
                    // AddItem returns null when the file no longer exists; in that case Current is
                    // left as it was.
                    WorkflowComboItem item = AddItem(args.NewValue);
                    if (item != null)
                    {
                        Current = item;
                    }
                }
            }
            WorkflowCmdStorage.SuppressedCurrentWorkflowChanged = false;
        }

        /// <summary>
        /// Width of the selected item shown in the combo box 
        /// </summary>
        public double SelectedItemWidth
        {
            get { return mfSelectedItemWidth; }
            set
            {
                // Notifications are raised only on a real change, so bindings are not refreshed
                // when the same width is set again; the same pattern is used by the setters below.
                if (mfSelectedItemWidth != value)
                {
                    mfSelectedItemWidth = value;
                    NotifyPropertyChanged("SelectedItemWidth");
                }
            }
        }

        /// <summary>
        /// Width of the combo box when it is dropped down for selection
        /// </summary>
        public double DropDownWidth
        {
            get { return mfDropDownWidth; }
            set
            {
                if (mfDropDownWidth != value)
                {
                    mfDropDownWidth = value;
                    NotifyPropertyChanged("DropDownWidth");
                }
            }
        }

        /// <summary>
        /// Height of the combo box when it is dropped down for selection
        /// </summary>
        public double DropDownHeight
        {
            get { return mfDropDownHeight; }
            set
            {
                if (mfDropDownHeight != value)
                {
                    mfDropDownHeight = value;
                    NotifyPropertyChanged("DropDownHeight");
                }
            }
        }

        /// <summary>
        /// Maximum number of items kept in the combo box 
        /// </summary>
        public int ItemsLimit
        {
            get { return mItemsLimit; }
            set
            {
                if (mItemsLimit != value)
                {
                    mItemsLimit = value;
                    // Changing the limit does not trim existing items; the new limit is applied on
                    // the next AddItem.
                    NotifyPropertyChanged("ItemsLimit");
                }
            }
        }

        /// <summary>
        /// Items to be shown in combo box 
        /// </summary>
        public ObservableCollection<object> Items
        {
            get
            {
                return mItems;
            }
            private set
            {
                if (object.ReferenceEquals(mItems, value))
                    return;

                mItems = value;
                NotifyPropertyChanged("Items");
            }
        }

        /// <summary>
        /// Binding for the items shown in the combo box.
        /// </summary>
        public BindingBase ItemsBinding
        {
            get
            {
                return mItemsBinding;
            }
            set
            {
                if (object.ReferenceEquals(mItemsBinding, value))
                    return;

                // Setting a non-null binding clears any items added locally.
                if (value != null && Items.Count > 0)
                    Items.Clear();

                mItemsBinding = value;
                NotifyPropertyChanged("ItemsBinding");
            }
        }

        /// <summary>
        /// Current selected item of the combo box.
        /// </summary>
        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Current
        {
            get
            {
                return mCurrent;
            }
            set
            {
                if (object.ReferenceEquals(mCurrent, value))
                    return;

                // OnCurrentChanged runs before mCurrent is assigned, so while it reorders Items
                // and flushes the list, Current still returns the previous item.
                OnCurrentChanged(value);

                mCurrent = value;
                NotifyPropertyChanged("Current");
            }
        }

        /// <summary>
        /// Sets the binding for Current property
        /// </summary>
        public BindingBase CurrentBinding
        {
            get
            {
                return mCurrentBinding;
            }
            set
            {
                if (object.ReferenceEquals(mCurrentBinding, value))
                    return;

                mCurrentBinding = value;
                NotifyPropertyChanged("CurrentBinding");
            }
        }

        /// <summary>
        /// Clones it from another workflow combo instance
        /// </summary>
        public override void CopyFrom(RibbonItem source)
        {
            base.CopyFrom(source);

            WorkflowCombo sourceWc = source as WorkflowCombo;
            if (sourceWc != null)
            {
                DropDownWidth = sourceWc.DropDownWidth;
                DropDownHeight = sourceWc.DropDownHeight;
                SelectedItemWidth = sourceWc.SelectedItemWidth;
                // Items are copied before Current is set, so OnCurrentChanged can find the new
                // current item in this combo's list when it moves it to the top.
                Items.Clear();
                foreach (object item in sourceWc.Items)
                {
                    Items.Add(item);
                }
                // Like any Current assignment, this also reports the item to WorkflowCmdStorage
                // and rewrites MRUList.
                Current = sourceWc.Current;
                ItemsBinding = sourceWc.ItemsBinding;
                CurrentBinding = sourceWc.CurrentBinding;
            }
        }

        /// <summary>
        /// The initialization for workflow combo.
        /// </summary>
        public void Initialize()
        {
            // Removing the handler before adding it leaves exactly one subscription, even after
            // the constructor subscribed or Initialize was called before.
            AcMapRibbonWrapper.WorkflowCmdStorage.CurrentWorkflowChanged -= new AcMapRibbonWrapper.OnCurrentWorkflowChanged(WorkflowCmdStorage_CurrentWorkflowChanged);
            AcMapRibbonWrapper.WorkflowCmdStorage.CurrentWorkflowChanged += new AcMapRibbonWrapper.OnCurrentWorkflowChanged(WorkflowCmdStorage_CurrentWorkflowChanged);
            ArrayList list = WorkflowCmdStorage.MRUList;
            // The list is walked from last to first because AddItem inserts at index 0; for
            // MRUList [A, B, C], it adds C, then B, then A, leaving Items in the order [A, B, C].
            for (int item = list.Count - 1; item >= 0; item--)
            {
                string file = list[item] as string;
                if (!String.IsNullOrEmpty(file))
                {
                    // Empty or non-string entries are skipped, and files that no longer exist are
                    // dropped by AddItem.
                    AddItem(file);
                }
            }
            if (Items.Count > 0)
            {
                // Selecting the top entry reports it to storage, and the flush rewrites MRUList
                // without the files that were dropped.
                Current = Items[0];
            }
        }

        /// <summary>
        /// The uninitialization for workflow combo
        /// </summary>
        public void Uninitialize()
        {
            AcMapRibbonWrapper.WorkflowCmdStorage.CurrentWorkflowChanged -= new AcMapRibbonWrapper.OnCurrentWorkflowChanged(WorkflowCmdStorage_CurrentWorkflowChanged);
            // Saves the final order after unsubscribing, so no later storage event can change the
            // list that was saved.
            this.FlushToRegistry();
        }

        /// <summary>
        /// Called when the current item changes in the combo box
        /// </summary>
        /// <param name="newValue">Current selected item of the combo box </param>
        protected void OnCurrentChanged(object newValue)
        {

            // The placeholder, like null, is ignored: it has no file to report or store.
            if (newValue == null)
                return;

            if (newValue == newItem)
                return;

            // The placeholder is removed before IndexOf so that the index refers to the list as it
            // is after removal; the selected entry then moves to index 0.
            RemoveNewItem();
            Items.Move(Items.IndexOf(newValue), 0);
            string currentFileName = (newValue as WorkflowComboItem).FileName;

            // WorkflowChangedType.None is passed with the chosen file, and the combo itself is
            // passed as the sender.
            WorkflowCmdStorage.UpdateCurrent(this, currentFileName, WorkflowChangedType.None);
            FlushToRegistry();
        }

        private void FlushToRegistry()
        {
            // The list is rebuilt in display order, top first; entries without a FileName, such as
            // the placeholder, are left out, so MRUList holds only real files.
            ArrayList fileList = new ArrayList();
            foreach (object item in Items)
            {
                WorkflowComboItem wkfItem = item as WorkflowComboItem;
                if (wkfItem != null && !String.IsNullOrEmpty(wkfItem.FileName))
                {
                    fileList.Add(wkfItem.FileName);
                }
            }
            WorkflowCmdStorage.MRUList = fileList;
        }

        private void RemoveNewItem()
        {
            Items.Remove(newItem);
        }
        /// <summary>
        /// Adds an item to the combo box. 
        /// </summary>
        /// <param name="fileName">The file name to be added.</param>
        /// <returns>WorkflowComboItem</returns>
        public WorkflowComboItem AddItem(string fileName)
        {
            // If the file does not exist, the method returns before touching Items, so the
            // placeholder and the order stay as they were.
            FileInfo info = new FileInfo(fileName);
            if (!info.Exists)
                return null;

            // The placeholder is removed first, so an opened file takes the top slot instead of
            // sitting below an unsaved workflow.
            RemoveNewItem();

            WorkflowComboItem workflowItem = null;
            bool hasItem = false;

            foreach (object item in Items)
            {
                WorkflowComboItem wkfItem = item as WorkflowComboItem;
                // The third argument makes the comparison case-insensitive, so "C:\W\Roads.xml"
                // and "c:\w\roads.XML" count as the same entry.
                if (string.Compare(wkfItem.FileName, fileName, true) == 0)
                {
                    hasItem = true;
                    workflowItem = wkfItem;
                    break;
                }
            }

            if (hasItem)
            {
                int index = Items.IndexOf(workflowItem);
                if (index != 0)
                {
                    // An existing entry is moved rather than re-created, so its object stays the
                    // same and a Current that refers to it is still valid.
                    Items.Move(index, 0);
                }
            }
            else
            {
                workflowItem = new WorkflowComboItem();
                // The label is the file name with its extension removed: "Roads.xml" has Extension
                // ".xml" at index 5, and Remove(5) leaves "Roads".
                workflowItem.Text = info.Name.Remove(info.Name.LastIndexOf(info.Extension));
                workflowItem.FileName = info.FullName;
                // The full path is also used as the description, so it is shown wherever the
                // ribbon displays item descriptions.
                workflowItem.Description = info.FullName;
                Items.Insert(0, workflowItem);
            }

            // Each call adds at most one item, so removing only the last (oldest) entry keeps
            // Count within the limit; for example, with a limit of 10 and 10 items, a new file
            // makes 11 and the 11th is removed.
            if (Items.Count > mItemsLimit)
            {
                Items.RemoveAt(Items.Count - 1);
            }

            return workflowItem;
        }
    }

    /// <summary>
    /// Combo entry that carries the workflow's full path; AddItem matches it to find duplicates,
    /// and FlushToRegistry collects it for MRUList.
    /// </summary>
    public class WorkflowComboItem : RibbonItem
    {
        /// <summary>
        /// Stays null for the placeholder item, and that is how FlushToRegistry leaves the
        /// placeholder out.
        /// </summary>
        private string fileName;

        public string FileName
        {
            get
            {
                return fileName;
            }
            set
            {
                fileName = value;
            }

        }
    }
}
