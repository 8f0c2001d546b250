/*
 * Lists the two HTTP request methods a Steam request can use.
 */
namespace NoMansSaveEditor.Steam
{
    public enum RequestType
    {
        Post,
        Get
    }
}
