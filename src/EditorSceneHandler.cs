using System;
using System.Collections.Generic;
using Data;
using UnityEngine;

public class EditorSceneHandler : MonoBehaviour, IGameScene
{
	public static EditorSceneHandler Instance;

	public EditorMessage message;
	public List<Level> levels;
	public int levelIdx;

	public Level CurrentLevel { get { throw new NotImplementedException("issue 11"); } }

	public void RefreshLevel() { throw new NotImplementedException("issue 11"); }
	public void SavePack() { throw new NotImplementedException("issue 11"); }

	public void DoDataExchange() { }
	public void OnEnterScene(object param) { throw new NotImplementedException("issue 11"); }
	public void OnLeaveScene() { throw new NotImplementedException("issue 11"); }
}
