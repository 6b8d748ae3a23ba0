using System.Runtime.CompilerServices;

namespace SelbeRix.Word.WordMJ
{
	/// <summary>
	/// Bu interface, blok eklemeleri yapan yapıların vermiş olduğu tepkilerle ilgilenir.
	/// </summary>
	public interface IAddContentPolicy
	{
		/// <summary>
		/// Eklenen blokların verilerini yansıtacak olan fonksiyondur.
		/// </summary>
		void AddContent(MapInfo mapInfo, KeyInfo key, int addIndexTemplate, TileInfo[] mapTemplate);
	}
}
