/*
 * Adapts invitable Facebook friends, past opponents and favorite friends to one abstract
 * SuggestionPlayer shape. Callers can read id, name, picture and a hash the same way for all
 * three, and can ask any item to build its bet-choice parameter or fill a list entry. Each adapter
 * wraps its source object and forwards reads to it. The opponent and favorite adapters compute
 * their hash once, from the name, in the constructor.
 */
using network;
using wordox.utils;
using com.selrilio.core.services;

public class FacebookSuggestionPlayer : SuggestionPlayer
{
    public FacebookSuggestionPlayer(SvcFacebook.InvitableFriend friend)
    {
        _invitable = friend;
    }

    SvcFacebook.InvitableFriend _invitable { get; set; }

    public override string id
    {
        get
        {
            return _invitable.id;
        }
    }

    public override string name
    {
        get
        {
            return _invitable.name;
        }
    }

    public override string pictureUrl
    {
        get
        {
            return _invitable.pictureUrl;
        }
    }
    public override int hash
    {
        get
        {
            return _invitable.hash;
        }
    }

    public override string CreateBetChoiceParam()
    {
        return BetChoiceView.CreateInitFacebookParam(_invitable.id, null, _invitable.name, _invitable.pictureUrl, 0);
    }

    public override void ConfigureEntry(CtrlerPlayerEntryList entry)
    {
        // A null friendCode and level 0 match the values used in the bet-choice parameter above.
        entry.SetWithFacebookFriendData(new FacebookFriendData() { name = _invitable.name, fbId = _invitable.id, friendCode = null, pictureUrl = _invitable.pictureUrl, level = 0 });
    }
}

public class OpponentsSuggestionPlayer : SuggestionPlayer
{
    public OpponentsSuggestionPlayer(wordox.model.dto.OpponentDto friend)
    {
        _opponent = friend;
        // The hash is computed once; a null name is hashed as an empty string, so nameless
        // opponents share a hash, and later name changes on the dto are not reflected.
        _hash = UnityEngine.Animator.StringToHash(friend.name ?? string.Empty);
    }

    wordox.model.dto.OpponentDto _opponent { get; set; }

    public override string id
    {
        get
        {
            // publicId serves as id here and is also the first argument of
            // CreateInitFriendCodeParam below.
            return _opponent.publicId;
        }
    }

    public override string name
    {
        get
        {
            return _opponent.name;
        }
    }

    public override string pictureUrl
    {
        get
        {
            return _opponent.picture;
        }
    }

    int _hash;
    public override int hash
    {
        get
        {
            return _hash;
        }
    }

    public override string CreateBetChoiceParam()
    {
        return BetChoiceView.CreateInitFriendCodeParam(_opponent.publicId, _opponent.name, _opponent.picture, _opponent.level, false, false);
    }

    public override void ConfigureEntry(CtrlerPlayerEntryList entry)
    {
        entry.SetWithDto(_opponent);
    }
}

public class FavoritesSuggestionPlayer : SuggestionPlayer
{
    public FavoritesSuggestionPlayer(wordox.model.dto.FriendsStatsListItemDto friend)
    {
        _opponent = friend;
        // Same scheme as OpponentsSuggestionPlayer, but based on opponentName.
        _hash = UnityEngine.Animator.StringToHash(friend.opponentName ?? string.Empty);
    }

    wordox.model.dto.FriendsStatsListItemDto _opponent { get; set; }

    public override string id
    {
        get
        {
            return _opponent.publicId;
        }
    }

    public override string name
    {
        get
        {
            return _opponent.opponentName;
        }
    }

    public override string pictureUrl
    {
        get
        {
            return _opponent.opponentPictureUrl;
        }
    }

    int _hash;
    public override int hash
    {
        get
        {
            return _hash;
        }
    }

    public override string CreateBetChoiceParam()
    {
        return BetChoiceView.CreateInitFriendCodeParam(_opponent.publicId, _opponent.opponentName, _opponent.opponentPictureUrl, _opponent.opponentLevel, false, false);
    }

    public override void ConfigureEntry(CtrlerPlayerEntryList entry)
    {
        // The entry accepts both a FriendsStatsListItemDto here and an OpponentDto in the opponent
        // adapter through SetWithDto.
        entry.SetWithDto(_opponent);
    }
}

/// <summary>
/// Common read-only contract for suggestion entries; the Facebook adapter takes hash from its
/// source, while the other two derive it from the name.
/// </summary>
public abstract class SuggestionPlayer
{
    public abstract string id { get; }
    public abstract string name { get; }
    public abstract string pictureUrl { get; }
    public abstract int hash { get; }

    public abstract string CreateBetChoiceParam();

    public abstract void ConfigureEntry(CtrlerPlayerEntryList entry);
}
