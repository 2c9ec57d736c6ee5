using UnityEngine;

public class JsonHelper 
{
  /// <summary>
  /// Must be serializable for JsonUtility to fill it.
  /// </summary>
  [System.Serializable]
  private class Wrapper<T>
  {
    // This is our array of Json
    public T[] array;
  }

  // Static method accessible from other scripts
  // to serialize json arrays into C# array.
  public static T[] getJsonArray<T>(string json)
  {
    // Pack the json in a usable Wrapper, using the UnityEngine.JsonUtility.
    string newJson = "{ \"array\": " + json + "}";
    // JsonUtility cannot parse a top-level array, so the text is wrapped as the "array" field
    // first.
    Wrapper<T> wrapper = UnityEngine.JsonUtility.FromJson<Wrapper<T>>(newJson);
    // Return the array using our new Json wrapper.
    return wrapper.array;
  }
}
