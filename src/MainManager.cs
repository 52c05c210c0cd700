using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The city scene's character models, from Resources/Models/&lt;player id&gt;, one instance a character.
/// </summary>
public class MainManager
{
    private const string LevelupEffect = "role_huluwalvup_effect01";

    private Dictionary<int, GameObject> _players = new Dictionary<int, GameObject>();

    /// <summary>
    /// Hands over the character's model, made inactive on first use.
    /// </summary>
    public void LoadPlayer(int playerId, Action<GameObject> onLoaded)
    {
        GameObject player;
        if (!_players.TryGetValue(playerId, out player) || player == null)
        {
            player = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Models/" + playerId));
            player.SetActive(false);
            _players[playerId] = player;
        }
        onLoaded(player);
    }

    public void HideAllPlayer()
    {
        foreach (GameObject player in _players.Values)
        {
            if (player != null)
            {
                player.SetActive(false);
            }
        }
    }

    public void LoadLevelupEffect(Action<GameObject> onLoaded)
    {
        Singleton<AssetMgr>.Instance.LoadEffect(LevelupEffect, delegate(GameObject prefab)
        {
            onLoaded(Utils.Instantiate(prefab, null));
        }, false);
    }
}
