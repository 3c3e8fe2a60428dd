/*
 * Saves objects as indented JSON text with Json.NET and reads them back as a given type. Reading a
 * missing file gives null instead of throwing. SetData does not create the folder, so
 * CreateDirectory has to run first.
 */
using System;
using System.IO;
using Newtonsoft.Json;

/// <summary>
/// 存档读写：对象以 JSON 文本保存
/// </summary>
public static class IOHelper
{
    //文件夹不存在则创建
    public static void CreateDirectory(string path)
    {
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
    }

    //写入数据
    public static void SetData(string path, object data)
    {
        File.WriteAllText(path, JsonConvert.SerializeObject(data, Formatting.Indented));
    }

    //读取数据，文件不存在返回 null
    public static object GetData(string path, Type type)
    {
        if (!File.Exists(path))
            return null;
        return JsonConvert.DeserializeObject(File.ReadAllText(path), type);
    }
}
