// Stand-in for the host's ribbon library (Autodesk.Windows): the ribbon's items as plain classes
// (no ribbon is drawn here): their properties, change notification, copying, and the combo's
// current item; the host's own command button (Autodesk.AutoCAD.Ribbon) and the ribbon's
// tooltip, document and search types (Autodesk.Internal.Windows).
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace Autodesk.Windows
{
    [Flags]
    public enum RibbonItemResizeStyles
    {
        None = 0,
        HideText = 1,
        NoGrowOrShrink = 2,
        NoToggleEditing = 4,
    }

    public enum RibbonItemSize
    {
        Standard,
        Large,
    }

    public enum RibbonSplitButtonListStyle
    {
        List,
        Icon,
        Descriptive,
    }

    public enum RibbonSeparatorStyle
    {
        Line,
        Spacer,
        Invisible,
    }

    public enum GalleryDisplayMode
    {
        Window,
        ComboBox,
        StandardButton,
        LargeButton,
    }

    public class RibbonItem : INotifyPropertyChanged
    {
        private string text;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Id { get; set; }
        public string Name { get; set; }

        public string Text
        {
            get { return text; }
            set
            {
                text = value;
                NotifyPropertyChanged("Text");
            }
        }

        public string Description { get; set; }
        public object Tag { get; set; }
        public object ToolTip { get; set; }
        public string KeyTip { get; set; }
        public double MinWidth { get; set; }
        public double Width { get; set; } = double.NaN;
        public bool IsEnabled { get; set; } = true;
        public RibbonItemResizeStyles ResizeStyle { get; set; }

        /// <summary>Copies another item's properties (a clone of a ribbon item for another ribbon).</summary>
        public virtual void CopyFrom(RibbonItem source)
        {
            Id = source.Id;
            Name = source.Name;
            Text = source.Text;
            Description = source.Description;
            Tag = source.Tag;
            ToolTip = source.ToolTip;
            KeyTip = source.KeyTip;
            MinWidth = source.MinWidth;
            Width = source.Width;
            IsEnabled = source.IsEnabled;
            ResizeStyle = source.ResizeStyle;
        }

        protected void NotifyPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class RibbonItemCollection : ObservableCollection<RibbonItem>
    {
    }

    /// <summary>An item that runs a command.</summary>
    public class RibbonCommandItem : RibbonItem
    {
        public ICommand CommandHandler { get; set; }
        public object CommandParameter { get; set; }
    }

    public class RibbonButton : RibbonCommandItem
    {
        /// <summary>The command the ribbon runs for the button when it has no command handler of its own.</summary>
        public ICommand CommandHandlerInternal { get; set; }
        public Orientation Orientation { get; set; } = Orientation.Horizontal;
        public RibbonItemSize Size { get; set; }
        public ImageSource Image { get; set; }
        public ImageSource LargeImage { get; set; }
        public bool ShowText { get; set; } = true;
        public bool ShowImage { get; set; } = true;
    }

    public class RibbonToggleButton : RibbonButton
    {
        public bool IsChecked { get; set; }
        public BindingBase IsCheckedBinding { get; set; }
        public BindingBase IsEnabledBinding { get; set; }
    }

    public class RibbonListButton : RibbonButton
    {
        public RibbonItemCollection Items { get; } = new RibbonItemCollection();
        public RibbonSplitButtonListStyle ListStyle { get; set; }
        public bool IsSplit { get; set; } = true;
    }

    public class RibbonSplitButton : RibbonListButton
    {
        public bool IsGrouping { get; set; }
        /// <summary>Whether the button shows (and runs) the item last picked.</summary>
        public bool IsSynchronizedWithCurrentItem { get; set; }
    }

    public class RibbonGallery : RibbonListButton
    {
        public GalleryDisplayMode DisplayMode { get; set; }
    }

    public class RibbonSeparator : RibbonItem
    {
        public RibbonSeparatorStyle SeparatorStyle { get; set; }
    }

    public class RibbonRowPanel : RibbonItem
    {
        public RibbonItemCollection Items { get; } = new RibbonItemCollection();
    }

    /// <summary>Ends a row of a panel.</summary>
    public class RibbonRowBreak : RibbonItem
    {
    }

    /// <summary>Separates a panel's always-shown part from its slide-out part.</summary>
    public class RibbonPanelBreak : RibbonItem
    {
    }

    public class RibbonPanelSource
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string KeyTip { get; set; }
        public object Tag { get; set; }
        public string Name { get; set; }
        /// <summary>The command of the panel's dialog-launcher button.</summary>
        public RibbonCommandItem DialogLauncher { get; set; }
        public RibbonItemCollection Items { get; } = new RibbonItemCollection();
    }

    public class RibbonToolTip
    {
        public string Title { get; set; }
        public object Content { get; set; }
        public object ExpandedContent { get; set; }
        public string Command { get; set; }
        public string HelpTopic { get; set; }
        public bool IsHelpEnabled { get; set; }
    }

    public class RibbonPropertyChangedEventArgs : EventArgs
    {
        public RibbonPropertyChangedEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; }
        public object NewValue { get; }
    }

    public class RibbonItemEventArgs : EventArgs
    {
        public RibbonItemEventArgs(RibbonItem item)
        {
            Item = item;
        }

        public RibbonItem Item { get; }
    }

    /// <summary>A drop-down list of items; setting the current item tells the combo.</summary>
    public class RibbonCombo : RibbonItem
    {
        private object current;

        public ObservableCollection<object> Items { get; } = new ObservableCollection<object>();

        public object Current
        {
            get { return current; }
            set
            {
                object old = current;
                current = value;
                NotifyPropertyChanged("Current");
                OnCurrentChanged(new RibbonPropertyChangedEventArgs(old, value));
            }
        }

        /// <summary>Called once the combo is set up (by the ribbon that shows it).</summary>
        protected virtual void OnInitialized(object sender, EventArgs e)
        {
        }

        protected virtual void OnCurrentChanged(RibbonPropertyChangedEventArgs args)
        {
        }

        /// <summary>What the ribbon does when it has set the combo up.</summary>
        public void Initialize()
        {
            OnInitialized(this, EventArgs.Empty);
        }
    }
}

namespace Autodesk.AutoCAD.Ribbon
{
    using Autodesk.Windows;

    /// <summary>A ribbon button running a customization macro.</summary>
    public class RibbonCommandButton : RibbonButton
    {
        public string Macro { get; set; }
        public string MenuMacroId { get; set; }
        public string UID { get; set; }
        public string GroupName { get; set; }
    }

    /// <summary>A drop-down of a data-bound list.</summary>
    public class RibbonDataBoundDropDown : RibbonListButton
    {
    }
}

namespace Autodesk.Internal.Windows
{
    using Autodesk.Windows;

    public class RibbonItemToolTipEventArgs : EventArgs
    {
        public RibbonItemToolTipEventArgs(RibbonItem item)
        {
            Item = item;
        }

        public RibbonItem Item { get; }
    }

    /// <summary>A recent document of the application menu.</summary>
    public class DocumentItem : RibbonItem
    {
        public string FullName { get; set; }
        public string Version { get; set; }
        public string CurrentlyOpenBy { get; set; }
        public string LastSavedBy { get; set; }
        public ImageSource PreviewImage { get; set; }
        public long FileSize { get; set; }
    }

    /// <summary>A result of the application menu's search; its Tag holds the command item found.</summary>
    public class SearchResult : RibbonCommandItem
    {
    }
}
