using UnityEngine;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System;

/// <summary>
/// Stores two independent records under separate PlayerPrefs keys; each interface's Save and Load
/// touches only its own key, so the two never overwrite each other.
/// </summary>
public class SaveManager : ISave<SavedProperties>, ISave<SavedPropertiesSecond>
{
    //Save key
    private string saveKey = "serializedData";
    /// <summary>
    /// Renaming either key orphans data already saved under the old name, and Load then returns a
    /// fresh default instance.
    /// </summary>
    private string saveKeySecond = "serializedDataSecond";

#region ISAVE<SAVEDPROP> IMPLEMENTATION

    /// <summary>
    /// Explicit interface implementation, so this overload is reachable only through an
    /// ISave&lt;SavedPropertiesSecond&gt; reference, not on a SaveManager variable.
    /// </summary>
    void ISave<SavedPropertiesSecond>.Save(SavedPropertiesSecond dataToSave)
    {
        //Serialize
        string content = SerializeSecondProperties(dataToSave);

        //Save serialized content to PlayerPrefs
        PlayerPrefs.SetString(saveKeySecond, content);
    }

    /// <summary>
    /// Loads data from PlayerPrefs
    /// </summary>
    /// <returns>A SavedPropertiesSecond instance</returns>
    SavedPropertiesSecond ISave<SavedPropertiesSecond>.Load()
    {
        //We will return this instance
        SavedPropertiesSecond savedProp = new SavedPropertiesSecond();

        //If key doesn't exist we return an empty SavedPropertiesSecond instance
        if (!PlayerPrefs.HasKey(saveKeySecond))
        {
            // A missing key is not an error path: no loading event fires and a new default
            // instance is returned.
            Debug.Log("Error: " + saveKeySecond + " does not exist-> set default value ");
        }
        else
        {
            //First we get the serialized content
            string content = PlayerPrefs.GetString(saveKeySecond);

            //Then we deserialize
            savedProp = DeserializePropertiesSecond(content);
        }

        // When deserialization fails this is the freshly constructed default, not null, because
        // the failed result is never assigned.
        return savedProp;
    }

    public event LoadingDone onLoadingDone;
    /// <summary>
    /// Raised only from the deserialize helpers, so a Load with no stored key never notifies
    /// listeners.
    /// </summary>
    public void TriggerLoadingDoneEvent(LoadMessages errorMessage)
    {
        if (onLoadingDone != null)
        {
            onLoadingDone(errorMessage);
        }
    }

#endregion

#region ISAVE IMPLEMENTATION

    /// <summary>
    /// Saves a SavedProperties instance in PlayerPrefs
    /// </summary>
    /// <param name="dataToSave">SavedProperties instance</param>
    public void Save(SavedProperties dataToSave)
    {
        //Serialize
        string content = SerializeProperties(dataToSave);

        //Save serialized content to PlayerPrefs
        PlayerPrefs.SetString(saveKey, content);
    }

    /// <summary>
    /// Loads data from PlayerPrefs
    /// </summary>
    /// <returns>A SavedProperties instance</returns>
    public SavedProperties Load()
    {
        //We will return this instance
        SavedProperties savedProp = new SavedProperties();

        //If key doesn't exist we return an empty SavedProperties instance
        if (!PlayerPrefs.HasKey(saveKey))
        {
            Debug.Log("Error: " + saveKey + " does not exist-> set default value ");
        }
        else
        {
            //First we get the serialized content
            string content = PlayerPrefs.GetString(saveKey);

            //Then we deserialize
            savedProp = DeserializeProperties(content);
        }

        // A new instance when the key is absent or the stored data fails to deserialize.
        return savedProp;
    }

#endregion

#region SERIALIZE/DESERIALIZE UTILS

    /// <summary>
    /// Serializes an instance of SavedProperties
    /// </summary>
    public string SerializeProperties(SavedProperties dataToSave)
    {
        //Set MONO_REFLECTION_SERIALIZER to yes in order to serialize private methods too
        Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
        
        //Create a Stream
        MemoryStream memStr = new MemoryStream();
        
        //Serialize
        //Here we use a custom binder to avoid versioning conflicts when changing the data structure
        BinaryFormatter serializer = new BinaryFormatter();
        // The binder is also set when serializing; a SerializationBinder is mainly consulted when
        // reading types back.
        serializer.Binder = new VersionDeserializationBinder();

        //Here we catch any exception that may occur and show the message in debug mode
        try
        {
            // On failure the stream holds whatever was written before the exception, and that
            // partial content is still encoded and saved.
            serializer.Serialize(memStr, dataToSave);
        }
        catch
        {
            // The exception is swallowed, so callers cannot tell a failed save from a good one.
            DebugMessages.Write(" Serialization error");
        }

        //Get the serialized content as string and return it
        return Convert.ToBase64String(memStr.GetBuffer());
    }

