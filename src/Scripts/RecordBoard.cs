/*
 * Builds the scoreboard from the per-player stats held in DataTemp and shows it either at the end
 * of a round or on demand mid-wave. RefreshRecordBoard scores and sorts the players, fills pooled
 * row objects, highlights the leader in each column, writes the map/mode/time text and computes
 * the local player's experience. CauculateAndShowRecord runs that refresh, titles the board from
 * the result flag set through SetResult, reveals the buttons after a delay, and awards and saves
 * the experience. EnableRecordBoard and DisableRecordBoard change the shared cursorMenus counter
 * only when the board's visibility actually flips, which keeps the counter balanced.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

public class RecordBoard : MonoBehaviour
{
    public GameObject recordBoard;
    public Text resultT;
    public Text detailT;
    public Text expT;
    public Text timeT;
    public GameObject buttons;
    public GameObject gameOverMsg;
    public Transform playerElementContent;
    //---Mvp ui---
    public Text mostKillText;
    public Text killValueText;
    public Text mostAssistText;
    public Text assistValueText;
    public Text mostDamageText;
    public Text damageValueText;
    public Text mostStunText;
    public Text stunValueText;
    public Text mostHeadShotText;
    public Text headShotValueText;
    public Text mostSpecialZbText;
    public Text specialZbText;

    public Color normalColor;
    public Color highlightColor;
    public Color deadColor;
    /// <summary>
    /// Win flag read when the title is chosen and when experience is halved. It persists between
    /// calls, so a mid-wave toggle that sets it true still holds at the end of the round unless
    /// SetResult overwrites it.
    /// </summary>
    bool result;
    /// <summary>
    /// Rows taken from the object pool, reused as long as the number of players stays the same.
    /// </summary>
    List<GameObject> playerElementList = new List<GameObject>();
    /// <summary>
    /// Experience computed by RefreshRecordBoard for the local player. It keeps its previous value
    /// if the local netId is not in the stats list.
    /// </summary>
    int exp;

    public void CauculateAndShowRecord()
    {
        // The refresh must run first, because it computes exp and the table that the board then
        // shows.
        RefreshRecordBoard();
        if (result)
        {
            resultT.text = Languages.singleton.currentText[86];
        }
        else
        {
            resultT.text = Languages.singleton.currentText[87];
        }
        EnableRecordBoard();
        StartCoroutine(ActiveButtons());
        // RefreshRecordBoard already caps exp at 1000, so this clamp only repeats that limit
        // before awarding.
        if (exp >= 1000)
        {
            DataBase.dataBaseScript.AddPlayerExp(1000);
        }
        else
        {
            DataBase.dataBaseScript.AddPlayerExp(exp);
        }
        DataBase.dataBaseScript.Save();
    }

    /// <summary>
    /// Hides the buttons for 5 seconds, then shows either the game-over message or the buttons,
    /// never both. The coroutine stops if this object is disabled during the wait.
    /// </summary>
    IEnumerator ActiveButtons()
    {
        buttons.SetActive(false);
        yield return new WaitForSeconds(5);
        if (NetworkPlayerCtrl.networkCtrl.GameOverMsg)
        {
            gameOverMsg.SetActive(true);
        }
        else
        {
            buttons.SetActive(true);
        }
    }

    /// <summary>
    /// Mid-wave toggle, active only while a WaveManager exists and its wave has started.
    /// </summary>
    public void RecordBoardButtonClick()
    {
        if (WaveManager.waveManagerScript)
        {
            if (WaveManager.waveManagerScript.waveStarted)
            {
                if (recordBoard.activeInHierarchy)
                {
                    DisableRecordBoard();
                }
                else
                {
                    // Setting result to true stops the live view from halving exp and titling the
                    // board as a loss.
                    result = true;
                    RefreshRecordBoard();
                    buttons.SetActive(false);
                    resultT.text = Languages.singleton.currentText[224];
                    EnableRecordBoard();
                }
            }
        }
    }

    public void EnableRecordBoard()
    {
        if (!recordBoard.activeInHierarchy)
        {
            // Counting only on the hidden-to-shown transition means repeated Enable calls cannot
            // push cursorMenus above one for this board.
            DataBase.dataBaseScript.cursorMenus++;
            recordBoard.SetActive(true);
        }
    }

    public void DisableRecordBoard()
    {
        if (recordBoard.activeInHierarchy)
        {
            DataBase.dataBaseScript.cursorMenus--;
            recordBoard.SetActive(false);
        }
    }

    /// <summary>
    /// Write-only, so callers can set the outcome but never read it back here.
    /// </summary>
    public bool SetResult
    {
        set { result = value; }
    }

    /// <summary>
    /// Formats CountDown.totalTime in seconds as zero-padded MM:SS. For example, 125 gives minute 2
    /// and second 5, which prints "Time: 02:05". Values of 100 minutes or more simply print more
    /// digits.
    /// </summary>
    void ConvertTime() {
        int minute = CountDown.totalTime / 60;
        int second = CountDown.totalTime % 60;
        if (second < 10)
        {
            if (minute < 10)
            {
                timeT.text = "Time: 0" + minute + ":0" + second;
            }
            else
            {
                timeT.text = "Time: " + minute + ":0" + second;
            }
        }
        else 
        {
            if (minute < 10)
            {
                timeT.text = "Time: 0" + minute + ":" + second;
            }
            else
            {
                timeT.text = "Time: " + minute + ":" + second;
            }
        } 
    }

    void RefreshGameDetail() {
        // These defaults remain when a switch value matches none of the cases below.
        string gameMode = "CheckPoint";
        string difficulty = "Easy";
        string map = "Isolation";
        // When rule changes are allowed, the mode label comes from that setting instead of
        // gameMode.
        if (DataBase.dataBaseScript.allowChangeRules)
        {
            gameMode = Languages.singleton.currentText[93];
        }
        else
        {
            switch (DataBase.dataBaseScript.gameMode)
            {
                case 0:
                    gameMode = Languages.singleton.currentText[96];
                    break;
                case 1:
                    gameMode = Languages.singleton.currentText[94];
                    break;
                case 2:
                    gameMode = Languages.singleton.currentText[219];
                    break;
                case 3:
                    gameMode = Languages.singleton.currentText[239];
                    break;
                case 4:
                    gameMode = Languages.singleton.currentText[93];
                    break;
            }
        }
        switch (DataBase.dataBaseScript.gameDifficulty)
        {
            case 0:
                difficulty = Languages.singleton.currentText[116];
                break;
            case 1:
                difficulty = Languages.singleton.currentText[117];
                break;
            case 2:
                difficulty = Languages.singleton.currentText[107];
                break;
        }
        // The map label follows the active scene's build index. Index 0 or any index above 11
        // keeps the default name.
        switch (SceneManager.GetActiveScene().buildIndex)
        {
            case 1:
                map = Languages.singleton.currentText[118];
                break;
            case 2:
                map = Languages.singleton.currentText[119];
                break;
            case 3:
                map = Languages.singleton.currentText[120];
                break;
            case 4:
                map = Languages.singleton.currentText[121];
                break;
            case 5:
                map = Languages.singleton.currentText[196];
                break;
            case 6:
                map = Languages.singleton.currentText[197];
                break;
            case 7:
                map = Languages.singleton.currentText[211];
                break;
            case 8:
                map = Languages.singleton.currentText[217];
                break;
            case 9:
                map = Languages.singleton.currentText[221];
                break;
            case 10:
                map = Languages.singleton.currentText[223];
                break;
            case 11:
                map = Languages.singleton.currentText[240];
                break;
        }
        detailT.text = map + " - " + gameMode + " - " + difficulty + " " + WaveManager.waveManagerScript.wavesVictory;
    }

    public void RefreshRecordBoard()
    {
        int i = 0;
        // ToList copies only the list. The assignments below compile only because PlayerStats is a
        // reference type, so they update the objects stored in DataTemp.
        List<DataTemp.PlayerStats> playerStatsList = DataTemp.dataTemp.playerStatsArray.ToList();
        for (i = 0; i < playerStatsList.Count; i++)
        {
            // Current-round score is a weighted, truncated sum. For example, kill 10, heal 4,
            // damage 5000, stun 20, headShot 8 and specialZombie 1 give 10+2+5+4+0.8+10 = 31.8,
            // which becomes 31.
            playerStatsList[i].money =
                (int)(playerStatsList[i].kill +
                    (playerStatsList[i].heal * 0.5f) +
                    (playerStatsList[i].damage * 0.001f) +
                    (playerStatsList[i].stun * 0.2f) +
                    (playerStatsList[i].headShot * 0.1f) +
                    (playerStatsList[i].specialZombie * 10));
            // The stacked score is rebuilt from the stack fields on every call before money is
            // added. Repeated refreshes therefore recompute the total rather than adding to it
            // again.
            playerStatsList[i].moneyStack =
                (int)(playerStatsList[i].killStack +
                    (playerStatsList[i].healStack * 0.5f) +
                    (playerStatsList[i].damageStack * 0.001f) +
                    (playerStatsList[i].stunStack * 0.2f) +
                    (playerStatsList[i].headShotStack * 0.1f) +
                    (playerStatsList[i].specialZombieStack * 10));
            playerStatsList[i].moneyStack += playerStatsList[i].money;
        }
        // OrderByDescending is a stable sort, so players with equal totals keep their order from
        // DataTemp.
        playerStatsList = playerStatsList.OrderByDescending(playerStats => playerStats.moneyStack).ToList();
        // Rows are rebuilt only when the player count changes. The old rows are deactivated, and
        // fresh ones are fetched from the pool object found by its scene path.
        if (playerStatsList.Count != playerElementList.Count)
        {
            GameObject objectPool = GameObject.Find("/ObjectPool/PlayerElementUI");
            ObjectPool poolCtrl = objectPool.GetComponent<ObjectPool>();
            for (i = 0; i < playerElementList.Count; i++)
            {
                playerElementList[i].SetActive(false);
            }
            playerElementList.Clear();
            for (i = 0; i < playerStatsList.Count; i++)
            {
                GameObject playerElement = poolCtrl.GetObject();
                playerElement.transform.SetParent(playerElementContent, false);
                playerElement.SetActive(true);
                playerElementList.Add(playerElement);
            }
        }
        //---init top the data---
        int topMoney = 0;
        int topKill = 0;
        int topAssist = 0;
        float topDamage = 0;
        float topStun = 0;
        int topHeadShot = 0;
        int topSpecialZb = 0;
        // Each leader value is the sum of the current and stacked figures, matching what the rows
        // display.
        for (i = 0; i < playerStatsList.Count; i++) {
            if (playerStatsList[i].moneyStack > topMoney) {
                topMoney = playerStatsList[i].moneyStack;
            }
            if (playerStatsList[i].kill + playerStatsList[i].killStack > topKill)
            {
                topKill = playerStatsList[i].kill + playerStatsList[i].killStack;
            }
            if (playerStatsList[i].heal + playerStatsList[i].healStack > topAssist)
            {
                topAssist = playerStatsList[i].heal + playerStatsList[i].healStack;
            }
            if (playerStatsList[i].damage + playerStatsList[i].damageStack > topDamage)
            {
                topDamage = playerStatsList[i].damage + playerStatsList[i].damageStack;
            }
            if (playerStatsList[i].stun + playerStatsList[i].stunStack > topStun)
            {
                topStun = playerStatsList[i].stun + playerStatsList[i].stunStack;
            }
            if (playerStatsList[i].headShot + playerStatsList[i].headShotStack > topHeadShot)
            {
                topHeadShot = playerStatsList[i].headShot + playerStatsList[i].headShotStack;
            }
            if (playerStatsList[i].specialZombie + playerStatsList[i].specialZombieStack > topSpecialZb)
            {
                topSpecialZb = playerStatsList[i].specialZombie + playerStatsList[i].specialZombieStack;
            }
        }
        //---Add to UI---
        for (i = 0; i < playerElementList.Count; i++)
        {
            var playerUI = playerElementList[i].GetComponent<PlayerElementUI>();
            playerUI.playerName.text = playerStatsList[i].name;
            playerUI.playerScore.text = playerStatsList[i].moneyStack.ToString();
            playerUI.playerKill.text = (playerStatsList[i].kill + playerStatsList[i].killStack).ToString();
            playerUI.playerAssist.text = (playerStatsList[i].heal + playerStatsList[i].healStack).ToString();
            playerUI.playerDamage.text = ((int)(playerStatsList[i].damage + playerStatsList[i].damageStack)).ToString();
            playerUI.playerStun.text = ((int)(playerStatsList[i].stun + playerStatsList[i].stunStack)).ToString();
            playerUI.playerHeadshot.text = (playerStatsList[i].headShot + playerStatsList[i].headShotStack).ToString();
            playerUI.playerSpecialZ.text = (playerStatsList[i].specialZombie + playerStatsList[i].specialZombieStack).ToString();
            //--	set color & bold-- -
            if (NetworkPlayerCtrl.networkCtrl.mvpID == playerStatsList[i].networkID)
            {
                playerUI.playerName.fontStyle = FontStyle.Bold;
                if (playerStatsList[i].isAlive)
                {
                    playerUI.playerName.color = highlightColor;
                }
                else
                {
                    playerUI.playerName.color = deadColor;
                }
            }
            else
            {
                playerUI.playerName.fontStyle = FontStyle.Normal;
                if (playerStatsList[i].isAlive)
                {
                    playerUI.playerName.color = normalColor;
                }
                else
                {
                    playerUI.playerName.color = deadColor;
                }
            }
            // Ties are all highlighted, because each row is compared to the leader value
            // separately.
            if (topMoney == playerStatsList[i].moneyStack)
            {
                playerUI.playerScore.fontStyle = FontStyle.Bold;
                playerUI.playerScore.color = highlightColor;
            }
            else
            {
                playerUI.playerScore.fontStyle = FontStyle.Normal;
                playerUI.playerScore.color = normalColor;
            }
            if (topKill == playerStatsList[i].kill + playerStatsList[i].killStack)
            {
                playerUI.playerKill.fontStyle = FontStyle.Bold;
                playerUI.playerKill.color = highlightColor;
            }
            else
            {
                playerUI.playerKill.fontStyle = FontStyle.Normal;
                playerUI.playerKill.color = normalColor;
            }
            if (topAssist == playerStatsList[i].heal + playerStatsList[i].healStack)
            {
                playerUI.playerAssist.fontStyle = FontStyle.Bold;
                playerUI.playerAssist.color = highlightColor;
            }
            else
            {
                playerUI.playerAssist.fontStyle = FontStyle.Normal;
                playerUI.playerAssist.color = normalColor;
            }
            // The float totals are compared within 0.001 rather than with ==, so rounding in the
            // summed damage cannot stop the leader from matching.
            if (Mathf.Abs(topDamage - (playerStatsList[i].damage + playerStatsList[i].damageStack)) < 0.001f)
            {
                playerUI.playerDamage.fontStyle = FontStyle.Bold;
                playerUI.playerDamage.color = highlightColor;
            }
            else
            {
                playerUI.playerDamage.fontStyle = FontStyle.Normal;
                playerUI.playerDamage.color = normalColor;
            }
            if (Mathf.Abs(topStun - (playerStatsList[i].stun + playerStatsList[i].stunStack)) < 0.001f)
            {
                playerUI.playerStun.fontStyle = FontStyle.Bold;
                playerUI.playerStun.color = highlightColor;
            }
            else
            {
                playerUI.playerStun.fontStyle = FontStyle.Normal;
                playerUI.playerStun.color = normalColor;
            }
            if (topHeadShot == playerStatsList[i].headShot + playerStatsList[i].headShotStack)
            {
                playerUI.playerHeadshot.fontStyle = FontStyle.Bold;
                playerUI.playerHeadshot.color = highlightColor;
            }
            else
            {
                playerUI.playerHeadshot.fontStyle = FontStyle.Normal;
                playerUI.playerHeadshot.color = normalColor;
            }
            if (topSpecialZb == playerStatsList[i].specialZombie + playerStatsList[i].specialZombieStack)
            {
                playerUI.playerSpecialZ.fontStyle = FontStyle.Bold;
                playerUI.playerSpecialZ.color = highlightColor;
            }
            else
            {
                playerUI.playerSpecialZ.fontStyle = FontStyle.Normal;
                playerUI.playerSpecialZ.color = normalColor;
            }
        }
        RefreshGameDetail();
        ConvertTime();
        // Experience is taken from the row whose networkID equals the local player's netId, using
        // current-round money only.
        for (i = 0; i < playerStatsList.Count; i++)
        {
            if (playerStatsList[i].networkID == NetworkPlayerCtrl.networkCtrl.netId)
            {
                exp = playerStatsList[i].money;
                // Each difficulty level adds 25%. For example, money 100 at difficulty 2 gives
                // 100+50 = 150, and a loss halves that to 75. Rule-changing games give 0, and the
                // result is capped at 1000.
                exp += (int)(exp * 0.25f * DataBase.dataBaseScript.gameDifficulty);
                if (!result)
                {
                    exp = (int)(exp * 0.50f);
                }
                if (DataBase.dataBaseScript.allowChangeRules)
                {
                    exp = 0;
                }
                if (exp > 1000)
                {
                    exp = 1000;
                }
                expT.text = "EXP: " + exp;
            }
        }
    }
}
