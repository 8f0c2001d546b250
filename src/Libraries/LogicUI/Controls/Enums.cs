/*
 * State values for the mouse, and actions on a flat tab control.
 */
namespace NoMansSaveEditor.Libraries.LogicUI.Controls
{
    public enum MouseState { Hover, Down, Out }

    public enum FlatTabControlAction { Selected, Deselected, Added, Removed }
}
