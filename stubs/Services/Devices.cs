// Stand-ins for devices and the app store: the phone's vibrator (Vibration), the game pad's rumble
// (GamePadRumble) and the app store's purchase records (AppStore), which answer that nothing was
// bought; only a test's own call may mark a product owned.
using System;
using System.Collections.Generic;

public static class Vibration
{
    public static void Vibrate(long milliseconds)
    {
        Console.WriteLine("[vibration] " + milliseconds + " ms");
    }
}

public static class GamePadRumble
{
    public static void Rumble(float scale, float seconds)
    {
        Console.WriteLine("[pad] rumbles at " + scale.ToString("0.##") + " for " + seconds.ToString("0.##") + " s");
    }
}

public static class AppStore
{
    static readonly HashSet<string> s_owned = new HashSet<string>();

    public static bool IsOwned(string productId)
    {
        bool owned = s_owned.Contains(productId);
        Console.WriteLine("[store] " + productId + (owned ? " owned" : " not bought"));
        return owned;
    }

    /// <summary>For tests only: marks a product owned.</summary>
    public static void MarkOwnedForTest(string productId)
    {
        s_owned.Add(productId);
    }
}
