/*
 * Shows an avatar on the attached RawImage, either a default picked from DefaultAvatars by display
 * mode or a picture loaded by URL, Resources path or direct assignment. SetDisplayMode goes
 * through HandleChanged, which swaps in a default texture for every mode except LOADED_PICTURE. A
 * download records its URL in _loadingUrl so that a late reply to an older request is dropped. The
 * texture last passed to SetTexture is destroyed when replaced or when this component is
 * destroyed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using wordox.game.util;
using wordox.globals;
using wordox.utils;

[RequireComponent( typeof( RawImage ) )]
public class RawImageLoader : MonoBehaviour
{
  public enum EDisplayMode
  {
    DEFAULT_BY_COLOR,
    LOADED_PICTURE,
    REMOTE_AI,
    UNKNOWN
  }

  [SerializeField] private DefaultAvatars _defaultAvatars;
  private EDisplayMode _displayMode = EDisplayMode.UNKNOWN;
  private Texture _loadedTexture;
  private string _loadingUrl;
  private EPlayerColor _playerColor;
  private int _tryCount;

  public void OnDestroy()
  {
    if ( _loadedTexture != null )
    {
      Destroy( _loadedTexture );
    }
    _loadedTexture = null;
  }

  public void SetDisplayMode( EDisplayMode displayMode )
  {
    _displayMode = displayMode;
    HandleChanged();
  }

  public void SetPlayerColorName( string color )
  {
    // The image is not refreshed here; the new color only shows on the next SetDisplayMode call.
    ColorUtil.TryParse( color, out _playerColor );
  }

  private void HandleChanged()
  {
    RawImage img = GetComponent<RawImage>();
    if ( img != null && _defaultAvatars != null )
    {
      Texture defaultTex = null;
      switch ( _displayMode )
      {
        case EDisplayMode.DEFAULT_BY_COLOR:
          // The player color is cast through short into the avatar enum, so this relies on both
          // enums sharing numeric values.
          defaultTex = _defaultAvatars.GetTexture( (DefaultAvatars.EAvatarType) (short) _playerColor );
        break;

        // Keeps whatever texture SetTexture already put on the image.
        case EDisplayMode.LOADED_PICTURE:
          break;

        case EDisplayMode.REMOTE_AI:
          defaultTex = _defaultAvatars.GetTexture( DefaultAvatars.EAvatarType.REMOTE_AI );
        break;

        case EDisplayMode.UNKNOWN:
          defaultTex = _defaultAvatars.GetTexture( DefaultAvatars.EAvatarType.UNKNOWN );
        break;
      }

      // If GetTexture returns null, the current texture stays rather than being cleared.
      if ( defaultTex != null )
      {
        img.texture = defaultTex;
      }
    }
  }

  public void LoadFromUrl( string url, Action<bool> onDone = null )
  {
    if ( string.IsNullOrEmpty( url ) )
    {
      SetDisplayMode( EDisplayMode.UNKNOWN );
      if ( onDone != null )
      {
        onDone( false );
      }
    }
    else
    {
      Download( url, onDone );
    }
  }

  public void LoadLocal( string path, Action<bool> onDone = null )
  {
    if ( string.IsNullOrEmpty( path ) )
    {
      if ( onDone != null )
      {
        onDone( false );
      }
    }
    else
    {
      RawImage img = GetComponent<RawImage>();
      // This texture is not stored in _loadedTexture, so this component never destroys it, and the
      // display mode is left unchanged.
      img.texture = Resources.Load<Texture2D>( path );
      if ( onDone != null )
      {
        onDone( true );
      }
    }
  }

  public void ResetLoad()
  {
    // Emptying _loadingUrl makes a pending download's success callback fail its URL check, so it
    // cannot overwrite the reset image.
    _loadingUrl = string.Empty;
    SetDisplayMode( EDisplayMode.UNKNOWN );
  }

  public void SetTexture( Texture2D tex )
  {
    if ( tex != null )
    {
      // The old texture is destroyed only when a different one replaces it, so passing the same
      // texture twice keeps it alive.
      if ( _loadedTexture != null && _loadedTexture != tex )
      {
        Destroy( _loadedTexture );
      }
      _loadedTexture = tex;
      RawImage img = GetComponent<RawImage>();
      img.texture = tex;
      SetDisplayMode( EDisplayMode.LOADED_PICTURE );
    }
    else
    {
      SetDisplayMode( EDisplayMode.UNKNOWN );
    }
  }

  public Texture2D GetTexture()
  {
    RawImage img = GetComponent<RawImage>();
    return img.texture as Texture2D;
  }

  protected void Download(string url, Action<bool> onDone = null)
  {
    _loadingUrl = url;
    PictureUtils.DownloadFromUrlToTex( url,
      (tex) =>
      {
        // this != null uses Unity's destroyed-object check; on a URL mismatch a newer request has
        // superseded this one, and onDone is never called.
        if ( this != null && url == _loadingUrl )
        {
          SetTexture( tex );
          if ( onDone != null )
          {
            onDone( tex != null );
          }
        }
      },
      ( code, reason ) =>
      {
        // The error code and reason are ignored and the image is left as it is.
        if ( this != null )
        {
          if ( onDone != null )
          {
            onDone( false );
          }
        }
      } );
  }
}
