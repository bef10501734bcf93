/*
 * An item-key bundle whose three fields are assigned once in the constructor and never changed.
 */
namespace Assets._GetOverIt.Content._Programmers.Scripts.Character
{
	public class CharacterProfile
	{
		public readonly string character, knife, box;

		public CharacterProfile(string character, string knife, string box)
		{
			this.character = character;
			this.knife = knife;
			this.box = box;
		}
	}
}
