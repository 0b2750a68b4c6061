using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Security.Permissions;
using System.ComponentModel;
using System.Collections;
using System.Text;
using Autodesk.Gis.Map.Survey;
using Autodesk.Gis.Map.Survey.UI;
using Autodesk.Gis.Map.Survey.Resources;

namespace Autodesk.Gis.Map.Survey.UI.Controls
{

  /// <summary>
  /// This class encapsulates the common dialog "File Open" and "File Save".
  /// </summary>
  public class CommonFileDetailDialog : System.ComponentModel.Component
  {

    private const int OK_NAME_ID = 1;
    private const int COMBO_NAME_ID = 1148;
    private const int COMBO_TYPES_ID = 1136;

    #region Events and event delegate implementation

    /// <summary>
    /// Occurs when File Selection is changed.
    /// </summary>
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
    private SelectionChangedEventHandler selectionChangedEventHandler;

    /// <summary>
    /// Occurs when File Type is changed.
    /// </summary>
    public delegate void TypeChangedEventHandler(object sender, TypeChangedEventArgs e);
    private TypeChangedEventHandler typeChangedEventHandler;

    /// <summary>
    /// Occurs when Format Type is changed.
    /// </summary>
    public delegate void FormatChangedEventHandler(object sender, FormatChangedEventArgs e);
    private FormatChangedEventHandler formatChangedEventHandler;

    /// <summary>
    /// This event is raised to allow the user to get the panel control content.
    /// Here the user must add all controls to get on the info panel.
    /// </summary>
    public delegate void InitializePanelComponentEventHandler(object sender, EventArgs e);
    private InitializePanelComponentEventHandler initializePanelComponentEventHandler;

    /// <summary>
    /// This delegate to raise when the FileDialog has closed.
    /// </summary>
    public delegate void ClosingEventHandler(object sender, EventArgs e);
    private ClosingEventHandler closingEventHandler;

    /// <summary>
    /// Occurs when File Selection is changed.
    /// </summary>
    public event SelectionChangedEventHandler SelectionChanged
    {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add { selectionChangedEventHandler += value; }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove { selectionChangedEventHandler -= value; }
    }

    /// <summary>
    /// Occurs when File Type is changed.
    /// </summary>
    public event TypeChangedEventHandler TypeChanged
    {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add { typeChangedEventHandler += value; }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove { typeChangedEventHandler -= value; }
    }

    /// <summary>
    /// Occurs when Format Type is changed.
    /// </summary>
    public event FormatChangedEventHandler FormatChanged
    {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add { formatChangedEventHandler += value; }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove { formatChangedEventHandler -= value; }
    }

    /// <summary>
    /// Occurs when is necessary initializate panel info.
    /// </summary>
    public event InitializePanelComponentEventHandler InitializePanelComponent
    {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add { initializePanelComponentEventHandler += value; }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove { initializePanelComponentEventHandler -= value; }
    }

    /// <summary>
    /// Occurs when the File dialog is closed.
    /// </summary>
    public event ClosingEventHandler Closing
    {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add { closingEventHandler += value; }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove { closingEventHandler -= value; }
    }


    /// <summary>
    /// Raises the InitializePanelComponentEventHandler event.
    /// </summary>
    /// <param name="e"></param>
    protected virtual void OnInitializePanelComponent(object sender, EventArgs e)
    {
      if (initializePanelComponentEventHandler != null)
        this.initializePanelComponentEventHandler(sender, e);
    }

    /// <summary>
    /// Raises the SelectionChangedEventHandler event.
    /// </summary>
    /// <param name="e"></param>
    protected virtual void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      if (selectionChangedEventHandler != null)
        this.selectionChangedEventHandler(sender, e);
    }

    /// <summary>
    /// Raises the Closing event.
    /// </summary>
    /// <param name="e"></param>
    protected virtual void OnClosing(object sender, EventArgs e)
    {
      if (closingEventHandler != null)
        this.closingEventHandler(sender, e);
    }

    /// <summary>
    /// Raises the TypeChangedEventHandler event.
    /// </summary>
    /// <param name="e"></param>
    protected virtual void OnTypeChanged(object sender, TypeChangedEventArgs e)
    {
      if (typeChangedEventHandler != null)
        this.typeChangedEventHandler(sender, e);
    }

    /// <summary>
    /// Raises the FormatChangedEventHandler event.
    /// </summary>
    /// <param name="e"></param>
    protected virtual void OnFormatChanged(object sender, FormatChangedEventArgs e)
    {
      // The chosen index is stored before handlers run so they can read FormatIndex.
      formatIndex = e.NewIndexFormat;
      if (formatChangedEventHandler != null)
        this.formatChangedEventHandler(sender, e);
    }

    #endregion

    /// <summary>
    /// 6208 is the default flag set; Reset restores the same value.
    /// </summary>
    private int options = 6208;

    private string filter;   // Filter string
    private int filterIndex = 1;  // Filter index, one based
    private string title;        //title
    private string defaultExt;    // default extension
    private string initialDir;   // initial directory
    private string[] fileNames;  // the file chosen
    private NativeMethods.UnsafeNativeMethods.CharBuffer charBuffer;
    
    //NOTE: 68096: this will be used as info panel with preview tab.
    private Panel infoPanel = new Panel();
    //NOTE: 68096: this label and combos will be used to Show DWG Formats.
    private Label infoLblFormat = new Label();
    private ComboBox infoCboFormat = new ComboBox();
    private int panelMaxWidth = -1;
    private bool addExtension = true;
    private bool enableFormatOption = true;
    private bool enablePreviewPanel = true;
    private int formatIndex = -1;

