/*
 * Writes one GameData to a single binary file under the persistent data path and reads it back.
 * Each save replaces the whole file. Loading returns null when the file is missing. It reads
 * through a binder that allows only listed types, so a file that names any other type fails with a
 * SerializationException.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Unity.VisualScripting;

public class SaveSystem:MonoBehaviour
{
   public static void SaveData(GameData gameData)
   {
      BinaryFormatter formatter = new BinaryFormatter();
      // FileMode.Create makes a new file or truncates an old one, so only the latest save is kept.
      string path = Application.persistentDataPath +"/SaveData.dat";// save to last in one file
      FileStream stream = new FileStream(path, FileMode.Create);
      formatter.Serialize(stream, gameData);  
      stream.Close();
   }
   
   public static GameData LoadData()
   {
      string Path = Application.persistentDataPath +"/SaveData.dat";
      if (File.Exists(Path))
      {
         BinaryFormatter formatter = new BinaryFormatter { Binder = new SaveDataBinder() };
         using FileStream stream = new FileStream(Path, FileMode.Open);
         GameData gameData  = formatter.Deserialize(stream) as GameData;
         return gameData;
      }
      else
      {
         // Callers take null as no save; SaveManager then skips loading.
         Debug.LogError($"Not Found a save file in"+Path);
         return null;
      }
   }

   public static void DeleteData()
   {
      string Path = Application.persistentDataPath +"/SaveData.dat";
      if (File.Exists(Path))
      {
        File.Delete(Path);
      }
   }

   // The save file lies in a folder the user can write to, so only the save's own classes, and the
   // lists and dictionaries that hold them, are read back from it.
   private class SaveDataBinder : SerializationBinder
   {
      /// <summary>
      /// Generic definitions allowed as containers. The last entry is the type of the default int
      /// comparer, which a Dictionary&lt;int, string&gt; such as StateObjectsData.GetStateByID
      /// writes along with its entries.
      /// </summary>
      private static readonly System.Type[] Collections =
         { typeof(List<>), typeof(Dictionary<,>), typeof(KeyValuePair<,>), EqualityComparer<int>.Default.GetType().GetGenericTypeDefinition() };

      public override System.Type BindToType(string assemblyName, string typeName)
      {
         // Types are resolved from the names written in the file; any name that does not resolve
         // or fails IsSaveType stops the whole load with an exception.
         System.Type type = System.Type.GetType(typeName + ", " + assemblyName);
         if (type == null || !IsSaveType(type)) throw new SerializationException("Not a save data type: " + typeName);
         return type;
      }

      /// <summary>
      /// Checks a type recursively: arrays by element type, generics by definition and every
      /// argument, and other types by being in the game's own assembly, primitive or string. For
      /// example, Dictionary&lt;int, string&gt; passes because Dictionary&lt;,&gt; is listed and
      /// int and string pass, while a List of a type from another assembly fails.
      /// </summary>
      private static bool IsSaveType(System.Type type)
      {
         if (type.IsArray) return IsSaveType(type.GetElementType());
         if (type.IsGenericType) return Collections.Contains(type.GetGenericTypeDefinition()) && type.GetGenericArguments().All(IsSaveType);
         return type.Assembly == typeof(GameData).Assembly || type.IsPrimitive || type == typeof(string);
      }
   }
}
