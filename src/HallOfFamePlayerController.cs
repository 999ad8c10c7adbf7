/*
 * One hall-of-fame cell. Setting playerData fills the name, level and medal, requests the avatar
 * download keyed by URL hash, and colours the replay items by whether the last game was already
 * seen. Setting null clears the cell and hides it. The avatar arrives through the shared
 * onTextureLoaded event, filtered by that hash. Buttons open the player's profile or replay their
 * last game.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;
using PrivoRio.ColorPalette;
using wordox.globals;
using wordox.model;
using wordox.model.dto;
using network;

// COMPONENT THAT DISPLAYS THE PROPERTIES OF A PLAYER IN THE HALL OF FAME
public class HallOfFamePlayerController : EnhancedScrollerCellView
{
    [Header("Player")]
    public Text playerName;
    public RawImage[] playerImages;
    public PlayerImageController playerImageCtrler;

    [Header("Replay")]
    public ColorPaletteObject[] replayItems;
    public int replayItemNormalColorIndex;
    public int replayItemSeenColorIndex;

    private string _playerFriendCode;
    private long _replayId;
    /// <summary>
    /// Hash of the current avatar URL, used to pick this cell's texture from the shared event. It
    /// is -1 after the data is cleared.
    /// </summary>
    private int _textureHash;

    // DATA
    public HallOfFamePlayerInfoDto playerData
    {
        set
        {
            if (value == null)
            {
                // Sets the hash to -1 before the call below, so that call matches the hash and
                // applies a null texture.
                Svc<SvcTextureLoader>.Instance.onTextureLoaded.RemoveListener(OnTextureLoaded);
                _textureHash = -1;
                OnTextureLoaded(-1, null); // release current image
                gameObject.SetActive(false);
                return;
            }

            // The listener is added on each non-null assignment and removed on null assignment and
            // on destroy.
            Svc<SvcTextureLoader>.Instance.onTextureLoaded.AddListener(OnTextureLoaded);

            _replayId = value.lastGameId;
            _playerFriendCode = value.publicId;

            playerName.text = value.name;

            playerImageCtrler.SetLevelAndMedal(value.level, Svc<SvcHallOfFame>.Instance.GetMedalTypeFromPublicId( value.publicId ) );

            if (value.picture != null)
            {
                SvcTextureLoader textureSvc = Svc<SvcTextureLoader>.Instance;
                // OnTextureLoaded compares incoming hashes against this URL hash.
                _textureHash = textureSvc.GetUrlHash( value.picture );

                textureSvc.RecyclableDownload(_textureHash, value.picture);
            }

            int replayItemColorIndex = replayItemNormalColorIndex;
            // The "seen" colour is used only when lastGameId is positive and the service reports
            // it as seen.
            if (value.lastGameId > 0 && Svc<SvcHallOfFame>.Instance.AlreadySeen(value.lastGameId))
            {
                replayItemColorIndex = replayItemSeenColorIndex;
            }

            for (int i = 0, count = replayItems.Length; i < count; ++i)
            {
                ColorPaletteObject paletteObject = replayItems[i];
                paletteObject.colorIndex = replayItemColorIndex;
                paletteObject.updateColor();
            }

            gameObject.SetActive(true);
        }
    }
    #region Player action
    public void OnClickOnProfile()
    {
        // The player's own code opens their own profile. Any other code raises an event and opens
        // that profile with the shown name.
        if (_playerFriendCode == AppContext.instance.localPlayer.publicId)
        {
            Svc<SvcProfile>.Instance.ShowMyProfile();
        }
        else
        {
            WordoxEvents.HOFOpponentProfile();
            Svc<SvcProfile>.Instance.ShowProfile(_playerFriendCode, playerName.text, true, false);
        }
    }

    public void OnClickOnReplay()
    {
        // notify by event
        WordoxEvents.HOFWatchGame();
        // The level parameter takes the form "fc=<code>,rp=<id>", for example "fc=ABC123,rp=42".
        WordoxAppRoot.root.switchToLevel("ReplayGameboard", "fc=" + _playerFriendCode + ",rp=" + _replayId);
    }

    private void Destroy()
    {
        Svc<SvcTextureLoader>.Instance.onTextureLoaded.RemoveListener(OnTextureLoaded);
    }

    private void OnDestroy()
    {
        Destroy();
    }

    private void OnTextureLoaded(int hash, Texture2D texture)
    {
        // Every cell hears every load on the shared event, so only the matching hash is applied.
        if( hash == _textureHash )
        {
            playerImageCtrler.SetAvatarTexture( texture );

            if( playerImages != null )
            {
                // The extra images take the texture the controller reports after setting it, not
                // necessarily the one that was loaded.
                texture = playerImageCtrler.GetAvatarTexture();
                
                foreach( RawImage img in playerImages )
                {
                    if( img != null )
                    {
                        img.texture = texture;
                    }
                }
            }
        }
    }

    #endregion
}
