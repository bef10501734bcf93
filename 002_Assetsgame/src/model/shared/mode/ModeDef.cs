using System;

namespace Assets.game.model.shared.mode
{
	[Serializable]
	public class ModeDef
	{
	}
}