    #region properties

    [DefaultValue(true)]
    public virtual bool EnablePreviewPanel
    {
        get { return enablePreviewPanel; }
        set { this.enablePreviewPanel = value; }
    }

    [DefaultValue(true)]
    public virtual bool EnableFormatOption
    {
        get { return enableFormatOption; }
        set { this.enableFormatOption = value; }
    }

    [DefaultValue(true)]
    public virtual bool AddExtension
    {
        get { return addExtension; }
        set { this.addExtension = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the dialog box allows only valid Win32 filenames to be entered-that is, filenames with a maximum of MAX_PATH characters; whose directory path can be discovered; and whose drive letter is valid.
    /// </summary>
    [DefaultValue(true)]
    public virtual bool CheckFileExists
    {
      get { return GetOption(NativeMethods.OpenFileNameFlags.FileMustExist); }
      set { SetOption(NativeMethods.OpenFileNameFlags.FileMustExist, value); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the dialog box displays a warning if the user specified a path that does not exist.
    /// </summary>
    [DefaultValue(true)]
    public virtual bool CheckPathExists
    {
      get { return GetOption(NativeMethods.OpenFileNameFlags.PathMustExist); }
      set { SetOption(NativeMethods.OpenFileNameFlags.PathMustExist, value); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the dialog box returns the location of the file referenced by the shortcut or whether it returns the location of the shortcut (.LNK).
    /// </summary>
    [DefaultValue(true)]
    public virtual bool DereferenceLinks
    {
      get { return !GetOption(NativeMethods.OpenFileNameFlags.NoDereferenceLinks); }
      set { SetOption(NativeMethods.OpenFileNameFlags.NoDereferenceLinks, !value); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the dialog box restores the current directory before closing.
    /// </summary>
    [DefaultValue(false)]
    public virtual bool RestoreDirectory
    {
      get { return GetOption(NativeMethods.OpenFileNameFlags.NoChangeDir); }
      set { SetOption(NativeMethods.OpenFileNameFlags.NoChangeDir, value); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the Help button is displayed in the dialog box.
    /// </summary>
    [DefaultValue(false)]
    public virtual bool ShowHelp
    {
      get { return GetOption(NativeMethods.OpenFileNameFlags.ShowHelp); }
      set { SetOption(NativeMethods.OpenFileNameFlags.ShowHelp, value); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the dialog box accepts only valid Win32 file names.
    /// </summary>    
    [DefaultValue(true)]
    public virtual bool ValidateNames
    {
      get { return !GetOption(NativeMethods.OpenFileNameFlags.NoValidate); }
      set { SetOption(NativeMethods.OpenFileNameFlags.NoValidate, !value); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the dialog box allows multiple files to be selected.
    /// </summary>
    [DefaultValue(false)]
    public virtual bool Multiselect
    {
      get { return GetOption(NativeMethods.OpenFileNameFlags.AllowMultiSelect); }
      set { SetOption(NativeMethods.OpenFileNameFlags.AllowMultiSelect, value); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the read-only check box is selected.
    /// </summary>
    [DefaultValue(false)]
    public virtual bool ReadOnlyChecked
    {
      get { return GetOption(NativeMethods.OpenFileNameFlags.ReadOnly); }
      set { SetOption(NativeMethods.OpenFileNameFlags.ReadOnly, value); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the Save As dialog box displays a warning if the user specifies a file name that already exists.
    /// </summary>
    [DefaultValue(false)]
    public virtual bool OverwritePrompt
    {
      get { return GetOption(NativeMethods.OpenFileNameFlags.OverWritePrompt); }
      set { SetOption(NativeMethods.OpenFileNameFlags.OverWritePrompt, value); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the Read-Only check box is visible.
    /// </summary>
    [DefaultValue(true)]
    public virtual bool ShowReadOnly
    {
      get { return !GetOption(NativeMethods.OpenFileNameFlags.HideReadOnly); }
      set { SetOption(NativeMethods.OpenFileNameFlags.HideReadOnly, !value); }
    }

    /// <summary>
    /// Gets the file names of all selected files in the dialog box.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual string[] FileNames
    {
      get
      {
        if (fileNames == null)
          return new string[0];
        return (string[])fileNames.Clone();
      }
    }

    /// <summary>
    /// Gets or sets a string containing the file name selected in the file dialog box.
    /// </summary>
    [DefaultValue("")]
    public virtual string FileName
    {
      get
      {
        // Only the first entry is checked, so an array holding one empty string also yields "".
        if (fileNames == null || fileNames[0].Length == 0)
          return "";
        return fileNames[0];
      }
      set
      {
        if (value == null)
        {
          fileNames = null;
        }
        else
        {
          fileNames = new string[1] { value };
        }
      }
    }

    /// <summary>
    /// Gets or sets a string containing the title bar caption of the dialog box.
    /// </summary>
    [DefaultValue("")]
    public virtual string Title
    {
      get
      {
        if (title == null)
          return "";
        return title;
      }
      set
      {
        title = value;
      }
    }

    /// <summary>
    /// Gets or sets a string a file filter.
    /// </summary>   
    [DefaultValue("")]
    public virtual string Filter
    {
      get
      {
        return filter == null ? "" : filter;
      }
      set
      {
        if (value != filter)
        {
          if (value != null && value.Length > 0)
          {
            string[] parts = value.Split('|');
            // A filter must alternate description and pattern, so an odd number of '|' separated
            // parts is rejected; an empty string is stored as null.
            if (parts == null || parts.Length % 2 != 0)
              throw new ArgumentException(LocalizedStrings.GetString("FdInvalidFilter"));
          }
          else
          {
            value = null;
          }

          filter = value;
        }
      }
    }

    /// <summary>
    /// Gets or Sets the initial directory displayed by the dialog box.
    /// </summary>
    [DefaultValue("")]
    public virtual string InitialDirectory
    {
      get
      {
        return initialDir == null ? "" : initialDir;
      }
      set
      {
        initialDir = value;
      }
    }

    /// <summary>
    /// Gets or sets the index track of DWG File Format selected.
    /// </summary>
    [DefaultValue(0)]
    public int FormatIndex
    {
      get { return formatIndex; }
      set { formatIndex = value; }
    }

     /// <summary>
    /// Gets or sets array of string to show as items in the file format ComboBox.
    /// </summary>
    public string[] Formats
    {
      get { return formats; }
      set { formats = value; }
    }

    /// <summary>
    /// Gets or sets the index of list filter selected.
    /// </summary>  
    [DefaultValue(1)]
    public int FilterIndex
    {
      get { return filterIndex; }
      set { filterIndex = value; }
    }

    /// <summary>
    /// Gets or sets any value set by the user for the FileDialog.
    /// </summary>
    [Browsable(false)]
    public object Tag
    {
      get { return tag; }
      set { tag = value; }
    }

    /// <summary>
    /// Gets or sets define file extension.
    /// </summary>
    [DefaultValue("")]
    public string DefaultExt
    {
      get
      {
        if (defaultExt == null)
          return "";
        return defaultExt;
      }
      set
      {
        if (value != null)
        {
          // A leading dot is stripped so ".dwg" and "dwg" are stored the same; only an empty
          // string becomes null.
          if (value.StartsWith("."))
          {
            value = value.Substring(1);
          }
          else if (value.Length == 0)
          {
            value = null;
          }
        }
        defaultExt = value;
      }
    }

    /// <summary>
    /// define width of info panel.
    /// </summary>
    [DefaultValue(-1)]
    public int PanelMaxWidth
    {
      get { return panelMaxWidth; }
      // Zero or negative widths mean no limit and are stored as -1.
      set { panelMaxWidth = value > 0 ? value : -1; }
    }

    //NOTE: 68096: Internal property to ComboBox control to can add items during event
    //OnInitializePanelComponent of this class.
    internal Label InfoLblFormat
    {
      get { return this.infoLblFormat; }
    }

    internal ComboBox InfoCboFormat
    {
      get { return this.infoCboFormat; }
    }

    /// <summary>
    /// Gets the InfoPanel to can add controls at it.
    /// </summary>
    public Panel InfoPanel
    {
      get { return this.infoPanel; }
    }

    private int Options
    {
      get
      {
        // Only the flag bits in this mask are passed to the dialog; Explorer, hook and sizing are
        // added separately in ShowDialog.
        return options & 0x101B1F;
      }
    }

    /// <summary>
    /// Gets if the option passed is On at the Dialog.
    /// </summary>
    /// <param name="option"></param>
    /// <returns></returns>
    internal bool GetOption(NativeMethods.OpenFileNameFlags option)
    {
      return (options & (int)option) != 0;
    }

    /// <summary>
    /// Sets at the dialog the option To property.
    /// </summary>
    /// <param name="option"></param>
    /// <param name="value"></param>
    internal void SetOption(NativeMethods.OpenFileNameFlags option, bool value)
    {
      if (value)
        options |= (int)option;
      else options &= ~(int)option;
    }


    #endregion

    #region HOOK to catch the Dialog Win Messages.

    /// <summary>
    /// This private class implements the NativeWindow to add extend functionality
    /// to FileDialogs
    /// </summary>
    private class OpenDialogMsgCatcher : NativeWindow
    {

      private const int CONTENT_PANEL_ID = 0x461;//1121
      //NOTE: get it from WS labels.
      private const int LBL_NAME_ID = 0x452;//1090
      private const int LBL_TYPES_ID = 0x451;//1089
      private const int COMBO_NAME_ID = 1148;
      private const int COMBO_TYPES_ID = 1136;
      private const int PANEL_GAP_FACTOR = 3;

      CommonFileDetailDialog parent;
      bool initializated;
      int deltaSize = 0;
      Size initDialogSize = Size.Empty;

      public OpenDialogMsgCatcher(IntPtr handle, CommonFileDetailDialog parent, Size initDialogSize, int deltaSize)
      {
        this.deltaSize = deltaSize;
        this.parent = parent;
        this.initDialogSize = initDialogSize;
        AssignHandle(handle);
      }

      public override void ReleaseHandle()
      {
        base.ReleaseHandle();
        this.parent = null;
      }

      protected override void WndProc(ref Message m)
      {

        switch (m.Msg)
        {
          case 0x111: // WM_COMMAND
            int wParam = m.WParam.ToInt32();
            // HIWORD is the notification code and LOWORD is the control id of the WM_COMMAND.
            short hi = (short)(((wParam & 0xffff0000) >> 16) & 0x0000ffff); //HIWORD of wParam
            short low = (short)(wParam & 0x0000ffff); // LOWORD of wParam
            if (low == COMBO_NAME_ID)
            {
              switch (hi)
              {
                // These notification codes from the file name combo are treated like a selection
                // change, so the selection event also fires when the name is typed or picked
                // rather than only on CDN_SELCHANGE.
                case 0x5:// select item in combobox
                case 0x6:
                case 0x9:
                  //NOTE refresh file selected and update button Open
                  IntPtr buttonOk = IntPtr.Zero;
                  SelectionChangedEventArgs eventArgs = null;
                  StringBuilder pathbuilder = new StringBuilder(260);
                  NativeMethods.UnsafeNativeMethods.SendMessage(Handle, 1125, 260, pathbuilder); // CDM_GETFILEPATH
                  buttonOk = NativeMethods.UnsafeNativeMethods.GetDlgItem(Handle, OK_NAME_ID);
                  eventArgs = new SelectionChangedEventArgs(pathbuilder.ToString(),
                      SelectionChangedEventArgs.SelectionType.File, false);
                  if (NativeMethods.UnsafeNativeMethods.IsWindowEnabled(buttonOk))
                  {
                    eventArgs.EnableOkButton = true;
                  }
                  parent.OnSelectionChanged(parent, eventArgs);
                  NativeMethods.UnsafeNativeMethods.EnableWindow(buttonOk, eventArgs.EnableOkButton);
                  break;
              }
            }
            break;

          case 0x18: // WM_SHOWWINDOW

            // WM_SHOWWINDOW can arrive more than once; the panels are reparented and the dialog
            // resized only the first time.
            if(!initializated)
            {
              initializated = true;

              if (parent.EnablePreviewPanel)
              {
                NativeMethods.UnsafeNativeMethods.SetParent(parent.InfoPanel.Handle, Handle);
                // With the preview panel on, the dialog is widened to 1.2 times its size measured
                // at WM_INITDIALOG, so 600 wide becomes 720.
                NativeMethods.UnsafeNativeMethods.SetWindowPos(Handle, IntPtr.Zero, 0, 0, (int)(initDialogSize.Width * 1.2), initDialogSize.Height, NativeMethods.SetWindowPosFlags.SWP_USESIZE);
              }

              if (parent.EnableFormatOption)
              {
                //NOTE: 68096: add components for format tipe drawing
                NativeMethods.UnsafeNativeMethods.SetParent(parent.InfoLblFormat.Handle, Handle);
                NativeMethods.UnsafeNativeMethods.SetParent(parent.InfoCboFormat.Handle, Handle);

                // A format index out of range of the combo items falls back to the first item; the
                // combo always has at least one item because WM_INITDIALOG adds a placeholder when
                // no formats are set.
                if(parent.FormatIndex >= 0 && parent.FormatIndex < parent.InfoCboFormat.Items.Count)
                    parent.InfoCboFormat.SelectedIndex = parent.FormatIndex;
                else
                    parent.InfoCboFormat.SelectedIndex = 0;
              }

              //NOTE: adapt old size and location to combo and label.
              FindAndResizePanels();
            }
            break;

        case 0x214: // WM_SIZING
          FindAndResizePanels();
          break;
        case 0x282: // WM_IME_NOTIFY
          // Only a wParam of 1 is reported as closing.
          if (m.WParam == (IntPtr)1)
          {
            //Notify Closing to Main class.
            parent.OnClosing(parent, new EventArgs());
          }
          break;
        }
        // Every message, handled or not, is still passed to the dialog's own procedure.
        base.WndProc(ref m);
      }

      private void FindAndResizePanels()
      {

        IntPtr panel = NativeMethods.UnsafeNativeMethods.GetDlgItem(Handle, CONTENT_PANEL_ID);
        if (panel != IntPtr.Zero)
        {
          if (parent.EnablePreviewPanel)
          {
            Rectangle client = new Rectangle(0, 0, 0, 0);
            Rectangle clientPanel = new Rectangle(0, 0, 0, 0);
            NativeMethods.RECT rc = new NativeMethods.RECT();
            NativeMethods.UnsafeNativeMethods.GetClientRect(Handle, ref rc);
            client.X = rc.left;
            client.Y = rc.top;
            client.Width = rc.right - rc.left;
            client.Height = rc.bottom - rc.top;

            NativeMethods.RECT zp = new NativeMethods.RECT();
            NativeMethods.UnsafeNativeMethods.GetWindowRect(panel, ref zp);
            NativeMethods.POINT ulp = new NativeMethods.POINT();
            ulp.X = zp.left;
            ulp.Y = zp.top;
            NativeMethods.UnsafeNativeMethods.ScreenToClient(Handle, ref ulp);
            NativeMethods.POINT brp = new NativeMethods.POINT();
            brp.X = zp.right;
            brp.Y = zp.bottom;
            NativeMethods.UnsafeNativeMethods.ScreenToClient(Handle, ref brp);
            clientPanel.X = ulp.X;
            clientPanel.Width = brp.X - ulp.X;
            clientPanel.Y = ulp.Y;
            clientPanel.Height = brp.Y - ulp.Y;

            // The list area and info panel share the width from the list's left edge to the
            // client's right edge; the list gets half plus the gap factor, e.g. 600 gives the list
            // 303.
            int srcW = client.Right - clientPanel.Left;

            clientPanel.Width = (int)(srcW / 2) + PANEL_GAP_FACTOR;

            // Nine pixels are left for the 6-pixel gap before the info panel and a 3-pixel right
            // margin, matching infoRect below.
            int destW = client.Right - clientPanel.Right - 9;

            // When the info panel would exceed PanelMaxWidth, the surplus goes back to the list,
            // so the panel never grows wider than that limit.
            if (parent.PanelMaxWidth > 0 && destW > parent.PanelMaxWidth)
              clientPanel.Width += destW - parent.PanelMaxWidth;

            NativeMethods.UnsafeNativeMethods.MoveWindow(panel, clientPanel.Left, clientPanel.Top, clientPanel.Width, clientPanel.Height, true);
            Rectangle infoRect = new Rectangle(clientPanel.Right + 6, clientPanel.Top, client.Right - clientPanel.Right - 9, clientPanel.Bottom - clientPanel.Top);
            NativeMethods.UnsafeNativeMethods.MoveWindow(parent.InfoPanel.Handle, infoRect.X, infoRect.Y, infoRect.Width, infoRect.Height, true);
          }

          //NOTE: Location Controls formats on left side of button (Open/Save) and
          //Resize controls if dialog has changed size.
          if (parent.EnableFormatOption)
          {
            //update combo format location
            IntPtr combo = NativeMethods.UnsafeNativeMethods.GetDlgItem(Handle, COMBO_NAME_ID);
            IntPtr label = NativeMethods.UnsafeNativeMethods.GetDlgItem(Handle, LBL_NAME_ID);
            IntPtr parentWin = NativeMethods.UnsafeNativeMethods.GetParent(combo);

            NativeMethods.RECT rcCombo = new NativeMethods.RECT();
            NativeMethods.RECT rcComboLoc = new NativeMethods.RECT();
            NativeMethods.RECT rcLabel = new NativeMethods.RECT();

            NativeMethods.UnsafeNativeMethods.GetWindowRect(combo, ref rcCombo);

            NativeMethods.POINT comboLoc = new NativeMethods.POINT();
            comboLoc.X = rcCombo.left;
            comboLoc.Y = rcCombo.bottom;
            // Screen coordinates are turned into coordinates of the combo's parent so MoveWindow
            // places controls in that window's space.
            NativeMethods.UnsafeNativeMethods.ScreenToClient(parentWin, ref comboLoc);

            NativeMethods.UnsafeNativeMethods.GetWindowRect(label, ref rcComboLoc);

            NativeMethods.POINT labelLoc = new NativeMethods.POINT();
            labelLoc.X = rcComboLoc.left;
            labelLoc.Y = rcComboLoc.bottom;
            NativeMethods.UnsafeNativeMethods.ScreenToClient(parentWin, ref labelLoc);

            //NOTE this must be only ones file format combo with default items.
            IntPtr cboTypes = NativeMethods.UnsafeNativeMethods.GetDlgItem(Handle, COMBO_TYPES_ID);
            // The file type row is pushed one row down, leaving the slot directly under the file
            // name combo for the format combo and label.
            NativeMethods.UnsafeNativeMethods.MoveWindow(cboTypes, comboLoc.X,
                comboLoc.Y + rcCombo.Height + (2 * deltaSize), rcCombo.Width, rcCombo.Height, true);
            NativeMethods.UnsafeNativeMethods.MoveWindow(parent.InfoCboFormat.Handle, comboLoc.X,
                comboLoc.Y + deltaSize , rcCombo.Width, rcCombo.Height, true);

            //update label format location
            IntPtr lblTypes = NativeMethods.UnsafeNativeMethods.GetDlgItem(Handle, LBL_TYPES_ID);
            NativeMethods.UnsafeNativeMethods.GetClientRect(lblTypes, ref rcLabel);
            NativeMethods.UnsafeNativeMethods.MoveWindow(lblTypes, labelLoc.X,
                comboLoc.Y + rcCombo.Height + (2 * deltaSize), rcLabel.Width, rcLabel.Height, true);
            NativeMethods.UnsafeNativeMethods.MoveWindow(parent.InfoLblFormat.Handle, labelLoc.X,
                comboLoc.Y + deltaSize, rcLabel.Width, rcLabel.Height, true);

          }
        }
      }
    }

    #endregion

    #region internals

    private string[] GetMultiselectFiles(NativeMethods.UnsafeNativeMethods.CharBuffer charBuffer)
    {
      string dir = charBuffer.GetString();
      string fileName = charBuffer.GetString();

      // With a single selection the first string holds the full path and no names follow, so it is
      // returned as the only file.
      if (fileName.Length == 0)
        return new string[] { dir };

      // Directory and names are joined with one backslash; a directory already ending in one is
      // left as is.
      if (dir[dir.Length - 1] != '\\')
        dir = dir + "\\";

      ArrayList retFiles = new ArrayList();

      do
      {
        // Names that are already rooted, starting with a backslash or a drive like C:\, are not
        // prefixed with the directory.
        if (fileName[0] != '\\' && (fileName.Length <= 3 || fileName[1] != ':' || fileName[2] != '\\'))
          fileName = dir + fileName;

        retFiles.Add(fileName);
        fileName = charBuffer.GetString();
      }
      while (fileName.Length > 0);

      return (string[])retFiles.ToArray(typeof(string));
    }

    private static string MakeFilterString(string s, bool dereferenceLinks)
    {
      if (s == null || s.Length == 0)
      {
        // With no filter and link dereferencing on, an all-files filter is used on Windows 2000
        // and later; otherwise a null filter stays null.
        if (dereferenceLinks && Environment.OSVersion.Version.Major >= 5)
        {
          s = " |*.*";
        }
        else
        {
          if (s == null)
            return null;
        }
      }

      int length = s.Length;
      // Two extra characters give the double null terminator the native filter list needs; the
      // second is written explicitly below.
      char[] filter = new char[length + 2];
      s.CopyTo(0, filter, 0, length);

      // Replace any '|' characters with \0
      for (int i = 0; i < length; i++)
      {
        if (filter[i] == '|')
          filter[i] = '\0';
      }

      filter[length + 1] = '\0';
      return new string(filter);
    }

    #endregion

    // HOOK: 68096 vars

    private string[] formats = null;
    //NOTE: to pass some data and catch it.
    private object tag;

    public CommonFileDetailDialog()
    {
      //NOTE: We use from LocalizedStrings resources file the string to add to label and define some functionality
      //of combo box format.
      this.infoLblFormat.Text = LocalizedStrings.GetString("OpenDialogFormat");
      this.infoLblFormat.AutoSize = false;
      this.infoCboFormat.Sorted = false;
      this.infoCboFormat.DropDownStyle = ComboBoxStyle.DropDownList;
      this.infoCboFormat.SelectedIndexChanged += new System.EventHandler(this.infoCboFormat_SelectedIndexChanged);
    }


    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing"></param>
    protected override void Dispose(bool disposing)
    {
      if (odHookHandler != null)
      {
        odHookHandler.ReleaseHandle();
      }

      base.Dispose(disposing);
    }

    private static void MoveToScreenCenter(IntPtr hWnd)
    {
      NativeMethods.RECT rc = new NativeMethods.RECT();
      NativeMethods.UnsafeNativeMethods.GetWindowRect(hWnd, ref rc);
      //Remember that we are adding the multimonitor support here... 
      Rectangle screenrect = System.Windows.Forms.Screen.GetWorkingArea(Control.MousePosition);
      // The window is centred horizontally and placed one third down the working area of the
      // screen under the mouse, so a 400-high window in a 1000-high area starts 200 from its top.
      int x = screenrect.X + (screenrect.Width - rc.right + rc.left) / 2;
      int y = screenrect.Y + (screenrect.Height - rc.bottom + rc.top) / 3;
      NativeMethods.UnsafeNativeMethods.SetWindowPos(hWnd, IntPtr.Zero, x, y, 0, 0, NativeMethods.SetWindowPosFlags.SWP_USEMOVE);
    }

    private void infoCboFormat_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Clearing formatIndex first means it stays -1 unless real formats are set and
        // OnFormatChanged stores the new index.
        formatIndex = -1;
        if (enableFormatOption && formats != null && formats.Length > 0)
            OnFormatChanged(this, new FormatChangedEventArgs(this.infoCboFormat.SelectedIndex));
    }

    [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
    [SecurityPermission(SecurityAction.InheritanceDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
    protected virtual IntPtr HookProc(IntPtr hWnd, int msg, IntPtr wparam, IntPtr lparam)
    {
      switch (msg)
      {
        case 0x110: // WM_INITDIALOG
          /// NOTE keep dialog handle
          IntPtr parentWindow = NativeMethods.UnsafeNativeMethods.GetParent(hWnd);
          /// NOTE obtain dialog Rect to later resize accord to add containers
          NativeMethods.RECT rectPreview = new NativeMethods.RECT();
          int deltaSize = 0;
          NativeMethods.UnsafeNativeMethods.GetWindowRect(parentWindow, ref rectPreview);

          //NOTE: 68096: Add formats elements to ComboBox of dialog.
          if (enableFormatOption)
          {
            infoCboFormat.SelectedIndexChanged -= new System.EventHandler(this.infoCboFormat_SelectedIndexChanged);
            infoCboFormat.Items.Clear();
            infoCboFormat.SelectedIndexChanged += new System.EventHandler(this.infoCboFormat_SelectedIndexChanged);
            if (formats != null && formats.Length > 0)
            {
              foreach (string format in formats)
              {
                infoCboFormat.Items.Add(format);
              }
            }
            else infoCboFormat.Items.Add(LocalizedStrings.GetString("NoneFormat"));

            IntPtr combo = NativeMethods.UnsafeNativeMethods.GetDlgItem(parentWindow, COMBO_NAME_ID);
            IntPtr cboTypes = NativeMethods.UnsafeNativeMethods.GetDlgItem(parentWindow, COMBO_TYPES_ID);
            NativeMethods.RECT rcCombo = new NativeMethods.RECT();
            NativeMethods.RECT rcCboFile = new NativeMethods.RECT();
            NativeMethods.UnsafeNativeMethods.GetWindowRect(combo, ref rcCombo);
            NativeMethods.UnsafeNativeMethods.GetWindowRect(cboTypes, ref rcCboFile);
            // deltaSize is the vertical gap between the file name combo and the file type combo;
            // the dialog grows by one combo height plus that gap to make room for the format row.
            deltaSize = rcCboFile.top - rcCombo.bottom;
            rectPreview.Height += (deltaSize + rcCombo.Height);
            NativeMethods.UnsafeNativeMethods.SetWindowPos(parentWindow, IntPtr.Zero,
                rectPreview.left, rectPreview.top, rectPreview.Width, rectPreview.Height,
                NativeMethods.SetWindowPosFlags.SWP_USESIZE);

            // The SetFocus calls go first to the format combo and then back to the file name
            // combo, so the format combo is redrawn yet keyboard focus ends on the file name.
            infoCboFormat.SelectionLength = 0;

            /// NOTE: set focus to be sure actualize renderize.
            NativeMethods.UnsafeNativeMethods.SetFocus(this.infoCboFormat.Handle);
            NativeMethods.UnsafeNativeMethods.SetFocus(combo);
          }

          /// NOTE: raise event to can add controls before last Resize.
          if (enablePreviewPanel)
          {
            OnInitializePanelComponent(this, new EventArgs());
          }

          // The catcher subclasses the real dialog window (the hook's parent), not the hook's
          // child window, so it sees WM_SHOWWINDOW, WM_SIZING and WM_COMMAND for the whole dialog.
          odHookHandler = new OpenDialogMsgCatcher(parentWindow, this,
              new Size(rectPreview.Width, rectPreview.Height), deltaSize);

          /// NOTE: this trigger add elements and sort when the dialog is shown.
          OnTypeChanged(this, new TypeChangedEventArgs(-1, filterIndex));
          MoveToScreenCenter(parentWindow);

          break;

        case 0x4E: // WM_NOTIFY
          NativeMethods.OFNOTIFY notify = (NativeMethods.OFNOTIFY)Marshal.PtrToStructure(
                                                                  lparam,
                                                                  typeof(NativeMethods.OFNOTIFY));

          IntPtr ptr = IntPtr.Zero;
          SelectionChangedEventArgs eventargs = null;

          switch ((int)notify.hdr.code)
          {
            //NOTE: 68096: Event raised when type file is changed, here we call event TypeChanged. To change
            //items at combobox and its heigth of drop down list.
            case -607: // CDN_TYPECHANGE

              int newFilterIndex;
              // The hook receives a copy through notify.OPENFILENAME; the new filter index is read
              // from there, and the previous one is kept to report both in the event.
              NativeMethods.UnsafeNativeMethods.OPENFILENAME_I ofni = (NativeMethods.UnsafeNativeMethods.OPENFILENAME_I)Marshal.PtrToStructure(notify.OPENFILENAME, typeof(NativeMethods.UnsafeNativeMethods.OPENFILENAME_I));
              newFilterIndex = filterIndex;
              filterIndex = ofni.nFilterIndex;
              OnTypeChanged(this, new TypeChangedEventArgs(newFilterIndex, filterIndex));
              break;
            //Folder selection changed
            case -603: // CDN_FOLDERCHANGE
              {

                StringBuilder pathbuilder = new StringBuilder(260);
                ptr = NativeMethods.UnsafeNativeMethods.GetParent(hWnd);

                // CDM_GETFOLDERPATH fills at most 260 characters, matching the builder capacity.
                NativeMethods.UnsafeNativeMethods.SendMessage(ptr, 1126, 260, pathbuilder); // CDM_GETFOLDERPATH

                ptr = NativeMethods.UnsafeNativeMethods.GetDlgItem(ptr, OK_NAME_ID);

                eventargs = new SelectionChangedEventArgs(pathbuilder.ToString(),
                        SelectionChangedEventArgs.SelectionType.Folder, false);

                // The event starts with the OK button's current state; a handler may change
                // EnableOkButton, and the result is always applied back to the button.
                if (NativeMethods.UnsafeNativeMethods.IsWindowEnabled(ptr))
                {
                  eventargs.EnableOkButton = true;
                }
                OnSelectionChanged(this, eventargs);
                NativeMethods.UnsafeNativeMethods.EnableWindow(ptr, eventargs.EnableOkButton);
                break;
              }
            //File selection changed
            case -602: // CDN_SELCHANGE
              {
                StringBuilder pathbuilder = new StringBuilder(260);
                IntPtr dialogWindow = NativeMethods.UnsafeNativeMethods.GetParent(hWnd);
                NativeMethods.UnsafeNativeMethods.SendMessage(dialogWindow, 1125, 260, pathbuilder); // CDM_GETFILEPATH

                ptr = NativeMethods.UnsafeNativeMethods.GetDlgItem(dialogWindow, OK_NAME_ID);
                eventargs = new SelectionChangedEventArgs(pathbuilder.ToString(),
                    SelectionChangedEventArgs.SelectionType.File, false);

                if (NativeMethods.UnsafeNativeMethods.IsWindowEnabled(ptr))
                {
                  eventargs.EnableOkButton = true;
                }
                OnSelectionChanged(this, eventargs);
                NativeMethods.UnsafeNativeMethods.EnableWindow(ptr, eventargs.EnableOkButton);

                NativeMethods.UnsafeNativeMethods.OPENFILENAME_I ofn = (NativeMethods.UnsafeNativeMethods.OPENFILENAME_I)Marshal.PtrToStructure(notify.OPENFILENAME, typeof(NativeMethods.UnsafeNativeMethods.OPENFILENAME_I));

                int top = (int)NativeMethods.UnsafeNativeMethods.SendMessage(new HandleRef(this, dialogWindow),
                        1124, IntPtr.Zero, IntPtr.Zero); // CDM_GETSPEC

                // CDM_GETSPEC returns the length of the typed file spec; it only grows the buffer
                // when that spec does not fit in nMaxFile characters, which can happen when many
                // files are multiselected.
                if (top > ofn.nMaxFile)
                {
                  // A failure while growing is swallowed, leaving the original buffer and size in
                  // place.
                  try
                  {
                    // The new buffer is sized from CDM_GETSPEC's reported length plus 2048 spare
                    // characters, so a spec of 9000 characters gets a 11048-character buffer.
                    int newsize = top + 2048;
                    NativeMethods.UnsafeNativeMethods.CharBuffer cb = NativeMethods.UnsafeNativeMethods.CharBuffer.CreateBuffer(newsize);
                    IntPtr ptrBuf = cb.AllocCoTaskMem();
                    // The old buffer is freed and the new one is written back into the
                    // OPENFILENAME that the dialog itself reads, so the dialog never keeps a
                    // pointer to freed memory; charBuffer is swapped too so ShowDialog reads
                    // results from the larger buffer.
                    Marshal.FreeCoTaskMem(ofn.lpstrFile);
                    ofn.lpstrFile = ptrBuf;
                    ofn.nMaxFile = newsize;
                    this.charBuffer = cb;
                    // Both structures are written back through their native pointers; without this
                    // the dialog would keep using the old, too small buffer.
                    Marshal.StructureToPtr(ofn, notify.OPENFILENAME, true);
                    Marshal.StructureToPtr(notify, lparam, true);
                  }
                  catch
                  {
                  }
                }
                break;
              }
          }
          break;
      }
      return IntPtr.Zero;
    }

    #region Hook data members and methods

    OpenDialogMsgCatcher odHookHandler = null;

    #endregion

    /// <summary>
    /// Shows the form in the result of the user pressing the OK button.
    /// </summary>
    /// <returns></returns>
    public DialogResult ShowDialog()
    {
      return this.ShowDialog(null);
    }

    /// <summary>
    /// Shows the form in the result of the user pressing the OK button for a particular
    /// parent window.
    /// </summary>
    /// <param name="owner"></param>
    /// <returns></returns>
    public DialogResult ShowDialog(IWin32Window owner)
    {
      bool returnValue;
      // The delegate is kept in a local for the whole call, since the native dialog calls back
      // through it until it closes.
      NativeMethods.UnsafeNativeMethods.WndProc hookProcPtr = new NativeMethods.UnsafeNativeMethods.WndProc(this.HookProc);
      NativeMethods.UnsafeNativeMethods.OPENFILENAME_I openFileName = new NativeMethods.UnsafeNativeMethods.OPENFILENAME_I();
      try
      {
        // The file buffer holds 8192 characters; nMaxFile below must match this size.
        this.charBuffer = NativeMethods.UnsafeNativeMethods.CharBuffer.CreateBuffer(8192);
        //68096: NOTE replace file name other option.
        if (fileNames != null)
        {
          charBuffer.PutString(fileNames[0]);
        }

        openFileName.lStructSize = Marshal.SizeOf(typeof(NativeMethods.UnsafeNativeMethods.OPENFILENAME_I));

        // Before Windows 2000 the shorter 76-byte structure is passed, since older dialogs reject
        // the larger one.
        if (Environment.OSVersion.Platform != PlatformID.Win32NT ||
            Environment.OSVersion.Version.Major < 5)
        {
          openFileName.lStructSize = 76;
        }
        openFileName.hwndOwner = (owner != null) ? owner.Handle : IntPtr.Zero;
        openFileName.hInstance = NativeMethods.UnsafeNativeMethods.GetModuleHandle(null);
        openFileName.lpstrFilter = MakeFilterString(filter, DereferenceLinks);
        openFileName.nFilterIndex = filterIndex;
        openFileName.lpstrFile = charBuffer.AllocCoTaskMem();
        openFileName.nMaxFile = 8192;
        openFileName.lpstrInitialDir = initialDir;
        openFileName.lpstrTitle = title;
        openFileName.Flags = Options | (int)(NativeMethods.OpenFileNameFlags.Explorer | NativeMethods.OpenFileNameFlags.Enablehook | NativeMethods.OpenFileNameFlags.EnableSizing);
        openFileName.lpfnHook = hookProcPtr;
        // This FlagsEx bit hides the places bar.
        openFileName.FlagsEx = 0x1000000;
        //NOTE: 68096: support option to not add extension while user Save document.
        if (defaultExt != null && addExtension)
        {
          openFileName.lpstrDefExt = defaultExt;
        }

        //NOTE: Finally we show the dialog MODAL and check if user press CANCEL or OK
        if (OverwritePrompt)
        {
          returnValue = NativeMethods.UnsafeNativeMethods.GetSaveFileName(openFileName);
        }
        else
        {
          returnValue = NativeMethods.UnsafeNativeMethods.GetOpenFileName(openFileName);
        }
        if (returnValue)
        {
          filterIndex = openFileName.nFilterIndex;
          // Results are read from the buffer the dialog holds at close, which may be the larger
          // one swapped in by the hook.
          charBuffer.PutCoTaskMem(openFileName.lpstrFile);
          if (!Multiselect)
          {
            /// NOTE get file selected by user.
            fileNames = new string[] { charBuffer.GetString() };
          }
          else
          {
            fileNames = GetMultiselectFiles(charBuffer);
          }
        }
      }
      finally
      {
        // The buffer is freed and the catcher released whether or not the dialog succeeded, so no
        // subclassed handle outlives the call.
        this.charBuffer = null;
        if (openFileName.lpstrFile != IntPtr.Zero)
          Marshal.FreeCoTaskMem(openFileName.lpstrFile);
        if (odHookHandler != null)
        {
          odHookHandler.ReleaseHandle();
        }
        odHookHandler = null;
      }
      return returnValue ? DialogResult.OK : DialogResult.Cancel;
    }


    /// <summary>
    /// Resets all properties to their default values.
    /// </summary>
    public virtual void Reset()
    {
      options = 6208;
      title = null;
      initialDir = null;
      defaultExt = null;
      fileNames = null;
      filter = null;
      filterIndex = 1;
    }

  }
}
