using UnityEngine;
using System;
using System.IO;
using System.Security.Cryptography;

// Declarar clase estatica 'SaveData' para el sistema de guardado
public static class SaveData
{
    // Variables para el control de archivo
    private const int SaveFileSize = 256;
    /// <summary>
    /// Fields start at byte 92. Four Int32 values and one bool take 17 bytes (92 to 108), well
    /// clear of the hash at 240.
    /// </summary>
    private const long DataPosition = 92;
    /// <summary>
    /// This is read once, when the class is first used, so later changes to GlobalVars.SaveFileName
    /// are not seen here.
    /// </summary>
    private static string SaveFileName = GlobalVars.SaveFileName;
    // Variables para el cifrado de datos
    private static byte[] XORBytes = new byte[] { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0a, 0x0b, 0x0c, 0x0d, 0x0e, 0x0f, 0x10 };
    
    // Funcion para guardar los datos en un archivo
    public static bool Save()
    {
        // Comprobar si la ruta de guardado es valida
        if (string.IsNullOrEmpty(SaveFileName))
        {
            Debug.LogWarning("Directorio de guardado nulo o vacio. No se van a poder guardar los datos.");
            return false;
        }
    
        // Crear un nuevo array de bytes que almacenara todos los datos del juego y rellenarlo con datos aleatorios
        byte[] SaveData = FillWithRandomData(SaveFileSize);
        
        // Crear flujo de datos usando memoria en lugar de archivo y asignarlo el array de datos aleatorios
        using (MemoryStream WriteStream = new MemoryStream(SaveData))
        {
            // Crear escritor binario usando el flujo de datos
            using (BinaryWriter Writer = new BinaryWriter(WriteStream))
            {
                // The stream wraps the SaveData array itself and cannot grow, so these writes land
                // in the array hashed below. Bytes outside the fields keep their random values, so
                // each save produces different file contents.
                Writer.BaseStream.Seek(DataPosition, SeekOrigin.Begin);
                // The field order here must match the reads in Load.
                Writer.Write(GlobalVars.NPartidas);
                Writer.Write(GlobalVars.NSaltos);
                Writer.Write(GlobalVars.PuntosTotales);
                Writer.Write(GlobalVars.Record);
                Writer.Write(GlobalVars.Puntuado);
                
                // Crear un array de bytes que guardara el hash md5 de los datos, computarlo desde el principio y hasta 240 bytes
                MD5 md5Security = MD5.Create();
                // The hash is taken before scrambling and also covers the random padding. 240
                // bytes plus the 16 hash bytes equals SaveFileSize.
                byte[] ComputedHash = md5Security.ComputeHash(SaveData, 0, 240);
                
                // Mover la posicion actual del flujo a la posicion del hash y guardarlo
                WriteStream.Seek(240, SeekOrigin.Begin);
                WriteStream.Write(ComputedHash, 0, 16);
            }
        }
        
        // Cifrado basico con fines disuasorios y algoritmo de intercambio de bits
        for (int i = 0; i < SaveFileSize; i++)
        {
            // XOR each byte with the 16-byte key, which repeats every 16 bytes.
            SaveData[i] = (byte)(SaveData[i] ^ XORBytes[i % 16]);
            // Reverse the order of the four 2-bit pairs. For example, 0x1B (00 01 10 11) becomes
            // 0xE4 (11 10 01 00). Applying it twice restores the byte.
            SaveData[i] = (byte)((SaveData[i] << 6) | ((SaveData[i] & 12) << 2) | ((SaveData[i] & 48) >> 2) | ((SaveData[i] & 192) >> 6));
        }
        
        // Guardar el archivo
        try
        {
            File.WriteAllBytes(SaveFileName, SaveData);
            return true;
        }
        catch (Exception ex)
        {
            Debug.LogError("SaveData: Ha habido un problema al guardar los datos.");
            Debug.LogException(ex);
            return false;
        }
    }

