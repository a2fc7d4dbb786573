/*
 * Wraps file checks and creation, JSON save and load through Newtonsoft.Json, JSON config reads
 * from Unity Resources, and Rijndael string encryption. Writes serialize first, and the read paths
 * hand their text to DeserializeObjectFromJson, which turns bad JSON into default(T).
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using Newtonsoft.Json;

/// <summary>
/// 文件管理
/// </summary>
public class IOHelper
{
    /// <summary>
    /// 秘钥
    /// </summary>
    public const string _Key = "123456789012345678901234567890xx";

    public IOHelper()
    {
    }

    /// <summary>
    /// 文件是否存在
    /// </summary>
    public static bool IsFileExists(string fileName)
    {
        return File.Exists(fileName);
    }

    public static bool IsDirectoryExists(string fileName)
    {
        return Directory.Exists(fileName);
    }

    public static void CreateFile(string fileName)
    {
        if (IsFileExists(fileName))
            return;
        StreamWriter sw = File.CreateText(fileName);
        sw.Close();
    }

    /// <summary>
    /// path and fileName are joined with no separator, so path must end with one: "Save/" and
    /// "data.json" give "Save/data.json".
    /// </summary>
    public static void CreateDirAndFile(string path, string fileName)
    {
        CreateDirectory(path);
        CreateFile(path + fileName);

    }

    public static void CreateDirectory(string fileName)
    {
        if (IsDirectoryExists(fileName))
            return;
        Directory.CreateDirectory(fileName);
    }

    /// <summary>
    /// 保存数据
    /// </summary>
    public static void WriteData<T>(string fileName, T t)
    {
        string json = SerializeJson<T>(t);
        // An empty serialization leaves any existing file untouched; otherwise File.CreateText
        // truncates and overwrites it.
        if (json == string.Empty)
            return;
        StreamWriter sw = File.CreateText(fileName);
        sw.Write(json);
        sw.Close();
    }

    public static T ReadSaveData<T>(string fileName)
    {
        // File.OpenText throws if the file is missing, so check with IsFileExists first.
        StreamReader sr = File.OpenText(fileName);
        string json = sr.ReadToEnd();
        sr.Close();
        return DeserializeObjectFromJson<T>(json);
    }

    public static T ReadConfigData<T>(string fileName)
    {
        // fileName is a Resources path without extension; a missing asset makes tex null, and
        // tex.text then throws.
        TextAsset tex = Resources.Load(fileName) as TextAsset;
        return DeserializeObjectFromJson<T>(tex.text);
    }

    #region Encrypt

    /// <summary>
    /// Key bytes come from the UTF-8 key string, so it must encode to 16, 24 or 32 bytes or setting
    /// Key throws; the output is the ECB, PKCS7-padded ciphertext as Base64.
    /// </summary>
    private static string RijndaelEncrypt(string pString, string pKey)
    {
        byte[] keyArray = UTF8Encoding.UTF8.GetBytes(pKey);
        byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(pString);

        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = keyArray;
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;

        ICryptoTransform cTransform = rDel.CreateEncryptor();
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);

        return System.Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }

    private static string RijndaelDecrypt(string pString, string pKey)
    {
        byte[] keyArray = UTF8Encoding.UTF8.GetBytes(pKey);
        // Expects Base64 produced by RijndaelEncrypt with the same key; other input throws while
        // decoding or unpadding.
        byte[] toEncryptArray = System.Convert.FromBase64String(pString);

        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = keyArray;
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;

        ICryptoTransform cTransform = rDel.CreateDecryptor();
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);

        return UTF8Encoding.UTF8.GetString(resultArray);
    }
    #endregion


    public static T DeserializeObjectFromJson<T>(string json)
    {
        T instance = default(T);
        try
        {
            instance = JsonConvert.DeserializeObject<T>(json);
        }
        catch { }
        return instance;
    }

    public static string SerializeJson<T>(T t)
    {
        return JsonConvert.SerializeObject(t);
    }

}
