/*
 * Small helpers for stepping an index through 0..max (max inclusive) with wrap-around.
 */

public static class Util
{
    public static int NextOrZero(int current, int max)
    {
        return current >= max ? 0 : current + 1;
    }

    public static int PreviousOrMax(int current, int max)
    {
        return current <= 0 ? max : current - 1;
    }
}
