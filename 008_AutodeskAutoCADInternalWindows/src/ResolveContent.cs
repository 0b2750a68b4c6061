/*
 * Turns customization (CUI) ribbon definitions into runtime ribbon items, and supplies the ribbon
 * event handlers that finish those items later. The type-dispatching Resolve sends each CUI
 * element to a matching overload. Most overloads fetch the control that
 * RibbonContent.GetRibbonControl returns for the element's ID and overwrite its text, style, key
 * tip and images in place, while panel sources and row panels are built new and filled by
 * recursing through the dispatcher. Command references are looked up through FindMenuMacro, which
 * yields either a RibbonMenuMacro or a CUI.MenuMacro depending on which dictionary
 * ResolveReferencesData carries. Macros or tooltip data parked in an item's Tag are turned into a
 * real tooltip when ComponentManager_ToolTipOpened fires, and that handler then clears the Tag.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Autodesk.AutoCAD.ApplicationServices;
using CUI = Autodesk.AutoCAD.Customization;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.Ribbon;
using Autodesk.Windows;
using Autodesk.Internal.Windows;
namespace Autodesk.AutoCAD.Internal.Windows
{
  static class ResolveContent
  {
    #region Control Members
    /// <summary>
    /// Entry point for one CUI element. The first matching type test wins, so any type listed
    /// earlier takes precedence over a base type listed later; for example, the gallery is tested
    /// before RibbonControl because the gallery overload reuses the RibbonControl overload itself.
    /// An element of none of these types yields null.
    /// </summary>
    internal static RibbonItem Resolve(CUI.RibbonItem element, ResolveReferencesData resolveRefData)
    {
      if (element == null)
        return null;
      RibbonItem item = null;
      if (element is CUI.RibbonCommandButton)
        item = Resolve(element as CUI.RibbonCommandButton, resolveRefData);
      else if (element is CUI.RibbonToggleButton)
        item = Resolve(element as CUI.RibbonToggleButton, resolveRefData);
      else if (element is CUI.RibbonGalleryControl)
        item = Resolve(element as CUI.RibbonGalleryControl, resolveRefData);
      else if (element is CUI.RibbonControl)
        item = Resolve(element as CUI.RibbonControl, resolveRefData);
      else if (element is CUI.RibbonButton)
        item = Resolve(element as CUI.RibbonButton, resolveRefData);
      else if (element is CUI.RibbonRowPanel)
        item = Resolve(element as CUI.RibbonRowPanel, resolveRefData);
      else if (element is CUI.RibbonDataBoundDropDown)
        item = Resolve(element as CUI.RibbonDataBoundDropDown, resolveRefData);
      else if (element is CUI.RibbonSplitButton)
        item = Resolve(element as CUI.RibbonSplitButton, resolveRefData);
      else if (element is CUI.RibbonSeparator)
        item = Resolve(element as CUI.RibbonSeparator, resolveRefData);
      else if (element is CUI.RibbonControlBase)
        item = Resolve(element as CUI.RibbonControlBase, resolveRefData);

      // In preview mode the source CUI element is kept on the item, replacing whatever Tag the
      // overload set, such as a macro.
      if (item != null && resolveRefData.Preview)
        item.Tag = element;

      // Overloads that leave the Id empty fall back to the CUI element ID, so every resolved item
      // ends up with a non-empty Id whenever ElementID has one.
      if (item != null && string.IsNullOrEmpty(item.Id))
        item.Id = element.ElementID;

      return item;
    }

    /// <summary>
    /// Returns a RibbonMenuMacro when MenuMacros is present, otherwise a CUI.MenuMacro from
    /// CUIMenuMacros, so callers must type-test the result. An empty ID or a missing key gives
    /// null.
    /// </summary>
    static Object FindMenuMacro(string macroId, ResolveReferencesData resolveRefData)
    {
        if (string.IsNullOrEmpty(macroId))
            return null;

        // When MenuMacros exists it is the only dictionary searched; a miss there returns null and
        // does not fall back to CUIMenuMacros.
        if (resolveRefData.MenuMacros != null)
        {
            RibbonMenuMacro ribbonMenuMacro;
            if (!resolveRefData.MenuMacros.TryGetValue(macroId, out ribbonMenuMacro))
                return null;
            return ribbonMenuMacro;
        }

        CUI.MenuMacro menuMacro;

        if (!resolveRefData.CUIMenuMacros.TryGetValue(macroId, out menuMacro))
            return null;

        return menuMacro;
    }
    /// <summary>
    /// Builds a new panel source from the CUI definition: identity and aliases first, then the
    /// dialog launcher, then the item rows.
    /// </summary>
    internal static RibbonPanelSource Resolve(CUI.RibbonPanelSource panelSourceElement, ResolveReferencesData resolveRefData)
    {
        if (panelSourceElement == null)
            return null;

        RibbonPanelSource item = new RibbonPanelSource();

        item.Id = panelSourceElement.ElementID;
        item.Title = panelSourceElement.Text;
        item.KeyTip = panelSourceElement.KeyTip;

        if (panelSourceElement.Aliases != null)
        {
            var aliases = RibbonUtil.GetAliases(panelSourceElement.Aliases);
            if (aliases != null)
            {
                // Aliases are stored in a dictionary keyed by ExtensionMethod.AliasKey, so this
                // Tag holds that dictionary rather than a macro.
                Dictionary<String, Object> tags = new Dictionary<string,object>();
                tags.Add(ExtensionMethod.AliasKey, aliases);
                item.Tag = tags;
            }
        }

        // The dialog launcher is only wired outside preview mode, and only when the launcher names
        // a command ID.
        if (panelSourceElement.DialogBoxLauncher != null
          && !string.IsNullOrEmpty(panelSourceElement.DialogBoxLauncher.CommandID) && !resolveRefData.Preview)
        {
            object macro = FindMenuMacro(panelSourceElement.DialogBoxLauncher.CommandID, resolveRefData);
            if (macro != null)
            {
                RibbonMenuMacro ribbonMenuMacro = macro as RibbonMenuMacro;
                // A launcher is created only for a RibbonMenuMacro with a non-empty command; a
                // CUI.MenuMacro result leaves the panel without one.
                if (ribbonMenuMacro != null && !string.IsNullOrEmpty(ribbonMenuMacro.Command))
                {
                    // The command object is looked up by the macro's command string in the
                    // application's UI bindings.
                    ICommand cmd = Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.Commands[ribbonMenuMacro.Command];
                    DialogLauncher dialogLauncher = new DialogLauncher(cmd, null);
                    dialogLauncher.Text = ribbonMenuMacro.Name;
                    dialogLauncher.Tag = ribbonMenuMacro;
                    dialogLauncher.ToolTip = ToolTipUtil.CreateUriKey(ribbonMenuMacro.ToolTipData);
                    item.DialogLauncher = dialogLauncher;
                }
            }
            else
            {
                // When no macro matches the ID, the ID is treated as the ID of an existing ribbon
                // button, and that button's handler, parameter and tooltip are reused.
                var ribon = RibbonContent.GetRibbonControl(panelSourceElement.DialogBoxLauncher.CommandID) as RibbonButton;
                if (ribon != null)
                {
                    DialogLauncher dialogLauncher = new DialogLauncher(ribon.CommandHandlerInternal, ribon.CommandParameter);
                    dialogLauncher.ToolTip = ribon.ToolTip;
                    item.DialogLauncher = dialogLauncher;
                }
            }


            // The key tip is applied after either branch, and only if one of them produced a
            // launcher.
            if (item.DialogLauncher != null)
            {
                item.DialogLauncher.KeyTip = panelSourceElement.DialogBoxLauncher.KeyTip;
            }
        }

        // Rows become their resolved items, with a RibbonRowBreak before every row whose index is
        // not zero, and panel breaks become RibbonPanelBreak; all other top-level item types are
        // skipped. For example, [Row A, Row B, PanelBreak, Row C] yields A's items, break, B's
        // items, panel break, break, C's items. The test is on the index, so a row after a null
        // first entry still gets a leading break.
        for (int i = 0; i < panelSourceElement.Items.Count; i++)
        {
            CUI.RibbonItem rootItem = panelSourceElement.Items[i];
            if (rootItem == null)
                continue;
            CUI.RibbonRow rootRow;
            RibbonItem resolvedItem;
            if (rootItem is CUI.RibbonRow)
            {
                rootRow = rootItem as CUI.RibbonRow;
                if (rootRow != null)
                {
                    if (i != 0)
                    {
                        item.Items.Add((new RibbonRowBreak()));
                    }

                    foreach (CUI.RibbonItem itemInRoot in rootRow.Items)
                    {
                        resolvedItem = null;
                        // A child whose resolution throws is dropped, so one bad control does not
                        // stop the rest of the panel from being built.
                        try
                        {
                            resolvedItem = Resolve(itemInRoot, resolveRefData);
                        }
                        catch
                        {
                            resolvedItem = null;
                        }
                        if (resolvedItem != null)
                        {
                            item.Items.Add(resolvedItem);
                        }
                    }
                }
            }
            else if (rootItem is CUI.RibbonPanelBreak)
            {
                RibbonPanelBreak panelBreak = new RibbonPanelBreak();
                item.Items.Add(panelBreak);
            }
        }

        return item;
    }

    /// <summary>
    /// Updates the existing command button registered under the element's ID; a missing or
    /// differently typed control gives null.
    /// </summary>
    private static RibbonCommandButton Resolve(CUI.RibbonCommandButton element, ResolveReferencesData resolveRefData)
    {
      if (element == null)
        return null;

      RibbonItem ribItem = RibbonContent.GetRibbonControl(element.Id);
      if (ribItem == null)
        return null;
      RibbonCommandButton commandButton = ribItem as RibbonCommandButton;
      if (commandButton == null)
        return null;


      // Orientation and button style are applied even without a macro, but text, key tip and group
      // name are copied only when a MacroID is set.
      commandButton.Orientation = System.Windows.Controls.Orientation.Vertical;
      RibbonUtil.CopyRibbonButtonStyle(element.ButtonStyle, commandButton);

      if (String.IsNullOrEmpty(element.MacroID))
        return commandButton;

      commandButton.Text = element.Text;
      commandButton.KeyTip = element.KeyTip;
      commandButton.GroupName = element.GroupName;

      Object macro = FindMenuMacro(element.MacroID, resolveRefData);

      if (macro == null)
          return commandButton;

      if (macro is RibbonMenuMacro)
      {
          RibbonMenuMacro ribbonMenuMacro = macro as RibbonMenuMacro;
          // This changes the ToolTipData held by the macro found in the dictionary, so later
          // lookups of the same macro ID see the overridden title too.
          if (ribbonMenuMacro.ToolTipData != null && !string.IsNullOrEmpty(element.TooltipTitle))
          {
              ribbonMenuMacro.ToolTipData.Title = element.TooltipTitle;
          }
      }

      SetRibbonCommandButton(commandButton, macro, resolveRefData.MenuGroupName);

      return commandButton;
    }
    /// <summary>
    /// Copies a macro's name, command, images and IDs onto a command button. Existing text is kept
    /// and the macro name is used only when the button text is empty.
    /// </summary>
    internal static void SetRibbonCommandButton(AutoCAD.Ribbon.RibbonCommandButton obj, Object macro, string menugroupname)
    {
        if (obj == null || macro == null)
            return;

        if (macro is CUI.MenuMacro)
        {
            CUI.MenuMacro mmnode = macro as CUI.MenuMacro;
            if (string.IsNullOrEmpty(obj.Text))
                obj.Text = mmnode.macro.Name;
            // A CUI macro supplies only the image that matches the button size: large buttons get
            // LargeImage and all other sizes get Image.
            if (obj.Size == RibbonItemSize.Large)
                obj.LargeImage = RibbonUtil.CreateBitmapSourceFromBitmap(mmnode.macro.LargeImageBitmap);
            else
                obj.Image = RibbonUtil.CreateBitmapSourceFromBitmap(mmnode.macro.SmallImageBitmap);
            obj.Macro = mmnode.macro.Command;
            obj.Id = mmnode.ElementID;
            obj.MenuMacroId = mmnode.ElementID;
        }
        else
        {
            RibbonMenuMacro rmm = macro as RibbonMenuMacro;
            if (string.IsNullOrEmpty(obj.Text))
                obj.Text = rmm.Name;
            obj.Macro = rmm.Command;
            obj.Tag = rmm;
            // set tooltip
            obj.ToolTip = ToolTipUtil.CreateUriKey(rmm.ToolTipData);
            obj.Id = rmm.ElementID;
            obj.MenuMacroId = rmm.ElementID;
            obj.Image = rmm.SmallImage;
            obj.LargeImage = rmm.LargeImage;
        }
        // set uid
        obj.UID = !string.IsNullOrEmpty(menugroupname) ? menugroupname : obj.Id;
    }
    /// <summary>
    /// Fills in a tooltip just before it opens. Document items get recent-file details and a
    /// preview, and command items get tooltip data built from what their Tag holds.
    /// </summary>
    internal static void ComponentManager_ToolTipOpened(object sender, EventArgs e)
    {
      Autodesk.Internal.Windows.RibbonItemToolTipEventArgs eventArgs = e as Autodesk.Internal.Windows.RibbonItemToolTipEventArgs;
      if (eventArgs != null && eventArgs.Item != null)
      {
        DocumentItem docItem = eventArgs.Item as DocumentItem;
        if (docItem != null)
        {
          // The recent-document record is disposed when the block ends, so its values are copied
          // onto the document item here.
          using (var recentDoc = AppMenuUtilities.FindRecentDocument(docItem.FullName))
          {
            if (recentDoc != null)
            {
              Uri tempURI;
              // Version and user details are copied only when the path parses as a loopback URI,
              // which excludes paths on other hosts.
              if (Uri.TryCreate(recentDoc.Path, UriKind.RelativeOrAbsolute, out tempURI) && tempURI.IsLoopback)
              {
                docItem.Version = recentDoc.Version;
                docItem.CurrentlyOpenBy = recentDoc.CurrentlyOpenBy;
                docItem.LastSavedBy = recentDoc.LastSavedBy;
              }
              if (null != docItem && docItem.PreviewImage == null)
              {
                // The recent document's preview is used only when the file size is non-zero; if
                // there is still no preview, the "MenuNopreview" resource is used.
                if (docItem.FileSize != 0 && recentDoc != null)
                  docItem.PreviewImage = recentDoc.Preview;
                // No preview image, add default
                if (docItem.PreviewImage == null)
                  docItem.PreviewImage = Autodesk.AutoCAD.Windows.Module.Resources["MenuNopreview"] as System.Windows.Media.Imaging.BitmapSource;
              }
            }
          }
        }
        else
        {
          RibbonCommandItem item = eventArgs.Item as RibbonCommandItem;
          // A search result wraps the original command item in its Tag, so the tooltip data comes
          // from the original item's Tag but is applied to the search result.
          if (item is SearchResult)
          {
            RibbonCommandItem ribbonItem = item.Tag as RibbonCommandItem;
            if (ribbonItem != null)
            {
              if (ribbonItem.Tag is RibbonMenuMacro)
              {
                SetToolTipData(((RibbonMenuMacro)ribbonItem.Tag).ToolTipData, item);
              }
              else
              {
                SetToolTipData(ribbonItem.Tag as CommandToolTipData, item);
              }
              // Clearing the Tag means the data is turned into a tooltip only once; later openings
              // reach SetToolTipData with null, which only tidies the existing title.
              ribbonItem.Tag = null;
            }
          }
          else if (item != null)
          {
            if (item.Tag is RibbonMenuMacro)
            {
              SetToolTipData(((RibbonMenuMacro)item.Tag).ToolTipData, item);
            }
            else
            {
              // A CommandToolTipData Tag comes, for example, from split buttons with the DoNothing
              // behavior; any other Tag type gives null here.
              SetToolTipData(item.Tag as CommandToolTipData, item);
            }
            item.Tag = null;
          }
        }
      }
    }
    /// <summary>
    /// Reapplies the macro images when an item is initialized, which only works while Tag still
    /// holds the RibbonMenuMacro, because ToolTipOpened clears it.
    /// </summary>
    internal static void ComponentManager_ItemInitialized(object sender, Autodesk.Windows.RibbonItemEventArgs e)
    {
      RibbonCommandButton obj = e.Item as RibbonCommandButton;
      if (obj != null)
      {
        RibbonMenuMacro macro = obj.Tag as RibbonMenuMacro;
        if (null != macro)
        {
          obj.Image = macro.SmallImage;
          obj.LargeImage = macro.LargeImage;
        }
      }
    }
    /// <summary>
    /// With null data, the existing RibbonToolTip title only has carriage returns replaced by
    /// spaces. With data, an empty data title is filled from the item's Name, else from its Text,
    /// and the data is then pushed into a RibbonToolTip.
    /// </summary>
    internal static void SetToolTipData(CommandToolTipData toolTipData, RibbonCommandItem obj)
    {
      if (null == obj)
        return;
      if (null == toolTipData)
      {
        // toolTipData could be null, if it was not defined in the toolbar, 
        // in this case take it from the class
        if (obj.ToolTip is RibbonToolTip && !string.IsNullOrEmpty(((RibbonToolTip)obj.ToolTip).Title))
        {
          RibbonToolTip toolTip = obj.ToolTip as RibbonToolTip;
          if (!string.IsNullOrEmpty(toolTip.Title))
            toolTip.Title = toolTip.Title.Replace('\r', ' ');
        }
      }
      else
      {
        string title = string.Empty;
        // Name is preferred over Text because ChangeImage split buttons keep a child's own label
        // in Name while their Text holds the split button's label.
        if (!string.IsNullOrEmpty(obj.Name))
          title = obj.Name;
        else if (!string.IsNullOrEmpty(obj.Text))
          title = obj.Text.Replace('\r', ' ');

        if (string.IsNullOrEmpty(toolTipData.Title))
          toolTipData.Title = title;
        // Any non-RibbonToolTip value, such as a plain string, is replaced so ToolTipUtil always
        // receives a RibbonToolTip.
        if (obj.ToolTip == null)
          obj.ToolTip = new RibbonToolTip();
        if (!(obj.ToolTip is RibbonToolTip))
          obj.ToolTip = new RibbonToolTip();
        ToolTipUtil.SetToolTipData(obj.ToolTip as RibbonToolTip, toolTipData);
      }
    }
    /// <summary>
    /// Updates the existing toggle button for the element ID with text, vertical orientation, style
    /// and key tip; a missing or mistyped control gives null.
    /// </summary>
    private static RibbonToggleButton Resolve(CUI.RibbonToggleButton element, ResolveReferencesData resolveRefData)
    {
      if (element == null)
        return null;
      RibbonItem ribItem = RibbonContent.GetRibbonControl(element.Id);
      if (ribItem == null)
        return null;
      RibbonToggleButton toggleButton = ribItem as RibbonToggleButton;
      if (toggleButton == null)
        return null;

      toggleButton.Text = element.Text;
      toggleButton.Orientation = System.Windows.Controls.Orientation.Vertical;
      RibbonUtil.CopyRibbonButtonStyle(element.ButtonStyle, toggleButton);
      toggleButton.KeyTip = element.KeyTip;
      return toggleButton;
    }

    /// <summary>
    /// Same as the toggle overload, except the element Id is also written back to the button.
    /// </summary>
    private static RibbonButton Resolve(CUI.RibbonButton element, ResolveReferencesData resolveRefData)
    {
      if (element == null)
        return null;

      RibbonItem ribItem = RibbonContent.GetRibbonControl(element.Id);
      if (ribItem == null)
        return null;
      RibbonButton button = ribItem as RibbonButton;
      if (button == null)
        return null;

      button.Id = element.Id;
      button.Text = element.Text;
      button.Orientation = System.Windows.Controls.Orientation.Vertical;
      RibbonUtil.CopyRibbonButtonStyle(element.ButtonStyle, button);
      button.KeyTip = element.KeyTip;
      return button;
    }

    /// <summary>
    /// Resolves the gallery as a plain RibbonControl first, then sets the display mode only if the
    /// registered control is actually a RibbonGallery.
    /// </summary>
    internal static RibbonItem Resolve(CUI.RibbonGalleryControl element, ResolveReferencesData resolveRefData)
    {
      if (element == null)
        return null;

      RibbonItem ri = Resolve((CUI.RibbonControl)element, resolveRefData);
      if (ri == null)
        return null;
      if (ri is RibbonGallery)
      {
        RibbonGallery ribbonGallery = ri as RibbonGallery;
        ribbonGallery.DisplayMode = RibbonUtil.ConvertGalleryDisplayMode(element.DisplayMode);
      }

      return ri;
    }

    /// <summary>
    /// Text is overwritten only when the element provides it, and NaN widths count as unset. The
    /// element's MaxWidth is applied as the item's fixed Width.
    /// </summary>
    internal static RibbonItem Resolve(CUI.RibbonControl element, ResolveReferencesData resolveRefData)
    {
      if (element == null)
        return null;

      RibbonItem ret = RibbonContent.GetRibbonControl(element.Id);
      if (ret == null)
        return null;
      ret.Id = element.Id;
      if (!string.IsNullOrEmpty(element.Text))
        ret.Text = element.Text;
      if (!double.IsNaN(element.MinWidth))
        ret.MinWidth = element.MinWidth;
      if (!double.IsNaN(element.MaxWidth))
        ret.Width = element.MaxWidth;
      ret.KeyTip = element.KeyTip;

      return ret;
    }

    /// <summary>
    /// Builds a new row panel with the same row-break layout as the panel source loop. Non-row
    /// entries are skipped, and exceptions from child resolution are not caught here, so they
    /// propagate to the caller.
    /// </summary>
    private static RibbonRowPanel Resolve(CUI.RibbonRowPanel element, ResolveReferencesData resolveRefData)
    {
      if (element == null)
        return null;

      RibbonRowPanel rrp = new RibbonRowPanel();
      rrp.Id = element.Id;
      rrp.Text = element.Text;

      for (int i = 0; i < element.Items.Count; i++)
      {
        CUI.RibbonItem rootItem = element.Items[i];
        if (rootItem == null)
          continue;
        CUI.RibbonRow rootRow = rootItem as CUI.RibbonRow;
        if (rootRow != null)
        {
          if (i != 0)
          {
            rrp.Items.Add((new RibbonRowBreak()));
          }
          foreach (CUI.RibbonItem itemInRoot in rootRow.Items)
          {
            RibbonItem resolvedItem = Resolve(itemInRoot, resolveRefData);
            if (resolvedItem != null)
            {
              rrp.Items.Add(resolvedItem);
            }
          }
        }
      }

      return rrp;
    }
    /// <summary>
    /// Updates the registered split button: its behavior, style and images first, then its
    /// children, then its command or tooltip according to the behavior.
    /// </summary>
    private static RibbonSplitButton Resolve(CUI.RibbonSplitButton splitElement, ResolveReferencesData resolveRefData)
    {
      if (splitElement == null)
        return null;

      RibbonItem ribItem = RibbonContent.GetRibbonControl(splitElement.Id);
      if (ribItem == null)
        return null;
      RibbonSplitButton splitButton = ribItem as RibbonSplitButton;
      if (splitButton == null)
        return null;

      splitButton.Orientation = System.Windows.Controls.Orientation.Vertical;
      RibbonUtil.CopySplitButtonBehavior(splitElement.Behavior, splitButton);
      splitButton.Text = splitElement.Text;
      RibbonUtil.CopyRibbonButtonStyle(splitElement.ButtonStyle, splitButton);
      splitButton.KeyTip = splitElement.KeyTip;
      splitButton.IsGrouping = splitElement.Grouping;

      // The boolean passed to RibbonData.Load is true for the small image and false for the large
      // one.
      if (!string.IsNullOrEmpty(splitElement.SmallImage))
        splitButton.Image = RibbonData.Load(splitElement.SmallImage, null, resolveRefData.MenuGroupName, true);
      if (!string.IsNullOrEmpty(splitElement.LargeImage))
        splitButton.LargeImage = RibbonData.Load(splitElement.LargeImage, null, resolveRefData.MenuGroupName, false);
      foreach (CUI.RibbonItem element in splitElement.Items)
      {
        RibbonItem item = Resolve(element, resolveRefData);
        if (item != null)
        {
          splitButton.Items.Add(item);
          // With ChangeImage, each child keeps its own label in Name and shows the split button's
          // text, so the visible label stays the same whichever child is current.
          if (splitElement.Behavior == CUI.RibbonSplitButtonBehavior.ChangeImage)
          {
            item.Name = item.Text;
            item.Text = splitElement.Text;
          }
        }
      }

      if (splitElement.Behavior == CUI.RibbonSplitButtonBehavior.ExecuteAction)
      {
        if (splitElement.Command != null && !string.IsNullOrEmpty(splitElement.Command.CommandID))
        {
          RibbonMenuMacro cmd = FindMenuMacro(splitElement.Command.CommandID, resolveRefData) as RibbonMenuMacro;
          if (cmd != null)
          {
            splitButton.CommandHandler = Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.Commands[cmd.Command];
            // Both images are cleared before the macro's images are applied, so images loaded from
            // the element are dropped even when the macro has none.
            splitButton.Image = null;
            splitButton.LargeImage = null;

            if (cmd.SmallImage != null)
              splitButton.Image = cmd.SmallImage;
            if (cmd.LargeImage != null)
              splitButton.LargeImage = cmd.LargeImage;

            if (cmd.ToolTipData != null && !string.IsNullOrEmpty(splitElement.TooltipTitle))
            {
              // This changes the shared macro's ToolTipData, in the same way as in the command
              // button overload.
              cmd.ToolTipData.Title = splitElement.TooltipTitle;
            }

            splitButton.Tag = cmd;
            splitButton.ToolTip = ToolTipUtil.CreateUriKey(cmd.ToolTipData);
          }
        }
        else
        {
          //if could not pick up a valid commandid, create one based on the splitButton's child item
          if (splitButton.Items.Count > 0)
          {
            // The fallback uses the first child only when it is a command button with a Tag, and
            // copies its command key, Tag and tooltip.
            RibbonCommandButton first = splitButton.Items[0] as RibbonCommandButton;
            if (first != null && first.Tag != null)
            {
              string cmdStr = first.Macro;
              if (!string.IsNullOrEmpty(cmdStr))
              {
                // CR and LF are turned into XML character references, for example "A\r\nB" becomes
                // "A&#x0D;&#x0A;B", before the text is used as the command key.
                cmdStr = cmdStr.Replace("\r", "&#x0D;");
                cmdStr = cmdStr.Replace("\n", "&#x0A;");
              }
              splitButton.CommandHandler = Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.Commands[cmdStr];
              splitButton.Tag = first.Tag;
              splitButton.ToolTip = first.ToolTip;
            }
          }
        }
      }
      else if (splitElement.Behavior == CUI.RibbonSplitButtonBehavior.DoNothing)
      {
        // For DoNothing, tooltip data is built from the element's title and description with help
        // disabled, and is stored in Tag for ToolTipOpened to pick up.
        var tooltipData = new CommandToolTipData();
        if (!string.IsNullOrEmpty(splitElement.TooltipTitle))
        {
          tooltipData.Title = splitElement.TooltipTitle;
        }
        tooltipData.BasicContent = splitElement.Description;

        splitButton.Tag = tooltipData;
        tooltipData.EnableHelp = false;
        splitButton.ToolTip = ToolTipUtil.CreateUriKey(tooltipData);
      }
      // The list style is applied for every behavior, after the command and tooltip setup.
      splitButton.ListStyle = RibbonUtil.ConvertRibbonSplitButtonListStyle(splitElement.ListStyle);

      return splitButton;
    }

    /// <summary>
    /// Updates the registered data-bound drop-down with text, style, key tip and optional images,
    /// then turns off split mode.
    /// </summary>
    private static RibbonDataBoundDropDown Resolve(CUI.RibbonDataBoundDropDown dataBoundDropDownElement, ResolveReferencesData resolveRefData)
    {
      if (dataBoundDropDownElement == null)
        return null;

      RibbonItem ribItem = RibbonContent.GetRibbonControl(dataBoundDropDownElement.Id);
      if (ribItem == null)
        return null;
      RibbonDataBoundDropDown dataBoundDropDown = ribItem as RibbonDataBoundDropDown;
      if (dataBoundDropDown == null)
        return null;

      dataBoundDropDown.Id = dataBoundDropDownElement.Id;
      dataBoundDropDown.Text = dataBoundDropDownElement.Text;
      dataBoundDropDown.Orientation = System.Windows.Controls.Orientation.Vertical;
      RibbonUtil.CopyRibbonButtonStyle(dataBoundDropDownElement.ButtonStyle, dataBoundDropDown);
      dataBoundDropDown.KeyTip = dataBoundDropDownElement.KeyTip;

      if (!string.IsNullOrEmpty(dataBoundDropDownElement.SmallImage))
        dataBoundDropDown.Image = RibbonData.Load(dataBoundDropDownElement.SmallImage, null, resolveRefData.MenuGroupName, true);
      if (!string.IsNullOrEmpty(dataBoundDropDownElement.LargeImage))
        dataBoundDropDown.LargeImage = RibbonData.Load(dataBoundDropDownElement.LargeImage, null, resolveRefData.MenuGroupName, false);

      dataBoundDropDown.IsSplit = false;

      dataBoundDropDown.ListStyle = RibbonUtil.ConvertRibbonSplitButtonListStyle(dataBoundDropDownElement.ListStyle);
      return dataBoundDropDown;
    }

    /// <summary>
    /// Updates the registered separator and converts the CUI separator style to the runtime style.
    /// </summary>
    private static RibbonSeparator Resolve(CUI.RibbonSeparator element, ResolveReferencesData resolveRefData)
    {
      if (element == null)
        return null;

      RibbonItem ribItem = RibbonContent.GetRibbonControl(element.Id);
      if (ribItem == null)
        return null;
      RibbonSeparator rs = ribItem as RibbonSeparator;
      if (rs == null)
        return null;

      rs.Id = element.Id;
      rs.SeparatorStyle = RibbonUtil.ConvertRibbonSeparatorStyle(element.SeparatorStyle);
      return rs;
    }
    /// <summary>
    /// Fallback for any other control base type: only the registered control's Id is synchronized,
    /// and nothing else is changed.
    /// </summary>
    private static RibbonItem Resolve(CUI.RibbonControlBase element, ResolveReferencesData resolveRefData)
    {
      if (element == null)
        return null;

      RibbonItem ret = RibbonContent.GetRibbonControl(element.Id);
      if (ret == null)
        return null;
      ret.Id = element.Id;

      return ret;
    }
    #endregion
  }
}
