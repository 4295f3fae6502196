/*
 * Keeps one fixed table of display strings and returns the entry at a given index.
 */
using UnityEngine;

/// <summary>
/// The game's text table, looked up by id.
/// </summary>
public class LangController : MonoBehaviour {

	private static string[] texts = new string[] {
		"ゾンビダンジョン",
		"レッドダンジョン",
		"ブルーダンジョン",
		"シルバーダンジョン",
		"ゴールドダンジョン",
		"ゾンビに照準を合わせて撃て！",
		"チュートリアル完了！",
		null,
		"無料ゲーム『ゾンビダンジョン』https://play.google.com/store/apps/details?id=com.dorlalor.zombiedungeon",
		"すでに持っています",
		"これ以上持てません",
		"お金が足りません",
		"所持数：",
		"お買い上げありがとうございます！",
		"ショットガン：近くの敵をまとめて撃ち抜く",
		"AK-47：ボタンを押している間撃ち続ける",
		"グレネードランチャー：着弾で周りの敵を吹き飛ばす",
		"日本刀：弾のいらない近接武器",
		"ショットガンの弾",
		"AK-47の弾",
		"グレネード弾",
		"回復薬：体力を全回復する",
		"蘇生薬：倒れた時にその場で復活する"
	};

	/// <summary>
	/// Indexes the array directly: id 7 gives null, and an id outside 0 to 22 throws
	/// IndexOutOfRangeException.
	/// </summary>
	public static string getText(int id){
		return texts[id];
	}
}
