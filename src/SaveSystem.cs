using System.IO;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using Unity.VisualScripting;

public class SaveSystem:MonoBehaviour
{
   public static void SaveData(GameData gameData)
   {
      BinaryFormatter formatter = new BinaryFormatter();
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
         BinaryFormatter formatter = new BinaryFormatter();
         FileStream stream = new FileStream(Path, FileMode.Open);
         GameData gameData  = formatter.Deserialize(stream) as GameData;
          stream.Close();
         return gameData;
      }
      else
      {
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
}
