/*
 * Writes a new pack entry built from the Inspector fields into the packs.txt chosen by the data
 * postfix and dataset, then asks the editor scene to save the pack. Save reads the existing array,
 * inserts the entry at num and renumbers every entry, so later packs shift down one place rather
 * than being replaced.
 */
using JsonFx.Json;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System;
using System.Linq;

public class PackSaveHelper : MonoBehaviour
{
    [SerializeField]
    private EditorSceneHandler editorScene;

    [SerializeField]
    public int num;

    [SerializeField]
    public string name;

    [SerializeField]
    public string title;

    [SerializeField]
    public string[] levelSceneTitle;

    [SerializeField]
    public string description;

    [SerializeField]
    public string unlockDescription;

    [SerializeField]
    public string releaseVersion;

    [SerializeField]
    public string packCategory;

    [SerializeField]
    public bool onSale;

    [SerializeField]
    public bool onLive;

    [SerializeField]
    public PACK_COLOR color;

    [SerializeField]
    public bool isOpen;

    [SerializeField]
    public int unlockLevelNumber;

    [SerializeField]
    public PACK_SAVE_DATASET dataset;

    [SerializeField]
    public string author;

    [SerializeField]
    public bool enabledHelper = true;

    public void Save()
    {
        // Only datasets A and B add a subfolder; any other value uses packs.txt directly under the
        // postfix folder.
        string jsonPath = "Assets/Data/text/" + DataContainer<Data.Root>.GetPostfix() + "/";
        switch (dataset)
        {
            case PACK_SAVE_DATASET.A:
                jsonPath += "A/";
                break;
            case PACK_SAVE_DATASET.B:
                jsonPath += "B/";
                break;
        }
        jsonPath += "packs.txt";

        string json = File.ReadAllText(jsonPath);
        var packs = JsonReader.Deserialize<Dictionary<string, object>[]>(json).ToList();

        // num is clamped to [0, Count - 1], so the entry is never appended after the last pack:
        // with 10 packs, num 12 becomes 9 and the old last pack moves to index 10. An empty file
        // gives -1, then 0.
        if (num >= packs.Count)
        {
            num = packs.Count - 1;
        }

        if (num < 0)
        {
            num = 0;
        }

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic["key"] = "packs.packs" + num;
        dic["num"] = num;
        dic["name"] = name;
        dic["title"] = title;
        dic["levelSceneTitle"] = levelSceneTitle;
        dic["description"] = description;
        dic["unlockDescription"] = unlockDescription;
        dic["releaseVersion"] = releaseVersion;
        dic["packCategory"] = packCategory;
        dic["onSale"] = onSale;
        dic["onLive"] = onLive;
        dic["color"] = color.ToString();
        dic["isOpen"] = isOpen;
        dic["unlockLevelNumber"] = unlockLevelNumber;
        dic["levels"] = name + "_package";
        dic["author"] = author;

        packs.Insert(num, dic);
        // Each pack's num and key are reset from its list position, found by reference, which also
        // replaces the key set above.
        packs.ForEach(pack =>
        {
            var n = packs.FindIndex(_pack => _pack == pack);
            pack["num"] = n;
            pack["key"] = "packs.packs." + n;
        });

        File.WriteAllText(jsonPath, JsonWriter.Serialize(packs));
        Debug.Log("packs.txt saved in " + jsonPath);

        editorScene.SavePack();
    }
}
