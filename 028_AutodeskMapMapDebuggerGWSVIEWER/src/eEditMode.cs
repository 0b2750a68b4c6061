/*
 * Two edit modes; an unset eEditMode value defaults to DirectUpdate (0).
 */
using System.Runtime.CompilerServices;

namespace Autodesk.Map.MapDebugger.GWSVIEWER
{
    internal enum eEditMode
    {
        EditSet = 1,
        DirectUpdate = 0
    }
}
