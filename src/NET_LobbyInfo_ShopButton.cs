/*
 * A serializable lobby shop button type that declares no fields.
 */
using System;

[Serializable]
public class NET_LobbyInfo_ShopButton
{
}