    // Funcion para cargar los datos de un archivo
    public static bool Load()
    {
        // Comprobar si el archivo existe
        if (!File.Exists(SaveFileName))
        {
            // Debug y guardar un archivo nuevo en caso de que no exista
            Debug.Log("SaveData: El archivo de guardado no existe. Creando uno nuevo.");
            // A missing file is replaced by one built from the current in-memory values. Returning
            // false tells the caller nothing was loaded.
            Save();
            return false;
        }
    
        // Leer el archivo
        byte[] SaveData = File.ReadAllBytes(SaveFileName);
        // Un archivo mas corto se completa con ceros: la suma de verificacion no coincide y se sobreescribe
        Array.Resize(ref SaveData, SaveFileSize);
        
        // Descifrado basico de los datos, algoritmo de intercambio de bits + XOR
        for (int i = 0; i < SaveFileSize; i++)
        {
            // Undo the steps in reverse order: the pair reversal first, then the XOR.
            SaveData[i] = (byte)((SaveData[i] << 6) | ((SaveData[i] & 12) << 2) | ((SaveData[i] & 48) >> 2) | ((SaveData[i] & 192) >> 6));
            SaveData[i] = (byte)(SaveData[i] ^ XORBytes[i % 16]);
        }
        
        // Computar la suma de verificacion del array de datos, desde el principio hasta 240 bytes y asignar los siguientes 16 bytes a un array aparte
        MD5 md5Security = MD5.Create();
        byte[] ComputedHash = md5Security.ComputeHash(SaveData, 0, 240);
        byte[] StoredHash = new byte[16];
        Array.Copy(SaveData, 240, StoredHash, 0, 16);
        
        // Comparar las sumas de verificacion
        if (!CompareArray(ComputedHash, StoredHash))
        {
            // Debug y sobreescribir el archivo en caso de que la suma de verificacion no coincida
            Debug.LogWarning("SaveData: Los datos estan corruptos o han sido modificados. Sobreescribiendo archivo de guardado.");
            // On a mismatch the file is overwritten with the current in-memory values, so whatever
            // it held is discarded.
            Save();
            return false;
        }
        
        // Crear flujo de datos usando memoria en lugar de archivo y asignarlo el contenido de SaveData
        using (MemoryStream ReadStream = new MemoryStream(SaveData))
        {
            // Crear lector binario usando el flujo de datos
            using (BinaryReader Reader = new BinaryReader(ReadStream))
            {
                // Asignar los valores solicitados a sus variables correspondientes
                Reader.BaseStream.Seek(DataPosition, SeekOrigin.Begin);
                GlobalVars.NPartidas = Reader.ReadInt32();
                GlobalVars.NSaltos = Reader.ReadInt32();
                GlobalVars.PuntosTotales = Reader.ReadInt32();
                GlobalVars.Record = Reader.ReadInt32();
                // This reads one byte, and any nonzero value gives true.
                GlobalVars.Puntuado = Reader.ReadBoolean();
            }
        }

        // Debug de los valores cargados
        LogVars();
        return true;
    }
    
    // Funcion para eliminar el archivo de guardado
    public static bool Delete()
    {
        // Comprobar si el archivo de guardado existe
        if (File.Exists(SaveFileName))
        {
            Debug.Log("SaveData: Se ha borrado el archivo de guardado correctamente.");
            File.Delete(SaveFileName);
            return true;
        }
        else 
        {
            // This is also reached when no file exists, in which case nothing is deleted.
            Debug.LogError("SaveData: Hubo un problema al borrar el archivo de guardado.");
            return false;
        }
    }
    
    // Funcion para rellenar un array de bytes con datos aleatorios
    private static byte[] FillWithRandomData(int Length)
    {
        byte[] Data = new byte[Length];
        System.Random RandomGen = new System.Random();
        RandomGen.NextBytes(Data);
        return Data;
    }
    
    // Funcion para comparar dos arrays de bytes
    private static bool CompareArray(byte[] FirstArray, byte[] SecondArray)
    {
        // The comparison stops at the first differing byte.
        if (FirstArray.Length != SecondArray.Length)
        {
            return false;
        }
        for (int i = 0; i < FirstArray.Length; i++) 
        {
            if (FirstArray[i] != SecondArray[i])
            {
                return false;
            }
        }
        return true;
    }
    
    // Funcion para debug de variables
    private static void LogVars()
    {
        Debug.Log("NPartidas: " + GlobalVars.NPartidas +
                  "\nNSaltos: " + GlobalVars.NSaltos +
                  "\nPuntosTotales: " + GlobalVars.PuntosTotales +
                  "\nRecord: " + GlobalVars.Record +
                  "\nPuntuado: " + GlobalVars.Puntuado);
    }
}
