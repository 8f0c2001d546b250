/*
 * Holds an empty class with only a parameterless constructor and no state.
 */
namespace NoMansSaveEditor.Libraries.LogicUI
{
    class LogicSchemeManager
    {
        public LogicSchemeManager()
        {
        }
    }
}
