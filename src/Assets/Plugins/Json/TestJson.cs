/*
 * Times 100000 serializations and deserializations of one TestObj with two JSON libraries when the
 * component starts, then logs each last result and the elapsed milliseconds. Each deserialize pass
 * reads the JSON text left by the serialize pass just before it.
 */
using System;
using UnityEngine;
using NorvaDex.Json;
using LitJson;

// 测试 FastJson 和 LitJson
public class TestJson : MonoBehaviour
{    
    void Start ()
    {
        // cnt resets the countdown i before each of the four loops, and i-- > 0 runs each loop
        // exactly cnt times.
        int cnt = 100000;
        int i = cnt;
        TestObj test = new TestObj ();
        test.name = "testuser";
        test.score = 1000;
        test.flag = true;

        string json = null;
        object o = null;

        // Time.realtimeSinceStartup is in seconds, so each difference is multiplied by 1000 to log
        // milliseconds.
        float befTime = Time.realtimeSinceStartup;
        while (i-- >0)
            json = JSON.Instance.ToJSON (test);
        Debug.Log (json);
        Debug.Log ("FastJson serialize time : " + (Time.realtimeSinceStartup - befTime) * 1000);

        i = cnt;
        befTime = Time.realtimeSinceStartup;
        while (i-- >0)
            o = JSON.Instance.ToObject (json);
        Debug.Log (o.GetType ());
        Debug.Log ("FastJson deserialize time : " + (Time.realtimeSinceStartup - befTime) * 1000);

        i = cnt;
        befTime = Time.realtimeSinceStartup;
        while (i-- >0)
            json = JsonMapper.ToJson (test);
        Debug.Log (json); 
        Debug.Log ("LitJson serialize time : " + (Time.realtimeSinceStartup - befTime) * 1000);

        i = cnt;
        befTime = Time.realtimeSinceStartup;
        while (i-- >0)
            o = JsonMapper.ToObject (json);
        Debug.Log (o.GetType ());
        Debug.Log ("LitJson deserialize time : " + (Time.realtimeSinceStartup - befTime) * 1000);
    }

    void Update ()
    {
        
    }
}

/// <summary>
/// Plain data object with three auto-properties, used as the payload for both libraries.
/// </summary>
[Serializable]
public class TestObj
{
    public string name {
        get;
        set;
    }

    public int score {
        get;
        set;
    }

    public bool flag {
        get;
        set;
    }
}
