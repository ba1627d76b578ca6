/*
 * Holds the shop's PlayerAssembly. It can be saved as JSON to persistent storage, read from a
 * bundled resource, or fetched from a remote address by a coroutine. Each load replaces pAssembly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CytaVan;
using CytaVan.Utils;
using UnityEngine;
using Draretec.Domain;
using Newtonsoft.Json;

public class ShopConfig : MonoSingleton<ShopConfig>
{
    private const string kURL = "https://config.example/shopconfig/ShopConfig.txt";
    public PlayerAssembly pAssembly;

    private string _fileName = "ShopConfig.txt";


    public void Save()
    {
        if (pAssembly == null)
        {
            pAssembly = new PlayerAssembly();
        }
        var json = JsonConvert.SerializeObject(pAssembly);
        // ASCII encoding turns any non-ASCII character in the JSON into '?'.
        byte[] bytes = System.Text.Encoding.ASCII.GetBytes(json);
        IOSystem.SaveToFile(Application.persistentDataPath, _fileName, ref bytes, false);
    }

    public void Load()
    {
        // Reads the bundled copy under Resources, not the file that Save writes.
        TextAsset file = Resources.Load("ShopConfig/ShopConfig", typeof (TextAsset)) as TextAsset;
        string json = file.text;
        pAssembly = JsonConvert.DeserializeObject<PlayerAssembly>(json);
    }

    public void Load(Action success)
    {
        StartCoroutine(LoadConfig(success));
    }

    IEnumerator LoadConfig(Action success)
    {
        WWW www = new WWW(kURL);
        // The coroutine resumes only after the request finishes.
        yield return www;
        bool isError = false;
        try
        {
            Debug.Log(www.text);
            PlayerAssembly loaded = JsonConvert.DeserializeObject<PlayerAssembly>(www.text);
            // Deserializing empty or "null" text gives null, which counts as an error, and the
            // earlier config is kept.
            if (loaded == null)
            {
                Debug.LogError(www.error);
                isError = true;
            }
            else
            {
                pAssembly = loaded;
            }
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
            // On a parse exception the local saved file is renamed with a timestamp.
            IOSystem.RenameFile(Application.persistentDataPath, _fileName,
                                String.Format("{0}_broken_{1}.txt", _fileName, DateTime.Now));
            isError = true;
        }
        finally
        {
            // success runs only when deserialization produced a config. A failure gives the caller no
            // callback at all.
            if (!isError)
            {
                success();
            }
        }
    }
}