    /// <summary>
    /// Deserializes a SavedProperties instance
    /// </summary>
    public SavedProperties DeserializeProperties(string content)
    {
        //Set MONO_REFLECTION_SERIALIZER to yes in order to serialize private methods too
        Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");

        //Convert serialized content to bytes
        MemoryStream memStr = new MemoryStream(Convert.FromBase64String(content));

        //Deserialize
        //Here we use a custom binder to avoid versioning conflicts when changing the data structure
        BinaryFormatter serializer = new BinaryFormatter();
        // Every type named in the stream goes through the binder, so data holding a type outside
        // IsAllowedType throws and ends in the catch below.
        serializer.Binder = new VersionDeserializationBinder();

        // Stays the default if Deserialize throws; "as" yields null only when it succeeds with an
        // object of another type.
        SavedProperties savedProp = new SavedProperties();
        //Here we catch any exception that may occur and show the message in debug mode
        try
        {
            savedProp = serializer.Deserialize(memStr) as SavedProperties;
            // Listeners are notified synchronously, before this method returns the data.
            TriggerLoadingDoneEvent(LoadMessages.SUCCESS);
        }
        catch
        {
            DebugMessages.Write(" Deserialization error");
            // Only errors inside Deserialize are reported here; invalid Base64 throws earlier from
            // Convert.FromBase64String and escapes the method.
            TriggerLoadingDoneEvent(LoadMessages.ERROR);
        }
        

        //Return the deserialized data
        return savedProp;
    }

    /// <summary>
    /// Helper function used to deserialize data binding to correct SavedProperties
    /// </summary>
    public sealed class VersionDeserializationBinder : SerializationBinder
    {
        /// <summary>
        /// Tries the running assembly first, so a type saved under an older assembly name still
        /// resolves once the assembly name changes.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            // An empty assembly or type name falls through to the throw below.
            if (!string.IsNullOrEmpty(assemblyName) && !string.IsNullOrEmpty(typeName))
            {
                Type typeToDeserialize = null;

                string executingAssemblyName = Assembly.GetExecutingAssembly().FullName;
                typeToDeserialize = Type.GetType(String.Format("{0}, {1}", typeName, executingAssemblyName));

                if (typeToDeserialize == null)
                {
                    // Falls back to the assembly name recorded in the stream, which covers
                    // framework types such as List<T>.
                    typeToDeserialize = Type.GetType(String.Format("{0}, {1}", typeName, assemblyName));
                }

                // Resolving is not enough; a type is returned only if it also passes the
                // allow-list.
                if (typeToDeserialize != null && IsAllowedType(typeToDeserialize))
                {
                    return typeToDeserialize;
                }
            }

            // Throwing instead of returning null stops the formatter from falling back to its own
            // type lookup.
            throw new SerializationException("Unexpected type in saved data: " + typeName);
        }

        /// <summary>
        /// Permits game types, primitives, enums, a few value types, arrays of those, and generic
        /// collections or Nullable whose arguments all pass.
        /// </summary>
        private static bool IsAllowedType(Type type)
        {
            if (type.IsArray)
            {
                // Checks the element type recursively, e.g. int[][] resolves down to int.
                return IsAllowedType(type.GetElementType());
            }
            if (type.Assembly == Assembly.GetExecutingAssembly())
            {
                return true;
            }
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime) || type == typeof(TimeSpan))
            {
                return true;
            }
            // Only generics defined in the core library, e.g. Dictionary<string, int>; a generic
            // from any other assembly returns false.
            if (type.IsGenericType && type.Assembly == typeof(object).Assembly && (type.Namespace == "System.Collections.Generic" || type.GetGenericTypeDefinition() == typeof(Nullable<>)))
            {
                foreach (Type argument in type.GetGenericArguments())
                {
                    if (!IsAllowedType(argument))
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }
    }

    public string SerializeSecondProperties(SavedPropertiesSecond dataToSave)
    {
        //Set MONO_REFLECTION_SERIALIZER to yes in order to serialize private methods too
        Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");

        //Create a Stream
        MemoryStream memStr = new MemoryStream();

        //Serialize
        //Here we use a custom binder to avoid versioning conflicts when changing the data structure
        BinaryFormatter serializer = new BinaryFormatter();
        serializer.Binder = new VersionDeserializationBinder();

        //Here we catch any exception that may occur and show the message in debug mode
        try
        {
            serializer.Serialize(memStr, dataToSave);
        }
        catch
        {
            DebugMessages.Write(" Serialization error");
        }

        //Get the serialized content as string and return it
        return Convert.ToBase64String(memStr.GetBuffer());
    }

    /// <summary>
    /// Same steps as DeserializeProperties, reusing the shared event, so listeners cannot tell
    /// which record finished loading.
    /// </summary>
    public SavedPropertiesSecond DeserializePropertiesSecond(string content)
    {
        //Set MONO_REFLECTION_SERIALIZER to yes in order to serialize private methods too
        Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");

        //Convert serialized content to bytes
        MemoryStream memStr = new MemoryStream(Convert.FromBase64String(content));

        //Deserialize
        //Here we use a custom binder to avoid versioning conflicts when changing the data structure
        BinaryFormatter serializer = new BinaryFormatter();
        serializer.Binder = new VersionDeserializationBinder();

        SavedPropertiesSecond savedProp = new SavedPropertiesSecond();
        //Here we catch any exception that may occur and show the message in debug mode
        try
        {
            // Stays the default instance if Deserialize throws.
            savedProp = serializer.Deserialize(memStr) as SavedPropertiesSecond;
            TriggerLoadingDoneEvent(LoadMessages.SUCCESS);
        }
        catch
        {
            DebugMessages.Write(" Deserialization error");
            TriggerLoadingDoneEvent(LoadMessages.ERROR);
        }


        //Return the deserialized data
        return savedProp;
    }

#endregion

}
