/*
 * Base for the profile screens. It holds the avatar widgets, the wide-picture overlay and the
 * stats panel, which both the local and the opponent profile screens fill. LoadPicture fetches an
 * image URL through the RawImageLoader. DispatchPicture then copies the loaded texture into the
 * large and wide images and refits the large image's UV rect, and subclasses override it to fill
 * more targets. Opening the wide picture registers CloseWidePicture on the back-button layer and
 * closing removes it, so the back button dismisses the overlay only while it is open.
 */
using UnityEngine;
using UnityEngine.UI;
using wordox.model.dto;
using System.Collections.Generic;

public class CommonProfileController : MonoBehaviour
{
    #region // avatar

    [Header("avatar")]
    [SerializeField]
    protected RawImageLoader _avatarPicture;

    [SerializeField]
    protected RawImage _avatarPictureLarge;

    [SerializeField]
    protected UVRectMaintainRatio _avatarPictureLargeRatio;

    [SerializeField]
    protected CircleRawImage _avatarWidePicture = null;
    [SerializeField]
    protected Text _avatarName;
    [SerializeField]
    protected GameObject WidePictureRoot;

    protected virtual void OnEnable()
    {
        // Every enable starts with the overlay hidden and its back-button action removed.
        CloseWidePicture();
    }

    protected virtual void SetName(bool isMainPlayer, string name)
    {
        _avatarName.text = name;

        // The stats panel also receives the name, along with whether it belongs to the local
        // player.
        statsController.SetName(isMainPlayer, name);
    }

    public virtual void OpenWidePicture()
    {
        Svc<SvcBackButton>.Instance.AddActionToLayer(this.CloseWidePicture, "Profile_Wide_Picture");
        WidePictureRoot.SetActive(true);
    }

    public void CloseWidePicture()
    {
        Svc<SvcBackButton>.Instance.RemoveActionFromLayer(this.CloseWidePicture, "Profile_Wide_Picture");
        if (null != WidePictureRoot)
        {
            WidePictureRoot.SetActive(false);
        }
    }

    public bool IsWidePictureOpened()
    {
        return WidePictureRoot.activeSelf;
    }

    #endregion avatar

    #region // stats

    [Header("stats")]
    [SerializeField]
    protected ProfileStatsController statsController;

    protected void UpdateStats(int nbWonGames, int nbLostGames, int gain, int leagueLevel, List<LeagueCupDto> leagueCups, List<MedalDto> medals)
    {
        if (statsController != null)
        {
            statsController.UpdateStats(nbWonGames, nbLostGames, gain, leagueLevel, leagueCups, medals);
        }
    }

    #endregion stats

    protected string _friendCode;

    protected string _pictureUrl;

    protected int _level;

    protected void LoadPicture(string pictureUrl)
    {
        _avatarPicture.LoadFromUrl(pictureUrl,
            (done) => {
                // Unity's overloaded == reports a destroyed component as null, so this catches the
                // screen being closed while the download was still running.
                if (this == null || _avatarPicture == null)
                {
                    // object has been destroyed during our web operation
                    // and cannot be used anymore

                    Debug.LogError("FAIL LoadPicture with url : " + pictureUrl);
                    return;
                }
                Texture texture = _avatarPicture.GetComponent<RawImage>().texture;

                DispatchPicture(texture);
            });
    }

    protected virtual void DispatchPicture(Texture t)
    {
        _avatarPictureLarge.texture = t;

        if (null != _avatarWidePicture)
        {
            _avatarWidePicture.texture = t;
        }
        _avatarPictureLargeRatio.Recalculate();
    }
}
