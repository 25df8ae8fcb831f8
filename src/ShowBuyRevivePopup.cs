/*
 * Shows the player's RespawnLives balance on a TextMesh, refreshing it from the store every frame,
 * and opens a RevivePopup prefab under popupRoot when clicked. On start it also grants
 * liveCountToGive lives once for each value of update, using the ReviveUpdate PlayerPref to record
 * the last grant.
 */
using System;
using UnityEngine;

[Serializable]
public class ShowBuyRevivePopup : MonoBehaviour
{
    public TextMesh reviveCountText;

    public int reviveCount;

    public Transform popupRoot;

    private ShopManager shop;

    public int liveCountToGive;

    public int update;

    public ShowBuyRevivePopup()
    {
        liveCountToGive = 3;
        update = 1;
    }

    public virtual void Start()
    {
        shop = ShopManager.Instance();
        // The first read also tests whether the store works; if it throws, the component destroys
        // itself instead of continuing.
        try
        {
            reviveCount = shop.GetQuantityFromShop(ShopManager.ShopID.RespawnLives);
        }
        catch (Exception throwable)
        {
            Debug.LogException(throwable);
            Destroy(this);
            return;
        }

        // The pref is saved before giving. With the defaults (update 1, 3 lives), a player whose
        // stored ReviveUpdate is not 1 gets 3 lives once; raising update grants them again.
        if (PlayerPrefs.GetInt("ReviveUpdate", 0) != update)
        {
            PlayerPrefs.SetInt("ReviveUpdate", update);
            PlayerPrefs.Save();
            shop.Give(ShopManager.ShopID.RespawnLives, liveCountToGive);
        }

        // Read again so the display includes any lives just given.
        reviveCount = shop.GetQuantityFromShop(ShopManager.ShopID.RespawnLives);
        reviveCountText.text = reviveCount.ToString();
    }

    public virtual void Update()
    {
        // Asks the store every frame instead of using the cached balance.
        reviveCount = shop.GetQuantityFromShop(ShopManager.ShopID.RespawnLives);
        reviveCountText.text = reviveCount.ToString();
    }

    public virtual void OnMouseDown()
    {
        GlobalAudio.instance.Play(SOUND_ID.MENU_BUTTON);
        // Loads the prefab from Resources by name, then parents it under popupRoot with local
        // position, rotation and scale reset so it takes the root's placement.
        GameObject popup = Instantiate(Resources.Load("RevivePopup")) as GameObject;
        popup.transform.parent = popupRoot;
        popup.transform.localPosition = Vector3.zero;
        popup.transform.localRotation = Quaternion.identity;
        popup.transform.localScale = Vector3.one;
    }
}
