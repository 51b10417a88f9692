// Stand-in for the Partytrack install tracking SDK: nothing is sent; it prints that tracking started.
using System;

public static class Partytrack
{
    public static void start(int appId, string appKey) => Console.WriteLine("[partytrack] started for app " + appId);
}
