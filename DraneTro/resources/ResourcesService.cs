/*
 * Loads a Sprite from Resources by path; the result is null when none is found.
 */
using UnityEngine;

namespace DraneTro.resources
{
	public class ResourcesService
	{
		public Sprite LoadSprite(string path) => Resources.Load<Sprite>(path);
	}
}
