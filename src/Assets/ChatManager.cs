/*
 * Sends typed chat text through the local network player and shows incoming messages as items in a
 * window, destroying the oldest item once five or more are listed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class ChatManager : MonoBehaviour
{
    public static ChatManager singleton;
    public GameObject chatButton;
    public GameObject chatWindow;
    public GameObject chatMsgItem;

    List<GameObject> chatMsgList;

    void Awake()
    {
        singleton = this;
    }

    void Start()
    {
        chatMsgList = new List<GameObject>();
    }

    public void OnEndEdit()
    {
        string _text = chatButton.transform.Find("Text").GetComponent<Text>().text;
        // Nothing is sent if there is no local network player or the text is empty; the field is
        // cleared either way.
        if (NetworkPlayerCtrl.networkCtrl && _text != string.Empty)
        {
            NetworkPlayerCtrl.networkCtrl.CallCmdPlayerSendChatMessage(DataBase.playerName, _text);
        }

        chatButton.transform.Find("Text").GetComponent<Text>().text = string.Empty;
    }

    public void ShowMessage(string _playerName, string _msg)
    {
        for (int i = 0; i < chatMsgList.Count; i++)
        {
            // Destroyed items compare as false and are removed from the list here.
            if (!chatMsgList[i])
            {
                chatMsgList.Remove(chatMsgList[i]);
            }
        }
        if (chatMsgList.Count >= 5)
        {
            // The destroyed item stays in the list until a later pass removes it.
            Destroy(chatMsgList[0]);
        }

        GameObject _item = Instantiate(chatMsgItem, chatWindow.transform);
        _item.GetComponent<Text>().text = _playerName + ": " + _msg;
        _item.SetActive(true);

        chatMsgList.Add(_item);
    }
}
