/*
 * Small helpers on the framework's own types.
 */
using System.Collections.Generic;

namespace ExtensionMethods {

	public static class ListExtensions {

		// Shuffles in place (Fisher-Yates) with UnityEngine.Random, so a seeded run repeats.
		public static void Shuffle<T> (this List<T> list) {
			for (int i = list.Count - 1; i > 0; i--) {
				int j = UnityEngine.Random.Range(0, i + 1);
				T tmp = list[i];
				list[i] = list[j];
				list[j] = tmp;
			}
		}
	}
}
