/*
 * Stores a serializable object in PlayerPrefs as Base64 of its BinaryFormatter bytes. The key is
 * the simple name of the static type T, so two types sharing a name share one slot.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public static class SaveDataManager
{
    public static bool Save<T>(this T serializableObject)
    {
        MemoryStream memStream = new MemoryStream();
        BinaryFormatter binForm = new BinaryFormatter();
        binForm.Serialize(memStream, serializableObject);
        string tmp = System.Convert.ToBase64String(memStream.ToArray());
        try
        {
            PlayerPrefs.SetString(typeof(T).Name, tmp);
        }
        catch (PlayerPrefsException)
        {
            // Only a PlayerPrefs storage error returns false; a serialization failure throws out
            // of Save.
            return false;
        }
        return true;
    }

    /// <summary>
    /// The passed object's value is ignored; it only fixes T. A missing key gives default(T), and
    /// malformed data throws from the Base64 decode or the deserializer.
    /// </summary>
    public static T Load<T>(this T loadObj)
    {
        if (!PlayerPrefs.HasKey(typeof(T).Name))
        {
            return default(T);
        }
        BinaryFormatter binForm = new BinaryFormatter();                       
        string loadData = PlayerPrefs.GetString(typeof(T).Name);
        MemoryStream memStream = new MemoryStream(System.Convert.FromBase64String(loadData));
        T tmpObj = (T)binForm.Deserialize(memStream);
        if (tmpObj == null)
            loadObj = default(T);
        else
            loadObj = tmpObj;
        return loadObj;
    }

    public static bool HasKey<T>()
    {
        return PlayerPrefs.HasKey(typeof(T).Name);
    }

}
