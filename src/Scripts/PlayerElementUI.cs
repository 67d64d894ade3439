/*
 * Holds the Text fields for one player's row of statistics, one field per shown value; the code
 * shown never fills them.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerElementUI : MonoBehaviour
{
    public Text playerName;
    public Text playerScore;
    public Text playerKill;
    public Text playerAssist;
    public Text playerDamage;
    public Text playerStun;
    public Text playerHeadshot;
    public Text playerSpecialZ;
}
