/*
 * The ages, in years, a parents' activity suits.
 */
[System.Serializable]
public struct ParentActivityAge {
	public int minAge;
	public int maxAge;
}
