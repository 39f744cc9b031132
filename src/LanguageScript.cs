/*
 * Fills the static strings table from stringdata.dat in the data folder when that file exists.
 * Otherwise it posts the saved language to strings.php, writes any answer other than "error" to
 * the file, and calls itself again to load it. An "error" answer leaves the table as it was.
 */
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

public static class LanguageScript {

    public static Dictionary<string, string> strings = new();

    static string StringFile => Application.persistentDataPath + "/stringdata.dat";

    public static Sprite GetFlagImage() => Resources.Load<Sprite>("Flags/" + PlayerPrefsManager.GetLanguage());

    public static void LoadStringData() {
        if (File.Exists(StringFile)) {
            strings = JsonMapper.ToObject<Dictionary<string, string>>(File.ReadAllText(StringFile));
            return;
        }
        Dictionary<string, string> data = new();
        data.Add("lang", PlayerPrefsManager.GetLanguage());
        RequestManager.instance.CreateRequest("strings.php", response => {
            if (response != "error") {
                File.WriteAllText(StringFile, response);
                LoadStringData();
            }
        }, data);
    }
}
