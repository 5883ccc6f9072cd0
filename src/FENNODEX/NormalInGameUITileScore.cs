using UnityEngine;
using QUADABEX;

namespace FENNODEX {
	// 타일, 점수
	public class NormalInGameUITileScore : InGameUITileScoreBase {
		
	}
}
