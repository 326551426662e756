using System.Collections.Generic;
using System.IO;
using Data;
using JsonFx.Json;
using UnityEngine;

/// <summary>
/// EditorScene: the level editor. Generates levels into the edited pack, shows, plays and saves them;
/// the edited levels outlive the scene, so PlayScene can come back here.
/// </summary>
public class EditorSceneHandler : MonoBehaviour, IGameScene
{
	public static EditorSceneHandler Instance;

	// 플레이 씬에 다녀와도 편집 중인 레벨이 남도록 static에 둔다.
	static List<Level> editedLevels = new List<Level>();
	static int editedIdx;

	public EditorMessage message;
	[SerializeField]
	LevelGenerator generator;
	[SerializeField]
	PackSaveHelper packSaveHelper;
	[SerializeField]
	Board board;
	[SerializeField]
	Transform tileRoot;
	[SerializeField]
	tk2dTextMesh levelLabel;

	public List<Level> levels { get { return editedLevels; } }
	public int levelIdx { get { return editedIdx; } set { editedIdx = value; } }

	/// <summary>The level at levelIdx; past the last one a new empty level joins the pack.</summary>
	public Level CurrentLevel
	{
		get
		{
			if (levelIdx >= levels.Count)
			{
				levelIdx = levels.Count;
				levels.Add(new Level { num = levels.Count, flows = new byte[0][], upWalls = new int[0], rightWalls = new int[0], blocks = new int[0] });
			}
			return levels[levelIdx];
		}
	}

	void Awake()
	{
		Instance = this;
	}

	public void OnEnterScene(object param)
	{
		Scene.EnableAndroidEscapeEvent = true;
		if (levels.Count > 0)
			RefreshLevel();
		else
			levelLabel.text = "no level";
	}

	public void OnLeaveScene() { }

	public void DoDataExchange() { }

	/// <summary>Lays out the current level's board.</summary>
	public void RefreshLevel()
	{
		Level level = CurrentLevel;
		tileRoot.localScale = Vector3.one * (5f / Mathf.Max(1, Mathf.Max(level.width, level.height)));
		board.Load(tileRoot, level);
		levelLabel.text = "level " + (levelIdx + 1) + "/" + levels.Count + " " + level.width + "x" + level.height + " flows " + level.flows.Length;
	}

	/// <summary>Writes the levels to &lt;name&gt;_package.txt beside the packs.txt PackSaveHelper wrote.</summary>
	public void SavePack()
	{
		for (int i = 0; i < levels.Count; i++)
		{
			levels[i].num = i;
			if (string.IsNullOrEmpty(levels[i].author))
				levels[i].author = packSaveHelper.author;
		}
		LevelValidator.ValidateKey(new Package { num = packSaveHelper.num, name = packSaveHelper.name, levels = levels.ToArray() });
		string path = "Assets/Data/text/" + DataContainer<Data.Root>.GetPostfix() + "/"
			+ (packSaveHelper.dataset == PACK_SAVE_DATASET.NONE ? "" : packSaveHelper.dataset + "/") + packSaveHelper.name + "_package.txt";
		File.WriteAllText(path, JsonWriter.Serialize(levels));
		message.Show(levels.Count + " levels saved in " + path);
	}

	void OnClickGenerate()
	{
		BMSoundHelper.Play("button_click");
		generator.Generate();
	}

	void OnClickRegenerate()
	{
		BMSoundHelper.Play("button_click");
		generator.RegenerateThisLevel();
	}

	void OnClickPrev()
	{
		BMSoundHelper.Play("button_click");
		if (levelIdx > 0)
			levelIdx--;
		RefreshLevel();
	}

	void OnClickNext()
	{
		BMSoundHelper.Play("button_click");
		if (levelIdx < levels.Count - 1)
			levelIdx++;
		RefreshLevel();
	}

	void OnClickPlay()
	{
		BMSoundHelper.Play("button_click");
		if (levels.Count == 0 || CurrentLevel.flows.Length == 0)
		{
			message.Show("no level to play");
			return;
		}
		Scene.ChangeTo("PlayScene", 0, levelIdx, "EditorScene");
	}

	void OnClickSave()
	{
		BMSoundHelper.Play("button_click");
		packSaveHelper.Save();
	}

	void OnEscape()
	{
		BMSoundHelper.Play("button_back");
		Scene.ChangeTo("MainScene");
	}
}
