/*
 * Declares the customization namespace's shared types: enums naming drop targets, actions, tree
 * node kinds and image slots, event-handler delegate signatures, a two-string struct and three
 * internal interfaces. Nothing here holds behaviour. Each enum uses C#'s default numbering,
 * starting at zero and counting up in declaration order, so inserting or reordering members
 * changes the integer behind every later member and any value already stored or cast as a number.
 */
namespace Autodesk.AutoCAD.Customization
{
    /// <summary>
    /// Four members valued 0 to 3; Stop is the last and has the value 3.
    /// </summary>
    public enum AllowedDropType
    {
        Sibling,
        Child,
        Both,
        Stop
    }

    /// <summary>
    /// Both fields are public and mutable; a default-constructed instance has memberName and label
    /// both null.
    /// </summary>
    public struct BooleanCollectionItem
    {
        public string memberName;
        public string label;
    }

    public enum ButtonControlAction
    {
        IconSelected,
        EditButton,
        ExportButton
    }

    /// <summary>
    /// Handler signature whose second argument is a ButtonControlEventArgs; any method matching
    /// (object, ButtonControlEventArgs) returning void can be attached.
    /// </summary>
    public delegate void ButtonControlEventHandler(object sender, ButtonControlEventArgs bcea);

    /// <summary>
    /// Internal contract exposing two get-only properties, a toolbar item and its toolbar;
    /// implementers need supply no setters.
    /// </summary>
    internal interface DragDropToolbarBase
    {
        ToolbarItemBase ToolbarItem
        {
            get;
        }

        Toolbar Toolbar
        {
            get;
        }
    }

    /// <summary>
    /// The only interface here with a setter, so implementers must let callers both read and change
    /// the drag-source flag.
    /// </summary>
    internal interface DragSourceItem
    {
        bool IsDragSource
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Exposes only a toolbar item getter, the same member shape as the first property of
    /// DragDropToolbarBase.
    /// </summary>
    internal interface DshbdToolPanelItem
    {
        ToolbarItemBase ToolbarItem
        {
            get;
        }
    }

    /// <summary>
    /// Ten members, Edit = 0 through Replace = 9.
    /// </summary>
    public enum EventAction
    {
        Edit,
        Reset,
        New,
        Rename,
        Delete,
        Dropped,
        Selected,
        DoubleClick,
        Find,
        Replace
    }

    public delegate void ImageSelectorEventHandler(object sender, ImageSelectorEventArgs isea);

    /// <summary>
    /// Internal, so it is visible only inside this assembly, unlike the public enums around it.
    /// </summary>
    internal enum MacroCloneAction
    {
        Replace,
        Rename,
        UseExist,
        Check
    }

    /// <summary>
    /// Seventy-two members, Workspaces = 0 through Unknown = 71; Unknown is last, so adding a
    /// member before it shifts its value.
    /// </summary>
    public enum NodeTypes
    {
        Workspaces,
        Workspace,
        ToolBars,
        ToolBar,
        ToolBarItem,
        ToolBarItemSeparator,
        ToolBarControlItem,
        Flyout,
        Menus,
        Menu,
        MenuItem,
        MenuItemSeparator,
        SubMenu,
        PartialCUIFiles,
        PartialCUIFile,
        UnresolvedCUIFile,
        ShortcutMenus,
        ShortcutMenu,
        MouseButtons,
        MouseClick,
        MouseButton,
        KeyboardShortCuts,
        ShortcutKeys,
        ShortcutKey,
        TemporaryOverrides,
        TemporaryOverride,
        LispFiles,
        LispFile,
        Legacy,
        TabletMenus,
        TabletMenu,
        TabletMenuRow,
        TabletMenuColumn,
        TabletButtons,
        TabletClick,
        TabletButton,
        ScreenMenus,
        ScreenMenu,
        ScreenMenuLine,
        ImageMenus,
        ImageMenu,
        ImageSlide,
        DoubleClickActions,
        DoubleClickAction,
        DoubleClickCmd,
        Panels,
        Panel,
        PanelRow,
        PanelFlyout,
        PanelSeparator,
        PanelControlItem,
        PanelItem,
        PanelItemSeparator,
        QuickProperty,
        RolloverTooltip,
        Ribbon,
        RibbonPanels,
        RibbonPanelSource,
        RibbonPanel,
        RibbonTabSet,
        RibbonRow,
        RibbonRowPanel,
        RibbonTab,
        RibbonItem,
        RibbonFlyout,
        RibbonItemSeparator,
        RibbonCommandButton,
        RibbonRoot,
        RibbonContextualTabStates,
        RibbonTabSelectorSource,
        QuickAccessToolbars,
        Unknown
    }

    public enum PropertyEventAction
    {
        PopulateWorkspace,
        ResetDefaults
    }

    public delegate void PropertySpecEventHandler(object sender, PropertySpecEventArgs e);

    public enum ShortcutsGroupAction
    {
        Select,
        Print,
        Update,
        Delete,
        New
    }

    public delegate void ShortcutsGroupEventHandler(object sender, ShortcutsGroupEventArgs ea);

    public delegate void SubItemEndEditingEventHandler(object sender, SubItemEndEditingEventArgs e);

    public delegate void SubItemEventHandler(object sender, SubItemEventArgs e);

    /// <summary>
    /// Sixty-four members numbered 0 to 63; the numbering is independent of NodeTypes, so a value
    /// of one enum cannot be cast to the other and keep its meaning (Workspaces is 0 in both, but
    /// ToolBars is 2 here while ToolBarOrFlyout is 3).
    /// </summary>
    public enum TreeNodeImageIndex
    {
        Workspaces,
        Workspace,
        ToolBars,
        ToolBarOrFlyout,
        Menus,
        MenuOrSubMenu,
        PartialCUIFiles,
        PartialCUIFile,
        ShortcutMenus,
        ShortcutMenu,
        MouseButtons,
        MouseButtonClick,
        KeyboardShortCuts,
        ShortcutKeys,
        ShortcutKey,
        TemporaryOverrides,
        TemporaryOverride,
        LispFiles,
        LispFile,
        Legacy,
        TabletMenus,
        TabletButtons,
        ScreenMenus,
        ImageMenus,
        DockableWindows,
        NoIcon,
        Command,
        DoubleClickActions,
        DoubleClickAction,
        DoubleClickActionDup,
        ESWCommandLine,
        ESWProperties,
        ESWToolPalettes,
        ESWDCCenter,
        ESWSheetSetManager,
        ESWInfoPalette,
        ESWDbConnect,
        ESWMarkUp,
        ESWQuickCalc,
        ESWExternalReferences,
        ESWVisualStyleManager,
        ESWDashboard,
        ESWRenderSettings,
        ESWMaterials,
        ESWLightList,
        ESWSunProperties,
        ESWLayerPropManager,
        ESWRibbon,
        QuickProperties,
        RolloverTooltips,
        QuickAccessToolbars,
        QuickAccessToolbar,
        RibbonRoot,
        RibbonTabs,
        RibbonTab,
        RibbonContextualTabStates,
        RibbonTabSelector,
        RibbonPanel,
        RibbonSubPanel,
        RibbonRow,
        RibbonControl,
        RibbonFlyout,
        RibbonDialogBoxLauncher,
        /// <summary>
        /// Last member, value 63.
        /// </summary>
        AutoCAD
    }
}
