using System;
using UnityEngine;

/// <summary>Wraps up userAuthentication type and data for Photon's clusters</summary>
/// \ingroup publicApi
public enum CustomAuthenticationType : byte
{
    Custom = 0,
    Steam = 1,
    Facebook = 2,
    /// <summary>
    /// Byte-based enum, so None is the top byte value, 255.
    /// </summary>
    None = byte.MaxValue,
}
/// <summary>
/// Types of actions / events that can be sent to Views and CacheBuffers to synchronize the state.
/// </summary>
public enum ViewSynchronization
{
    Off,
    ReliableDeltaCompressed,
    Unreliable,
    UnreliableOnChange,
}

/// <summary>
/// Options to synchronize Transform values. For example including scale.
/// </summary>
public enum OnSerializeTransform
{
    OnlyPosition,

    OnlyRotation,

    OnlyScale,

    PositionAndRotation,

    All,
}

/// <summary>
/// Options to synchronize Rigidbody values.
/// </summary>
public enum OnSerializeRigidBody
{
    OnlyVelocity,

    OnlyAngularVelocity,

    All,
}

/// <summary>
/// Namespace for PUN's cloud service enumerations (not yet supported / fully functional).
/// </summary>
public enum CloudRegionCode
{
    /// <summary>Europe, default</summary>
    eu,

    /// <summary>US East (Virginia)</summary>
    us,

    /// <summary>Asia (Singapore)</summary>
    asia,

    jp,

    none,
}

public enum PhotonTargets
{
    /// <summary>
    /// Sends to every client, sender included, without caching.
    /// </summary>
    All,
    Others,
    MasterClient,
    /// <summary>
    /// Buffered targets are cached on the server and replayed to players who join later.
    /// </summary>
    AllBuffered,
    OthersBuffered,
    /// <summary>
    /// Routed through the server, so every client, sender included, gets calls in the same order.
    /// </summary>
    AllViaServer,
    AllBufferedViaServer,
}
/// <summary>
/// Values are explicit so the numbering stays fixed.
/// </summary>
public enum ConnectionState
{
    Disconnected = 0,
    Connecting = 1,
    Connected = 2,
    Disconnecting = 3,
    InitializingApplication = 4,
}

/// <summary>
/// List of possible logging levels. 
/// </summary>
public enum PhotonLogLevel
{
    ErrorsOnly = 0,
    Informational = 1,
    Full = 2,
}

/// <summary>
/// Enum of Callbacks that come directly from PhotonNetworkingMessages. These values correspond to the original method names in MonoBehaviour (send by Unity).
/// </summary>
/// <remarks> 
/// While adding a new enum value is no breaking change, the order is important in this one: 
/// Each enum entry has an assigned flag value which is used to enable callbacks per instance and in PhotonHandler.
/// </remarks>
public enum PhotonNetworkingMessage
{
    OnConnectedToPhoton = 0,
    OnLeftRoom = 1,
    OnMasterClientSwitched = 2,
    OnPhotonCreateRoomFailed = 3,
    OnPhotonJoinRoomFailed = 4,
    OnCreatedRoom = 5,
    OnJoinedLobby = 6,
    OnLeftLobby = 7,
    OnDisconnectedFromPhoton = 8,
    OnConnectionFail = 9,
    OnFailedToConnectToPhoton = 10,
    OnReceivedRoomListUpdate = 11,
    OnJoinedRoom = 12,
    OnPhotonPlayerConnected = 13,
    OnPhotonPlayerDisconnected = 14,
    OnPhotonRandomJoinFailed = 15,
    OnConnectedToMaster = 16,
    OnPhotonSerializeView = 17,
    OnPhotonInstantiate = 18,
    OnPhotonMaxCccuReached = 19,
    OnPhotonCustomRoomPropertiesChanged = 20,
    OnPhotonPlayerPropertiesChanged = 21,
    OnUpdatedFriendList = 22,
    OnCustomAuthenticationFailed = 23,
    OnWebRpcResponse = 24
}

/// <summary>
/// List of servers that the client might connect to. Used in: LoadbalancingPeer.Connect.
/// </summary>
public enum ServerConnection
{
    MasterServer,
    GameServer,
    NameServer,
}

/// <summary>
/// Available states for a character (used by the PickupItemSimple). 
/// </summary>
public enum PickupCharacterState
{
    Idle,
    Walking,
    Trotting,
    Running,
    Jumping,
}
/// <summary>
/// Internal, so it can't be used outside this assembly.
/// </summary>
internal enum JoinType { CreateGame, JoinGame, JoinRandomGame, JoinOrCreateOnDemand }
/// <summary>
/// Byte-sized with explicit values; 1 is not defined.
/// </summary>
public enum LobbyType : byte { Default = 0, SqlLobby = 2 }
/// <summary>
/// Explicit byte values keep each mode's number fixed.
/// </summary>
public enum MatchmakingMode : byte { FillRoom = 0, SerialMatching = 1, RandomMatching = 2 }
public interface IPunObservable
{
    /// <summary>
    /// One method both writes and reads; stream.isWriting tells which, and reads must follow the
    /// write order.
    /// </summary>
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}
