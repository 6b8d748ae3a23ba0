/*
 * Declares the contract for a word puzzle on a tile map. It is set up from map size, identifiers,
 * a theme and lists of keys and map contents, and can be shuffled. Play goes through submitting
 * tile sequences as keys, asking for hints, and clearing or stepping back.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Puzzles
{
	internal interface IWordPuzzle
	{
		string Version { get; }

		void Init(int mapX, int mapY, int mapId, int id, int themeId, string themeName, List<SelbeRix.Word.KeyInfo> keys, List<SelbeRix.Word.ContentInfo> maps);

		void ShuffleByTemplate(float shuffleNoKeyRateMin, float shuffleNoKeyRateMax, int shuffleCount);

		void Shuffle(float shuffleNoKeyRateMin, float shuffleNoKeyRateMax, int shuffleCount);

		List<SelbeRix.Word.KeyInfo> Keys { get; }

		SelbeRix.Word.MapInfo CurrentMapInfo { get; }

		bool UseKey(SelbeRix.Word.TileInfo[] tileInfo);

		bool TryUseKey(SelbeRix.Word.TileInfo[] tileCells);

		List<SelbeRix.Word.ContentInfo[]> SuperHint();

		List<SelbeRix.Word.ContentInfo[]> Hint();

		void Clear();

		bool GoBack();

		SelbeRix.Word.MapAnalyticsResult GetMapAnalytics();

		float ReverseRate { get; }
	}
}
