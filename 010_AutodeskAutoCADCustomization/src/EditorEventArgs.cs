using System;

namespace Autodesk.AutoCAD.Customization
{
    // Arguments of the customization editor's events (see the delegates in CommonTypes.cs).

    public class ButtonControlEventArgs : EventArgs
    {
    }

    public class ImageSelectorEventArgs : EventArgs
    {
    }

    public class PropertySpecEventArgs : EventArgs
    {
    }

    public class ShortcutsGroupEventArgs : EventArgs
    {
    }

    public class SubItemEndEditingEventArgs : EventArgs
    {
    }

    public class SubItemEventArgs : EventArgs
    {
    }
}
