using UnityEngine;

namespace Barebones.MasterServer
{
    /// <summary>
    ///     This callback is used to check if spawn request was successful or not
    /// </summary>
    public delegate void ClientSpawnRequestCallback(SpawnRequestController controller, string error);

    /// <summary>
    ///     This callback is used for complete spawn process callback
    /// </summary>
    public delegate void CompleteSpawnedProcessCallback(bool isSuccessful, string error);
}
