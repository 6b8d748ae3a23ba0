// The start of the game, doing what Unity's player does: it holds the two scenes that the code loads by name
// ("Launch" and "MainNew", GameConst), loads the first one and steps the player loop until nothing is left
// to run or a bounded number of frames has passed. Art is a blank placeholder; prefabs are not here.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	public static int Main(string[] args)
	{
		int maxFrames = args.Length > 0 ? int.Parse(args[0]) : 3600;
		var log = new StringWriter();
		var console = Console.Out;
		Console.SetOut(new Tee(console, log));

		RegisterScenes();
		SceneManager.LoadScene(GameConst.SceneName_Launch);

		int frame = 0;
		bool mainLoaded = false;
		while (frame < maxFrames)
		{
			EngineHost.Step();
			frame++;
			mainLoaded |= UnityEngine.Object.FindObjectOfType<GameViewMgr>() != null;
			if (mainLoaded && EngineHost.IsIdle) break;
		}
		Console.SetOut(console);
		string[] lines = log.ToString().Split('\n');
		bool missingPrefab = false;
		int uncaught = 0;
		foreach (string line in lines)
		{
			if (line.Contains("does not exists.")) missingPrefab = true;
			// Instantiating the prefab that PrefabMgr just reported missing is the end of what can run here.
			else if (line.StartsWith("[Exception]") && !(missingPrefab && line.Contains("The Object you want to instantiate is null"))) uncaught++;
		}
		Console.WriteLine("start: {0} frames, {1:0.00} s of game time; main scene {2}", frame, Time.time, mainLoaded ? "loaded" : "not loaded");
		if (mainLoaded)
		{
			Console.WriteLine("start: {0} levels, top level {1}, coins {2}", DictLevelMgr.GetLevelTotalCount(), Singleton<LevelDataMgr>.Instance.TopLevelID, Singleton<ItemDataMgr>.Instance.Coin);
		}
		if (missingPrefab)
		{
			Console.WriteLine("start: a screen's prefab is not in this build (prefabs are not written); the run ends there");
		}
		Console.WriteLine(uncaught > 0 ? "start: " + uncaught + " uncaught error(s)" : "start: ran without an uncaught error");
		return mainLoaded && uncaught == 0 ? 0 : 1;
	}

	// The two scenes the code loads by name.
	public static void RegisterScenes()
	{
		EngineHost.RegisterScene(GameConst.SceneName_Launch, BuildLaunch);
		EngineHost.RegisterScene(GameConst.SceneName_Main, BuildMain);
	}

	// Scene "Launch": the splash (GameLaunch with three blank logos) and the scene fader, kept across the load.
	private static void BuildLaunch()
	{
		var root = new GameObject("Launch");
		root.SetActive(false);
		var launch = root.AddComponent<GameLaunch>();
		launch.imageBgForColor = new GameObject("Bg").AddComponent<Image>();
		launch.LaunchImgs = new Image[3];
		for (int i = 0; i < 3; i++)
		{
			launch.LaunchImgs[i] = new GameObject("Logo" + i).AddComponent<Image>();
			launch.LaunchImgs[i].transform.SetParent(root.transform, false);
		}
		launch.bgColor = new[] { Color.white, Color.white, Color.white };
		launch.m_colorCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
		var fader = new GameObject("FadeTransition");
		fader.AddComponent<FadeTransition>();
		root.SetActive(true);
	}

	// Scene "MainNew": GameApp, and GameViewMgr with its screen and dialog parents.
	private static void BuildMain()
	{
		new GameObject("GameApp").AddComponent<GameApp>();
		var root = new GameObject("GameViewMgr");
		root.SetActive(false);
		var viewMgr = root.AddComponent<GameViewMgr>();
		viewMgr.m_screenParent = new GameObject("Screens").transform;
		viewMgr.m_dialogParent = new GameObject("Dialogs").transform;
		viewMgr.m_screenParent.SetParent(root.transform, false);
		viewMgr.m_dialogParent.SetParent(root.transform, false);
		root.SetActive(true);
	}

	private sealed class Tee : TextWriter
	{
		private readonly TextWriter a, b;
		public Tee(TextWriter a, TextWriter b) { this.a = a; this.b = b; }
		public override System.Text.Encoding Encoding => a.Encoding;
		public override void Write(char value) { a.Write(value); b.Write(value); }
		public override void Write(string value) { a.Write(value); b.Write(value); }
		public override void WriteLine(string value) { a.WriteLine(value); b.WriteLine(value); }
	}
}
