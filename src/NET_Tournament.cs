/*
 * Three serializable tournament types, none of which declares fields.
 */
using System;

[Serializable]
public class NET_TournamentMachine
{
}

[Serializable]
public class NET_TournamentInstance
{
}

[Serializable]
public class NET_TournamentHistory
{
}
