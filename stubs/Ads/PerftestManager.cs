// Stand-in for the perftest (performance test) SDK wrapper (plain): remembers the id it was given.
using UnityEngine;

public static class PerftestManager
{
    public static string Id { get; private set; }

    public static void SetId(string id)
    {
        Id = id;
        Debug.Log("[Perftest] id " + id);
    }
}
