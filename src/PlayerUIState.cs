/*
 * Holds three flags about a player, with no behaviour of its own.
 */
using UnityEngine;

public class PlayerUIState : MonoBehaviour
{
    public bool havePlayer;
    public bool commander;
    public bool human;
}
