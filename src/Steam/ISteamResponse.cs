namespace NoMansSaveEditor.Steam
{
    /// <summary>
    /// A payload of the service, found under the "response" object of its answer.
    /// </summary>
    public interface ISteamResponse
    {
    }
}
