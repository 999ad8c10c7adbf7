/*
 * Fills the Text or InputField on this object with the localized string for key, formatted with
 * optional arguments. It runs in Start and on each later enable if a Localization instance exists.
 * OnLocalize re-runs it only when the language differs from the one last applied. These automatic
 * calls pass no arguments.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UGuiLocalize : MonoBehaviour
{
  public string key;
  private bool mStarted;
  private string mLanguage;

  private void OnLocalize( Localization loc )
  {
    if ( this.mLanguage != loc.currentLanguage )
    {
      Localize();
    }
  }

  private void OnEnable()
  {
    if ( this.mStarted && Localization.instance != null )
    {
      Localize();
    }
  }

  private void Start()
  {
    mStarted = true;
    if ( Localization.instance != null )
    {
      Localize();
    }
  }

  public void Localize( params object[] args )
  {
    Localization loc = Localization.instance;
    UIBehaviour uiElt = GetComponent<UIBehaviour>();
    Text uiText = uiElt as Text;
    Image uiImage = uiElt as Image;
    InputField uiInput = uiElt as InputField;

    // On the first run with no key, the Text's authored content becomes the key; mLanguage is set
    // at the end of every run, so later runs never reuse the translated text as a key.
    if ( string.IsNullOrEmpty( mLanguage ) && string.IsNullOrEmpty( key ) && uiText != null )
    {
      key = uiText.text;
    }

    // An empty key gives an empty string without asking Localization.
    string translation = string.IsNullOrEmpty( key ) ? string.Empty : loc.Get( key );
    string formattedText = string.Empty;
    try
    {
      // Placeholders that don't match args throw here, for example "{1}" with one argument; the
      // element then gets an empty string.
      formattedText = string.Format( translation, args );
    }
    catch ( System.FormatException e )
    {
      Debug.LogErrorFormat( "UguiLocalize value issue {0} {1}", translation, args.Length );
      Debug.LogException( e );
      formattedText = string.Empty;
    }


    if ( uiText != null )
    {
      uiText.text = formattedText;
    }
    else if ( uiInput != null )
    {
      uiInput.text = formattedText;
    }
    else if ( uiImage != null )
    {
      Debug.LogError( "Localizing Sprite is not yet implemented" );
    }
    else
    {
      Debug.LogErrorFormat( "this case is not implemented: you try to localize a {0} on : {1}",
        uiElt.GetType().ToString(),
        gameObject.name );
    }

    mLanguage = loc.currentLanguage;
  }
}
