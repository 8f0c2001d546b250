namespace NoMansSaveEditor.Libraries.LogicUI.Controls
{
    /// <summary>
    /// A LogicUI control that tracks the pointer's state over it.
    /// </summary>
    public interface ILogicControl
    {
        MouseState MouseState { get; set; }
    }
}
