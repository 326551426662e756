/*
 * Loads the runtime pack list into editable PackageInfo entries grouped by category and writes
 * edits back. Refresh fills the three lists from the loaded data; a caller edits order, category,
 * live flag, unlock level or color; Apply reorders by order, copies those values onto the loaded
 * packs matched by name, writes packs.txt, validates keys and regenerates binary data for every
 * DataContainer type through Json2Binary.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;
using JsonFx.Json;
using System.IO;
using System.Linq;
using BMLinq;

public class PackageInfo : ScriptableObject
{
    [SerializeField]
    public int order;
    [SerializeField]
    public string name;
    [SerializeField]
    public string packCategory;
    [SerializeField]
    public bool isLive;
    [SerializeField]
    public int unlockLevelNumber;
    [SerializeField]
    public PACK_COLOR color;
}

public class PackageHandler : MonoBehaviour
{
    /// <summary>
    /// Filled only by Refresh and read back by Apply, which matches entries to loaded packs by
    /// name.
    /// </summary>
    [NonSerialized]
    public List<PackageInfo> basicPacks = new List<PackageInfo>();
    [NonSerialized]
    public List<PackageInfo> bonusPacks = new List<PackageInfo>();
    [NonSerialized]
    public List<PackageInfo> premiumPacks = new List<PackageInfo>();
    [NonSerialized]
    private List<Data.Package> packages = new List<Data.Package>();

    private void Start()
    {
        Refresh();
    }

    public void Refresh()
    {
        // Outside play mode the lists are left unchanged.
        if (!Application.isPlaying)
        {
            Debug.LogWarning("!!!!!!! Only RUNTIME !!!!!!!");
            return;
        }

        basicPacks.Clear();
        bonusPacks.Clear();
        premiumPacks.Clear();
        packages.Clear();

        DataContainer<Data.Root>.Data.packs.ToList().ForEach(p =>
        {
            PackageInfo info = new PackageInfo();
            info.order = p.num;
            info.name = p.name;
            info.isLive = p.onLive;
            info.unlockLevelNumber = p.unlockLevelNumber;
            info.packCategory = p.packCategory;
            // Unknown color names map to blue; a null color leaves the field at the enum's default
            // value.
            if (p.color != null)
                info.color = p.color.Equals("brown") ? PACK_COLOR.brown : p.color.Equals("yellow") ? PACK_COLOR.yellow : p.color.Equals("pink") ? PACK_COLOR.pink : p.color.Equals("purple") ? PACK_COLOR.purple : p.color.Equals("red") ? PACK_COLOR.red : PACK_COLOR.blue;

            // A null category counts as BASIC, and any name other than BASIC or BONUS as premium.
            if (info.packCategory == null || info.packCategory.Equals("BASIC"))
                basicPacks.Add(info);
            else if (info.packCategory.Equals("BONUS"))
                bonusPacks.Add(info);
            else
                premiumPacks.Add(info);

        });
    }

    public void Apply()
    {
        // Rebuilds the list ordered by each pack's order field. Orders must be exactly 0..n-1, or
        // First gives null for the gap.
        var _packs = (basicPacks.Concat(bonusPacks)).Concat(premiumPacks).ToList();
        List<PackageInfo> packs = new List<PackageInfo>();
        for (int i = 0; i < _packs.Count; i++)
        {
            packs.Add(_packs.First(p => p.order == i));
        }
        // A duplicate order leaves a gap, so its null entry throws here rather than logging.
        if (packs.Select(p => p.order).Distinct().Count() != packs.Count)
        {
            Debug.LogWarning("The orders are overlapped!");
            return;
        }
        packages.Clear();
        packs.ForEach(pi =>
        {
            var pack = DataContainer<Data.Root>.Data.packs.First(p => p.name.Equals(pi.name));
            // Category is only copied when both sides are set, so a null on either keeps the
            // stored value; color is compared by enum name.
            if (pi.packCategory != null && pack.packCategory != null && !pack.packCategory.Equals(pi.packCategory))
                pack.packCategory = pi.packCategory;
            if (pack.onLive != pi.isLive)
                pack.onLive = pi.isLive;
            if (!pi.color.ToString("g").Equals(pack.color))
                pack.color = pi.color.ToString("g");
            if (pack.unlockLevelNumber != pi.unlockLevelNumber)
                pack.unlockLevelNumber = pi.unlockLevelNumber;
            // The key and num are rewritten from the edited order.
            pack.key = "packs.packs." + pi.order;
            pack.num = pi.order;

            packages.Add(pack);
        });
        // A mismatch only logs; the file is still written with the packs gathered.
        if (packages.Count != DataContainer<Data.Root>.Data.packs.Length)
        {
            Debug.Log("There is a error. Please repeat.");
        }
        // Writes to the fixed path Assets/Data/text/packs.txt, not the postfix or dataset folder
        // that PackSaveHelper uses.
        File.WriteAllText("Assets/Data/text/packs.txt", JsonWriter.Serialize(packages));
        DataContainer<Data.Root>.Data.packs.ToList().ForEach(p => { LevelValidator.ValidateKey(p); });
        Json2Binary();
        Debug.Log("packs.txt saved");
    }

    static void Json2Binary()
    {
        // 현재 도메인의 어셈블리를 모두 읽어온다.
        AppDomain domain = AppDomain.CurrentDomain;
        Assembly[] assemblies = domain.GetAssemblies();
        // 각각의 어셈블리를 순회하며 원하는 타입을 검색한다.
        foreach (Assembly assembly in assemblies)
        {
            // 현재 어셈블리 내에 존재하는 모든 타입들을 읽어온다.
            var types = assembly.GetTypes().Where(
              t => t.BaseType != null &&
              t.BaseType.IsGenericType &&
              t.BaseType.GetGenericTypeDefinition() == typeof(DataContainer<>));
            // 읽어온 타입 중에서 원하는 타입을 검색
            foreach (Type type in types)
            {
                // Only types whose direct base is a constructed DataContainer<T> are found; the
                // static Load result of that base is handed to its static SaveBinary, so every
                // container is rebuilt, not only packs.
                MethodInfo mi = type.BaseType.GetMethod("Load", BindingFlags.Static | BindingFlags.Public);
                object data = mi.Invoke(null, null);
                // Json -> Binary Converting
                MethodInfo miSave = type.BaseType.GetMethod("SaveBinary", BindingFlags.Static | BindingFlags.Public);
                miSave.Invoke(null, new object[] { data });
            }
        }
    }
}
