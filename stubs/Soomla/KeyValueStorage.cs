// Stands in for the Soomla core key-value storage: a plain stand-in that records each call.
namespace Soomla
{
    public static class KeyValueStorage
    {
        public static void SetValue(string key, string val)
        {
            UnityEngine.Debug.Log("Soomla KeyValueStorage.SetValue " + key + " = " + val);
        }
    }
}
