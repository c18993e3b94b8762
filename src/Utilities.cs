/*
 * Adds amount to an index and wraps it once into 0..max-1, so 4+2 with max 5 gives 1.
 */
using UnityEngine;

public static class Utilities {

    public static int CycleThrough(int input, int max, int amount) {

        int sum = input + amount;

        if (sum >= max) {
            return sum - max;
        }
        else if (sum < 0) {
            return sum + max;
        }

        return sum;
    }
}
