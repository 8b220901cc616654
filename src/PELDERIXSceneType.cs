/// <summary>
/// Each scene is a single bit, so values can be combined and tested with bitwise AND.
/// </summary>
public enum PELDERIXSceneType
{
    Intro = (1 << 0),        //#### 인트로
    Lobby = (1 << 1),        //#### 로비씬
    TournamentLobby = (1 << 2),//#### 토너먼트 로비씬
    VIPLobby = (1 << 3),         //#### VIP룸 로비씬
    HighRollerLobby = (1 << 4),         //#### 하이롤러 로비씬
    Game = (1 << 5),         //#### 머신 게임씬(26 ~ 30슬롯)
    /// <summary>
    /// The bit after Game, used for a second game scene type.
    /// </summary>
    Game25 = (1 << 6),
    Wheel = (1 << 7),         //#### 이벤트 바퀴씬
    Loading = (1 << 8),         //#### 로딩씬

    /// <summary>
    /// A mask of the four lobby bits; test it with (scene &amp; AnyLobby) != 0.
    /// </summary>
    AnyLobby = Lobby | TournamentLobby | VIPLobby | HighRollerLobby
}
