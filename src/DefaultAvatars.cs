/*
 * Asset that holds one texture per avatar type, looked up by the enum's numeric value.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "AlvoLor/DefaultAvatars")]
public class DefaultAvatars : ScriptableObject
{
    #region enums
    public enum EAvatarType : short
    {
        UNKNOWN,
        BY_COLOR_1,
        BY_COLOR_2,
        BY_COLOR_3,
        BY_COLOR_4,
        REMOTE_AI
    }
    #endregion

    #region fields
    [SerializeField]
    private Texture[] _avatarTextures;
    #endregion

    #region methods
    public Texture GetTexture(DefaultAvatars.EAvatarType avatarType)
    {
        var avatarIndex = (short)avatarType;
        // The enum value is the array index, so BY_COLOR_2 reads element 2. An index past the end
        // of the array returns null instead of throwing.
        return avatarIndex < _avatarTextures.Length ? _avatarTextures[avatarIndex] : null;
    }
    #endregion
}
