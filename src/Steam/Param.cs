/*
 * One request parameter; Value goes to RestSharp as given.
 */
namespace NoMansSaveEditor.Steam
{
    public class Param
    {
        public Param(string key, object value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; set; }
        public object Value { get; set; }
    }
}
